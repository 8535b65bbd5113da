using UnityEngine;

/// <summary>
/// Base of the touch gestures: the screen area a touch has to start in, and whether touches over
/// UI elements are taken too.
/// </summary>
public class InputGesture : MonoBehaviour
{
    /// <summary>
    /// Part of the screen the gesture listens to, in fractions of the screen size (x from the
    /// left, y from the bottom); e.g. (0, 0, 0.5, 1) is the left half.
    /// </summary>
    [Header("Input Gesture config")]
    [SerializeField] private Rect m_TouchArea = new Rect(0, 0, 1, 1);

    /// <summary>
    /// When set, touches starting over a UI element are taken as well.
    /// </summary>
    [SerializeField] protected bool m_BypassUi;

    public bool BypassUi
    {
        get { return m_BypassUi; }
        set { m_BypassUi = value; }
    }

    /// <summary>
    /// Whether a screen position in pixels lies inside the touch area.
    /// </summary>
    protected bool IsPositionWithinTouchArea(Vector2 aPosition)
    {
        Vector2 screenFraction = new Vector2(aPosition.x / Screen.width, aPosition.y / Screen.height);
        return m_TouchArea.Contains(screenFraction);
    }
}
