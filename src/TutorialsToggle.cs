/*
 * Shows the tutorials setting as a pair of labels, with the selected one in onColor, and writes
 * changes to DataManager. Changes are saved when the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialsToggle : MonoBehaviour
{
    public Text offText;
    public Text onText;

    public Color onColor;
    public Color offColor;

    private bool _enabled;

    public void Awake()
    {
        _enabled = DataManager.IsTutorialsEnabled();
        onText.color = _enabled ? onColor : offColor;
        offText.color = _enabled ? offColor : onColor;
    }

    /// <summary>
    /// A click that would not change the setting is ignored. A change is written to DataManager at
    /// once, but persisted only by the Save in OnDisable.
    /// </summary>
    public void OnOnClicked()
    {
        if (!_enabled)
        {
            onText.color = onColor;
            offText.color = offColor;
            _enabled = true;
            DataManager.SetTutorials(true);
        }
    }

    public void OnOffClicked()
    {
        if (_enabled)
        {
            onText.color = offColor;
            offText.color = onColor;
            _enabled = false;
            DataManager.SetTutorials(false);
        }
    }

    public void OnDisable()
    {
        DataManager.Save();
    }
}
