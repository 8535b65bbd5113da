/*
 * Links a level's end to a comic sequence. When the level ends, the victory UI's normal continue
 * button is swapped for a comic button. That button hides the victory screen and the level, shows
 * the comic object and sets time scale to 1. When the planche ends, the normal button returns and
 * the level manager's victory continue runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BD;

public class BDEndLevel : MonoBehaviour
{
    public LevelProgressionManager levelProgressionManager;
    public GameObject level, BD;
    public Planche planche;

    public void Awake()
    {
        levelProgressionManager.OnLevelEnd += OnLevelEnd;
        planche.OnEnd += OnPlancheEnd;
    }

    private void OnLevelEnd()
    {
        var victoryUI = MainMenu.LevelManager.Instance.levelVictory;
        victoryUI.continueEndBdButton.gameObject.SetActive(true);
        victoryUI.continueButton.gameObject.SetActive(false);

        // Clearing listeners first keeps repeated level ends from stacking several handlers on the
        // button.
        victoryUI.continueEndBdButton.onClick.RemoveAllListeners();
        victoryUI.continueEndBdButton.onClick.AddListener(() =>
        {
            MainMenu.LevelManager.Instance.levelVictory.gameObject.SetActive(false);
            level.gameObject.SetActive(false);
            BD.gameObject.SetActive(true);
            // Time scale is set to 1 so the comic runs at normal speed after this click.
            Time.timeScale = 1;
        });
    }

    public void OnPlancheEnd()
    {
        var victoryUI = MainMenu.LevelManager.Instance.levelVictory;        
        victoryUI.continueEndBdButton.gameObject.SetActive(false);
        victoryUI.continueButton.gameObject.SetActive(true);

        MainMenu.LevelManager.Instance.OnContinueVictory();
    }
}
