/*
 * Static front end to a string-keyed event system. Listeners are added and removed by event name
 * through MessengerInternal, and Broadcast fetches that name's invocation list and calls each
 * listener in array order. Messenger serves events without arguments, and Messenger<T> serves
 * events with one argument. The TReturn overloads register Func handlers and pass each returned
 * value to a caller-supplied callback. Every broadcast first calls
 * MessengerInternal.OnBroadcasting with its mode, which is DEFAULT_MODE when none is given.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public static class Messenger
{
    public static void AddListener(string eventType, Action handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void AddListener<TReturn>(string eventType, Func<TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void RemoveListener<TReturn>(string eventType, Func<TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void Broadcast(string eventType) // no return for void event
    {
        Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall)
    {
        Broadcast<TReturn>(eventType, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        // The listeners are fetched as a typed array from MessengerInternal and invoked in array
        // order.
        Action[] delList = MessengerInternal.GetInvocationList<Action>(eventType);
        foreach (Action del in delList)
        {
            del();
        }
    }

    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        Func<TReturn>[] delList = MessengerInternal.GetInvocationList<Func<TReturn>>(eventType);
        // Select is lazy, so each handler runs only when the foreach reaches it, and its value
        // goes to returnCall before the next handler is called. Cast leaves the already-typed
        // sequence unchanged.
        IEnumerable<TReturn> valueList = delList.Select(del => del()).Cast<TReturn>();
        foreach (TReturn val in valueList)
        {
            returnCall(val);
        }
    }
}

/// <summary>
/// Same pattern as Messenger, with one argument of type T passed unchanged to every listener.
/// </summary>
public static class Messenger<T>
{
    public static void AddListener(string eventType, Action<T> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void AddListener<TReturn>(string eventType, Func<T, TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action<T> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void RemoveListener<TReturn>(string eventType, Func<T, TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);

    }

    public static void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall)
    {
        Broadcast<TReturn>(eventType, arg1, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        Action<T>[] delList = MessengerInternal.GetInvocationList<Action<T>>(eventType);
        foreach (Action<T> del in delList)
        {
            del(arg1);
        }
    }

    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        Func<T, TReturn>[] delList = MessengerInternal.GetInvocationList<Func<T, TReturn>>(eventType);
        // Each handler receives arg1, and results are forwarded to returnCall one at a time, in
        // invocation-list order.
        IEnumerable<TReturn> valueList = delList.Select(del => del(arg1)).Cast<TReturn>();
        foreach (TReturn val in valueList)
        {
            returnCall(val);
        }
    }
}
