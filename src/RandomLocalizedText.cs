using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(Text))]
public class RandomLocalizedText : MonoBehaviour {
    public List<string> keys;

    private Text _text;
    private AbsLanguageFormatter _currentFormatter;

    void Awake () {
        _text = GetComponent<Text>();
    }

	void Start () {
		Refresh();
	}

    void OnEnable() {
        Localization.onSelectedLanguageChange.AddListener(Refresh);
        Refresh();
    }

    void OnDisable() {
        Localization.onSelectedLanguageChange.RemoveListener(Refresh);

    }

    public virtual void Refresh() {
        _text.text = GetText();
        var language = Localization.SelectedLanguage;
        _text.font = language.config.info.font;
        
        var formatter = language.config.info.formatter;
        // Formatting is applied only when the formatter changes, so FormatText never runs twice in
        // a row for the same one; the previous formatter's changes are undone first, also for a
        // language with none.
        if (formatter != _currentFormatter) {
            if (_currentFormatter != null) {
                _currentFormatter.ResetTextFormat(_text);
            }
            if (formatter != null) {
                formatter.FormatText(_text);
            }
            _currentFormatter = formatter;
        }
    }

    protected virtual string GetText() {
        // Integer Range excludes the upper bound, so index stays below keys.Count; keys needs at
        // least one entry.
        var index = UnityEngine.Random.Range(0, keys.Count);
        var key = keys[index];
        return Localization.Get(key, "Missing key: + " + key);
    }
}
