/*
 * When a collider tagged Player enters the trigger, builds an AttackInfo from the current player's
 * explosion attack and queues it on the player's attack control.
 */
using UnityEngine;

public class ExplosionAttackOnTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			Explosion();
		}
	}

	public void Explosion()
	{
		GolemConfigSO.AttackData explosionAttack = Player.Current.GolemConfig.explosionAttack;
		CharacterAttackUserControl.AttackInfo attackInfo = new CharacterAttackUserControl.AttackInfo(explosionAttack, false);
		
		Player.Current.attackControl.EnqueueAttack(attackInfo);
	}
}
