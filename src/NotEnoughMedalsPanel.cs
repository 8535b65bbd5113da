using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown instead of the level panel when a level needs more gold medals than the player has.
/// </summary>
public class NotEnoughMedalsPanel : MonoBehaviour
{
    /// <summary>
    /// Shows how many gold medals are still missing.
    /// </summary>
    public Text missingGoldText;

    public void Show(int aMissingGoldCount)
    {
        missingGoldText.text = aMissingGoldCount.ToString();
        gameObject.SetActive(true);
    }
}
