/*
 * Darkens the screen for a tutorial prompt, leaving clear holes over at most the golem, one target
 * and one control. Every public variant goes through the private Show, which first hides the
 * previous prompt, stores the transforms and masks to use, enables only the masks that have
 * something to follow, and places them at once. LateUpdate then reprojects the golem and target
 * masks after movement; the control mask is never moved. Hide clears this state and deactivates
 * the object, which also stops LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial overlay: a dark filter over the screen with reverse masks, holes left clear over
/// the golem, the prompt's target and the control to use. The masks over the golem and the
/// target follow them on screen every frame.
/// </summary>
public class FilterDisplayer : MonoBehaviour
{
    #region Vars
    // ========================================================================== //

    [SerializeField]
    private Image m_GolemReverseMask;
    [SerializeField]
    private Image m_TargetReverseMask;

    [Header("Controls")]
    [SerializeField]
    private Image m_RollReverseMask;
    [SerializeField]
    private Image m_PunchReverseMask;
    [SerializeField]
    private Image m_GrabReverseMask;
    [SerializeField]
    private Image m_ExploReverseMask;
    [SerializeField]
    private Image m_JoystickReverseMask;

    private Camera m_Camera;
    private Transform m_Golem;
    private Transform m_Target;
    /// <summary>
    /// Set by each Show, either to the shared target mask or to one passed to ShowCustom, so Hide
    /// switches off whichever was last used.
    /// </summary>
    private Image m_TargetMask;
    private Vector3 m_TargetOffset;
    private Image m_ControlMask;

    // ========================================================================== //
    #endregion Vars

    #region Unity Methods
    // ========================================================================== //

    private void LateUpdate()
    {
        PlaceMasks();
    }

    // ========================================================================== //
    #endregion Unity Methods

    #region Class Methods
    // ========================================================================== //

    public void ShowRollFilter(Transform aGolem)
    {
        // A roll has no target, so only the golem and control holes appear.
        Show(aGolem, null, null, Vector3.zero, m_RollReverseMask);
    }

    public void ShowPunchFilter(Transform aGolem, Transform aTarget)
    {
        Show(aGolem, aTarget, m_TargetReverseMask, Vector3.zero, m_PunchReverseMask);
    }

    public void ShowGrabFilter(Transform aGolem, Transform aTarget)
    {
        Show(aGolem, aTarget, m_TargetReverseMask, Vector3.zero, m_GrabReverseMask);
    }

    public void ShowExploFilter(Transform aGolem, Transform aTarget)
    {
        Show(aGolem, aTarget, m_TargetReverseMask, Vector3.zero, m_ExploReverseMask);
    }

    public void ShowJoystickFilter()
    {
        // With no golem or target, PlaceMasks moves nothing and only the joystick hole shows.
        Show(null, null, null, Vector3.zero, m_JoystickReverseMask);
    }

    /// <summary>
    /// For prompts bringing their own masks: targetMask follows target shifted by offset, and
    /// buttonMask stays where it is placed.
    /// </summary>
    public void ShowCustom(Transform aGolem, Transform aTarget, Image aTargetMask, Vector3 aOffset, Image aButtonMask)
    {
        Show(aGolem, aTarget, aTargetMask, aOffset, aButtonMask);
    }

    /// <summary>
    /// Safe to call when nothing is shown.
    /// </summary>
    public void Hide()
    {
        SetMaskActive(m_GolemReverseMask, false);
        // Before the first Show these fields are null, which SetMaskActive skips.
        SetMaskActive(m_TargetMask, false);
        SetMaskActive(m_ControlMask, false);
        m_Golem = null;
        m_Target = null;
        m_TargetMask = null;
        m_ControlMask = null;
        gameObject.SetActive(false);
    }

    private void Show(Transform aGolem, Transform aTarget, Image aTargetMask, Vector3 aTargetOffset, Image aControlMask)
    {
        // The previous prompt's masks may differ from the new ones, so they are switched off
        // before the fields are overwritten.
        Hide();

        m_Golem = aGolem;
        m_Target = aTarget;
        m_TargetMask = aTargetMask;
        m_TargetOffset = aTargetOffset;
        m_ControlMask = aControlMask;

        gameObject.SetActive(true);
        SetMaskActive(m_GolemReverseMask, m_Golem != null);
        SetMaskActive(m_TargetMask, m_Target != null);
        SetMaskActive(m_ControlMask, true);
        // Placing now avoids one frame with the masks at stale positions before LateUpdate runs.
        PlaceMasks();
    }

    private void PlaceMasks()
    {
        // The main camera is looked up on first placement and then kept.
        if (m_Camera == null)
        {
            m_Camera = Camera.main;
        }
        if (m_Golem != null)
        {
            m_GolemReverseMask.rectTransform.position = m_Camera.WorldToScreenPoint(m_Golem.position);
        }
        if (m_Target != null)
        {
            // The offset is in world units, added before projecting to screen space.
            m_TargetMask.rectTransform.position = m_Camera.WorldToScreenPoint(m_Target.position + m_TargetOffset);
        }
    }

    private void SetMaskActive(Image aMask, bool aActive)
    {
        if (aMask != null)
        {
            aMask.gameObject.SetActive(aActive);
        }
    }

    // ========================================================================== //
    #endregion Class Methods
}
