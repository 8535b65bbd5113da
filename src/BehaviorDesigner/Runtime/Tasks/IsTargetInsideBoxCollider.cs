/*
 * Succeeds when the target's position lies inside the box collider's world-space bounds. Because
 * bounds is axis-aligned, a rotated box also counts points in the corners of its enclosing box as
 * inside.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("GolemRage")]
    [TaskDescription("Check if 'targetObj' is inside collider")]
    public class IsTargetInsideBoxCollider : Conditional
    {
        [Tooltip("Target that should be in collider")]
        public SharedGameObject targetGameObject;

        [Tooltip("A box collider")]
        public BoxCollider collider;

        private GameObject prevTarget;
        private Transform targetTransform;

        public override void OnStart()
        {
            var currentGameObject = targetGameObject.Value;
            // The target transform is cached per distinct shared object, so an unchanged target
            // skips the lookup.
            if (prevTarget != currentGameObject)
            {
                prevTarget = currentGameObject;
                targetTransform = currentGameObject.transform;
            }
        }

        public override TaskStatus OnUpdate()
        {
            bool targetInsideCollider = collider.bounds.Contains(targetTransform.position);
            
            return targetInsideCollider ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
        }
    }
}
