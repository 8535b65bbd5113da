/*
 * Runs the grab lesson of a tutorial level when tutorials are enabled, no level data exists, or
 * the level was finished on its first attempt. Grab starts locked. Entering any listed trigger
 * zone unlocks it, slows time, shows a filter and an instruction, and blocks control resets, and
 * the first grab attack then undoes all of that. _isInTutorial marks an open lesson, and
 * _firstGrab stays false once one has been finished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Tutorial
{
    public class Level1Dot5 : MonoBehaviour
    {
        public FilterDisplayer filterDisplayer;
        public Transform golemTransform;

        [Header("Buttons")]
        public GameObject punchButton;

        [Header("UserControl")]
        public CharacterAttackUserControl attackUserControl;
        public CharacterControlAnimatorSettings controlAnimatorSettings;

        [Header("Grab")]
        public GameObject grabInstruction;
        public List<ColliderTrigger> colliderGrabInstruction;
        public Transform targetForGrab;

        private bool _isInTutorial = false;
        public bool slowTime = true;
        public float timeScale = 0.025f;
        private bool _firstGrab = true;

        public void Awake()
        {
            // The attack and trigger handlers are hooked up only in tutorial mode; the punch
            // button is shown either way.
            if (IsTutorialActive())
            {
                attackUserControl.onNewAttack.AddListener(OnAttack);
                foreach (ColliderTrigger colliderTrigger in colliderGrabInstruction)
                {
                    colliderTrigger.onTriggerEnter += OnTriggerGrabInstruction;
                }

                punchButton.SetActive(true);
            }
            else
            {
                punchButton.SetActive(true);
            }
        }

        public void Start()
        {
            if (IsTutorialActive())
            {
                // Locks grab so it cannot be used before the lesson zone unlocks it; nothing here
                // locks it again afterwards.
                Player.Current.GolemConfig.grabAttack.unlocked = false;
            }
        }

        private bool IsTutorialActive()
        {
            var levelData = LevelProgressionManager.Instance.LevelData;
            // Tutorials disabled but level data with FirstDone and Attempts 1 still counts as
            // active; Attempts 2 does not.
            return DataManager.IsTutorialsEnabled()
                   || levelData == null
                   || (levelData.FirstDone && levelData.Attempts == 1);
        }

        private void OnTriggerGrabInstruction()
        {
            // Several colliders share this handler; the flags keep a second zone from restarting
            // the lesson while one is showing or after the first grab.
            if (_isInTutorial || !_firstGrab)
            {
                return;
            }

            Player.Current.GolemConfig.grabAttack.unlocked = true;
            _isInTutorial = true;
            filterDisplayer.ShowGrabFilter(golemTransform, targetForGrab);
            SlowdownTime();

            controlAnimatorSettings.resetBlocked = true;
            grabInstruction.SetActive(true);
        }

        private void OnAttack(CharacterAttackUserControl.AttackInfo attack)
        {
            // Only a grab that arrives while the lesson is open closes it; grabs before or after
            // are ignored here.
            if (attack.attackData.inputName == "Grab" && _isInTutorial)
            {
                filterDisplayer.Hide();
                _isInTutorial = false;
                _firstGrab = false;
                grabInstruction.SetActive(false);
                ResetTimeScale();

                controlAnimatorSettings.resetBlocked = false;
            }
        }

        private void SlowdownTime()
        {
            if (slowTime)
            {
                // High priority with the default timeScale of 0.025 runs the game at 1/40 speed
                // until ResetTimeScale releases it at the same priority.
                TimeManager.instance.SetTimeScale(timeScale, TimeManager.AccessPriority.High);
            }
        }

        private void ResetTimeScale()
        {
            TimeManager.instance.ResetTimeScale(TimeManager.AccessPriority.High);
        }
    }
}
