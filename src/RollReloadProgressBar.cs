/*
 * Shows a roll cooldown bar. The bar object hides itself on Awake and reappears each time the
 * character control raises its roll event. Each roll restarts a coroutine that fills the image
 * from 0 to 1 over the roll delay plus the extra time, and the canvas group's alpha follows the
 * gradient at the same progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RollReloadProgressBar : MonoBehaviour
{
    [SerializeField]
    private CharacterUserControl m_CharacterUserControl;
    [SerializeField]
    private Image m_ReloadProgressImage;
    [SerializeField]
    private Gradient m_Gradient;
    [SerializeField]
    private CanvasGroup m_CanvasGroup;
    [SerializeField]
    private float m_ExtraReloadTime = 0.0f;

    private IEnumerator m_UpdateReloadProgressRoutine;

    private void Awake()
    {
        // The subscription is made before deactivating, and deactivation does not remove it, so
        // OnRoll can still reactivate the object.
        m_CharacterUserControl.onRoll += OnRoll;
        gameObject.SetActive(false);
    }

    private void OnRoll()
    {
        gameObject.SetActive(true);

        // Reset the progess to 0.
        SetProgressValue(0.0f);

        // Stopping the previous routine keeps a second roll during reload from leaving two
        // routines writing to the bar.
        if(m_UpdateReloadProgressRoutine != null)
        {
            StopCoroutine(m_UpdateReloadProgressRoutine);
        }
        m_UpdateReloadProgressRoutine = UpdateReloadProgress();
        StartCoroutine(m_UpdateReloadProgressRoutine);
    }

    private IEnumerator UpdateReloadProgress()
    {
        // Calculate roll reload time.
        float rollReloadTime = m_CharacterUserControl.RollDelay + m_ExtraReloadTime;
        float timer = 0;
        float value = 0;
        while (value < 1)
        {
            timer += Time.deltaTime;
            // Example: a roll delay of 1 s plus 0.5 s extra gives 1.5 s, so the bar is half filled
            // after 0.75 s. With a total of zero the first value is infinite, the loop exits, and
            // the final step sets 1.
            value = timer / rollReloadTime;

            // Update progress bar.
            SetProgressValue(value);

            yield return null;
        }

        // Set progress to 1 in order to deal with rounding errors.
        SetProgressValue(1);
    }

    private void SetProgressValue(float aValue)
    {
        // Only the gradient's alpha at the current progress is used, and it drives the visibility
        // of the whole group, so the gradient decides how the bar fades as it fills.
        Color gradientColor = m_Gradient.Evaluate(aValue);
        m_CanvasGroup.alpha = gradientColor.a;
        m_ReloadProgressImage.fillAmount = aValue;
    }
}
