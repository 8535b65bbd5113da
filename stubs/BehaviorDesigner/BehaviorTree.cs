// Stand-in for Behavior Designer's BehaviorTree (BehaviorDesigner.Runtime): named shared variables and a list of tasks run in order, one pass a frame, while enabled.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Each frame while enabled it goes on from its current task: OnStart when a task begins,
    /// OnUpdate, and once it returns Success or Failure OnEnd and the next task. A task still Running
    /// is taken up again next frame; a Conditional that fails ends the pass. After the last task the
    /// next frame starts a new pass from the first one. Physics messages go to the running task.
    /// </summary>
    public class BehaviorTree : MonoBehaviour
    {
        public List<SharedVariable> variables = new List<SharedVariable>();
        public List<Task> tasks = new List<Task>();

        private bool m_Initialized;
        private bool m_Running;
        private int m_CurrentIndex;
        private bool m_CurrentStarted;

        public SharedVariable GetVariable(string name)
        {
            return variables.Find((SharedVariable x) => x.Name == name);
        }

        public void SetVariableValue(string name, object value)
        {
            SharedVariable variable = GetVariable(name);
            if (variable == null)
            {
                Debug.LogError("No variable exists with name " + name);
                return;
            }
            variable.SetValue(value);
        }

        /// <summary>
        /// Runs the tree (from the first task when it was stopped); enabling the component calls it.
        /// </summary>
        public void EnableBehavior()
        {
            m_Running = true;
        }

        /// <summary>
        /// Ends the running task (OnEnd) and stops; the next EnableBehavior starts from the first task.
        /// </summary>
        public void DisableBehavior()
        {
            if (m_CurrentStarted)
            {
                m_CurrentStarted = false;
                tasks[m_CurrentIndex].OnEnd();
            }
            m_Running = false;
            m_CurrentIndex = 0;
        }

        private void OnEnable()
        {
            EnableBehavior();
        }

        private void OnDisable()
        {
            DisableBehavior();
        }

        private void Update()
        {
            if (!m_Running)
                return;
            Initialize();
            while (m_CurrentIndex < tasks.Count)
            {
                Task task = tasks[m_CurrentIndex];
                if (!m_CurrentStarted)
                {
                    m_CurrentStarted = true;
                    task.OnStart();
                }
                TaskStatus status = task.OnUpdate();
                if (status == TaskStatus.Running || !m_CurrentStarted)
                    return;
                m_CurrentStarted = false;
                task.OnEnd();
                m_CurrentIndex++;
                if (status == TaskStatus.Failure && task is Conditional)
                    break;
            }
            m_CurrentIndex = 0;
        }

        /// <summary>
        /// Once, before the first pass: binds each task's shared variables to the tree's by name (an
        /// unset one gets a fresh variable).
        /// </summary>
        private void Initialize()
        {
            if (m_Initialized)
                return;
            m_Initialized = true;
            foreach (Task task in tasks)
            {
                for (Type type = task.GetType(); type != typeof(Task); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!typeof(SharedVariable).IsAssignableFrom(field.FieldType))
                            continue;
                        SharedVariable variable = (SharedVariable)field.GetValue(task);
                        if (variable == null)
                            field.SetValue(task, Activator.CreateInstance(field.FieldType));
                        else if (!string.IsNullOrEmpty(variable.Name) && field.FieldType.IsInstanceOfType(GetVariable(variable.Name)))
                            field.SetValue(task, GetVariable(variable.Name));
                    }
                }
            }
        }

        private Task RunningTask
        {
            get { return m_CurrentStarted ? tasks[m_CurrentIndex] : null; }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (RunningTask != null)
                RunningTask.OnTriggerEnter(other);
        }

        private void OnTriggerExit(Collider other)
        {
            if (RunningTask != null)
                RunningTask.OnTriggerExit(other);
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (RunningTask != null)
                RunningTask.OnCollisionEnter(collision);
        }

        private void OnCollisionExit(Collision collision)
        {
            if (RunningTask != null)
                RunningTask.OnCollisionExit(collision);
        }
    }
}
