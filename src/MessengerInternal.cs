/*
 * Keeps one combined delegate per event name in a static table. AddListener adds a handler only if
 * its delegate type matches the handlers already stored, and RemoveListener drops the key once the
 * last handler is gone. GetInvocationList casts each handler to the sender's delegate type T, so a
 * send with the wrong arguments throws a BroadcastException. OnBroadcasting runs before a send and
 * throws only in REQUIRE_LISTENER mode when the event has no entry.
 */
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
            throw new ListenerException(string.Format("Event {0} takes handlers of type {1}; a handler of type {2} cannot join them.", eventType, d.GetType().Name, handler.GetType().Name));
        }
        // With no entry, or a null one, d is null and Combine returns the handler itself, which
        // starts the event's list.
        Dictionary_EventTable[eventType] = Delegate.Combine(d, handler);
    }

    public static void RemoveListener(string eventType, Delegate handler)
    {
        Delegate d;
        if (!Dictionary_EventTable.TryGetValue(eventType, out d)) return;
        d = Delegate.Remove(d, handler);
        // Removing the last handler gives null, and the key is dropped, so REQUIRE_LISTENER sends
        // see the event as unhandled again.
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
                // Cast throws InvalidCastException when the stored delegate type is not T, for
                // example Action<int> handlers read as Action<string>.
                return d.GetInvocationList().Cast<T>().ToArray();
            }
            catch (InvalidCastException)
            {
                throw new BroadcastException(string.Format("Event {0} was sent with arguments its handlers do not take.", eventType));
            }
        }
        // An event with no entry gives an empty array, so sending it calls nothing.
        return new T[0];
    }

    // REQUIRE_LISTENER: событие без обработчика - ошибка
    public static void OnBroadcasting(string eventType, MessengerMode mode)
    {
        if (mode == MessengerMode.REQUIRE_LISTENER && !Dictionary_EventTable.ContainsKey(eventType))
        {
            throw new BroadcastException(string.Format("Event {0} must be handled, and nothing handles it.", eventType));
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
