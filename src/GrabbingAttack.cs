/*
 * Turns an attack into a grab and throw. When enabled with nothing held, it zeroes the impact
 * force, picks the nearest eligible Grabbable from m_TargetStorage, holds it with the magnet and
 * lets it react to this attack. Disabling throws it: the force is restored, the magnet releases
 * and a new token id is taken. The object is then told it was attacked, and its own projected
 * attack is re-enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrabbingAttack : Attack
{
	[Header("Grabbing parameters")]
	[SerializeField]
	protected MagnetBehavior magnetHandle;
	public StoreTargetsInTrigger m_TargetStorage;
	public Transform m_IdealTargetPosition;
	public int maxAttacked;
	public int currentlyAttacked;
    private Vector2 originalForce;

    protected Grabbable grabbedObject;

	public override bool IsActive
	{
		get
		{
			// Both counters start at 0 on enable, so the attack stays active until
			// currentlyAttacked exceeds maxAttacked.
			return currentlyAttacked <= maxAttacked;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		currentlyAttacked = 0;
        // Captured on enable, before OnAttackEnabled zeroes the force, so the throw can restore
        // it.
        originalForce = attackImpactForce;
	}

	private void SetNearestGrabbedObject()
	{
		List<Transform> targets = m_TargetStorage.TargetsList;

		Grabbable nearestGrabbable = GetNearestGrabbable(targets);

		// Hold grabbed object
		if (nearestGrabbable != null)
		{
			magnetHandle.Grab(nearestGrabbable);
			grabbedObject = nearestGrabbable;
		}
		else
		{
			grabbedObject = null;
		}
	}

	private Grabbable GetNearestGrabbable(List<Transform> aTargets)
	{
		float minDistance = float.MaxValue;
		Grabbable nearestGrabbable = null;
		for (int i = 0; i < aTargets.Count; i++)
		{
			Transform possibleTarget = aTargets[i];
			GameObject enemyObject = possibleTarget.gameObject;
			
			Grabbable grabbable = enemyObject.GetComponent<Grabbable>();
			if (grabbable == null)
			{
				continue;
			}

			if (!magnetHandle.IsGrabbable(grabbable))
			{
				continue;
			}

			ReactToAttack reactoAttack = grabbable.reactToAttack;
			if (reactoAttack == null)
			{
				continue;
			}

			// Check for filters
			ReactToAttackFilter filter = reactoAttack.filter;
			if (filter != null && !filter.TestFilter(this))
			{
				continue;
			}

			float distance = Vector3.Distance(m_IdealTargetPosition.position, possibleTarget.position);
			
			// The first eligible candidate is always taken; later ones replace it only when
			// strictly closer to m_IdealTargetPosition.
			if (nearestGrabbable == null || distance < minDistance)
			{
				nearestGrabbable = grabbable;
				minDistance = distance;
			}
		}
		return nearestGrabbable;
	}

	protected override void OnAttackEnabled()
	{
		base.OnAttackEnabled();
		// An object already held is kept, so re-enabling does not grab a second one.
		if (grabbedObject != null)
		{
			return;
		}

        attackImpactForce = Vector2.zero;
        currentlyAttacked = 0;
		SetNearestGrabbedObject();

		if (grabbedObject != null)
		{
			grabbedObject.reactToAttack.ReactTo(this);
		}
	}

	protected override void OnAttackDisabled()
	{
		base.OnAttackDisabled();
		ThrowGrabbedObject();
	}

	protected virtual void ThrowGrabbedObject()
	{
        // Restored even when nothing was grabbed, so the next enable stores the real force.
        attackImpactForce = originalForce;
		if (grabbedObject != null)
		{
			// Let the object go and update the attack so it can grab an other item if needed
			magnetHandle.Release();
			// A fresh token id before OnAttacked gives the throw an id different from the grab's.
			UpdateTokenId();
            grabbedObject.applyForce.OnAttacked(this);

			// Reactivate grabbed object
			grabbedObject.projectedAttack.SetActive(true);

			// Ensure that the removal is done
			m_TargetStorage.TargetsList.Remove(grabbedObject.transform);

			grabbedObject = null;
		}
	}
}
