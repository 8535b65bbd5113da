using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text showing the selected language's string for a key (or its fallback when the key is
/// missing), with that language's font and formatter; it follows language changes.
/// </summary>
[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour
{
    [SerializeField] private string m_Key;
    [SerializeField] private string m_Fallback;

    private Text m_Text;
    private AbsLanguageFormatter m_CurrentFormatter;

    /// <summary>
    /// The Text shown, available before this object is first enabled.
    /// </summary>
    public Text Text
    {
        get
        {
            if (m_Text == null)
            {
                m_Text = GetComponent<Text>();
            }
            return m_Text;
        }
    }

    private void OnEnable()
    {
        Localization.onSelectedLanguageChange.AddListener(Refresh);
        Refresh();
    }

    private void OnDisable()
    {
        Localization.onSelectedLanguageChange.RemoveListener(Refresh);
    }

    public void Set(string aKey, string aFallback)
    {
        m_Key = aKey;
        m_Fallback = aFallback;
        Refresh();
    }

    private void Refresh()
    {
        // A text with no key yet keeps what it shows until Set gives it one.
        if (string.IsNullOrEmpty(m_Key))
        {
            return;
        }

        Text.text = Localization.Get(m_Key, m_Fallback);
        var language = Localization.SelectedLanguage;
        Text.font = language.config.info.font;

        // As in RandomLocalizedText: a new formatter first undoes the previous one's changes.
        var formatter = language.config.info.formatter;
        if (formatter != null && formatter != m_CurrentFormatter)
        {
            if (m_CurrentFormatter != null)
            {
                m_CurrentFormatter.ResetTextFormat(Text);
            }
            formatter.FormatText(Text);
            m_CurrentFormatter = formatter;
        }
    }
}
