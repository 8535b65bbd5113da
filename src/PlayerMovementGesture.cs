/*
 * Turns one tracked touch inside the gesture's touch area into a vertical virtual axis value for
 * the cross-platform input manager. OnEnable registers the named axes or reuses existing ones.
 * Each frame, Update first reads touches through UpdateMobile, which records the tracked finger's
 * position and the pressed flag. It then calls UpdateVirtualAxes, which converts that position's
 * height into the axis value. The pressed flag is static, so every instance reads and writes the
 * same state through the static Pressed property.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerMovementGesture : InputGesture
{
    private static bool s_Pressed = false;
    private CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis;                  // Reference to the joystick in the cross platform input
    private CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;

    [Space(10)]
    public string horizontalAxisName = "Horizontal";                    // The name to give to the virtual axis for this movement gesture
    public string verticalAxisName = "Vertical";                    // The name to give to the virtual axis for this movement gesture

    private int _fingerId = -1;

    public static bool Pressed
    {
        get { return s_Pressed; }
    }

    private Vector2 m_PressedPosition = Vector2.zero;

    public Vector2 PressedPosition
    {
        get { return m_PressedPosition; }
    }

    void OnEnable()
    {
        CreateVirtualAxes();
    }

    void CreateVirtualAxes()
    {
        // An axis already registered under the same name is looked up instead of registered again.
        // A second enable, or another component using that name, then shares the one axis.
        if (!CrossPlatformInputManager.AxisExists(horizontalAxisName))
        {
            m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
        }
        else
        {
            m_HorizontalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(horizontalAxisName);
        }

        if (!CrossPlatformInputManager.AxisExists(verticalAxisName))
        {
            m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
        }
        else
        {
            m_VerticalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(verticalAxisName);
        }
    }

    /// <summary>
    /// Maps the last pressed height from the screen range onto -1..1. On a 1920-pixel-high screen,
    /// y = 1440 gives 1440 / 1920 = 0.75, then 0.75 * 2 - 1 = 0.5. A height of exactly 0 is treated
    /// as no press and writes 0. The position is not cleared when the touch ends, so the axis keeps
    /// its last value after release. Only the vertical axis is written here.
    /// </summary>
    public void UpdateVirtualAxes()
    {
        float value = 0;

        if (m_PressedPosition.y != 0)
        {
            value = (m_PressedPosition.y / Screen.height);

            value = value * 2 - 1;
        }
        m_VerticalVirtualAxis.Update(value);
    }

	/// <summary>
	/// Touches are read before the axis is updated, so the axis reflects this frame's position.
	/// </summary>
	void Update()
	{
        UpdateMobile();
        UpdateVirtualAxes();
    }

    void UpdateEditor()
    {
        bool pressed = Input.GetMouseButton(0);
        Vector3 mousePosition = Input.mousePosition;

        if (pressed)
        {
            if (!IsPositionWithinTouchArea(mousePosition))
            {
                return;
            }

            s_Pressed = true;
            m_PressedPosition = mousePosition;
        }
        else
        {
            s_Pressed = false;
        }


    }

    void UpdateMobile()
    {
        if (Input.touchCount == 0)
        {
            return;
        }

        // Only one finger is tracked. A touch that begins inside the touch area is adopted only
        // while the slot holds -1, and moves or ends of other fingers are ignored. Ending or
        // cancelling the tracked finger frees the slot and clears the pressed flag, but keeps the
        // last position.
        for (int index = 0, length = Input.touchCount; index < length; index++)
        {
            Touch touch = Input.GetTouch(index);

            if (touch.phase == TouchPhase.Began)
            {
                bool pressed = IsPositionWithinTouchArea(touch.position);

                if (pressed && _fingerId == -1)
                {
                    s_Pressed = true;
                    m_PressedPosition = touch.position;
                    _fingerId = touch.fingerId;
                }
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                if (touch.fingerId == _fingerId)
                {
                    m_PressedPosition = touch.position;
                }
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                if (touch.fingerId == _fingerId)
                {
                    _fingerId = -1;
                    s_Pressed = false;
                }
            }
        }
    }
}
