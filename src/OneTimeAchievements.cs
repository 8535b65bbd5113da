/*
 * Validates the achievement registered for a value when exactly that value is received; any other
 * value does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class OneTimeAchievements
{
	private SocialManager				_socialManager;
	private Dictionary<int, string>		_achievements;

	public OneTimeAchievements(SocialManager socialManager)
	{
		_socialManager = socialManager;
		_achievements = new Dictionary<int, string>();
	}

	public void	RegisterAchievements(string id, int value)
	{
		_achievements.Add(value, id);
	}

	public void	Receive(int value)
	{
		string id;

		if (_achievements.TryGetValue(value, out id))
		{
			_socialManager.SendAchievementValidation(id);
		}
	}
}
