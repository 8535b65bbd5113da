/*
 * Wires the two buttons in Awake to Unity's Social API, which opens the active social platform's
 * leaderboard or achievement screen.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class SocialButtons : MonoBehaviour
{
	public Button leaderboardsButton;

	public Button achievementsButton;

	public void Awake()
	{
		leaderboardsButton.onClick.AddListener(OnLeaderboardsClicked);
		achievementsButton.onClick.AddListener(OnAchievementsClicked);
	}

	public void OnLeaderboardsClicked()
	{
		Social.ShowLeaderboardUI();
	}

	public void OnAchievementsClicked()
	{
		Social.ShowAchievementsUI();
	}
}
