using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks.GolemRage.UnityCharacterController;
using GameAnalyticsSDK;
using MainMenu;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The level jobs (shared/JOBS.md 14, 17-21, 29, 31-35): hits, the end of a level and what
    /// follows it, pause and game over, trials, bonus levels, tutorials, hazards, enemy AI, intros
    /// and outros, themes and sounds.
    /// </summary>
    public class LevelTests : GolemTest
    {
        [Fact]
        public void Job14_Hits_DamageOncePerSwingPushBurnBubbleStatsRageAndCombo()
        {
            // Six summer bonus levels done: the roll burns. Level 4 failed once: no tutorial.
            for (int id = 201; id <= 206; id++)
            {
                DataManager.UnlockLevelData(id);
            }
            DataManager.GetLevelData(4).Attempts = 2;
            Play(4);
            DoubleTap();
            Assert.Equal(50f, Rage);

            // The soldier at x 40, punched.
            AiHealth soldier = Enemy(40f);
            Until(() => X > 36.5f, 3f);
            Press("Punch");
            Attack punch = Part<Attack>("Punch1");
            Until(() => Hp(soldier) < 30f, 0.5f);
            Assert.Equal(20f, Hp(soldier));

            // The same swing meeting the hit box again takes nothing; the next swing does.
            ReactToAttack hitBox = soldier.GetComponentInChildren<ReactToAttack>();
            hitBox.SendMessage("OnTriggerEnter", punch.Collider);
            Assert.Equal(20f, Hp(soldier));
            Press("Punch");
            Until(() => Hp(soldier) < 20f, 0.5f);
            Assert.Equal(10f, Hp(soldier));
            Wait(0.1f);
            Vector3 push = soldier.GetComponent<Rigidbody>().velocity;
            Assert.True(push.x > 3f && push.y > 0f, "pushed");
            Assert.Equal(52f, Rage);
            Assert.InRange(P.comboPointsSystem.NbPoints, 19f, 20f);
            Assert.Equal(1, DataManager.GetStatsData().Punched1);
            Assert.Equal("Ouch!", Find<BubbleItem>().GetComponentInChildren<Text>().text);

            // The two soldiers at x 95 and 99, rolled into: the burning roll sets them alight.
            soldier = Enemy(95f);
            Until(() => X > 92f, 5f);
            Swipe();
            Until(() => Hp(soldier) < 30f, 0.6f);
            Assert.Equal(15f, Hp(soldier));
            Assert.True(soldier.GetComponent<Animator>().GetBool("IsBurning"));
            Assert.True(DataManager.GetStatsData().Burned > 0);
            Wait(0.1f);
            Assert.Contains(Object.FindObjectsOfType<BubbleItem>(), b => b.GetComponentInChildren<Text>().text == "It burns!");
            NoErrors();
        }

        [Fact]
        public void Job17_FinishALevel_TimeMedalBestTimeVictoryPanel_ContinueIntoNextLevelOrMapWithBurst()
        {
            // Levels 4 and 5 failed once before, so they play without their tutorial.
            DataManager.GetLevelData(4).Attempts = 2;
            DataManager.GetLevelData(5).Attempts = 2;
            Play(4);
            Bounds course = Find<LevelProgressionManager>().GetComponent<Collider>().bounds;
            Collider body = P.GetComponent<BoxCollider>();
            Until(() => body.bounds.max.x >= course.min.x, 1f);
            float start = Time.time;
            Until(() => body.bounds.min.x > course.max.x, 30f);
            float run = Time.time - start;
            Until(() => Shown("VictoryPanel"), 3f);
            DataManager.LevelData data = DataManager.GetLevelData(4);
            Assert.InRange(data.BestTime, run - 0.05f, run + 0.05f);
            Assert.Equal(3, data.Medal);
            Assert.Equal(data.BestTime.ToString("0.00") + " s", Text("VictoryTime"));
            Assert.Equal(data.BestTime.ToString("0.00") + " s", Text("VictoryBestTime"));
            Assert.Equal("MedalGold", Find<Image>("VictoryMedal").sprite.name);

            // A first win of a level that loads the next on continue: the castle screen, level 5.
            Click("VictoryContinueButton");
            Until(() => Shown("TransitionStartButton"), 8f);
            Assert.True(Shown("CastleLoading"));
            Click("TransitionStartButton");
            Until(() => SceneManager.GetSceneByName("Level5").isLoaded && Player.Current != null, 5f);
            Assert.False(Shown("Menu"));

            // Level 6 does not: back to the map, its medal bursts, level 7 pops up.
            Restart();
            DataManager.GetLevelData(6).Attempts = 2;
            Play(6);
            Dodging(() => Shown("VictoryPanel"), 30f);
            Click("VictoryContinueButton");
            Wait(1f);
            Assert.True(Shown("Menu"));
            Assert.False(Shown("Level7Button"));
            Assert.True(Find<Animator>("Level6").GetBool("burst"));
            Wait(2.5f);
            Assert.True(Shown("Level7Button"));
            Assert.True(Find<Animator>("Level7").GetBool("pop"));
            Assert.True(Find<Animator>("Level6Medal").GetBool("start"));
            Assert.Equal(6, DataManager.GetMaxLevelReached());
            NoErrors();
        }

        [Fact]
        public void Job18_RateUs_AfterChosenLevelsOnceEach_FirstAskFullLaterFast()
        {
            Reached(13);
            Launch();
            Animator popup = LevelManager.Instance.rateUsPopup.animator;
            Win(7);
            Click("VictoryContinueButton");
            Assert.True(Shown("RateUsPopup"));
            Assert.True(popup.GetBool("full") && !popup.GetBool("fast"));
            Click("RateUsBackButton");
            Wait(1f);
            Assert.False(Shown("RateUsPopup"));
            Assert.True(Shown("Menu"));

            Win(7);
            Click("VictoryContinueButton");
            Assert.False(Shown("RateUsPopup"));
            Wait(1f);
            Assert.True(Shown("Menu"));

            Win(14);
            Click("VictoryContinueButton");
            Assert.True(Shown("RateUsPopup"));
            Assert.True(popup.GetBool("fast"));
            NoErrors();
        }

        [Fact]
        public void Job19_PauseResumeRestartAndContinueAfterGameOver()
        {
            Play(12);
            Wait(1f);
            Click("PauseButton");
            Assert.True(Shown("PausePanel"));
            float x = X;
            // The golem's animator settings, which reset the time scale every frame, leave it be.
            Wait(1f);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(x, X);
            Click("ResumeButton");
            Assert.False(Shown("PausePanel"));
            Assert.Equal(1f, Time.timeScale);
            Wait(0.5f);
            Assert.True(X > x + 5f);

            Player first = P;
            Click("PauseButton");
            Click("PauseRestartButton");
            Until(() => Player.Current != null && Player.Current != first, 5f);
            Assert.False(Shown("PausePanel"));
            Assert.Equal(1f, Time.timeScale);
            Assert.InRange(X, 0f, 2f);

            // Enemies' blows taking all its health, as UpdateHealthOnAttacked lowers it per hit.
            P.health.AddAmount(-Hp(P.health));
            Until(() => Shown("GameOverPanel"), 5f);
            Click("GameOverContinueButton");
            Wait(1f);
            Assert.True(Shown("Menu"));
            Assert.False(Shown("GameOverPanel"));
            Assert.False(SceneManager.GetSceneByName("Level12").isLoaded);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(2, DataManager.GetLevelData(12).Attempts);
            NoErrors();
        }

        [Fact]
        public void Job20_Trials_OneHitGolemDeathReloadsTheTrial_VictoryPanelAndProgressNotification()
        {
            Reached(3);
            Launch();
            StartTrial();
            Assert.Equal(1f, P.health.MaxHealth);
            // Restarted from the pause panel, it is still a trial that waits for its start button.
            Click("PauseButton");
            Click("PauseRestartButton");
            Wait(3f);
            Click("TransitionStartButton");
            Until(() => Player.Current != null, 5f);

            // A golem that neither fights nor dodges runs into the bombers: one blast ends the try.
            Player first = P;
            Until(() => Hp(first.health) <= 0f, 15f);
            Wait(1.2f);
            Assert.True(Find<Animator>("BlackFade").GetCurrentAnimatorStateInfo(0).IsName("FadeIn"));
            Until(() => Player.Current != first && Player.Current != null, 2f);
            Assert.False(Shown("GameOverPanel"));
            Wait(0.1f);
            Assert.Equal(1f, P.health.MaxHealth);
            Assert.Equal(2, DataManager.GetLevelData(101).Attempts);

            // Rolling past them, it wins; the win is reported once, with the trial counted.
            List<int> trialsDone = new List<int>();
            StatsTracker.OnTrialCompletedEvent += trialsDone.Add;
            Dodging(() => Shown("TrialVictoryPanel"), 40f);
            Assert.Equal(new[] { 1 }, trialsDone);
            Assert.Equal("21.00 s", Text("TrialVictoryTime"));
            Click("TrialVictoryContinueButton");
            Wait(1.5f);
            Assert.True(Shown("Menu"));
            Assert.False(DataManager.GetLevelData(101).FirstDone);
            Assert.Equal("0", Text("NotificationTrials"));
            Assert.Equal("/14", Text("NotificationTrialsTotal"));
            string before = Text("NotificationProgress");
            Assert.Equal(string.Format("{0:0.0}%", DataManager.GetGlobalProgressWithTrialAmount(0) * 100), before);
            // The win effects' clip switches the trial's stele; the notification's clip then
            // shows the new counts.
            Wait(1f);
            Assert.Equal("StelesComplete", Find<LevelTrialUnlock>("Trial1").steles.sprite.name);
            Wait(4f);
            Assert.Equal("1", Text("NotificationTrials"));
            // The progress counts up from where it stood, to the new one.
            Assert.True(float.Parse(Text("NotificationProgress").TrimEnd('%'), CultureInfo.InvariantCulture) >= float.Parse(before.TrimEnd('%'), CultureInfo.InvariantCulture));
            Wait(2f);
            Assert.Equal(string.Format("{0:0.0}%", DataManager.GetGlobalProgress() * 100), Text("NotificationProgress"));
            NoErrors();
        }

        [Fact]
        public void Job21_BonusLevels_PlayVictoryPanelWithTheSeasonsMedalNextBonusLevelUnlocked()
        {
            Reached(8);
            Launch();
            Assert.False(Shown("BonusSummer2"));
            Click("BonusSummer1Button");
            Click("BonusStartButton");
            Dodging(() => Shown("BonusVictoryPanel"), 40f);
            Assert.Equal("MedalSummer", Find<Image>("BonusVictoryMedal").sprite.name);
            Assert.True(DataManager.GetLevelData(201).BestTime < 30f);

            Click("BonusVictoryContinueButton");
            Wait(1f);
            Assert.True(Shown("BonusSummer2Button"));
            Assert.True(Find<Animator>("BonusSummer2Marker").GetBool("pop"));
            Wait(2f);
            Assert.True(Find<Animator>("BonusSummer1Medal").GetBool("start"));
            Assert.Equal("StelesComplete", Find<Image>("BonusSummer1Button").sprite.name);
            Assert.Equal(201, DataManager.GetMaxLevelReachedByZone(8));
            // ZoneLeaderboards looks ids above 40 up among the trials only, so a bonus level's
            // completion logs that it found no level (bonus zones have no zone leaderboard).
            Assert.All(EngineHost.Errors, e => Assert.Contains("[ZoneLeaderboards]", e));
        }

        [Fact]
        public void Job29_Tutorials_SlowTimeShowThePromptAndEndOnTheRightAction()
        {
            // A new game starts level 1: steer (skip button), roll (swipe), punch (button).
            Launch();
            Assert.False(Shown("PunchButton"));
            Prompt("JoystickInstruction", Swipe, () => Click("SkipJoystickButton"));
            Prompt("RollInstruction", null, Swipe);
            Prompt("PunchInstruction", null, () => Press("Punch"));

            // Level 2's grab (a punch is not it), 3's explosion (one tap is not it), 4's roll into
            // enemies then punch, 5's held grab, 6's timed prompt, 10's held punch after its intro.
            Tutorial(2, "GrabInstruction", () => Press("Punch"), () => Press("Grab"));
            Until(() => X > Piece("GrabGate2").transform.position.x + 1f, 5f);
            Assert.False(Shown("GrabInstruction"), "the second zone after the first grab");
            Tutorial(3, "ExplosionInstruction", () => Touch(new Vector2(1200f, 500f)), DoubleTap);
            Tutorial(4, "RollInstruction", () => Press("Punch"), Swipe);
            Prompt("PunchInstruction", null, () => Press("Punch"));
            Tutorial(5, "HoldGrabInstruction", () => Press("Grab"), () => Press("Grab", 0.6f));
            Tutorial(6, "TimedTutorialPrompt", null, () => Click("SkipTutorialButton"));
            Restart();
            Play(10);
            Until(() => Shown("TapToStartButton"), 3f);
            Click("TapToStartButton");
            Prompt("HoldPunchInstruction", () => Press("Punch"), () => Press("Punch", 0.6f));
            NoErrors();
        }

        [Fact]
        public void Job31_Hazards_ReinforcementsOnTimerFireRainBossProjectilesBallisticShotsPools()
        {
            // Level 12: zone 1's soldiers come before the golem reaches its gate, zone 2's gate is
            // reached in time. Nothing comes before the level starts.
            Play(12);
            GameObject first = Piece("ReinforcementGroup1"), second = Piece("ReinforcementGroup2");
            Assert.False(first.activeSelf || second.activeSelf);
            Wait(1f);
            Assert.True(Hud<Slider>("ReinforcementsBar").value > 0f && Shown("ReinforcementsHandle"));
            Until(() => first.activeSelf, 5f);
            Assert.True(X < Piece("ReinforcementGate1").transform.position.x);
            Until(() => X > Piece("ReinforcementGate2").transform.position.x + 1f, 5f);
            Wait(5f);
            Assert.False(second.activeSelf);
            Assert.False(Shown("ReinforcementsBar"));

            // Level 7: two waves of four fireballs fall on their spots, pooled fireballs reused;
            // those on the golem's lane fall on it.
            Restart();
            Play(7);
            HashSet<GameObject> fireballs = new HashSet<GameObject>();
            HashSet<Vector2> spots = new HashSet<Vector2>();
            for (float t = 0f; t < 8f; t += EngineHost.FrameTime)
            {
                foreach (Attack fireball in Object.FindObjectsOfType<Attack>().Where(a => a.name == "FallingFireball(Clone)"))
                {
                    fireballs.Add(fireball.gameObject);
                    spots.Add(new Vector2(fireball.transform.position.x, fireball.transform.position.z));
                }
                EngineHost.Frame();
            }
            Assert.Equal(8, spots.Count);
            Assert.InRange(fireballs.Count, 2, 7);
            Assert.Equal(4, fireballs.Sum(f => f.GetComponent<Attack>().HitCount));
            Assert.True(Hp(P.health) < 70f);
            Assert.DoesNotContain(fireballs, f => f.activeSelf);

            // The rain turned off (left behind by the camera) while its last fireballs fall puts
            // them back in their pool.
            Restart();
            Play(7);
            FireRain rain = P.transform.parent.GetComponentsInChildren<FireRain>(true).Single();
            Until(() => !rain.IsPlaying && Object.FindObjectsOfType<Attack>().Any(a => a.name == "FallingFireball(Clone)"), 10f);
            rain.gameObject.SetActive(false);
            Assert.DoesNotContain(Object.FindObjectsOfType<Attack>(), a => a.name == "FallingFireball(Clone)");

            // Level 14: one wave of six boss projectiles with gaps; the one on the golem's lane hurts.
            // The wall is spread across the trigger, here placed 2 units up the course.
            Restart();
            Play(14);
            Piece("BossProjectilesTrigger").transform.position += new Vector3(0f, 0f, 2f);
            Until(() => Object.FindObjectsOfType<BossProjectile>().Length > 0, 3f);
            float[] lanes = Object.FindObjectsOfType<BossProjectile>().Select(b => b.transform.position.z).OrderBy(z => z).ToArray();
            Assert.Equal(new[] { -4f, 0f, 2f, 4f, 8f, 10f }, lanes);
            Until(() => Hp(P.health) < 100f, 3f);
            Assert.Equal(85f, Hp(P.health));

            // Nothing in src calls Ballistics.Init; called as its caller would, a catapult beside
            // the course throws its stone onto the golem's spot.
            Until(() => X > 20f, 3f);
            GameObject go = new GameObject("Catapult");
            go.SetActive(false);
            go.transform.position = P.transform.position + new Vector3(16f, 0f, 8f);
            Ballistics catapult = go.AddComponent<Ballistics>();
            catapult.gunObj = new GameObject("Gun").transform;
            catapult.gunObj.position = go.transform.position + new Vector3(0f, 1.5f, 0f);
            catapult.trajectoryHeight = 20f;
            catapult.deltaImpact = new Vector2(1f, 1f);
            go.SetActive(true);
            GameObject stone = new GameObject("CatapultStone");
            Vector3 spot = P.transform.position;
            catapult.Init(stone, P.transform, 2f);
            Wait(1f);
            Assert.True(stone.transform.position.y > 3f);
            Wait(1.5f);
            Assert.InRange(stone.transform.position.x, spot.x - 1.1f, spot.x + 1.1f);
            Assert.InRange(stone.transform.position.z, spot.z - 1.1f, spot.z + 1.1f);
            Assert.InRange(stone.transform.position.y, spot.y - 1f, spot.y + 1f);
            NoErrors();
        }

        [Fact]
        public void Job32_EnemyAi_TargetsDetectedAndRelayed_TreeChasesInZigZags_FuseExplosion()
        {
            // Trial 1 holds soldiers, bombers and a scout with its short-sighted soldiers.
            Reached(3);
            Launch();
            StartTrial();
            AiHealth soldier = Enemy(22f);
            TargetDetector sight = soldier.GetComponentInChildren<TargetDetector>();
            NavMeshAgent agent = soldier.GetComponent<NavMeshAgent>();
            // The soldier behind it zig-zags at random (no target of its own), one step a run.
            AiHealth second = Enemy(26f);
            ZigZagMove random = (ZigZagMove)second.GetComponent<BehaviorTree>().tasks[2];
            random.moveMode = ZigZagMove.EMoveMode.Random;
            random.target = new SharedGameObject();
            random.nbSteps = 1f;
            Vector3 start = second.transform.position;
            Until(() => sight.CurrentTarget != null, 3f);
            Assert.Same(P.gameObject, ((SharedGameObject)soldier.GetComponent<BehaviorTree>().GetVariable("currentTarget")).Value);
            Assert.True(Vector3.Distance(P.transform.position, soldier.transform.position) < 9f);
            float up = 0f, down = 0f;
            for (float t = 0f; t < 1.5f; t += EngineHost.FrameTime)
            {
                EngineHost.Frame();
                up = Mathf.Max(up, agent.velocity.z);
                down = Mathf.Min(down, agent.velocity.z);
                Assert.True(agent.velocity.x <= 0f, "towards the golem");
            }
            Assert.True(up > 1f && down < -1f, "zig-zags");
            Assert.True(Vector3.Distance(start, second.transform.position) > 0.5f, "random steps");

            // The golem rolling into a bomber's fuse ends its countdown: the bomber blows up
            // around it and is gone, the roll keeps the golem unhurt.
            Player golem = P;
            TriggerAIExplosion[] fuses = Object.FindObjectsOfType<TriggerAIExplosion>();
            Dodging(() => fuses.Any(f => !f.meshRenderer.enabled), 12f);
            BehaviorTree bomber = fuses.First(f => !f.meshRenderer.enabled).AI;
            Assert.Equal(0f, ((SharedFloat)bomber.GetVariable("countdownBeforeDestroy")).Value);
            Assert.True(((SharedBool)bomber.GetVariable("countdownStarted")).Value);
            Wait(0.05f);
            Assert.Contains(bomber.GetComponentsInChildren<Attack>(), a => a.name == "Explosion");
            Wait(0.3f);
            Assert.False(bomber.gameObject.activeSelf);
            Assert.Same(golem, P);
            Assert.Equal(1f, Hp(P.health));

            // The scout's sighting reaches the two short-sighted soldiers behind it 0.3 s later.
            TargetDetector scout = Object.FindObjectsOfType<BroadcastDetectionEmitter>().Single().targetDetector;
            TargetDetector[] told = Object.FindObjectsOfType<BroadcastDetectionListener>().Select(l => l.targetDetector).ToArray();
            Until(() => scout.CurrentTarget != null, 5f);
            float seen = Time.time;
            Until(() => told.Any(d => d.CurrentTarget != null), 1f);
            Assert.InRange(Time.time - seen, 0.29f, 0.35f);
            Assert.All(told, d => Assert.Same(P.gameObject, d.CurrentTarget));
            NoErrors();
        }

        [Fact]
        public void Job33_IntrosAndOutros_NewAttackTapToStartComicCameraFollowAndActivationZone()
        {
            // Level 10 failed once: its intro, no tutorial.
            DataManager.GetLevelData(10).Attempts = 2;
            Play(10);
            Assert.Equal(0f, Time.timeScale);
            Assert.False(Shown("PauseButton") || Shown("PunchButton"));
            Wait(2.5f);
            Assert.Same(P.transform, Find<Transform>("NewAttack").parent);
            // The new attack's clip ends with the event that ends the intro.
            Wait(0.5f);
            Assert.False(Shown("NewAttack"));
            Assert.True(Shown("PunchButton"));
            Wait(0.5f);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0.12f, X, 2);
            Click("TapToStartButton");
            Assert.False(Host.Program.Click("TapToStartButton"));
            Wait(0.6f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0f, Find<Image>("TapToStart").color.a);
            Assert.True(Shown("PauseButton"));
            Assert.True(Find<AudioSource>("GoSound").isPlaying);

            // The camera follows the golem, and stays where the level ends.
            Transform camera = Find<Camera>("LevelCamera").transform;
            Wait(1f);
            Vector3 offset = camera.position - P.transform.position;
            Assert.Equal(4f, offset.x, 2);
            Assert.Equal(-15f, offset.z, 2);
            Until(() => Shown("VictoryPanel"), 30f);
            Vector3 end = camera.position;
            Wait(0.5f);
            Assert.Equal(end, camera.position);

            // The comic instead of continue: its pages, then the map.
            Assert.False(Shown("VictoryContinueButton"));
            Click("VictoryComicButton");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Shown("Golem"));
            for (int page = 1; page <= 3; page++)
            {
                Assert.True(Shown("ComicPage" + page));
                Click("ComicNextButton");
            }
            Wait(3f);
            Assert.False(Shown("ComicScreen"));
            Assert.True(Shown("Menu") && Shown("Level11Button"));

            // Level 7's fire rain is on only while the camera's activation zone holds it.
            Restart();
            Play(7);
            Transform rain = P.transform.parent.GetComponentsInChildren<FireRain>(true).Single().transform;
            Until(() => X > 40f, 4f);
            Assert.False(rain.gameObject.activeSelf);
            Until(() => rain.gameObject.activeSelf, 2f);
            Assert.InRange(rain.position.x - X, 20f, 36f);
            Until(() => !rain.gameObject.activeSelf, 5f);
            Assert.InRange(X - rain.position.x, 20f, 36f);
            NoErrors();
        }

        [Fact]
        public void Job34_Themes_FlamesSpritesAndSkinFollowTheLevelsTheme()
        {
            Reached(17);
            Launch();
            Click("BonusHalloween1Button");
            Click("BonusStartButton");
            Until(() => Player.Current != null, 5f);
            Color green = new Color(0.45f, 1f, 0.2f, 1f);
            Assert.Equal("halloween", P.GetComponentInChildren<Spine.Unity.SkeletonAnimator>().skeleton.Skin.Name);
            SpriteRenderer flame = Part<SpriteRenderer>("Flame");
            Assert.Equal(green, flame.color);
            Assert.Equal("Particles/Additive", flame.sharedMaterial.shader.name);
            Assert.Equal(green, Part<ParticleSystem>("RageFX").main.startColor.color);
            Assert.Equal(green, Hud<Image>("RageFlame1").color);
            Assert.Equal("backdrop_halloween", Find<SpriteRenderer>("Backdrop").sprite.name);
            NoErrors();
        }

        [Fact]
        public void Job35_Sounds_OnePlayPerSoundIdPerFrameLockedForItsLength()
        {
            Reached(1);
            Launch();
            AudioController sounds = AudioController.instance;
            AudioClip hit = new AudioClip { name = "Hit", length = 0.5f };
            AudioClip horn = new AudioClip { name = "Horn", length = 0.5f };
            // Requests as callers would make them (nothing in src calls it yet): three of one id
            // in a frame, the lowest priority value's volume wins; another id plays beside it.
            sounds.PlaySound("hit", hit, 0.4f, -1f, 2f);
            sounds.PlaySound("hit", hit, 0.9f, -1f, 1f);
            sounds.PlaySound("hit", hit, 0.2f, -1f, 3f);
            sounds.PlaySound("horn", horn, 1f, 2f);
            EngineHost.Frame();
            Assert.Equal(new[] { 0.9f, 1f }, OneShots().Select(s => s.volume).OrderBy(v => v));

            // Locked for the clip's length, or the lock asked for.
            Wait(0.3f);
            sounds.PlaySound("hit", hit);
            sounds.PlaySound("horn", horn);
            EngineHost.Frame();
            Assert.Equal(2, OneShots().Length);
            Wait(0.4f);
            sounds.PlaySound("hit", hit);
            sounds.PlaySound("horn", horn);
            EngineHost.Frame();
            Assert.Equal("Hit", OneShots().Single().clip.name);
            NoErrors();
        }

        #region Rules
        [Fact]
        public void Medals_StrictlyUnderEachTime_BestTimeOnlyImproves_BetterMedalFlagged()
        {
            Play(12);
            Level level = LevelProgressionManager.Instance.Level;
            DataManager.LevelData data = LevelProgressionManager.Instance.LevelData;
            LevelVictoryPanel panel = LevelManager.Instance.levelVictory;
            Wait(1f);
            // Exactly on the gold time: silver.
            float best = End(level, 0f, 1f, 2f);
            Assert.Equal(2, data.Medal);
            Assert.Equal(best, data.BestTime);
            Assert.True(panel.betterMedal);
            Assert.Equal("MedalSilver", Find<Image>("VictoryMedal").sprite.name);

            // Slower but under gold: gold, the best time stays.
            End(level, 1f, 2f, 3f);
            Assert.Equal(3, data.Medal);
            Assert.Equal(best, data.BestTime);
            Assert.True(panel.betterMedal);

            // Exactly on silver: bronze; exactly on bronze: none. Neither is a better medal.
            End(level, -1f, 0f, 1f);
            Assert.Equal("MedalBronze", Find<Image>("VictoryMedal").sprite.name);
            Assert.Equal("Complete:Classic:Level 12=1", GameAnalytics.SentEvents.Last(e => e.StartsWith("Complete")));
            Assert.False(panel.betterMedal);
            End(level, -2f, -1f, 0f);
            Assert.True(Shown("VictoryNoMedal"));
            Assert.Equal("Complete:Classic:Level 12=0", GameAnalytics.SentEvents.Last(e => e.StartsWith("Complete")));
            Assert.Equal(3, data.Medal);
            Assert.Equal(best.ToString("0.00") + " s", Text("VictoryBestTime"));
        }

        [Fact]
        public void RunEnd_OnlyDeathOrFinishCounts_WhicheverComesFirst()
        {
            Play(12);
            Wait(1f);
            P.health.AddAmount(-Hp(P.health));
            // The end trigger reached after the death.
            LevelProgressionManager.Instance.EndLevel();
            Wait(3f);
            Assert.True(Shown("GameOverPanel"));
            Assert.False(Shown("VictoryPanel"));
            Assert.Equal(0, DataManager.GetLevelData(12).Medal);
            Assert.Equal(1, DataManager.GetStatsData().DeathCount);

            Click("GameOverRestartButton");
            Until(() => Shown("VictoryPanel"), 30f);
            // Health running out after the finish.
            P.health.AddAmount(-Hp(P.health));
            Wait(3f);
            Assert.False(Shown("GameOverPanel"));
            Assert.Equal(1, DataManager.GetStatsData().DeathCount);
            Assert.Equal(0, DataManager.GetLevelData(12).Attempts);
        }

        [Fact]
        public void KnightHits_GrabsFilteredOut_BurningRollHurtsWithoutBurning()
        {
            Play(8);
            AiHealth knight = Object.FindObjectsOfType<AiHealth>().Single(h => h.name == "Knight");
            Until(() => X > knight.transform.position.x - 4.5f, 6f);
            Press("Grab");
            Attack grab = Part<Attack>("Grab");
            Until(() => grab.Collider.enabled, 0.5f);
            Until(() => !grab.Collider.enabled, 1f);
            Assert.Equal(80f, Hp(knight));

            // Six summer bonus levels done: the roll burns.
            Restart();
            for (int id = 201; id <= 206; id++)
            {
                DataManager.UnlockLevelData(id);
            }
            Play(8);
            knight = Object.FindObjectsOfType<AiHealth>().Single(h => h.name == "Knight");
            Until(() => X > knight.transform.position.x - 4f, 6f);
            Swipe();
            Until(() => Hp(knight) < 80f, 0.6f);
            Assert.Equal(65f, Hp(knight));
            Assert.False(knight.GetComponent<Animator>().GetBool("IsBurning"));
            Assert.Equal(0, DataManager.GetStatsData().Burned);
            Wait(0.1f);
            Assert.Equal("My armour does not burn!", Find<BubbleItem>().GetComponentInChildren<Text>().text);
        }

        [Fact]
        public void RateUs_RatingStopsEveryLaterAsk()
        {
            Reached(13);
            Launch();
            Win(7);
            Click("VictoryContinueButton");
            Click("RateUsRateButton");
            Assert.False(Shown("RateUsPopup"));
            Assert.Contains(EngineHost.OpenedUrls, u => u.StartsWith("market://"));
            Wait(1f);
            Assert.True(Shown("Menu"));
            Win(14);
            Click("VictoryContinueButton");
            Assert.False(Shown("RateUsPopup"));
            Wait(1f);
            Assert.True(Shown("Menu"));
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Ends the run now, as the end trigger does, with the level's medal times set that far
        /// from the time it measures; returns that time.
        /// </summary>
        private static float End(Level level, float gold, float silver, float bronze)
        {
            LevelProgressionManager end = LevelProgressionManager.Instance;
            float time = Time.time - end.StartTime;
            level.timeThreeStar = time + gold;
            level.timeTwoStar = time + silver;
            level.timeOneStar = time + bronze;
            end.EndLevelTriggered = false;
            end.EndLevel();
            Wait(1.1f);
            return time;
        }

        /// <summary>
        /// A player who has every level up to that one in gold.
        /// </summary>
        private static void Reached(int maxLevel)
        {
            PlayerPrefs.SetInt("maxLevelReached", maxLevel);
            for (int i = 1; i <= maxLevel; i++)
            {
                DataManager.UnlockLevelData(i);
            }
        }

        /// <summary>
        /// Starts a main level from the map and runs it to the victory panel.
        /// </summary>
        private static void Win(int level)
        {
            Click("Level" + level + "Button");
            Click("LevelStartButton");
            Until(() => Shown("VictoryPanel"), 40f);
        }

        private static void StartTrial()
        {
            Click("Trial1Button");
            Wait(3f);
            Click("TransitionStartButton");
            Until(() => Player.Current != null, 5f);
            Wait(0.1f);
        }

        private void Tutorial(int level, string prompt, System.Action wrong, System.Action right)
        {
            Restart();
            Play(level);
            Prompt(prompt, wrong, right);
        }

        /// <summary>
        /// The prompt shows with time slowed down, stays after the wrong action, and ends with
        /// time back to normal on the right one.
        /// </summary>
        private static void Prompt(string prompt, System.Action wrong, System.Action right)
        {
            Until(() => Shown(prompt), 15f);
            Assert.Equal(0.025f, Time.timeScale, 3);
            if (wrong != null)
            {
                wrong();
            }
            Wait(0.5f);
            Assert.True(Shown(prompt), prompt);
            right();
            Wait(0.1f);
            Assert.False(Shown(prompt), prompt);
            // Time is back to normal, or to an aim's slow motion (the held grab's).
            Assert.InRange(Time.timeScale, 0.3f, 1f);
        }

        /// <summary>
        /// A part of the level, shown or not.
        /// </summary>
        private static GameObject Piece(string name)
        {
            return P.transform.parent.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
        }

        /// <summary>
        /// The enemy standing at that x at the start.
        /// </summary>
        private static AiHealth Enemy(float x)
        {
            return Object.FindObjectsOfType<AiHealth>().OrderBy(h => Mathf.Abs(h.transform.position.x - x)).First();
        }

        private static AudioSource[] OneShots()
        {
            return Object.FindObjectsOfType<AudioSource>().Where(s => s.name == "One shot audio").ToArray();
        }
        #endregion
    }
}
