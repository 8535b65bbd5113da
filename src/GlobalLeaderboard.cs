using UnityEngine;

/// <summary>
/// Posts the total best time once the max level reached is 40.
/// </summary>
public class GlobalLeaderboard : MonoBehaviour
{
	private SocialManager	_socialManager;
	private string			_leaderboard;

	public GlobalLeaderboard(SocialManager socialManager, string leaderboard)
	{
		_socialManager = socialManager;
		_leaderboard = leaderboard;
	}

	public void OnLevelCompleted(int levelId)
	{
		int maxLevelReached = DataManager.GetMaxLevelReached();

		// The level id passed in is ignored; only the stored max level decides.
		if (maxLevelReached == 40)
		{
			float bestTime = DataManager.GetTotalBestTime();
			// Seconds become whole milliseconds, e.g. 83.4567 s gives 83456.
			_socialManager.UpdateLeaderboard(_leaderboard, (long)(bestTime * 1000));
		}
	}
}
