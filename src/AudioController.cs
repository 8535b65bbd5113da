/*
 * Collects sound requests by id and plays each one once per frame as a one-shot clip. It then
 * locks the id for a while so that repeat requests are dropped. PlaySound fills the pending
 * dictionary, Update flushes it through PlaySoundInternal, and a coroutine unlocks the id later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioController : Singleton<AudioController>
{
	private struct SoundInfo
	{
		public string SoundId;
		public float Priority;
		public AudioClip Clip;
		public Vector3 Position;
		public float Volume;
		public float LockDuration;
	}

	private Transform m_Transform;
	private List<string> m_PlayingSounds = new List<string>();
	/// <summary>
	/// Holds at most one pending request per id; a second request for that id in the same frame can
	/// only adjust the first.
	/// </summary>
	private Dictionary<string, SoundInfo> m_SoundsToPlay = new Dictionary<string, SoundInfo>();

	protected override void Awake()
	{
		base.Awake();
		m_Transform = transform;
	}

	private void Update()
	{
		foreach (var pending in m_SoundsToPlay)
		{
			PlaySoundInternal(pending.Value);
		}
		// Cleared after the loop because the dictionary can't be changed while it is being
		// enumerated.
		m_SoundsToPlay.Clear();
	}

	public void PlaySound(string aSoundId, AudioClip aClip, float aVolume = 1f, float aLockSoundIdDuration = -1f, float aPriority = -1f)
	{
		PlaySound(aSoundId, aClip, m_Transform.position, aVolume, aLockSoundIdDuration, aPriority);
	}

	public void PlaySound(string aSoundId, AudioClip aClip, Vector3 aPosition, float aVolume = 1f, float aLockSoundIdDuration = -1f, float aPriority = -1f)
	{
		if (m_PlayingSounds.Contains(aSoundId))
		{
			return;
		}

		if (m_SoundsToPlay.ContainsKey(aSoundId))
		{
			SoundInfo queued = m_SoundsToPlay[aSoundId];
			// The lower value wins and takes over volume, position and priority, but the clip and
			// lock time stay from the first request. Two calls that both use the default -1 keep
			// the first one.
			if (aPriority < queued.Priority)
			{
				queued.Volume = aVolume;
				queued.Position = aPosition;
				queued.Priority = aPriority;
				m_SoundsToPlay[aSoundId] = queued;
			}
		} else
		{
			SoundInfo info = new SoundInfo();
			info.SoundId = aSoundId;
			info.Clip = aClip;
			info.Position = aPosition;
			info.Volume = aVolume;
			info.Priority = aPriority;
			info.LockDuration = aLockSoundIdDuration;
			m_SoundsToPlay.Add(aSoundId, info);
		}
	}

	private void PlaySoundInternal(SoundInfo aSoundInfo)
	{
		Vector3 position = aSoundInfo.Position;
		// Only x comes from the request; y and z follow the controller.
		position.z = m_Transform.position.z;
		position.y = m_Transform.position.y;
		AudioSource.PlayClipAtPoint(aSoundInfo.Clip, position, aSoundInfo.Volume);

		// A negative lock means the clip length, so a 1.5 s clip locks its id for 1.5 s; a lock of
		// 0 never locks.
		float lockDuration = aSoundInfo.LockDuration >= 0f ? aSoundInfo.LockDuration : aSoundInfo.Clip.length;
		if (lockDuration > 0f)
		{
			m_PlayingSounds.Add(aSoundInfo.SoundId);
			StartCoroutine(ReleaseClipId(aSoundInfo.SoundId, lockDuration));
		}
	}

	private IEnumerator ReleaseClipId(string aSoundId, float aDuration)
	{
		yield return new WaitForSeconds(aDuration);
		m_PlayingSounds.Remove(aSoundId);
	}
}
