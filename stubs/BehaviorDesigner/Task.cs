// Stand-in for Behavior Designer's tasks (BehaviorDesigner.Runtime.Tasks): Task, Conditional, Action, TaskStatus and the task attributes.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Failure,
        Success,
        Running
    }

    /// <summary>
    /// A step of a BehaviorTree.
    /// </summary>
    [Serializable]
    public abstract class Task
    {
        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnEnd()
        {
        }

        public virtual void OnReset()
        {
        }

        public virtual void OnTriggerEnter(Collider other)
        {
        }

        public virtual void OnTriggerExit(Collider other)
        {
        }

        public virtual void OnCollisionEnter(Collision collision)
        {
        }

        public virtual void OnCollisionExit(Collision collision)
        {
        }
    }

    /// <summary>
    /// A check: when it fails, the tree's pass stops there.
    /// </summary>
    [Serializable]
    public abstract class Conditional : Task
    {
    }

    [Serializable]
    public abstract class Action : Task
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string category)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskDescriptionAttribute : Attribute
    {
        public TaskDescriptionAttribute(string description)
        {
        }
    }
}
