/*
 * Maps event names to UnityEvents on one scene-wide manager found lazily, so code can subscribe,
 * unsubscribe and fire by name without direct references. A name's event is created on its first
 * subscription, and firing a name nobody subscribed to does nothing.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    private Dictionary<string, UnityEvent> eventDictionary;
    private static EventManager eventManager;

    public static EventManager instance
    {
        get
        {
            // Unity's overloaded bool test treats a destroyed manager as missing, so it is looked
            // up again; Init keeps an existing dictionary, so re-finding the same object keeps its
            // listeners.
            if (!eventManager)
            {
                eventManager = FindObjectOfType(typeof(EventManager)) as EventManager;
                if (eventManager)
                    eventManager.Init();
            }

            return eventManager;
        }
    }

    private void Init()
    {
        if (eventDictionary == null)
        {
            eventDictionary = new Dictionary<string, UnityEvent>();
        }
    }

    public static void StartListening(string eventName, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        // Creates the event on first subscription, so later triggers of that name reach this
        // listener. With no manager in the scene there is nothing to subscribe to.
        if (!instance) return;
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            instance.eventDictionary.Add(eventName, thisEvent);
        }
    }

    public static void StopListening(string eventName, UnityAction listener)
    {
        // Checks the cached field instead of instance, so no scene search runs; when no manager
        // has been found yet there is nothing to remove.
        if (eventManager == null) return;
        UnityEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent(string eventName)
    {
        UnityEvent thisEvent = null;
        if (instance)
        {
            if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
            {
                // Listeners run at once, within the caller's frame.
                thisEvent.Invoke();
            }
        }
    }
}
