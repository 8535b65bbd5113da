/*
 * A grab that, on success, turns off the held object's own attack and starts aiming; with nothing
 * grabbed, the player's attack is cancelled. Before each throw the object is moved to
 * m_StartThrowPosition.
 */
using UnityEngine;

public class HoldGrabAttack : AimingAttack
{
	[Header("HoldGrab parameters")]
	[SerializeField]
	private Transform m_StartThrowPosition;

	protected override void OnAttackEnabled()
	{
		base.OnAttackEnabled();
		if(grabbedObject != null)
		{
			grabbedObject.projectedAttack.SetActive(false);
			StartAim();
		}
		else
		{
			Player.Current.attackControl.Cancel ();
		}
	}

	protected override void ThrowGrabbedObject()
	{
		if (grabbedObject != null)
		{
			Transform grabbableTransform = grabbedObject.transform;
			grabbableTransform.position = m_StartThrowPosition.position; 
		}
		base.ThrowGrabbedObject();
	}
}
