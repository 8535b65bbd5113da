/*
 * Maps level ids to leaderboard ids. When a registered level is completed, it posts that level's
 * stored best time; unregistered levels are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelLeaderboards : MonoBehaviour
{
	private SocialManager				_socialManager;
	private Dictionary<int, string>		_leaderboards;

	public LevelLeaderboards(SocialManager socialManager)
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
		string id;

		if (_leaderboards.TryGetValue(levelId, out id))
		{
			var levelData = DataManager.GetLevelData(levelId);
			// Converts seconds to truncated milliseconds: 12.3456 s posts 12345.
			_socialManager.UpdateLeaderboard(id, (long)(levelData.BestTime * 1000));
		}
	}
}
