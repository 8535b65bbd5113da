/*
 * Fades an Image's material colour from min to max over duration seconds of unscaled time each
 * time the component is enabled, and snaps it back to min and hides the image when disabled.
 */
using System.Collections;
using MainMenu;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundFadeIn : MonoBehaviour
{
    public Image image;
    public float duration;

    public Color min = new Color(0, 0, 0, 0);
    /// <summary>
    /// Color takes 0 to 1 components, so an alpha of 150 is given out of 255.
    /// </summary>
    public Color max = new Color(0, 0, 0, 150f / 255f);

    private Material material;

    public void OnEnable()
    {
        image.material.SetColor("_Color", min);
        image.enabled = true;
        StartCoroutine(FadeIn());
    }

    private IEnumerator FadeIn()
    {
        var startTime = Time.unscaledTime;
        var color = min;
        // t reaches 1 after duration seconds and is clamped there, so Lerp returns max exactly and
        // the loop ends; with duration 2, one second in gives t 0.5, halfway between the colours.
        while (color != max)
        {
            var t = (Time.unscaledTime - startTime) / duration;
            t = Mathf.Clamp01(t);
            color = Color.Lerp(min, max, t);
            image.material.SetColor("_Color", color);
            yield return new WaitForEndOfFrame();
        }
    }

    public void OnDisable()
    {
        image.material.SetColor("_Color", min);
        image.enabled = false;
    }
}
