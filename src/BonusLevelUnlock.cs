/*
 * Shows or hides a bonus level's container by how far the player has progressed, both when the
 * scene starts and when the level manager later reports an unlock. Start reads saved progress from
 * DataManager, overall or per zone. The two event handlers reveal the container with a pop
 * animation for the matching level id.
 */
using UnityEngine;
using UnityEngine.UI;
using MainMenu;

public class BonusLevelUnlock : MonoBehaviour
{
    public LevelManager levelManager;
    public Level level;
    public bool zoneFirstLevel = false;
    public int levelIdForUnlock;

    public Animator animator;
    public GameObject container;

    public Sprite stelesComplete;

    public void Awake()
    {
        levelManager.OnLevelBonusUnlocked += OnLevelBonusUnlocked;
        levelManager.OnLevelUnlocked += OnLevelUnlocked;
    }

    public void Start()
    {
        var zoneMax = 0;
        if (zoneFirstLevel)
        {
            zoneMax = DataManager.GetMaxLevelReached();
        }
        else
        {
            zoneMax = DataManager.GetMaxLevelReachedByZone(level.zoneId);
        }

        // With levelIdForUnlock 5, a reached level of 5 or more shows the container, while 4 hides
        // it.
        if (zoneMax >= levelIdForUnlock)
        {
            container.SetActive(true);
            var levelData = DataManager.GetLevelData(level.levelId);
            if (!levelData.FirstDone)
            {
                level.medal.gameObject.SetActive(true);
                level.button.image.sprite = stelesComplete;
            }
        }
        else
        {
            container.SetActive(false);
        }
    }

    private void OnLevelBonusUnlocked(int levelId, bool firstDone)
    {
        if (levelIdForUnlock != levelId)
        {
            return;
        }

        container.SetActive(true);
        animator.SetTrigger("pop");
    }
    
    private void OnLevelUnlocked(Level currentLevel, Level unlockedLevel, bool betterMedal)
    {
        // Only a zone's first-level instance reacts to ordinary unlocks, and only for the level it
        // waits on.
        if (!zoneFirstLevel || levelIdForUnlock != currentLevel.levelId)
        {
            return;
        }

        container.SetActive(true);
        animator.SetTrigger("pop");
    }
}
