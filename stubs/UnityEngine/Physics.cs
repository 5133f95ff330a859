// Stand-in for Unity's physics: axis-aligned box and sphere colliders, raycasts, rigidbodies that
// fall under gravity, and trigger messages when a rigidbody's collider starts or stops overlapping
// another.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider.transform; } }
    }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>
        /// The mass is 1: an impulse adds to the velocity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        internal abstract Vector3 min { get; }
        internal abstract Vector3 max { get; }

        /// <summary>
        /// The distance along the ray to the collider's surface, or null where it misses.
        /// </summary>
        internal abstract float? raycast(Vector3 origin, Vector3 direction);

        internal abstract bool contains(Vector3 point);

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.rigidbody;
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 min { get { return transform.position - size / 2; } }
        internal override Vector3 max { get { return transform.position + size / 2; } }

        internal override bool contains(Vector3 point)
        {
            return ClosestPointOnBounds(point) == point;
        }

        /// <summary>
        /// The slab test: the ray enters the box where it is inside all three slabs.
        /// </summary>
        internal override float? raycast(Vector3 origin, Vector3 direction)
        {
            float enter = 0;
            float exit = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x, direction.y, direction.z };
            float[] low = { min.x, min.y, min.z };
            float[] high = { max.x, max.y, max.z };
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(d[axis]) < 1e-7f)
                {
                    if (o[axis] < low[axis] || o[axis] > high[axis])
                    {
                        return null;
                    }
                    continue;
                }
                float t1 = (low[axis] - o[axis]) / d[axis];
                float t2 = (high[axis] - o[axis]) / d[axis];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit ? enter : (float?)null;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 min { get { return transform.position - Vector3.one * radius; } }
        internal override Vector3 max { get { return transform.position + Vector3.one * radius; } }

        internal override bool contains(Vector3 point)
        {
            return Vector3.Distance(point, transform.position) <= radius;
        }

        internal override float? raycast(Vector3 origin, Vector3 direction)
        {
            Vector3 toCentre = transform.position - origin;
            float along = Vector3.Dot(toCentre, direction);
            float squared = radius * radius - (toCentre.magnitude * toCentre.magnitude - along * along);
            if (squared < 0 || along < 0)
            {
                return null;
            }
            return along - Mathf.Sqrt(squared);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity;
        /// <summary>
        /// The overlapping pairs of the last step, each in the scene's order.
        /// </summary>
        private static HashSet<Tuple<Collider, Collider>> s_Overlaps = new HashSet<Tuple<Collider, Collider>>();

        internal static void reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            s_Overlaps.Clear();
        }

        #region raycasts

        /// <summary>
        /// Triggers are hit too; a collider that holds the ray's origin is skipped.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 unit = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in colliders())
            {
                float? distance = collider.contains(origin) ? null : collider.raycast(origin, unit);
                if (distance != null && distance.Value <= maxDistance)
                {
                    RaycastHit hit = new RaycastHit();
                    hit.distance = distance.Value;
                    hit.collider = collider;
                    hits.Add(hit);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }

        #endregion

        #region step

        private static List<Collider> colliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject go in PlayerLoop.sceneObjects())
            {
                found.AddRange(go.GetComponents<Collider>());
            }
            return found;
        }

        /// <summary>
        /// Moves the falling bodies, then sends OnTriggerEnter and OnTriggerExit to both objects of
        /// each pair that started or stopped overlapping.
        /// </summary>
        internal static void step()
        {
            foreach (GameObject go in PlayerLoop.sceneObjects())
            {
                Rigidbody body = go.rigidbody;
                if (body != null && !body.isKinematic)
                {
                    body.velocity += gravity * Time.fixedDeltaTime;
                    go.transform.position += body.velocity * Time.fixedDeltaTime;
                }
            }
            List<Collider> all = colliders();
            HashSet<Tuple<Collider, Collider>> overlaps = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (isTriggerPair(all[i], all[j]) && overlap(all[i], all[j]))
                    {
                        overlaps.Add(Tuple.Create(all[i], all[j]));
                    }
                }
            }
            HashSet<Tuple<Collider, Collider>> previous = s_Overlaps;
            s_Overlaps = overlaps;
            foreach (Tuple<Collider, Collider> pair in overlaps)
            {
                if (!previous.Contains(pair))
                {
                    send("OnTriggerEnter", pair);
                }
            }
            foreach (Tuple<Collider, Collider> pair in previous)
            {
                if (!overlaps.Contains(pair) && pair.Item1 != null && pair.Item2 != null)
                {
                    send("OnTriggerExit", pair);
                }
            }
        }

        private static bool isTriggerPair(Collider a, Collider b)
        {
            Rigidbody bodyA = a.attachedRigidbody;
            Rigidbody bodyB = b.attachedRigidbody;
            return (a.isTrigger || b.isTrigger) && (bodyA != null || bodyB != null) && bodyA != bodyB;
        }

        private static bool overlap(Collider a, Collider b)
        {
            if (a is SphereCollider)
            {
                return Vector3.Distance(b.ClosestPointOnBounds(a.transform.position), a.transform.position) < ((SphereCollider)a).radius;
            }
            if (b is SphereCollider)
            {
                return overlap(b, a);
            }
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
        }

        private static void send(string message, Tuple<Collider, Collider> pair)
        {
            foreach (MonoBehaviour behaviour in pair.Item1.GetComponents<MonoBehaviour>())
            {
                if (behaviour.enabled)
                {
                    PlayerLoop.invoke(behaviour, message, pair.Item2);
                }
            }
            foreach (MonoBehaviour behaviour in pair.Item2.GetComponents<MonoBehaviour>())
            {
                if (behaviour.enabled)
                {
                    PlayerLoop.invoke(behaviour, message, pair.Item1);
                }
            }
        }

        #endregion
    }
}
