/*
 * Succeeds when a NavMesh raycast from the agent toward the target is blocked, and fails when the
 * path is clear or the agent is disabled. OnStart caches the target transform whenever the shared
 * target changes, and the agent transform once; OnUpdate uses both and draws a one-second debug
 * ray, red when blocked and green when clear.
 */
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("GolemRage")]
    [TaskDescription("Check if obstacles contained in 'obstacleLayerMask' are blocking the path to 'targetObject'")]
    public class IsObstacleFoundInPathToTargetObject : Conditional
    {
        [Tooltip("NavMeshAgent body for initial position")]
        public NavMeshAgent navMeshAgent;

        [Tooltip("Destination")]
        public SharedGameObject targetObject;

        private GameObject prevTarget;
        private Transform agentTransform;
        private Transform targetTransform;

        public override void OnStart()
        {
            var currentGameObject = targetObject.Value;
            // Comparing with the previous object skips the transform lookup on repeat starts,
            // while a new target replaces the cached transform.
            if (prevTarget != currentGameObject)
            {
                targetTransform = currentGameObject.transform;
                prevTarget = currentGameObject;
            }
            
            if (agentTransform == null)
            {
                agentTransform = navMeshAgent.transform;
            }
        }

        public override TaskStatus OnUpdate()
        {
            bool obstacleFound = false;
            if (!navMeshAgent.enabled)
                return TaskStatus.Failure;
            
            Vector3 intitialPosition = agentTransform.position;
            Vector3 direction = targetTransform.position - agentTransform.position;
            NavMeshHit hit;
            
            // NavMeshAgent.Raycast reports a hit when a NavMesh boundary lies between the agent
            // and the point, so an obstacle here means a gap or edge in the NavMesh rather than a
            // physics collider.
            if (navMeshAgent.Raycast(targetTransform.position, out hit))
            {
                Debug.DrawRay(intitialPosition, direction, Color.red, 1.0f);
                obstacleFound = true;
            }
            else
            {
                Debug.DrawRay(intitialPosition, direction, Color.green, 1.0f);
            }

            return obstacleFound ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
        }
    }
}
