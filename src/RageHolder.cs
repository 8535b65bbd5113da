using UnityEngine;

/// <summary>
/// The golem's rage, between 0 and maxRage and full at start: attacks are paid with it, and the
/// golem's attacks that hit give it back.
/// </summary>
public class RageHolder : MonoBehaviour
{
    #region Vars
    // ========================================================================== //

    public float maxRage = 100.0f;

    public FloatEvent onRageChanged = new FloatEvent();

    private float m_RageAmount;

    /// <summary>
    /// Scales the rage gained (the rage trinket); costs are not scaled.
    /// </summary>
    private float m_GainMultiplier = 1.0f;

    public float RageAmount { get { return m_RageAmount; } }

    public float GainMultiplier
    {
        get { return m_GainMultiplier; }
        set { m_GainMultiplier = value; }
    }

    // ========================================================================== //
    #endregion Vars

    #region Unity Methods
    // ========================================================================== //

    private void Awake()
    {
        m_RageAmount = maxRage;
    }

    // ========================================================================== //
    #endregion Unity Methods

    #region Class Methods
    // ========================================================================== //

    public void AddRage(float amount)
    {
        SetRage(m_RageAmount + amount * m_GainMultiplier);
    }

    public void RemoveRage(float amount)
    {
        SetRage(m_RageAmount - amount);
    }

    private void SetRage(float rage)
    {
        m_RageAmount = Mathf.Clamp(rage, 0.0f, maxRage);
        onRageChanged.Invoke(m_RageAmount);
    }

    // ========================================================================== //
    #endregion Class Methods
}
