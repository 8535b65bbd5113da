/*
 * Keeps the game's whole save state in one in-memory object graph. The static constructor fills it
 * from a binary file under the persistent data path on first use of the class, and Save writes it
 * back. Because the constructor either loads the file or builds fresh defaults, every accessor can
 * assume the state object exists. Per-level records are created lazily by GetLevelData. The
 * counting, medal and progress helpers combine those records with the level lists held by
 * LevelManager, while the highest-level-reached values live in PlayerPrefs rather than in the
 * file.
 */
using System.Linq;
using MainMenu;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityToolbag;
using GameAnalyticsSDK;
using System.Threading;


/// <summary>
/// DataManager is a static class that loads up data from Binary File called data.db
/// </summary>
public static class DataManager
{
    #region Serializable classes
    /// <summary>
    /// Root of the serialized graph; changing its members can make files written earlier fail to
    /// deserialize, which sends the static constructor down its reset path.
    /// </summary>
    [Serializable]
    class GlobalData
    {
        public int ActiveZone { get; set; }
        public bool Tutorials { get; set; }
        public bool FpsLock { get; set; }
        public bool RateUsPopupDisabled { get; set; }
        public bool RateUsPopupFirstTimeAsked { get; set; }
        /// <summary>
        /// Holds one record per level id that has been looked up; GetLevelData appends to it, so
        /// the list only has entries for levels that were queried.
        /// </summary>
        public List<LevelData> LevelData { get; set; }
        public StatsData StatsData { get; set; }
        /// <summary>
        /// May be null after ResetProgression or in a loaded file; GetShopData and GetInventoryData
        /// create these on first access.
        /// </summary>
        public ShopData ShopData { get; set; }
        public InventoryData InventoryData { get; set; }
    }

    [Serializable]
    public class LevelData
    {
        public int LevelId { get; set; }
        /// <summary>
        /// float.MaxValue marks a level with no recorded finish, which is how new records start;
        /// UnlockLevelData sets it to 0.
        /// </summary>
        public float BestTime { get; set; }
        /// <summary>
        /// 0 means no medal, 1 bronze, 2 silver, 3 gold, as assigned by EndLevel and counted by
        /// GetMedalsCount.
        /// </summary>
        public byte Medal { get; set; }
        /// <summary>
        /// Counts failed runs since the last completion: new records start at 1, each failure adds
        /// one and a completion resets it to 0.
        /// </summary>
        public int Attempts { get; set; }
        /// <summary>
        /// Stays true until the level is first completed, unlocked or its trial finished; the
        /// completed-count helpers count records where it is false.
        /// </summary>
        public bool FirstDone { get; set; }
        public bool RateUsAsked { get; set; }
    }

    [Serializable]
    public class StatsData
    {
        public int DeathCount { get; set; }
        public int Stunned { get; set; }
        public int Burned { get; set; }
        public int Punched1 { get; set; }
        public int Punched2 { get; set; }
        public int Punched3 { get; set; }
        public int HoldPunched { get; set; }
    }

    [Serializable]
    public class InventoryData
    {
        /// <summary>
        /// Starts with an empty item list and empty strings, so a freshly built inventory has
        /// nothing equipped and no null values.
        /// </summary>
        public InventoryData()
        {
            Items = new List<Item>();
            EquippedItemId = string.Empty;
            EquippedSkinName = string.Empty;
        }

        public List<Item> Items { get; set; }
        public string EquippedItemId { get; set; }
        public string EquippedSkinName { get; set; }
    }

    [Serializable]
    public class ShopData
    {
        public ShopData()
        {
            PurchaseHistory = new List<PurchaseData>();
        }
        public List<PurchaseData> PurchaseHistory { get; set; }
    }

    [Serializable]
    public class PurchaseData
    {
        public string ItemId { get; set; }
        public int Cost { get; set; }
        public PurchasePaymentMethod PaymentMethod { get; set; }
    }

    public enum PurchasePaymentMethod
    {
        Gold = 0
    }
    #endregion

    #region Properties
    /// <summary>
    /// Set once in the static constructor and reused by every Save.
    /// </summary>
    private static string _path;
    /// <summary>
    /// The live state that every getter reads and every setter mutates directly; changes stay in
    /// memory until Save is called.
    /// </summary>
    private static GlobalData _data;
    /// <summary>
    /// Makes queued file writes from pool threads run one at a time.
    /// </summary>
    private static readonly object _saveLock = new object();
    /// <summary>
    /// Latest serialized snapshot; a queued write reads this field when it runs, so it writes
    /// whichever snapshot is newest at that moment.
    /// </summary>
    private static MemoryStream _saved;
    #endregion

    #region Getters and Setters
    /// <summary>
    /// Sums best times of all regular levels in the zone and returns false as soon as one has no
    /// recorded time, leaving time as a partial sum. GetLevelData creates records at float.MaxValue
    /// for unseen levels, so unplayed levels count as not done. Example: best times 12.5 and 30
    /// give true and 42.5; if the second were float.MaxValue the result is false with time 12.5.
    /// </summary>
    public static bool GetBestTimeByZone(int zoneId, out float time)
    {
        time = 0;
        foreach (var level in LevelManager.Instance.levels)
        {
            if (level != null && level.zoneId == zoneId)
            {
                LevelData levelData = DataManager.GetLevelData(level.levelId);
                //If one of the levels is not done, stop
                if (Mathf.Approximately(levelData.BestTime, float.MaxValue))
                {
                    return false;
                }
                time += levelData.BestTime;
            }
        }

        return true;
    }

    /// <summary>
    /// Unlike GetBestTimeByZone, unfinished levels are skipped instead of failing, so this returns
    /// a partial total over every regular level.
    /// </summary>
    public static float GetTotalBestTime()
    {
        float time = 0;
        foreach (var level in LevelManager.Instance.levels)
        {
            if (level != null)
            {
                var levelData = DataManager.GetLevelData(level.levelId);
                //A level not yet done has no time to add
                if (!Mathf.Approximately(levelData.BestTime, float.MaxValue))
                    time += levelData.BestTime;
            }
        }

        return time;
    }

    /// <summary>
    /// Replaces only the in-memory state; nothing reaches the file until Save, and the PlayerPrefs
    /// max-level values are left unchanged. ShopData and InventoryData stay null here and are
    /// recreated empty by their getters.
    /// </summary>
    public static void ResetProgression()
    {
        _data = new GlobalData
        {
            ActiveZone = 1,
            Tutorials = false,
            LevelData = new List<LevelData>(),
            StatsData = new StatsData()
        };
    }

    #region Max Level Reached
    /// <summary>
    /// Stored in PlayerPrefs instead of the save file, so ResetProgression does not clear it; a
    /// failed file load in the static constructor sets it to 0.
    /// </summary>
    public static int GetMaxLevelReached()
    {
        return PlayerPrefs.GetInt("maxLevelReached", 0);
    }

    /// <summary>
    /// Each zone gets its own key, with the zone number appended to the key name.
    /// </summary>
    public static int GetMaxLevelReachedByZone(int zone)
    {
        return PlayerPrefs.GetInt("maxLevelReached-zone-" + zone, 0);
    }

    /// <summary>
    /// Only ever raises the stored value unless aForceUpdate is set, which also allows lowering it.
    /// Example: stored 5, value 3 leaves 5; with aForceUpdate it becomes 3.
    /// </summary>
    public static void UpdateMaxLevelReached(int value, bool aForceUpdate = false)
    {
        int currentValue = PlayerPrefs.GetInt("maxLevelReached", 0);
        if (value > currentValue || aForceUpdate)
        {
            PlayerPrefs.SetInt("maxLevelReached", value);
        }
    }

    /// <summary>
    /// Same raise-only rule per zone, with no force option.
    /// </summary>
    public static void UpdateMaxLevelReachedByZone(int value, int zone)
    {
        int currentValue = PlayerPrefs.GetInt("maxLevelReached-zone-" + zone, 0);
        if (value > currentValue)
        {
            PlayerPrefs.SetInt("maxLevelReached-zone-" + zone, value);
        }
    }
    #endregion

    #region ActiveZone
    /// <summary>
    /// This accessor and the ones that follow read and write _data directly and never save.
    /// </summary>
    public static int GetActiveZone()
    {
        return _data.ActiveZone;
    }

    public static void SetActiveZone(int value)
    {
        _data.ActiveZone = value;
    }
    #endregion

    #region Tutorials
    public static bool IsTutorialsEnabled()
    {
        return _data.Tutorials;
    }

    public static void SetTutorials(bool value)
    {
        _data.Tutorials = value;
    }
    #endregion

    #region FpsLock
    public static bool IsFpsLockEnabled()
    {
        return _data.FpsLock;
    }

    public static void SetFpsLock(bool value)
    {
        _data.FpsLock = value;
    }
    #endregion

    #region Rate Us Pop Up
    public static bool IsRateUsPopupDisabled()
    {
        return _data.RateUsPopupDisabled;
    }

    public static bool IsRateUsPopupFirstTimeAsked()
    {
        return _data.RateUsPopupFirstTimeAsked;
    }

    public static void SetRateUsPopupDisabled(bool disabled)
    {
        _data.RateUsPopupDisabled = disabled;
    }

    /// <summary>
    /// Can only be set to true; nothing here clears it again.
    /// </summary>
    public static void SetRateUsPopupFirstTimeAsked()
    {
        _data.RateUsPopupFirstTimeAsked = true;
    }
    #endregion

    #region Stats Data
    /// <summary>
    /// Creates the record on demand so callers never receive null, for example when a loaded file
    /// lacks it.
    /// </summary>
    public static StatsData GetStatsData()
    {
        if (_data.StatsData == null)
        {
            _data.StatsData = new StatsData();
        }
        return _data.StatsData;
    }
    #endregion

    #region Shop Data
    /// <summary>
    /// ResetProgression does not set ShopData, so after a reset this returns a new empty one.
    /// </summary>
    public static ShopData GetShopData()
    {
        if (_data.ShopData == null)
        {
            _data.ShopData = new ShopData();
        }
        return _data.ShopData;
    }
    #endregion

    #region Inventory Data
    /// <summary>
    /// Also left null by ResetProgression; a new record has nothing equipped.
    /// </summary>
    public static InventoryData GetInventoryData()
    {
        if (_data.InventoryData == null)
        {
            _data.InventoryData = new InventoryData();
        }
        return _data.InventoryData;
    }
    #endregion

    #region Medals
    /// <summary>
    /// Counts only stored level records, one medal per level by its best result, into index 0
    /// bronze, 1 silver and 2 gold; medal 0 is ignored. Example: medals 3, 1, 3, 0 give {1, 0, 2}.
    /// </summary>
    public static int[] GetMedalsCount()
    {
        var medalArray = new int[3];
        foreach (var level in _data.LevelData)
        {
            if (level.Medal == 3)
            {
                medalArray[2]++;
            }
            else if (level.Medal == 2)
            {
                medalArray[1]++;
            }
            else if (level.Medal == 1)
            {
                medalArray[0]++;
            }
        }
        return medalArray;
    }

    /// <summary>
    /// Each of these three methods rescans the whole level list.
    /// </summary>
    public static int GetBronzeMedalsCount()
    {
        return GetMedalsCount()[0];
    }

    public static int GetSilverMedalsCount()
    {
        return GetMedalsCount()[1];
    }

    public static int GetGoldMedalsCount()
    {
        return GetMedalsCount()[2];
    }
    #endregion

    #region LevelData
    /// <summary>
    /// Never returns null: a missing id gets a default record that is stored at once, so every call
    /// can grow the list. The returned object is the stored one, so callers change save state by
    /// mutating it. If two records shared an id, the first in list order wins.
    /// </summary>
    public static LevelData GetLevelData(int levelId)
    {
        var query = from l in _data.LevelData where l.LevelId == levelId select l;
        var data = query.FirstOrDefault();
        if (data == null)
        {
            data = new LevelData { LevelId = levelId, Attempts = 1, BestTime = float.MaxValue, Medal = 0, FirstDone = true, RateUsAsked = false };
            _data.LevelData.Add(data);
            return data;
        }

        return data;
    }

    /// <summary>
    /// Marks the level as gold with zero time and completed without it being played; a best time of
    /// 0 adds nothing to totals but counts as done in GetBestTimeByZone.
    /// </summary>
    public static void UnlockLevelData(int levelId)
    {
        var data = GetLevelData(levelId);
        data.Medal = 3; //Gold
        data.BestTime = 0;
        data.FirstDone = false;
    }

    /// <summary>
    /// Only clears FirstDone, which is the flag GetCompletedTrialLevelCount counts.
    /// </summary>
    public static void FinishTrial(int levelId)
    {
        var data = GetLevelData(levelId);
        data.FirstDone = false;
    }
    #endregion

    #region General Data
    /// <summary>
    /// A failure adds one attempt. A completion sends the attempt count to analytics only the first
    /// time the level is completed, then resets the counter. Example: a new record starts at 1 and
    /// two failures make 3; the first success reports 3 under "Classic:Attempts:Level 7" for level
    /// 7 and sets Attempts to 0.
    /// </summary>
    public static void UpdateProgressionAttemptData(LevelData levelData, bool complete, string type = "Classic")
    {
        if (!complete)
        {
            levelData.Attempts++;
        }
        else
        {
            if (levelData.FirstDone)
            {
                levelData.FirstDone = false;
                Dispatcher.Invoke(() => GameAnalytics.NewDesignEvent(type + ":Attempts:Level " + levelData.LevelId, levelData.Attempts));
            }
            levelData.Attempts = 0;
        }
    }
    #endregion


    /// <summary>
    /// Counts summer bonus levels whose FirstDone is false; the lookup also creates records for any
    /// not yet stored, and the next three methods work the same way on their own lists.
    /// </summary>
    public static int GetCompletedSummerBonusLevels()
    {
        int levelCount = 0;
        foreach (var level in LevelManager.Instance.bonusLevelsSummer)
        {
            LevelData levelData = DataManager.GetLevelData(level.levelId);
            if (!levelData.FirstDone)
            {
                levelCount += 1;
            }
        }
        return levelCount;
    }

    public static int GetCompletedHalloweenBonusLevels()
    {
        int levelCount = 0;
        foreach (var level in LevelManager.Instance.bonusLevelsHalloween)
        {
            LevelData levelData = DataManager.GetLevelData(level.levelId);
            if (!levelData.FirstDone)
            {
                levelCount += 1;
            }
        }
        return levelCount;
    }

    public static int GetCompletedChristmasBonusLevels()
    {
        int levelCount = 0;
        foreach (var level in LevelManager.Instance.bonusLevelChristmas)
        {
            LevelData levelData = DataManager.GetLevelData(level.levelId);
            if (!levelData.FirstDone)
            {
                levelCount += 1;
            }
        }
        return levelCount;
    }

    public static int GetCompletedTrialLevelCount()
    {
        int levelCount = 0;
        foreach (var level in LevelManager.Instance.trialLevels)
        {
            LevelData levelData = DataManager.GetLevelData(level.levelId);
            if (!levelData.FirstDone)
            {
                levelCount += 1;
            }
        }
        return levelCount;
    }

    /// <summary>
    /// Counts gold medals among the zone's regular levels. If that count is 0, it tries the summer,
    /// Halloween and Christmas bonus lists in that order and stops at the first list that gives a
    /// nonzero count. On those bonus lists a completed level counts in place of a gold medal.
    /// Example: no regular gold but two completed summer levels in the zone returns 2 without
    /// checking the later lists.
    /// </summary>
    public static int GetGoldMedalCountByZone(int zoneId)
    {
        int levelCountWithGoldMedals = 0;
        foreach (var level in LevelManager.Instance.levels)
        {
            if (level != null && level.zoneId == zoneId)
            {
                var levelData = GetLevelData(level.levelId);
                if (levelData.Medal == 3)
                {
                    levelCountWithGoldMedals++;
                }
            } 
        }
        if (levelCountWithGoldMedals>0)
        {
            return levelCountWithGoldMedals;
        }
        foreach (var level in LevelManager.Instance.bonusLevelsSummer)
        {
            if (level != null && level.zoneId == zoneId)
            {
                var levelData = GetLevelData(level.levelId);
                if (!levelData.FirstDone)
                {
                    levelCountWithGoldMedals++;
                }
            }
        }
        if (levelCountWithGoldMedals>0)
        {
            return levelCountWithGoldMedals;
        }
        foreach (var level in LevelManager.Instance.bonusLevelsHalloween)
        {
            if (level != null && level.zoneId == zoneId)
            {
                var levelData = GetLevelData(level.levelId);
                if (!levelData.FirstDone)
                {
                    levelCountWithGoldMedals++;
                }
            }
        }
        if (levelCountWithGoldMedals>0)
        {
            return levelCountWithGoldMedals;
        }
        foreach (var level in LevelManager.Instance.bonusLevelChristmas)
        {
            if (level != null && level.zoneId == zoneId)
            {
                var levelData = GetLevelData(level.levelId);
                if (!levelData.FirstDone)
                {
                    levelCountWithGoldMedals++;
                }
            }
        }

        return levelCountWithGoldMedals;
    }

    /// <summary>
    /// Uses the same fallback order as GetGoldMedalCountByZone, taking the first list that has any
    /// level in this zone, so the two results describe the same list.
    /// </summary>
    public static int GetTotalLevelCountByZone(int zoneId)
    {
        int levelAmount = LevelManager.Instance.levels.Where(level => (level != null && level.zoneId == zoneId)).Count();
        if (levelAmount==0)
        {
            levelAmount = LevelManager.Instance.bonusLevelsSummer.Where((level) => (level != null && level.zoneId == zoneId)).Count();
        }
        if (levelAmount==0)
        {
            levelAmount = LevelManager.Instance.bonusLevelsHalloween.Where((level) => (level != null && level.zoneId == zoneId)).Count();
        }
        if (levelAmount==0)
        {
            levelAmount = LevelManager.Instance.bonusLevelChristmas.Where((level) => (level != null && level.zoneId == zoneId)).Count();
        }
        
        return levelAmount;
    }

    /// <summary>
    /// Gathers the PlayerPrefs max level, the gold count over all stored records and the completed
    /// trial count.
    /// </summary>
    public static float GetGlobalProgress()
    {
        var stats = GetStatsData();
        int maxLocationUnlocked = DataManager.GetMaxLevelReached();
        int goldMedals = DataManager.GetGoldMedalsCount();
        int trialsCount = GetCompletedTrialLevelCount();
        return GetGlobalProgress(maxLocationUnlocked, goldMedals, trialsCount);
    }

    /// <summary>
    /// These variants take one input from the caller instead of the saved state, so a progress
    /// value can be computed for a gold or trial amount other than the current one.
    /// </summary>
    public static float GetGlobalProgressWithGoldAmount(int aGoldMedalsAmount)
    {
        var stats = GetStatsData();
        int maxLocationUnlocked = DataManager.GetMaxLevelReached();
        int trialsCount = GetCompletedTrialLevelCount();
        return GetGlobalProgress(maxLocationUnlocked, aGoldMedalsAmount, trialsCount);
    }

    public static float GetGlobalProgressWithTrialAmount(int aTrialAmount)
    {
        var stats = GetStatsData();
        int maxLocationUnlocked = DataManager.GetMaxLevelReached();
        int goldMedals = DataManager.GetGoldMedalsCount();
        return GetGlobalProgress(maxLocationUnlocked, goldMedals, aTrialAmount);
    }
    
    /// <summary>
    /// Levels reached and gold medals share one denominator, the regular level count minus one plus
    /// all bonus levels, while trials use the trial count. Example: 21 regular and 9 bonus levels
    /// give 29; 10 reached is about 0.345, 5 gold about 0.172, and 3 of 6 trials 0.5. An empty list
    /// can make a denominator 0, and float division then yields infinity or NaN instead of
    /// throwing.
    /// </summary>
    public static float GetGlobalProgress(int aLevelsUnlocked, int aGoldMedalsAmount, int aTrialsCompleted)
    {
        float maxUnlock = LevelManager.Instance.levels.Count - 1;
        maxUnlock += LevelManager.Instance.bonusLevelsSummer.Count;
        maxUnlock += LevelManager.Instance.bonusLevelsHalloween.Count;
        maxUnlock += LevelManager.Instance.bonusLevelChristmas.Count;
        float unlockedLocationsPerc = (aLevelsUnlocked / maxUnlock);

        float goldMedalsNum = aGoldMedalsAmount;
        float maxGoldMedals = maxUnlock;
        float goldMedalsPerc = goldMedalsNum / maxGoldMedals;

        float trialsCompletedNum = aTrialsCompleted;
        float trialsMaxNum = LevelManager.Instance.trialLevels.Count;
        float trialsCompletedPerc = trialsCompletedNum / trialsMaxNum;

        return CalculateGlobalProgress(unlockedLocationsPerc, goldMedalsPerc, trialsCompletedPerc);
    }

    /// <summary>
    /// Weighted average with weights 2 for levels, 5 for gold medals and 3 for trials, divided by
    /// 10, so inputs in 0..1 give a result in 0..1. Example: 0.345, 0.172 and 0.5 give (0.69 + 0.86
    /// + 1.5) / 10, about 0.305.
    /// </summary>
    public static float CalculateGlobalProgress(float aLevelUnlockPerc, 
                                                float aGoldMedalPerc, 
                                                float aTrialsCompletedPerc)
    {
        float levelPercentageWeight = 2;
        float medalsPercentageWeight = 5;
        float trialMissionsPercentageWeight = 3;
        float totalWeight = levelPercentageWeight + medalsPercentageWeight + trialMissionsPercentageWeight;
        
        float percentUnlocked = ((aLevelUnlockPerc * levelPercentageWeight)
                                + (aGoldMedalPerc * medalsPercentageWeight)
                                + (aTrialsCompletedPerc * trialMissionsPercentageWeight))
                                / totalWeight;
        return percentUnlocked;
    }
    #endregion

    #region Save
    /// <summary>
    /// Serializes the whole state into a new buffer on the calling thread, so the snapshot matches
    /// _data at call time, then queues the disk write on the thread pool and returns at once.
    /// </summary>
    public static void Save()
    {
        BinaryFormatter save = new BinaryFormatter();
        MemoryStream saved = new MemoryStream();
        save.Serialize(saved, _data); //serializes our save here, on the thread that changes it
        _saved = saved;
        ThreadPool.QueueUserWorkItem(_ => {
            lock (_saveLock)
            {
                // File.Create truncates any existing file, so each write replaces the previous
                // save entirely.
                FileStream file = File.Create(_path); //creates file
                // MemoryStream.WriteTo copies the full buffer regardless of the stream's current
                // position.
                _saved.WriteTo(file); //writes the latest save
                file.Close();
            }
        });
    }
    #endregion

    #region Constructor
    /// <summary>
    /// Runs once, before the first use of any member. A readable file becomes the state. A
    /// deserialization failure logs the error, falls back to defaults and zeroes the PlayerPrefs
    /// max level, while the file itself stays as it is until the next Save. A missing file gives
    /// the same defaults without touching PlayerPrefs.
    /// </summary>
    static DataManager()
    {
        _path = Application.persistentDataPath + "/data.db";
        //if file exists
        if (File.Exists(_path))
        {
            BinaryFormatter load = new BinaryFormatter();
            FileStream file = File.Open(_path, FileMode.Open);
            try
            {
                _data = (GlobalData)load.Deserialize(file);
            }
            catch (Exception e)
            {
                Debug.LogError("EXCEPTION LOADING: " + e.Message);
                //if wrong save, reset the data
                _data = new GlobalData
                {
                    ActiveZone = 1,
                    Tutorials = false,
                    LevelData = new List<LevelData>(),
                    StatsData = new StatsData(),
                    ShopData = new ShopData(),
                    InventoryData = new InventoryData()
                };
                PlayerPrefs.SetInt("maxLevelReached", 0);
            }
            // Closed after both the success and the catch branch, so the file is released before
            // any later Save recreates it.
            file.Close();
        }
        else //if file doesn't exist
        {
            //reset the data
            _data = new GlobalData
            {
                ActiveZone = 1,
                Tutorials = false,
                LevelData = new List<LevelData>(),
                StatsData = new StatsData(),
                ShopData = new ShopData(),
                InventoryData = new InventoryData()
            };
        }
    }
    #endregion
}
