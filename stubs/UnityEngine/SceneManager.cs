// Stand-in for Unity's SceneManager, Scene and AsyncOperation (UnityEngine(.SceneManagement)): scenes built by host-registered builders.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A scene load in progress: progress rises over a few frames and holds at 0.9 until activation is allowed.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal SceneData m_Scene;
        internal LoadSceneMode m_Mode;
        internal int m_Steps;
        private float m_Progress;
        private bool m_IsDone;

        public bool allowSceneActivation { get; set; } = true;
        public float progress { get { return m_Progress; } }
        public bool isDone { get { return m_IsDone; } }

        /// <summary>One frame of loading; true once the scene is activated.</summary>
        internal bool Advance()
        {
            // Loading always takes exactly three frames here (progress 0.3, 0.6, then 0.9),
            // whatever the scene holds, unlike Unity, where load time and progress depend on the
            // scene's content.
            if (m_Steps < 3)
            {
                m_Steps++;
                m_Progress = m_Steps == 3 ? 0.9f : m_Steps * 0.3f;
                return false;
            }
            if (!allowSceneActivation)
            {
                return false;
            }
            SceneManager.Activate(m_Scene, m_Mode);
            Complete();
            return true;
        }

        internal AsyncOperation Complete()
        {
            m_Progress = 1f;
            m_IsDone = true;
            return this;
        }
    }

    /// <summary>The state behind a Scene handle.</summary>
    internal sealed class SceneData
    {
        public string m_Name;
        public bool m_Loaded;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data)
        {
            m_Data = data;
        }

        public string name { get { return m_Data != null ? m_Data.m_Name : null; } }
        public bool isLoaded { get { return m_Data != null && m_Data.m_Loaded; } }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static readonly List<SceneData> s_Scenes = new List<SceneData>();
        private static readonly List<AsyncOperation> s_Loading = new List<AsyncOperation>();
        private static SceneData s_Active;
        private static SceneData s_DontDestroyOnLoad;
        /// <summary>The scene whose builder is running: objects created meanwhile belong to it.</summary>
        private static SceneData s_Building;

        internal static void Reset()
        {
            s_Builders.Clear();
            s_Scenes.Clear();
            s_Loading.Clear();
            s_Active = null;
            s_DontDestroyOnLoad = null;
            s_Building = null;
        }

        internal static SceneData SceneForNewObject()
        {
            return s_Building ?? s_Active;
        }

        internal static SceneData DontDestroyOnLoadScene()
        {
            if (s_DontDestroyOnLoad == null)
            {
                s_DontDestroyOnLoad = new SceneData { m_Name = "DontDestroyOnLoad", m_Loaded = true };
            }
            return s_DontDestroyOnLoad;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(s_Active);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || !s_Scenes.Contains(scene.m_Data))
            {
                throw new ArgumentException("SceneManager.SetActiveScene failed; scene '" + scene.name + "' is not loaded and therefore cannot be set active");
            }
            s_Active = scene.m_Data;
            return true;
        }

        /// <summary>A loaded (or loading) scene of that name; an invalid Scene if none.</summary>
        public static Scene GetSceneByName(string name)
        {
            return new Scene(s_Scenes.Find(s => s.m_Name == name));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!s_Builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            SceneData scene = new SceneData { m_Name = sceneName };
            s_Scenes.Add(scene);
            AsyncOperation operation = new AsyncOperation { m_Scene = scene, m_Mode = mode };
            s_Loading.Add(operation);
            return operation;
        }

        /// <summary>Unloads a loaded scene now, destroying its objects.</summary>
        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName)
        {
            SceneData scene = s_Scenes.Find(s => s.m_Name == sceneName && s.m_Loaded);
            if (scene == null)
            {
                return false;
            }
            Unload(scene);
            return true;
        }

        /// <summary>Loads a registered scene at once (what the player does with the first scene).</summary>
        internal static void LoadNow(string sceneName)
        {
            AsyncOperation operation = LoadSceneAsync(sceneName, LoadSceneMode.Single);
            if (operation != null)
            {
                s_Loading.Remove(operation);
                Activate(operation.m_Scene, LoadSceneMode.Single);
            }
        }

        /// <summary>One frame of the oldest load (later loads wait behind it).</summary>
        internal static void UpdateLoading()
        {
            if (s_Loading.Count > 0 && s_Loading[0].Advance())
            {
                s_Loading.RemoveAt(0);
            }
        }

        private static void Unload(SceneData scene)
        {
            foreach (GameObject go in PlayerLoop.Objects.ToArray())
            {
                if (go.m_Scene == scene && go.m_Transform.m_Parent == null)
                {
                    PlayerLoop.DestroyNow(go);
                }
            }
            scene.m_Loaded = false;
            s_Scenes.Remove(scene);
            if (s_Active == scene)
            {
                s_Active = s_Scenes.Find(s => s.m_Loaded);
            }
        }

        /// <summary>Builds the scene (Single: after unloading the others), then wakes its objects.</summary>
        internal static void Activate(SceneData scene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData other in s_Scenes.ToArray())
                {
                    if (other != scene && other.m_Loaded)
                    {
                        Unload(other);
                    }
                }
            }
            s_Building = scene;
            try
            {
                s_Builders[scene.m_Name]();
            }
            finally
            {
                s_Building = null;
            }
            scene.m_Loaded = true;
            if (mode == LoadSceneMode.Single || s_Active == null)
            {
                s_Active = scene;
            }
            PlayerLoop.RefreshActive(PlayerLoop.Objects.FindAll(go => go.m_Scene == scene && go.m_Transform.m_Parent == null));
        }
    }
}
