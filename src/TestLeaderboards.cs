/*
 * Starts five score queries against one leaderboard id over all time, each asking for a different
 * slice of ranks around myRank, and logs the rank of every score returned. Each request is
 * configured and then LoadScores is called with a callback, so the five queries are started one
 * after another without waiting for earlier results.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class TestLeaderboards : MonoBehaviour
{
	void Start()
	{
		string leaderboardId = "YOUR_LEADERBOARD_ID";
		// The log labels in the later callbacks hard-code ranks 2, 1 and 4, which match only while
		// this stays 3.
		int myRank = 3;

		ILeaderboard leaderboard1 = Social.CreateLeaderboard ();
		leaderboard1.id = leaderboardId;
		leaderboard1.timeScope = TimeScope.AllTime;
		// Range takes a start rank and a count, so this asks for one score beginning at rank 3.
		leaderboard1.range = new Range (myRank, 1);
		leaderboard1.LoadScores ((bool success) =>
			{
				// Nothing is logged when loading fails or returns no scores.
				if (success)
				{
					if(leaderboard1.scores.Length > 0)
					{
						
						Debug.Log("Rank == " + myRank);
						for(int i = 0; i < leaderboard1.scores.Length; ++i)
						{
							Debug.Log("i:" + i + " rank:" + leaderboard1.scores[i].rank);
						}
					}
				}
			});

		ILeaderboard leaderboard2 = Social.CreateLeaderboard ();
		leaderboard2.id = leaderboardId;
		leaderboard2.timeScope = TimeScope.AllTime;
		// With myRank 3 this starts at rank 2.
		leaderboard2.range = new Range (myRank-1, 1);
		leaderboard2.LoadScores ((bool success) =>
			{
				if (success)
				{
					if(leaderboard2.scores.Length > 0)
					{
						
						Debug.Log("Rank == 2 (rank - 1)");
						for(int i = 0; i < leaderboard2.scores.Length; ++i)
						{
							Debug.Log("i:" + i + " rank:" + leaderboard2.scores[i].rank);
						}
					}
				}
			});

		ILeaderboard leaderboard3 = Social.CreateLeaderboard ();
		leaderboard3.id = leaderboardId;
		leaderboard3.timeScope = TimeScope.AllTime;
		leaderboard3.range = new Range (myRank-2, 1);
		leaderboard3.LoadScores ((bool success) =>
			{
				if (success)
				{
					if(leaderboard3.scores.Length > 0)
					{
						
						Debug.Log("Rank == 1 (rank - 2)");
						for(int i = 0; i < leaderboard3.scores.Length; ++i)
						{
							Debug.Log("i:" + i + " rank:" + leaderboard3.scores[i].rank);
						}
					}
				}
			});

		ILeaderboard leaderboard4 = Social.CreateLeaderboard ();
		leaderboard4.id = leaderboardId;
		leaderboard4.timeScope = TimeScope.AllTime;
		leaderboard4.range = new Range (myRank+1, 1);
		leaderboard4.LoadScores ((bool success) =>
			{
				if (success)
				{
					if(leaderboard4.scores.Length > 0)
					{
						
						Debug.Log("Rank == 4 (rank + 1)");
						for(int i = 0; i < leaderboard4.scores.Length; ++i)
						{
							Debug.Log("i:" + i + " rank:" + leaderboard4.scores[i].rank);
						}
					}
				}
			});

		ILeaderboard leaderboard5 = Social.CreateLeaderboard ();
		leaderboard5.id = leaderboardId;
		leaderboard5.timeScope = TimeScope.AllTime;
		// Requests two scores starting at rank 1, the top two entries.
		leaderboard5.range = new Range (1, 2);
		leaderboard5.LoadScores ((bool success) =>
			{
				if (success)
				{
					if(leaderboard5.scores.Length > 0)
					{
						
						Debug.Log("(1, 2)");
						for(int i = 0; i < leaderboard5.scores.Length; ++i)
						{
							Debug.Log("i:" + i + " rank:" + leaderboard5.scores[i].rank);
						}
					}
				}
			});

	}
}
