// Stand-in for Google Play Games' PlayGamesPlatform (GooglePlayGames): activation and incremental achievements, kept per achievement.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform s_Instance;

        static PlayGamesPlatform()
        {
            // A fresh engine starts with a fresh platform.
            EngineHost.ResetHooks += () => s_Instance = null;
        }

        /// <summary>
        /// The steps incremented so far, per achievement id.
        /// </summary>
        public readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_Instance == null)
                    s_Instance = new PlayGamesPlatform();
                return s_Instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Debug.Log("PlayGamesPlatform activated");
            return Instance;
        }

        /// <summary>
        /// Counts the steps for the signed-in player; answers whether one is signed in.
        /// </summary>
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            bool signedIn = Social.localUser.authenticated;
            if (!signedIn)
            {
                if (callback != null)
                    callback(false);
                return;
            }
            int total;
            AchievementSteps.TryGetValue(achievementID, out total);
            AchievementSteps[achievementID] = total + steps;
            Debug.Log("PlayGamesPlatform: achievement " + achievementID + " +" + steps + " = " + (total + steps));
            if (callback != null)
                callback(true);
        }
    }
}
