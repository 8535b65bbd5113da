using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Puts the attack's status effects on an enemy: each sets its animator bool (IsStunned,
/// IsBurning) for the effect's duration, the latest effect of a kind deciding when it ends. An
/// enemy that cannot burn only says so.
/// </summary>
public class ApplyAiEffectsOnAttacked : ReactToAttackHandler
{
    #region Vars
    // ========================================================================== //

    private const string STUNNED_BOOL = "IsStunned";
    private const string BURNING_BOOL = "IsBurning";

    public Animator animator;
    public bool canBurn = true;

    public event Action OnStunned;
    public event Action<bool> OnBurned;

    private Coroutine m_StunRoutine;
    private Coroutine m_BurnRoutine;

    // ========================================================================== //
    #endregion Vars

    #region Class Methods
    // ========================================================================== //

    public override void OnAttacked(Attack attack)
    {
        // Effects run in list order. One whose ApplyEffect returns false is skipped and raises no
        // event.
        foreach (StatusEffectConfig effect in attack.effects)
        {
            if (!effect.ApplyEffect())
            {
                continue;
            }

            switch (effect.statusEffect)
            {
                case StatusEffect.Stun:
                    // A new stun replaces the running one, so the latest sets the end even when it
                    // is sooner. A 5 s stun at t=0 followed by a 1 s stun at t=1 ends at t=2.
                    m_StunRoutine = RestartEffect(m_StunRoutine, STUNNED_BOOL, effect.effectDuration);
                    if (OnStunned != null)
                    {
                        OnStunned();
                    }
                    break;
                case StatusEffect.Burn:
                    if (canBurn)
                    {
                        m_BurnRoutine = RestartEffect(m_BurnRoutine, BURNING_BOOL, effect.effectDuration);
                    }
                    // Raised even when the enemy cannot burn, with false.
                    if (OnBurned != null)
                    {
                        OnBurned(canBurn);
                    }
                    break;
            }
        }
    }

    private Coroutine RestartEffect(Coroutine running, string boolName, float duration)
    {
        if (running != null)
        {
            // Stopped so its closing SetBool(false) cannot end the new effect early.
            StopCoroutine(running);
        }
        return StartCoroutine(SetBoolFor(boolName, duration));
    }

    private IEnumerator SetBoolFor(string boolName, float duration)
    {
        animator.SetBool(boolName, true);
        yield return new WaitForSeconds(duration);
        animator.SetBool(boolName, false);
    }

    // ========================================================================== //
    #endregion Class Methods
}
