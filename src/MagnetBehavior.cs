using UnityEngine;

/// <summary>
/// Holds one grabbed Grabbable at this object's position, its body out of physics, until released.
/// </summary>
public class MagnetBehavior : MonoBehaviour
{
    #region Vars
    // ========================================================================== //

    private Grabbable m_Attracted;
    private bool m_WasKinematic;

    public Transform AttractedTransform
    {
        get { return m_Attracted != null ? m_Attracted.transform : null; }
    }

    // ========================================================================== //
    #endregion Vars

    #region Unity Methods
    // ========================================================================== //

    private void LateUpdate()
    {
        if (m_Attracted != null)
        {
            m_Attracted.transform.position = transform.position;
        }
    }

    // ========================================================================== //
    #endregion Unity Methods

    #region Class Methods
    // ========================================================================== //

    public GameObject AttractedGameObject()
    {
        return m_Attracted != null ? m_Attracted.gameObject : null;
    }

    /// <summary>
    /// A disabled Grabbable cannot be grabbed.
    /// </summary>
    public bool IsGrabbable(Grabbable grabbable)
    {
        return grabbable.isActiveAndEnabled;
    }

    /// <summary>
    /// While held, its collider is off, so no attack (the grab's own included) hits it again.
    /// </summary>
    public void Grab(Grabbable grabbable)
    {
        m_Attracted = grabbable;
        m_WasKinematic = grabbable.rigidbody_.isKinematic;
        grabbable.rigidbody_.isKinematic = true;
        grabbable.rigidbody_.velocity = Vector3.zero;
        grabbable.collider_.enabled = false;
        grabbable.transform.position = transform.position;
    }

    public void Release()
    {
        if (m_Attracted != null)
        {
            m_Attracted.rigidbody_.isKinematic = m_WasKinematic;
            m_Attracted.collider_.enabled = true;
            m_Attracted = null;
        }
    }

    // ========================================================================== //
    #endregion Class Methods
}
