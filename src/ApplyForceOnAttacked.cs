using UnityEngine;

/// <summary>
/// Pushes the entity's body by the force the attack computes for it.
/// </summary>
public class ApplyForceOnAttacked : ReactToAttackHandler
{
    public Rigidbody body;

    public override void OnAttacked(Attack attack)
    {
        // These two kinds of attack push nothing (see Attack.AttackType).
        if (attack.attackType == Attack.AttackType.EffectOnly || attack.attackType == Attack.AttackType.None)
        {
            return;
        }

        if (attack.overridePreviousForces)
        {
            body.velocity = Vector3.zero;
        }
        body.AddForce(attack.CalculateAppliedForce(body.transform), ForceMode.Impulse);
    }
}
