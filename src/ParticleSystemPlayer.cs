using UnityEngine;

/// <summary>
/// One particle system played wherever it is asked for, e.g. each fireball's landing.
/// </summary>
public class ParticleSystemPlayer : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem m_ParticleSystem;

    public void Play(Vector3 position)
    {
        m_ParticleSystem.transform.position = position;
        m_ParticleSystem.Play();
    }
}
