/*
 * Restarts the assigned behavior tree each time this object is attacked, by disabling and then
 * re-enabling it.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

public class ResetAiTreeOnAttacked : ReactToAttackHandler
{
	public BehaviorTree aiTree;

	public override void OnAttacked (Attack attack)
	{
		aiTree.DisableBehavior();
		aiTree.EnableBehavior();
	}
}
