/*
 * Reports every stun raised by the effects component to the stats tracker, and disables itself
 * when no component is assigned.
 */
using UnityEngine;

public class UpdateStatsOnStunned : MonoBehaviour
{
	public ApplyAiEffectsOnAttacked applyAiEffectsOnAttacked;

	public void Awake()
	{
		if (applyAiEffectsOnAttacked == null)
		{
			enabled = false;
		}
		else
		{
			applyAiEffectsOnAttacked.OnStunned += OnStunned;
		}
	}

	void OnStunned()
	{
		StatsTracker.OnStunned();
	}
}
