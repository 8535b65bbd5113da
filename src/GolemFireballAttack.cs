/*
 * Aimed fireball attack. Enabling it shows the aim line and control, charges the shooter, and
 * after aimDuration seconds shoots at destinationTransform and hides both again. While aiming,
 * Update moves destinationTransform each frame to the target nearest the aim direction within
 * maxAngle, or shootDistance along the aim direction. The shot goes wherever the last frame placed
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GolemFireballAttack : Attack
{
	[SerializeField]
	private Transform shooterTransform;
	[SerializeField]
	private StoreTargetsInTrigger availableTargets;
	[SerializeField]
	private AimControl aimControl;
	[SerializeField]
	private LineRenderer line;

	public ProjectileShooter projectileShooter;
	public Transform destinationTransform;

	[Header("Aiming parameters")]
	[SerializeField]
	private float maxAngle = 30f;
	public float aimDuration = 2;
	public float shootDistance = 10;

	private Transform cacheShooterTransform;
	private Transform lineRendererTransform;
	private GameObject aimingObj;

	protected override void Awake()
	{
		base.Awake();

		if (line != null)
		{
			line.SetVertexCount(2);
			lineRendererTransform = line.transform; 
		}
		cacheShooterTransform = shooterTransform;
		// Update reads this object's activeSelf to tell whether aiming is in progress.
		aimingObj = line.gameObject;
	}

	protected override void OnAttackEnabled()
	{
		base.OnAttackEnabled();
		aimingObj.SetActive(true);
		aimControl.gameObject.SetActive(true);
		StartCoroutine(ShootDelayed());
	}

	private IEnumerator ShootDelayed()
	{
		projectileShooter.Charge();
		// WaitForSeconds runs on scaled time, so a time-scale change stretches or shortens the
		// aiming phase.
		yield return new WaitForSeconds(aimDuration);
		projectileShooter.Shoot(destinationTransform.position);
		aimingObj.SetActive(false);
		aimControl.gameObject.SetActive(false);
	}

	protected override void OnAttackDisabled()
	{
		base.OnAttackDisabled();
	}

	protected override void Update()
	{
		base.Update();

		if (line != null && aimingObj.activeSelf)
		{
			// Default end point when no target lies within maxAngle.
			Vector3 nearestPosition = lineRendererTransform.position + aimControl.CurrentDirection * shootDistance;
			Transform nearestTransform = GetMinimumAngleFromForwardTarget();
			line.SetPosition(0, lineRendererTransform.position);
			if (nearestTransform != null)
			{
				nearestPosition = nearestTransform.position;
			}
			line.SetPosition(1, nearestPosition);
			destinationTransform.position = nearestPosition;
		}
	}

	public override Vector3 CalculateAppliedForce(Transform targetTransform)
    {
		// Magnitude is attackImpactForce.x, aimed at the chosen target or along the aim direction.
		// It is then flattened to horizontal and scaled by the rigidbody mass when one exists.
		Vector3 direction = new Vector3(attackImpactForce.x, 0, 0);
		Transform nearestTarget = GetMinimumAngleFromForwardTarget();

		if (nearestTarget != null)
		{
			direction = Vector3.Normalize(nearestTarget.position - cacheShooterTransform.position) * attackImpactForce.x; 
		}
		else
		{
			direction = Vector3.Normalize(aimControl.CurrentDirection) * attackImpactForce.x;
		}

		direction.y = 0;
		direction = _rigidbody != null ? direction * _rigidbody.mass : direction;

		return direction;
    }

	public Transform GetClosestTarget()
	{
		Transform victimTransform = null;
		List<Transform> targets = availableTargets.TargetsList;
		// Picks the target nearest the body by straight distance; with no targets it returns null.
		float minDistance = float.MaxValue;
		for (int i = 0; i < targets.Count; i++)
		{
			Transform currentTarget = targets[i];
			float currentDistance = Vector3.Distance(currentTarget.position, bodyTransform.position);

			Debug.DrawRay(currentTarget.position, Vector3.up * 5, Color.red);

			if (currentDistance < minDistance)
			{
				victimTransform = currentTarget;
				minDistance = currentDistance;
			}
		}
		return victimTransform;
	}

	public Transform GetMinimumAngleFromForwardTarget()
	{
		Transform currentTarget;
		Transform nearestTarget = null;
		float currentAngle;
		float minAngle = 180;

		// Unlike AimingAttack, no target is skipped here. The smallest angle between the aim
		// direction and the shooter-to-target direction wins, and an empty list leaves minAngle at
		// 180.
		List<Transform> targets = availableTargets.TargetsList;
		for (int i = 0; i < targets.Count; i++)
		{
			currentTarget = targets[i];

			currentAngle = Vector3.Angle(aimControl.CurrentDirection, currentTarget.position - shooterTransform.position);

			Debug.DrawRay(currentTarget.position, Vector3.up * 5, Color.red);

			if (currentAngle < minAngle)
			{
				nearestTarget = currentTarget;
				minAngle = currentAngle;
			}
		}
		// Strict comparison: with maxAngle 30, a best angle of exactly 30 returns null.
		if (minAngle < maxAngle)
		{
			Debug.DrawRay(nearestTarget.position, Vector3.up * 50, Color.green);
			Debug.DrawRay(shooterTransform.position, nearestTarget.position - shooterTransform.position, Color.green);
			return nearestTarget;
		}

		return null;
	}
}
