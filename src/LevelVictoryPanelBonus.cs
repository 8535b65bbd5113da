/*
 * Stores the outcome of a finished bonus level and sets the medal sprite to match the level's
 * zone. While this panel is enabled, a separate background filter canvas stays active alongside
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelVictoryPanelBonus : MonoBehaviour
{
    [SerializeField] Canvas m_BackgroundFilterCanvas;

    public MainMenu.Level level;
    public bool unlockedNewLevel;
    public bool firstDone;
    public Image medal;

    public Sprite summerMedal;
    public Sprite halloweenMedal;
    public Sprite christmasMedal;

    public void UpdateData(MainMenu.Level level, DataManager.LevelData data, float time, bool unlockedNewLevel, bool firstDone)
    {
        this.level = level;
        this.unlockedNewLevel = unlockedNewLevel;
        this.firstDone = firstDone;

        // Only the summer and Halloween bonus zones are checked; every other zone id, including
        // non-bonus zones, gets the Christmas medal.
        if(level.zoneId == (int)MainMenu.Zone.ZoneID.SummerBonus){ medal.sprite = summerMedal; }
        else if(level.zoneId == (int)MainMenu.Zone.ZoneID.HalloweenBonus){ medal.sprite = halloweenMedal; }
        else { medal.sprite = christmasMedal; }
    }

    public void OnEnable()
    {
        m_BackgroundFilterCanvas.gameObject.SetActive(true);
    }

    public void OnDisable()
    {
        m_BackgroundFilterCanvas.gameObject.SetActive(false);
    }
}
