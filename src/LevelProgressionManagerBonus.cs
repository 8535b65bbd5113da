/*
 * Runs the timing, saving and reporting for a bonus level run. Entering this trigger with the
 * player starts the clock and sends a "Bonus" start event. PlayerDied and EndLevel share the
 * EndLevelTriggered flag, so only the first of them to fire in a run does anything. A death
 * records a failed attempt and shows the game-over panel after 2 seconds. A finish updates the
 * best time, records a successful attempt, reports the completion and the time, and then shows the
 * bonus victory panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class LevelProgressionManagerBonus : LevelProgressionManager
{

    public override void PlayerDied()
    {
        // EndLevel sets the same flag, so a death after the finish, or a second death, is ignored
        // here.
        if (EndLevelTriggered)
            return;

        EndLevelTriggered = true;

        RaiseOnPlayerDiedEvent();
        EndTime = Time.time;

        // Update leaderboards
        StatsTracker.OnPlayerDied();
        if (SocialManager.Instance != null)
            SocialManager.Instance.UpdateProgress();

        // Send game analytics
        if (MainMenu.LevelManager.Instance != null)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Bonus", "Level " + Level.levelId);

            DataManager.UpdateProgressionAttemptData(LevelData, false, "bonus");
            DataManager.Save();

            // This is the fraction of the level's X span that was covered: with MinX 0, MaxX 200
            // and the player at x 50, it gives 0.25.
            float levelProgress = (Player.Current.transform.position.x - MinX) / (MaxX - MinX);

            // The closure captures levelProgress as it is now, so the panel shown 2 seconds later
            // uses the position at the moment of death.
            StartCoroutine(ShowPanelDelayed(delegate
            {
                MainMenu.LevelManager.Instance.ShowGameOverPanel(Level, levelProgress);
            }, 2f));
        }
    }

    public override void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            // Each entry by the player resets the clock, so re-entering the trigger restarts the
            // timing.
            StartTime = Time.time;

            StartPosition = col.transform.position;
            //populate analytics data
            if (Level != null)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Bonus", "Level " + Level.levelId);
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
        // The elapsed time is measured from the last trigger entry: with StartTime 3.0 and EndTime
        // 45.5, the run took 42.5 seconds.
        float time = EndTime - StartTime;

        // The slowdown starts before the Level null check, so it runs even when no level data is
        // attached.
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
            //update leaderboards
            bool levelFirstDone = LevelData.FirstDone;

            DataManager.UpdateProgressionAttemptData(LevelData, true, "bonus");
            DataManager.Save();

            StatsTracker.OnLevelCompleted(Level.levelId);
            if (SocialManager.Instance != null)
                SocialManager.Instance.UpdateProgress();

            // Send game analytics
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Bonus", "Level " + Level.levelId, 1);

            GameAnalytics.NewDesignEvent("Bonus:Time:Level" + Level.levelId, time);

            StartCoroutine(ShowPanelDelayed(delegate
            {
                MainMenu.LevelManager.Instance.ShowLevelVictoryPanelBonus(Level, LevelData, time, levelFirstDone);
            }, 0));
        }
    }
}
