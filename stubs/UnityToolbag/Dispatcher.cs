// Stand-in for UnityToolbag's Dispatcher (UnityToolbag): runs an action on the main thread and returns once it has run.
using System;

namespace UnityToolbag
{
    public static class Dispatcher
    {
        /// <summary>
        /// The blocking variant: the game calls it from the main thread only, where the action runs
        /// at once (DataManager reads a value in the action and changes it right after the call).
        /// </summary>
        public static void Invoke(Action action)
        {
            action();
        }
    }
}
