/*
 * Static hub for gameplay counters: each reported event adds one to the matching counter in stats
 * data loaded from DataManager, and subscribers get the new total. Level, trial and gold-medal
 * events instead pass a value from the caller or read fresh from DataManager.
 */
using System;
using UnityEngine;

public static class StatsTracker
{
	public static event Action<int>		OnLevelCompletedEvent;
	public static event Action<int>		OnTrialCompletedEvent;
	public static event Action<int>		OnPlayerDiedEvent;

	public static event Action<int>		OnPunched1;
	public static event Action<int>		OnPunched2;
	public static event Action<int>		OnPunched3;
	public static event Action<int>		OnHoldPunched;

	public static event Action<int>		OnStunnedEvent;
	public static event Action<int>		OnBurnedEvent;
	public static event Action<int>		OnGoldMedalCountChangedEvent;

	private static DataManager.StatsData _stats;

	/// <summary>
	/// Runs once, before the first use of any member, so the stats are fetched lazily a single
	/// time.
	/// </summary>
	static StatsTracker()
	{
		_stats = DataManager.GetStatsData();
	}

	public static void	OnAttacked(string name)
	{
		// Only these four names count; any other name, null included, falls to default and changes
		// nothing.
		switch (name)
		{
			case "Punch1":
				++_stats.Punched1;
				// The counter rises even with no subscribers; the ?. only skips the invoke.
				OnPunched1?.Invoke(_stats.Punched1);
				break;
			case "Punch2":
				++_stats.Punched2;
				OnPunched2?.Invoke(_stats.Punched2);
				break;
			case "Punch3":
				++_stats.Punched3;
				OnPunched3?.Invoke(_stats.Punched3);
				break;
			case "BigPunch":
				++_stats.HoldPunched;
				OnHoldPunched?.Invoke(_stats.HoldPunched);
				break;
			default: break;
		}
	}

	public static void	OnStunned()
	{
		++_stats.Stunned;
		OnStunnedEvent?.Invoke(_stats.Stunned);
	}

	public static void	OnBurned()
	{
		++_stats.Burned;
		OnBurnedEvent?.Invoke(_stats.Burned);
	}

	public static void	OnPlayerDied()
	{
		++_stats.DeathCount;
		OnPlayerDiedEvent?.Invoke(_stats.DeathCount);
	}

	public static void	OnLevelCompleted(int id)
	{
		OnLevelCompletedEvent?.Invoke(id);
	}

	public static void	OnTrialCompleted()
	{
		// The trial count is read from DataManager only when someone listens.
		if (OnTrialCompletedEvent != null)
		{
			int value = DataManager.GetCompletedTrialLevelCount();
			OnTrialCompletedEvent.Invoke(value);
		}
	}

	public static void	OnGoldMedalCountChanged()
	{
		if (OnGoldMedalCountChangedEvent != null)
		{
			// Sends the element at index 2 of the array from GetMedalsCount.
			int value = DataManager.GetMedalsCount()[2];
			OnGoldMedalCountChangedEvent?.Invoke(value);
		}
	}
}
