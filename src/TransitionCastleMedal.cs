using UnityEngine;

public class TransitionCastleMedal : MonoBehaviour
{
	public AudioSource audioSource;

	public GameObject particlesSystem;

	public void PlayAudio()
	{
		audioSource.Play();
	}

	public void PlayParticleSystem()
	{
		// The medal's world position, so the particles sit on it whatever the canvas's scale or
		// render mode.
		particlesSystem.transform.position = GetComponent<RectTransform>().position;
		particlesSystem.SetActive(true);
	}
}
