/*
 * Recognises a tap from one tracked touch. A press that begins inside the touch area, and not over
 * UI unless bypassed, starts timing on the unscaled clock. The release counts as a tap only if it
 * comes after a positive duration no longer than the maximum, and has moved less than the cancel
 * distance. Callbacks fire in the order begin, tap, end, and Pressed and the stored positions can
 * be polled between them. Update reads touch input only.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class TapGesture : InputGesture
{
    public struct TapData
    {
        public Vector3 Position;
    }

    [Header("Tap Gesture config")]
    [SerializeField] private float m_MaxTapDuration;

    public Action<TapData> OnTouchBegin;
    public Action<TapData> OnTap;
    public Action<TapData> OnTouchEnd;

    private bool m_Pressed;
    private float m_StartPressTime;

    private bool m_MouseDown;
    private Vector2 m_TapPosition;
    private Vector2 m_StartTapPosition;

    [Header("Cancel Gesture config")]
    [SerializeField] private float m_CancelDeltaMagnitude = 1.0f;

    private int _fingerId = -1;

    public bool Pressed
    {
        get { return m_Pressed; }
    }

    /// <summary>
    /// Unscaled seconds since the press started, on the clock the start is stored from.
    /// </summary>
    public float PressDuration
    {
        get { return Time.unscaledTime - m_StartPressTime; }
    }

    /// <summary>
    /// The time in unscaled seconds when the tap started
    /// </summary>
    public float StartPressTime
    {
        get { return m_StartPressTime; }
    }

    public Vector2 TapPosition
    {
        get { return m_TapPosition; }
    }

    public Vector2 PressedPosition
    {
        get { return m_StartTapPosition; }
    }

    /// <summary>
    /// With a 0.3 s maximum and a 1-pixel cancel distance, a release 0.2 s after the press and 0.5
    /// pixels away is a tap. A release in the same frame as the press has a duration of 0 and is
    /// not. The unscaled clock keeps paused or slowed time from affecting taps.
    /// </summary>
    private bool IsTapValid()
    {
        float deltaMagnitude = (m_TapPosition - m_StartTapPosition).magnitude;

        float pressDuration = Time.unscaledTime - m_StartPressTime;

        if (pressDuration > 0 && pressDuration <= m_MaxTapDuration && deltaMagnitude < m_CancelDeltaMagnitude)
        {
            return true;
        }

        return false;
    }

    private void Update()
    {
        UpdateMobile();
    }

    /// <summary>
    /// Mouse form of the same flow: press and release edges are found by comparing the button with
    /// last frame's state, stored at the end.
    /// </summary>
    void UpdateEditor()
    {
        bool pressed = Input.GetMouseButton(0);
        Vector3 mousePosition = Input.mousePosition;

        // Don't start our Gesture if we are over UGUI
        if (!m_BypassUi && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            return;

        if (!m_MouseDown && pressed)
        {
            if (!IsPositionWithinTouchArea(mousePosition))
            {
                return;
            }

            m_Pressed = true;
            m_StartPressTime = Time.unscaledTime;
            m_StartTapPosition = mousePosition;
            m_TapPosition = mousePosition;

            if (OnTouchBegin != null)
            {
                OnTouchBegin(CreateMouseTapData());
            }
        }
        else if (m_MouseDown && !pressed)
        {
            m_TapPosition = mousePosition;

            if (IsTapValid())
            {
                if (OnTap != null)
                {
                    OnTap(CreateMouseTapData());
                }
            }

            m_Pressed = false;

            if (OnTouchEnd != null)
            {
                OnTouchEnd(CreateMouseTapData());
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
                // UI is skipped unless bypass is set, and the slot stays free.
                if (IsPositionWithinTouchArea(touch.position) && _fingerId == -1)
                {
                    if (!m_BypassUi && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                        continue;

                    m_Pressed = true;
                    m_StartPressTime = Time.unscaledTime;
                    // Only the start position is set here. TapPosition is written at release, just
                    // before the tap test, and keeps its old value during the press.
                    m_StartTapPosition = touch.position;
                    _fingerId = touch.fingerId;

                    if (OnTouchBegin != null)
                    {
                        OnTouchBegin(CreateTouchTapData(touch));
                    }
                }
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                if (touch.fingerId == _fingerId)
                {
                    // Freed before any callback, so the next Began touch can be adopted even if a
                    // listener is still reacting to this one.
                    _fingerId = -1;

                    m_TapPosition = touch.position;

                    // OnTap fires before m_Pressed is cleared and before OnTouchEnd; a cancelled
                    // touch is no tap.
                    if (touch.phase == TouchPhase.Ended && IsTapValid())
                    {
                        if (OnTap != null)
                        {
                            OnTap(CreateTouchTapData(touch));
                        }
                    }

                    m_Pressed = false;

                    if (OnTouchEnd != null)
                    {
                        OnTouchEnd(CreateTouchTapData(touch));
                    }
                }
            }
        }
    }

    TapData CreateTouchTapData(Touch touch)
    {
        TapData tapData = new TapData
        {
            Position = touch.position
        };

        return tapData;
    }

    TapData CreateMouseTapData()
    {
        TapData tapData = new TapData
        {
            Position = Input.mousePosition
        };

        return tapData;
    }
}
