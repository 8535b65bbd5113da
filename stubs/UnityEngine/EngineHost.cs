// Stand-in for what Unity's player and scene files do (UnityEngine): registers scenes, makes prefabs, runs frames, feeds input, resets the engine.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host-facing side of the engine stand-in (used by host/ and tests/).
    /// <code>
    /// // Scenes and prefabs
    /// void RegisterScene(string name, Action build)  // build makes the scene's objects (they belong to it); SceneManager loads it by name
    /// void LoadScene(string name)                     // loads a registered scene at once, Single mode (the player's first scene)
    /// GameObject CreatePrefab(string name)            // a root in no scene: never updated, found or messaged; Instantiate makes live copies
    /// // The loop (only it advances Time)
    /// const float FrameTime = 1/60f
    /// void Frame()                                    // one frame of FrameTime unscaled seconds
    /// void Run(float seconds)                         // frames for that long (stops early once QuitRequested)
    /// bool QuitRequested                              // set by Application.Quit
    /// void Quit()                                     // the player's exit: OnApplicationQuit to every script, then OnDisable and OnDestroy
    /// void Reset()                                    // fresh engine (see Reset)
    /// // Input, seen from the next frame on, one change per finger/key per frame, in order
    /// void TouchBegin(Vector2 position, bool overUi = false)  // finger 0; overUi: EventSystem.IsPointerOverGameObject is true for it
    /// void TouchMove(Vector2 position)
    /// void TouchEnd()                                 // the mouse (position, button 0) follows the touch, as on mobile
    /// void TouchCancel()                              // the system cancels the touch (TouchPhase.Canceled)
    /// void KeyDown(KeyCode key), KeyUp(KeyCode key)   // Input.GetKeyDown/GetKeyUp
    /// // Device settings
    /// void SetScreen(int width, int height, float dpi)     // default 1920 x 1080, 400 dpi
    /// SystemLanguage SystemLanguage { get; set; }     // Application.systemLanguage, default GAME_SYSTEM_LANGUAGE or English
    /// // What the game did
    /// List&lt;string&gt; Errors       // Debug.LogError/LogException since Reset (exceptions in scripts are logged, as in Unity)
    /// List&lt;string&gt; OpenedUrls   // Application.OpenURL calls since Reset
    /// </code>
    /// Scenes: objects made while a builder runs wait until it returns, then get Awake/OnEnable (Start on
    /// the next frame), as a loaded scene's objects do; so a builder sets fields after AddComponent
    /// freely. A scene needs an object with an EventSystem component if scripts use EventSystem.current,
    /// and a Camera tagged "MainCamera" for Camera.main. Prefab contents: parent new objects under the
    /// prefab root before adding components, or make them inside a builder.
    /// Other stand-ins with static state reset it from Reset: Physics.Reset and Social.Reset are called
    /// here, others subscribe to the internal ResetHooks event (e.g. from their static constructor).
    /// </summary>
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Called by Reset for the static state of other stand-ins.</summary>
        internal static event Action ResetHooks;

        public static bool QuitRequested { get; set; }

        /// <summary>
        /// The player exits: as in Unity, every script gets OnApplicationQuit, then every object is
        /// destroyed (OnDisable, then OnDestroy).
        /// </summary>
        public static void Quit()
        {
            PlayerLoop.Quit();
        }

        #region Scenes and prefabs
        public static void RegisterScene(string name, Action build)
        {
            SceneManager.s_Builders[name] = build;
        }

        public static void LoadScene(string name)
        {
            SceneManager.LoadNow(name);
        }

        public static GameObject CreatePrefab(string name)
        {
            GameObject prefab = new GameObject(name, true);
            prefab.m_Scene = null;
            PlayerLoop.RefreshActive(prefab);
            return prefab;
        }
        #endregion

        #region Loop
        public static void Frame()
        {
            PlayerLoop.RunFrame(FrameTime);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// A fresh engine: every object is dropped (marked destroyed, no messages), no scenes or
        /// registrations, clocks at 0, input and settings at their defaults, Random seeded with 0,
        /// PlayerPrefs reloaded from Application.persistentDataPath (GAME_PERSISTENT_DATA_PATH).
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in PlayerLoop.Objects)
            {
                go.m_Destroyed = true;
            }
            foreach (Component c in PlayerLoop.Components)
            {
                c.m_Destroyed = true;
            }
            PlayerLoop.Reset();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            EventSystem.current = null;
            SetScreen(Screen.DefaultWidth, Screen.DefaultHeight, Screen.DefaultDpi);
            Application.s_SystemLanguage = Application.DeviceLanguage();
            Random.InitState(0);
            PlayerPrefs.Load();
            QuitRequested = false;
            Errors.Clear();
            OpenedUrls.Clear();
            Physics.Reset();
            Social.Reset();
            if (ResetHooks != null)
            {
                ResetHooks();
            }
        }
        #endregion

        #region Input
        public static void TouchBegin(Vector2 position, bool overUi = false)
        {
            Input.Feed('b', position, overUi);
        }

        public static void TouchMove(Vector2 position)
        {
            Input.Feed('m', position, false);
        }

        public static void TouchEnd()
        {
            Input.Feed('e', Vector2.zero, false);
        }

        public static void TouchCancel()
        {
            Input.Feed('c', Vector2.zero, false);
        }

        public static void KeyDown(KeyCode key)
        {
            Input.FeedKey('d', key);
        }

        public static void KeyUp(KeyCode key)
        {
            Input.FeedKey('u', key);
        }
        #endregion

        #region Device settings
        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.s_Width = width;
            Screen.s_Height = height;
            Screen.s_Dpi = dpi;
        }

        public static SystemLanguage SystemLanguage
        {
            get { return Application.s_SystemLanguage; }
            set { Application.s_SystemLanguage = value; }
        }
        #endregion
    }
}
