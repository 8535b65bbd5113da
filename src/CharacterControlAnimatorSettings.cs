/*
 * Polls its public flags every frame and forwards only their changes to other components:
 * freezeMovement goes to CharacterUserControl.IsFrozen and invulnerable switches the hitbox layer.
 * timeDistortion drives the global time scale unless the game is paused, and a positive
 * inertiaForce pushes the character on every physics step. Pause state comes from GameEvents,
 * which are listened to only while this component is enabled.
 */
using UnityEngine;

public class CharacterControlAnimatorSettings : MonoBehaviour
{
    [Header("Animation Parameters for the character itself")]
    public float inertiaForce;
    public bool invulnerable;
    public bool freezeMovement;
    public float timeDistortion;
    public bool resetBlocked;

    [Space(10)]
    public LayerMask invulnerableHitBoxLayer;

    [SerializeField] private Collider m_CharacterHitBox;
    [SerializeField] private CharacterUserControl m_CharacterUserControl;
    [SerializeField] private CharacterAttackUserControl m_CharacterAttackUserControl;

    private LayerMask originalHitBoxLayer;

    private bool previousFreezeMovement;

    private bool wasInvulnerable;

    private bool previousEnableAttackInputs;

    private GameObject characterHitBoxObject;

    private bool gamePaused;

    private void Awake()
    {
        characterHitBoxObject = m_CharacterHitBox.gameObject;
        originalHitBoxLayer = (LayerMask)characterHitBoxObject.layer;

        // Seeding the previous values means the starting settings are not pushed on the first
        // frame; only later changes are.
        wasInvulnerable = invulnerable;
        previousFreezeMovement = freezeMovement;
    }

    private void OnEnable()
    {
        GameEvents.onGamePaused.AddListener(OnGamePaused);
        GameEvents.onGameResumed.AddListener(OnGameResumed);
    }

    private void OnDisable()
    {
        GameEvents.onGamePaused.RemoveListener(OnGamePaused);
        GameEvents.onGameResumed.RemoveListener(OnGameResumed);
    }

    void OnGamePaused()
    {
        gamePaused = true;
    }

    void OnGameResumed()
    {
        gamePaused = false;
    }

    void Update()
    {
        UpdateFreeze();
        UpdateHitBoxLayer();

        if(!gamePaused)
            UpdateTimeDistortion();
    }

    private void FixedUpdate()
    {
        if (inertiaForce > 0)
        {
            m_CharacterUserControl.ApplyInertia(inertiaForce);
        }
    }

    private void UpdateFreeze()
    {
        if(previousFreezeMovement != freezeMovement)
        {
            m_CharacterUserControl.IsFrozen = freezeMovement;

            previousFreezeMovement = freezeMovement;
        }
    }

    private void UpdateHitBoxLayer()
    {
        // Restores the original layer first, then switches to the invulnerable layer only if the
        // hitbox is enabled at that moment. If the hitbox is disabled then, the layer stays
        // original until invulnerable changes again.
        if(wasInvulnerable != invulnerable)
        {
            characterHitBoxObject.layer = originalHitBoxLayer;
            if (invulnerable && m_CharacterHitBox.enabled)
            {
                characterHitBoxObject.layer = invulnerableHitBoxLayer.GetLayerValue();
            }

            wasInvulnerable = invulnerable;
        }
    }

    void UpdateTimeDistortion()
    {
        if (timeDistortion > 0.0f)
        {
            // Example: timeDistortion 0.35 gives 0.65 before MathUtils.Round with 0.1, while 0.95
            // gives 0.05, which is raised to the 0.1 floor first.
            float timeScale = MathUtils.Round(Mathf.Max(1.0f - timeDistortion, 0.1f), 0.1f);
            TimeManager.instance.SetTimeScale(timeScale);
        }
        else if(!resetBlocked)
        {
            TimeManager.instance.ResetTimeScale();
        }
    }
}
