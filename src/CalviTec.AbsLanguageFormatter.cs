using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An abstract class that should be inherited by all language formatters.
/// </summary>
public abstract class AbsLanguageFormatter : MonoBehaviour
{
    /// <summary>
    /// Format a Text element based on properties from a specific language.
    /// </summary>
    /// <param name="text">Text element to format.</param>
    /// <remarks>Derived classes should implement this method to format text elements.</remarks>
    public abstract void FormatText(Text text);

    /// <summary>
    /// Reset a Text element.
    /// </summary>
    /// <param name="text">Text element to reset.</param>
    /// <remarks>Derived classes should implement this method to reset text elements.</remarks>
    public abstract void ResetTextFormat(Text text);
}
