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
            if (other.CompareTag("Player") && onTriggerEnter != null)
            {
                onTriggerEnter.Invoke();
                // Disabling stops further callbacks.
                enabled = false;
            }
        }
    }
}
