using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What the golem tests share: a level started from the map, the golem, its HUD buttons and
    /// touches on the screen (1920 x 1080).
    /// </summary>
    public abstract class GolemTest : GameTest
    {
        #region Level
        /// <summary>
        /// Starts a level from the map, as a player who has every level before it in gold: the
        /// attacks that level unlocks are on, no tutorial runs.
        /// </summary>
        protected void Play(int level)
        {
            PlayerPrefs.SetInt("maxLevelReached", level - 1);
            for (int i = 1; i < level; i++)
            {
                DataManager.UnlockLevelData(i);
            }
            Launch();
            Click("Level" + level + "Button");
            Click("LevelStartButton");
            Until(() => Player.Current != null, 5f);
        }

        protected static Player P
        {
            get { return Player.Current; }
        }

        protected static float X
        {
            get { return P.transform.position.x; }
        }

        protected static float Rage
        {
            get { return P.rageHolder.RageAmount; }
        }

        protected static bool In(string state)
        {
            return P.m_Animator.GetCurrentAnimatorStateInfo(0).IsName(state);
        }

        /// <summary>
        /// An attack or part of the golem by its object name (Body/Punch1, Body/Grab ...).
        /// </summary>
        protected static T Part<T>(string name) where T : Component
        {
            return P.GetComponentsInChildren<T>(true).First(c => c.name == name);
        }

        protected static T Hud<T>(string name) where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<Canvas>().First(c => c.name == "HUD").GetComponentsInChildren<T>(true).First(c => c.name == name);
        }

        /// <summary>
        /// The enemies the golem's target zone holds (what the grab and the fireball pick from).
        /// </summary>
        protected static Transform[] Targets
        {
            get { return Part<StoreTargetsInTrigger>("Targets").TargetsList.ToArray(); }
        }

        /// <summary>
        /// How many enemies stand within that distance ahead, near the golem's lane.
        /// </summary>
        protected static int Ahead(float distance)
        {
            Vector3 golem = P.transform.position;
            return UnityEngine.Object.FindObjectsOfType<AiHealth>().Count(e => e.transform.position.x > golem.x
                && e.transform.position.x - golem.x < distance && Mathf.Abs(e.transform.position.z - golem.z) < 3f);
        }

        protected static void Until(Func<bool> condition, float seconds)
        {
            for (float t = 0f; t < seconds && !condition(); t += EngineHost.FrameTime)
            {
                EngineHost.Frame();
            }
            Assert.True(condition(), "timed out");
        }

        /// <summary>
        /// Plays on until the condition holds, rolling past each bomber that comes near, as a
        /// player dodges them.
        /// </summary>
        protected static void Dodging(Func<bool> condition, float seconds)
        {
            for (float t = 0f; t < seconds && !condition(); t += EngineHost.FrameTime)
            {
                if (P != null && !In("Roll") && UnityEngine.Object.FindObjectsOfType<TriggerAIExplosion>().Any(b =>
                    b.transform.position.x - X > 2f && b.transform.position.x - X < 5f && Mathf.Abs(b.transform.position.z - P.transform.position.z) < 2f))
                {
                    Swipe();
                }
                EngineHost.Frame();
            }
            Assert.True(condition(), "timed out");
        }
        #endregion

        #region Input
        /// <summary>
        /// Presses a HUD button (PunchButton, GrabButton) and lets it go after holding it.
        /// </summary>
        protected static void Press(string button, float hold = 0f)
        {
            ButtonHandler handler = Hud<ButtonHandler>(button + "Button");
            handler.SetDownState();
            EngineHost.Frame();
            Wait(hold);
            handler.SetUpState();
            EngineHost.Frame();
        }

        protected static void Touch(params Vector2[] path)
        {
            Trace(path, true);
        }

        /// <summary>
        /// The same touch, which the system cancels instead of the finger lifting.
        /// </summary>
        protected static void Cancelled(params Vector2[] path)
        {
            Trace(path, false);
        }

        private static void Trace(Vector2[] path, bool lifted)
        {
            EngineHost.TouchBegin(path[0]);
            EngineHost.Frame();
            for (int i = 1; i < path.Length; i++)
            {
                EngineHost.TouchMove(path[i]);
                EngineHost.Frame();
            }
            if (lifted)
            {
                EngineHost.TouchEnd();
            }
            else
            {
                EngineHost.TouchCancel();
            }
            EngineHost.Frame();
        }

        /// <summary>
        /// A slow vertical drag in 100 px steps.
        /// </summary>
        protected static void Drag(float fromY, float toY)
        {
            int steps = (int)Mathf.Abs(toY - fromY) / 100;
            Vector2[] path = new Vector2[steps + 1];
            for (int i = 0; i <= steps; i++)
            {
                path[i] = new Vector2(960f, fromY + Mathf.Sign(toY - fromY) * 100f * i);
            }
            Touch(path);
        }

        protected static void Swipe()
        {
            Touch(new Vector2(1200f, 500f), new Vector2(1500f, 500f));
        }

        protected static void DoubleTap()
        {
            Touch(new Vector2(1200f, 500f));
            Touch(new Vector2(1200f, 500f));
            EngineHost.Frame();
        }
        #endregion
    }

    public class GolemTests : GolemTest
    {
        [Fact]
        public void Job08_RunAndSteer_RunsForwardSteersByDragSprintsAndGetsComboSpeed()
        {
            Play(12);
            Rigidbody body = P.GetComponent<Rigidbody>();
            Wait(0.5f);
            float run = body.velocity.x;
            Assert.True(run > 10f, "runs forward");

            Drag(200f, 900f);
            Wait(1f);
            float z = P.transform.position.z;
            Assert.True(z > 1f, "a drag up steers up");
            Drag(900f, 200f);
            Wait(1f);
            Assert.True(P.transform.position.z < z - 1f, "a drag down steers down");
            Assert.True(body.velocity.x > run * 1.1f, "sprints after the delay");
            Assert.True(Part<Transform>("SprintFX").gameObject.activeSelf);

            // Explodes amid the formation: each hit gives combo points, which add speed.
            float sprint = body.velocity.x;
            Until(() => Ahead(4f) >= 3, 3f);
            DoubleTap();
            Wait(0.2f);
            Assert.True(P.comboPointsSystem.ComboPerc > 0.5f);
            Assert.True(body.velocity.x > sprint * 1.05f, "combo speed bonus");

            // After a touch the system cancels, a drag starts from its own touch: one upward move
            // after steering down only turns around, as ever.
            Cancelled(new Vector2(960f, 900f));
            z = P.transform.position.z;
            Touch(new Vector2(960f, 200f), new Vector2(960f, 300f));
            Wait(1f);
            Assert.True(P.transform.position.z > z - 0.1f, "a drag up does not steer down");
            // A turn within a drag only turns around, down as up: the time left goes.
            z = P.transform.position.z;
            Touch(new Vector2(960f, 300f), new Vector2(960f, 400f), new Vector2(960f, 500f), new Vector2(960f, 600f),
                new Vector2(960f, 700f), new Vector2(960f, 800f), new Vector2(960f, 700f));
            Wait(1f);
            Assert.True(P.transform.position.z > z, "a turn down within a drag does not steer down");
            NoErrors();
        }

        [Fact]
        public void Job09_Roll_SwipeRollsWithReloadBarCooldownBurningRollAndSound()
        {
            // Six summer bonus levels done: the burning roll trinket is on.
            for (int id = 201; id <= 206; id++)
            {
                DataManager.UnlockLevelData(id);
            }
            Play(12);
            Image reload = Hud<Image>("RollReload");
            Assert.False(reload.gameObject.activeSelf);

            Swipe();
            Assert.True(In("Roll"));
            Assert.True(Part<AudioSource>("RollSound").isPlaying);
            Assert.True(Part<AudioSource>("BurningRollSound").isPlaying);
            Assert.Contains(P.GetComponentsInChildren<Transform>(), t => t.name == "BurningRollFX(Clone)" && t.gameObject.activeInHierarchy);
            Assert.True(P.attackControl.RollAttack.HasStatusEffect(StatusEffect.Burn));
            Assert.True(reload.gameObject.activeSelf && reload.fillAmount < 0.1f);

            Wait(0.5f);
            Swipe();
            Assert.True(reload.fillAmount > 0.5f, "no roll during the cooldown");
            Wait(0.5f);
            Assert.Equal(1f, reload.fillAmount);
            Swipe();
            Assert.True(reload.fillAmount < 0.1f, "rolls again once reloaded");
            NoErrors();
        }

        [Fact]
        public void Job10_Punch_ButtonChainsPunchesHoldPunchesPaysRageAndRefusesWhenShort()
        {
            Play(12);
            Press("Punch");
            Assert.True(In("1st punch"));
            Press("Punch");
            Assert.True(In("2nd punch"));
            Press("Punch");
            Assert.True(In("3rd uppercut"));
            Assert.Equal(88f, Rage);
            // The punch after the one queued during punch 2 waits 0.5 s; then the chain starts again.
            Press("Punch");
            Assert.True(In("3rd uppercut"));
            Wait(0.45f);
            Press("Punch");
            Assert.True(In("1st punch"));

            Press("Punch", 0.6f);
            Assert.True(In("Big Punch"));
            Assert.Equal(59f, Rage);
            Press("Punch");
            Assert.True(In("1st punch"), "and after the hold punch");
            Wait(1f);
            Press("Punch", 0.6f);
            Assert.Equal(30f, Rage);

            int refused = 0;
            P.attackControl.onNotEnoughRage += () => refused++;
            Wait(1f);
            Press("Punch", 0.6f);
            Wait(1f);
            Press("Punch", 0.6f);
            Assert.Equal(5f, Rage);
            Assert.True(refused > 0 && In("Run"));
            NoErrors();
        }

        [Fact]
        public void Job11_GrabAndThrow_GrabsNearestThrowsAtAimedTargetCancelsEmptyGrab()
        {
            Play(12);
            Wait(0.3f);
            Press("Grab");
            Assert.True(In("Small Grab"));
            Assert.Equal(90f, Rage);
            Wait(0.45f);
            Assert.True(In("Run"), "a grab that caught nothing is cancelled");

            // The grab is held from x 30, before the first soldiers (x 50, 52) come in reach; the
            // held grab takes the one nearer its grip.
            Until(() => X > 30f, 3f);
            Hud<ButtonHandler>("GrabButton").SetDownState();
            Wait(0.6f);
            Assert.True(In("Hold Grab"));
            Transform grip = Part<Transform>("IdealTarget");
            Transform[] soldiers = null;
            Until(() => (soldiers = Targets.OrderBy(t => Vector3.Distance(t.position, grip.position)).ToArray()).Length == 2
                && Part<MagnetBehavior>("Magnet").AttractedTransform != null, 2f);
            Assert.Same(soldiers[0], Part<MagnetBehavior>("Magnet").AttractedTransform);
            Wait(0.1f);
            Assert.True(Part<Transform>("GrabAimLine").gameObject.activeSelf);

            Hud<ButtonHandler>("GrabButton").SetUpState();
            Wait(0.3f);
            Assert.Null(Part<MagnetBehavior>("Magnet").AttractedTransform);
            Vector3 flight = soldiers[0].GetComponent<Rigidbody>().velocity;
            Vector3 aim = soldiers[1].position - soldiers[0].position;
            Assert.True(Vector3.Angle(new Vector3(flight.x, 0f, flight.z), new Vector3(aim.x, 0f, aim.z)) < 15f, "thrown at the target");
            Assert.True(soldiers[0].GetComponent<Grabbable>().projectedAttack.gameObject.activeSelf);
            Until(() => Hp(soldiers[1].GetComponent<AiHealth>()) < 30f, 2f);

            // A tap grab in the formation: the thrown soldier's attack never hits the golem.
            Until(() => Ahead(3f) >= 1, 3f);
            float combo = P.comboPointsSystem.ComboPerc;
            Press("Grab");
            Wait(0.6f);
            Assert.Equal(100f, Hp(P.health));
            Assert.True(P.comboPointsSystem.ComboPerc > combo);
            NoErrors();
        }

        [Fact]
        public void Job12_Explosion_DoubleTapQueuesExplosionWithCooldown()
        {
            Play(12);
            Wait(0.3f);
            DoubleTap();
            Assert.True(In("Explosion"));
            Assert.Equal(50f, Rage);
            Wait(1f);
            DoubleTap();
            Assert.Equal(50f, Rage);
            Wait(2f);
            DoubleTap();
            Assert.Equal(0f, Rage);
            NoErrors();
        }

        [Fact]
        public void Job13_Fireball_ChargesAimsAndShootsAtTheTarget()
        {
            // The Explosion button held (unlocked at level 20) past the bombers, so that the hold
            // starts with the formation (x 235) about 13 units ahead: its clip holds the golem
            // still while it charges and aims.
            Play(22);
            Dodging(() => X > 212f, 14f);
            Action hold = () =>
            {
                Host.Program.Execute("press Explosion");
                Wait(0.8f);
                Host.Program.Execute("release Explosion");
            };
            hold();
            Assert.True(In("Fireball"));
            Transform shot = Part<Transform>("ChargePoint").Cast<Transform>().Single();
            Assert.Equal("Fireball(Clone)", shot.name);
            Assert.True(Part<Transform>("FireballAimLine").gameObject.activeSelf);
            float x = X;
            float health = Hp(P.health);

            Wait(1.95f);
            Assert.Null(shot.parent);
            Assert.Equal(x, X);
            Vector3 destination = Find<Transform>("FireballDestination").position;
            // The aimed soldier, or the one before it on the shot's way, takes the fireball.
            AiHealth[] aimed = UnityEngine.Object.FindObjectsOfType<AiHealth>().Where(t => Vector3.Distance(t.transform.position, destination) < 3f).ToArray();
            Assert.Contains(aimed, t => Vector3.Distance(t.transform.position, destination) < 0.1f);
            Until(() => aimed.Any(t => !t.gameObject.activeSelf || Hp(t) < 30f), 2f);
            Assert.True(Hp(P.health) >= health, "the golem's own fireball never hits it");

            // A second hold within the cooldown is refused, rage or not.
            P.rageHolder.AddRage(100f);
            hold();
            Assert.False(In("Fireball"));
            Assert.Equal(100f, Rage);
            NoErrors();
        }

        [Fact]
        public void Job15_RageAndComboHud_SpheresFlamesSoundBarAndParticlesFollowValues()
        {
            Play(12);
            Press("Punch");
            Assert.Equal(96f, Rage);
            for (int i = 1; i <= 4; i++)
            {
                Assert.Equal(i < 4 ? 1f : 0.84f, Hud<Image>("RageSphere" + i).rectTransform.localScale.x, 2);
                Assert.Equal(i < 4, Hud<Image>("RageFlame" + i).enabled);
            }
            AudioSource fullRage = Part<AudioSource>("FullRageSound");
            Assert.False(fullRage.isPlaying);

            // Rolls through the first two soldiers: their hits fill the rage again.
            Until(() => Ahead(6f) >= 2, 4f);
            Swipe();
            Wait(0.6f);
            Assert.Equal(100f, Rage);
            Assert.True(fullRage.isPlaying);
            Assert.True(Part<ParticleSystem>("RageFX").isPlaying);
            Assert.True(Hud<Image>("RageFlame4").enabled);

            // Explodes amid the formation: 50 rage paid, the combo bar fills.
            Until(() => Ahead(4f) >= 3, 2f);
            DoubleTap();
            Wait(0.3f);
            Assert.InRange(Rage, 51f, 99f);
            Assert.Equal(Rage % 25f / 25f, Hud<Image>("RageSphere" + (int)(Rage / 25f + 1f)).rectTransform.localScale.x, 2);
            Assert.False(Hud<Image>("RageFlame4").enabled);
            float combo = P.comboPointsSystem.ComboPerc;
            Assert.True(combo >= 0.5f);
            Assert.Equal(combo, Hud<Slider>("ComboBar").value, 3);
            Assert.Equal(combo, Hud<Animator>("ComboBar").GetFloat("comboPerc"), 3);
            for (int i = 1; i <= 3; i++)
            {
                bool highest = combo >= 0.25f * i && (i == 3 || combo < 0.25f * (i + 1));
                Assert.Equal(highest, Part<ParticleSystem>("ComboFX" + i).gameObject.activeSelf);
            }
            NoErrors();
        }

        [Fact]
        public void Job16_GolemHealth_HitsRegenerationBonusPickupDeathAndGameOverProgress()
        {
            // Level 8: a boss projectile (15), then the knight (x 74) hit the golem.
            Play(8);
            Health health = P.health;
            Until(() => Hp(health) < 80f, 8f);
            float hit = Hp(health);
            Wait(1.5f);
            Assert.Equal(hit, Hp(health));
            Wait(1f);
            Assert.True(Hp(health) > hit, "regenerates after the delay");

            // The golem runs on into the bombers (x 124, 128): their explosions kill it.
            Until(() => Hp(health) <= 0f, 5f);
            float x = X;
            Wait(3f);
            Assert.Equal(x, X);
            Assert.True(Find<GameOverPanel>("GameOverPanel").gameObject.activeSelf);
            Bounds course = Find<LevelProgressionManager>().GetComponent<Collider>().bounds;
            Assert.Equal(Mathf.RoundToInt((x - course.min.x) / course.size.x * 100f) + "%", Find<Text>("GameOverProgressText").text);

            // The second attempt, rolling past the bombers, has the health pickup (x 219), where
            // the golem is still healing.
            Click("GameOverRestartButton");
            Until(() => Player.Current != null && Player.Current.health != health, 5f);
            health = P.health;
            Assert.Equal(100f, Hp(health));
            Transform bonus = Find<BonusPV>().transform;
            Dodging(() => X > bonus.position.x - 2f, 15f);
            Assert.True(Hp(health) < 99f);
            Until(() => X > bonus.position.x + 2f, 1f);
            Assert.Equal(100f, Hp(health));
            Assert.True(P.bonusPVparticleSystem.isPlaying);
            NoErrors();
        }

        [Fact]
        public void Job30_SlowMotion_AimingSlowsTimeAboveLowerRequestsAndLevelEndSlowsIt()
        {
            Play(12);
            Until(() => X > 30f, 3f);
            Hud<ButtonHandler>("GrabButton").SetDownState();
            Wait(0.6f);
            Until(() => Part<MagnetBehavior>("Magnet").AttractedTransform != null, 2f);
            Wait(0.05f);
            Assert.Equal(0.3f, Time.timeScale, 3);
            // The golem's animator settings ask for the normal scale every frame, at a lower priority.
            Wait(0.1f);
            Assert.Equal(0.3f, Time.timeScale, 3);

            Hud<ButtonHandler>("GrabButton").SetUpState();
            Wait(0.6f);
            Assert.InRange(Time.timeScale, 0.31f, 0.99f);
            Wait(2f);
            Assert.Equal(1f, Time.timeScale);

            Until(() => Time.timeScale < 1f, 20f);
            Wait(3f);
            Assert.Equal(0.5f, Time.timeScale);
            Assert.True(Find<Transform>("VictoryPanel").gameObject.activeSelf);
            NoErrors();
        }
    }
}
