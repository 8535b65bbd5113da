/*
 * Holds only inspector-assigned references to this object's body, collider, renderers and
 * attack-related components; it has no logic.
 */
using UnityEngine;

public class Grabbable : MonoBehaviour
{
	public Rigidbody rigidbody_;
	public Collider collider_;
	public ReactToAttack reactToAttack;
	public AdjustPositionWithXRotation adjustPosition;
	public Transform skeletonTransform;
	public Renderer[] renderers;
	public ApplyForceOnAttacked applyForce;
	public Attack projectedAttack;
}
