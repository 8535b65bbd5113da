/*
 * Succeeds when the target is closer to the sphere collider's world center than its radius times
 * lossyScale.HighestValue(). The target and collider transforms are cached in OnStart whenever the
 * shared target changes.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("GolemRage")]
    [TaskDescription("Check if 'targetObj' is inside collider")]
    public class IsTargetInsideSphereCollider : Conditional
    {
        [Tooltip("Target that should be in collider")]
        public SharedGameObject targetGameObject;

        [Tooltip("A sphere collider")]
        public SphereCollider collider;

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
                colliderTransform = collider.transform;
            }
        }

        public override TaskStatus OnUpdate()
        {
            float distance = Vector3.Distance(collider.bounds.center, targetTransform.position);
            // The comparison is strict, so a target exactly on the scaled surface fails, and
            // bounds.center includes any collider center offset.
            bool inRadius = distance < collider.radius * colliderTransform.lossyScale.HighestValue();

            return inRadius ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
        }
    }
}
