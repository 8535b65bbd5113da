/*
 * Maps threshold values to achievement ids. Each received value validates the achievement
 * registered at exactly that value, then sends a progress step of 1 to every achievement whose
 * threshold is still above it.
 */
using System.Collections.Generic;
using UnityEngine;

public class IncrementalAchievements
{
	private SocialManager				_socialManager;
	private Dictionary<int, string>		_achievements;

	public IncrementalAchievements(SocialManager socialManager)
	{
		_socialManager = socialManager;
		_achievements = new Dictionary<int, string>();
	}

	public void	RegisterAchievements(string id, int value)
	{
		// Dictionary.Add throws if the same value is registered twice.
		_achievements.Add(value, id);
	}

	public void	ReceiveIncrement(int value)
	{
		string id;

		if (_achievements.TryGetValue(value, out id))
		{
			_socialManager.SendAchievementValidation(id);
		}

		UpdateAchievementsProgress(value);
	}

	public void UpdateAchievementsProgress(int lastIncrement)
	{
		foreach (var achi in _achievements)
		{
			if (lastIncrement < achi.Key)
			{
				_socialManager.SendAchievementUpdate(achi.Value, 1);
			}
		}
	}
}
