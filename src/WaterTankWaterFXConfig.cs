/*
 * Sets the player's reactToAttack transform as the first collider of the particle trigger.
 */
using UnityEngine;

public class WaterTankWaterFXConfig : MonoBehaviour
{
	public ParticleSystem m_Fx;

	public void Start()
	{
		m_Fx.trigger.SetCollider(0, Player.Current.reactToAttack.transform);
	}
}
