using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the enemies' bubbles: a copy of the requested bubble appears above its enemy after the
/// settings' delay. The manager is made on the first request when the level has none.
/// </summary>
public class BubbleManager : MonoBehaviour
{
    private static BubbleManager m_Instance;

    private void Awake()
    {
        m_Instance = this;
    }

    public static void RequestBubble(BubbleItem bubble, BubbleSettings settings)
    {
        if (m_Instance == null)
        {
            m_Instance = new GameObject("BubbleManager").AddComponent<BubbleManager>();
        }
        m_Instance.StartCoroutine(m_Instance.ShowDelayed(bubble, settings));
    }

    /// <summary>
    /// No bubble for an enemy gone during the delay.
    /// </summary>
    private IEnumerator ShowDelayed(BubbleItem bubble, BubbleSettings settings)
    {
        yield return new WaitForSeconds(settings.delay);
        if (settings.target != null)
        {
            BubbleItem bubbleInstance = Instantiate(bubble, transform);
            bubbleInstance.Show(settings);
        }
    }
}
