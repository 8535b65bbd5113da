using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text showing the selected language's string for a key (or its fallback when the key is
/// missing), set when it is enabled and on Set.
/// </summary>
[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour
{
    [SerializeField] private string m_Key;
    [SerializeField] private string m_Fallback;

    private Text m_Text;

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
        Refresh();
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
    }
}
