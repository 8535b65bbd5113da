/*
 * Runs the timing, saving and reporting for a trial level run, using "Special" as the analytics
 * category and the attempt data label. Start and finish work like the bonus variant, with one
 * extra step: a completed run also notifies StatsTracker that a trial is done. A death shows no
 * panel. It records a failed attempt, then ReloadLevel waits one real-time second, fades the black
 * screen in, waits another second, and asks the level manager to restart the trial. The
 * EndLevelTriggered flag lets only the first of death or finish act in a run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class LevelProgressionManagerTrials : LevelProgressionManager
{
    /// <summary>
    /// This Animator must have a state named "FadeIn", which ReloadLevel plays by name.
    /// </summary>
    public Animator blackScreenAnimator;
    public AnimationClip blackFadeIn;

    /// <summary>
    /// The scene name is read only on the non-additive reload path.
    /// </summary>
    public MainMenu.Level mainMenuLevel;

    public override void PlayerDied()
    {
        if (EndLevelTriggered)
            return;

        EndLevelTriggered = true;
        EndTime = Time.time;

        // Update leaderboards
        StatsTracker.OnPlayerDied();
        if (SocialManager.Instance != null)
            SocialManager.Instance.UpdateProgress();


        // Send game analytics
        if (MainMenu.LevelManager.Instance != null)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Special", "Level " + Level.levelId);
            DataManager.UpdateProgressionAttemptData(LevelData, false, "Special");
            DataManager.Save();
        }

        StartCoroutine(ReloadLevel());
    }

    IEnumerator ReloadLevel()
    {
        // Real-time waits keep their length even while Time.timeScale is changed, for example by
        // SlowTime.
        yield return new WaitForSecondsRealtime(1f);
        blackScreenAnimator.Play("FadeIn");

        yield return new WaitForSecondsRealtime(1f);

        // While this is true the trial is restarted inside the running scene. Set to false, the
        // scene named by mainMenuLevel is loaded asynchronously instead.
        var reloadAdditive = true; // Set to false to reload scene
        if (reloadAdditive)
        {
            MainMenu.LevelManager.Instance.OnRestartTrial(Level);
        }
        else
        {
            SceneManager.LoadSceneAsync(mainMenuLevel.sceneName);
        }
    }

    public override void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            StartTime = Time.time;

            StartPosition = col.transform.position;
            //populate analytics data
            if (Level != null)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Special", "Level " + Level.levelId);
            }

            RaiseOnLevelStartEvent();
        }
    }

    /// <summary>
    /// Called when player reach the end of the level
    /// </summary>
    public override void EndLevel()
    {
        if (EndLevelTriggered)
            return;

        Singleton<CameraManager>.instance.CameraFollow.enabled = false;

        EndLevelTriggered = true;
        EndTime = Time.time;
        // The elapsed time since the last trigger entry becomes the candidate best time and the
        // value in the design event.
        float time = EndTime - StartTime;

        StartCoroutine(SlowTime(0.5f, 2f));

        if (Level == null)
            return;

        // Update best time
        if (time < LevelData.BestTime)
        {
            LevelData.BestTime = time;
        }

        if (MainMenu.LevelManager.Instance != null)
        {
            // FirstDone is captured before the attempt is recorded, so the trial victory panel
            // gets the value from before this run.
            bool levelFirstDone = LevelData.FirstDone;

            DataManager.UpdateProgressionAttemptData(LevelData, true, "Special");
            DataManager.Save();

            StatsTracker.OnLevelCompleted(Level.levelId);
            // Called after OnLevelCompleted, so listeners to level completion are notified before
            // listeners to trial completion.
            StatsTracker.OnTrialCompleted();
            if (SocialManager.Instance != null)
                SocialManager.Instance.UpdateProgress();

            // Send game analytics
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Special", "Level " + Level.levelId);
            GameAnalytics.NewDesignEvent("Special:Time:Level" + Level.levelId, time);

            StartCoroutine(ShowPanelDelayed(delegate
            {
                MainMenu.LevelManager.Instance.ShowLevelVictoryPanelTrial(Level, LevelData, time, levelFirstDone);
            }, 0));
        }
    }
}
