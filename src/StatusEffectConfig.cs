/*
 * Serializable settings that pair a status effect with a power, limited to 0–3 in the inspector,
 * and a duration.
 */
using UnityEngine;

[System.Serializable]
public class StatusEffectConfig
{
	public StatusEffect statusEffect;

	[Range(0f,3f)]
	public float effectPower = 1f;
	public float effectDuration = 1f;

	public bool ApplyEffect()
	{
		return true;
	}
}
