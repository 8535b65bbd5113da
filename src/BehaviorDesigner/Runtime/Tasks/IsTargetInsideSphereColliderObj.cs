/*
 * Does the same sphere test as the collider-field version, but takes the sphere from a
 * SphereCollider found on a shared transform. OnStart reads the transform and its SphereCollider
 * only when the shared target changes.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("GolemRage")]
    [TaskDescription("Check if 'targetObj' is inside collider")]
    public class IsTargetInsideSphereColliderObj : Conditional
    {
        [Tooltip("Target that should be in collider")]
        public SharedGameObject targetGameObject;

        [Tooltip("A sphere collider")]
        public SharedTransform sphereColliderObj;

        private SphereCollider sphereCollider;
        private GameObject prevTarget;
        private Transform targetTransform;
        private Transform colliderTransform;

        public override void OnStart()
        {
            var currentGameObject = targetGameObject.Value;
            if (prevTarget != currentGameObject)
            {
                prevTarget = currentGameObject;
                targetTransform = currentGameObject.transform;
                // Refreshed together with the target, so changing sphereColliderObj alone while
                // the target stays the same keeps the previously found collider.
                colliderTransform = sphereColliderObj.Value;
                sphereCollider = colliderTransform.GetComponent<SphereCollider>();
            }
        }

        public override TaskStatus OnUpdate()
        {
            float distance = Vector3.Distance(sphereCollider.bounds.center, targetTransform.position);
            bool inRadius = distance < sphereCollider.radius * colliderTransform.lossyScale.HighestValue();

            return inRadius ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
        }
    }
}
