/*
 * Runs the hold-grab lesson of a tutorial level under the shared tutorial conditions. Entering the
 * zone slows time, shows the grab filter and an instruction, hides the punch button and blocks
 * control resets. A held grab attack undoes all of that. A real-time timer closes the lesson the
 * same way after 15 seconds if no held grab came. _firstHoldGrab keeps the lesson from opening
 * again once it has been closed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Tutorial
{
    public class Level5 : MonoBehaviour
    {
        public FilterDisplayer filterDisplayer;
        public Transform golemTransform;

        [Header("Buttons")]
        public GameObject punchButton;

        [Header("UserControl")]
        public CharacterUserControl userControl;
        public CharacterAttackUserControl attackUserControl;
        public CharacterControlAnimatorSettings controlAnimatorSettings;

        [Header("HoldGrab")]
        public GameObject holdGrabInstruction;
        public ColliderTrigger colliderHoldGrabInstruction;
        public Transform targetForHoldGrab;

        public bool slowTime = true;
        public float timeScale = 0.025f;
        
        private bool _firstHoldGrab = true;

        public void Awake()
        {
            var levelData = LevelProgressionSceneTraveler.LevelData;
            if (DataManager.IsTutorialsEnabled()
                || levelData == null
                || (levelData.FirstDone && levelData.Attempts == 1))
            {
                attackUserControl.onNewAttack.AddListener(OnAttack);
                colliderHoldGrabInstruction.onTriggerEnter += OnTriggerHoldGrabInstruction;
            }

            // The punch button is shown whether or not the tutorial runs.
            punchButton.SetActive(true);
        }

        private void OnTriggerHoldGrabInstruction()
        {
            if (!_firstHoldGrab)
            {
                return;
            }

            filterDisplayer.ShowGrabFilter(golemTransform, targetForHoldGrab);
            SlowdownTime();
            
            controlAnimatorSettings.resetBlocked = true;
            punchButton.SetActive(false);
            holdGrabInstruction.SetActive(true);

            // A timer starts at each zone entry while the lesson is not yet finished.
            StartCoroutine(HideHoldGrabInstruction());
        }
        
        private IEnumerator HideHoldGrabInstruction()
        {
            // A realtime wait is unaffected by the slowed time scale: at 0.025, 15 real seconds
            // pass only 0.375 seconds of game time.
            yield return new WaitForSecondsRealtime(15f);


            // If a held grab already closed the lesson, the instruction is inactive and the timer
            // ends without touching anything.
            if (!holdGrabInstruction.gameObject.activeInHierarchy)
            {
                yield break;
            }
            
            filterDisplayer.Hide();
            _firstHoldGrab = false;
            punchButton.SetActive(true);
            holdGrabInstruction.SetActive(false);
            ResetTimeScale();

            controlAnimatorSettings.resetBlocked = false;
        }

        private void OnAttack(CharacterAttackUserControl.AttackInfo attack)
        {
            // A plain grab does not count; only a held grab while the lesson is unfinished closes
            // it.
            if (attack.attackData.inputName == "Grab" && attack.hold && _firstHoldGrab)
            {
                filterDisplayer.Hide();
                _firstHoldGrab = false;
                punchButton.SetActive(true);
                holdGrabInstruction.SetActive(false);
                ResetTimeScale();

                controlAnimatorSettings.resetBlocked = false;
            }
        }

        private void SlowdownTime()
        {
            if (slowTime)
            {
                TimeManager.instance.SetTimeScale(timeScale, TimeManager.AccessPriority.High);
            }
        }

        private void ResetTimeScale()
        {
            TimeManager.instance.ResetTimeScale(TimeManager.AccessPriority.High);
        }
    }
}
