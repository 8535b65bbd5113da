/*
 * Shows a golem image on the world map that walks along the current level's path once the next
 * level is unlocked and enough medals are held. Awake subscribes to unlock events and places the
 * golem at the start or end of the current path, depending on the medal count. An unlock with too
 * few medals parks it at the path start and waits for better-medal events. Process fades it in,
 * waits, then hands it to the path to walk. World points are turned into screen points and written
 * as anchored positions.
 */
using System.Collections;
using System.Collections.Generic;
using MainMenu;
using UnityEngine;
using UnityEngine.UI;

public class WalkingGolem : MonoBehaviour
{
    public LevelManager levelManager;
    /// <summary>
    /// Movement speed in anchored-position units per second, read by the path's coroutine.
    /// </summary>
    public float speed; 

    public Image walkingGolem;

    public float waitTimeMedal;
    public float waitTimeNoMedal;
    public float fadingDuration;

    /// <summary>
    /// Unlocked level ids for which nothing happens.
    /// </summary>
    public List<int> levelsToIgnore;

    public Level current;
    public Level unlocked;

    public void Awake()
    {
        if (levelManager == null)
        {
            Debug.LogError("Missing reference to LevelManager");
            return;
        }

        levelManager.OnLevelUnlocked += OnLevelUnlocked;

        var levelMax = levelManager.LevelMax;

        // A level after the highest one must exist, so levelMax + 1 must be a valid index. A
        // levelMax of 0 leaves the golem as placed in the scene.
        if (levelMax != 0 && levelMax + 1 < levelManager.levels.Count)
        {
            walkingGolem.gameObject.SetActive(true);

            Level currentLevel = levelManager.levels[levelMax];
            Level unlockedLevel = levelManager.levels[levelMax + 1];

            // Medals entry 2 is the count compared with the next level's requiredGoldMedalCount.
            var medalCount = levelManager.Medals[2];
            if (medalCount < unlockedLevel.requiredGoldMedalCount)
            {
                // With a null camera, WorldToScreenPoint uses the point's x and y directly.
                walkingGolem.rectTransform.anchoredPosition = RectTransformUtility.WorldToScreenPoint(null, currentLevel.walkingGolemPath.positions[0]);
                // A scale of -1 on x mirrors the image so it faces left.
                walkingGolem.rectTransform.localScale =
                    currentLevel.walkingGolemPath.startOrientation == WalkingGolemPath.Orientation.FacingRight ? Vector3.one : new Vector3(-1, 1, 1);

                // With too few medals, the golem waits at the path start and listens for better
                // medals.
                levelManager.OnLevelBetterMedal += OnLevelBetterMedal;
            }
            else
            {
                // With enough medals, the golem sits at the path's last point with the end
                // orientation, as if it had already walked.
                walkingGolem.rectTransform.anchoredPosition = RectTransformUtility.WorldToScreenPoint(null, currentLevel.walkingGolemPath.positions[currentLevel.walkingGolemPath.positions.Count - 1]);
                walkingGolem.rectTransform.localScale =
                    currentLevel.walkingGolemPath.endOrientation == WalkingGolemPath.Orientation.FacingRight ? Vector3.one : new Vector3(-1, 1, 1);
            }
        }
    }

    private void OnLevelUnlocked(Level currentLevel, Level unlockedLevel, bool betterMedal)
    {
        // Checked before the medal test, so ignored levels get neither a walk nor a better-medal
        // subscription.
        if (levelsToIgnore.Contains(unlockedLevel.levelId))
        {
            return;
        }

        var medalCount = levelManager.Medals[2];
        if (medalCount < unlockedLevel.requiredGoldMedalCount)
        {
            walkingGolem.rectTransform.anchoredPosition = RectTransformUtility.WorldToScreenPoint(null, currentLevel.walkingGolemPath.positions[0]);
            walkingGolem.rectTransform.localScale =
                currentLevel.walkingGolemPath.startOrientation == WalkingGolemPath.Orientation.FacingRight ? Vector3.one : new Vector3(-1, 1, 1);

            levelManager.OnLevelBetterMedal += OnLevelBetterMedal;
        }
        else
        {
            StartCoroutine(Process(currentLevel, unlockedLevel, betterMedal));
        }
    }

    private IEnumerator Process(Level currentLevel, Level unlockedLevel, bool betterMedal)
    {
        // Fading runs synchronously to its first yield, so alpha is already 0 before the image is
        // activated and moved.
        StartCoroutine(Fading());

        walkingGolem.gameObject.SetActive(true);

        walkingGolem.rectTransform.localScale =
            currentLevel.walkingGolemPath.startOrientation == WalkingGolemPath.Orientation.FacingRight ? Vector3.one : new Vector3(-1, 1, 1);

        walkingGolem.rectTransform.anchoredPosition = RectTransformUtility.WorldToScreenPoint(null, currentLevel.walkingGolemPath.positions[0]);

        // Real-time wait, so it runs even at time scale 0; a better medal uses waitTimeMedal.
        yield return new WaitForSecondsRealtime(betterMedal ? waitTimeMedal : waitTimeNoMedal);

        // The walk itself runs as a coroutine on the current level's path.
        currentLevel.walkingGolemPath.MoveGolem(this);
    }

    IEnumerator Fading()
    {
        var startTime = Time.unscaledTime;

        Color c = walkingGolem.color;
        c.a = 0;
        walkingGolem.color = c;

        // Ends once alpha is exactly 1, which the clamp gives as soon as fadingDuration has
        // elapsed; e.g. with 0.5 s, alpha is 0.5 after 0.25 s.
        while (walkingGolem.color.a != 1)
        {
            float t = Mathf.Clamp01((Time.unscaledTime - startTime) / fadingDuration);
            // Lerp from 0 to 1 returns t, so alpha equals the elapsed fraction.
            float currentFactor = Mathf.Clamp01(Mathf.Lerp(0f, 1f, t));
            c.a = currentFactor;

            walkingGolem.color = c;

            yield return null;
        }
    }

    private void OnLevelBetterMedal(Level levelDone)
    {
        // Unsubscribes first, so each subscription handles at most one better-medal event; below
        // the requirement it subscribes again for the next one.
        levelManager.OnLevelBetterMedal -= OnLevelBetterMedal;
        var levelMax = levelManager.LevelMax;

        // levelMax + 1 must be a valid index into levels.
        Level unlockedLevel = levelManager.levels[levelMax + 1];

        var medalCount = levelManager.Medals[2];
        if (medalCount >= unlockedLevel.requiredGoldMedalCount)
        {
            // Passing false selects waitTimeNoMedal.
            StartCoroutine(Process(levelManager.levels[levelMax], unlockedLevel, false));
        }
        else
        {
            levelManager.OnLevelBetterMedal += OnLevelBetterMedal;
        }
    }
}
