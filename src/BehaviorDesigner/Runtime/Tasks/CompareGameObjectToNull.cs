/*
 * Succeeds when the shared object's null state matches shouldBeNull; Unity's overloaded equality
 * also treats destroyed objects as null, so a live object with shouldBeNull false succeeds.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("GolemRage")]
    [TaskDescription("Check if 'currentTarget' variable is not Null")]
    public class CompareGameObjectToNull : Conditional
    {
        public SharedGameObject gameObj;
        public bool shouldBeNull;

        public override TaskStatus OnUpdate()
        {
            return (gameObj.Value == null) == shouldBeNull ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
        }
    }
}
