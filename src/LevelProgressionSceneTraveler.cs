/*
 * Static holder that carries the chosen level, its saved data and the visual theme across scene
 * loads. The menu panels call Set before a level loads, and Reset clears it back to null and
 * Normal.
 */
using MainMenu;
using UnityEngine;

public static class LevelProgressionSceneTraveler
{
    private static Level _level;
    public static  Level Level { get { return _level; } }

    private static DataManager.LevelData _levelData;
    public static  DataManager.LevelData LevelData { get { return _levelData; } }

    private static LevelTheme _levelTheme;
    public static  LevelTheme LevelTheme { get { return _levelTheme; } }

    public static void Set(Level level, DataManager.LevelData levelData)
    {
        _level      = level;
        _levelData  = levelData;
        _levelTheme = level.theme;
        
        // special case for the halloween skin
        if(_levelTheme == LevelTheme.Normal && Singleton<InventoryManager>.instance.EquippedSkinName == "halloween")
        {
            _levelTheme = LevelTheme.Halloween;
        }
    }

    /// <summary>
    /// Falls back to GameMode.Normal when no level has been set.
    /// </summary>
    public static GameMode GetGameMode()
    {
        var mode = GameMode.Normal;
        if(Level != null)
        {
            mode = Level.gameMode;
        }
        return mode;
    }


    public static void Reset()
    {
        _level = null;
        _levelData = null;
        _levelTheme = LevelTheme.Normal;
    }

    /// <summary>
    /// Returns true when no level is set; otherwise it returns true only for ids up to the current
    /// level's id.
    /// </summary>
    public static bool IsLevelReached(int level)
    {
        if(Level != null)
        {
            return Level.levelId >= level;
        }
        return true;
    }
}
