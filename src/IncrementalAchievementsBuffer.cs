/*
 * Validates an exact-value match as soon as a value arrives, but holds back progress.
 * ReceiveIncrement counts calls and keeps the last value, and UpdateAchievementsProgress later
 * sends that count to each achievement above the last value.
 */
using System.Collections.Generic;
using UnityEngine;

public class IncrementalAchievementsBuffer
{
	private SocialManager				_socialManager;
	private Dictionary<int, string>		_achievements;
	private int							_lastIncrement;
	private int							_count;

	public IncrementalAchievementsBuffer(SocialManager socialManager)
	{
		_socialManager = socialManager;
		_achievements = new Dictionary<int, string>();
	}

	public void	RegisterAchievements(string id, int value)
	{
		_achievements.Add(value, id);
	}

	public void	ReceiveIncrement(int value)
	{
		_lastIncrement = value;
		++_count;

		string id;

		if (_achievements.TryGetValue(value, out id))
		{
			_socialManager.SendAchievementValidation(id);
		}
	}

	public void UpdateAchievementsProgress()
	{
		foreach (var achi in _achievements)
		{
			if (_lastIncrement < achi.Key)
			{
				_socialManager.SendAchievementUpdate(achi.Value, _count);
			}
		}
		// Example: values 3, 4, 5 with thresholds 5 and 10 send 3 to the threshold-10 achievement
		// only, then the count restarts at 0.
		_count = 0;
	}
}
