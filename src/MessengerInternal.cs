using System;
using System.Linq;
using System.Collections.Generic;

public enum MessengerMode
{
    DONT_REQUIRE_LISTENER,
    REQUIRE_LISTENER,
}

/// <summary>
/// Handlers of Messenger by event name. All handlers of one event share one signature.
/// </summary>
public static class MessengerInternal
{
    public static readonly Dictionary<string, Delegate> Dictionary_EventTable = new Dictionary<string, Delegate>();
    public static readonly MessengerMode DEFAULT_MODE = MessengerMode.DONT_REQUIRE_LISTENER;

    public static void AddListener(string eventType, Delegate handler)
    {
        Delegate d;
        if (Dictionary_EventTable.TryGetValue(eventType, out d) && d != null && d.GetType() != handler.GetType())
        {
            throw new ListenerException(string.Format("Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}", eventType, d.GetType().Name, handler.GetType().Name));
        }
        Dictionary_EventTable[eventType] = Delegate.Combine(d, handler);
    }

    public static void RemoveListener(string eventType, Delegate handler)
    {
        Delegate d;
        if (!Dictionary_EventTable.TryGetValue(eventType, out d)) return;
        d = Delegate.Remove(d, handler);
        if (d == null) Dictionary_EventTable.Remove(eventType);
        else Dictionary_EventTable[eventType] = d;
    }

    public static T[] GetInvocationList<T>(string eventType)
    {
        Delegate d;
        if (Dictionary_EventTable.TryGetValue(eventType, out d) && d != null)
        {
            try
            {
                return d.GetInvocationList().Cast<T>().ToArray();
            }
            catch (InvalidCastException)
            {
                throw new BroadcastException(string.Format("Broadcasting message {0} but listeners have a different signature than the broadcaster.", eventType));
            }
        }
        return new T[0];
    }

    // REQUIRE_LISTENER: событие без обработчика - ошибка
    public static void OnBroadcasting(string eventType, MessengerMode mode)
    {
        if (mode == MessengerMode.REQUIRE_LISTENER && !Dictionary_EventTable.ContainsKey(eventType))
        {
            throw new BroadcastException(string.Format("Broadcasting message {0} but no listener found.", eventType));
        }
    }

    public class BroadcastException : Exception
    {
        public BroadcastException(string msg) : base(msg) { }
    }

    public class ListenerException : Exception
    {
        public ListenerException(string msg) : base(msg) { }
    }
}
