/*
 * When a collider tagged Player enters the trigger, builds an AttackInfo from the current player's
 * grab attack and queues it on the player's attack control.
 */
using UnityEngine;

public class GrabAttackOnTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			Grab();
		}
	}

	public void Grab()
	{
		GolemConfigSO.AttackData grabAttack = Player.Current.GolemConfig.grabAttack;
		CharacterAttackUserControl.AttackInfo attackInfo = new CharacterAttackUserControl.AttackInfo(grabAttack, false);
		
		Player.Current.attackControl.EnqueueAttack(attackInfo);
	}
}
