// Stand-in for the Unity engine's coroutines and Invoke (Coroutine, YieldInstruction, WaitFor*, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, stopped;
        internal object waitFor;     // what the top enumerator yielded
        internal int waitFrame;      // frame of that yield
        internal float resumeAt;     // WaitForSeconds(Realtime) deadline
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal float seconds;
        float until = -1f;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + seconds;
                // The deadline is set only once, so a reused instance no longer waits here; Unity
                // clears it when the wait ends, so it can be yielded again.
                return Time.realtimeSinceStartup < until;
            }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        public bool isDone { get { return m_done; } }
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        class Invocation { public MonoBehaviour owner; public string name; public float at; public float repeat; }
        static readonly List<Invocation> invokes = new List<Invocation>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (methodName == null && !owner.CanStart()) return null;
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.root = routine;
            co.methodName = methodName;
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Advance(Coroutine co)
        {
            while (!co.done && !co.stopped)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); moved = false; co.stack.Clear(); }
                if (co.stopped) return;
                if (!moved)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction))
                {
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                co.waitFor = y;
                co.waitFrame = Time.frameCount;
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null) co.resumeAt = Time.time + ws.seconds;
                return;
            }
        }

        // Ends a coroutine; those waiting on it go on at once.
        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            foreach (Coroutine w in running.ToArray())
                if (ReferenceEquals(w.waitFor, co) && !w.done && !w.stopped && Object.Alive(w.owner) && w.owner.gameObject.activeInHierarchy)
                    Advance(w);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object y = co.waitFor;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (co.waitFrame >= Time.frameCount) return false;
            if (y is WaitForSeconds) return Time.time >= co.resumeAt;
            CustomYieldInstruction cy = y as CustomYieldInstruction;
            if (cy != null) return !cy.keepWaiting;
            Coroutine other = y as Coroutine;
            if (other != null) return other.done;
            AsyncOperation op = y as AsyncOperation;
            if (op != null) return op.isDone;
            return true;
        }

        // Resumes the coroutines whose wait is over (endOfFrame: those waiting for the frame's end).
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.stopped) continue;
                MonoBehaviour mb = co.owner;
                if (!Object.Alive(mb) || !mb.gameObject.activeInHierarchy) { Kill(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        static void Kill(Coroutine co)
        {
            co.stopped = true;
            running.Remove(co);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == owner && ReferenceEquals(co.root, routine)) Kill(co);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == owner && co.methodName == methodName) Kill(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            for (int i = running.Count - 1; i >= 0; i--)
                if (ReferenceEquals(running[i].owner, owner)) Kill(running[i]);
        }

        // --- Invoke (scaled time) ---
        internal static void Invoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, name = name, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name));
        }

        internal static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.at > Time.time) continue;
                if (!Object.Alive(inv.owner)) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0f) inv.at += inv.repeat; else invokes.Remove(inv);
                if (!Engine.Call(inv.owner, inv.name)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
            }
        }

        internal static void Clear() { running.Clear(); invokes.Clear(); }
    }
}
