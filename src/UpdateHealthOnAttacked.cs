/*
 * Subtracts attack damage from health and pauses regeneration, resuming it once
 * regenerationDelayAfterHit seconds pass without a new hit.
 */
using UnityEngine;

public class UpdateHealthOnAttacked : ReactToAttackHandler
{
	public Health health;
	[SerializeField]
	private float regenerationDelayAfterHit = 2.0f;

	private float lastHitTime;
	private bool shouldRestoreRegeneration;

	// Update is called once per frame
	void Update ()
	{
		if (shouldRestoreRegeneration && 
		    Time.time > lastHitTime + regenerationDelayAfterHit)
		{
			health.SetRegenerationEnabled(true);
			shouldRestoreRegeneration = false;
		}
	}

    public override void OnAttacked (Attack attack)
    {
        health.AddAmount(-attack.attackDamage);
		
		// Every hit moves the deadline; for example, hits at 3 s and 4 s with a delay of 2 resume
		// regeneration after 6 s.
		lastHitTime = Time.time;

		// A delay of zero or less never pauses regeneration.
		if (!shouldRestoreRegeneration && regenerationDelayAfterHit > 0.0f)
		{
			health.SetRegenerationEnabled(false);
			shouldRestoreRegeneration = true;
		}
	}
}
