/*
 * Shows damage particle effects as an AI's health falls, and shows a death effect when it dies,
 * both driven by its health events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WaterTankHealthFXConfig : MonoBehaviour
{
	[Serializable]
	public struct DamageFXConfig
	{
		[Range(0f, 1f)]
		public float m_DamagePerc;
		public ParticleSystem m_DamageFx;
	}

	public AiHealth m_AiHealth;
	public List<DamageFXConfig> m_DamageFxs;
	public ParticleSystem m_DeathFx;

	public void Awake()
	{
		m_AiHealth.onHealthChanged.AddListener(OnHealthChanged);
		m_AiHealth.onDeath.AddListener(OnDeath);
	}

	private void Start()
	{
		// At full health no loss exceeds any threshold, so every damage effect starts hidden.
		OnHealthChanged(1f);
		m_DeathFx.gameObject.SetActive(false);
	}

	private void OnHealthChanged(float aHealthPerc)
	{
		foreach (DamageFXConfig damageFxConfig in m_DamageFxs)
		{
			// With m_DamagePerc 0.5, health 0.4 (0.6 lost) shows the effect, while health 0.5 does
			// not.
			if (1f - aHealthPerc > damageFxConfig.m_DamagePerc)
			{
				damageFxConfig.m_DamageFx.gameObject.SetActive(true);
			}
			else
			{
				damageFxConfig.m_DamageFx.gameObject.SetActive(false);
			}
		}
	}

	private void OnDeath()
	{
		m_DeathFx.gameObject.SetActive(true);
	}
}
