// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): keeps and logs the design and progression events sent to it.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start = 1,
        Complete = 2,
        Fail = 3
    }

    public static class GameAnalytics
    {
        /// <summary>
        /// Every event sent since the engine's last Reset, in order: a design event as "eventName" or "eventName=value", a
        /// progression event as "Status:progression01:progression02" or "...=score".
        /// </summary>
        public static readonly List<string> SentEvents = new List<string>();

        static GameAnalytics()
        {
            // A fresh engine starts with no events.
            EngineHost.ResetHooks += SentEvents.Clear;
        }

        public static void NewDesignEvent(string eventName)
        {
            Send(eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Send(eventName + "=" + eventValue.ToString(CultureInfo.InvariantCulture));
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            Send(progressionStatus + ":" + progression01 + ":" + progression02);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            Send(progressionStatus + ":" + progression01 + ":" + progression02 + "=" + score);
        }

        private static void Send(string gaEvent)
        {
            SentEvents.Add(gaEvent);
            Debug.Log("GameAnalytics: " + gaEvent);
        }
    }
}
