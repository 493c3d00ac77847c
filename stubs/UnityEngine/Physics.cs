// Stand-in for the Unity engine, not the engine: 2D bodies that move by their velocity, with no
// gravity and no collision response; 2D box colliders; overlap, raycast and triggers.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Impulse = 1
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        // An impulse adds force / mass to the velocity; the mass is 1.
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
        }

        internal void Move()
        {
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * Time.deltaTime, p.y + velocity.y * Time.deltaTime, p.z);
        }
    }

    // An axis-aligned box centred on its object.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1f, 1f);
        public bool isTrigger;

        // Whether this box meets the box of that size centred at point.
        internal bool Overlaps(Vector2 point, Vector2 boxSize)
        {
            Vector3 a = transform.position;
            return Math.Abs(a.x - point.x) * 2f < size.x + boxSize.x && Math.Abs(a.y - point.y) * 2f < size.y + boxSize.y;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        // The angle is always 0 here.
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            return Engine.Live<Collider2D>().Where(c => c.Overlaps(point, size)).ToArray();
        }

        // The first collider on a layer in the mask that the segment meets; direction has length 1.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            foreach (Collider2D c in Engine.Live<Collider2D>())
            {
                float enter = 0f, exit = distance;
                Vector3 centre = c.transform.position;
                if ((layerMask & (1 << c.gameObject.layer)) != 0
                    && Clip(origin.x, direction.x, centre.x, c.size.x / 2f, ref enter, ref exit)
                    && Clip(origin.y, direction.y, centre.y, c.size.y / 2f, ref enter, ref exit))
                {
                    return new RaycastHit2D { collider = c };
                }
            }
            return new RaycastHit2D();
        }

        // Narrows [enter, exit] to the part inside the box along one axis; false when none is left.
        private static bool Clip(float origin, float direction, float centre, float half, ref float enter, ref float exit)
        {
            if (direction == 0f)
            {
                return Math.Abs(origin - centre) <= half;
            }
            float a = (centre - half - origin) / direction, b = (centre + half - origin) / direction;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }
    }
}
