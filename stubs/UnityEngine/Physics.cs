// Stand-in for Unity's physics as the scripts use it: box colliders in 3D and 2D (the host loop in
// EngineHost sends their trigger messages), Rigidbody2D moved by its velocity, and Physics2D.Raycast.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        // A body of mass 1, as no caller sets another.
        public void AddForce(Vector2 force)
        {
            velocity = velocity + force * Time.fixedDeltaTime;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>The nearest 2D collider on the segment from origin along direction, or none.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 d = direction * (1 / length);
            float best = distance;
            foreach (Collider2D c in EngineHost.Colliders2D())
            {
                Vector2 min, max;
                EngineHost.Box(c, out min, out max);
                float enter = 0, exit = distance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref enter, ref exit) || !Slab(origin.y, d.y, min.y, max.y, ref enter, ref exit))
                    continue;
                if (ReferenceEquals(hit.collider, null) || enter < best)
                {
                    best = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }

        static bool Slab(float start, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(dir) < 1e-9f)
                return start >= min && start <= max;
            float t1 = (min - start) / dir;
            float t2 = (max - start) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
