// Stand-in for Unity's Application, SystemLanguage and Resources (UnityEngine): data folder from GAME_PERSISTENT_DATA_PATH, device language from GAME_SYSTEM_LANGUAGE, logged OpenURL and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English,
        French,
        German,
        Portuguese,
        Russian,
        Spanish
    }

    public static class Application
    {
        internal const string PersistentDataPathVariable = "GAME_PERSISTENT_DATA_PATH";
        internal const string SystemLanguageVariable = "GAME_SYSTEM_LANGUAGE";
        internal static SystemLanguage s_SystemLanguage = DeviceLanguage();

        /// <summary>The language named by GAME_SYSTEM_LANGUAGE (French, German...); English when unset or unknown.</summary>
        internal static SystemLanguage DeviceLanguage()
        {
            SystemLanguage language;
            if (!Enum.TryParse(Environment.GetEnvironmentVariable(SystemLanguageVariable), true, out language))
            {
                language = SystemLanguage.English;
            }
            return language;
        }

        /// <summary>The folder named by GAME_PERSISTENT_DATA_PATH (default: the user's local data folder, "Game"); created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage { get { return s_SystemLanguage; } }

        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation().Complete();
        }
    }
}
