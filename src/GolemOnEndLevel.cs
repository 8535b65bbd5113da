/*
 * Subscribes to the level-end event when a LevelProgressionManager exists. At level end it hands
 * movement to the unscaled auto-move and disables player input and the attack hitbox. It also runs
 * the animator on unscaled time and plays the optional effect.
 */
using UnityEngine;
using UnityEngine.Events;

public class GolemOnEndLevel : MonoBehaviour {

	public Animator animator;
	public UnscaledAutoMove unscaledAutoMove;
	public CharacterUserControl characterUserControl;
	public CharacterAttackUserControl characterAttackUserControl;
	public Collider reactToAttackHitbox;
	public ParticleSystem endLevelFX;

	public void Start()
	{
		if (LevelProgressionManager.Instance != null) { LevelProgressionManager.Instance.OnLevelEnd += OnLevelEnd; }
	}

	private void OnLevelEnd()
	{
		unscaledAutoMove.enabled = true;
		characterUserControl.enabled = false;
		characterAttackUserControl.enabled = false;
		// Unscaled time keeps the animation running independently of Time.timeScale.
		animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		reactToAttackHitbox.enabled = false;

		if (endLevelFX != null)
		{
			endLevelFX.Play();
		}
	}
}
