// Stand-in for the localization asset's Localization (global namespace): string tables per language read from Data/Localization.tsv that ships with the game, the selected language kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public static class Localization
{
    public class LanguageInfo
    {
        public Font font;
        public AbsLanguageFormatter formatter;
    }

    public class LanguageConfig
    {
        public LanguageInfo info = new LanguageInfo();
    }

    public class Language
    {
        public readonly LanguageConfig config = new LanguageConfig();
        internal readonly Dictionary<string, string> texts = new Dictionary<string, string>();
    }

    private const string SELECTED_LANGUAGE_KEY = "Localization.SelectedLanguageId";
    private const string DEFAULT_LANGUAGE_ID = "en";

    private static Dictionary<string, Language> s_Languages;

    public static UnityEvent onSelectedLanguageChange = new UnityEvent();

    public static string SelectedLanguageId
    {
        get { return PlayerPrefs.GetString(SELECTED_LANGUAGE_KEY, DEFAULT_LANGUAGE_ID); }
        set
        {
            if (value == SelectedLanguageId)
                return;
            PlayerPrefs.SetString(SELECTED_LANGUAGE_KEY, value);
            onSelectedLanguageChange.Invoke();
        }
    }

    public static Language SelectedLanguage
    {
        get { return GetLanguage(SelectedLanguageId); }
    }

    /// <summary>
    /// The key's text in the selected language, else in English, else the fallback (the key itself
    /// when no fallback is given).
    /// </summary>
    public static string Get(string key, string fallback = null)
    {
        string text;
        if (key != null && (SelectedLanguage.texts.TryGetValue(key, out text) || GetLanguage(DEFAULT_LANGUAGE_ID).texts.TryGetValue(key, out text)))
            return text;
        return fallback ?? key;
    }

    /// <summary>
    /// Drops the listeners and the loaded languages (a fresh start for tests).
    /// </summary>
    public static void Reset()
    {
        onSelectedLanguageChange = new UnityEvent();
        s_Languages = null;
    }

    private static Language GetLanguage(string id)
    {
        if (s_Languages == null)
            s_Languages = Load();
        Language language;
        if (!s_Languages.TryGetValue(id, out language))
        {
            language = new Language();
            s_Languages.Add(id, language);
        }
        return language;
    }

    /// <summary>
    /// The first line is "key" then one language id a column; then one key a line. An empty cell
    /// means no text in that language; "\n" in a cell is a line break.
    /// </summary>
    private static Dictionary<string, Language> Load()
    {
        Dictionary<string, Language> languages = new Dictionary<string, Language>();
        string path = Path.Combine(AppContext.BaseDirectory, "Data", "Localization.tsv");
        if (!File.Exists(path))
        {
            Debug.LogError("Localization table not found: " + path);
            return languages;
        }
        string[] lines = File.ReadAllLines(path);
        string[] ids = lines[0].Split('\t');
        for (int c = 1; c < ids.Length; c++)
            languages[ids[c]] = new Language();
        for (int l = 1; l < lines.Length; l++)
        {
            string[] cells = lines[l].Split('\t');
            for (int c = 1; c < cells.Length && c < ids.Length; c++)
            {
                if (cells[c].Length > 0)
                    languages[ids[c]].texts[cells[0]] = cells[c].Replace("\\n", "\n");
            }
        }
        return languages;
    }
}
