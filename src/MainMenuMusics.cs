/*
 * Each time the object is enabled, plays a random clip from the list without repeating the last
 * one. It also keeps the source's volume in step with the music volume setting.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuMusics : MonoBehaviour
{
	public AudioSource audioSource;
	public List<AudioClip> audioClips;
	/// <summary>
	/// Static, so the no-repeat rule carries across instances and scene loads.
	/// </summary>
	private static int _lastIndex = -1;
	private System.Action<float> _onMusicVolumeChanged;

	public void Awake()
	{
		audioSource.volume = Volume.MusicVolume;
		// The handler is removed in OnDestroy, so it does not outlive this object.
		_onMusicVolumeChanged = (float value) =>
		{
			audioSource.volume = value;
		};
		Volume.onMusicVolumeChanged += _onMusicVolumeChanged;
	}

	public void OnDestroy()
	{
		Volume.onMusicVolumeChanged -= _onMusicVolumeChanged;
	}
    public void OnEnable()
    {
        int randomSelection = Random.Range(0, audioClips.Count);
		// With a single clip the reroll is skipped, since it could never pick a different index.
		while(audioClips.Count > 1 && _lastIndex == randomSelection)
		{
			randomSelection = Random.Range(0, audioClips.Count);
		}
		_lastIndex = randomSelection;
		audioSource.clip = audioClips[randomSelection];
		audioSource.Play();
    }
}
