/*
 * Tests the static Messenger event table: listeners are added per event name with a fixed delegate
 * signature and broadcast in the order they were added. An optional callback receives each
 * handler's result. REQUIRE_LISTENER turns an event with no handler into a BroadcastException. The
 * table is static, so the constructor clears it for every test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MessengerTests
{
    public MessengerTests() { Host.Reset(); MessengerInternal.Dictionary_EventTable.Clear(); }

    [Fact]
    public void BroadcastReachesAddedHandlersAndReturnsTheirResults()
    {
        var calls = new List<string>();
        Action a = () => calls.Add("a"), b = () => calls.Add("b"), c = () => calls.Add("c");
        Messenger.AddListener("E", a); Messenger.AddListener("E", b); Messenger.AddListener("E", c);
        // Removing b leaves a and c in the order they were added.
        Messenger.RemoveListener("E", b);
        Messenger.Broadcast("E");
        Assert.Equal(new[] { "a", "c" }, calls);

        Messenger<float>.AddListener<float>("R", x => x * 2);
        Messenger<float>.AddListener<float>("R", x => x + 1);
        var results = new List<float>();
        // Each handler's return value goes to the callback in order: 10 gives 20 from the first
        // handler, then 11.
        Messenger<float>.Broadcast<float>("R", 10f, results.Add);
        Assert.Equal(new[] { 20f, 11f }, results);
    }

    [Fact]
    public void DefaultModeWithNoHandlerCallsNothingAndRaisesNothing()
    {
        var results = new List<int>();
        Messenger.Broadcast("None");
        // In the default mode, a missing event calls neither handlers nor the result callback, and
        // throws nothing.
        Messenger<int>.Broadcast<int>("None", 1, results.Add);
        Assert.Empty(results);
    }

    [Fact]
    public void RequireListenerRaisesWhenThereIsNone()
    {
        Assert.Throws<MessengerInternal.BroadcastException>(() => Messenger.Broadcast("None", MessengerMode.REQUIRE_LISTENER));
        Assert.Throws<MessengerInternal.BroadcastException>(() => Messenger<int>.Broadcast("None", 1, MessengerMode.REQUIRE_LISTENER));
    }

    [Fact]
    public void HandlerWithAnotherSignatureIsRefused()
    {
        int n = 0;
        Action h = () => n++;
        Messenger.AddListener("S", h);
        // Once "S" holds a parameterless Action, a handler with any other delegate type is
        // refused. The original stays registered and runs exactly once.
        Assert.Throws<MessengerInternal.ListenerException>(() => Messenger<int>.AddListener("S", x => n += x));
        Assert.Throws<MessengerInternal.ListenerException>(() => Messenger.AddListener<int>("S", () => n));
        Messenger.Broadcast("S");
        Assert.Equal(1, n);
    }

    [Fact]
    public void RemovedHandlerIsNoLongerCalled()
    {
        int n = 0;
        Action h = () => n++;
        Messenger.AddListener("S", h);
        // After its last handler is removed, an event counts as having no listener at all, as the
        // REQUIRE_LISTENER throw shows.
        Messenger.RemoveListener("S", h);
        Messenger.Broadcast("S");
        Assert.Equal(0, n);
        Assert.Throws<MessengerInternal.BroadcastException>(() => Messenger.Broadcast("S", MessengerMode.REQUIRE_LISTENER));
    }
}
