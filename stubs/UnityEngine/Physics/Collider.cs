// Stand-in for Unity's Collider, BoxCollider and SphereCollider (UnityEngine): shapes whose world bounds come from the transform.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// The Rigidbody on this object or the nearest parent, as in Unity.
        /// </summary>
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>
        /// The world-space axis-aligned box around the shape.
        /// </summary>
        public abstract Bounds bounds { get; }

        /// <summary>
        /// Taking part in physics: enabled, on an active object, not destroyed.
        /// </summary>
        internal bool IsLive { get { return this != null && enabled && gameObject.activeInHierarchy; } }

        internal static Bounds FromMinMax(Vector3 min, Vector3 max)
        {
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box of the eight transformed corners, so rotation and scale are included.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 half = size * 0.5f;
                Vector3 min = transform.TransformPoint(center - half);
                Vector3 max = min;
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                    Vector3 p = transform.TransformPoint(corner);
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
                return FromMinMax(min, max);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        /// <summary>
        /// The radius scaled by the largest absolute axis of the lossy scale, as Unity does.
        /// </summary>
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get
            {
                float r = WorldRadius;
                return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f);
            }
        }
    }
}
