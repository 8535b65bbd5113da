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
		// The anchored UI position is copied as a world position, so the particles line up only
		// when those two spaces coincide.
		particlesSystem.transform.position = base.gameObject.GetComponent<RectTransform>().anchoredPosition;
		particlesSystem.SetActive(value: true);
	}
}
