/*
 * Fills the level-selection panel for one level and closes it on Escape. UpdateData shows the
 * localized name, the three medal time limits and the stored best time. It lights each medal icon
 * that the best time beats. It also hands the level and its saved data to
 * LevelProgressionSceneTraveler, so the level scene can read them after loading.
 */
using MainMenu;
using UnityEngine;
using UnityEngine.UI;

public class LevelPanel : MonoBehaviour
{
    [HideInInspector]
    public Level level;

    public Text levelName;

    public Text       bestTime;
    public GameObject bestTimeContainer;

    public LevelInfo[] levelInfo;

    [System.Serializable]
    public struct LevelInfo
    {
        public Image image;
        public Text  text;
    }

    public void UpdateData(Level level)
    {
        this.level = level;

        // The second argument is the text shown when the key has no translation.
        levelName.text = Localization.Get (level.levelNameKey, "Warning: not localized text found for the key " + level.levelNameKey);
        
        var levelData = DataManager.GetLevelData(level.levelId);
        LevelProgressionSceneTraveler.Set(level, levelData);
        
        levelInfo[0].text.text = level.timeOneStar + "s";
        levelInfo[1].text.text = level.timeTwoStar + "s";
        levelInfo[2].text.text = level.timeThreeStar + "s";
        // All four icons start dimmed at 60% alpha, so levelInfo needs at least four entries; the
        // checks below brighten only indices 0 to 2.
        levelInfo[0].image.color = new Color(1, 1, 1, 0.6f);
        levelInfo[1].image.color = new Color(1, 1, 1, 0.6f);
        levelInfo[2].image.color = new Color(1, 1, 1, 0.6f);
        levelInfo[3].image.color = new Color(1, 1, 1, 0.6f);
        
        bestTimeContainer.SetActive(true);

        // A best time of float.MaxValue marks a level with no recorded finish, and it is shown as
        // "---".
        if(Mathf.Approximately(levelData.BestTime, float.MaxValue))
        {
            bestTime.text = "---";
        }
        else
        {
            bestTime.text = levelData.BestTime.ToString("0.00") + " s";
        }

        // Each check is independent, so a time lights every medal it beats: with limits of 30, 20
        // and 15 s for one, two and three stars, a best of 18 s lights indices 0 and 1 but not 2.
        if(levelData.BestTime < level.timeThreeStar)
        {
            levelInfo[2].image.color = new Color(1, 1, 1, 1);
        }

        if(levelData.BestTime < level.timeTwoStar)
        {
            levelInfo[1].image.color = new Color(1, 1, 1, 1);
        }

        if(levelData.BestTime < level.timeOneStar)
        {
            levelInfo[0].image.color = new Color(1, 1, 1, 1);
        }
    }

    public void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) && gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }
}
