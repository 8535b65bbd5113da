// Stand-in for Unity's NavMesh, NavMeshHit and NavMeshAgent (UnityEngine.AI): the ground plane y = 0 is all walkable; an agent walks straight to its destination.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// Whether the plane y = 0 lies within maxDistance of the point (straight below or above).
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            return Mathf.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public Vector3 velocity;

        private bool m_HasPath;
        private Vector3 m_Destination;

        /// <summary>
        /// Flat distance left to the destination; 0 without a path.
        /// </summary>
        public float remainingDistance
        {
            get
            {
                if (!m_HasPath)
                {
                    return 0f;
                }
                Vector3 offset = m_Destination - transform.position;
                offset.y = 0f;
                return offset.magnitude;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
        }

        /// <summary>
        /// Whether the navmesh breaks between the agent and the target: never on the open plane.
        /// </summary>
        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
        {
            hit = new NavMeshHit();
            return false;
        }

        /// <summary>
        /// Speeds up by acceleration toward speed along the flat line to the destination, never
        /// passing the point stoppingDistance short of it; there the velocity drops to zero.
        /// </summary>
        internal override void EngineUpdate(float deltaTime)
        {
            if (!m_HasPath || deltaTime <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            float left = remainingDistance - stoppingDistance;
            if (left <= 0.0001f)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 offset = m_Destination - transform.position;
            offset.y = 0f;
            Vector3 direction = offset.normalized;
            float current = Mathf.Max(0f, Vector3.Dot(velocity, direction));
            float newSpeed = Mathf.Min(speed, current + acceleration * deltaTime);
            float step = Mathf.Min(newSpeed * deltaTime, left);
            transform.position += direction * step;
            velocity = step < left ? direction * newSpeed : Vector3.zero;
        }
    }
}
