// Stand-in for UnityEngine's coroutines and yield instructions (Unity engine): Coroutine, WaitForSeconds(Realtime),
// WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil/WaitWhile, CustomYieldInstruction, AsyncOperation and nested
// enumerators, resumed by the player loop at the points Unity resumes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_WaitUntil;
        internal long m_YieldTick;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }
    }

    internal enum LoopPhase { Fixed, Update, EndOfFrame }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, float time)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly object s_NextFrame = new object();
        private static long s_Tick;
        private static readonly long[] s_PhaseStart = new long[3];

        internal static void Reset()
        {
            foreach (var co in s_Running) co.m_Done = true;
            s_Running.Clear();
            s_Invokes.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            s_Running.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    Finish(co, false);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co, true); return; }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                if (current is Coroutine other && other.m_Done) continue;
                co.m_Wait = current ?? s_NextFrame;
                co.m_YieldTick = ++s_Tick;
                if (current is WaitForSeconds seconds) co.m_WaitUntil = Time.time + seconds.m_Seconds;
                return;
            }
        }

        private static void Finish(Coroutine co, bool wakeWaiters)
        {
            co.m_Done = true;
            s_Running.Remove(co);
            if (!wakeWaiters) return;
            foreach (var waiter in s_Running.ToArray())
                if (ReferenceEquals(waiter.m_Wait, co) && !waiter.m_Done) Step(waiter);
        }

        internal static void Resume(LoopPhase phase)
        {
            var start = s_PhaseStart[(int)phase] = ++s_Tick;
            foreach (var co in s_Running.ToArray())
            {
                if (co.m_Done || co.m_YieldTick >= start) continue;
                if (!co.m_Owner) { Finish(co, false); continue; }
                if (Ready(co, phase)) Step(co);
            }
        }

        private static bool Ready(Coroutine co, LoopPhase phase) => co.m_Wait switch
        {
            WaitForFixedUpdate _ => phase == LoopPhase.Fixed,
            WaitForEndOfFrame _ => phase == LoopPhase.EndOfFrame,
            WaitForSeconds _ => phase == LoopPhase.Update && Time.time >= co.m_WaitUntil,
            AsyncOperation op => phase == LoopPhase.Update && op.isDone,
            Coroutine other => phase == LoopPhase.Update && other.m_Done,
            _ => phase == LoopPhase.Update
        };

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.m_Owner == owner) Finish(routine, false);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in s_Running.ToArray())
                if (ReferenceEquals(co.m_Owner, owner)) Finish(co, false);
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float delay) =>
            s_Invokes.Add((owner, methodName, Time.time + delay));

        internal static void RunInvokes()
        {
            foreach (var invoke in s_Invokes.ToArray())
            {
                if (invoke.time > Time.time) continue;
                s_Invokes.Remove(invoke);
                if (!invoke.owner) continue;
                var method = Lifecycle.FindMethod(invoke.owner.GetType(), invoke.method);
                if (method == null) Debug.LogError($"Trying to Invoke method: {invoke.owner.GetType().Name}.{invoke.method} couldn't be called.");
                else Lifecycle.Call(invoke.owner, method);
            }
        }
    }
}
