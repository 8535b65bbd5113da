// Stand-in for Unity's Social API (UnityEngine, UnityEngine.SocialPlatforms): a sign-in service with one local player that keeps the achievement progress and scores reported to it and ranks each leaderboard from them.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Only Global is defined here; Unity's UserScope also has FriendsOnly.
    /// </summary>
    public enum UserScope
    {
        Global
    }

    /// <summary>
    /// Only AllTime is defined here; Unity's TimeScope also has Today and Week.
    /// </summary>
    public enum TimeScope
    {
        AllTime
    }

    /// <summary>
    /// Ranks from `from` (1 is the best), `count` of them.
    /// </summary>
    public struct Range
    {
        public int from;
        public int count;

        public Range(int fromValue, int valueCount)
        {
            from = fromValue;
            count = valueCount;
        }
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        UserScope userScope { get; set; }
        TimeScope timeScope { get; set; }
        Range range { get; set; }
        IScore[] scores { get; }
        IScore localUserScore { get; }
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        #region Service

        private class LocalUser : ILocalUser
        {
            /// <summary>
            /// Authenticate below signs in at once and always reports success, unlike the real
            /// platforms behind Unity's Social API, where sign-in can fail and the callback can
            /// receive false.
            /// </summary>
            public bool authenticated { get; set; }
            public string userName { get { return "Player"; } }
            public string id { get { return "local"; } }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("Social: signed in as " + userName);
                callback?.Invoke(true);
            }
        }

        private class Score : IScore
        {
            public string leaderboardID { get; set; }
            public long value { get; set; }
            public string formattedValue { get { return value.ToString(); } }
            public string userID { get; set; }
            public int rank { get; set; }
        }

        /// <summary>
        /// A leaderboard query: LoadScores ranks the scores reported for its id (lowest first,
        /// since the game reports times; one score per user, their best) and keeps the range
        /// asked for, or only the filtered users.
        /// </summary>
        private class Leaderboard : ILeaderboard
        {
            private string[] m_UserFilter;

            public string id { get; set; }
            /// <summary>
            /// The scopes here are only stored: LoadScores never reads userScope or timeScope, so
            /// every query ranks all scores reported for the id, whereas Unity's scopes exist to
            /// narrow a query to friends or to a time window.
            /// </summary>
            public UserScope userScope { get; set; }
            public TimeScope timeScope { get; set; }
            public SocialPlatforms.Range range { get; set; } = new SocialPlatforms.Range(1, 10);
            public IScore[] scores { get; private set; } = new IScore[0];
            public IScore localUserScore { get; private set; }

            public void SetUserFilter(string[] userIDs)
            {
                m_UserFilter = userIDs;
            }

            public void LoadScores(Action<bool> callback)
            {
                List<IScore> ranked = Ranked(id);
                localUserScore = ranked.Find(s => s.userID == s_LocalUser.id);
                List<IScore> kept = new List<IScore>();
                foreach (IScore score in ranked)
                {
                    bool wanted = m_UserFilter != null
                        ? Array.IndexOf(m_UserFilter, score.userID) >= 0
                        : score.rank >= range.from && score.rank < range.from + range.count;
                    if (wanted)
                    {
                        kept.Add(score);
                    }
                }
                scores = kept.ToArray();
                callback?.Invoke(s_LocalUser.authenticated);
            }
        }

        private static LocalUser s_LocalUser = new LocalUser();
        private static Dictionary<string, double> s_Progress = new Dictionary<string, double>();
        private static List<Score> s_Scores = new List<Score>();

        /// <summary>
        /// Signed out, nothing reported.
        /// </summary>
        internal static void Reset()
        {
            s_LocalUser = new LocalUser();
            s_Progress.Clear();
            s_Scores.Clear();
        }

        /// <summary>
        /// The progress (0 to 100) last reported for each achievement id.
        /// </summary>
        public static IDictionary<string, double> ReportedProgress { get { return s_Progress; } }

        private static List<IScore> Ranked(string leaderboardId)
        {
            List<Score> best = new List<Score>();
            foreach (Score score in s_Scores)
            {
                if (score.leaderboardID != leaderboardId)
                {
                    continue;
                }
                int i = best.FindIndex(s => s.userID == score.userID);
                if (i < 0)
                {
                    best.Add(score);
                }
                else if (score.value < best[i].value)
                {
                    best[i] = score;
                }
            }
            best.Sort((a, b) => a.value.CompareTo(b.value));
            List<IScore> ranked = new List<IScore>();
            for (int i = 0; i < best.Count; i++)
            {
                ranked.Add(new Score { leaderboardID = leaderboardId, value = best[i].value, userID = best[i].userID, rank = i + 1 });
            }
            return ranked;
        }

        #endregion

        public static ILocalUser localUser { get { return s_LocalUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = s_LocalUser.authenticated;
            if (ok)
            {
                s_Progress[achievementID] = progress;
            }
            callback?.Invoke(ok);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = s_LocalUser.authenticated;
            if (ok)
            {
                s_Scores.Add(new Score { leaderboardID = board, value = score, userID = s_LocalUser.id });
            }
            callback?.Invoke(ok);
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        /// <summary>
        /// The profiles of the known users among the ids (here only the local player).
        /// </summary>
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            List<IUserProfile> users = new List<IUserProfile>();
            foreach (string userID in userIDs)
            {
                if (userID == s_LocalUser.id)
                {
                    users.Add(s_LocalUser);
                }
            }
            callback(users.ToArray());
        }

        public static void ShowAchievementsUI()
        {
            // Only logs here, unlike Unity, which opens the platform's own achievements view.
            Debug.Log("Social: achievements UI shown");
        }

        public static void ShowLeaderboardUI()
        {
            // Only logs here, unlike Unity, which opens the platform's own leaderboard view.
            Debug.Log("Social: leaderboard UI shown");
        }
    }
}
