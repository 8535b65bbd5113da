/*
 * Runs the main menu's level flow from a single scene instance reached through Instance. A level
 * chosen in a panel is loaded additively on top of the menu scene, behind a black-screen fade and
 * a transition screen. It is activated only when that screen calls back. Finishing, losing,
 * pausing or restarting goes through the matching Show and On methods, which unload the level
 * scene and make the menu scene active again. After a win, coroutines replay the medal and unlock
 * animations on the menu's level icons. _levelMax, _medals, _lastLevel, _currentLevel and
 * _loadSceneAsync are shared across these steps, so _lastLevel must be set by a Show method or by
 * pausing before a restart or continue reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MainMenu
{
    public class LevelManager : MonoBehaviour
    {
        [Header("MainMenu")]
        public GameObject mainMenu;

        public TransitionScreen transitionScreen;

        public LevelVictoryPanel    levelVictory;
        public LevelVictoryPanelTrial    levelVictoryTrial;
        public LevelVictoryPanelBonus    levelVictoryBonus;
        [SerializeField] private NotificationPanel m_NotificationPanel;
        public GameOverPanel gameOverPanel;
        public GameObject    pausePanel;

        public GameObject levelWinParticleSystem;
        
        public AudioSource niveauValideAudio;
        public float       niveauValideDelay;
        
        public AudioSource nouveauNiveauAudio;
        public float       nouveauNiveauDelay;

        public TrialLevelWinEffects trialLevelWinEffects;

        public RateUsPopup rateUsPopup;

        public EquippedTrinketPanel equippedTrinketPanel;

        [Header("BlackScreenFade")]
        public Animator      blackScreenAnimator;
        public AnimationClip blackScreenFadeIn;
        public AnimationClip blackScreenFadeOut;

        /// <summary>
        /// Positions in levels match level ids, since the code reads levels[levelId], and
        /// UpdateLevels skips index 0, so id 1 sits at index 1.
        /// </summary>
        [Header("Levels")] 
        public List<Level> levels;
        public List<Level> trialLevels;

        public List<Level> bonusLevelsSummer;
        public List<Level> bonusLevelsHalloween;
        public List<Level> bonusLevelChristmas;

        [Header("UI")]
        public LevelPanel        levelPanel;
        public BonusLevelPanel   bonusLevelPanel;
        public NotEnoughMedalsPanel notEnoughMedalsPanel;
        public MedalCountDisplay goldMedalDiplay;

        public Sprite goldMedal;
        public Sprite silverMedal;
        public Sprite bronzeMedal;
        public Sprite stelesComplete;
        public Sprite stelesEmpty;

        public int LevelMax
        {
            get { return _levelMax; }
        }

        public int[] Medals
        {
            get { return _medals; }
        }

        public static LevelManager Instance
        {
            get { return _levelManager; }
        }

        public event Action<Level, Level, bool> OnLevelUnlocked;
        public event Action<Level>              OnLevelBetterMedal;
        public event Action<int, bool>          OnLevelBonusUnlocked;

        private int     _levelMax;
        /// <summary>
        /// Medal counts by kind, as returned by DataManager; ShowLevelPanel reads index 2 as the
        /// gold count.
        /// </summary>
        private int[]   _medals;
        private static LevelManager _levelManager;
        
        private Scene       _mainMenu;
        private Scene       _currentLevel;
        /// <summary>
        /// The level that a restart or continue acts on; it is set on victory, game over and pause.
        /// </summary>
        private Level       _lastLevel;
        
        /// <summary>
        /// Time.time of the last accepted Load, used to ignore a second start within one second.
        /// </summary>
        private float       _lastTimeStartLevel;
        private AsyncOperation  _loadSceneAsync;

        private bool _IsCurrentLevelTrial;
        public bool IsCurrentLevelTrial { get { return _IsCurrentLevelTrial; } }

        private int _NbRestart;
        public int NbRestart { get { return _NbRestart; } }

        [Header("Debug Editor")]
        public bool m_SkipLevelOneAtStart = true;

        private float _TimeScaleBeforePause;

        public void Awake()
        {
            // Captured before any level is loaded additively, so this is the menu scene that later
            // SetActiveScene calls return to.
            _mainMenu = SceneManager.GetActiveScene();
            _levelManager = this;
            _levelMax = DataManager.GetMaxLevelReached();
            _medals = DataManager.GetMedalsCount();
            UpdateLevels();
        }

        public void Start()
        {
            // No level reached yet means a new game, which goes straight into the first level
            // without showing the menu.
            if(_levelMax <= 0)
            {
                StartCoroutine(LoadFirstLevelForNewGame(levels[1]));
            }
        }

        public void ShowLevelVictoryPanel(Level level, DataManager.LevelData data, float time, bool betterMedal)
        {
            // The maximum is read before it is updated, so unlockedNewLevel compares against the
            // old value: with 4 reached, winning level 5 gives true and winning level 3 again
            // gives false.
            _levelMax = DataManager.GetMaxLevelReached();

            DataManager.UpdateMaxLevelReached(level.levelId, false);
            // Runs while _levelMax still holds the old value, so the newly unlocked icon stays
            // hidden for BurstMedalPopNewLevel to pop in; with betterMedal set, it also blanks
            // this level's medal and stele for the burst.
            UpdateLevels(level, betterMedal);
            
            
            
            var unlockedNewLevel = level.levelId > _levelMax;

            levelVictory.UpdateData(level, data, time, betterMedal, unlockedNewLevel);
            levelVictory.gameObject.SetActive(true);

            _lastLevel = level;
            // Refreshed after the panel is set up, so later reveals include the new level.
            _levelMax  = DataManager.GetMaxLevelReached();
        }

        public void ShowLevelVictoryPanelTrial(Level level, DataManager.LevelData data, float time, bool firstDone)
        {
            levelVictoryTrial.UpdateData(level, data, time, firstDone);
            levelVictoryTrial.gameObject.SetActive(true);
        }

        public void ShowLevelVictoryPanelBonus(Level level, DataManager.LevelData data, float time, bool firstDone)
        {
            // The same before-and-after comparison as for the main levels, but kept per zone.
            var maxLevelReachedByZone = DataManager.GetMaxLevelReachedByZone(level.zoneId);
            DataManager.UpdateMaxLevelReachedByZone(level.levelId, level.zoneId);
            var unlockedNewLevel = level.levelId > maxLevelReachedByZone;
            
            levelVictoryBonus.UpdateData(level, data, time, unlockedNewLevel, firstDone);
            levelVictoryBonus.gameObject.SetActive(true);
            _lastLevel = level;
        }

        private void UnloadCurrentLevel()
        {
            SceneManager.UnloadScene(_currentLevel.name);
            // Frees assets that only the unloaded level used.
            Resources.UnloadUnusedAssets();
        }

        public void OnRestart()
        {
            _NbRestart++;

            UpdateLevels();
            DataManager.Save();
            
            GameEvents.onGameResumed.Invoke();

            // The time scale is put back to 1 because a restart can come from the pause panel,
            // where it was set to 0.
            Time.timeScale = 1f;
            UnloadCurrentLevel();

            SceneManager.SetActiveScene (_mainMenu);
            levelVictory.gameObject.SetActive(false);
            levelVictoryBonus.gameObject.SetActive(false);
            gameOverPanel.Hide();
            pausePanel.SetActive(false);

            // Hands the same level back to LevelProgressionSceneTraveler, then reloads it with the
            // trial flag of the current run.
            var data = DataManager.GetLevelData(_lastLevel.levelId);
            LevelProgressionSceneTraveler.Set(_lastLevel, data);
            // Load clears the restart counter when it starts, so the count is put back after it.
            var restarts = _NbRestart;
            // StartCoroutine runs Load up to its first yield before returning, and the counter is
            // zeroed within that part.
            StartCoroutine(Load(_lastLevel, _IsCurrentLevelTrial));
            _NbRestart = restarts;
        }

        public void OnRestartTrial(Level level)
        {
            _NbRestart++;

            var data = DataManager.GetLevelData(level.levelId);
            LevelProgressionSceneTraveler.Set(level, data);
            // Reloads the same scene by name with no fade or transition screen, activating it as
            // soon as it loads; the restart counter is kept because Load is not used.
            var levelSceneName = _currentLevel.name;
            SceneManager.UnloadScene(levelSceneName);
            SceneManager.SetActiveScene (_mainMenu);

            var loadSceneAsync = SceneManager.LoadSceneAsync(levelSceneName, LoadSceneMode.Additive);
            // The handle is fetched again so that a later UnloadCurrentLevel targets the reloaded
            // scene.
            _currentLevel = SceneManager.GetSceneByName(levelSceneName);
            loadSceneAsync.allowSceneActivation = true;
        }

        public void ShowGameOverPanel(Level level, float progress)
        {
            gameOverPanel.Show(progress);
            _lastLevel = level;
        }
        
        public void OnContinueVictory()
        {
            // Once a level's RateUsAsked is set, the popup is not shown for it again, and it never
            // shows while disabled; on the popup path this method does not call
            // ExecuteContinueVictory.
            if(_lastLevel.rateUs && !DataManager.IsRateUsPopupDisabled() && !DataManager.GetLevelData(_lastLevel.levelId).RateUsAsked)
            {
                DataManager.GetLevelData(_lastLevel.levelId).RateUsAsked = true;
                // The first prompt ever plays the "full" animation and saves; later prompts play
                // the "fast" one.
                if(!DataManager.IsRateUsPopupFirstTimeAsked())
                {
                    DataManager.SetRateUsPopupFirstTimeAsked();
                    DataManager.Save();
                    rateUsPopup.gameObject.SetActive(true);
                    rateUsPopup.animator.SetTrigger("full");
                }
                else
                {
                    rateUsPopup.gameObject.SetActive(true);
                    rateUsPopup.animator.SetTrigger("fast");
                }
            }
            else
            {
                ExecuteContinueVictory();
            }
        }

        public void ExecuteContinueVictory()
        {
            if(equippedTrinketPanel != null)
            {
                equippedTrinketPanel.RefreshPastille();
            }

            UnloadCurrentLevel();
            levelVictory.gameObject.SetActive(false);

            // A first-time win on a level flagged LoadNextLevelOnContinue goes straight into the
            // next level without returning to the menu.
            if(LevelProgressionManager.Instance.WasFirstTimeDone && LevelProgressionSceneTraveler.Level.LoadNextLevelOnContinue) // if the player won for the first time the level
            {
                LoadNextLevel(LevelProgressionSceneTraveler.Level.levelId);
                return;
            }
            SceneManager.SetActiveScene (_mainMenu);
            Time.timeScale = 1f;
            // Re-read because the win may have changed the medal counts.
            _medals = DataManager.GetMedalsCount();
            goldMedalDiplay.UpdateCount(_lastLevel.zoneId, false);
            mainMenu.SetActive(true);
            gameOverPanel.Hide();
        
            // The animations start only after the menu is visible again.
            StartCoroutine(OnContinueVictoryCo());
        }

        private void LoadNextLevel(int aLevelId)
        {
            // Refreshes the icons with the _levelMax updated on victory.
            UpdateLevels();
            var index = GetLevelIndex(aLevelId);
            // Takes the entry after the won level in list order; GetLevelIndex gives -1 for an
            // unknown id, which here would pick levels[0].
            var levelToLoad = levels[index + 1];
            var data = DataManager.GetLevelData(levelToLoad.levelId);
            LevelProgressionSceneTraveler.Set(levelToLoad, data);
            StartCoroutine(Load(levelToLoad, false, true));
        }

        private int GetLevelIndex(int aLevelId)
        {
            // Linear search that skips null entries.
            for(int i = 0; i < levels.Count; i++)
            {
                var level = levels[i];
                if(level == null) continue;
                if(level.levelId == aLevelId)
                {
                    return i;
                }
            }
            return -1;
        }

        public void OnContinueVictoryTrials()
        {
            if(equippedTrinketPanel != null)
            {
                equippedTrinketPanel.RefreshPastille();
            }

            UnloadCurrentLevel();

            SceneManager.SetActiveScene (_mainMenu);
            Time.timeScale = 1f;
            mainMenu.SetActive(true);
            levelVictoryTrial.gameObject.SetActive(false);
            gameOverPanel.Hide();
            StartCoroutine(OnContinueVictoryTrialsCo());
        }
        
        public void OnContinueVictoryBonus()
        {
            if(equippedTrinketPanel != null)
            {
                equippedTrinketPanel.RefreshPastille();
            }

            UnloadCurrentLevel();

            SceneManager.SetActiveScene(_mainMenu);
            Time.timeScale = 1f;
            _medals        = DataManager.GetMedalsCount();
            goldMedalDiplay.UpdateCount(_lastLevel.zoneId, false);
            mainMenu.SetActive(true);
            levelVictoryBonus.gameObject.SetActive(false);
            gameOverPanel.Hide();

            StartCoroutine(OnContinueVictoryBonusCo());
        }

        private IEnumerator OnContinueVictoryCo()
        {
            // Reads the level and the flags that LevelVictoryPanel.UpdateData stored.
            var levelId    = levelVictory.level.levelId;
            var levelData = DataManager.GetLevelData(levelId);

            if(levelVictory.betterMedal)
            {
                // A medal value of 3 is gold, so the gold progress notice appears only when this
                // win raised the medal to gold.
                if(levelData.Medal == 3) // gold
                {
                        m_NotificationPanel.DisplayGoldMedalProgress();
                        
                }
            }
            
            // Waits for the fade back to the menu before any animation plays.
            yield return StartCoroutine(BlackScreenOut());
            if(levelVictory.unlockedNewLevel)
            {
                // Victory of last level
                if(levelVictory.level.levelId +1 >= levels.Count)
                {
                    // With 21 entries, winning level 20 gives 21 >= 21, so there is no next icon
                    // and only the burst plays.
                    StartCoroutine(Burst(levels[levelVictory.level.levelId]));
                }
                else
                {
                    // Listeners are told about the unlock before the animation starts.
                    if(OnLevelUnlocked != null)
                        OnLevelUnlocked(levels[levelVictory.level.levelId], levels[levelVictory.level.levelId + 1], levelVictory.betterMedal);
                    
                    StartCoroutine(BurstMedalPopNewLevel(levels[levelVictory.level.levelId], levels[levelVictory.level.levelId + 1], levelVictory.betterMedal));
                }
                
            }
            else if(levelVictory.betterMedal)
            {
                // With no unlock, a better medal only replays the burst on this level's icon; with
                // neither flag set, nothing plays.
                if(OnLevelBetterMedal != null)
                    OnLevelBetterMedal(levels[levelVictory.level.levelId]);
                
                StartCoroutine(Burst(levels[levelVictory.level.levelId]));
            }
        }

        private IEnumerator OnContinueVictoryTrialsCo()
        {
            yield return StartCoroutine(BlackScreenOut());
            // The effects and the notice appear only on the first completion of a trial.
            if(levelVictoryTrial.firstDone)
            {
                trialLevelWinEffects.Launch(levelVictoryTrial.level);
                m_NotificationPanel.DisplayTrialProgress();
            }
        }
        
        private IEnumerator OnContinueVictoryBonusCo()
        {
            yield return StartCoroutine(BlackScreenOut());
            
            if(levelVictoryBonus.unlockedNewLevel)
            {
                // Fires for a bonus level beyond the zone's previous maximum.
                OnLevelBonusUnlocked(levelVictoryBonus.level.levelId, levelVictoryBonus.firstDone);
            }
            
            if(levelVictoryBonus.firstDone)
            {
                // The same burst sequence as Burst, but with 0.45 s and 0.1 s gaps and no camera
                // shake; the realtime waits ignore Time.timeScale.
                levelVictoryBonus.level.medal.gameObject.SetActive(false);

                yield return new WaitForSecondsRealtime(0.5f);

                levelVictoryBonus.level.GetComponent<Animator>().SetTrigger("burst");

                niveauValideAudio.PlayDelayed(niveauValideDelay);
                
                yield return new WaitForSecondsRealtime(0.45f);

                levelWinParticleSystem.transform.position = levelVictoryBonus.level.gameObject.transform.position;
                levelWinParticleSystem.SetActive(true);
                
                yield return new WaitForSecondsRealtime(0.1f);

                levelVictoryBonus.level.button.image.sprite = stelesComplete;

                yield return new WaitForSecondsRealtime(0.5f);

                levelVictoryBonus.level.medal.gameObject.SetActive(true);
                levelVictoryBonus.level.medal.GetComponent<Animator>().SetTrigger("start");

                yield return new WaitForSecondsRealtime(4f);
                
                levelWinParticleSystem.SetActive(false);
            }
        }

        public void OnContinueGameOver()
        {
            // Saves and returns to the menu without any medal animation.
            DataManager.Save();
            GameEvents.onGameResumed.Invoke();

            Time.timeScale = 1f;
            UnloadCurrentLevel();
            
            SceneManager.SetActiveScene(_mainMenu);
            mainMenu.SetActive(true);
            pausePanel.SetActive(false);
            levelVictory.gameObject.SetActive(false);
            gameOverPanel.Hide();
        }

        public void ShowLevelPanel(Level level)
        {
            // A level needing 10 gold medals with 7 owned opens the not-enough panel with 3,
            // instead of the level panel.
            var goldMedalCount = _medals[2];
            if(goldMedalCount < level.requiredGoldMedalCount)
            {
                notEnoughMedalsPanel.Show(level.requiredGoldMedalCount - goldMedalCount);
                return;
            }
            levelPanel.UpdateData(level);
            levelPanel.gameObject.SetActive(true);
        }

        public void ShowBonusLevelPanel(Level level)
        {
            bonusLevelPanel.UpdateData(level);
            bonusLevelPanel.gameObject.SetActive(true);
        }

        public void ShowPausePanel()
        {
            GameEvents.onGamePaused.Invoke();

            pausePanel.SetActive(true);
            // Stores the current scale so OnResumeGame restores it exactly rather than assuming 1.
            _TimeScaleBeforePause = Time.timeScale;
            Time.timeScale = 0f;
            // Recorded so that a restart from the pause panel reloads this level.
            _lastLevel = LevelProgressionManager.Instance.Level;
        }

        public void OnResumeGame()
        {
            GameEvents.onGameResumed.Invoke();

            pausePanel.SetActive(false);
            Time.timeScale = _TimeScaleBeforePause;
        }

        public void OnStartRunning(LevelPanel levelPanel)
        {
            // LevelPanel.UpdateData has already handed this level to
            // LevelProgressionSceneTraveler.
            StartCoroutine(Load(levelPanel.level));
        }
        
        public void OnStartRunningBonus(BonusLevelPanel bonusLevelPanel)
        {
            StartCoroutine(Load(bonusLevelPanel.level));
        }

        public void OnStartSpecial(Level level)
        {
            var data = DataManager.GetLevelData(level.levelId);
            // Special levels set the traveler here and always load as trials.
            LevelProgressionSceneTraveler.Set(level, data);
            StartCoroutine(Load(level, true));
        }

        public void OnBackButton()
        {
            levelPanel.gameObject.SetActive(false);
            bonusLevelPanel.gameObject.SetActive(false);
        }

        private IEnumerator BlackScreenIn()
        {
            blackScreenAnimator.gameObject.SetActive(true);
            blackScreenAnimator.Play("FadeIn");
            // WaitForSeconds follows Time.timeScale, so the fade only finishes while time is
            // running; the animator object is switched off once the clip length has passed.
            yield return new WaitForSeconds(blackScreenFadeIn.length);
            blackScreenAnimator.gameObject.SetActive(false);
        }

        private IEnumerator BlackScreenOut()
        {
            blackScreenAnimator.gameObject.SetActive(true);
            blackScreenAnimator.Play("FadeOut");
            yield return new WaitForSeconds(blackScreenFadeOut.length);
            blackScreenAnimator.gameObject.SetActive(false);
        }

        private IEnumerator Load(Level level, bool isTrial = false, bool loadOnContinue = false)
        {
            // These run before the one-second guard, so a rejected call still resets the restart
            // counter and the trial flag.
            _NbRestart = 0;
            _IsCurrentLevelTrial = isTrial;
            // A start accepted at 10.0 s blocks another call at 10.6 s, because 11.0 > 10.6.
            if(_lastTimeStartLevel + 1 > Time.time)
                yield break;
            
            _lastTimeStartLevel = Time.time;
            yield return StartCoroutine(BlackScreenIn());

            _loadSceneAsync = SceneManager.LoadSceneAsync(level.sceneName, LoadSceneMode.Additive);
            // GetSceneByName gives the handle whose name UnloadCurrentLevel later uses.
            _currentLevel = SceneManager.GetSceneByName(level.sceneName);
            // Activation is held so the scene loads in the background while the transition screen
            // shows; StartLevelActivationCo releases it.
            _loadSceneAsync.allowSceneActivation = false;

            levelPanel.gameObject.SetActive(false);
            bonusLevelPanel.gameObject.SetActive(false);
            trialLevelWinEffects.Stop();
            mainMenu.SetActive(false);

            transitionScreen.gameObject.SetActive(true);

            yield return StartCoroutine(BlackScreenOut());
            // The screen receives the callback that starts activation, and isTrial and
            // loadOnContinue are forwarded to it.
            transitionScreen.Setup(level, OnStartLevelLoadingButtonClicked, isTrial, loadOnContinue);

            while(!_loadSceneAsync.isDone)
            {
                // With activation held back, Unity stops loading at progress 0.9, so this is the
                // "ready" signal. It is given once; the level then starts from the screen.
                if(_loadSceneAsync.progress == 0.9f)
                {
                    transitionScreen.OnLevelIsReady();
                    yield break;
                }
                yield return null;
            }
        }

        private IEnumerator LoadFirstLevelForNewGame(Level firstLevel)
        {
            // Data is read for id 1, matching the levels[1] that Start passes in.
            var data = DataManager.GetLevelData(1);
            LevelProgressionSceneTraveler.Set(firstLevel, data);
            _loadSceneAsync = SceneManager.LoadSceneAsync(firstLevel.sceneName, LoadSceneMode.Additive);
            _currentLevel = SceneManager.GetSceneByName(firstLevel.sceneName);
            _loadSceneAsync.allowSceneActivation = false;

            // There is no fade-in here because the menu was never shown.
            levelPanel.gameObject.SetActive(false);
            mainMenu.SetActive(false);

            transitionScreen.gameObject.SetActive(true);
            transitionScreen.Setup(firstLevel, OnStartLevelLoadingButtonClicked, false, false);

            yield return StartCoroutine(BlackScreenOut());

            while(!_loadSceneAsync.isDone)
            {
                if(_loadSceneAsync.progress == 0.9f)
                {
                    // A new game has no confirm button to press, so it starts once, as soon as the
                    // level is ready.
                    OnStartLevelLoadingButtonClicked();
                    yield break;
                }
                yield return null;
            }
        }

        private void OnStartLevelLoadingButtonClicked()
        {
            StartCoroutine(StartLevelActivationCo());
        }

        private IEnumerator StartLevelActivationCo()
        {
            // The black screen covers the switch, so the menu is not seen while the level appears.
            yield return StartCoroutine(BlackScreenIn());

            transitionScreen.Hide();
            // Once activation is allowed, the pending operation completes and the level scene
            // finishes loading.
            _loadSceneAsync.allowSceneActivation = true;
        }

        private void UpdateLevels(Level current = null, bool betterMedal = false)
        {
            // Starts at 1, skipping index 0.
            for(var i = 1; i < levels.Count; i++)
            {
                var l = levels[i];

                //Reveal level that can be played
                if(l.levelId <= _levelMax + 1)
                {
                    // Levels up to one past the maximum reached are shown, so the next unplayed
                    // level is playable; the rest are hidden.
                    l.gameObject.SetActive(true);

                    //Show rank and completion
                    var levelData = DataManager.GetLevelData(l.levelId);
                    // Each icon is reset to a hidden bronze medal and then raised by the checks
                    // below, with later checks overwriting the sprite. With limits of 30, 20 and
                    // 15 s, a best of 18 s ends on silver. A level with no finish keeps its medal
                    // hidden.
                    l.medal.sprite = bronzeMedal;
                    l.medal.gameObject.SetActive(false);

                    //Got bronze
                    if(levelData.BestTime < l.timeOneStar)
                    {
                        l.medal.gameObject.SetActive(true);
                        l.medal.sprite = bronzeMedal;
                        l.button.image.sprite = stelesComplete;
                    }

                    //Got silver
                    if(levelData.BestTime < l.timeTwoStar)
                    {
                        l.medal.sprite = silverMedal;
                    }

                    //Got gold
                    if(levelData.BestTime < l.timeThreeStar)
                    {
                        l.medal.sprite = goldMedal;
                    }
                }
                else
                {
                    l.gameObject.SetActive(false);
                }
            }

            if(current != null && betterMedal)
            {
                // Hides the freshly earned medal and empties the stele so that Burst or
                // BurstMedalPopNewLevel can reveal them with an animation.
                current.medal.gameObject.SetActive(false);
                current.button.image.sprite = stelesEmpty;
            }
        }

        private IEnumerator BurstMedalPopNewLevel(Level currentLevel, Level unlockedLevel, bool betterMedal)
        {
            // The unlocked icon is hidden and its diamond made transparent so it can pop in at the
            // end.
            unlockedLevel.gameObject.SetActive(false);
            unlockedLevel.medal.gameObject.SetActive(false);
            unlockedLevel.diamond.color = new Color(1,1,1,0);

            // The burst on the won level runs first only when the medal improved; otherwise only
            // the pop plays, after a 0.5 s wait.
            if(betterMedal)
            {
                currentLevel.medal.gameObject.SetActive(false);
                yield return new WaitForSecondsRealtime(0.5f);

                currentLevel.GetComponent<Animator>().SetTrigger("burst");
                
                niveauValideAudio.PlayDelayed(niveauValideDelay);

                yield return new WaitForSecondsRealtime(0.3f);

                MainMenuCameraShake.Shake();

                levelWinParticleSystem.transform.position = currentLevel.gameObject.transform.position;
                levelWinParticleSystem.SetActive(true);

                yield return new WaitForSecondsRealtime(0.2f);

                currentLevel.button.image.sprite = stelesComplete;

                yield return new WaitForSecondsRealtime(0.5f);

                currentLevel.medal.gameObject.SetActive(true);
                currentLevel.medal.GetComponent<Animator>().SetTrigger("start");

                yield return new WaitForSecondsRealtime(0.5f);
            }

            yield return new WaitForSecondsRealtime(0.5f);

            unlockedLevel.gameObject.SetActive(true);
            unlockedLevel.GetComponent<Animator>().SetTrigger("pop");
            
            nouveauNiveauAudio.PlayDelayed(nouveauNiveauDelay);

            yield return new WaitForSecondsRealtime(3f);

            // Switched off after 3 s on both paths, though the particles were only turned on in
            // the better-medal path.
            levelWinParticleSystem.SetActive(false);

        }

        private IEnumerator Burst(Level level)
        {
            // Hides the medal, then bursts the icon with sound at 0.5 s. The camera shakes and
            // particles start at 0.8 s. The stele is marked complete at 1.0 s, and the medal is
            // shown and animated at 1.5 s. The particles stop 4 s later, and all waits are
            // realtime.
            level.medal.gameObject.SetActive(false);

            yield return new WaitForSecondsRealtime(0.5f);

            level.GetComponent<Animator>().SetTrigger("burst");

            niveauValideAudio.PlayDelayed(niveauValideDelay);

            yield return new WaitForSecondsRealtime(0.3f);

            MainMenuCameraShake.Shake();

            levelWinParticleSystem.transform.position = level.gameObject.transform.position;
            levelWinParticleSystem.SetActive(true);

            yield return new WaitForSecondsRealtime(0.2f);

            level.button.image.sprite = stelesComplete;

            yield return new WaitForSecondsRealtime(0.5f);

            level.medal.gameObject.SetActive(true);
            level.medal.GetComponent<Animator>().SetTrigger("start");

            yield return new WaitForSecondsRealtime(4f);

            levelWinParticleSystem.SetActive(false);
        }
    }
}
