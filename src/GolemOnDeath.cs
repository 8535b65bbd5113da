/*
 * Subscribes to the golem's death event in Start. On death it turns off both colliders and the
 * input components, freezes the body, fires the death animation trigger and stops the camera from
 * following.
 */
using UnityEngine;
using UnityEngine.Events;

public class GolemOnDeath : MonoBehaviour
{
	[SerializeField] private Health m_GolemHealth;
	[SerializeField] private Animator m_Animator;
	[SerializeField] private Rigidbody m_Rigidbody;
	[SerializeField] private Collider m_CapsuleCollider;
	[SerializeField] private Collider m_HitCollider;
	[SerializeField] private CharacterUserControl m_CharacterUserControl;
	[SerializeField] private CharacterAttackUserControl m_CharacterAttackUserControl;
	[SerializeField] private string m_DeathAnimTrigger = "Death";

	public void Start()
	{
		m_GolemHealth.onDeath.AddListener(OnDeath);
	}
	
	private void OnDeath()
	{
		// hitCollider just destroy the player, but collider collided with terrain. I need to disable them individually
		m_CapsuleCollider.enabled = false;
		m_HitCollider.enabled = false;
		// With the colliders off, a non-kinematic body with gravity would fall through the
		// terrain.
		m_Rigidbody.isKinematic = true;
		m_Rigidbody.useGravity = false;
		m_CharacterUserControl.enabled = false;
		m_CharacterAttackUserControl.enabled = false;
		m_Animator.SetTrigger(m_DeathAnimTrigger);
		
		// The camera follow may be absent, so it is only disabled when found.
		CameraFollow cameraFollow = Singleton<CameraManager>.instance.CameraFollow;
		if (cameraFollow != null)
		{
			cameraFollow.enabled = false;
		}
	}
}
