/*
 * Drives the screen shown before a level, in one of three views chosen by Setup. A plain loading
 * view starts the level when OnLevelIsReady is called. A trials view starts it from its start
 * button. A castle progress view is used for level ids 2 to 5 when continuing. The castle view
 * runs a coroutine that shows earned medals, fades in from black, walks the golem along a
 * four-segment bar, and then reveals the new medal and the start button. Hide turns every view off
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System;

public class TransitionScreen : MonoBehaviour
{
    [Header("Setup")]
    public RectTransform barContainer;
    public RectTransform walkingGolem;
    public Image barFill;
    public Sprite gold;
    public Sprite silver;
    public Sprite bronze;
    public Image[] medals = new Image[4];
    public Button startButton;

    public GameObject loadingScreenContainer;
    public GameObject loadingScreenContainerCastle;
    public GameObject loadingScreenTrials;
    public GameObject particlesSystem;

    public Image fadeInOut;
    private Color _min = new Color(0, 0, 0, 0);
    private Color _max = new Color(0, 0, 0, 1);

    private MainMenu.Level _level;
    private Action _startLevel;

    public void Setup(MainMenu.Level level, Action startLevel = null, bool isTrial = false, bool loadOnContinue= false)
    {
        _level = level;
        _startLevel = startLevel;
        startButton.onClick.RemoveAllListeners();

        // The castle branch is tested first and returns. Level ids 2 to 5 with loadOnContinue
        // therefore get it even when isTrial is set, and other ids fall through to the trials or
        // plain view.
        if (loadOnContinue && (level.levelId == 2 || level.levelId == 3 || level.levelId == 4 || level.levelId == 5))
        {
            loadingScreenContainerCastle.SetActive(true);
            // Setup clears the listeners first, so the button starts only this setup's action.
            startButton.onClick.AddListener(() => { startLevel(); });
            StartCoroutine(Castle(level.levelId));
            return;
        }
   
        if (isTrial)
        {
            loadingScreenTrials.SetActive(true);
            startButton.gameObject.SetActive(true);
            startButton.onClick.AddListener(() => { startLevel(); });
        }
        else
        {
            loadingScreenContainer.SetActive(true);
        }
    }

    public void Hide()
    {
        // Medals are reset only when the castle view was showing, so the next castle setup starts
        // with all of them hidden before Castle turns the earned ones on.
        if(loadingScreenContainerCastle.activeInHierarchy)
        {
            foreach(Image image in medals)
            {
                image.gameObject.SetActive(false);
            }
        }
        loadingScreenContainerCastle.SetActive(false);
        loadingScreenTrials.SetActive(false);
        loadingScreenContainer.SetActive(false);
        startButton.gameObject.SetActive(false);
        gameObject.SetActive(false);
        particlesSystem.SetActive(false);
        fadeInOut.gameObject.SetActive(false);
    }

    public void OnLevelIsReady()
    {
        // Only the plain loading view starts the level here; the castle and trials views wait for
        // the start button.
        if (loadingScreenContainer.activeInHierarchy)
        {
            _startLevel();
        }
    }

    private IEnumerator Castle(int levelId)
    {
        Image medalToActivate = null;

        // Medal i belongs to level i + 1 and is shown with its stored medal when i + 3 <= levelId.
        // The first medal that fails this test becomes the one revealed at the end. For levelId 3,
        // medal 0 shows level 1's medal and medal 1 is revealed for level 2.
        for (int i=0; i< medals.Length; i++)
        {
            if ((i + 3) <= levelId)
            {
                medals[i].gameObject.SetActive(true);
                DataManager.LevelData levelData = DataManager.GetLevelData(i + 1);
                switch(levelData.Medal)
                {
                    case 1:
                        medals[i].sprite = bronze;
                        break;
                    case 2:
                        medals[i].sprite = silver;
                        break;
                    case 3:
                        medals[i].sprite = gold;
                        break;
                }
            }
            else
            {
                medalToActivate = medals[i];
                break;
            }
        }


        // The bar is split into four equal segments. The golem walks from the end of segment
        // levelId - 2 to the end of segment levelId - 1. For levelId 3 on a bar 400 wide, it moves
        // from 100 to 200 while the fill goes from 0.25 to 0.5.
        float startBase = barContainer.rect.width/4*(levelId-2);
        float targetBase = barContainer.rect.width / 4 * (levelId - 1);

        float startFill = 0.25f * (levelId - 2);
        float targetFill = 0.25f * (levelId-1);

        walkingGolem.anchoredPosition = new Vector2(startBase, walkingGolem.anchoredPosition.y);
        barFill.fillAmount = startFill;

        fadeInOut.gameObject.SetActive(true);
        float startTimeFade = Time.unscaledTime;
        Color c = _max;
        // The clamped Lerp reaches exactly _min at t = 1, which ends the half-second fade. The
        // unscaled clock keeps it running while game time is paused.
        while(c!= _min)
        {
            float t = (Time.unscaledTime - startTimeFade) / (0.5f);
            t = Mathf.Clamp01(t);
            c = Color.Lerp(_max, _min, t);
            fadeInOut.color = c;
            yield return new WaitForEndOfFrame();
        }
        float startTime = Time.unscaledTime;
        while (Time.unscaledTime < startTime + 1)
        {
            float t = (Time.unscaledTime - startTime) / (1);
            t = Mathf.Clamp01(t);
            float newPos = Mathf.Lerp(startBase, targetBase, t);
            float newFill = Mathf.Lerp(startFill, targetFill, t);
            walkingGolem.anchoredPosition = new Vector2(newPos, walkingGolem.anchoredPosition.y);
            barFill.fillAmount = newFill;
            yield return new WaitForEndOfFrame();
        }
        // Snaps to the targets because the loop exits on time, usually before t has reached
        // exactly 1.
        walkingGolem.anchoredPosition = new Vector2(targetBase, walkingGolem.anchoredPosition.y);
        barFill.fillAmount = targetFill;

        medalToActivate.gameObject.SetActive(true);
        // The revealed medal is for the level just finished, levelId - 1. A Medal value of 1, 2 or
        // 3 picks bronze, silver or gold.
        DataManager.LevelData data = DataManager.GetLevelData(levelId - 1);

        switch (data.Medal)
        {
            case 1:
                medalToActivate.sprite = bronze;
                break;
            case 2:
                medalToActivate.sprite = silver;
                break;
            case 3:
                medalToActivate.sprite = gold;
                break;
            default:
                Debug.Log("test");
                break;
        }

        medalToActivate.gameObject.GetComponent<Animator>().SetTrigger("pop");

        // In the castle view the start button appears only here, after the new medal's pop has
        // been triggered.
        startButton.gameObject.SetActive(true);
    }

    public void Update()
    {
        if(Input.GetKeyUp(KeyCode.T))
        {
            // T key sets up the castle view for level index 2 with the current start action.
            Setup(MainMenu.LevelManager.Instance.levels[2],_startLevel,false,true);
        }
    }
}
