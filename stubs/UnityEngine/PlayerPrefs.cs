// Stand-in for Unity's PlayerPrefs (UnityEngine): typed key/values kept in a file in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Every change is written to the file at once (Unity writes at Save and on quit), so a restart
    /// of the engine (EngineHost.Reset) finds what the game stored. One line per key: type, key, value.
    /// </summary>
    public static class PlayerPrefs
    {
        internal const string FileName = "PlayerPrefs.txt";
        private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        static PlayerPrefs()
        {
            Load();
        }

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return s_Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object value;
            return s_Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return s_Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return s_Values.ContainsKey(key);
        }

        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> entry in s_Values)
            {
                string type = entry.Value is int ? "i" : (entry.Value is float ? "f" : "s");
                string value = entry.Value is float ? ((float)entry.Value).ToString("R", CultureInfo.InvariantCulture) : entry.Value.ToString();
                text.Append(type).Append('\t').Append(Escape(entry.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(FilePath, text.ToString());
        }

        private static void Set(string key, object value)
        {
            s_Values[key] = value;
            Save();
        }

        /// <summary>Replaces the values with the file's (none if there is no file yet).</summary>
        internal static void Load()
        {
            s_Values.Clear();
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                if (parts[0] == "i")
                {
                    s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                }
                else if (parts[0] == "f")
                {
                    s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                }
                else
                {
                    s_Values[key] = value;
                }
            }
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    c = next == 't' ? '\t' : (next == 'n' ? '\n' : (next == 'r' ? '\r' : next));
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
