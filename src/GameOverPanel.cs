using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when the golem dies, with how far through the level it got.
/// </summary>
public class GameOverPanel : MonoBehaviour
{
    public Slider progressSlider;
    public Text progressText;

    /// <summary>
    /// Progress is the fraction of the course covered; it can fall outside 0 to 1 when the golem
    /// died outside the level bounds, so it is clamped for display.
    /// </summary>
    public void Show(float aProgress)
    {
        float progress = Mathf.Clamp(aProgress, 0f, 1f);
        progressSlider.value = progress;
        progressText.text = Mathf.RoundToInt(progress * 100) + "%";
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
