using UnityEngine;

/// <summary>
/// An enemy's field of view: the volume of its frustum-shaped collider.
/// </summary>
public class FrustumVision : MonoBehaviour
{
    [SerializeField]
    private Collider m_Frustum;

    public bool IsTargetInSight(Transform target)
    {
        return m_Frustum.bounds.Contains(target.position);
    }
}
