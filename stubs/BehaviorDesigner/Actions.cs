// Stand-in for Behavior Designer's built-in actions that the scenes' trees use (BehaviorDesigner.Runtime.Tasks): Wait and SetActive.
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// Running until waitTime seconds of game time have passed since it started.
    /// </summary>
    public class Wait : Action
    {
        public SharedFloat waitTime = 1f;

        private float m_StartTime;

        public override void OnStart()
        {
            m_StartTime = Time.time;
        }

        public override TaskStatus OnUpdate()
        {
            return Time.time - m_StartTime < waitTime.Value ? TaskStatus.Running : TaskStatus.Success;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Unity.UnityGameObject
{
    /// <summary>
    /// Activates or deactivates the target object.
    /// </summary>
    public class SetActive : Action
    {
        public SharedGameObject targetGameObject;
        public SharedBool active;

        public override TaskStatus OnUpdate()
        {
            targetGameObject.Value.SetActive(active.Value);
            return TaskStatus.Success;
        }
    }
}
