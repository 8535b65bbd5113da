/*
 * Arbitrates the global time scale by priority. A request applies only when its priority is at
 * least the current holder's, and that holder keeps control until a reset. A reset restores the
 * time scale and fixed step read in Awake and drops priority to None. The object survives scene
 * loads.
 */
using UnityEngine;
using System.Collections;

public class TimeManager : Singleton<TimeManager>
{
	public enum AccessPriority
	{
		None,
		Low,
		Normal,
		High
	}

	private float originalTimeScale;
	private float originalFixedDeltaTime;

	private AccessPriority m_CurrentAccessPriority;

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);

		originalTimeScale = Time.timeScale;
		originalFixedDeltaTime = Time.fixedDeltaTime;
	}

	public bool SetTimeScale(float timeScale, AccessPriority accessPriority = AccessPriority.Normal, float duration = -1f)
	{
		// Asking for the original scale is treated as a reset at the given priority.
		if (timeScale == originalTimeScale)
		{
			return ResetTimeScale(accessPriority);
		}
		// Equal priority may override: a second High request replaces the first.
		if (accessPriority < m_CurrentAccessPriority)
		{
			return false;
		}

		Time.timeScale = timeScale;
		// The physics step scales with time: a scale of 0.5 gives 0.01, and 0.025 gives 0.0005.
		Time.fixedDeltaTime = 0.02f * timeScale;
		m_CurrentAccessPriority = accessPriority;

		if (duration > 0f)
		{
			// A duration schedules a reset at the same priority and still returns true.
			return ResetTimeScale(accessPriority, duration);
		}
		return true;
	}

	public bool ResetTimeScale(AccessPriority accessPriority = AccessPriority.Normal, float delay = 0f)
	{
		if (accessPriority < m_CurrentAccessPriority)
		{
			return false;
		}
		if (delay > 0f)
		{
			// The delay runs in real time. When it fires, the priority is checked again, so a
			// higher holder that took over meanwhile makes the reset fail.
			StartCoroutine(ResetTimeScaleDelayed(accessPriority, delay));
		} else
		{
			Time.timeScale = originalTimeScale;
			Time.fixedDeltaTime = originalFixedDeltaTime;
			m_CurrentAccessPriority = AccessPriority.None;
		}
		return true;
	}

	private IEnumerator ResetTimeScaleDelayed(AccessPriority accessPriority, float delay)
	{
		yield return new WaitForSecondsRealtime(delay);
		ResetTimeScale(accessPriority);
	}
}
