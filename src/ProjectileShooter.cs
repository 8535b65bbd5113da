using UnityEngine;

/// <summary>
/// Charges a shot at the charge point, then sends it along a curve to a destination, where it
/// impacts and is destroyed.
/// </summary>
public class ProjectileShooter : MonoBehaviour
{
    #region Vars
    // ========================================================================== //

    public ProjectileAttack projectilePrefab;
    public Transform chargeTransform;
    public float speed = 10.0f;
    /// <summary>
    /// Height of the curve's top over the flight distance.
    /// </summary>
    public float heightToDistanceRatio = 0.3f;

    private ProjectileAttack m_ChargedProjectile;

    // ========================================================================== //
    #endregion Vars

    #region Class Methods
    // ========================================================================== //

    /// <summary>
    /// The charged shot sits at the charge point and hits nothing until shot.
    /// </summary>
    public void Charge()
    {
        m_ChargedProjectile = Instantiate(projectilePrefab, chargeTransform);
        m_ChargedProjectile.impactTrigger = false;
    }

    public void Shoot(Vector3 destination)
    {
        ProjectileAttack projectile = m_ChargedProjectile;
        m_ChargedProjectile = null;

        Transform projectileTransform = projectile.transform;
        projectileTransform.SetParent(null, true);
        projectile.impactTrigger = true;
        projectile.onStartShoot.Invoke();

        BezierConfig bezierConfig = new BezierConfig();
        bezierConfig.targetPosition = destination;
        bezierConfig.speed = speed;
        Vector3 controlPoint = BezierUtils.GetCenterControlPoint(projectileTransform.position, destination, heightToDistanceRatio);
        StartCoroutine(BezierUtils.MoveCurved(projectile, projectileTransform, bezierConfig, controlPoint, OnProjectileArrived));
    }

    /// <summary>
    /// A shot that already hit something on its way (ProjectileAttack turns it off) does not
    /// impact again.
    /// </summary>
    private void OnProjectileArrived(ProjectileAttack projectile, BezierConfig bezierConfig)
    {
        if (projectile.gameObject.activeSelf)
        {
            projectile.onImpact.Invoke();
        }
        Destroy(projectile.gameObject);
    }

    // ========================================================================== //
    #endregion Class Methods
}
