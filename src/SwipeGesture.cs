/*
 * Tracks one swipe at a time from a touch that begins inside the gesture's touch area. It forwards
 * begin, move and end data to optional callbacks and adds up the swipe's distance in inches.
 * Listeners ask IsSwipeValid whether the swipe has gone far enough in the required directions.
 * They call Consume so the same swipe is not accepted again. The consumed flag and the total reset
 * only when a new swipe begins. Update reads touch input only.
 */
using System;
using UnityEngine;

public class SwipeGesture : InputGesture
{
    public struct SwipeData
    {
        public Vector3 Position;
        public Vector3 DeltaPosition;
    }

    public Action<SwipeData> OnSwipeBegin;
    public Action<SwipeData> OnSwipeMoved;
    public Action<SwipeData> OnSwipeEnd;
    
    private bool m_Consumed;
    private Vector3 m_LastMousePosition;
    private bool m_MouseDown;

    private Vector2 m_TotalSwipeDelta;

    private int _fingerId = -1;

    private void UpdateTotalSwipeDelta(Vector2 deltaPosition)
    {
        // Dividing pixels by Screen.dpi gives inches, so thresholds do not depend on screen
        // density: 160 pixels on a 320 dpi screen add 0.5.
        m_TotalSwipeDelta += deltaPosition / Screen.dpi;
    }

    /// <summary>
    /// Each axis is checked on its own. A required value of 0 ignores that axis, a positive value
    /// needs at least that many inches in the positive direction, and a negative value at least
    /// that many in the negative direction. With (1, 0), a total of (1.2, -3) passes, while (-1, 0)
    /// fails for it. A consumed swipe always fails.
    /// </summary>
    public bool IsSwipeValid(float aRequiredDeltaX, float aRequiredDeltaY)
    {
        if (m_Consumed)
            return false;

        bool isValidX = false;
        if (aRequiredDeltaX == 0 || (aRequiredDeltaX > 0 && m_TotalSwipeDelta.x >= aRequiredDeltaX) ||
            (aRequiredDeltaX < 0 && m_TotalSwipeDelta.x <= aRequiredDeltaX))
        {
            isValidX = true;
        }

        bool isValidY = false;
        if (aRequiredDeltaY == 0 || (aRequiredDeltaY > 0 && m_TotalSwipeDelta.y >= aRequiredDeltaY) ||
            (aRequiredDeltaY < 0 && m_TotalSwipeDelta.y <= aRequiredDeltaY))
        {
            isValidY = true;
        }

        return isValidX && isValidY;
    }

    public void Consume()
    {
        m_Consumed = true;
    }

    private void Update()
    {
        UpdateMobile();
    }

    void UpdateEditor()
    {
        bool pressed = Input.GetMouseButton(0);
        Vector3 mousePosition = Input.mousePosition;

        // Mouse just pressed
        if (!m_MouseDown && pressed)
        {
            if (!IsPositionWithinTouchArea(mousePosition))
            {
                return;
            }

            m_Consumed = false;
            m_TotalSwipeDelta = Vector2.zero;
            m_LastMousePosition = mousePosition;

            if (OnSwipeBegin != null)
            {
                OnSwipeBegin(CreateMouseSwipeData());
            }
        }
        // If mouse is already pressed
        else if (m_MouseDown)
        {
            // Mouse just released
            if (!pressed)
            {
                if (OnSwipeEnd != null)
                {
                    OnSwipeEnd(CreateMouseSwipeData());
                }
            }
            // SwipeMoved
            else
            {
                if (OnSwipeMoved != null)
                {
                    OnSwipeMoved(CreateMouseSwipeData());
                }

                UpdateTotalSwipeDelta(mousePosition - m_LastMousePosition);
                m_LastMousePosition = mousePosition;
            }
        }

        m_MouseDown = pressed;
    }

    void UpdateMobile()
    {
        if (Input.touchCount == 0)
        {
            return;
        }

        for (int index = 0, length = Input.touchCount; index < length; index++)
        {
            Touch touch = Input.GetTouch(index);

            if (touch.phase == TouchPhase.Began)
            {
                // A finger is adopted only while no other finger is tracked. One that starts over
                // a UI element is skipped unless UI bypass is set, which leaves the slot free for
                // another finger.
                if (IsPositionWithinTouchArea(touch.position) && _fingerId == -1)
                {
                    if (!m_BypassUi && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                        continue;

                    m_Consumed = false;
                    m_TotalSwipeDelta = Vector2.zero;
                    _fingerId = touch.fingerId;

                    if (OnSwipeBegin != null)
                    {
                        OnSwipeBegin(CreateTouchSwipeData(touch));
                    }
                }
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                if (touch.fingerId == _fingerId)
                {
                    if (OnSwipeMoved != null)
                    {
                        // The callback runs before this frame's delta is added, so IsSwipeValid
                        // called inside it sees the total only up to the previous move.
                        OnSwipeMoved(CreateTouchSwipeData(touch));
                    }

                    UpdateTotalSwipeDelta(touch.deltaPosition);
                }
            }
            else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                if (touch.fingerId == _fingerId)
                {
                    // The slot is already free when OnSwipeEnd runs. The total and consumed flag
                    // are kept, so validity can still be checked on end.
                    _fingerId = -1;

                    if (OnSwipeEnd != null)
                    {
                        OnSwipeEnd(CreateTouchSwipeData(touch));
                    }
                }
            }
        }
    }

    SwipeData CreateTouchSwipeData(Touch touch)
    {
        SwipeData swipeData = new SwipeData()
        {
            Position = touch.position,
            DeltaPosition = touch.deltaPosition
        };

        return swipeData;
    }

    /// <summary>
    /// The delta is measured against the stored last mouse position, which is only advanced after
    /// the move callback.
    /// </summary>
    SwipeData CreateMouseSwipeData()
    {
        SwipeData swipeData = new SwipeData()
        {
            Position = Input.mousePosition,
            DeltaPosition = Input.mousePosition - m_LastMousePosition
        };

        return swipeData;
    }
}
