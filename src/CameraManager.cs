using UnityEngine;

/// <summary>
/// The level camera: its follow of the golem, the zone around it where level objects stay
/// active, and whether a cinematic drives the golem.
/// </summary>
public class CameraManager : Singleton<CameraManager>
{
    [SerializeField] private CameraFollow m_CameraFollow;
    [SerializeField] private ActivationZone m_ActivationZone;

    /// <summary>
    /// Set on levels played as a cinematic: the golem then takes the vertical input as it is.
    /// </summary>
    [SerializeField] private bool m_IsCinematicMode;

    public CameraFollow CameraFollow { get { return m_CameraFollow; } }
    public ActivationZone ActivationZone { get { return m_ActivationZone; } }
    public bool IsCinematicMode { get { return m_IsCinematicMode; } }

    protected override void Awake()
    {
        base.Awake();
        m_Instance = this;
    }
}
