/*
 * Runs the explosion lesson of a tutorial level under the same conditions as the other tutorial
 * scripts, here read from LevelProgressionSceneTraveler. Entering the zone slows time, shows a
 * filter and an instruction, hides the punch button, blocks control resets and makes both tap
 * gestures bypass the UI. The first explosion attack reverses each of these and clears
 * _firstExplo. The m_Old fields carry the tap gestures' earlier settings between the two steps.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Vector3 = UnityEngine.Vector3;

namespace Tutorial
{
    public class Level2 : MonoBehaviour
    {
        public FilterDisplayer filterDisplayer;
        public Transform golemTransform;

        [Header("Buttons")]
        public GameObject punchButton;
        public TapGesture leftTapGesture;
        public TapGesture rightTapGesture;

        [Header("UserControl")]
        public CharacterUserControl userControl;
        public CharacterAttackUserControl attackUserControl;
        public CharacterControlAnimatorSettings controlAnimatorSettings;

        [Header("Explo")]
        public GameObject exploInstruction;
        public ColliderTrigger colliderExploInstruction;
        public Transform targetForExplo;
    
        private bool m_OldLeftBypassUi;
        private bool m_OldRightBypassUi;
        public bool slowTime = true;
        public float timeScale = 0.025f;
        private bool _firstExplo = true;

        public void Awake()
        {
            var levelData = LevelProgressionSceneTraveler.LevelData;
            if (DataManager.IsTutorialsEnabled()
                || levelData == null
                || (levelData.FirstDone && levelData.Attempts == 1))
            {
                // Handlers are hooked only in tutorial mode; outside it the zone does nothing and
                // the punch button just stays visible.
                attackUserControl.onNewAttack.AddListener(OnAttack);
                colliderExploInstruction.onTriggerEnter += OnTriggerExploInstruction;
                
                punchButton.SetActive(true);
            }
            else
            {
                punchButton.SetActive(true);
            }
        }
        
        /// <summary>
        /// Must run once before ResetTapGestures, because a second call would save the forced true
        /// values over the originals.
        /// </summary>
        private void SetupTapGestures()
        {
            m_OldLeftBypassUi = leftTapGesture.BypassUi;
            m_OldRightBypassUi = rightTapGesture.BypassUi;
            leftTapGesture.BypassUi = true;
            rightTapGesture.BypassUi = true;
        }

        private void ResetTapGestures()
        {
            leftTapGesture.BypassUi = m_OldLeftBypassUi;
            rightTapGesture.BypassUi = m_OldRightBypassUi;
        }
    
        private void OnTriggerExploInstruction()
        {
            // The flag only clears on a successful explosion; the zone's trigger fires once.
            if (!_firstExplo)
            {
                return;
            }

            filterDisplayer.ShowExploFilter(golemTransform, targetForExplo);
            SlowdownTime();

            controlAnimatorSettings.resetBlocked = true;
            punchButton.SetActive(false);
            exploInstruction.SetActive(true);
            SetupTapGestures();
        }

        private void OnAttack(CharacterAttackUserControl.AttackInfo attack)
        {
            // An explosion counts only while _firstExplo is true, so later explosions leave the
            // tap settings and time scale untouched.
            if (attack.attackData.inputName == "Explosion" && _firstExplo)
            {
                filterDisplayer.Hide();
                _firstExplo = false;
                punchButton.SetActive(true);
                exploInstruction.SetActive(false);
                ResetTimeScale();

                controlAnimatorSettings.resetBlocked = false;
                // Restores the BypassUi values saved by SetupTapGestures.
                ResetTapGestures();
            }
        }

        private void SlowdownTime()
        {
            if (slowTime)
            {
                // Uses High priority with timeScale, 0.025 by default, so the scene runs at 1/40
                // speed until ResetTimeScale releases it.
                TimeManager.instance.SetTimeScale(timeScale, TimeManager.AccessPriority.High);
            }
        }

        private void ResetTimeScale()
        {
            TimeManager.instance.ResetTimeScale(TimeManager.AccessPriority.High);
        }
    
    }
}
