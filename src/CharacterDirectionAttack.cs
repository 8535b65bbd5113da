/*
 * Aims a hit along the direction last reported by the character's input, falling back to the
 * facing direction.
 */
using UnityEngine;

public class CharacterDirectionAttack : Attack
{
	[Header("CharacterDirectionAttack parameters")]
	[SerializeField]
	private CharacterUserControl characterUserControl;

	protected override void Awake()
	{
		base.Awake();
		characterUserControl.onDirectionUpdated.AddListener(OnDirectionUpdated);
	}

	private void OnDirectionUpdated (Vector3 direction, Transform referenceTransform)
	{
		userControlDirection = direction;
	}
		
	public override Vector3 GetAttackDirection(Transform targetTransform)
	{
		// The fallback is stored back into userControlDirection, so it also holds for later calls
		// until the next input update. Types other than SimpleHit always use facing.
		if (userControlDirection == Vector3.zero || attackType != AttackType.SimpleHit)
		{
			userControlDirection = characterUserControl.ControllableCharacter.IsFacingRight ? forward : -forward; 
		}
		return userControlDirection;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();
		characterUserControl.onDirectionUpdated.RemoveListener (OnDirectionUpdated);
	}
}
