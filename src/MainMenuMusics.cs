using System.Collections.Generic;
using UnityEngine;

public class MainMenuMusics : MonoBehaviour
{
	public AudioSource audioSource;
	public List<AudioClip> audioClips;
	/// <summary>
	/// Static, so the last track is remembered across instances and scene loads.
	/// </summary>
	private static int _lastIndex = -1;

	public void Awake()
	{
		audioSource.volume = Volume.MusicVolume;
		// The handler is never removed, so it outlives this object.
		Volume.onMusicVolumeChanged += (float value) =>
		{
			audioSource.volume = value;
		};
	}
    public void OnEnable()
    {
        int randomSelection = Random.Range(0, audioClips.Count);
		// Rerolls to avoid playing the same track twice in a row, unless there is only one clip.
		while(audioClips.Count > 1 && _lastIndex == randomSelection)
		{
			randomSelection = Random.Range(0, audioClips.Count);
		}
		_lastIndex = randomSelection;
		audioSource.clip = audioClips[randomSelection];
		audioSource.Play();
    }
}
