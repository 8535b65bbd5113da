/*
 * Drives the first tutorial. Three player trigger zones each slow time at High priority, block
 * animator reset and show an instruction with a screen filter. A roll, a punch or the joystick
 * skip button then hides that instruction and restores time. Roll stays locked until its zone is
 * reached. Outside tutorial mode only the punch button is set up.
 */
using UnityEngine;

namespace Tutorial
{
    public class Level1 : MonoBehaviour
    {
        public FilterDisplayer	filterDisplayer;
        public Transform		golemTransform;

        [Header("Buttons")]
        public GameObject       punchButton;

        [Header("UserControl")]
        public CharacterUserControl				userControl;
        public CharacterAttackUserControl		attackUserControl;
        public CharacterControlAnimatorSettings	controlAnimatorSettings;

        [Header("Roll")]
        public GameObject       rollInstruction;
        public ColliderTrigger  colliderRollInstruction;

        [Header("Punch")]
        public GameObject       punchInstruction;	
        public ColliderTrigger  colliderPunchInstruction;
        public Transform        targetForPunch;

        [Header("Joystick")]
        public GameObject       joytickInstruction;
        public GameObject       joytickLineAfter;
        public ColliderTrigger  colliderMoveInstruction;
        public SpriteRenderer   joystickUnderGolem;

        public bool				slowTime = true;
        /// <summary>
        /// With the default 0.025, the game runs at one fortieth of normal speed while an
        /// instruction is shown.
        /// </summary>
        public float			timeScale = 0.025f;

        public void Awake()
        {
            if (IsTutorialActive())
            {
                // Subscribed only in tutorial mode. Otherwise the triggers have no listeners, so
                // ColliderTrigger does nothing on entry.
                attackUserControl.onNewAttack.AddListener(OnAttack);
                colliderRollInstruction.onTriggerEnter += OnTriggerRollInstruction;
                colliderPunchInstruction.onTriggerEnter += OnTriggerPunchInstruction;
                colliderMoveInstruction.onTriggerEnter += OnTriggerMoveInstruction;
                // Stays hidden until the punch zone shows it.
                punchButton.SetActive(false);
            }
            else
            {
                punchButton.SetActive(true);
            }
        }

        private void Start()
        {
            if (IsTutorialActive())
            {
                // Locked here and unlocked only by the roll zone.
                Player.Current.GolemConfig.rollUnlocked = false;
                return;
            }
        }

        private bool IsTutorialActive()
        {
            var levelData = LevelProgressionManager.Instance.LevelData;
            // Treats missing level data as tutorial mode. Example: FirstDone with Attempts 1 is
            // active, but Attempts 2 is not unless tutorials are enabled.
            return DataManager.IsTutorialsEnabled() || levelData == null || (levelData.FirstDone && levelData.Attempts == 1);
        }

        /// <summary>
        /// The only path in this class that closes the joystick instruction; it also reveals
        /// joytickLineAfter.
        /// </summary>
        public void OnSkipJoystickClicked()
        {
            filterDisplayer.Hide();
            joytickInstruction.SetActive(false);
            joytickLineAfter.SetActive(true);
            joystickUnderGolem.enabled = false;
            ResetTimeScale();
            controlAnimatorSettings.resetBlocked = false;
        }

        public void OnTriggerRollInstruction()
        {
            // Unlocked before the instruction appears so the roll that ends this step is possible.
            Player.Current.GolemConfig.rollUnlocked = true;
            userControl.onRoll += OnRoll;
            rollInstruction.SetActive(true);
            SlowdownTime();
            controlAnimatorSettings.resetBlocked = true;
            filterDisplayer.ShowRollFilter(golemTransform);
        }

        private void OnTriggerMoveInstruction()
        {
            SlowdownTime();
            controlAnimatorSettings.resetBlocked = true;
            joytickInstruction.SetActive(true);
            joystickUnderGolem.enabled = true;
            filterDisplayer.ShowJoystickFilter();
        }

        private void OnTriggerPunchInstruction()
        {
            filterDisplayer.ShowPunchFilter(golemTransform, targetForPunch);
            SlowdownTime();
            controlAnimatorSettings.resetBlocked = true;
            punchButton.SetActive(true);
            punchInstruction.SetActive(true);
        }

        private void OnAttack(CharacterAttackUserControl.AttackInfo attack)
        {
            // Acts only while the punch instruction is visible, so punches before the zone, or
            // other attacks, don't reset time.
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
            // Unsubscribes so later rolls don't repeat this cleanup.
            userControl.onRoll -= OnRoll;
            filterDisplayer.Hide();
        }

        void SlowdownTime()
        {
            // With slowTime off, time is left alone, but the reset calls still run harmlessly.
            if (slowTime)
                TimeManager.instance.SetTimeScale(timeScale, TimeManager.AccessPriority.High);
        }

        void ResetTimeScale()
        {
            // Uses High, the same priority as the slowdown; a lower priority would be refused
            // while High holds the time scale.
            TimeManager.instance.ResetTimeScale(TimeManager.AccessPriority.High);
        }
    }
}
