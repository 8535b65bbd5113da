/*
 * Keeps a combo score between zero and m_MaxPoints that decays every frame while active. The decay
 * rate moves from the minimum to the maximum per second along m_MinMaxDecrementCurve, keyed on the
 * time since the last AddComboPoints, which resets that clock. When inactive, decay, adds and
 * removals are all ignored.
 */
using UnityEngine;

public class ComboPointsSystem : MonoBehaviour
{
    [SerializeField] private float m_MaxPoints = 100.0f;

    [Space]
    public FloatEvent onComboPointsChanged = new FloatEvent();

    [Header("Decrement over time")]
    [SerializeField] private AnimationCurve m_MinMaxDecrementCurve;
    [SerializeField] private float m_MinMaxDecrementCurveDuration;
    [SerializeField] private float m_MinDecrementPerSecond;
    [SerializeField] private float m_MaxDecrementPerSecond;

    private bool m_IsActive = true;

    private float m_NbPoints;

    private float m_TimeSinceLastCombos = 0;

    public bool IsActive
    {
        get { return m_IsActive; }
        set
        {
            m_IsActive = value;
        }
    }

    public float MaxPoints
    {
        get { return m_MaxPoints; }
    }

    public float NbPoints
    {
        get { return m_NbPoints; }
    }

    public float ComboPerc
    {
        get { return NbPoints / MaxPoints; }
    }

    public void Awake()
    {
        m_NbPoints = 0;
    }

    public void Update()
    {
        if (!m_IsActive)
            return;

        m_TimeSinceLastCombos += Time.deltaTime;
        // The curve input is capped at 1, so after the curve duration the rate stays at its final
        // value. Example: minimum 5, maximum 20 and a curve value of 0.5 give 12.5 per second, or
        // 0.25 points on a 0.02 s frame.
        float timePerc = Mathf.Min(m_TimeSinceLastCombos / m_MinMaxDecrementCurveDuration, 1.0f);
        float decrementPerc = m_MinMaxDecrementCurve.Evaluate(timePerc);

        float decrementPerSecond = (m_MaxDecrementPerSecond - m_MinDecrementPerSecond) * decrementPerc + m_MinDecrementPerSecond;
        decrementPerSecond *= Time.deltaTime;
        RemoveComboPoints(decrementPerSecond);
    }

    public void AddComboPoints(float aAmount)
    {
        if (!m_IsActive)
            return;

        m_NbPoints = Mathf.Clamp(m_NbPoints + aAmount, 0.0f, m_MaxPoints);
        onComboPointsChanged.Invoke(m_NbPoints);

        // Reset for next decrement
        m_TimeSinceLastCombos = 0.0f;
    }

    public void RemoveComboPoints(float aAmount)
    {
        if (!m_IsActive)
            return;

        m_NbPoints = Mathf.Clamp(m_NbPoints - aAmount, 0.0f, m_MaxPoints);
        // The event fires on every call, including each frame's decay even when the score is
        // already zero.
        onComboPointsChanged.Invoke(m_NbPoints);
    }
}
