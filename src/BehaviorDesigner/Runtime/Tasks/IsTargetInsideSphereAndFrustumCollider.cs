/*
 * Succeeds only when the target is both within the sphere collider's scaled radius and reported in
 * sight by the FrustumVision. The distance test runs first, and a failure there skips the sight
 * check.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("GolemRage")]
    [TaskDescription("Check if 'targetObj' is inside collider")]
    public class IsTargetInsideSphereAndFrustumCollider : Conditional
    {
        [Tooltip("Target that should be in collider")]
        public SharedGameObject targetGameObject;

        [Tooltip("A sphere collider")]
        public SphereCollider collider;

        [Tooltip("A frustum vision")]
        public FrustumVision frustum;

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
            // Sphere collider check
            float distance = Vector3.Distance(collider.bounds.center, targetTransform.position);
            // Measured from the world bounds center, so a collider center offset is included; the
            // radius is multiplied by lossyScale.HighestValue(), and the strict test means a
            // target exactly on the surface fails.
            bool inRadius = distance < collider.radius * colliderTransform.lossyScale.HighestValue();
            if (!inRadius)
                return TaskStatus.Failure;

            // Frustum collider check
            bool inSight = frustum.IsTargetInSight(targetTransform);
            return inSight ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
        }
    }
}
