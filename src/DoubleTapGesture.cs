/*
 * Raises OnDoubleTap when two taps from the linked TapGesture arrive less than
 * m_MaxDoubleTapDuration seconds apart in scaled time.
 */
using System;
using UnityEngine;

public class DoubleTapGesture : MonoBehaviour
{
    [SerializeField] private TapGesture m_TapGesture;

    public Action OnDoubleTap;

    [SerializeField] private float m_MaxDoubleTapDuration = 0.5f;
    
    private float m_LastTimeTap = -1;

    public void Start()
    {
        m_TapGesture.OnTap += OnTap;
    }

    private void OnTap(TapGesture.TapData aData)
    {
        var tapTime = Time.time;
        var dtTapTime = tapTime - m_LastTimeTap;

        if (dtTapTime < m_MaxDoubleTapDuration)
        {
            OnDoubleTap?.Invoke();
            // Clearing to -1 makes a third quick tap start a new pair; taps at 2.0 and 2.3 fire,
            // and a tap at 2.4 does not.
            m_LastTimeTap = -1;
        }
        else
        {
            m_LastTimeTap = tapTime;
        }
    }
}
