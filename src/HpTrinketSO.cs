/*
 * Trinket asset carrying an HP bonus, which generates an HpTrinket from itself.
 */
using UnityEngine;

public class HpTrinketSO : TrinketSO
{
	[Header("HP Trinket Data")]
	[SerializeField]
	private int m_HpBonus;

	public int HpBonus { get { return m_HpBonus; } }

	public override Item GenerateData()
	{
		return new HpTrinket(this);
	}
}
