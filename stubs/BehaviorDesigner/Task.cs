// Stand-in for Behavior Designer's tasks (BehaviorDesigner.Runtime.Tasks): Task, Conditional, Action, TaskStatus and the task attributes.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }

    /// <summary>
    /// A step of a BehaviorTree. The tree sets gameObject and transform to its own before OnAwake.
    /// </summary>
    [Serializable]
    public abstract class Task
    {
        protected GameObject gameObject;
        protected Transform transform;

        internal void SetOwner(GameObject owner)
        {
            gameObject = owner;
            transform = owner.transform;
        }

        protected T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public virtual void OnAwake()
        {
        }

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
        public readonly string Category;

        public TaskCategoryAttribute(string category)
        {
            Category = category;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskDescriptionAttribute : Attribute
    {
        public readonly string Description;

        public TaskDescriptionAttribute(string description)
        {
            Description = description;
        }
    }
}
