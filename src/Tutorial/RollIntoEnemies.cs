/*
 * Runs a two-step tutorial in tutorial mode, with a roll zone and a punch zone. Each zone slows
 * time to 0.025, blocks control resets and points a filter at its own target. The roll step hides
 * the punch button and waits for a roll from CharacterUserControl. The punch step shows the button
 * and waits for a punch attack. Each step undoes its slowdown, filter and reset block when its
 * action arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Tutorial
{
    public class RollIntoEnemies : MonoBehaviour
    {
        public FilterDisplayer filterDisplayer;
        public Transform golemTransform;

        [Header("Buttons")]
        public GameObject punchButton;

        [Header("UserControl")]
        public CharacterUserControl userControl;
        public CharacterAttackUserControl attackUserControl;
        public CharacterControlAnimatorSettings controlAnimatorSettings;

        [Header("Roll")]
        public GameObject rollInstruction;
        public ColliderTrigger colliderRollInstruction;
        public Transform targetForRoll;

        [Header("Punch")]
        public GameObject punchInstruction;
        public ColliderTrigger colliderPunchInstruction;
        public Transform targetForPunch;

        public bool slowTime = true;

        public void Awake()
        {
            if (IsTutorialActive())
            {
                attackUserControl.onNewAttack.AddListener(OnAttack);
                colliderRollInstruction.onTriggerEnter += OnTriggerRollInstruction;
                colliderPunchInstruction.onTriggerEnter += OnTriggerPunchInstruction;
            }
        }

        private bool IsTutorialActive()
        {
            var levelData = LevelProgressionSceneTraveler.LevelData;
            return DataManager.IsTutorialsEnabled()
                   || levelData == null
                   || (levelData.FirstDone && levelData.Attempts == 1);
        }

        public void OnTriggerRollInstruction()
        {
            // The roll handler is subscribed only for this step and removed in OnRoll, so rolls at
            // other times do nothing here.
            userControl.onRoll += OnRoll;
            rollInstruction.SetActive(true);

            punchButton.SetActive(false);
            SlowdownTime();

            controlAnimatorSettings.resetBlocked = true;
            filterDisplayer.ShowPunchFilter(golemTransform, targetForRoll);
        }

        private void OnTriggerPunchInstruction()
        {
            filterDisplayer.ShowPunchFilter(golemTransform, targetForPunch);
            SlowdownTime();

            controlAnimatorSettings.resetBlocked = true;
            // The punch button is shown here, since the roll step may have hidden it.
            punchButton.SetActive(true);
            punchInstruction.SetActive(true);
        }

        private void OnAttack(CharacterAttackUserControl.AttackInfo attack)
        {
            // The active instruction is the gate: punches before the zone or after the step closed
            // are ignored.
            if (attack.attackData.inputName == "Punch" && punchInstruction.activeInHierarchy)
            {
                filterDisplayer.Hide();
                punchInstruction.SetActive(false);
                ResetTimeScale();

                controlAnimatorSettings.resetBlocked = false;
            }
        }

        private void OnRoll()
        {
            rollInstruction.SetActive(false);
            ResetTimeScale();

            controlAnimatorSettings.resetBlocked = false;
            // Unsubscribing stops any later roll from hiding the filter or resetting the time
            // scale again.
            userControl.onRoll -= OnRoll;
            filterDisplayer.Hide();
        }

        private void SlowdownTime()
        {
            if (slowTime)
            {
                // Unlike the other tutorial scripts, this uses a fixed 0.025 rather than a field.
                TimeManager.instance.SetTimeScale(0.025f, TimeManager.AccessPriority.High);
            }
        }

        private void ResetTimeScale()
        {
            TimeManager.instance.ResetTimeScale(TimeManager.AccessPriority.High);
        }
    }
}
