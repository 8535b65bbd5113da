// Stand-in for UnityToolbag's Dispatcher (UnityToolbag): queues actions and runs them on the main loop's next Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityToolbag
{
    public static class Dispatcher
    {
        private static readonly Queue<Action> s_Actions = new Queue<Action>();
        private static DispatcherRunner s_Runner;

        static Dispatcher()
        {
            // A fresh engine drops the actions still waiting (the runner went with its objects).
            EngineHost.ResetHooks += () =>
            {
                lock (s_Actions)
                {
                    s_Actions.Clear();
                }
            };
        }

        /// <summary>
        /// The queue is thread-safe; the runner object (kept across scenes) is made on first use.
        /// </summary>
        public static void Invoke(Action action)
        {
            lock (s_Actions)
            {
                s_Actions.Enqueue(action);
            }
            if (s_Runner == null)
            {
                GameObject runner = new GameObject("Dispatcher");
                UnityEngine.Object.DontDestroyOnLoad(runner);
                s_Runner = runner.AddComponent<DispatcherRunner>();
            }
        }

        private class DispatcherRunner : MonoBehaviour
        {
            private void Update()
            {
                while (true)
                {
                    Action action;
                    lock (s_Actions)
                    {
                        if (s_Actions.Count == 0)
                            return;
                        action = s_Actions.Dequeue();
                    }
                    action();
                }
            }
        }
    }
}
