// Stand-in for Unity's Rigidbody (UnityEngine): a body whose velocity the physics step integrates and applies to its transform.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezeRotation = 112
    }

    public enum RigidbodyInterpolation
    {
        None
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;

        // Velocity changes gathered since the last step; Unity applies forces in the step, not at the call.
        private Vector3 m_PendingAcceleration;
        private Vector3 m_PendingVelocityChange;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: m_PendingAcceleration += force / mass; break;
                case ForceMode.Impulse: m_PendingVelocityChange += force / mass; break;
                case ForceMode.VelocityChange: m_PendingVelocityChange += force; break;
            }
        }

        /// <summary>
        /// A force given in the body's own axes.
        /// </summary>
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.TransformDirection(force), mode);
        }

        /// <summary>
        /// One physics step: gravity and the gathered forces change the velocity, drag slows it,
        /// and returns how far the body moves during the step.
        /// </summary>
        internal Vector3 Integrate(float step)
        {
            Vector3 acceleration = m_PendingAcceleration + (useGravity ? Physics.gravity : Vector3.zero);
            Vector3 change = m_PendingVelocityChange;
            m_PendingAcceleration = Vector3.zero;
            m_PendingVelocityChange = Vector3.zero;
            if (isKinematic)
            {
                return Vector3.zero;
            }
            velocity = (velocity + acceleration * step + change) * Mathf.Clamp01(1f - drag * step);
            return velocity * step;
        }
    }
}
