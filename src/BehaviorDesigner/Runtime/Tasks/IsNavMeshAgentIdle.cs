/*
 * Succeeds only while the agent's velocity compares equal to Vector3.zero; Unity's vector equality
 * tolerates tiny differences, but real movement makes it fail.
 */
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks
{
	[TaskCategory("GolemRage")]
	[TaskDescription("Check if 'navMeshAgent' is idle (not moving)")]
	public class IsNavMeshAgentIdle : Conditional
	{
		[Tooltip("Nav Mesh Agent")]
		public NavMeshAgent navMeshAgent;

		public override void OnStart()
		{
		}

		public override TaskStatus OnUpdate()
		{
			bool idle = navMeshAgent.velocity == Vector3.zero;

			return idle ? TaskStatus.Success : TaskStatus.Failure;
		}

		public override void OnReset()
		{
		}
	}
}
