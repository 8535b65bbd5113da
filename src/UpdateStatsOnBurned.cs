/*
 * Reports to the stats tracker only the burns that could apply, taken from the effects component's
 * burn event; disables itself without that component.
 */
using UnityEngine;

public class UpdateStatsOnBurned : MonoBehaviour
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
			applyAiEffectsOnAttacked.OnBurned += OnBurned;
		}
	}

	void OnBurned(bool canBurn)
	{
		if (canBurn)
		{
			StatsTracker.OnBurned();
		}
	}
}
