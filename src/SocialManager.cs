using System.Collections.Generic;
using UnityEngine;

#if UNITY_ANDROID
using GooglePlayGames;
#elif UNITY_IOS
using UnityEngine.Apple;
#else

#endif

public class SocialManager : MonoBehaviour
{
    private static SocialManager _instance;
    public static SocialManager Instance { get { return _instance; } }

    private bool _authenticate;
    private List<IncrementalAchievementsBuffer> _incrementalAchievements;

    #region MonoBehaviour

    public void Awake()
    {
        _instance = this;
        _incrementalAchievements = new List<IncrementalAchievementsBuffer>();
#if UNITY_ANDROID
        PlayGamesPlatform.Activate();
#elif UNITY_IOS
#endif
    }

    public void Start()
    {
        Social.localUser.Authenticate((bool authenticate) =>
        {
            if (authenticate)
            {
                _authenticate = true;
#if UNITY_ANDROID
                SetupAndroid();
#elif UNITY_IOS
                SetupApple();
#endif
            }
            else
                _authenticate = false;
        });
    }
    #endregion

    public void SendAchievementUpdate(string id, int value)
    {
        if (!_authenticate)
            return;
#if UNITY_ANDROID
        PlayGamesPlatform.Instance.IncrementAchievement(id, value, (bool success) =>
        {
        });
#elif UNITY_IOS
#endif
    }

    public void SendAchievementValidation(string id)
    {
        if (!_authenticate)
            return;
#if UNITY_ANDROID
        Social.ReportProgress(id, 100, (bool success) =>
        {
        });
#elif UNITY_IOS
#endif
    }

    public void UpdateLeaderboard(string id, long score)
    {
        if (!_authenticate)
            return;
#if UNITY_ANDROID
        Social.ReportScore(score, id, (bool success) =>
        {
        });
#elif UNITY_IOS
#endif
    }

    public void UpdateProgress()
    {
        if (!_authenticate)
            return;
        foreach (IncrementalAchievementsBuffer buffer in _incrementalAchievements)
        {
            buffer.UpdateAchievementsProgress();
        }
    }

    private void SetupApple()
    {
        OneTimeAchievements oneTimeUnlock1 = new OneTimeAchievements(this);
        StatsTracker.OnLevelCompletedEvent += oneTimeUnlock1.Receive;
        oneTimeUnlock1.RegisterAchievements("grp.Finish1", 1);
        oneTimeUnlock1.RegisterAchievements("grp.Finish40", 40);
        oneTimeUnlock1.RegisterAchievements("grp.UnlockZone2", 6);
        oneTimeUnlock1.RegisterAchievements("grp.UnlockZone3", 11);
        oneTimeUnlock1.RegisterAchievements("grp.UnlockZone4", 17);
        oneTimeUnlock1.RegisterAchievements("grp.UnlockZone5", 20);
        oneTimeUnlock1.RegisterAchievements("grp.UnlockZone6", 26);
        oneTimeUnlock1.RegisterAchievements("grp.UnlockZone7", 33);

        IncrementalAchievementsBuffer incrementalBurningBuffer = new IncrementalAchievementsBuffer(this);
        StatsTracker.OnBurnedEvent += incrementalBurningBuffer.ReceiveIncrement;
        incrementalBurningBuffer.RegisterAchievements("grp.Burn100", 100);
        incrementalBurningBuffer.RegisterAchievements("grp.Burn250", 250);
        incrementalBurningBuffer.RegisterAchievements("grp.Burn500", 500);
        _incrementalAchievements.Add(incrementalBurningBuffer);

        IncrementalAchievementsBuffer incrementalPunchedBuffer = new IncrementalAchievementsBuffer(this);
        StatsTracker.OnPunched3 += incrementalPunchedBuffer.ReceiveIncrement;
        incrementalPunchedBuffer.RegisterAchievements("grp.Punch150", 150);
        incrementalPunchedBuffer.RegisterAchievements("grp.Punch500", 500);
        incrementalPunchedBuffer.RegisterAchievements("grp.Punch1000", 1000);
        _incrementalAchievements.Add(incrementalPunchedBuffer);

        IncrementalAchievementsBuffer incrementalStunnedBuffer = new IncrementalAchievementsBuffer(this);
        StatsTracker.OnStunnedEvent += incrementalStunnedBuffer.ReceiveIncrement;
        incrementalStunnedBuffer.RegisterAchievements("grp.Stun50", 50);
        incrementalStunnedBuffer.RegisterAchievements("grp.Stun100", 100);
        incrementalStunnedBuffer.RegisterAchievements("grp.Stun200", 200);
        _incrementalAchievements.Add(incrementalStunnedBuffer);

        IncrementalAchievementsBuffer incrementalHoldPunchedBuffer = new IncrementalAchievementsBuffer(this);
        StatsTracker.OnHoldPunched += incrementalHoldPunchedBuffer.ReceiveIncrement;
        incrementalHoldPunchedBuffer.RegisterAchievements("grp.HoldPunch50", 50);
        incrementalHoldPunchedBuffer.RegisterAchievements("grp.HoldPunch200", 200);
        incrementalHoldPunchedBuffer.RegisterAchievements("grp.HoldPunch500", 500);
        _incrementalAchievements.Add(incrementalHoldPunchedBuffer);

        IncrementalAchievements incrementalDeathBuffer = new IncrementalAchievements(this);
        StatsTracker.OnPlayerDiedEvent += incrementalDeathBuffer.ReceiveIncrement;
        incrementalDeathBuffer.RegisterAchievements("grp.Die15", 15);
        incrementalDeathBuffer.RegisterAchievements("grp.Die100", 100);
        incrementalDeathBuffer.RegisterAchievements("grp.Die200", 200);

        IncrementalAchievements incrementalGoldAchievementBuffer = new IncrementalAchievements(this);
        StatsTracker.OnGoldMedalCountChangedEvent += incrementalGoldAchievementBuffer.ReceiveIncrement;
        incrementalGoldAchievementBuffer.RegisterAchievements("grp.WinGold10", 10);
        incrementalGoldAchievementBuffer.RegisterAchievements("grp.WinGold20", 20);
        incrementalGoldAchievementBuffer.RegisterAchievements("grp.WinGold30", 30);
        incrementalGoldAchievementBuffer.RegisterAchievements("grp.WinGold40", 40);

        OneTimeAchievements oneTimeUnlock2 = new OneTimeAchievements(this);
        StatsTracker.OnTrialCompletedEvent += oneTimeUnlock2.Receive;
        oneTimeUnlock2.RegisterAchievements("grp.Trial1", 1);
        oneTimeUnlock2.RegisterAchievements("grp.Trial7", 7);
        oneTimeUnlock2.RegisterAchievements("grp.Trial14", 14);


        LevelLeaderboards leaderboards = new LevelLeaderboards(this);
        StatsTracker.OnLevelCompletedEvent += leaderboards.OnLevelCompleted;
        leaderboards.RegisterLeaderboard("grp.Level1a", 1);
        leaderboards.RegisterLeaderboard("grp.Level2a", 2);
        leaderboards.RegisterLeaderboard("grp.Level3a", 3);
        leaderboards.RegisterLeaderboard("grp.Level4a", 4);
        leaderboards.RegisterLeaderboard("grp.Level5a", 5);
        leaderboards.RegisterLeaderboard("grp.Level6a", 6);
        leaderboards.RegisterLeaderboard("grp.Level7a", 7);
        leaderboards.RegisterLeaderboard("grp.Level8a", 8);
        leaderboards.RegisterLeaderboard("grp.Level9a", 9);
        leaderboards.RegisterLeaderboard("grp.Level10a", 10);
        leaderboards.RegisterLeaderboard("grp.Level11a", 11);
        leaderboards.RegisterLeaderboard("grp.Level12a", 12);
        leaderboards.RegisterLeaderboard("grp.Level13a", 13);
        leaderboards.RegisterLeaderboard("grp.Level14a", 14);
        leaderboards.RegisterLeaderboard("grp.Level15a", 15);
        leaderboards.RegisterLeaderboard("grp.Level16a", 16);
        leaderboards.RegisterLeaderboard("grp.Level17a", 17);
        leaderboards.RegisterLeaderboard("grp.Level18a", 18);
        leaderboards.RegisterLeaderboard("grp.Level19a", 19);
        leaderboards.RegisterLeaderboard("grp.Level20a", 20);
        leaderboards.RegisterLeaderboard("grp.Level21a", 21);
        leaderboards.RegisterLeaderboard("grp.Level22a", 22);
        leaderboards.RegisterLeaderboard("grp.Level23a", 23);
        leaderboards.RegisterLeaderboard("grp.Level24a", 24);
        leaderboards.RegisterLeaderboard("grp.Level25a", 25);
        leaderboards.RegisterLeaderboard("grp.Level26a", 26);
        leaderboards.RegisterLeaderboard("grp.Level27a", 27);
        leaderboards.RegisterLeaderboard("grp.Level28a", 28);
        leaderboards.RegisterLeaderboard("grp.Level29a", 29);
        leaderboards.RegisterLeaderboard("grp.Level30a", 30);
        leaderboards.RegisterLeaderboard("grp.Level31a", 31);
        leaderboards.RegisterLeaderboard("grp.Level32a", 32);
        leaderboards.RegisterLeaderboard("grp.Level33a", 33);
        leaderboards.RegisterLeaderboard("grp.Level34a", 34);
        leaderboards.RegisterLeaderboard("grp.Level35a", 35);
        leaderboards.RegisterLeaderboard("grp.Level36a", 36);
        leaderboards.RegisterLeaderboard("grp.Level37a", 37);
        leaderboards.RegisterLeaderboard("grp.Level38a", 38);
        leaderboards.RegisterLeaderboard("grp.Level39a", 39);
        leaderboards.RegisterLeaderboard("grp.Level40a", 40);

        leaderboards.RegisterLeaderboard("grp.TrialLevel1", 101);
        leaderboards.RegisterLeaderboard("grp.TrialLevel2", 102);
        leaderboards.RegisterLeaderboard("grp.TrialLevel3", 103);
        leaderboards.RegisterLeaderboard("grp.TrialLevel4", 104);
        leaderboards.RegisterLeaderboard("grp.TrialLevel5", 105);
        leaderboards.RegisterLeaderboard("grp.TrialLevel6", 106);
        leaderboards.RegisterLeaderboard("grp.TrialLevel7", 107);
        leaderboards.RegisterLeaderboard("grp.TrialLevel8", 108);
        leaderboards.RegisterLeaderboard("grp.TrialLevel9", 109);
        leaderboards.RegisterLeaderboard("grp.TrialLevel10", 110);
        leaderboards.RegisterLeaderboard("grp.TrialLevel11", 111);
        leaderboards.RegisterLeaderboard("grp.TrialLevel12", 112);
        leaderboards.RegisterLeaderboard("grp.TrialLevel13", 113);
        leaderboards.RegisterLeaderboard("grp.TrialLevel14", 114);

        ZoneLeaderboards zoneLeaderboards = new ZoneLeaderboards(this);
        StatsTracker.OnLevelCompletedEvent += zoneLeaderboards.OnLevelCompleted;
        zoneLeaderboards.RegisterLeaderboard("grp.Zone1a", 1);
        zoneLeaderboards.RegisterLeaderboard("grp.Zone2a", 2);
        zoneLeaderboards.RegisterLeaderboard("grp.Zone3a", 3);
        zoneLeaderboards.RegisterLeaderboard("grp.Zone4", 4);
        zoneLeaderboards.RegisterLeaderboard("grp.Zone5", 5);
        zoneLeaderboards.RegisterLeaderboard("grp.Zone6", 6);
        zoneLeaderboards.RegisterLeaderboard("grp.Zone7", 7);

        GlobalLeaderboard globalLeaderboard = new GlobalLeaderboard(this, "grp.Globala");
        StatsTracker.OnLevelCompletedEvent += globalLeaderboard.OnLevelCompleted;
    }

    private void SetupAndroid()
    {
        OneTimeAchievements oneTimeUnlock1 = new OneTimeAchievements(this);
        StatsTracker.OnLevelCompletedEvent += oneTimeUnlock1.Receive;
        oneTimeUnlock1.RegisterAchievements("CgkI9rHonpUfEAIQAQ", 1);
        oneTimeUnlock1.RegisterAchievements("CgkI9rHonpUfEAIQAg", 40);
        oneTimeUnlock1.RegisterAchievements("CgkI9rHonpUfEAIQAw", 6);
        oneTimeUnlock1.RegisterAchievements("CgkI9rHonpUfEAIQBA", 11);
        oneTimeUnlock1.RegisterAchievements("CgkI9rHonpUfEAIQBQ", 17);
        oneTimeUnlock1.RegisterAchievements("CgkI9rHonpUfEAIQBg", 20);
        oneTimeUnlock1.RegisterAchievements("CgkI9rHonpUfEAIQBw", 26);
        oneTimeUnlock1.RegisterAchievements("CgkI9rHonpUfEAIQCA", 33);

        IncrementalAchievementsBuffer incrementalBurningBuffer = new IncrementalAchievementsBuffer(this);
        StatsTracker.OnBurnedEvent += incrementalBurningBuffer.ReceiveIncrement;
        incrementalBurningBuffer.RegisterAchievements("CgkI9rHonpUfEAIQCQ", 100);
        incrementalBurningBuffer.RegisterAchievements("CgkI9rHonpUfEAIQCg", 250);
        incrementalBurningBuffer.RegisterAchievements("CgkI9rHonpUfEAIQCw", 500);
        _incrementalAchievements.Add(incrementalBurningBuffer);

        IncrementalAchievementsBuffer incrementalPunchedBuffer = new IncrementalAchievementsBuffer(this);
        StatsTracker.OnPunched3 += incrementalPunchedBuffer.ReceiveIncrement;
        incrementalPunchedBuffer.RegisterAchievements("CgkI9rHonpUfEAIQDA", 150);
        incrementalPunchedBuffer.RegisterAchievements("CgkI9rHonpUfEAIQDQ", 500);
        incrementalPunchedBuffer.RegisterAchievements("CgkI9rHonpUfEAIQDg", 1000);
        _incrementalAchievements.Add(incrementalPunchedBuffer);

        IncrementalAchievementsBuffer incrementalStunnedBuffer = new IncrementalAchievementsBuffer(this);
        StatsTracker.OnStunnedEvent += incrementalStunnedBuffer.ReceiveIncrement;
        incrementalStunnedBuffer.RegisterAchievements("CgkI9rHonpUfEAIQDw", 50);
        incrementalStunnedBuffer.RegisterAchievements("CgkI9rHonpUfEAIQEA", 100);
        incrementalStunnedBuffer.RegisterAchievements("CgkI9rHonpUfEAIQEQ", 200);
        _incrementalAchievements.Add(incrementalStunnedBuffer);

        IncrementalAchievementsBuffer incrementalHoldPunchedBuffer = new IncrementalAchievementsBuffer(this);
        StatsTracker.OnHoldPunched += incrementalHoldPunchedBuffer.ReceiveIncrement;
        incrementalHoldPunchedBuffer.RegisterAchievements("CgkI9rHonpUfEAIQEg", 50);
        incrementalHoldPunchedBuffer.RegisterAchievements("CgkI9rHonpUfEAIQEw", 200);
        incrementalHoldPunchedBuffer.RegisterAchievements("CgkI9rHonpUfEAIQFA", 500);
        _incrementalAchievements.Add(incrementalHoldPunchedBuffer);

        IncrementalAchievements incrementalDeathBuffer = new IncrementalAchievements(this);
        StatsTracker.OnPlayerDiedEvent += incrementalDeathBuffer.ReceiveIncrement;
        incrementalDeathBuffer.RegisterAchievements("CgkI9rHonpUfEAIQFQ", 15);
        incrementalDeathBuffer.RegisterAchievements("CgkI9rHonpUfEAIQFg", 100);
        incrementalDeathBuffer.RegisterAchievements("CgkI9rHonpUfEAIQFw", 200);

        IncrementalAchievements incrementalGoldAchievementBuffer = new IncrementalAchievements(this);
        StatsTracker.OnGoldMedalCountChangedEvent += incrementalGoldAchievementBuffer.ReceiveIncrement;
        incrementalGoldAchievementBuffer.RegisterAchievements("CgkI9rHonpUfEAIQGA", 10);
        incrementalGoldAchievementBuffer.RegisterAchievements("CgkI9rHonpUfEAIQGQ", 20);
        incrementalGoldAchievementBuffer.RegisterAchievements("CgkI9rHonpUfEAIQGg", 30);
        incrementalGoldAchievementBuffer.RegisterAchievements("CgkI9rHonpUfEAIQGw", 40);

        OneTimeAchievements oneTimeUnlock2 = new OneTimeAchievements(this);
        StatsTracker.OnTrialCompletedEvent += oneTimeUnlock2.Receive;
        oneTimeUnlock2.RegisterAchievements("CgkI9rHonpUfEAIQHA", 1);
        oneTimeUnlock2.RegisterAchievements("CgkI9rHonpUfEAIQHQ", 7);
        oneTimeUnlock2.RegisterAchievements("CgkI9rHonpUfEAIQHg", 14);


        LevelLeaderboards leaderboards = new LevelLeaderboards(this);
        StatsTracker.OnLevelCompletedEvent += leaderboards.OnLevelCompleted;
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQHw", 1);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQIA", 2);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQIQ", 3);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQIg", 4);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQIw", 5);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQJA", 6);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQJQ", 7);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQJg", 8);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQJw", 9);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQKA", 10);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQKQ", 11);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQKg", 12);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQKw", 13);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQLA", 14);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQLQ", 15);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQLg", 16);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQLw", 17);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQMA", 18);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQMQ", 19);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQMg", 20);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQMw", 21);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQNA", 22);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQNQ", 23);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQNg", 24);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQNw", 25);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQOA", 26);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQOQ", 27);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQOg", 28);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQOw", 29);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQPA", 30);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQPQ", 31);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQPg", 32);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQPw", 33);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQQA", 34);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQQQ", 35);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQQg", 36);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQQw", 37);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQRA", 38);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQRQ", 39);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQRg", 40);

        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQRw", 101);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQSA", 102);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQSQ", 103);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQSg", 104);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQSw", 105);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQTA", 106);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQTQ", 107);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQTg", 108);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQTw", 109);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQUA", 110);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQUQ", 111);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQUg", 112);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQUw", 113);
        leaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQVA", 114);

        ZoneLeaderboards zoneLeaderboards = new ZoneLeaderboards(this);
        StatsTracker.OnLevelCompletedEvent += zoneLeaderboards.OnLevelCompleted;
        zoneLeaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQVQ", 1);
        zoneLeaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQVg", 2);
        zoneLeaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQVw", 3);
        zoneLeaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQWA", 4);
        zoneLeaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQWQ", 5);
        zoneLeaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQWg", 6);
        zoneLeaderboards.RegisterLeaderboard("CgkI9rHonpUfEAIQWw", 7);

        GlobalLeaderboard globalLeaderboard = new GlobalLeaderboard(this, "CgkI9rHonpUfEAIQXA");
        StatsTracker.OnLevelCompletedEvent += globalLeaderboard.OnLevelCompleted;
    }
}
