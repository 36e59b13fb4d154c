// Stand-in for the Unity engine: coroutines, yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public WaitForSecondsRealtime(float time) { until = Time.ut + time; }
        public override bool keepWaiting => Time.ut < until - 1e-6;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame, tick;
        internal double until;
        internal bool done;
    }

    /// Runs coroutines: the first step at once, then each in the frame phase its yield names.
    static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();
        internal static int tick;

        internal static Coroutine Start(MonoBehaviour b, IEnumerator e)
        {
            if (e == null) return null;
            if (b.destroyed || !b.gameObject.activeInHierarchy || b.gameObject.IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b };
            c.stack.Push(e);
            all.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
                var y = e.Current;
                if (y is IEnumerator sub) { c.stack.Push(sub); continue; }
                c.wait = y; c.frame = Time.frameCount; c.tick = tick;
                if (y is WaitForSeconds w) c.until = Time.t + w.m_Seconds;
                return;
            }
        }

        static bool Alive(Coroutine c)
        {
            if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)) c.done = true;
            return !c.done;
        }

        /// Phase: 0 after Update, 1 after a fixed step, 2 at the end of the frame.
        internal static void Run(int phase)
        {
            int mark = ++tick;
            foreach (var c in all.ToArray())
            {
                if (!Alive(c) || c.tick >= mark) continue;
                var y = c.wait;
                bool go = phase switch
                {
                    1 => y is WaitForFixedUpdate,
                    2 => y is WaitForEndOfFrame,
                    _ => y switch
                    {
                        WaitForFixedUpdate or WaitForEndOfFrame => false,
                        WaitForSeconds => c.frame < Time.frameCount && Time.t >= c.until - 1e-6,
                        Coroutine o => o.done,
                        AsyncOperation a => a.isDone,
                        _ => c.frame < Time.frameCount,
                    }
                };
                if (go) Step(c);
            }
        }

        internal static void StopAll(MonoBehaviour b) { foreach (var c in all) if (ReferenceEquals(c.owner, b)) c.done = true; }
        internal static void Compact() => all.RemoveAll(c => c.done);
    }
}
