/*
 * Plays layered clips in timed steps: each part starts all its clips at once, one per AudioSource,
 * then waits before the next part. Awake creates as many child sources as the largest part has
 * clips and sets their volume from Volume by audio type. Play sets Playing until the sequence
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class PlaySequentially : MonoBehaviour
{
	[Serializable]
	public class _InternalAudioPart
	{
		public List<AudioClip> audioClips;
	}
	public enum AudioType
	{
		Music,
		Fx
	}

	public AudioClip reference;
	public bool loop;

	public AudioType audioType;

	public List<_InternalAudioPart> parts;

	private List<AudioSource> _sources;
	private bool _playing;
	private Action<float> _onMusicVolumeChanged;
	public bool Playing => _playing;
	public List<AudioSource> Sources => _sources;

	public void Awake()
	{
		// Example: parts with 2, 3 and 1 clips give 3 sources.
		int sourceNeeded = 0;
		foreach (var part in parts)
		{
			if (sourceNeeded < part.audioClips.Count)
				sourceNeeded = part.audioClips.Count;
		}

		_sources = new List<AudioSource>();
		for (int i = 0; i < sourceNeeded; ++i)
		{
			var go = new GameObject("AudioSource");
			var source = go.AddComponent<AudioSource>();
			if (audioType == AudioType.Music)
			{
				source.volume = Volume.MusicVolume;
				// Music sources follow later volume changes until OnDestroy; effects keep the
				// volume read here.
				_onMusicVolumeChanged += (value) => source.volume = value;
			} else
			{
				source.volume = Volume.FXVolume;
			}
			_sources.Add(source);
			var tr = go.transform;
			tr.SetParent(gameObject.transform);
			tr.localScale = Vector3.one;
			tr.localPosition = Vector3.zero;
		}
		// With no music sources the delegate is null, and adding it does nothing.
		Volume.onMusicVolumeChanged += _onMusicVolumeChanged;
	}

	public void OnDestroy()
	{
		Volume.onMusicVolumeChanged -= _onMusicVolumeChanged;
	}

	public void Play()
	{
		_playing = true;
		StartCoroutine(PlayInternal());
	}

	private IEnumerator PlayInternal()
	{
		do
		{
			foreach (var part in parts)
			{
				for (int i = 0; i < part.audioClips.Count; ++i)
				{
					// Source i plays clip i; the source count covers the largest part, so i stays
					// in range.
					_sources[i].PlayOneShot(part.audioClips[i]);
				}

				// Step length comes from reference alone, not from the clips. It is measured in
				// real time, so the time scale doesn't stretch it.
				yield return new WaitForSecondsRealtime(reference.length);
			}
		} while (loop);

		// With loop set this line is never reached, so Playing stays true.
		_playing = false;
	}
}
