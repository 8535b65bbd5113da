using UnityEngine;
using System;

namespace Tutorial
{
    /// <summary>
    /// Raises onTriggerEnter once when the player enters the trigger.
    /// </summary>
    public class ColliderTrigger : MonoBehaviour
    {
        public event Action onTriggerEnter;

        public void OnTriggerEnter(Collider other)
        {
            // Without a listener the trigger stays armed for a later entry.
            if (enabled && other.CompareTag("Player") && onTriggerEnter != null)
            {
                onTriggerEnter.Invoke();
                // A disabled behaviour still gets trigger messages; the check above ignores them.
                enabled = false;
            }
        }
    }
}
