using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    /// <summary>
    /// One level button on the world map: the level's identity, its scene, its medal times and the
    /// map images LevelManager updates (medal, stele button, unlock diamond).
    /// </summary>
    public class Level : MonoBehaviour
    {
        [Header("Level")]
        public int levelId;
        public int zoneId;
        public string sceneName;
        public string levelNameKey;
        public LevelTheme theme;
        public GameMode gameMode;

        /// <summary>
        /// Times in seconds to beat for the bronze, silver and gold medal.
        /// </summary>
        [Header("Medals")]
        public float timeOneStar;
        public float timeTwoStar;
        public float timeThreeStar;

        /// <summary>
        /// Gold medals needed before the level panel opens.
        /// </summary>
        public int requiredGoldMedalCount;

        [Header("Flow")]
        public bool rateUs;
        /// <summary>
        /// On a first win, continue goes straight into the next level instead of the map.
        /// </summary>
        public bool LoadNextLevelOnContinue;

        [Header("Map")]
        public Image medal;
        public Button button;
        public Image diamond;
        public WalkingGolemPath walkingGolemPath;
    }
}
