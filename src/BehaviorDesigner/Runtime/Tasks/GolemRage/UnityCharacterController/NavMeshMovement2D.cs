using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.GolemRage.UnityCharacterController
{
    /// <summary>
    /// Base of the tasks that walk an enemy's NavMeshAgent on the ground plane; the enemy is a
    /// side view facing left or right (facingRight). The agent stops when the task ends.
    /// </summary>
    public abstract class NavMeshMovement2D : Action
    {
        [Tooltip("The agent of the moving enemy")]
        public NavMeshAgent navMeshAgent;

        [Tooltip("Is the enemy facing right?")]
        public SharedBool facingRight = true;

        public override void OnEnd()
        {
            navMeshAgent.ResetPath();
        }

        /// <summary>
        /// The agent is within its stopping distance of its destination.
        /// </summary>
        protected bool HasArrived()
        {
            return navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance;
        }
    }
}
