using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Forwards the trigger and collision messages of its own object to registered listeners, so a
/// script elsewhere can react to this object's collider.
/// </summary>
public class ColliderNotifier : MonoBehaviour
{
    public interface ITriggerListener
    {
        void OnTriggerEnter(Collider other);
        void OnTriggerExit(Collider other);
    }

    public interface ICollisionListener
    {
        void OnCollisionEnter(Collision collision);
        void OnCollisionExit(Collision collision);
    }

    private List<ITriggerListener> m_TriggerListeners = new List<ITriggerListener>();
    private List<ICollisionListener> m_CollisionListeners = new List<ICollisionListener>();

    #region Registration
    // ========================================================================== //

    public void RegisterTriggerListener(ITriggerListener aListener)
    {
        // There is no duplicate check: a listener added twice is called twice per message and must
        // be removed twice.
        m_TriggerListeners.Add(aListener);
    }

    public void UnregisterTriggerListener(ITriggerListener aListener)
    {
        // Removes one occurrence; an unregistered listener is ignored.
        m_TriggerListeners.Remove(aListener);
    }

    public void RegisterCollisionListener(ICollisionListener aListener)
    {
        m_CollisionListeners.Add(aListener);
    }

    public void UnregisterCollisionListener(ICollisionListener aListener)
    {
        m_CollisionListeners.Remove(aListener);
    }

    // ========================================================================== //
    #endregion Registration

    #region Unity Methods
    // ========================================================================== //

    // Each message goes to a copy of the list, so a listener may unregister while it is called.

    private void OnTriggerEnter(Collider other)
    {
        // A listener registered during a call first hears the next message. One unregistered
        // during the call still gets the current one, since the copy was taken before.
        foreach (ITriggerListener listener in m_TriggerListeners.ToArray())
        {
            listener.OnTriggerEnter(other);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        foreach (ITriggerListener listener in m_TriggerListeners.ToArray())
        {
            listener.OnTriggerExit(other);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        foreach (ICollisionListener listener in m_CollisionListeners.ToArray())
        {
            listener.OnCollisionEnter(collision);
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        foreach (ICollisionListener listener in m_CollisionListeners.ToArray())
        {
            listener.OnCollisionExit(collision);
        }
    }

    // ========================================================================== //
    #endregion Unity Methods
}
