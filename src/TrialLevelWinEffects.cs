/*
 * Plays the win sequence on a trial level. Launch stores the level, moves this object onto it and
 * starts the animator. SwitchStele reads that stored level, so it only works after Launch.
 */
using MainMenu;
using UnityEngine;

public class TrialLevelWinEffects : MonoBehaviour
{
	public Sprite steles_complete;

	public Animator animator;

	public GameObject effects;

	private Level _level;

	public void Launch(Level level)
	{
		_level = level;
		transform.position = level.transform.position;
		animator.SetTrigger("start");
	}

	public void Stop()
	{
		effects.SetActive(false);
	}

	public void SwitchStele()
	{
		_level.GetComponent<LevelTrialUnlock>().steles.sprite = steles_complete;
	}

	public void ShakeCamera()
	{
		MainMenuCameraShake.Shake();
	}
}
