/*
 * Posts a zone's best time to the leaderboard registered for that zone whenever one of its levels
 * is completed. Ids up to 40 index the main level list directly; higher ids are found in the trial
 * levels by levelId.
 */
using System.Collections.Generic;
using UnityEngine;

using MainMenu;

public class ZoneLeaderboards : MonoBehaviour
{
	private SocialManager				_socialManager;
	private Dictionary<int, string>		_leaderboards;

	public ZoneLeaderboards(SocialManager socialManager)
	{
		_socialManager = socialManager;
		_leaderboards = new Dictionary<int, string>();
	}

	public void	RegisterLeaderboard(string id, int value)
	{
		_leaderboards.Add(value, id);
	}

	public void OnLevelCompleted(int levelId)
	{
		Level level = (levelId <= 40) ? LevelManager.Instance.levels[levelId] : LevelManager.Instance.trialLevels.Find(x => x.levelId == levelId);
		// Find returns null when no trial level matches; the call then logs and stops.
		if (level == null)
		{
			Debug.LogError("[ZoneLeaderboards] OnLevelCompleted: Cannot find level of ID: " + levelId);
			return;
		}
		string id;
		float bestTime;

		// Posts only when the zone has a registered leaderboard and DataManager reports a best
		// time for it.
		if (_leaderboards.TryGetValue(level.zoneId, out id) && DataManager.GetBestTimeByZone(level.zoneId, out bestTime))
		{
			// Converts seconds to truncated milliseconds.
			_socialManager.UpdateLeaderboard(id, (long)(bestTime * 1000));
		}
	}
}
