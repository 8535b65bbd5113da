using System.Collections;
using UnityEngine;

/// <summary>
/// A speech bubble prefab: a copy follows its enemy for duration seconds, then goes away.
/// </summary>
public class BubbleItem : MonoBehaviour
{
    public float duration = 2.0f;

    private BubbleSettings m_Settings;

    public void Show(BubbleSettings settings)
    {
        m_Settings = settings;
        Follow();
        StartCoroutine(DestroyDelayed());
    }

    private void LateUpdate()
    {
        Follow();
    }

    /// <summary>
    /// A bubble whose enemy is gone stays where it was.
    /// </summary>
    private void Follow()
    {
        if (m_Settings.target != null)
        {
            transform.position = m_Settings.target.position + m_Settings.offset;
        }
    }

    private IEnumerator DestroyDelayed()
    {
        yield return new WaitForSeconds(duration);
        Destroy(gameObject);
    }
}
