/*
 * Turns attack button input into queued attack requests and plays them through the animator. Each
 * Update reads the base layer state and listens for presses only when the state hash differs from
 * lastAttackStateHash. PrepareNextAttack then dequeues at most one request and re-checks it; if it
 * is accepted, it spends rage, drives the animator and raises onNewAttack. Enqueuing stores the
 * current state hash, so no new input is read until the animator leaves that state. Setup must run
 * before the first Update, since ListenToInput iterates the attack list it builds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.CrossPlatformInput;

[System.Serializable]
public class InputAttackEvent : UnityEvent<CharacterAttackUserControl.AttackInfo>
{
}

public class CharacterAttackUserControl : MonoBehaviour
{
    /// <summary>
    /// One queued attack request. timeTriggered uses unscaled time, so CanProcessAttack can expire
    /// the request whatever the time scale.
    /// </summary>
    public class AttackInfo
    {
        public GolemConfigSO.AttackData attackData;
        public bool hold;
        public float timeTriggered;
        public float lastNormalAttackTime;
        public float lastHoldAttackTime;

        public AttackInfo(GolemConfigSO.AttackData _attackData, bool _hold)
        {
            attackData = _attackData;
            hold = _hold;
            timeTriggered = Time.unscaledTime;
        }
    }

    public event Action onNotEnoughRage;

    private const string ATTACK_TAG             = "ATTACK";
    private const string CANCEL_TRIGGER         = "Cancel";
    private const string ATTACK_HASH_INT        = "AttackHash";
    private const string HOLD_BOOL              = "Hold";

    /// <summary>
    /// Requests older than this, measured from AttackInfo.timeTriggered, are dropped when dequeued
    /// instead of played.
    /// </summary>
    public float maxInputMemorySecs = 1.0f;

    [SerializeField] private Animator animator;

    [Header("Attacks")]
    public Attack RollAttack;

    // While set, any attack other than the zone's own attack is refused
    private SingleAttackZone singleAttackZone;

    [Header("Input Listeners")]
    [SerializeField][Range(0.01f, 1.0f)]
    private float holdDelay   = 1.0f;

    public InputAttackEvent onNewAttack = new InputAttackEvent();

    private RageHolder _rageHolder;

    private List<GolemConfigSO.AttackData> attacks;

    private Queue attackQueue;

    private float downTiming;

    private AnimatorStateInfo currentState;
    private AnimatorStateInfo nextState;

    private int currentHash;

    private bool enableAttackInputs = true;

    private string downButtonName = String.Empty;

    private GolemConfig m_GolemConfig;

    /// <summary>
    /// Animator state hash recorded at enqueue time; while the current state still matches it,
    /// ListenToInput is skipped.
    /// </summary>
    private int lastAttackStateHash;

    public bool EnableAttackInputs
    {
        get { return enableAttackInputs; }
        set
        {
            // Clearing the hashes on a real change reopens input listening on the next Update.
            if (value != enableAttackInputs)
            {
                ResetInputs();

                enableAttackInputs = value;
            }
        }
    }

	public SingleAttackZone SingleAttackZone
    {
        get { return singleAttackZone; }
        set
        {
			// The hashes are cleared just as for EnableAttackInputs; CanProcessAttack then rejects
			// every request whose input name or hold flag differs from the zone's.
			if (value != singleAttackZone)
            {
				ResetInputs();
                
                singleAttackZone = value;
            }
        }
    }

    public int CurrentHash { get { return currentHash; } }
    public AnimatorStateInfo CurrentState { get { return currentState; } }

    public List<GolemConfigSO.AttackData> Attacks
    {
        get { return attacks; }
        set
        {
            attacks = value;
        }
    }

    private void Awake()
    {
        attackQueue = new Queue();

        _rageHolder = Player.Current.rageHolder;
    }

    /// <summary>
    /// Builds the attack list in a fixed order: punch, grab, explosion. The punch is always
    /// unlocked, while the other unlocks and each hold variant depend on the level thresholds in
    /// golemConfig.
    /// </summary>
    public void Setup(GolemConfig golemConfig)
    {
        m_GolemConfig = golemConfig;

        attacks = new List<GolemConfigSO.AttackData>();
        GolemConfigSO.AttackData rightPunch = golemConfig.punchAttack;
        rightPunch.unlocked = true;
        rightPunch.canUseHold = LevelProgressionSceneTraveler.IsLevelReached(golemConfig.holdPunchUnlockLevel);
        attacks.Add(rightPunch);

        GolemConfigSO.AttackData leftPunch = golemConfig.grabAttack;
        leftPunch.unlocked = LevelProgressionSceneTraveler.IsLevelReached(golemConfig.grabUnlockLevel);
        leftPunch.canUseHold = LevelProgressionSceneTraveler.IsLevelReached(golemConfig.holdGrabUnlockLevel);
        attacks.Add(leftPunch);

        GolemConfigSO.AttackData explosion = golemConfig.explosionAttack;
        explosion.unlocked = LevelProgressionSceneTraveler.IsLevelReached(golemConfig.explosionUnlockLevel);
        explosion.canUseHold = LevelProgressionSceneTraveler.IsLevelReached(golemConfig.holdExplosionUnlockLevel);
        attacks.Add(explosion);
    }

    void Update()
    {
        currentState = animator.GetCurrentAnimatorStateInfo(0);

        currentHash = currentState.fullPathHash;

        if(currentHash != lastAttackStateHash)
        {
            lastAttackStateHash = -1; // Let us unlock it if no configured attack is playing (exemple: the memory goes on)
            ListenToInput();
        }

        PrepareNextAttack();
    }

    public void EnqueueAttack(AttackInfo attackInfo)
    {
        attackQueue.Enqueue(attackInfo);
    }

    /// <summary>
    /// Rejects locked attacks, attacks still within minDelayNormalAttack of the last one, and
    /// requests when rage is short, which also raises onNotEnoughRage. Rage is only checked here
    /// and is spent later in PrepareNextAttack. Example: with a 0.5 s delay and a last attack at
    /// 10.0, a release at 10.3 gives elapsed 0.3 and is ignored.
    /// </summary>
    public void TryEnqueueAttack(GolemConfigSO.AttackData aAttackData)
    {
        if (!aAttackData.unlocked)
            return;

        float elapsed = Time.realtimeSinceStartup - aAttackData.lastNormalAttackTime;

        if (elapsed > aAttackData.minDelayNormalAttack && HasEnoughRage(aAttackData.attackCost))
        {
            attackQueue.Enqueue(new AttackInfo(aAttackData, false));
            aAttackData.lastNormalAttackTime = Time.realtimeSinceStartup;

            lastAttackStateHash = currentState.fullPathHash;

            OnEnqueueNormalAttack(aAttackData);
        }
    }

    /// <summary>
    /// Same as TryEnqueueAttack but for holds: gated by canUseHold, minDelayHoldAttack and
    /// attackCostHold, and without the punch cooldown adjustment.
    /// </summary>
    public void TryEnqueueHoldAttack(GolemConfigSO.AttackData aAttackData)
    {
        if (!aAttackData.canUseHold)
            return;

        float elapsed = Time.realtimeSinceStartup - aAttackData.lastHoldAttackTime;

        if (elapsed > aAttackData.minDelayHoldAttack && HasEnoughRage(aAttackData.attackCostHold))
        {
            attackQueue.Enqueue(new AttackInfo(aAttackData, true));
            aAttackData.lastHoldAttackTime = Time.realtimeSinceStartup;

            lastAttackStateHash = currentState.fullPathHash;
        }
    }
    /// <summary>
    /// A press records which button went down and when. If that same button stays held past
    /// holdDelay, a hold attack is tried and downButtonName is cleared so the release does not also
    /// fire a normal attack; an earlier release fires the normal attack. Example with holdDelay
    /// 1.0: down at 5.0 and released at 5.4 gives a normal attack, while still held at 6.01 gives a
    /// hold attack. Only the most recently pressed button can complete.
    /// </summary>
    private void ListenToInput()
    {
        foreach (var attack in attacks)
        {
            var buttonName = attack.inputName;
            if (CrossPlatformInputManager.GetButtonDown(buttonName))
            {
                downButtonName = buttonName;
                downTiming = Time.unscaledTime;
            }

            if(CrossPlatformInputManager.GetButton(buttonName) && buttonName == downButtonName
                && Time.unscaledTime > downTiming + holdDelay)
            {
                TryEnqueueHoldAttack(attack);
                downButtonName = null;
            }

            if (CrossPlatformInputManager.GetButtonUp(buttonName) && buttonName == downButtonName)
            {
                TryEnqueueAttack(attack);
                downButtonName = null;
            }
        }
    }

    /// <summary>
    /// Sets the cooldown for the next punch. A punch queued while the second punch state plays
    /// normally becomes the third punch, so the following one waits punchLockDurationAfterPunch3;
    /// from any other state there is no wait.
    /// </summary>
    private void OnEnqueueNormalAttack(GolemConfigSO.AttackData attackData)
    {
        if(attackData.inputName == "Punch")
        {
            if(currentState.IsName(m_GolemConfig.punch2StateName))
            {
                attackData.minDelayNormalAttack = m_GolemConfig.punchLockDurationAfterPunch3;
            }
            else
            {
                attackData.minDelayNormalAttack = 0.0f;
            }
        }
    }

    /// <summary>
    /// Every failed check raises onNotEnoughRage, both at enqueue time and again when a dequeued
    /// request fails.
    /// </summary>
    private bool HasEnoughRage(float requiredRage)
    {
        bool enough = _rageHolder.RageAmount >= requiredRage;
        if (!enough)
            onNotEnoughRage?.Invoke();
        return enough;
    }

    public bool IsIncapacitated()
    {
        return currentState.IsName("take heavyHit") || currentState.IsName("GetUp") || currentState.IsName("Death");
    }

    bool CanProcessAttack(AttackInfo attackInfo)
    {
        // Requests blocked by disabled inputs or by a non-matching single attack zone also reset
        // the hashes, so input is read again next frame.
        if (!enableAttackInputs || (singleAttackZone != null && (attackInfo.attackData.inputName != singleAttackZone.attackName || attackInfo.hold != singleAttackZone.hold)))
        {
            ResetInputs();
            return false;
        }

        if (IsIncapacitated())
        {
            return false;
        }

        bool result = false;

        // Example with maxInputMemorySecs 1.0: a request triggered at 3.0 and dequeued at 4.2 is
        // dropped. Rage is checked again because it may have been spent since queuing.
        float elapsedSinceTrigger = Time.unscaledTime - attackInfo.timeTriggered;
        if (elapsedSinceTrigger < maxInputMemorySecs)
        {
            GolemConfigSO.AttackData attackData = attackInfo.attackData;
            result = HasEnoughRage(attackInfo.hold ? attackData.attackCostHold : attackData.attackCost);
        }

        return result;
    }


    bool PrepareNextAttack()
    {
        if(attackQueue != null && attackQueue.Count > 0)
        {
            // A rejected request is discarded, not requeued.
            AttackInfo attackInfo = (AttackInfo)attackQueue.Dequeue();
            if (CanProcessAttack(attackInfo))
            {
                _rageHolder.RemoveRage(attackInfo.hold ? attackInfo.attackData.attackCostHold : attackInfo.attackData.attackCost);
                TriggerAttack(attackInfo);
                onNewAttack.Invoke(attackInfo);
                return true;
            }
        }

        return false;
    }

    void TriggerAttack(AttackInfo attackInfo)
    {
        // Normal punches cycle through three states by calling Play directly: punch1 leads to
        // punch2, punch2 to punch3, and any other state, including punch3, restarts at punch1.
        // Held punches and all other attacks fire the animator trigger named after the input.
        if (attackInfo.attackData.inputName == "Punch" && !attackInfo.hold)
        {
            if (currentState.IsName(m_GolemConfig.punch1StateName))
            {
                animator.Play(m_GolemConfig.punch2StateName);
            }
            else if (currentState.IsName(m_GolemConfig.punch2StateName))
            {
                animator.Play(m_GolemConfig.punch3StateName);
            }
            else
            {
                animator.Play(m_GolemConfig.punch1StateName);
            }
        }
        else
        {
            string attackInputName = attackInfo.attackData.inputName;
            animator.SetTrigger(attackInputName);
        }

        // Written for every played attack, so a normal attack clears a hold flag left by the
        // previous one.
        animator.SetBool(HOLD_BOOL, attackInfo.hold);
    }

    public void Cancel()
    {
        if(enabled)
            animator.SetTrigger(CANCEL_TRIGGER);
    }

    /// <summary>
    /// Zeroing lastAttackStateHash makes the next Update read input unless the current state's hash
    /// is itself zero.
    /// </summary>
    private void ResetInputs()
    {
        currentHash = 0;
        lastAttackStateHash = 0;
    }
}
