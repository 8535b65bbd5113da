/*
 * Trinket asset whose rage multiplier is kept between 1 and 2 in the inspector, and which
 * generates a RageTrinket.
 */
using UnityEngine;

public class RageTrinketSO : TrinketSO
{
	[Header("Rage Trinket Data")]
	[Range(1f, 2f)]
	[SerializeField]
	private float m_RageMultipler;

	public float RageMultipler { get { return m_RageMultipler; } }

	public override Item GenerateData()
	{
		return new RageTrinket(this);
	}
}
