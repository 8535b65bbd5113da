/*
 * Adds an aiming phase before the grabbed object is thrown. StartAim notes the real start time,
 * shows the aim control, optionally slows time and schedules FinishAim after
 * m_MaxDelayBeforeShoot. FinishAim throws only once m_MinDelayBeforeShoot has passed, and
 * otherwise reschedules itself. The m_Aiming flag stops late finishes from running twice and gates
 * the time-scale reset.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

public class AimingAttack : GrabbingAttack
{
	[SerializeField]
	private Transform shooterTransform;
	[SerializeField]
	private StoreTargetsInTrigger availableTargets;
	[SerializeField]
	private AimControl aimControl;
	[SerializeField]
	private LineRenderer line;

	[SerializeField]
	private bool m_AutoAimTargets;

	/// <summary>
	/// Fraction of time taken away while aiming: the requested time scale is 1 - m_TimeDistortion,
	/// so 0.7 leaves time running at 0.3.
	/// </summary>
	[Range(0, 1)]
	[SerializeField]
	private float m_TimeDistortion;
	[SerializeField]
	private float m_TimeDistortionDelay;
	[SerializeField]
	private float m_TimeDistortionDuration;
	[SerializeField]
	private bool m_ShootOnReleaseInput;

	[Header("Aiming parameters")]
	[SerializeField]
	private float maxAngle = 30f;
	[SerializeField]
	private float m_SmoothResetDistortionDuration = 2;
	[SerializeField]
	private float m_MaxDelayBeforeShoot = 0.8f;
	[SerializeField]
	private float m_MinDelayBeforeShoot = 0.25f;

	[SerializeField]
	private string m_InputName = "Grab";
	
	private Transform cacheShooterTransform;
	private Transform lineRendererTransform;

	/// <summary>
	/// Read from Time.unscaledTime, so the shoot delays are measured in real time whatever slowdown
	/// is in effect.
	/// </summary>
	private float m_StartAttackTime;
	private bool m_Aiming;


	protected override void Awake()
	{
		base.Awake();

		if (line != null)
		{
			line.SetVertexCount(2);
			lineRendererTransform = line.transform; 
		}
		cacheShooterTransform = shooterTransform;
	}

	protected override void OnAttackEnabled()
	{
		base.OnAttackEnabled();
	}

	public void StartAim()
	{
		m_StartAttackTime = Time.unscaledTime;
		m_Aiming = true;
		CharacterUserControl.ResetAxes();
		aimControl.gameObject.SetActive(true);
		aimControl.ResetRotation();
		if (m_TimeDistortion > 0)
		{
			if (m_TimeDistortionDelay > 0)
			{
				StartCoroutine(SetTimeDistortionDelayed());
			}
			else
			{
				SetTimeDistortion();
			}
		}
		StartCoroutine(FinishAttackDelayed(m_MaxDelayBeforeShoot));
	}

	private void SetTimeDistortion()
	{
		Singleton<TimeManager>.instance.SetTimeScale(1 - m_TimeDistortion, TimeManager.AccessPriority.High, m_TimeDistortionDuration);
	}

	private IEnumerator SetTimeDistortionDelayed()
	{
		yield return new WaitForSeconds(m_TimeDistortionDelay);
		SetTimeDistortion();
	}

	private void ResetDistortion()
	{
		// Does nothing unless an aim is in progress and a slowdown is configured. This is why
		// FinishAim calls it before it clears m_Aiming.
		if(m_Aiming && m_TimeDistortion > 0)
		{
			if (m_SmoothResetDistortionDuration > 0)
			{
				StartCoroutine(ResetDistortionSmooth());
			}
			else
			{
				Singleton<TimeManager>.instance.ResetTimeScale(TimeManager.AccessPriority.High);
			}
		}
	}

	private IEnumerator ResetDistortionSmooth()
	{
		float initialTimeScale = Time.timeScale;
		float startTime = Time.unscaledTime;
		while (Time.timeScale < 1)
		{
			// SmoothStep clamps t to 0..1, so the requested scale eases from its start value to 1
			// over m_SmoothResetDistortionDuration real seconds. For example, from 0.4 with a 2
			// second duration, one second in gives t 0.5 and a scale of 0.7.
			float t = (Time.unscaledTime-startTime) / m_SmoothResetDistortionDuration;
			float newTimeScale = Mathf.SmoothStep(initialTimeScale, 1, t);
			Singleton<TimeManager>.instance.SetTimeScale(newTimeScale, TimeManager.AccessPriority.High);
			yield return 0;
		}
		Singleton<TimeManager>.instance.ResetTimeScale(TimeManager.AccessPriority.High);
	}

	private IEnumerator FinishAttackDelayed(float aDelay)
	{
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(aDelay));
		if(m_Aiming)
		{
			FinishAim();
		}
	}

	public void FinishAim()
	{
		// Example: aim started at 10.0 with a 0.25 minimum, so a call at 10.1 leaves 0.15. The
		// finish is then retried 0.15 real seconds later instead of throwing early.
		float minDelayTime = m_StartAttackTime + m_MinDelayBeforeShoot;
		float currentRemainingTime = minDelayTime - Time.unscaledTime;
		if (currentRemainingTime <= 0)
		{
			ThrowGrabbedObject();
			// Stops any pending delayed finish, delayed slowdown or earlier smooth reset before
			// ResetDistortion may start a new one. m_Aiming is cleared only afterwards, because
			// ResetDistortion needs it still true.
			StopAllCoroutines();
			ResetDistortion();
			aimControl.gameObject.SetActive(false);
			m_Aiming = false;
		}
		else
		{
			StartCoroutine(FinishAttackDelayed(currentRemainingTime));
		}
	}

	protected override void Update()
	{
		base.Update();

		if (line != null)
		{
			// The line shows only while the magnet holds something. It runs from the line renderer
			// to the auto-aimed target when one is found, or else 10 units along the aim
			// direction.
			if (magnetHandle.AttractedTransform != null)
			{
				line.gameObject.SetActive(true); 
				Transform nearestTransform = null;
				if(m_AutoAimTargets)
				{
					nearestTransform = GetMinimumAngleFromForwardTarget();
				}
				line.SetPosition(0, lineRendererTransform.position);
				if (nearestTransform != null)
				{
					line.SetPosition(1, nearestTransform.position); 
				}
				else
				{
					line.SetPosition(1, lineRendererTransform.position + aimControl.CurrentDirection * 10);
				}
			}
			else
			{
				line.gameObject.SetActive(false);
			}
		}

		if(m_ShootOnReleaseInput)
		{
			// A release goes through FinishAim, so a quick release still waits out the minimum
			// delay.
			if (m_Aiming && !CrossPlatformInputManager.GetButton(m_InputName))
			{
				FinishAim();
			}
		}
	}

	public override Vector3 CalculateAppliedForce(Transform targetTransform)
	{
		Vector3 direction = new Vector3(attackImpactForce.x, 0, 0);
		// Unlike the line drawing in Update, this target search runs whether or not
		// m_AutoAimTargets is set.
		Transform nearestTarget = GetMinimumAngleFromForwardTarget();

		// Aim at the nearest target within the aiming angle, unless it is the grabbed object
		if (nearestTarget != null && magnetHandle.AttractedTransform != nearestTarget.transform)
		{
			direction = Vector3.Normalize(nearestTarget.position - cacheShooterTransform.position) * attackImpactForce.x; 
		}
		else // Otherwise use the manual input in the current direction
		{
			direction = Vector3.Normalize(aimControl.CurrentDirection) * attackImpactForce.x;
		}

		// The vertical part is zeroed so the throw stays horizontal, then the force is scaled by
		// the rigidbody mass when one was found.
		direction.y = 0;
		direction = _rigidbody != null ? direction * _rigidbody.mass : direction;

		return direction;
	}

	public Transform GetMinimumAngleFromForwardTarget()
	{
		Transform currentTarget;
		Transform nearestTarget = null;
		float currentAngle;
		float minAngle = 180;

		List<Transform> targets = availableTargets.TargetsList;
		for (int i = 0; i < targets.Count; i++)
		{
			if (targets[i] == magnetHandle.AttractedTransform)
			{
				continue;
			}
			currentTarget = targets[i];

			currentAngle = Vector3.Angle(aimControl.CurrentDirection, currentTarget.position - shooterTransform.position);

			Debug.DrawRay(currentTarget.position, Vector3.up * 5, Color.red);

			if (currentAngle < minAngle)
			{
				nearestTarget = currentTarget;
				minAngle = currentAngle;
			}
		}
		// Only a best angle strictly under maxAngle counts; with an empty list minAngle stays 180
		// and null is returned.
		if (minAngle < maxAngle)
		{
			Debug.DrawRay(nearestTarget.position, Vector3.up * 50, Color.green);
			Debug.DrawRay(shooterTransform.position, nearestTarget.position - shooterTransform.position, Color.green);
			return nearestTarget;
		}

		return null;
	}
}
