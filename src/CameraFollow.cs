using UnityEngine;

/// <summary>
/// Keeps the camera at offset from its target (the golem), easing toward it. Disabled when the
/// level ends or the golem dies, so the camera stops where it is.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;

    /// <summary>
    /// Approximate seconds to catch up with the target; 0 follows it exactly.
    /// </summary>
    public float smoothTime = 0.2f;

    private Transform m_Transform;
    private Vector3 m_Velocity;

    private void Awake()
    {
        m_Transform = transform;
    }

    private void LateUpdate()
    {
        m_Transform.position = Vector3.SmoothDamp(m_Transform.position, target.position + offset, ref m_Velocity, smoothTime);
    }
}
