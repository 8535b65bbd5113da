/*
 * Fills a leaderboard panel from Unity's Social API with the local player's rank, the player one
 * place above, and the top three. Load hides every panel first, then starts two independent
 * asynchronous requests. Their callbacks fill and reveal only the parts they get data for. Both
 * requests do nothing unless the local user is authenticated. The rank above needs a chain of
 * three callbacks: the player's own score, then the single entry above it, then that user's
 * profile.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using Range = UnityEngine.SocialPlatforms.Range;

public class LeaderboardDisplay:MonoBehaviour
{
    public Text userRank;
    public GameObject previousUserContainer;
    public Text previousRank,previousUsername,previousScore;
    /// <summary>
    /// Slots for ranks one to three in order, and LoadTop3 reads exactly three of them.
    /// </summary>
    public TopUser[] topUsers = new TopUser[3];

    [Serializable]
    public struct TopUser
    {
        public GameObject userContainer;
        public Text username, score;
    }
    public void Load(string leaderboardID)
    {
        // These are hidden up front, so entries whose requests fail or return nothing stay hidden
        // instead of showing old values.
        foreach (var user in topUsers){user.userContainer.SetActive(false);}
        previousUserContainer.SetActive(false);

        LoadUserAndPreviousScore(leaderboardID);
        LoadTop3(leaderboardID);
    }

    private void LoadUserAndPreviousScore(string leaderboardID)
    {
        if (!Social.localUser.authenticated) return;

        ILeaderboard leaderboard = Social.CreateLeaderboard();
        leaderboard.id = leaderboardID;
        leaderboard.timeScope = TimeScope.AllTime;
        // Filtering to the local player's id loads only their own entry, and localUserScore
        // supplies the rank from it.
        leaderboard.SetUserFilter(new string[] { Social.localUser.id });
        leaderboard.LoadScores((bool success) =>
        {
            if (success && leaderboard.scores.Length > 0)
            {
                var userScore = leaderboard.localUserScore;
                userRank.text = userScore.rank+"th";

                if (userScore.rank > 1)
                {
                    ILeaderboard previousLeaderboard = Social.CreateLeaderboard();
                    previousLeaderboard.id = leaderboardID;
                    previousLeaderboard.timeScope = TimeScope.AllTime;
                    // Asks for one entry starting at the rank just above the player. Rank 1 has no
                    // one above, which is why the rank is checked above.
                    previousLeaderboard.range = new Range(userScore.rank - 1, 1);
                    previousLeaderboard.LoadScores((bool previousSuccess) =>
                    {
                        if (previousSuccess && previousLeaderboard.scores.Length > 0)
                        {
                            var prevScore = previousLeaderboard.scores[0];
                            Social.LoadUsers(new string[] { prevScore.userID }, (users) =>
                            {
                                if (users.Length > 0)
                                {
                                    var user = users[0];
                                    previousRank.text = prevScore.rank + "th";
                                    previousUsername.text = user.userName;
                                    // Divides the parsed value by 1000 and prints two digits on
                                    // each side of the point, so 12340 shows as "12.34" and 5000
                                    // as "05.00".
                                    previousScore.text = (long.Parse(prevScore.formattedValue)/ 1000f).ToString("00.00");
                                    previousUserContainer.SetActive(true);
                                }
                            });
                        }
                    });
                }
                else { previousUserContainer.SetActive(false); }
            }
        });
    }

    /// <summary>
    /// Loads the global all-time board and shows up to three leading entries.
    /// </summary>
    private void LoadTop3(string leaderboardID)
    {
        if (!Social.localUser.authenticated) return;

        ILeaderboard leaderboard = Social.CreateLeaderboard();
        leaderboard.id = leaderboardID;
        leaderboard.userScope = UserScope.Global;
        leaderboard.timeScope = TimeScope.AllTime;
        leaderboard.LoadScores((bool success) =>
        {
            if (success && leaderboard.scores.Length > 0)
            {
                // Takes at most three ids, and fewer when the board holds fewer scores.
                string[] userIDs = leaderboard.scores.Select(score => score.userID).Take(3).ToArray();
                Social.LoadUsers(userIDs, (users) =>
                {
                    // Runs exactly three times, so topUsers needs at least three entries.
                    for (int i = 0; i < 3; i++)
                    {
                        var topUser = topUsers[i];

                        // Users are paired with scores by index. Slots past the number of returned
                        // users are hidden.
                        if (users.Length >= (i + 1))
                        {
                            var score = leaderboard.scores[i];
                            topUser.username.text = users[i].userName;
                            topUser.score.text = (long.Parse(score.formattedValue) / 1000f).ToString("00.00");
                            topUser.userContainer.SetActive(true);
                        }
                        else
                        {
                            topUser.userContainer.SetActive(false);
                        }
                    }
                });
            }
        });
    }
}
