// Stand-in for the Unity engine, not the engine: the frame loop, time, input, the log and the
// scenes of the build. The start (example/) registers the scenes and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // Every object of the loaded scenes, inactive ones included.
        public static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // One frame of the given real time: pending loads, Start, Update, coroutines, bodies,
        // animators, then triggers.
        public static void RunFrame(float seconds)
        {
            SceneManager.ApplyLoads();
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour script in Live<MonoBehaviour>().Where(s => s.enabled && !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
            foreach (MonoBehaviour script in Live<MonoBehaviour>().Where(s => s.enabled && s.started))
            {
                script.Call("Update");
            }
            foreach (MonoBehaviour script in Live<MonoBehaviour>())
            {
                script.ResumeCoroutines();
            }
            // Bodies move here, after every script's Update in the same frame; in Unity physics
            // steps at a fixed rate before Update.
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
            {
                body.Move();
            }
            foreach (Animator animator in Live<Animator>().Where(a => a.enabled))
            {
                animator.normalizedTime += Time.deltaTime * animator.speed;
            }
            CheckTriggers();
            Input.EndFrame();
        }

        internal static T[] Live<T>() where T : Component
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<T>()).ToArray();
        }

        private static void CheckTriggers()
        {
            Collider2D[] colliders = Live<Collider2D>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // This stub needs only one trigger in the pair, unlike Unity, which also needs
                    // a Rigidbody2D on one of the two before it sends 2D trigger messages. Like
                    // Unity, it sends them to both objects.
                    bool overlaps = (a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b.transform.position, b.size);
                    if (overlaps != touching.Contains((a, b)))
                    {
                        string message = overlaps ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                        if (overlaps)
                        {
                            touching.Add((a, b));
                        }
                        else
                        {
                            touching.Remove((a, b));
                        }
                        a.gameObject.SendMessage(message, b);
                        b.gameObject.SendMessage(message, a);
                    }
                }
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        Return,
        Escape,
        Space
    }

    // Holds what the start types: axis values, and keys pressed or released since the last frame.
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static bool anyKeyDown => down.Count > 0;

        public static float GetAxis(string axisName)
        {
            // An axis never set reads 0 here, whereas Unity throws an ArgumentException for an
            // axis not set up in its input settings.
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void Press(KeyCode key)
        {
            down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            up.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static readonly List<string> loadedScenes = new List<string>();
        private static readonly Dictionary<string, Action> buildSettings = new Dictionary<string, Action>();
        private static readonly List<(string, LoadSceneMode)> pending = new List<(string, LoadSceneMode)>();

        // The stand-in for a scene in the build settings: its name and the code that builds it.
        public static void AddToBuildSettings(string sceneName, Action build)
        {
            buildSettings[sceneName] = build;
        }

        // Takes effect at the start of the next frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (buildSettings.ContainsKey(sceneName))
            {
                pending.Add((sceneName, mode));
            }
            else
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the build settings.");
            }
        }

        internal static void ApplyLoads()
        {
            foreach ((string sceneName, LoadSceneMode mode) in pending)
            {
                if (mode == LoadSceneMode.Single)
                {
                    Engine.objects.Clear();
                    loadedScenes.Clear();
                }
                loadedScenes.Add(sceneName);
                buildSettings[sceneName]();
            }
            pending.Clear();
        }
    }
}
