// Stand-in for Unity's physics and navigation, plain: colliders are boxes aligned with the world
// axes that follow their transform; each frame a CharacterController's bounds are checked against
// the trigger colliders and OnTriggerEnter, OnTriggerStay and OnTriggerExit go to the behaviours of
// both objects; Physics.Raycast gives the nearest collider whose bounds the ray crosses. A
// NavMeshAgent walks the straight line to its destination at its speed; there is no navmesh.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Contains(Vector3 p) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;

        /// <summary>Slab test: the distance along the ray to the box, or false when it misses.</summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            float tMin = 0f, tMax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            distance = tMin;
            return tMin <= tMax;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>
        /// Unity's bounds enclose the box as the transform rotates it, but this stub ignores
        /// rotation and uses only the world center and scaled size, so a turned box keeps an
        /// unturned footprint.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, Abs(transform.lossyScale)));

        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public enum CollisionFlags
    {
        None = 0,
    }

    /// <summary>Moves its transform with no collisions; its radius and height give its bounds.</summary>
    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; } = Vector3.zero;

        public override Bounds bounds => new Bounds(transform.position + center, new Vector3(radius * 2f, height, radius * 2f));

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            // Unity reports which sides touched during the move, but this stub never blocks the
            // motion and always returns None.
            return CollisionFlags.None;
        }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders() =>
            EngineLoop.Active<Collider>().Where(c => c.enabled);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var ray = new Ray(origin, direction);
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                if (b.Contains(origin) || !b.IntersectRay(ray, out float d) || d > maxDistance || d >= best)
                    continue;
                best = d;
                hitInfo = new RaycastHit { collider = c, distance = d, point = origin + ray.direction * d };
            }
            return hitInfo.collider != null;
        }

        /// <summary>The physics step of a frame: agents move, then trigger messages go out.</summary>
        internal static void Simulate()
        {
            foreach (NavMeshAgent agent in EngineLoop.Active<NavMeshAgent>())
                agent.Tick();

            List<Collider> all = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Only CharacterController-against-trigger pairs are checked. In Unity, a trigger can
            // also fire for colliders that have a Rigidbody, but such pairs never send messages
            // here.
            foreach (CharacterController cc in all.OfType<CharacterController>())
            {
                foreach (Collider trigger in all.Where(c => c.isTrigger && c.gameObject != cc.gameObject))
                {
                    if (cc.bounds.Intersects(trigger.bounds))
                        now.Add((cc, trigger));
                }
            }
            foreach ((Collider a, Collider b) in now)
                Notify(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (a && b)
                    Notify(a, b, "OnTriggerExit");
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Notify(Collider a, Collider b, string message)
        {
            a.gameObject.SendToBehaviours(message, b);
            if (b)
                b.gameObject.SendToBehaviours(message, a);
        }

        internal static void Reset() => touching.Clear();
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasPath;

        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        /// <summary>
        /// autoBraking is stored but never read: Tick moves at full speed with no acceleration
        /// until it reaches the target exactly.
        /// </summary>
        public bool autoBraking { get; set; } = true;
        /// <summary>
        /// Paths here are straight lines that are ready at once, so this is always false.
        /// </summary>
        public bool pathPending => false;

        public Vector3 destination
        {
            get => hasPath ? target : transform.position;
            set
            {
                target = value;
                hasPath = true;
            }
        }

        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0f;

        /// <summary>One frame of walking the straight line to the destination, facing the way it walks.</summary>
        internal void Tick()
        {
            if (!enabled || isStopped || !hasPath)
                return;
            Vector3 from = transform.position;
            Vector3 to = Vector3.MoveTowards(from, target, speed * Time.deltaTime);
            transform.position = to;
            Vector3 flat = new Vector3(to.x - from.x, 0, to.z - from.z);
            if (flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
