using UnityEngine;
using Xunit;
using AttackInfo = CharacterAttackUserControl.AttackInfo;

namespace Tests
{
    /// <summary>
    /// The rules the golem's jobs rest on: rage costs, combo decay, time-scale
    /// priorities, and what makes a tap, a double tap and a swipe.
    /// </summary>
    public class GolemRuleTests : GolemTest
    {
        [Fact]
        public void RageCosts_CheckedAgainWhenAQueuedAttackIsTaken_StaleRequestsDropped()
        {
            Play(12);
            int refused = 0;
            P.attackControl.onNotEnoughRage += () => refused++;
            P.rageHolder.RemoveRage(45f);

            // Two explosions queued at 55 rage, as double taps queue them: the cost is checked
            // again when each is taken, and the one short of rage is refused.
            P.attackControl.EnqueueAttack(new AttackInfo(P.GolemConfig.explosionAttack, false));
            P.attackControl.EnqueueAttack(new AttackInfo(P.GolemConfig.explosionAttack, false));
            Wait(0.1f);
            Assert.Equal(5f, Rage);
            Assert.Equal(1, refused);
            Assert.True(In("Explosion"));

            // A request older than the input memory is dropped without a word.
            P.attackControl.EnqueueAttack(new AttackInfo(P.GolemConfig.punchAttack, false) { timeTriggered = Time.unscaledTime - 2f });
            Wait(0.1f);
            Assert.Equal(5f, Rage);
            Assert.Equal(1, refused);
            NoErrors();
        }

        [Fact]
        public void ComboDecay_SpeedsUpAlongTheCurveResetsOnGainClampsToMaxAndZero()
        {
            Play(12);
            ComboPointsSystem combo = P.comboPointsSystem;
            combo.AddComboPoints(150f);
            Assert.Equal(100f, combo.NbPoints);
            Wait(1f);
            float first = 100f - combo.NbPoints;
            Assert.InRange(first, 2f, 4f);
            float points = combo.NbPoints;
            Wait(1f);
            Assert.True(points - combo.NbPoints > first + 2f, "decays faster the longer since the last gain");
            combo.AddComboPoints(10f);
            points = combo.NbPoints;
            Wait(1f);
            Assert.Equal(first, points - combo.NbPoints, 2);
            Wait(7f);
            Assert.Equal(0f, combo.NbPoints);
            NoErrors();
        }

        [Fact]
        public void TimeScalePriorities_EqualOverridesLowerRefusedResetClearsDurationResets()
        {
            PlayerPrefs.SetInt("maxLevelReached", 1); // on the map, no level running
            Launch();
            TimeManager time = TimeManager.instance;
            Assert.True(time.SetTimeScale(0.5f));
            Assert.Equal(0.01f, Time.fixedDeltaTime, 4);
            Assert.False(time.SetTimeScale(0.8f, TimeManager.AccessPriority.Low));
            Assert.True(time.SetTimeScale(0.7f));
            Assert.Equal(0.7f, Time.timeScale);

            Assert.True(time.SetTimeScale(0.3f, TimeManager.AccessPriority.High, 1f));
            Assert.False(time.ResetTimeScale());
            Assert.False(time.SetTimeScale(1f), "asking for the original scale is a reset");
            Wait(0.9f);
            Assert.Equal(0.3f, Time.timeScale);
            Wait(0.2f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0.02f, Time.fixedDeltaTime, 4);
            Assert.True(time.SetTimeScale(0.9f, TimeManager.AccessPriority.Low));
            Assert.True(time.ResetTimeScale(TimeManager.AccessPriority.Low));
            Assert.Equal(1f, Time.timeScale);
            NoErrors();
        }

        [Fact]
        public void Gestures_TapDurationAndDistanceDoubleTapWindowSwipeDistanceAndSide()
        {
            Play(12);
            int taps = 0, doubleTaps = 0, rolls = 0;
            Find<TapGesture>().OnTap += data => taps++;
            Find<DoubleTapGesture>().OnDoubleTap += () => doubleTaps++;
            P.userControl.onRoll += () => rolls++;
            Vector2 at = new Vector2(1200f, 500f);

            Touch(at);
            EngineHost.TouchBegin(at);
            Wait(0.35f);
            EngineHost.TouchEnd();
            EngineHost.Frame();
            Touch(at, at + new Vector2(25f, 0f));
            Assert.Equal(1, taps);

            // A pair within 0.5 s; a third tap starts a new pair; taps 0.6 s apart make none.
            Wait(0.6f);
            Touch(at);
            Touch(at);
            Assert.Equal(1, doubleTaps);
            Touch(at);
            Assert.Equal(1, doubleTaps);
            Touch(at);
            Assert.Equal(2, doubleTaps);
            Wait(0.6f);
            Touch(at);
            Wait(0.6f);
            Touch(at);
            Assert.Equal(2, doubleTaps);

            // The roll needs 0.3 inch (120 px at 400 dpi) to the right.
            Touch(at, at + new Vector2(100f, 0f));
            Touch(at, at - new Vector2(200f, 0f));
            Touch(at, at + new Vector2(0f, 200f));
            Assert.Equal(0, rolls);
            Touch(at, at + new Vector2(130f, 0f));
            Assert.Equal(1, rolls);

            // A touch the system cancels ends the gestures, and is no tap: the next swipe and taps count.
            Wait(1f);
            Cancelled(at, at + new Vector2(130f, 0f), at + new Vector2(260f, 0f));
            Wait(1f);
            Touch(at, at + new Vector2(130f, 0f));
            Assert.Equal(3, rolls);
            Cancelled(at);
            Wait(0.35f);
            Touch(at);
            Touch(at);
            Assert.Equal(3, doubleTaps);
            Touch(at);
            Assert.Equal(3, doubleTaps);
            NoErrors();
        }
    }
}
