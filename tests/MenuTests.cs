/*
 * Drives the game through its menu from the outside and asserts what a player would see, hear and
 * have saved. Each test first writes earlier progress with Reached, Done, GoldOn or Bought, then
 * launches and acts through named buttons, touches and keys. Wait and WaitUntil let game time pass
 * before the next check. Restart ends a session while keeping what was saved, as Job03 shows by
 * reading back a saved attempt count, so a later Launch checks persistence. Most jobs end with
 * NoErrors, so an error logged anywhere along the way fails the job too.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using GooglePlayGames;
using Host;
using MainMenu;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The menu's jobs (shared/JOBS.md 1-7 and 22-28) played from the loader and the map, then the
    /// rules they rest on. A previous session's progress is written as the save would hold it.
    /// </summary>
    public class MenuTests : GameTest
    {
        // Sign-in ids SocialManager registers on Android.
        private const string Finish1 = "CgkI9rHonpUfEAIQAQ";
        /// <summary>
        /// Leaderboard ids, compared as opaque keys against the scores the social layer holds for
        /// each board.
        /// </summary>
        private const string Level1Board = "CgkI9rHonpUfEAIQHw";
        private const string Zone1Board = "CgkI9rHonpUfEAIQVQ";
        private const string GlobalBoard = "CgkI9rHonpUfEAIQXA";

        #region Jobs
        /// <summary>
        /// The loading bar is sampled for up to 20 frames after the popup closes, stopping early if
        /// the bar is gone. It must pass through a value strictly between 0 and 1 and reach 1, so a
        /// bar that jumps straight to full fails.
        /// </summary>
        [Fact]
        public void Job01_FirstLaunch_PrivacyPopupThenMenuAndLevel1_LaterLaunchSkipsIt()
        {
            Program.Start();
            Wait(0.5f);
            Assert.Equal("Loader", SceneManager.GetActiveScene().name);
            Assert.True(Shown("PrivacyPopup(Clone)"));
            Image bar = Find<Image>("LoadingBar");
            Assert.Equal(0f, bar.fillAmount);

            Click("PrivacyCloseButton");
            // Closing the popup stores its pref key, and that key is what makes the second launch
            // below skip the popup and open on the main menu.
            Assert.True(PlayerPrefs.HasKey(PrivacyPopup.PREF_PRIVACY_ACCEPTED));
            List<float> fills = new List<float>();
            for (int i = 0; i < 20 && bar != null; i++)
            {
                fills.Add(bar.fillAmount);
                EngineHost.Frame();
            }
            Assert.Contains(fills, f => f > 0f && f < 1f);
            Assert.Equal(1f, fills.Max());
            // A new game goes straight into level 1.
            Wait(2f);
            Assert.True(SceneManager.GetSceneByName("Level1").isLoaded);
            Assert.NotNull(Find<Player>());

            Restart();
            Program.Start();
            Wait(0.5f);
            Assert.False(Shown("PrivacyPopup(Clone)"));
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            NoErrors();
        }

        /// <summary>
        /// The device language is read only while no language is stored yet. After the restart,
        /// German is ignored and the French text stays.
        /// </summary>
        [Fact]
        public void Job02_Language_DeviceLanguagePicksTheTablesOnFirstLaunchOnly()
        {
            EngineHost.SystemLanguage = SystemLanguage.French;
            // Reached(3) reveals level 4, whose Next label is the text checked in both sessions.
            Reached(3);
            Launch();
            Assert.Equal("fr", Localization.SelectedLanguageId);
            Assert.Equal("Suivant !", Text("Level4Next"));
            Click("Level1Button");
            Assert.Equal("Château 1", Text("LevelPanelName"));

            Restart();
            EngineHost.SystemLanguage = SystemLanguage.German;
            Launch();
            Assert.Equal("Suivant !", Text("Level4Next"));
            NoErrors();
        }

        [Fact]
        public void Job03_Save_ALevelWonIsThereOnTheNextLaunch()
        {
            // Reached(1) reveals level 1, the only level this test plays.
            Reached(1);
            // A previous try failed, so level 1 plays without its tutorial.
            DataManager.GetLevelData(1).Attempts = 2;
            // The save holds the progress as it was when saved, not a change made while it writes.
            DataManager.Save();
            // Changed after Save, this 5 must not reach the file; reading 2 after the restart
            // proves that Save writes what it held at that moment.
            DataManager.GetLevelData(1).Attempts = 5;
            Restart();
            Assert.Equal(2, DataManager.GetLevelData(1).Attempts);
            Launch();
            PlayLevel(1);
            float best = DataManager.GetLevelData(1).BestTime;

            Restart();
            Launch();
            // The winning run's best time must come back from data.db itself. Its gold medal shows
            // on the map, and the panel prints the time to two decimals followed by " s".
            Assert.True(File.Exists(Path.Combine(DataPath, "data.db")));
            Assert.Equal(best, DataManager.GetLevelData(1).BestTime);
            Assert.Equal("MedalGold", Find<Image>("Level1Medal").sprite.name);
            Click("Level1Button");
            Assert.Equal(best.ToString("0.00") + " s", Text("LevelPanelBestTime"));
            NoErrors();
        }

        /// <summary>
        /// With Reached(3) the map shows levels 1 to 4. Level 7, done out of order, stays hidden.
        /// </summary>
        [Fact]
        public void Job04_WorldMap_RevealsLevelsUpToOnePastBestAndShowsMedals()
        {
            // A level done past the best reached reveals nothing.
            Reached(3);
            // 0.01 s under the gold time with the default medal 3 gives gold. Level 2 with medal 2
            // shows silver and a complete stele. Level 3 with medal 0 shows no medal image and an
            // empty stele.
            Done(1, Times(1).gold - 0.01f);
            Done(2, Times(2).gold, 2);
            Done(3, Times(3).bronze, 0);
            Done(7, 1f);
            Launch();
            Assert.True(Shown("Level4Button"));
            Assert.False(Shown("Level5Button") || Shown("Level7Button"));
            Assert.Equal("MedalGold", Find<Image>("Level1Medal").sprite.name);
            Assert.Equal("MedalSilver", Find<Image>("Level2Medal").sprite.name);
            Assert.Equal("StelesComplete", Find<Image>("Level2Button").sprite.name);
            Assert.False(Shown("Level3Medal"));
            Assert.Equal("StelesEmpty", Find<Image>("Level3Button").sprite.name);
            // Only the frontier level, here level 4, carries the Next label.
            Assert.Equal("Next!", Text("Level4Next"));
            Assert.False(Shown("Level3Next"));
            Assert.Equal("1 / 5", Text("MedalCountText"));

            // Level 11 wants five golds (three here): the golem walks level 10's path once a
            // better medal brings the fifth, not at the fourth before it.
            Restart();
            // The save from the first half carries over, so with level 4's gold added, levels 1, 4
            // and 7 make three golds. Replaying level 2 turns its silver into the fourth, which
            // leaves the golem still. Replaying level 3 brings the fifth, and the golem moves.
            Reached(10);
            Done(4);
            Launch();
            RectTransform golem = Find<Image>("WalkingGolemImage").rectTransform;
            Vector2 start = golem.anchoredPosition;
            PlayLevel(2);
            Click("VictoryContinueButton");
            Wait(5f);
            Assert.Equal(start, golem.anchoredPosition);
            PlayLevel(3);
            Click("VictoryContinueButton");
            Wait(5f);
            Assert.NotEqual(start, golem.anchoredPosition);
            NoErrors();
        }

        [Fact]
        public void Job05_Zones_SwipeGoesToAnUnlockedConnectedZoneAndTeleportFades()
        {
            // With Reached(8), zones 2 and 8 are open but zone 3 is not.
            Reached(8);
            Launch();
            MainMenuCamera map = Find<MainMenuCamera>();
            // Dragging from x 1500 to x 500 moves to zone 2, whose camera sits near x 2000 and
            // whose ambient clip replaces the first one. The active zone is stored as well.
            Swipe(1500, 500, 500, 500);
            Assert.Equal(2, map.CurrentZoneId);
            Assert.Equal(2, DataManager.GetActiveZone());
            Assert.InRange(map.transform.position.x, 1999f, 2001f);
            Assert.Equal("AmbientForest", map.ambientSoundPlayer.clip.name);
            // Saved as the map closes at quit: the next launch opens on zone 2.
            Restart();
            Launch();
            map = Find<MainMenuCamera>();
            Assert.Equal(2, map.CurrentZoneId);
            // Zone 3 needs level 10: the camera stays.
            Swipe(1500, 500, 500, 500);
            Assert.Equal(2, map.CurrentZoneId);
            // An upward drag on the screen, from y 300 to 800, leads from zone 2 to zone 8.
            Swipe(960, 300, 960, 800);
            Assert.Equal(8, map.CurrentZoneId);
            // The teleporter takes nobody before level 26.
            Click("ChristmasTeleporterButton");
            Wait(2f);
            Assert.Equal(8, map.CurrentZoneId);

            // From level 26 on, its "tp" clip ends with the jump, a fade to zone 10.
            Restart();
            Reached(26);
            Launch();
            Click("ChristmasTeleporterButton");
            // The fade is checked 1.3 s after the click, when the clip has reached the jump. By
            // 2.3 s the fade is gone and the camera is on zone 10.
            Wait(1.3f);
            Assert.True(Shown("TeleportFade"));
            Wait(1f);
            Assert.False(Shown("TeleportFade"));
            Assert.Equal(10, Find<MainMenuCamera>().CurrentZoneId);
            NoErrors();
        }

        [Fact]
        public void Job06_LevelPanel_ShowsNameMedalTimesAndBestTime()
        {
            // Done with medal 2 at 0.5 s under the silver time gives a silver best.
            Reached(10);
            (float gold, float silver, float bronze) times = Times(3);
            Done(3, times.silver - 0.5f, 2);
            Launch();
            Click("Level3Button");
            Assert.Equal("Castle 3", Text("LevelPanelName"));
            // The medal times use the float's default text followed by "s". The best time uses two
            // decimals followed by " s".
            Assert.Equal(times.gold + "s", Text("LevelPanelGoldTime"));
            Assert.Equal(times.silver + "s", Text("LevelPanelSilverTime"));
            Assert.Equal(times.bronze + "s", Text("LevelPanelBronzeTime"));
            Assert.Equal((times.silver - 0.5f).ToString("0.00") + " s", Text("LevelPanelBestTime"));
            // The earned silver image is fully opaque, while the unearned gold one is drawn at 0.6
            // alpha.
            Assert.Equal(1f, Find<Image>("LevelPanelSilver").color.a);
            Assert.Equal(0.6f, Find<Image>("LevelPanelGold").color.a);
            Click("LevelBackButton");
            Assert.False(Shown("LevelPanel"));

            Click("BonusSummer1Button");
            Assert.Equal("Summer 1", Text("BonusPanelName"));
            // A bonus level with no save entry shows three dashes instead of a time.
            Assert.Equal("---", Text("BonusPanelBestTime"));
            NoErrors();
        }

        [Fact]
        public void Job07_StartALevel_BlackScreenTransitionThenTheLevel_TrialWaitsForStart()
        {
            Reached(3);
            Done(2);
            Launch();
            Click("Level2Button");
            Click("LevelStartButton");
            // The transition is checked in stages. The black screen shows at once, the transition
            // screen replaces the menu by 0.6 s, the plain loading shows by 1.1 s, and the level
            // is loaded with a player by 2.1 s.
            Assert.True(Shown("BlackScreen"));
            Wait(0.6f);
            Assert.True(Shown("TransitionScreen"));
            Assert.False(Shown("Menu"));
            Wait(0.5f);
            Assert.True(Shown("PlainLoading"));
            Wait(1f);
            Assert.True(SceneManager.GetSceneByName("Level2").isLoaded);
            Assert.NotNull(Find<Player>());
            Assert.False(Shown("TransitionScreen"));

            Click("PauseButton");
            Click("PauseHomeButton");
            Wait(1.5f);
            // A trial loads behind its own loading screen and spawns no player until its start
            // button is pressed.
            Click("Trial1Button");
            Wait(3f);
            Assert.True(Shown("TrialLoading"));
            Assert.Null(Find<Player>());
            Click("TransitionStartButton");
            Wait(1f);
            Assert.True(SceneManager.GetSceneByName("Trial1").isLoaded);
            Assert.NotNull(Find<Player>());
        }

        [Fact]
        public void Job22_Shop_BuyWithGoldMedalsUpgradeTakesTheSlotBadgeFollows()
        {
            Reached(6);
            // Gold medals on levels 1 to 5 make 5 gold to spend.
            GoldOn(1, 5);
            Launch();
            Assert.True(Shown("ShopBadge"));
            Click("TrinketButton");
            Assert.Equal("5", Text("InventoryGold"));
            Assert.Equal(new[] { "hp1", "rage1", "quickroll1" }, Entries("ShopItems"));

            // hp1 costs 2, so 5 becomes 3. The bought item moves to the owned list, and the next
            // item in its chain, hp2, takes its place in the shop.
            Click("hp1");
            Assert.Equal(new[] { "hp1" }, Entries("OwnedItems"));
            Assert.Equal(new[] { "hp2", "rage1", "quickroll1" }, Entries("ShopItems"));
            Assert.Equal("3", Text("InventoryGold"));
            Click("InventoryCloseButton");
            Assert.False(Shown("ShopBadge"));
            // Each purchase is recorded in the shop's history with its item id.
            Assert.Equal("hp1", DataManager.GetShopData().PurchaseHistory.Single().ItemId);
            NoErrors();
        }

        [Fact]
        public void Job23_Trinkets_EquippedTrinketIsSavedAndRaisesTheGolemsHealth()
        {
            Reached(6);
            GoldOn(1, 5);
            Launch();
            Click("TrinketButton");
            // The first click on hp1 buys it and the second equips it, which shows its icon.
            Click("hp1");
            Click("hp1");
            Assert.Equal("TrinketHp1", Find<Image>("EquippedTrinketIcon").sprite.name);

            Restart();
            Launch();
            Assert.True(Shown("EquippedTrinketIcon"));
            // A trial allows none: its panel shows the equipped one.
            Click("Trial1Button");
            Wait(3f);
            Click("TransitionStartButton");
            Wait(1f);
            Assert.True(Shown("TrialTrinketPanel"));
            Assert.Equal("TrinketHp1", Find<Image>("TrinketIcon").sprite.name);
            Click("PauseButton");
            Click("PauseHomeButton");
            Wait(1.5f);
            Click("Level1Button");
            Click("LevelStartButton");
            Wait(2.5f);
            // The golem's 100 plus hp1's 20.
            Assert.Equal(120f, Player.Current.health.MaxHealth);

            Click("PauseButton");
            Click("PauseHomeButton");
            Wait(1.5f);
            Click("TrinketButton");
            // Clicking the equipped item again unequips it. After a restart neither the icon nor
            // the inventory's equipped item remains.
            Click("hp1");
            Restart();
            Launch();
            Assert.False(Shown("EquippedTrinketIcon"));
            Assert.Null(InventoryManager.instance.EquippedItem);
            NoErrors();
        }

        [Fact]
        public void Job24_Skins_BrowseAndEquipTheHalloweenSkinWhichThemesNormalLevels()
        {
            Reached(6);
            // Done entries for ids 301, 302 and 303, each with no medal, are set before the skin
            // list is browsed.
            foreach (int id in new[] { 301, 302, 303 })
            {
                Done(id, 10f, 0);
            }
            Launch();
            Click("TrinketButton");
            Click("SkinsButton");
            Assert.Equal("Classic golem", Text("SkinName"));
            // The arrows hide at each end of the list: no left arrow on the first skin and no
            // right arrow on the last.
            Assert.False(Shown("SkinsLeftButton"));
            Click("SkinsRightButton");
            Assert.Equal("Halloween golem", Text("SkinName"));
            Assert.False(Shown("SkinsRightButton"));
            // Selecting a skin stores its lowercase name in the inventory data. After half a
            // second the inventory panel is shown again.
            Click("SkinsSelectButton");
            Assert.Equal("halloween", DataManager.GetInventoryData().EquippedSkinName);
            Wait(0.5f);
            Assert.True(Shown("InventoryPanel"));

            Click("InventoryCloseButton");
            Click("Level1Button");
            Click("LevelStartButton");
            Wait(2.5f);
            // The skin is checked on the Spine skeleton of the spawned player in a normal level.
            Assert.Equal("halloween", Player.Current.GetComponentInChildren<SkeletonAnimator>().skeleton.Skin.Name);
            NoErrors();
        }

        [Fact]
        public void Job25_Settings_VolumesTutorialsRateBackKeyAndQuit()
        {
            Reached(1);
            Launch();
            Click("SettingsButton");
            Program.Execute("slide MusicSlider 0.3");
            Assert.Equal(0.3f, Find<AudioSource>("MenuMusic").volume);
            Program.Execute("slide FXSlider 0.5");
            // The FX slider has its own audio source, which plays a sample at the new volume while
            // the slider is moved.
            AudioSource sample = Find<AudioSource>("FXSlider");
            Assert.True(sample.isPlaying);
            Assert.Equal(0.5f, sample.volume);
            Click("TutorialsOnButton");
            Assert.True(DataManager.IsTutorialsEnabled());
            Click("RateButton");
            Assert.Contains(EngineHost.OpenedUrls, u => u.StartsWith("market://"));

            // The first Escape closes the open settings panel without asking to quit. Only the
            // second Escape, pressed from the bare menu, opens the quit panel.
            Program.Execute("key Escape");
            Assert.False(Shown("SettingsPanel"));
            Assert.False(Shown("QuitPanel"));
            Program.Execute("key Escape");
            Assert.True(Shown("QuitPanel"));
            Click("QuitYesButton");
            Assert.True(EngineHost.QuitRequested);

            Restart();
            Launch();
            // Both volumes are read back after the restart and compared to four decimals.
            Assert.Equal(0.3f, Volume.MusicVolume, 4);
            Assert.Equal(0.5f, Volume.FXVolume, 4);
            Assert.True(DataManager.IsTutorialsEnabled());
            NoErrors();
        }

        [Fact]
        public void Job26_StatsPanel_ShowsCompletionLevelsGoldTrialsAndActions()
        {
            Reached(10);
            GoldOn(1, 4);
            Done(101, 30f, 0);
            // The stats counters are set directly on the stats data before launch, and each should
            // appear as typed.
            DataManager.StatsData stats = DataManager.GetStatsData();
            stats.DeathCount = 3;
            stats.Stunned = 5;
            stats.Burned = 7;
            stats.Punched3 = 11;
            stats.HoldPunched = 2;
            Launch();
            Click("StatsButton");
            // (2 x 10/52 levels + 5 x 4/52 gold + 3 x 1/14 trials) / 10.
            Assert.Equal("9.8", Text("StatsCompletion"));
            // When every count equals its total, the weights 2 + 5 + 3 add up to their divisor of
            // 10, so full progress is exactly 1.
            Assert.Equal(1f, DataManager.GetGlobalProgress(52, 52, 14), 4);
            Assert.Equal("10", Text("StatsLevels"));
            Assert.Equal("/52", Text("StatsLevelsTotal"));
            Assert.Equal("4", Text("StatsGold"));
            Assert.Equal("1", Text("StatsTrials"));
            Assert.Equal("/14", Text("StatsTrialsTotal"));
            Assert.Equal("3", Text("StatsDeaths"));
            Assert.Equal("5", Text("StatsStunned"));
            Assert.Equal("7", Text("StatsBurned"));
            Assert.Equal("11", Text("StatsPunch3"));
            Assert.Equal("2", Text("StatsHoldPunch"));
            Assert.Equal("Boulder", Text("StatsRank"));
            Click("StatsBackButton");
            Assert.False(Shown("StatsPanel"));
            NoErrors();
        }

        [Fact]
        public void Job27_AchievementsAndLeaderboards_LevelResultsReportedVictoryBoardShowsRankAndTop()
        {
            // All 40 levels are done at 30 s, so every leaderboard total below is a fresh best
            // plus 30 s for each other level.
            Reached(40);
            for (int id = 1; id <= 40; id++)
            {
                Done(id, 30f);
            }
            Launch();
            PlayLevel(1);
            // Finishing level 1 reports its achievement at 100 percent.
            Assert.Equal(100d, Social.ReportedProgress[Finish1]);
            float best = DataManager.GetLevelData(1).BestTime;
            // Scores are posted in whole milliseconds, seconds x 1000 cast to long. The zone 1
            // board adds the four other levels of that zone.
            Assert.Equal((long)(best * 1000), Scores(Level1Board).Single().value);
            Assert.Equal((long)(Sum(best, 4) * 1000), Scores(Zone1Board).Single().value);

            Click("LeaderboardButton");
            long total = Scores(GlobalBoard).Single().value;
            // The global board sums level 1 with the 39 other levels. The top entry shows that
            // total back in seconds in the 00.00 format.
            Assert.Equal((long)(Sum(best, 39) * 1000), total);
            Assert.Equal("1th", Text("LeaderboardRank"));
            Assert.Equal("Player", Text("LeaderboardTop1Name"));
            Assert.Equal((total / 1000f).ToString("00.00"), Text("LeaderboardTop1Score"));
            // Only one score is on the board, so no second row is shown.
            Assert.False(Shown("LeaderboardTop2"));
            NoErrors();
        }

        [Fact]
        public void Job28_Analytics_LevelStartFailCompleteAndButtonDesignEvents()
        {
            Reached(5);
            // Attempts of 2 lets level 1 start without its tutorial.
            DataManager.GetLevelData(1).Attempts = 2;
            Launch();
            Click("SettingsButton");
            Click("RateButton");
            Click("SettingsBackButton");
            Click("StatsButton");
            Click("StatsBackButton");
            Click("TrinketButton");
            Click("InventoryCloseButton");
            Click("LeaderboardsButton");
            Click("AchievementsButton");
            // Each menu button sends one design event in click order. Closing a panel sends none.
            Assert.Equal(new[] { "UI:Settings", "UI:Rate", "UI:Stats", "UI:Inventory", "UI:Leaderboards", "UI:Achievements" }, GameAnalytics.SentEvents);

            GameAnalytics.SentEvents.Clear();
            Click("Level1Button");
            Click("LevelStartButton");
            // The start event is awaited together with the spawned player, for up to 5 s.
            WaitUntil(() => Player.Current != null && GameAnalytics.SentEvents.Count > 0, 5f);
            Assert.Equal("Start:Classic:Level 1", GameAnalytics.SentEvents.Single());
            // Enemies' blows taking all its health, as UpdateHealthOnAttacked lowers it per hit.
            Player.Current.health.AddAmount(-Hp(Player.Current.health));
            Assert.Equal("Fail:Classic:Level 1", GameAnalytics.SentEvents.Last());
            WaitUntil(() => Shown("GameOverPanel"), 5f);
            Click("GameOverRestartButton");
            // The restart plays the level through to victory. Completion then sends the complete,
            // time and attempts events.
            WaitUntil(() => Shown("VictoryPanel"), 25f);
            Assert.Contains("Complete:Classic:Level 1=3", GameAnalytics.SentEvents);
            Assert.Contains(GameAnalytics.SentEvents, e => e.StartsWith("Classic:Time:Level1="));
            Assert.Contains("Classic:Attempts:Level 1=3", GameAnalytics.SentEvents);
            NoErrors();
        }
        #endregion

        #region Rules
        [Fact]
        public void Shop_GoldIsMedalsLessSpent_ChainFollowedTrialsRequired_ShortGoldRefused()
        {
            Reached(20);
            // 16 gold medals less 2 + 5 already spent leaves 9. hp1 is not listed as owned because
            // hp2, its upgrade, took the slot.
            GoldOn(1, 16);
            Done(101, 30f, 0);
            Done(102, 30f, 0);
            Bought("hp1", 2);
            Bought("hp2", 5);
            Launch();
            Assert.True(Shown("ShopBadge"));
            Click("TrinketButton");
            Assert.Equal("9", Text("InventoryGold"));
            Assert.Equal(new[] { "hp2" }, Entries("OwnedItems"));
            Assert.Equal(new[] { "hp3", "rage1", "quickroll1" }, Entries("ShopItems"));
            // hp3 costs 9 but wants 3 trials (2 done).
            Assert.False(Program.Click("hp3"));

            // rage1 costs 4, which takes 9 down to 5, and rage2 replaces it in the shop.
            Click("rage1");
            Assert.Equal("5", Text("InventoryGold"));
            Assert.Equal(new[] { "hp3", "rage2", "quickroll1" }, Entries("ShopItems"));
            // quickroll1 costs 6.
            Assert.False(Program.Click("quickroll1"));
            // The history holds the two earlier purchases plus rage1, so refused clicks add
            // nothing to it.
            Assert.Equal(3, DataManager.GetShopData().PurchaseHistory.Count);
            Click("InventoryCloseButton");
            Assert.False(Shown("ShopBadge"));
        }

        [Fact]
        public void Achievements_ExactThresholdValidates_BufferedProgressFlushedOnUpdate()
        {
            const string burn100 = "CgkI9rHonpUfEAIQCQ", burn250 = "CgkI9rHonpUfEAIQCg";
            const string die15 = "CgkI9rHonpUfEAIQFQ", die100 = "CgkI9rHonpUfEAIQFg", zone2 = "CgkI9rHonpUfEAIQAw";
            Reached(1);
            Launch();
            Dictionary<string, int> steps = PlayGamesPlatform.Instance.AchievementSteps;
            // Until UpdateProgress runs, burns are only counted locally, so no steps reach the
            // platform.
            for (int i = 0; i < 99; i++)
            {
                StatsTracker.OnBurned();
            }
            Assert.False(steps.ContainsKey(burn100));
            SocialManager.Instance.UpdateProgress();
            Assert.Equal(99, steps[burn100]);
            Assert.False(Social.ReportedProgress.ContainsKey(burn100));
            // Reaching exactly 100 reports the achievement straight away, without waiting for a
            // flush.
            StatsTracker.OnBurned();
            Assert.Equal(100d, Social.ReportedProgress[burn100]);
            // Two later flushes leave the first achievement's steps at 99, since its 100th step
            // went out through the report above. The next tier, however, receives all 100.
            SocialManager.Instance.UpdateProgress();
            SocialManager.Instance.UpdateProgress();
            Assert.Equal(99, steps[burn100]);
            Assert.Equal(100, steps[burn250]);

            // The same rule applies to deaths: the 15th death unlocks die15 through a report, so
            // its steps stop at 14, while die100 counts all 15.
            for (int i = 0; i < 15; i++)
            {
                StatsTracker.OnPlayerDied();
            }
            Assert.Equal(100d, Social.ReportedProgress[die15]);
            Assert.Equal(14, steps[die15]);
            Assert.Equal(15, steps[die100]);

            // Completing level 5 does not yet give the zone achievement; completing level 6 does.
            StatsTracker.OnLevelCompleted(5);
            Assert.False(Social.ReportedProgress.ContainsKey(zone2));
            StatsTracker.OnLevelCompleted(6);
            Assert.Equal(100d, Social.ReportedProgress[zone2]);
        }

        [Fact]
        public void ZoneLeaderboard_PostedOnlyOnceEveryLevelOfTheZoneIsDone()
        {
            Reached(5);
            // Levels 1 to 4 get best times of 11, 12, 13 and 14 s.
            for (int id = 1; id <= 4; id++)
            {
                Done(id, 10f + id);
            }
            Launch();
            StatsTracker.OnLevelCompleted(4);
            // With level 5 of zone 1 still not done, nothing is posted to the zone board.
            Assert.Empty(Scores(Zone1Board));
            // The total best time adds the times of the levels done, 11 to 14 s.
            Assert.Equal(50f, DataManager.GetTotalBestTime());
            // Level 5 at 20 s completes the zone: 50 + 20 = 70 s, posted as 70000 ms.
            Done(5, 20f);
            StatsTracker.OnLevelCompleted(5);
            Assert.Equal(70000L, Scores(Zone1Board).Single().value);
        }

        [Fact]
        public void SaveReset_CorruptFileStartsANewGame()
        {
            Reached(5);
            // Text that cannot load as a save replaces the file before the next session.
            File.WriteAllText(Path.Combine(DataPath, "data.db"), "not a save");
            Restart();
            Launch();
            // The load failure is logged, progress falls back to none, and the game opens level 1
            // as on a first launch.
            Assert.Contains(EngineHost.Errors, e => e.Contains("EXCEPTION LOADING"));
            Assert.Equal(0, DataManager.GetMaxLevelReached());
            Assert.True(SceneManager.GetSceneByName("Level1").isLoaded);
        }

        [Fact]
        public void NotEnoughGoldMedals_ShowsTheMissingCountInsteadOfTheLevel()
        {
            // With level 11 reached but only four golds, the level wants five, so the panel
            // reports one missing instead of opening the level.
            Reached(11);
            GoldOn(1, 4);
            Launch();
            Click("Level11Button");
            Assert.True(Shown("NotEnoughMedalsPanel"));
            Assert.Equal("1", Text("NotEnoughMedalsCount"));
            Assert.False(Shown("LevelPanel"));
            Click("NotEnoughMedalsCloseButton");
            // Level 10 has no gold requirement, so its panel opens as usual.
            Click("Level10Button");
            Assert.True(Shown("LevelPanel"));
        }

        [Fact]
        public void Localization_UnknownKeyShowsTheFallback()
        {
            Reached(1);
            Launch();
            // A level whose name key the string tables lack.
            Find<Level>("Level1").levelNameKey = "level_name_none";
            Click("Level1Button");
            Assert.Equal("Warning: not localized text found for the key level_name_none", Text("LevelPanelName"));
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Stores the highest level reached in the player prefs, which decides which levels and
        /// zones are open.
        /// </summary>
        private static void Reached(int maxLevel)
        {
            PlayerPrefs.SetInt("maxLevelReached", maxLevel);
        }

        /// <summary>
        /// A level finished in a previous session with that best time and medal (3 = gold).
        /// </summary>
        private static void Done(int levelId, float bestTime = 10f, byte medal = 3)
        {
            // Also clears FirstDone and sets Attempts to 0 on the level's save entry.
            DataManager.LevelData data = DataManager.GetLevelData(levelId);
            data.BestTime = bestTime;
            data.Medal = medal;
            data.FirstDone = false;
            data.Attempts = 0;
        }

        /// <summary>
        /// Gives gold, the Done defaults of 10 s and medal 3, to count consecutive level ids
        /// starting at firstLevel. For example, (1, 5) covers ids 1 to 5.
        /// </summary>
        private static void GoldOn(int firstLevel, int count)
        {
            for (int id = firstLevel; id < firstLevel + count; id++)
            {
                Done(id);
            }
        }

        /// <summary>
        /// Adds to the purchase history directly, with no gold check. Its cost counts as gold
        /// already spent when the shop works out what is left.
        /// </summary>
        private static void Bought(string itemId, int cost)
        {
            DataManager.GetShopData().PurchaseHistory.Add(new DataManager.PurchaseData { ItemId = itemId, Cost = cost });
        }

        /// <summary>
        /// A main level's medal times from the level list the game ships with.
        /// </summary>
        private static (float gold, float silver, float bronze) Times(int levelId)
        {
            // The levels array is indexed directly by levelId. timeThreeStar maps to gold,
            // timeTwoStar to silver and timeOneStar to bronze.
            System.Text.Json.JsonElement level = GameData.Json("Levels.json").GetProperty("levels")[levelId];
            return (level.GetProperty("timeThreeStar").GetSingle(), level.GetProperty("timeTwoStar").GetSingle(), level.GetProperty("timeOneStar").GetSingle());
        }

        /// <summary>
        /// The shown entries of an inventory list, in order.
        /// </summary>
        private static string[] Entries(string container)
        {
            List<string> names = new List<string>();
            // Children are walked in transform order and inactive ones are skipped, so the result
            // matches what the player sees.
            foreach (Transform entry in Find<Transform>(container))
            {
                if (entry.gameObject.activeSelf)
                {
                    names.Add(entry.name);
                }
            }
            return names.ToArray();
        }

        /// <summary>
        /// A swipe on the map, then time for the camera to settle.
        /// </summary>
        private static void Swipe(float fromX, float fromY, float toX, float toY)
        {
            // Coordinates are in screen pixels. Drag, then release, then 3 s for the camera to
            // settle on its zone.
            Program.Execute("touch " + fromX + " " + fromY);
            Program.Execute("move " + toX + " " + toY);
            Program.Execute("up");
            Wait(3f);
        }

        /// <summary>
        /// Starts a level from its panel and runs it to the victory panel.
        /// </summary>
        private static void PlayLevel(int levelId)
        {
            Click("Level" + levelId + "Button");
            Click("LevelStartButton");
            WaitUntil(() => Shown("VictoryPanel"), 25f);
        }

        /// <summary>
        /// Polls every 0.25 s, so 5 s allows up to 20 checks. The final assert makes a timeout fail
        /// the test instead of letting it go on.
        /// </summary>
        private static void WaitUntil(System.Func<bool> condition, float seconds)
        {
            for (float t = 0f; t < seconds && !condition(); t += 0.25f)
            {
                Wait(0.25f);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// A best time plus that many others of 30 s, added in level order as the game sums them.
        /// </summary>
        private static float Sum(float best, int others)
        {
            // The 30 s values are added one at a time in float, so rounding matches a running
            // total built level by level. A product could differ in its last digits.
            float sum = best;
            for (int i = 0; i < others; i++)
            {
                sum += 30f;
            }
            return sum;
        }

        private static IScore[] Scores(string board)
        {
            ILeaderboard leaderboard = Social.CreateLeaderboard();
            leaderboard.id = board;
            // The callback does nothing, and the scores are read as soon as LoadScores returns.
            leaderboard.LoadScores(success => { });
            return leaderboard.scores;
        }
        #endregion
    }
}
