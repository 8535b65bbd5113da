/*
 * Stores a completed trial level's data and shows the level's three-star target time. It switches
 * a win particle effect and a background filter canvas on and off together with the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelVictoryPanelTrial : MonoBehaviour
{
    public Text timeText;

    public bool firstDone;
    public MainMenu.Level level;

    [SerializeField] ParticleSystem m_WinTrialFX;
    [SerializeField] Canvas m_BackgroundFilterCanvas;
    public void UpdateData(MainMenu.Level level, DataManager.LevelData data, float time, bool firstDone)
    {
        // The text shows the level's three-star time, not the time argument, rounded to two
        // decimals; for example 12.3456 becomes "12.35 s".
        timeText.text = level.timeThreeStar.ToString("0.00") + " s";
        this.firstDone = firstDone;
        this.level = level;
    }

    public void OnEnable()
    {
        m_WinTrialFX.gameObject.SetActive(true);
        m_BackgroundFilterCanvas.gameObject.SetActive(true);
    }

    public void OnDisable()
    {
        m_WinTrialFX.gameObject.SetActive(false);
        m_BackgroundFilterCanvas.gameObject.SetActive(false);
    }
}
