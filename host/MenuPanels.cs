/*
 * Builds the main menu's user interface by creating objects with the MenuKit and SceneKit helpers,
 * setting component fields directly or by name, and storing each finished panel on the
 * LevelManager. BuildMapPanels creates the map canvas content in a set order, delegating settings,
 * stats and inventory to their own builders. BuildOverlay builds the transition, victory,
 * game-over, pause, rate-us and notification panels over levels. Several panels share objects: the
 * popup filter, the golem skeleton asset, the highlight colour and the quit panel's references to
 * other panels. The class statics s_MapCamera, s_Analytics and s_GolemSkeleton are read while
 * building, so they must already be set.
 */
using System.Collections.Generic;
using System.Text.Json;
using MainMenu;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static Host.MenuKit;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The MainMenu's panels: those over the map (level panels, settings, stats, quit, inventory,
    /// skins, shop badge) and those over the levels (transition, victory, game over, pause, rate-us,
    /// notification).
    /// </summary>
    public static partial class MenuScenes
    {
        /// <summary>
        /// One warm yellow is shared by the tutorials toggle's on colour and the equipped text
        /// colour in the inventory and skins panels.
        /// </summary>
        private static readonly Color s_Highlight = new Color(1f, 0.8f, 0.2f);

        #region Map panels
        /// <summary>
        /// Most panels start inactive, so later code must activate them. mapData must hold
        /// "walkingGolemIgnore" and "shopUnlock", because GetProperty throws when a property is
        /// missing.
        /// </summary>
        private static void BuildMapPanels(LevelManager lm, GameObject canvas, JsonElement mapData)
        {
            // First, so the back key is read before the panels that close themselves on it.
            QuitPanel quit = Ui("QuitKey", canvas).AddComponent<QuitPanel>();
            // The one medal counter is referenced by both the LevelManager and the map camera.
            MedalCountDisplay medals = Ui("MedalCount", canvas).AddComponent<MedalCountDisplay>();
            medals.levelManager = lm;
            medals.halo = Anim(Img("MedalCountHalo", medals.gameObject).gameObject);
            medals.textCount = Label("MedalCountText", medals.gameObject);
            medals.text = Anim(medals.textCount.gameObject);
            lm.goldMedalDiplay = medals;
            s_MapCamera.medalCountDisplay = medals;

            GameObject panel = Ui("LevelPanel", canvas, false);
            LevelPanel levelPanel = panel.AddComponent<LevelPanel>();
            levelPanel.levelName = Label("LevelPanelName", panel);
            levelPanel.bestTimeContainer = Ui("LevelPanelBest", panel);
            Label("LevelPanelBestLabel", levelPanel.bestTimeContainer, "level_best_time");
            levelPanel.bestTime = Label("LevelPanelBestTime", levelPanel.bestTimeContainer);
            string[] medalNames = { "Bronze", "Silver", "Gold" };
            // The array has four slots. The loop fills the bronze, silver and gold slots with an
            // image and a time label, and slot 3 gets only the diamond image.
            levelPanel.levelInfo = new LevelPanel.LevelInfo[4];
            for (int i = 0; i < 3; i++)
            {
                levelPanel.levelInfo[i].image = Img("LevelPanel" + medalNames[i], panel, "Medal" + medalNames[i]);
                levelPanel.levelInfo[i].text = Label("LevelPanel" + medalNames[i] + "Time", levelPanel.levelInfo[i].image.gameObject);
            }
            levelPanel.levelInfo[3].image = Img("LevelPanelDiamond", panel, "Diamond");
            // The lambda captures levelPanel, so the start button passes this panel to
            // OnStartRunning.
            Btn("LevelStartButton", panel, () => lm.OnStartRunning(levelPanel));
            Btn("LevelBackButton", panel, lm.OnBackButton);
            lm.levelPanel = levelPanel;

            panel = Ui("BonusLevelPanel", canvas, false);
            BonusLevelPanel bonusPanel = panel.AddComponent<BonusLevelPanel>();
            bonusPanel.levelName = Label("BonusPanelName", panel);
            Label("BonusPanelBestLabel", panel, "level_best_time");
            bonusPanel.bestTime = Label("BonusPanelBestTime", panel);
            Btn("BonusStartButton", panel, () => lm.OnStartRunningBonus(bonusPanel));
            Btn("BonusBackButton", panel, lm.OnBackButton);
            lm.bonusLevelPanel = bonusPanel;

            panel = Ui("NotEnoughMedalsPanel", canvas, false);
            NotEnoughMedalsPanel notEnough = panel.AddComponent<NotEnoughMedalsPanel>();
            Label("NotEnoughMedalsText", panel, "not_enough_medals");
            notEnough.missingGoldText = Label("NotEnoughMedalsCount", panel);
            // The close button only deactivates the panel and calls no LevelManager handler.
            Btn("NotEnoughMedalsCloseButton", panel, () => notEnough.gameObject.SetActive(false));
            lm.notEnoughMedalsPanel = notEnough;

            // Settings and stats are built before the quit panel, which needs references to both.
            GameObject settingsPanel = BuildSettings(canvas);
            GameObject statsPanel = BuildStats(canvas);

            GameObject quitObject = Ui("QuitPanel", canvas, false);
            // The quit component is given every panel it may need to close, plus its own
            // confirmation panel.
            quit.quitPanel = quitObject;
            quit.settingsPanel = settingsPanel;
            quit.levelPanel = levelPanel.gameObject;
            quit.bonusLevelPanel = bonusPanel.gameObject;
            quit.statsPanel = statsPanel;
            Label("QuitQuestion", quitObject, "quit_question");
            Btn("QuitYesButton", quitObject, quit.QuitGame);
            Btn("QuitNoButton", quitObject, () => quitObject.SetActive(false));

            BuildInventory(lm, canvas, mapData);

            SocialButtons social = Ui("SocialButtons", canvas).AddComponent<SocialButtons>();
            // Both social buttons send their analytics event in addition to whatever SocialButtons
            // binds.
            social.leaderboardsButton = Track(Btn("LeaderboardsButton", social.gameObject), "UI:Leaderboards");
            social.achievementsButton = Track(Btn("AchievementsButton", social.gameObject), "UI:Achievements");

            WalkingGolem walker = Ui("WalkingGolem", canvas).AddComponent<WalkingGolem>();
            walker.levelManager = lm;
            walker.speed = 400f;
            // The walking golem image starts hidden.
            walker.walkingGolem = Img("WalkingGolemImage", walker.gameObject, null, false);
            walker.waitTimeMedal = 2.5f;
            walker.waitTimeNoMedal = 1f;
            walker.fadingDuration = 0.5f;
            // The ignore list is converted from the map data's JSON by GameData.Value.
            walker.levelsToIgnore = (List<int>)GameData.Value(typeof(List<int>), mapData.GetProperty("walkingGolemIgnore"));
        }

        /// <summary>
        /// Settings: music and effects volume sliders, tutorials on/off, rate link; the back key
        /// closes it (SettingsPanel sits on the always-shown canvas).
        /// </summary>
        private static GameObject BuildSettings(GameObject canvas)
        {
            SettingsPanel settings = canvas.AddComponent<SettingsPanel>();
            GameObject panel = Ui("SettingsPanel", canvas, false);
            settings.settingsPanel = panel;
            settings.controlPanel = Ui("ControlsPanel", panel, false);
            Label("SettingsTitle", panel, "settings_title");
            // Enum names shape the names and keys: "MusicSlider" and "settings_music", then
            // "FXSlider" and "settings_fx".
            foreach (VolumeUI.VolumeType type in new[] { VolumeUI.VolumeType.Music, VolumeUI.VolumeType.FX })
            {
                Slider slider = Ui(type + "Slider", panel).AddComponent<Slider>();
                Label(type + "SliderLabel", slider.gameObject, "settings_" + type.ToString().ToLowerInvariant());
                VolumeUI volume = slider.gameObject.AddComponent<VolumeUI>();
                volume.slider = slider;
                volume.volumeType = type;
                if (type == VolumeUI.VolumeType.FX)
                {
                    // Only the effects slider gets an audio source, holding a 0.5 s sample clip.
                    volume.audioSource = Audio(slider.gameObject, Clip("FxSample", 0.5f));
                }
                // The slider reports each change to its VolumeUI.
                slider.onValueChanged.AddListener(volume.OnValueChanged);
            }
            TutorialsToggle tutorials = Ui("TutorialsToggle", panel).AddComponent<TutorialsToggle>();
            Label("TutorialsLabel", tutorials.gameObject, "settings_tutorials");
            tutorials.onColor = s_Highlight;
            tutorials.offColor = new Color(0.5f, 0.5f, 0.5f);
            // Each tutorials choice is a button with a label inside it. The label text is what the
            // toggle colours.
            tutorials.onText = Label("TutorialsOnText", Btn("TutorialsOnButton", tutorials.gameObject, tutorials.OnOnClicked).gameObject, "tutorials_on");
            tutorials.offText = Label("TutorialsOffText", Btn("TutorialsOffButton", tutorials.gameObject, tutorials.OnOffClicked).gameObject, "tutorials_off");
            Track(Btn("RateButton", panel, settings.OnRateButton), "UI:Rate");
            Btn("SettingsBackButton", panel, settings.OnBackButton);
            // The button that opens settings sits on the canvas itself, so it stays visible while
            // the panel is hidden.
            Track(Btn("SettingsButton", canvas, settings.ShowSettingsPanel), "UI:Settings");
            s_MapCamera.settingsPanel = panel;
            return panel;
        }

        private static GameObject BuildStats(GameObject canvas)
        {
            GameObject panel = Ui("StatsPanel", canvas, false);
            StatsPanel stats = panel.AddComponent<StatsPanel>();
            Label("StatsTitle", panel, "stats_title");
            StatsText rank = Label("StatsRank", panel).gameObject.AddComponent<StatsText>();
            // Ranks are added from highest to lowest: stats_rank_4 needs 30, rank 3 needs 20, rank
            // 2 needs 10 and rank 1 needs 0.
            for (int i = 4; i >= 1; i--)
            {
                rank.keys.Add(new StatsText.StatsTextInternal { minLevel = (i - 1) * 10, textKey = "stats_rank_" + i });
            }
            foreach (string caption in new[] { "Completion", "Levels", "Gold", "Trials" })
            {
                Label("Stats" + caption + "Label", panel, "stats_" + caption.ToLowerInvariant());
            }
            // Each row pairs a StatsPanel field name with the name of the label created for it.
            string[,] texts =
            {
                { "m_TotalCompletion", "StatsCompletion" }, { "m_LevelUnlockedAmount", "StatsLevels" },
                { "m_LevelUnlockedTotalAmount", "StatsLevelsTotal" }, { "m_GoldAmount", "StatsGold" },
                { "m_GoldTotalAmount", "StatsGoldTotal" }, { "m_TrialsAmount", "StatsTrials" },
                { "m_TrialsTotalAmount", "StatsTrialsTotal" }, { "m_DiamondsAmount", "StatsDiamonds" },
                { "m_DiamondsTotalAmount", "StatsDiamondsTotal" }
            };
            // GetLength(0) is the number of rows, here 9, so every pair is bound.
            for (int i = 0; i < texts.GetLength(0); i++)
            {
                Set(stats, texts[i, 0], Label(texts[i, 1], panel));
            }
            stats.deathText = Label("StatsDeaths", panel);
            stats.stunnedText = Label("StatsStunned", panel);
            stats.burnedText = Label("StatsBurned", panel);
            stats.punched1 = Label("StatsPunch1", panel);
            stats.punched2 = Label("StatsPunch2", panel);
            stats.punched3 = Label("StatsPunch3", panel);
            stats.holdPunched = Label("StatsHoldPunch", panel);
            // The stats back button gets no listener here; it is handed to the panel's own field.
            Set(stats, "m_BackButton", Btn("StatsBackButton", panel));
            // The stats golem is a skeleton graphic using the shared golem skeleton asset.
            Set(panel.AddComponent<StatsPanelUiGolemDisplayer>(), "m_SkeletonGraphic", Skeleton("StatsGolem", panel));
            Track(Btn("StatsButton", canvas, stats.ShowStatsPanel), "UI:Stats");
            return panel;
        }

        /// <summary>
        /// The trinket slot with its shop badge, the inventory (bought trinkets and the shop), the
        /// skins carousel and the shop unlock prompts.
        /// </summary>
        private static void BuildInventory(LevelManager lm, GameObject canvas, JsonElement mapData)
        {
            // A single popup filter is shared by the inventory and the skins carousel.
            PopupBackgroundFilter filter = Ui("PopupFilter", canvas).AddComponent<PopupBackgroundFilter>();
            Set(filter, "m_Animator", Anim(filter.gameObject));

            GameObject inventoryObject = Ui("InventoryPanel", canvas, false);
            InventoryDisplayer inventory = inventoryObject.AddComponent<InventoryDisplayer>();
            // The skins object starts active, unlike the inventory panel.
            GameObject skinsObject = Ui("Skins", canvas);
            SkinsDisplayer skins = skinsObject.AddComponent<SkinsDisplayer>();

            Label("InventoryTitle", inventoryObject, "inventory_title");
            Label("OwnedItemsTitle", inventoryObject, "inventory_owned");
            Label("ShopItemsTitle", inventoryObject, "inventory_shop");
            // The item template starts inactive and carries a child label named ItemLabel.
            Button template = Btn("ItemTemplate", inventoryObject, null, false);
            Label("ItemLabel", template.gameObject);
            // These fields are private and filled by name, so each string must match an
            // InventoryDisplayer field.
            Set(inventory, "m_PopupBackgroundFilter", filter);
            Set(inventory, "m_SkinsDisplayer", skins);
            Set(inventory, "m_ItemTemplate", template);
            Set(inventory, "m_OwnedItemsContainer", Ui("OwnedItems", inventoryObject).transform);
            Set(inventory, "m_ShopItemsContainer", Ui("ShopItems", inventoryObject).transform);
            Set(inventory, "m_EquippedTextColor", s_Highlight);
            Set(inventory, "m_GoldText", Label("InventoryGold", inventoryObject));
            Set(inventory, "m_SkinsButton", Btn("SkinsButton", inventoryObject));
            Set(inventory, "m_CloseButton", Btn("InventoryCloseButton", inventoryObject));

            Set(skins, "m_PopupBackgroundFilter", filter);
            Set(skins, "m_SkeletonGraphic", Skeleton("SkinsGolem", skinsObject));
            // The skins carousel uses the same skeleton asset as every Skeleton graphic built
            // here.
            Set(skins, "m_SkeletonDataAsset", s_GolemSkeleton);
            Set(skins, "m_Animator", Anim(skinsObject));
            Set(skins, "m_InventoryDisplayer", inventory);
            Set(skins, "m_SkinName", Label("SkinName", skinsObject).gameObject.AddComponent<LocalizedText>());
            Set(skins, "m_EquippedTextColor", s_Highlight);
            // The arrow buttons start hidden.
            Set(skins, "m_LeftArrowButton", Btn("SkinsLeftButton", skinsObject, null, false));
            Set(skins, "m_RightArrowButton", Btn("SkinsRightButton", skinsObject, null, false));
            Set(skins, "m_SelectButton", Btn("SkinsSelectButton", skinsObject));
            Set(skins, "m_BackButton", Btn("SkinsBackButton", skinsObject));

            GameObject slot = Ui("EquippedTrinket", canvas);
            EquippedTrinketPanel equipped = slot.AddComponent<EquippedTrinketPanel>();
            Set(equipped, "m_InventoryDisplayer", inventory);
            // The slot icon starts with the TrinketSlot sprite. The shop badge is the Pastille
            // object.
            Set(equipped, "m_TrinketIcon", Img("EquippedTrinketIcon", slot, "TrinketSlot"));
            Set(equipped, "m_Pastille", Img("ShopBadge", slot).gameObject);
            lm.equippedTrinketPanel = equipped;

            UnlockShop unlock = Ui("ShopUnlock", canvas).AddComponent<UnlockShop>();
            unlock.levelManager = lm;
            // GetInt32 throws if shopUnlock is not a number that fits an int.
            unlock.levelIdForUnlock = mapData.GetProperty("shopUnlock").GetInt32();
            // The trinket button sits on the equipped slot but is owned by UnlockShop, and it also
            // sends the inventory analytics event.
            unlock.openTrinket = Track(Btn("TrinketButton", slot), "UI:Inventory");
            unlock.unlockGO = Label("TrinketUnlockedPrompt", unlock.gameObject, "trinkets_unlocked", false).gameObject;
            unlock.unlockShopGO = Ui("ShopUnlockedPrompt", unlock.gameObject, false);
            Label("ShopUnlockedText", unlock.unlockShopGO, "shop_unlocked");
            // The shop prompt's button opens the inventory through the equipped trinket panel.
            unlock.openShop = Btn("ShopPromptButton", unlock.unlockShopGO, equipped.OpenInventory);
            unlock.equippedTrinketPanel = equipped;
            unlock.lockedGOAnimator = Anim(Img("TrinketLock", slot).gameObject);
            unlock.delayEquipped = 1f;
        }
        #endregion

        #region Overlay panels
        /// <summary>
        /// The transition and main victory panels are built first by their own builders. The rest
        /// follow inline, each registered on the LevelManager.
        /// </summary>
        private static void BuildOverlay(LevelManager lm, GameObject overlay)
        {
            BuildTransition(lm, overlay);
            BuildVictory(lm, overlay);

            GameObject panel = Ui("TrialVictoryPanel", overlay, false);
            LevelVictoryPanelTrial trialVictory = panel.AddComponent<LevelVictoryPanelTrial>();
            Label("TrialVictoryTitle", panel, "trial_victory_title");
            trialVictory.timeText = Label("TrialVictoryTime", panel);
            Set(trialVictory, "m_WinTrialFX", Particles("TrialVictoryFX", overlay));
            // The filter canvas is a separate inactive object on the overlay, not a child of the
            // panel.
            Set(trialVictory, "m_BackgroundFilterCanvas", Ui("TrialVictoryFilter", overlay, false).AddComponent<Canvas>());
            Btn("TrialVictoryContinueButton", panel, lm.OnContinueVictoryTrials);
            lm.levelVictoryTrial = trialVictory;

            panel = Ui("BonusVictoryPanel", overlay, false);
            LevelVictoryPanelBonus bonusVictory = panel.AddComponent<LevelVictoryPanelBonus>();
            Label("BonusVictoryTitle", panel, "bonus_victory_title");
            // The bonus medal starts as the summer sprite. The three themed sprites are kept so
            // the panel can swap them.
            bonusVictory.medal = Img("BonusVictoryMedal", panel, "MedalSummer");
            bonusVictory.summerMedal = Sprite("MedalSummer");
            bonusVictory.halloweenMedal = Sprite("MedalHalloween");
            bonusVictory.christmasMedal = Sprite("MedalChristmas");
            Set(bonusVictory, "m_BackgroundFilterCanvas", Ui("BonusVictoryFilter", overlay, false).AddComponent<Canvas>());
            Btn("BonusVictoryContinueButton", panel, lm.OnContinueVictoryBonus);
            lm.levelVictoryBonus = bonusVictory;

            panel = Ui("GameOverPanel", overlay, false);
            GameOverPanel gameOver = panel.AddComponent<GameOverPanel>();
            Label("GameOverTitle", panel, "game_over_title");
            // The game-over progress bar is a Slider on a plain UI object.
            gameOver.progressSlider = Ui("GameOverProgress", panel).AddComponent<Slider>();
            gameOver.progressText = Label("GameOverProgressText", panel);
            Btn("GameOverContinueButton", panel, lm.OnContinueGameOver);
            Btn("GameOverRestartButton", panel, lm.OnRestart);
            lm.gameOverPanel = gameOver;

            panel = Ui("PausePanel", overlay, false);
            Label("PauseTitle", panel, "pause_title");
            Btn("ResumeButton", panel, lm.OnResumeGame);
            Btn("PauseRestartButton", panel, lm.OnRestart);
            // The home button reuses the game-over continue handler.
            Btn("PauseHomeButton", panel, lm.OnContinueGameOver);
            lm.pausePanel = panel;

            panel = Ui("RateUsPopup", overlay, false);
            RateUsPopup rateUs = panel.AddComponent<RateUsPopup>();
            rateUs.animator = Anim(panel);
            Label("RateUsText", panel, "rate_us_text");
            Btn("RateUsRateButton", panel, rateUs.OnRateButton);
            Btn("RateUsBackButton", panel, rateUs.OnBackButton);
            lm.rateUsPopup = rateUs;

            NotificationPanel notification = Ui("Notification", overlay).AddComponent<NotificationPanel>();
            // The clips show the counts before the new medal or trial, then the new ones.
            Animator notificationAnimator = Anim(notification.gameObject);
            // Controller adds one trigger per clip name, so the trigger "DisplayGoldProgress"
            // plays that clip. Within each 3 s clip, the events call the named methods on the
            // notification object at 1 s and 1.5 s.
            notificationAnimator.runtimeAnimatorController = Controller("Notification",
                AnimClip("DisplayGoldProgress", 3f).Event(1f, "DisplayCurrentGoldMedalAmount").Event(1.5f, "DisplayCurrentGlobalProgress"),
                AnimClip("DisplayTrialProgress", 3f).Event(1f, "DisplayCurrentTrialAmount").Event(1.5f, "DisplayCurrentGlobalProgress"));
            Set(notification, "m_Animator", notificationAnimator);
            Set(notification, "m_CurrentGoldMedalAmountText", Label("NotificationGold", notification.gameObject));
            Set(notification, "m_TotalGoldMedalAmountText", Label("NotificationGoldTotal", notification.gameObject));
            Set(notification, "m_CurrentTrialAmountText", Label("NotificationTrials", notification.gameObject));
            Set(notification, "m_TotalTrialAmountText", Label("NotificationTrialsTotal", notification.gameObject));
            Set(notification, "m_GlobalProgressText", Label("NotificationProgress", notification.gameObject));
            // The LevelManager's notification panel is a private field, filled by name.
            Set(lm, "m_NotificationPanel", notification);
        }

        /// <summary>
        /// The screen between map and level: plain (loading tip, themed golem), trial (start
        /// button) or castle (a golem walking a four-stage bar, medals popping).
        /// </summary>
        private static void BuildTransition(LevelManager lm, GameObject overlay)
        {
            GameObject screen = Ui("TransitionScreen", overlay, false);
            TransitionScreen transition = screen.AddComponent<TransitionScreen>();
            transition.gold = Sprite("MedalGold");
            transition.silver = Sprite("MedalSilver");
            transition.bronze = Sprite("MedalBronze");

            // The chained assignment stores the plain loading container on the transition screen
            // and keeps it locally for its children.
            GameObject plain = transition.loadingScreenContainer = Ui("PlainLoading", screen, false);
            RandomLocalizedText tip = Label("LoadingTip", plain).gameObject.AddComponent<RandomLocalizedText>();
            tip.keys = new List<string> { "tip_1", "tip_2", "tip_3", "tip_4" };
            Set(plain.AddComponent<ThemedSkinLoading>(), "m_SkeletonGraphic", Skeleton("LoadingGolem", plain));

            transition.loadingScreenTrials = Ui("TrialLoading", screen, false);
            Label("TrialLoadingText", transition.loadingScreenTrials, "transition_trial");

            GameObject castle = transition.loadingScreenContainerCastle = Ui("CastleLoading", screen, false);
            // The cast holds because Ui adds a RectTransform, which takes the place of the
            // Transform. The bar is 1200 by 60.
            transition.barContainer = (RectTransform)Ui("CastleBar", castle).transform;
            transition.barContainer.sizeDelta = new Vector2(1200f, 60f);
            transition.barFill = Img("CastleBarFill", castle);
            transition.barFill.type = Image.Type.Filled;
            transition.walkingGolem = Img("CastleGolem", castle).rectTransform;
            transition.particlesSystem = Particles("TransitionParticles", screen).gameObject;
            // One medal is built per slot of transition.medals. All of them share the screen's
            // single particle object.
            for (int i = 0; i < transition.medals.Length; i++)
            {
                Image medal = transition.medals[i] = Img("CastleMedal" + (i + 1), castle, "MedalBronze", false);
                // Each medal's 0.6 s pop clip calls PlayAudio at 0.1 s and PlayParticleSystem at
                // 0.2 s on the medal.
                Anim(medal.gameObject).runtimeAnimatorController = Controller("CastleMedal", AnimClip("pop", 0.6f).Event(0.1f, "PlayAudio").Event(0.2f, "PlayParticleSystem"));
                TransitionCastleMedal pop = medal.gameObject.AddComponent<TransitionCastleMedal>();
                pop.audioSource = Audio(medal.gameObject, Clip("MedalPop", 0.6f));
                pop.particlesSystem = transition.particlesSystem;
            }
            // The start button and the fade image both start hidden, and the start button has no
            // listener here.
            transition.startButton = Btn("TransitionStartButton", screen, null, false);
            transition.fadeInOut = Img("TransitionFade", screen, null, false);
            lm.transitionScreen = transition;
        }

        private static void BuildVictory(LevelManager lm, GameObject overlay)
        {
            GameObject panel = Ui("VictoryPanel", overlay, false);
            LevelVictoryPanel victory = panel.AddComponent<LevelVictoryPanel>();
            Label("VictoryTitle", panel, "victory_title");
            victory.continueButton = Btn("VictoryContinueButton", panel, lm.OnContinueVictory);
            // The comic button starts hidden and has no listener here.
            victory.continueEndBdButton = Btn("VictoryComicButton", panel, null, false);
            Btn("VictoryRestartButton", panel, lm.OnRestart);
            victory.animationSpeed = 2f;
            victory.orMedal = Sprite("MedalGold");
            victory.argentMedal = Sprite("MedalSilver");
            victory.bronzeMedal = Sprite("MedalBronze");
            // The no-medal text, medal image and target labels start hidden. The medal's time
            // label is a child of the medal image.
            victory.noMedalText = Label("VictoryNoMedal", panel, "victory_no_medal", false).gameObject;
            victory.medalImage = Img("VictoryMedal", panel, "MedalGold", false);
            victory.medal = victory.medalImage.gameObject;
            victory.medalText = Label("VictoryTime", victory.medal);
            victory.timeGold = Label("VictoryGoldTarget", panel, "victory_target_gold", false);
            victory.timeSilver = Label("VictorySilverTarget", panel, "victory_target_silver", false);
            victory.timeText = Label("VictoryTargetTime", panel);
            Label("VictoryBestLabel", panel, "level_best_time");
            victory.bestTimeText = Label("VictoryBestTime", panel);
            victory.goldMedalParticles = Img("VictoryGoldParticles", panel, null, false);
            // Audio turns playOnAwake off, so it is turned back on and the source disabled:
            // enabling the source later is what plays the gold burst.
            victory.goldBurstSound = Audio(Go("VictoryGoldSound", panel), Clip("GoldBurst", 1.5f));
            victory.goldBurstSound.playOnAwake = true;
            victory.goldBurstSound.enabled = false;

            LeaderboardDisplay board = Ui("VictoryLeaderboard", panel).AddComponent<LeaderboardDisplay>();
            board.userRank = Label("LeaderboardRank", board.gameObject);
            board.previousUserContainer = Ui("LeaderboardPrevious", board.gameObject, false);
            board.previousRank = Label("LeaderboardPreviousRank", board.previousUserContainer);
            board.previousUsername = Label("LeaderboardPreviousName", board.previousUserContainer);
            board.previousScore = Label("LeaderboardPreviousScore", board.previousUserContainer);
            // Each top-user slot, however many topUsers holds, gets a hidden container with name
            // and score labels.
            for (int i = 0; i < board.topUsers.Length; i++)
            {
                GameObject top = board.topUsers[i].userContainer = Ui("LeaderboardTop" + (i + 1), board.gameObject, false);
                board.topUsers[i].username = Label("LeaderboardTop" + (i + 1) + "Name", top);
                board.topUsers[i].score = Label("LeaderboardTop" + (i + 1) + "Score", top);
            }
            victory.leaderboard = board;
            // The scene binds the leaderboard button to the global leaderboard (SocialManager's id).
            Btn("LeaderboardButton", panel, () => board.Load("CgkI9rHonpUfEAIQXA"));

            // The victory jingle: drums and horns together, once, at the music volume.
            GameObject jingle = Go("VictoryMusic", panel);
            PlaySequentially part = jingle.AddComponent<PlaySequentially>();
            // The reference clip is also the first clip of the single part.
            part.reference = Clip("VictoryDrums", 3f);
            part.audioType = PlaySequentially.AudioType.Music;
            part.parts = new List<PlaySequentially._InternalAudioPart>
            {
                new PlaySequentially._InternalAudioPart { audioClips = new List<AudioClip> { part.reference, Clip("VictoryHorns", 3f) } }
            };
            // The music player holds just this one sequence.
            jingle.AddComponent<MusicPlayer>().parts = new List<PlaySequentially> { part };
            lm.levelVictory = victory;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Also sends the button's analytics design event (UIAnalytics, bound with its event id).
        /// </summary>
        private static Button Track(Button button, string eventId)
        {
            // The static is copied into a local so the listener keeps the analytics object present
            // when the button was built.
            UIAnalytics analytics = s_Analytics;
            button.onClick.AddListener(() => analytics.SendDesignEvent(eventId));
            return button;
        }

        private static SkeletonGraphic Skeleton(string name, GameObject parent)
        {
            // Every skeleton graphic built here uses the shared golem skeleton asset.
            SkeletonGraphic graphic = Ui(name, parent).AddComponent<SkeletonGraphic>();
            graphic.skeletonDataAsset = s_GolemSkeleton;
            return graphic;
        }
        #endregion
    }
}
