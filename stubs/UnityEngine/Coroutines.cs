// Stand-in for the Unity engine, written for this project: coroutines, yield instructions and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Unity runs a yielded IEnumerator as a nested routine; this one waits while keepWaiting.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int readyFrame;
        internal float readyTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }
}

namespace StandIn
{
    internal static class Scheduler
    {
        class Invocation { public MonoBehaviour owner; public string name; public MethodInfo method; public float at, rate; }

        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!Scene.Alive(owner))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            routines.Add(co);
            Step(co);
            return co;
        }

        // Runs the routine to its next yield; a yielded IEnumerator runs nested at once.
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (co.done) break;
                if (!more)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = top.Current;
                co.readyFrame = Time.frameCount + 1;
                co.readyTime = co.wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
                return;
            }
        }

        // After Update: routines waiting on null, seconds or another coroutine; at the frame's end: WaitForEndOfFrame.
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done) continue;
                if (!Scene.Alive(co.owner)) { co.done = true; continue; }
                bool ready = endOfFrame ? co.wait is WaitForEndOfFrame
                    : !(co.wait is WaitForEndOfFrame) && Time.frameCount >= co.readyFrame && Time.time >= co.readyTime
                      && (!(co.wait is Coroutine other) || other.done);
                if (ready) Step(co);
            }
            routines.RemoveAll(co => co.done);
        }

        internal static void Stop(MonoBehaviour owner)
        {
            foreach (Coroutine co in routines)
                if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string name, float time, float rate)
        {
            MethodInfo m = Scene.FindMethod(owner.GetType(), name, 0);
            if (m == null) Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
            else invokes.Add(new Invocation { owner = owner, name = name, method = m, at = Time.time + time, rate = rate });
        }

        // Invokes keep running while their object is inactive or disabled, as in Unity; they end with it.
        internal static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.at > Time.time) continue;
                if (inv.owner == null) { invokes.Remove(inv); continue; }
                // A repeat rate of zero here fires on every pass and a negative one makes the call
                // one-shot; Unity's InvokeRepeating instead rejects any repeat rate that is not
                // above a small positive minimum.
                if (inv.rate < 0) invokes.Remove(inv);
                else inv.at += inv.rate;
                Scene.Call(inv.owner, inv.method);
            }
        }

        internal static void Cancel(MonoBehaviour owner, string name) =>
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name));

        internal static bool IsInvoking(MonoBehaviour owner, string name) =>
            invokes.Any(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name));

        internal static void Clear()
        {
            foreach (Coroutine co in routines) co.done = true;
            routines.Clear();
            invokes.Clear();
        }
    }
}
