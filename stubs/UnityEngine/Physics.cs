// Part of a plain stand-in for the Unity engine (not Unity): box colliders, ray casts and the
// navigation agent, which walks a straight path from its place to its destination, entering triggers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's ray casts, box colliders and navigation agent: rays test box colliders
    /// only, and an agent slides straight toward its destination while Physics.Triggers reports the
    /// trigger boxes it newly overlaps.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>A box of the given size around center, in the object's own space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                // Unlike Unity, these bounds ignore the object's rotation rather than enclosing
                // the rotated box.
                return new Bounds { center = transform.TransformPoint(center), size = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) };
            }
        }

        /// <summary>Distance along the ray to the box, in the box's own frame; negative when missed.</summary>
        internal float Intersect(Ray ray)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (ray.origin - transform.TransformPoint(center));
            Vector3 d = inv * ray.direction;
            Vector3 half = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z) };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < -hs[i] || os[i] > hs[i]) return -1f;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            if (near > far || far < 0) return -1f;
            // A ray starting inside a box hits it at distance 0 here, while Unity does not detect
            // a collider that contains the ray's origin.
            return near < 0 ? 0f : near;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled box collider of an active object hit by the ray; triggers count, as queriesHitTriggers is on by default.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            float best = maxDistance;
            // Only box colliders are tested and there is no layer mask, unlike Unity's Raycast.
            foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!c.enabled) continue;
                float d = c.Intersect(ray);
                if (d < 0 || d > best) continue;
                best = d;
                hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return hit.collider != null;
        }

        /// <summary>
        /// After Update (in scaled time): each agent's box that has come to overlap an enabled trigger box sends
        /// OnTriggerEnter to the scripts of both objects, each given the other's collider.
        /// </summary>
        internal static void Triggers()
        {
            if (Time.timeScale == 0) return;
            BoxCollider[] triggers = Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled && b.isTrigger).ToArray();
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                // Unlike Unity, no Rigidbody is needed, only agents raise trigger events, and
                // OnTriggerStay and OnTriggerExit are never sent.
                BoxCollider own = agent.GetComponent<BoxCollider>();
                if (!own || !own.enabled) continue;
                Bounds a = own.bounds;
                List<BoxCollider> now = triggers.Where(t => t != own && Overlap(a, t.bounds)).ToList();
                foreach (BoxCollider t in now.Except(agent.inside))
                {
                    foreach (MonoBehaviour m in t.GetComponents<MonoBehaviour>()) Engine.Call(m, "OnTriggerEnter", own);
                    foreach (MonoBehaviour m in own.GetComponents<MonoBehaviour>()) Engine.Call(m, "OnTriggerEnter", t);
                }
                agent.inside = now;
            }
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }
    }

    public enum NavMeshPathStatus { PathComplete, PathInvalid }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
    }

    /// <summary>Moves its object toward the destination at its speed each frame over a straight path.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        NavMeshPath current = new NavMeshPath();
        bool stopped;
        internal List<BoxCollider> inside = new List<BoxCollider>();

        public NavMeshPath path { get { return current; } }
        public bool hasPath { get { return current.corners.Length > 1; } }

        public Vector3 destination
        {
            get { return hasPath ? current.corners[current.corners.Length - 1] : transform.position; }
            set { stopped = false; CalculatePath(value, current); }
        }

        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; } }

        public bool CalculatePath(Vector3 target, NavMeshPath p)
        {
            bool valid = !float.IsNaN(target.x) && !float.IsInfinity(target.x) && !float.IsNaN(target.z) && !float.IsInfinity(target.z);
            // The path is one straight segment at the agent's own height with no navigation mesh;
            // it is invalid only when x or z is NaN or infinite.
            p.corners = valid ? new[] { transform.position, new Vector3(target.x, transform.position.y, target.z) } : new Vector3[0];
            p.status = valid ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid;
            return valid;
        }

        public void Stop() { stopped = true; }
        public void ResetPath() { current = new NavMeshPath(); }
        /// <summary>
        /// Unlike Unity, Warp never fails for a position off the navigation mesh; it always returns
        /// true.
        /// </summary>
        public bool Warp(Vector3 position) { transform.position = position; ResetPath(); return true; }

        internal override void EngineUpdate()
        {
            if (!hasPath || stopped) return;
            Vector3 target = destination;
            // The agent moves at full speed with no acceleration and ignores stoppingDistance, so
            // it always goes all the way to the destination.
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            current.corners[0] = transform.position;
        }
    }
}
