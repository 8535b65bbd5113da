/*
 * At Start, shows the black screen image, waits m_InitialDelay in real time (unaffected by
 * Time.timeScale), then plays the animator's "FadeOut" state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AutoBlackcreenFadeOut : MonoBehaviour
{
    public Image m_BlackscreenImage;
    public Animator m_BlackscreenAnimator;

    [SerializeField]
    private float m_InitialDelay;

    IEnumerator Start()
    {
        m_BlackscreenImage.enabled = true;
        yield return new WaitForSecondsRealtime(m_InitialDelay);
        m_BlackscreenAnimator.Play("FadeOut");
    }
}
