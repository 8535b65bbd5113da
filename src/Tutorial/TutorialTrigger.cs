/*
 * Shows a one-off tutorial overlay when the player enters a trigger zone in tutorial mode. Time
 * slows, control resets are blocked, and a custom filter with masks and an offset is shown. The
 * overlay closes through Reset when the skip button is pressed or after duration seconds of
 * unscaled time, and Reset destroys the whole object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Tutorial
{
    public class TutorialTrigger : MonoBehaviour
    {
        public GameObject tutorialCanvas;
        public ColliderTrigger colliderTrigger;
        public Button skipButton;
        public CharacterControlAnimatorSettings controlAnimatorSettings;

        public float duration;

        public FilterDisplayer filterDisplayer;
        public Image enemyReverseMask;
        public Vector3 offset;
        public Image buttonReverseMask;
        public Transform target;
        public Transform golem;

        private bool _triggered = false;
        private float _startTime;

        public bool slowTime = true;
        public float timeScale = 0.025f;

        public void Awake()
        {
            var levelData = LevelProgressionSceneTraveler.LevelData;
            if (DataManager.IsTutorialsEnabled()
                || levelData == null
                || (levelData.FirstDone && levelData.Attempts == 1))
            {
                colliderTrigger.onTriggerEnter += OnTriggerTutorial;
            }
        }

        public void OnTriggerTutorial()
        {
            _triggered = true;
            tutorialCanvas.gameObject.SetActive(true);
            SlowdownTime();

            controlAnimatorSettings.resetBlocked = true;
            _startTime = Time.unscaledTime;

            filterDisplayer.ShowCustom(golem, target, enemyReverseMask, offset, buttonReverseMask);

            skipButton.gameObject.SetActive(true);
            // Clearing old listeners first keeps a repeated entry from stacking several Reset
            // calls on one click.
            skipButton.onClick.RemoveAllListeners();
            skipButton.onClick.AddListener(() => { Reset(); });
        }

        public void Update()
        {
            // Unscaled time keeps the slowdown from stretching the wait; with a start at 10.0 and
            // duration 3, Reset runs on the first frame after 13.0.
            if (_triggered && _startTime + duration < Time.unscaledTime)
            {
                Reset();
            }
        }

        private void Reset()
        {
            skipButton.gameObject.SetActive(false);
            filterDisplayer.Hide();
            ResetTimeScale();

            controlAnimatorSettings.resetBlocked = false;
            // Destroying the object stops Update, so Reset is not called again from there.
            Destroy(gameObject);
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
