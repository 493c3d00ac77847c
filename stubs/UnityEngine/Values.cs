// Stand-in for the Unity engine, not the engine: vectors, maths, colour and gizmos, and the
// display's and quality settings.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 down => new Vector2(0f, -1f);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => string.Format("({0:0.00}, {1:0.00})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator -(Vector3 v) => new Vector3(-v.x, -v.y, -v.z);

        public override string ToString() => string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
    }

    public static class Mathf
    {
        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }

        public static int FloorToInt(float f)
        {
            return (int)System.Math.Floor(f);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color red => new Color { r = 1f, a = 1f };
    }

    // Editor-only: it draws nothing here.
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    // The display stand-in: a short list of modes.
    public static class Screen
    {
        /// <summary>
        /// A fixed list of three modes, where Unity reports the modes the monitor supports.
        /// </summary>
        public static readonly Resolution[] resolutions = { Mode(1280, 720), Mode(1600, 900), Mode(1920, 1080) };
        public static Resolution currentResolution { get; private set; } = Mode(1920, 1080);
        public static bool fullScreen { get; private set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Takes effect at once, whereas Unity switches the resolution only when the current
            // frame finishes.
            currentResolution = Mode(width, height);
            fullScreen = fullscreen;
        }

        private static Resolution Mode(int width, int height)
        {
            return new Resolution { width = width, height = height };
        }
    }

    // The levels of a new project.
    public static class QualitySettings
    {
        public static readonly string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int vSyncCount = 1;
        private static int level = 3;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = index;
        }
    }
}
