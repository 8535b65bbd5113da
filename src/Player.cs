using MainMenu;
using UnityEngine;

/// <summary>
/// The golem's root. It is the level's current player from its Awake on, so it must awake before
/// the golem's other scripts (same object, added first, or a parent). It builds this run's
/// GolemConfig and, in a level started from the map that is not a trial, applies the trinkets.
/// </summary>
public class Player : MonoBehaviour
{
    #region Vars
    // ========================================================================== //

    private static Player m_Current;

    public Health health;
    public RageHolder rageHolder;
    public ComboPointsSystem comboPointsSystem;
    public CharacterAttackUserControl attackControl;
    public CharacterUserControl userControl;
    public CharacterControlAnimatorSettings controlAnimatorSettings;
    public ReactToAttack reactToAttack;
    public ParticleSystem bonusPVparticleSystem;
    public ParticleSystem bonusPVparticleSystem2;
    public Animator m_Animator;

    [SerializeField]
    private GolemConfigSO m_GolemConfigSO;

    private GolemConfig m_GolemConfig;
    private Transform m_Transform;

    public static Player Current { get { return m_Current; } }

    public GolemConfig GolemConfig { get { return m_GolemConfig; } }

    public Transform Transform { get { return m_Transform; } }

    // ========================================================================== //
    #endregion Vars

    #region Unity Methods
    // ========================================================================== //

    private void Awake()
    {
        m_Current = this;
        m_Transform = transform;

        // Set up now: from its Start on, LevelProgressionManager forgets the level whose reached
        // id unlocks the attacks.
        m_GolemConfig = new GolemConfig(m_GolemConfigSO);
        attackControl.Setup(m_GolemConfig);
    }

    private void Start()
    {
        // Trials allow no trinket (TrialsEquippedTrinketDisplayer says so on screen).
        if (LevelManager.Instance != null && !LevelManager.Instance.IsCurrentLevelTrial)
        {
            ApplyTrinkets();
        }
    }

    // ========================================================================== //
    #endregion Unity Methods

    #region Class Methods
    // ========================================================================== //

    private void ApplyTrinkets()
    {
        Item equippedItem = InventoryManager.instance.EquippedItem;
        if (equippedItem is HpTrinket)
        {
            int hpBonus = ((HpTrinket)equippedItem).HpBonus;
            health.MaxHealth += hpBonus;
            health.AddAmount(hpBonus);
        }
        else if (equippedItem is RageTrinket)
        {
            rageHolder.GainMultiplier = ((RageTrinket)equippedItem).RageMultipler;
        }
        else if (equippedItem is QuickRollTrinket)
        {
            // A skip of 0.3 reloads the roll in 70% of its time.
            userControl.RollReloadTimeFactor = 1.0f - ((QuickRollTrinket)equippedItem).ReloadTimeSkip;
        }

        // The event trinket is no shop item: it is on once enough summer bonus levels are done.
        bool burningRoll = ShopManager.instance.IsBurningRollTrinketActive();
        userControl.m_BurningRoll.enabled = burningRoll;
        if (burningRoll)
        {
            StatusEffectConfig burn = new StatusEffectConfig();
            burn.statusEffect = StatusEffect.Burn;
            burn.effectDuration = ShopManager.instance.ShopConfig.burningRollTrinket.BurnDuration;
            attackControl.RollAttack.effects.Add(burn);
        }
    }

    // ========================================================================== //
    #endregion Class Methods
}
