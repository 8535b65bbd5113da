using MainMenu;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Host
{
    /// <summary>
    /// What a level scene's base holds for the level's own content (LevelContent): the level's
    /// identity, the golem and its controls, the input gestures, the HUD and the course. The course
    /// runs along +x from StartX (the progression trigger's near side) to EndX (its far side).
    /// </summary>
    public class LevelRig
    {
        public enum Layout
        {
            Plain,
            Trial,
            Bonus
        }

        #region Layers
        public const int PlayerLayer = 8;
        public const int EnemyLayer = 9;
        public const int InvulnerableLayer = 10;
        public const int GroundLayer = 11;
        /// <summary>The golem's hit box, apart from its body so layer-masked zones meet the golem once.</summary>
        public const int PlayerHitBoxLayer = 12;
        #endregion

        #region Level
        public string SceneName;
        public int LevelId;
        public Layout Kind;
        public GameMode Mode;
        public GameObject Root;
        public float StartX;
        public float EndX;
        #endregion

        #region Golem
        public GameObject Golem;
        public CharacterUserControl UserControl;
        public CharacterAttackUserControl AttackControl;
        public CharacterControlAnimatorSettings ControlAnimatorSettings;
        #endregion

        #region Input and HUD
        public SwipeGesture SwipeGesture;
        public TapGesture TapGesture;
        public DoubleTapGesture DoubleTapGesture;
        public Canvas Hud;
        public ButtonHandler PunchButton;
        public ButtonHandler GrabButton;
        public GameObject PauseButton;
        public FilterDisplayer FilterDisplayer;
        #endregion

        #region World
        public LevelProgressionManager Progression;
        public CameraManager CameraManager;
        #endregion
    }
}
