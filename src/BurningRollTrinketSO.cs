/*
 * Holds a burn duration and a required count of summer levels for a trinket, and builds a
 * BurningRollTrinket from itself.
 */
using UnityEngine;

public class BurningRollTrinketSO : TrinketSO
{
	[SerializeField]
	private float m_BurnDuration;

	[Header("Burning Roll Data")]
	[SerializeField]
	private int m_NbSummerLevelRequired = 6;

	public float BurnDuration { get { return m_BurnDuration; } }
	public int NbSummerLevelRequired { get { return m_NbSummerLevelRequired; } }

	public override Item GenerateData()
	{
		return new BurningRollTrinket(this);
	}
}
