/*
 * Shows the result of a finished level: the run time, the best time, the medal the run earned and
 * the next time limit to aim for. UpdateData also stores the level and the betterMedal and
 * unlockedNewLevel flags. LevelManager reads these later to choose the main-menu animations after
 * the player continues. UpdateData also passes the level to LevelProgressionSceneTraveler.
 */
using MainMenu;
using UnityEngine;
using UnityEngine.UI;

public class LevelVictoryPanel : MonoBehaviour
{
    [HideInInspector]
    public Level level;

    public Button continueButton;
    public Button continueEndBdButton;
    
    [Range(1,10)]
    public float animationSpeed;

    public Sprite orMedal;
    public Sprite argentMedal;
    public Sprite bronzeMedal;

    public GameObject noMedalText;

    public GameObject medal;
    public Text       medalText;
    public Image      medalImage;

    /// <summary>
    /// Read by LevelManager.OnContinueVictoryCo after this panel closes, together with
    /// unlockedNewLevel and level.
    /// </summary>
    public bool betterMedal;
    public bool unlockedNewLevel;

    public Text timeGold;
    public Text timeSilver;
    public Text timeText;

    public Text bestTimeText;

    public Image goldMedalParticles;
    public AudioSource goldBurstSound;
    
    public LeaderboardDisplay leaderboard;
    
    public void UpdateData(Level level, DataManager.LevelData data, float time, bool betterMedal, bool unlockedNewLevel)
    {
        this.level            = level;
        this.betterMedal      = betterMedal;
        this.unlockedNewLevel = unlockedNewLevel;

        LevelProgressionSceneTraveler.Set(level, data);
        
        // Both result displays start hidden, and exactly one of the branches below turns one of
        // them back on.
        noMedalText.gameObject.SetActive(false);
        medal.gameObject.SetActive(false);

        bestTimeText.text = data.BestTime.ToString("0.00") + " s";
        
        // Checked from the strictest limit to the loosest, so only the best medal earned is shown:
        // with limits of 30, 20 and 15 s, a 17.5 s run misses gold, takes silver, and shows "17.50
        // s" with a target of "15.00 s".
        if(time < level.timeThreeStar)
        {
            goldMedalParticles.gameObject.SetActive(true);
            goldBurstSound.enabled = true;
            medal.gameObject.SetActive(true);
            medalImage.sprite = orMedal;
            medalText.text = time.ToString("0.00") + " s";
            timeText.text = level.timeThreeStar.ToString("0.00") + " s";
            timeGold.gameObject.SetActive(true);
            timeSilver.gameObject.SetActive(false);
        }
        else if(time < level.timeTwoStar)
        {
            goldMedalParticles.gameObject.SetActive(false);
            goldBurstSound.enabled = false;
            medal.gameObject.SetActive(true);
            medalImage.sprite = argentMedal;
            medalText.text = time.ToString("0.00") + " s";
            // Silver shows the gold limit as its target, the same as the gold branch.
            timeText.text = level.timeThreeStar.ToString("0.00") + " s";
            timeGold.gameObject.SetActive(true);
            timeSilver.gameObject.SetActive(false);
        }
        else if(time < level.timeOneStar)
        {
            goldMedalParticles.gameObject.SetActive(false);
            goldBurstSound.enabled = false;
            medal.gameObject.SetActive(true);
            medalImage.sprite = bronzeMedal;
            medalText.text = time.ToString("0.00") + " s";
            // Bronze shows the silver limit as its target and swaps the gold-time label for the
            // silver one.
            timeText.text = level.timeTwoStar.ToString("0.00") + " s";
            timeGold.gameObject.SetActive(false);
            timeSilver.gameObject.SetActive(true);
        }
        else
        {
            // The run is slower than every limit, so there is no medal and only the no-medal text
            // appears.
            goldMedalParticles.gameObject.SetActive(false);
            goldBurstSound.enabled = false;
            noMedalText.gameObject.SetActive(true);
        }
    }
}
