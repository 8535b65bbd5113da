// Stand-in for Unity's Physics, RaycastHit and Collision (UnityEngine): the fixed step moves bodies and reports overlaps; queries test collider shapes.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
    }

    public class Collision
    {
        private readonly Collider m_Collider;

        internal Collision(Collider other)
        {
            m_Collider = other;
        }

        public Collider collider { get { return m_Collider; } }
    }

    public static class Physics
    {
        private static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
        public static Vector3 gravity = DefaultGravity;

        // Unity's default friction, applied to a body resting on the ground.
        private const float GroundFriction = 0.6f;

        /// <summary>
        /// A pair of colliders touching since an earlier step, and whether it reports as a trigger.
        /// </summary>
        private struct Contact
        {
            public Collider a;
            public Collider b;
            public bool trigger;

            public bool Same(Contact other)
            {
                return trigger == other.trigger
                    && ((ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b)) || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a)));
            }
        }

        private static List<Contact> s_Contacts = new List<Contact>();

        /// <summary>
        /// The layer collision matrix (the project's physics settings): pairs of layers whose
        /// colliders never touch, as bit masks per layer.
        /// </summary>
        private static readonly int[] s_IgnoredLayers = new int[32];

        /// <summary>
        /// Back to a fresh world: default gravity, no contacts, every layer touching every layer.
        /// </summary>
        internal static void Reset()
        {
            gravity = DefaultGravity;
            s_Contacts.Clear();
            System.Array.Clear(s_IgnoredLayers, 0, s_IgnoredLayers.Length);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            s_IgnoredLayers[layer1] |= 1 << layer2;
            s_IgnoredLayers[layer2] |= 1 << layer1;
        }

        #region Step

        /// <summary>
        /// One fixed step. Each non-kinematic Rigidbody integrates its velocity and moves its
        /// transform; a falling body stops on top of a solid collider that has no Rigidbody and
        /// slides there with friction (the one contact this stand-in resolves, so bodies stand on
        /// the ground and pushed ones come to rest). Then every pair of
        /// overlapping colliders that starts or stops touching sends OnTriggerEnter/Exit (one is a
        /// trigger) or OnCollisionEnter/Exit (both solid) to both objects and their bodies. As in
        /// Unity a pair reports only when one side has a Rigidbody (a solid pair: a non-kinematic
        /// one), and colliders of the same object or body, or of layers the matrix keeps apart,
        /// never report.
        /// </summary>
        public static void Simulate(float step)
        {
            List<Collider> live = LiveColliders();
            Rigidbody[] owners = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                owners[i] = live[i].attachedRigidbody;
            }
            Bounds[] boxes = BoundsOf(live);
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                Vector3 move = body.Integrate(step);
                if (move.y < 0f)
                {
                    float landed = Land(body, move, live, owners, boxes);
                    if (landed > move.y)
                    {
                        move.y = landed;
                        Rest(body, step);
                    }
                }
                if (move != Vector3.zero)
                {
                    body.transform.position += move;
                }
            }
            UpdateContacts(live, owners, BoundsOf(live));
        }

        /// <summary>
        /// A body on the ground stops falling and friction slows its sliding, down to a standstill.
        /// </summary>
        private static void Rest(Rigidbody body, float step)
        {
            Vector3 slide = new Vector3(body.velocity.x, 0f, body.velocity.z);
            float slowing = GroundFriction * gravity.magnitude * step;
            slide = slide.magnitude <= slowing ? Vector3.zero : slide - slide.normalized * slowing;
            body.velocity = slide;
        }

        private static Bounds[] BoundsOf(List<Collider> colliders)
        {
            Bounds[] boxes = new Bounds[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                boxes[i] = colliders[i].bounds;
            }
            return boxes;
        }

        private static List<Collider> LiveColliders()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.IsLive)
                {
                    live.Add(collider);
                }
            }
            return live;
        }

        /// <summary>
        /// The vertical move once the body's solid colliders rest on the highest static solid top
        /// they would pass through.
        /// </summary>
        private static float Land(Rigidbody body, Vector3 move, List<Collider> live, Rigidbody[] owners, Bounds[] boxes)
        {
            bool found = false;
            Bounds own = default(Bounds);
            for (int i = 0; i < live.Count; i++)
            {
                if (!live[i].isTrigger && owners[i] == body)
                {
                    if (found)
                    {
                        own.Encapsulate(boxes[i].min);
                        own.Encapsulate(boxes[i].max);
                    }
                    else
                    {
                        own = boxes[i];
                        found = true;
                    }
                }
            }
            if (!found)
            {
                return move.y;
            }
            float bottom = own.min.y;
            float result = move.y;
            for (int i = 0; i < live.Count; i++)
            {
                if (live[i].isTrigger || owners[i] != null)
                {
                    continue;
                }
                Bounds b = boxes[i];
                float top = b.max.y;
                bool across = bottom >= top - 0.0001f && bottom + move.y < top;
                bool above = own.min.x + move.x <= b.max.x && own.max.x + move.x >= b.min.x
                    && own.min.z + move.z <= b.max.z && own.max.z + move.z >= b.min.z;
                if (across && above && top - bottom > result)
                {
                    result = Mathf.Min(0f, top - bottom);
                }
            }
            return result;
        }

        private static void UpdateContacts(List<Collider> live, Rigidbody[] bodies, Bounds[] boxes)
        {
            List<Contact> current = new List<Contact>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    Rigidbody ra = bodies[i];
                    Rigidbody rb = bodies[j];
                    if (a.gameObject == b.gameObject || (ra == null && rb == null) || (ra != null && ra == rb)
                        || (s_IgnoredLayers[a.gameObject.layer] & (1 << b.gameObject.layer)) != 0)
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic))
                    {
                        continue;
                    }
                    if (boxes[i].Intersects(boxes[j]) && Overlap(a, b))
                    {
                        current.Add(new Contact { a = a, b = b, trigger = trigger });
                    }
                }
            }

            List<Contact> previous = s_Contacts;
            s_Contacts = current;
            // As in Unity, a collider disabled, deactivated or destroyed inside another reports no exit.
            foreach (Contact contact in previous)
            {
                if (!current.Exists(c => c.Same(contact)) && live.Contains(contact.a) && live.Contains(contact.b))
                {
                    Report(contact, false);
                }
            }
            foreach (Contact contact in current)
            {
                if (!previous.Exists(c => c.Same(contact)))
                {
                    Report(contact, true);
                }
            }
        }

        private static void Report(Contact contact, bool enter)
        {
            string message = contact.trigger
                ? (enter ? "OnTriggerEnter" : "OnTriggerExit")
                : (enter ? "OnCollisionEnter" : "OnCollisionExit");
            Send(contact.a, contact.b, message, contact.trigger);
            Send(contact.b, contact.a, message, contact.trigger);
        }

        /// <summary>
        /// Sends to the collider's object and, if it is elsewhere, to its body's object.
        /// </summary>
        private static void Send(Collider self, Collider other, string message, bool trigger)
        {
            object argument = trigger ? (object)other : new Collision(other);
            GameObject target = self.gameObject;
            target.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != target)
            {
                body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
        }

        #endregion

        #region Shapes

        /// <summary>
        /// Spheres are tested as spheres, boxes as their world bounds.
        /// </summary>
        private static bool Overlap(Collider a, Collider b)
        {
            SphereCollider sa = a as SphereCollider;
            SphereCollider sb = b as SphereCollider;
            if (sa != null)
            {
                return SphereTouches(sa.WorldCenter, sa.WorldRadius, b);
            }
            if (sb != null)
            {
                return SphereTouches(sb.WorldCenter, sb.WorldRadius, a);
            }
            return true;
        }

        private static bool SphereTouches(Vector3 center, float radius, Collider collider)
        {
            SphereCollider sphere = collider as SphereCollider;
            if (sphere != null)
            {
                float r = radius + sphere.WorldRadius;
                return (center - sphere.WorldCenter).sqrMagnitude <= r * r;
            }
            return (collider.bounds.ClosestPoint(center) - center).sqrMagnitude <= radius * radius;
        }

        /// <summary>
        /// Distance along the ray to where it enters the shape; false if it misses or starts inside.
        /// </summary>
        private static bool RayEnters(Collider collider, Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0f;
            SphereCollider sphere = collider as SphereCollider;
            if (sphere != null)
            {
                Vector3 toCenter = sphere.WorldCenter - origin;
                float radius = sphere.WorldRadius;
                float along = Vector3.Dot(toCenter, direction);
                float d2 = toCenter.sqrMagnitude - along * along;
                if (toCenter.sqrMagnitude <= radius * radius || along < 0f || d2 > radius * radius)
                {
                    return false;
                }
                distance = along - Mathf.Sqrt(radius * radius - d2);
                return true;
            }

            Bounds box = collider.bounds;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis];
                float d = direction[axis];
                float min = box.min[axis];
                float max = box.max[axis];
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < min || o > max)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min - o) / d;
                float t2 = (max - o) / d;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                near = Mathf.Max(near, t1);
                far = Mathf.Min(far, t2);
            }
            if (near > far || near < 0f)
            {
                return false;
            }
            distance = near;
            return true;
        }

        private static bool InMask(Collider collider, int layerMask)
        {
            return (layerMask & (1 << collider.gameObject.layer)) != 0;
        }

        #endregion

        #region Queries

        /// <summary>
        /// The nearest collider on the mask's layers (triggers included, as Unity's default) that the
        /// ray enters within maxDistance.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            bool hit = false;
            foreach (Collider collider in LiveColliders())
            {
                float distance;
                if (InMask(collider, layerMask) && RayEnters(collider, origin, dir, out distance)
                    && distance <= maxDistance && (!hit || distance < hitInfo.distance))
                {
                    hit = true;
                    hitInfo.collider = collider;
                    hitInfo.distance = distance;
                }
            }
            return hit;
        }

        /// <summary>
        /// Fills results with the colliders on the mask's layers touching the sphere; returns how many.
        /// </summary>
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
        {
            int count = 0;
            foreach (Collider collider in LiveColliders())
            {
                if (count < results.Length && InMask(collider, layerMask) && SphereTouches(position, radius, collider))
                {
                    results[count++] = collider;
                }
            }
            return count;
        }

        #endregion
    }
}
