/*
 * Keeps at most one particle system from the list active: the one whose threshold is the highest
 * not above the current combo percentage. All start hidden and are re-evaluated on each combo
 * change.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComboParticleSystemDisplayer : MonoBehaviour
{
	[System.Serializable]
	public struct ComboParticleSytem
	{
		[Range(0, 1)]
		public float ComboPercentage;
		public ParticleSystem ParticleSystem;
	}

	[SerializeField] private List<ComboParticleSytem> m_ComboParticleSytems;

	private ComboPointsSystem m_ComboSystem;

	private void Start()
	{
		foreach (var comboValue in m_ComboParticleSytems)
		{
			comboValue.ParticleSystem.gameObject.SetActive(false);
		}
		
		m_ComboSystem = Player.Current.comboPointsSystem;
		m_ComboSystem.onComboPointsChanged.AddListener(OnComboPointsChanged);
	}

	private void OnComboPointsChanged(float aPoints)
	{
		UpdateParticleSystems(m_ComboSystem.ComboPerc);
	}

	private void UpdateParticleSystems(float aComboPerc)
	{
		ComboParticleSytem currentComboValue;
		currentComboValue.ParticleSystem = null;
		// -1 sits below every allowed threshold, so the first qualifying entry always beats it.
		currentComboValue.ComboPercentage = -1;
		
		foreach (var comboValue in m_ComboParticleSytems)
		{
			var isCurrentValue = false;
			// With thresholds 0.2, 0.5 and 0.8 and combo 0.6, 0.2 is taken, then replaced by 0.5,
			// and 0.8 fails, so only 0.5 stays on; on equal thresholds the later entry wins.
			if (aComboPerc >= comboValue.ComboPercentage && comboValue.ComboPercentage >= currentComboValue.ComboPercentage)
			{
				if (currentComboValue.ParticleSystem != null)
				{
					currentComboValue.ParticleSystem.gameObject.SetActive(false);
				}
				currentComboValue = comboValue;
				isCurrentValue = true;
			}

			comboValue.ParticleSystem.gameObject.SetActive(isCurrentValue);
		}
	}
}
