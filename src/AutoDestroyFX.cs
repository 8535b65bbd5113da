using UnityEngine;

/// <summary>
/// Removes its object once the particles finish.
/// </summary>
public class AutoDestroyFX : MonoBehaviour
{
	public ParticleSystem m_ParticleSystem;

	// Called every tick
	public void Update()
	{
		// If the particle system is still alive - return and wait otherwise destroy this object
		if (m_ParticleSystem && !m_ParticleSystem.IsAlive())
		{
			Destroy(gameObject);
		}
	}
}
