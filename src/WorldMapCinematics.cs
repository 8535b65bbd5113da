/*
 * Activates a set of world-map objects once a given level is unlocked. At Start, if the highest
 * level already reaches the unlock id, they are shown at once. Otherwise each effect's collider
 * trigger is wired to fire its animator's "start" trigger. When the manager reports unlocking
 * exactly levelIdForUnlock, the objects are shown after a real-time delay. On disable, every
 * effect's animator object is hidden if any effect fired.
 */
using System.Collections;
using System.Collections.Generic;
using MainMenu;
using Tutorial;
using UnityEngine;
using UnityEngine.Serialization;

public class WorldMapCinematics : MonoBehaviour
{
    public MainMenu.LevelManager levelManager;

    /// <summary>
    /// Values serialized under the name levelId load into this field.
    /// </summary>
    [FormerlySerializedAs("levelId")] public int levelIdForUnlock;
    public float delay;

    [System.Serializable]
    public struct _Internal
    {
        public Animator animator;
        public ColliderTrigger trigger;
    }
    public List<_Internal> effects;

    public List<GameObject> itemsToActivate;

    private bool _effectsTriggered = false;

    public void Awake()
    {
        // Subscribes on the assigned manager in Awake, while Start reads the static Instance.
        levelManager.OnLevelUnlocked += OnLevelUnlocked;
    }

    public void Start()
    {
        int levelMax = MainMenu.LevelManager.Instance.LevelMax;
        // Example: levelIdForUnlock 5 with LevelMax 4 counts as already unlocked.
        if (levelMax + 1 >= levelIdForUnlock)
        {
            End();
        }
        else
        {
            foreach (var effect in effects)
            {
                // Each handler captures its own effect, since the foreach variable is per
                // iteration in C#.
                effect.trigger.onTriggerEnter += () =>
                {
                    // Once any effect fires, all effect animators are hidden on disable.
                    _effectsTriggered = true;
                    effect.animator.SetTrigger("start");
                };
            }
        }
    }

    private void OnLevelUnlocked(Level currentLevel, Level unlockedLevel, bool betterMedal)
    {
        if (levelIdForUnlock != unlockedLevel.levelId)
        {
            return;
        }

        StartCoroutine(Process(currentLevel, unlockedLevel));
    }

    private IEnumerator Process(Level currentLevel, Level unlockedLevel)
    {
        // Real-time wait, unaffected by time scale.
        yield return new WaitForSecondsRealtime(delay);
        End();
    }

    void End()
    {
        foreach (var go in itemsToActivate)
        {
            go.SetActive(true);
        }
    }

    public void OnDisable()
    {
        if (_effectsTriggered)
        {
            foreach (var effect in effects)
            {
                effect.animator.gameObject.SetActive(false);
            }
        }
    }
}
