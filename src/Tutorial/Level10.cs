/*
 * Teaches the hold punch. Under a tutorial test read from LevelProgressionSceneTraveler, a trigger
 * zone slows time at High priority, blocks animator reset and shows the hold-punch instruction.
 * The first held punch hides it and restores time. The punch button is shown in every case.
 */
using UnityEngine;

namespace Tutorial
{
    public class Level10 : MonoBehaviour
    {
        public FilterDisplayer	filterDisplayer;
		public Transform		golemTransform;

        [Header("Buttons")]
        public GameObject       punchButton;

        [Header("UserControl")]
        public CharacterUserControl				userControl;
        public CharacterAttackUserControl		attackUserControl;
        public CharacterControlAnimatorSettings	controlAnimatorSettings;

        [Header("HoldPunch")]
        public GameObject       holdPunchInstruction;
        public ColliderTrigger	colliderHoldPunchInstruction;
		public Transform		targetForHoldPunch;

		public bool				slowTime = true;
        public float			timeScale = 0.025f;

        /// <summary>
        /// Once false, the instruction never shows again in this scene.
        /// </summary>
        private bool _firstHoldPunch = true;

        public void Awake()
        {
			var data = LevelProgressionSceneTraveler.LevelData;

            if (DataManager.IsTutorialsEnabled() || data == null || (data.FirstDone && data.Attempts == 1))
            {
                attackUserControl.onNewAttack.AddListener(OnAttack);
                colliderHoldPunchInstruction.onTriggerEnter += OnTriggerHoldPunchInstruction;
            }
			punchButton.SetActive(true);
        }

        private void OnTriggerHoldPunchInstruction()
        {
            // A held punch made before the zone clears the flag, so the instruction is then never
            // shown.
            if (!_firstHoldPunch)
            {
                return;
            }

            filterDisplayer.ShowPunchFilter(golemTransform, targetForHoldPunch);
            SlowdownTime();
            controlAnimatorSettings.resetBlocked = true;
            punchButton.SetActive(true);
            holdPunchInstruction.SetActive(true);
        }

        private void OnAttack(CharacterAttackUserControl.AttackInfo attack)
        {
            // Needs a held punch; a plain punch leaves the instruction and the slowdown in place.
            if (attack.attackData.inputName == "Punch" && attack.hold && _firstHoldPunch)
            {
                filterDisplayer.Hide();
                _firstHoldPunch = false;
                holdPunchInstruction.SetActive(false);
                ResetTimeScale();
                controlAnimatorSettings.resetBlocked = false;
            }
        }

        void SlowdownTime()
        {
            if (slowTime)
                TimeManager.instance.SetTimeScale(timeScale, TimeManager.AccessPriority.High);
        }

        void ResetTimeScale()
        {
            TimeManager.instance.ResetTimeScale(TimeManager.AccessPriority.High);
        }
    }
}
