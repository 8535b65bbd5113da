/*
 * Tests the target's position against the world bounds of several box colliders, combining the
 * results with Or (any box holds it) or And (every box holds it). Null entries are skipped, and
 * the target transform is cached in OnStart whenever the shared object changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("GolemRage")]
    [TaskDescription("Check if 'targetObj' is inside colliders")]
    public class IsTargetInsideBoxColliders : Conditional
    {
        public enum SuccessType { And, Or }

        [Tooltip("Target that should be in collider")]
        public SharedGameObject targetGameObject;

        [Tooltip("Box colliders")]
        public List<BoxCollider> colliders;

        [Tooltip("And, Or")]
        public SuccessType successType = SuccessType.Or;

        private GameObject prevTarget;
        private Transform targetTransform;

        public override void OnStart()
        {
            var currentGameObject = targetGameObject.Value;
            if (prevTarget != currentGameObject)
            {
                prevTarget = currentGameObject;
                targetTransform = currentGameObject.transform;
            }
        }

        public override TaskStatus OnUpdate()
        {
            // Stops at the first deciding box: Or returns Success at the first box containing the
            // target, and And returns Failure at the first box without it.
            for (int i = 0; i < colliders.Count; i++)
            {
                if (colliders[i] == null)
                    continue;
                
                bool targetInsideCollider = colliders[i].bounds.Contains(targetTransform.position);
                if (successType == SuccessType.Or && targetInsideCollider)
                    return TaskStatus.Success;
                if (successType == SuccessType.And && !targetInsideCollider)
                    return TaskStatus.Failure;
            }

            // Reaching the end means no box decided, so an empty or all-null list fails for Or and
            // succeeds for And.
            return successType == SuccessType.Or ? TaskStatus.Failure : TaskStatus.Success;
        }

        public override void OnReset()
        {
        }
    }
}
