/*
 * Runs one level attempt in the scene through this object's trigger collider. The player entering
 * starts the timer, and leaving far enough from the entry point ends the level. A single
 * _endLevelTriggered flag lets only the first of death or finish record results. Level, theme and
 * save record come from LevelProgressionSceneTraveler in Awake. Either outcome updates that record
 * through DataManager, saves, sends analytics and shows a panel after a real-time delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using MainMenu;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelProgressionManager : MonoBehaviour
{
    private float _startTime = 0f, _endTime = 0f;
    private Level _level;
    private DataManager.LevelData _levelData;
    private LevelTheme _levelTheme;
    private Vector3 _startPosition = Vector3.zero;
    private static LevelProgressionManager _instance;
    private bool _endLevelTriggered;
    public float popupDelay;
    public bool WasFirstTimeDone;

    public event Action OnLevelStarted;
    public event Action OnLevelEnd;
    public event Action OnPlayerDied;

    public static LevelProgressionManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public Level Level
    {
        get
        {
            return _level;
        }
    }

    public DataManager.LevelData LevelData
    {
        get
        {
            return _levelData;
        }
    }

    public LevelTheme LevelTheme
    {
        get
        {
            return _levelTheme;
        }
    }

    public float MinX
    {
        get;
        private set;
    }

    public float MaxX
    {
        get;
        private set;
    }

    public float StartTime
    {
        get
        {
            return _startTime;
        }
        set
        {
            _startTime = value;
        }
    }

    public float EndTime
    {
        get
        {
            return _endTime;
        }
        set
        {
            _endTime = value;
        }
    }

    public Vector3 StartPosition
    {
        get
        {
            return _startPosition;
        }
        set
        {
            _startPosition = value;
        }
    }

    public bool EndLevelTriggered
    {
        get { return _endLevelTriggered; }
        set { _endLevelTriggered = value; }
    }

    /// <summary>
    /// Copies the traveler's values before Start resets it, so this ordering is required; MinX and
    /// MaxX come from this object's collider and bound the progress fraction reported on death.
    /// </summary>
    public void Awake()
    {
        _instance = this;
        _endLevelTriggered = false;

        _level = LevelProgressionSceneTraveler.Level;
        _levelTheme = LevelProgressionSceneTraveler.LevelTheme;
        _levelData = LevelProgressionSceneTraveler.LevelData;

        //score threshold calc
        MinX = GetComponent<Collider>().bounds.min.x;
        MaxX = GetComponent<Collider>().bounds.max.x;
    }

    public void Start()
    {
        Player.Current.health.onDeath.AddListener(PlayerDied);
        LevelProgressionSceneTraveler.Reset();
    }
    /// <summary>
    /// Ignored once the level has ended. levelProgress is the player's x as a fraction of the
    /// collider width, for example MinX 0, MaxX 200 and player at 50 give 0.25, and it falls
    /// outside 0..1 beyond the bounds. The game over panel appears after popupDelay plus 2 real
    /// seconds.
    /// </summary>
    public virtual void PlayerDied()
    {
        if (_endLevelTriggered)
        {
            return;
        }
        _endLevelTriggered = true;
        if (OnPlayerDied != null)
        {
            OnPlayerDied();
        }
        _endTime = Time.time;
        StatsTracker.OnPlayerDied();
        if (SocialManager.Instance != null)
        {
            SocialManager.Instance.UpdateProgress();
        }
        if (LevelManager.Instance != null)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Classic", "Level " + _level.levelId);
            DataManager.UpdateProgressionAttemptData(_levelData, false);
            DataManager.Save();
            float levelProgress = (Player.Current.transform.position.x - MinX) / (MaxX - MinX);
            StartCoroutine(ShowPanelDelayed(() => 
            LevelManager.Instance.ShowGameOverPanel(_level, levelProgress), 2));
        }
    }

    /// <summary>
    /// Each entry by the player restarts the timer and the recorded start position.
    /// </summary>
    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            _startTime = Time.time;
            _startPosition = col.transform.position;
            if (_level != null)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Classic", "Level " + _level.levelId);
            }
            RaiseOnLevelStartEvent();
        }
    }

    public void RaiseOnLevelStartEvent()
    {
        if (OnLevelStarted != null)
        {
            OnLevelStarted();
        }
    }

    public void RaiseOnPlayerDiedEvent()
    {
        if (OnPlayerDied != null)
        {
            OnPlayerDied();
        }
    }

    /// <summary>
    /// Leaving within 20 units of the recorded entry position does nothing; farther away calls
    /// EndLevel and then raises OnLevelEnd, even when EndLevel returned early because the run had
    /// already ended.
    /// </summary>
    public void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Player") && Vector3.Distance(_startPosition, col.transform.position) > 20)
        {
            EndLevel();
            if (OnLevelEnd != null)
            {
                OnLevelEnd();
            }
        }
    }

    /// <summary>
    /// The time slowdown starts even when there is no level, which returns before any medal or save
    /// work.
    /// </summary>
    public virtual void EndLevel()
    {
        if (_endLevelTriggered)
        {
            return;
        }
        CameraManager.instance.CameraFollow.enabled = false;
        _endLevelTriggered = true;
        _endTime = Time.time;
        float time = _endTime - _startTime;
        StartCoroutine(SlowTime(0.5f, 2f));
        if (_level == null)
        {
            return;
        }
        int medal = 0; //1 - bronze, 2 - silver, 3 - gold
        // Thresholds are strict and checked from fastest down. Example: timeThreeStar 30,
        // timeTwoStar 40 and timeOneStar 50 give medal 2 for 35 s and 0 for 50 s.
        if (time < _level.timeThreeStar)
        {
            medal = 3;
        }
        else if (time < _level.timeTwoStar)
        {
            medal = 2;
        }
        else if (time < _level.timeOneStar)
        {
            medal = 1;
        }

        bool betterMedal = false;
        // Best time and medal improve independently; betterMedal is set only for a strictly higher
        // medal.
        if (time < _levelData.BestTime)
        {
            _levelData.BestTime = time;
        }
        if (medal > _levelData.Medal)
        {
            betterMedal = true;
            _levelData.Medal = (byte)medal;
            if (medal == 3)
            {
                StatsTracker.OnGoldMedalCountChanged();
            }
        }
        // Read before UpdateProgressionAttemptData clears FirstDone, so it still tells whether
        // this was the first completion.
        WasFirstTimeDone = _levelData.FirstDone;
        if (LevelManager.Instance != null)
        {
            DataManager.UpdateProgressionAttemptData(_levelData, true);
            DataManager.Save();
            StatsTracker.OnLevelCompleted(_level.levelId);
            if (SocialManager.Instance != null)
            {
                SocialManager.Instance.UpdateProgress();
            }

            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Classic", "Level " + _level.levelId, medal);
            GameAnalytics.NewDesignEvent("Classic:Time:Level" + _level.levelId, time);

            StartCoroutine(ShowPanelDelayed(() => 
            LevelManager.Instance.ShowLevelVictoryPanel(_level, _levelData, time, betterMedal)));
        }
    }

    /// <summary>
    /// Blocks animator resets, then lerps timeScale from 1 toward the target over duration unscaled
    /// seconds and snaps to the target once at or below it. Example: target 0.5, duration 2 gives
    /// 0.75 after 1 s; starting at or below the target skips the loop.
    /// </summary>
    public IEnumerator SlowTime(float timeScaleTarget, float duration)
    {
        Player.Current.controlAnimatorSettings.resetBlocked = true;

        float startTime = Time.unscaledTime;
        while (Time.timeScale > timeScaleTarget)
        {
            float t = (Time.unscaledTime - startTime) / duration;
            t = Mathf.Clamp01(t);
            float newTimeScale = Mathf.Lerp(1.0f, timeScaleTarget, t);
            newTimeScale = Mathf.Clamp01(newTimeScale);

            Time.timeScale = newTimeScale;
            yield return new WaitForEndOfFrame();
        }
        Time.timeScale = timeScaleTarget;
    }

    /// <summary>
    /// Waits in real time, so the slowed timeScale does not stretch the delay.
    /// </summary>
    public IEnumerator ShowPanelDelayed(Action action, float delay = 0)
    {
        yield return new WaitForSecondsRealtime(popupDelay + delay);
        action();
    }
}
