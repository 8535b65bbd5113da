using UnityEngine;

/// <summary>
/// The aiming arrow shown while the golem aims a throw or a fireball: the vertical input turns it
/// on the ground plane, up to maxAngle either side of the way the golem faces.
/// </summary>
public class AimControl : MonoBehaviour
{
    [SerializeField]
    private float m_MaxAngle = 60.0f;
    /// <summary>
    /// Degrees per real second at full input, so slow motion does not slow the aim.
    /// </summary>
    [SerializeField]
    private float m_RotationSpeed = 120.0f;

    private float m_Angle;

    /// <summary>
    /// On the ground plane: toward +z for a positive angle, forward along the facing on x.
    /// </summary>
    public Vector3 CurrentDirection
    {
        get
        {
            float radians = m_Angle * Mathf.Deg2Rad;
            return new Vector3(Mathf.Cos(radians) * Mathf.Sign(transform.lossyScale.x), 0.0f, Mathf.Sin(radians));
        }
    }

    private void Update()
    {
        float input = CharacterUserControl.GetAxisValue("Vertical");
        m_Angle = Mathf.Clamp(m_Angle + input * m_RotationSpeed * Time.unscaledDeltaTime, -m_MaxAngle, m_MaxAngle);
        transform.localRotation = Quaternion.Euler(0.0f, -m_Angle, 0.0f);
    }

    public void ResetRotation()
    {
        m_Angle = 0.0f;
        transform.localRotation = Quaternion.identity;
    }
}
