/*
 * Maps event ids to UnityEvent instances so any code can subscribe, unsubscribe and fire by id
 * through static calls on the scene singleton. An id's event is created on its first subscription,
 * and firing or unsubscribing an id that has none does nothing.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public class EventManager : Singleton<EventManager>
{
    private Dictionary<GameEventId, UnityEvent> eventDictionary;

    /// <summary>
    /// The dictionary is created here, so the static methods need this Awake to have run first.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        Init();
        m_Instance = this;
    }

    private void Init()
    {
        if (eventDictionary == null)
        {
            eventDictionary = new Dictionary<GameEventId, UnityEvent>();
        }
    }

    /// <summary>
    /// This function is static, so simply call EventManager.StartListening(GameEventId.SOMETHING, functionName);
    /// </summary>
    public static void StartListening(GameEventId eventId, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(eventId, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            instance.eventDictionary.Add(eventId, thisEvent);
        }
    }

    /// <summary>
    /// This function is static, so simply call EventManager.StopListening(GameEventId.SOMETHING, functionName);
    /// </summary>
    public static void StopListening(GameEventId eventId, UnityAction listener)
    {
        // Unlike StartListening and TriggerEvent, this returns quietly when there is no instance.
        if (instance == null)
        {
            return;
        }
        UnityEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(eventId, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    /// <summary>
    /// This function is static, so simply call EventManager.TriggerEvent(GameEventId.SOMETHING);
    /// </summary>
    public static void TriggerEvent(GameEventId eventId)
    {
        UnityEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(eventId, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }
}
