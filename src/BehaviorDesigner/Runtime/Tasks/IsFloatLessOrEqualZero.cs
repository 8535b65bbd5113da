/*
 * Succeeds when the shared float is zero or below and fails for any positive value; for non-NaN
 * input it is the exact complement of the greater-than-zero check.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("GolemRage")]
    [TaskDescription("Check if float value is less or equal to Zero")]
    public class IsFloatLessOrEqualZero : Conditional
    {
        [Tooltip("Float value")]
        public SharedFloat floatValue;

        public override void OnStart()
        {
        }

        public override TaskStatus OnUpdate()
        {
            bool lessOrEqual = floatValue.Value <= 0;

            return lessOrEqual ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
        }
    }
}
