/*
 * On each attack, removes combo points from the current player according to the first list entry
 * whose attack type matches; attack types not in the list remove nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemoveComboPointsOnAttacked : ReactToAttackHandler
{
	[System.Serializable]
	public struct PointsPerAttackType
	{
		public Attack.AttackType AttackType;
		public float ComboPoints;
	}

	public List<PointsPerAttackType> m_PointsPerAttackType;

	void Start ()
	{
	}

	public override void OnAttacked (Attack attack)
	{
		foreach (PointsPerAttackType attackConfig in m_PointsPerAttackType)
		{
			if (attack.attackType == attackConfig.AttackType)
			{
				Player.Current.comboPointsSystem.RemoveComboPoints(attackConfig.ComboPoints);
				// Only the first matching entry counts, so a duplicate entry for the same type is
				// never applied.
				break;
			}
		}
	}
}
