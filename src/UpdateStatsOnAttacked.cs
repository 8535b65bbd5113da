/*
 * Reports each attack that carries an id to the stats tracker, using the id's name.
 */
using UnityEngine;

public class UpdateStatsOnAttacked : ReactToAttackHandler
{
	public override void OnAttacked (Attack attack)
	{
		if (attack.Id != null)
		{
			StatsTracker.OnAttacked(attack.Id.Name);
		}
	}
}
