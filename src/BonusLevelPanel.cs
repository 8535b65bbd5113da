using MainMenu;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel of a bonus level on the map: its name and best time. Bonus levels have no medal times;
/// their start button runs LevelManager.OnStartRunningBonus with this panel.
/// </summary>
public class BonusLevelPanel : MonoBehaviour
{
    [HideInInspector]
    public Level level;

    public Text levelName;
    public Text bestTime;

    public void UpdateData(Level level)
    {
        this.level = level;

        levelName.text = Localization.Get(level.levelNameKey, "Warning: not localized text found for the key " + level.levelNameKey);

        // Set here because starting from this panel loads the level without setting it again.
        var levelData = DataManager.GetLevelData(level.levelId);
        LevelProgressionSceneTraveler.Set(level, levelData);

        // A BestTime of float.MaxValue marks a level that has never been finished.
        if (Mathf.Approximately(levelData.BestTime, float.MaxValue))
        {
            bestTime.text = "---";
        }
        else
        {
            bestTime.text = levelData.BestTime.ToString("0.00") + " s";
        }
    }

    /// <summary>
    /// Escape closes the panel, as for the level panel; QuitPanel leaves the key to it while open.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }
}
