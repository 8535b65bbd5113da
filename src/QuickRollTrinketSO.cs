/*
 * Trinket asset whose reload-time skip is a fraction kept between 0 and 1 in the inspector, and
 * which generates a QuickRollTrinket.
 */
using UnityEngine;

public class QuickRollTrinketSO : TrinketSO
{
	[Header("Quick Roll Data")]
	[Range(0f, 1f)]
	[SerializeField]
	private float m_ReloadTimeSkip;

	public float ReloadTimeSkip { get { return m_ReloadTimeSkip; } }

	public override Item GenerateData()
	{
		return new QuickRollTrinket(this);
	}
}
