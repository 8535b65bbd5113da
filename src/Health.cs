using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Hit points between 0 and MaxHealth, starting full. Reaching 0 raises onDeath once; while
/// enabled, regeneration refills a living entity over time.
/// </summary>
public class Health : MonoBehaviour
{
    #region Vars
    // ========================================================================== //

    [SerializeField]
    private float m_MaxHealth = 100.0f;
    [SerializeField]
    private float m_RegenerationPerSecond;

    public UnityEvent onDeath = new UnityEvent();

    protected float m_Amount;

    private bool m_RegenerationEnabled = true;
    private bool m_Dead;

    /// <summary>
    /// A new maximum lowers the current amount to it when needed.
    /// </summary>
    public float MaxHealth
    {
        get { return m_MaxHealth; }
        set
        {
            m_MaxHealth = value;
            m_Amount = Mathf.Min(m_Amount, m_MaxHealth);
        }
    }

    // ========================================================================== //
    #endregion Vars

    #region Unity Methods
    // ========================================================================== //

    private void Awake()
    {
        m_Amount = m_MaxHealth;
    }

    private void Update()
    {
        if (m_RegenerationEnabled && m_RegenerationPerSecond > 0.0f && m_Amount < m_MaxHealth)
        {
            AddAmount(m_RegenerationPerSecond * Time.deltaTime);
        }
    }

    // ========================================================================== //
    #endregion Unity Methods

    #region Class Methods
    // ========================================================================== //

    /// <summary>
    /// Adds a positive or negative amount, kept between 0 and MaxHealth. Once dead, nothing changes.
    /// </summary>
    public virtual void AddAmount(float amount)
    {
        if (m_Dead)
        {
            return;
        }

        m_Amount = Mathf.Clamp(m_Amount + amount, 0.0f, m_MaxHealth);
        if (m_Amount <= 0.0f)
        {
            m_Dead = true;
            onDeath.Invoke();
        }
    }

    public void SetRegenerationEnabled(bool isEnabled)
    {
        m_RegenerationEnabled = isEnabled;
    }

    // ========================================================================== //
    #endregion Class Methods
}
