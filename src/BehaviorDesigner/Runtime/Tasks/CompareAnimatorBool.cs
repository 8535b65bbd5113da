/*
 * Reads a named bool parameter from an Animator and succeeds when it equals the configured value,
 * failing otherwise. The Animator is looked up from the shared game object in OnStart and kept
 * until OnReset clears it.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("GolemRage/Animator")]
    [TaskDescription("Compare animator bool")]
    public class CompareAnimatorBool : Conditional
    {
        [Tooltip("Animator")]
        public SharedGameObject animatorObj;

        [Tooltip("Variable key")]
        public SharedString variableKey;

        [Tooltip("Bool value")]
        public SharedBool boolValue;

        private Animator animator;

        public override void OnStart()
        {
            // The Animator is cached across runs of the task, and OnReset sets it back to null so
            // the next start looks it up again.
            if (animator == null)
            	animator = animatorObj.Value.GetComponent<Animator>();
        }

        /// <summary>
        /// Check if real variable equal this variable
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            if (animator == null)
            {
                Debug.LogWarning("Rigidbody is null");
                return TaskStatus.Failure;
            }

            bool boolAnim = animator.GetBool(variableKey.Value);
            return boolAnim == boolValue.Value ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
            animator = null;
        }
    }
}
