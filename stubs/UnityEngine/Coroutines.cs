// Stand-in for UnityEngine (plain, for running the game without Unity): coroutines and the yield instructions they honour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal readonly string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal Func<bool> Ready = () => true;
        internal bool AtEndOfFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Owner = owner;
            Routine = routine;
            MethodName = methodName;
            Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// This stub's CustomYieldInstruction does not implement IEnumerator, unlike Unity's, so the
    /// game cannot iterate it or pass it where an IEnumerator is expected.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => _predicate();
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();

        /// <summary>Starts a coroutine and runs it at once to its first yield.</summary>
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            Running.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Resumes the coroutines whose wait is over: the frame's ones, or those waiting for the frame's end.</summary>
        internal static void Step(bool endOfFrame)
        {
            foreach (var co in Running.ToArray())
            {
                if (co.Done || co.AtEndOfFrame != endOfFrame)
                {
                    continue;
                }
                // A coroutine whose owner is destroyed or whose object is inactive ends only when
                // a step reaches it here, unlike Unity, which stops it as soon as the object is
                // deactivated or the behaviour is destroyed.
                if (co.Owner.IsDestroyed || !co.Owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                bool ready;
                try
                {
                    ready = co.Ready();
                }
                catch (Exception e)
                {
                    World.Report(e);
                    Finish(co);
                    continue;
                }
                if (ready)
                {
                    co.AtEndOfFrame = false;
                    Advance(co);
                }
            }
        }

        private static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                var top = co.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    World.Report(e);
                    Finish(co);
                    return;
                }
                if (co.Done)
                {
                    return;
                }
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        co.Stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        float due = Time.time + w.Seconds;
                        co.Ready = () => Time.time >= due;
                        break;
                    case WaitForEndOfFrame _:
                        co.AtEndOfFrame = true;
                        co.Ready = () => true;
                        break;
                    case CustomYieldInstruction custom:
                        co.Ready = () => !custom.keepWaiting;
                        break;
                    case Coroutine other:
                        co.Ready = () => other.Done;
                        break;
                    case AsyncOperation op:
                        co.Ready = () => op.isDone;
                        break;
                    default:
                        int frame = Time.frameCount;
                        co.Ready = () => Time.frameCount > frame;
                        break;
                }
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.Done = true;
            co.Stack.Clear();
            Running.Remove(co);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.Owner, owner))
            {
                Finish(routine);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in Running.ToArray())
            {
                if (ReferenceEquals(co.Owner, owner) && co.Routine == routine)
                {
                    Finish(co);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (var co in Running.ToArray())
            {
                if (ReferenceEquals(co.Owner, owner) && co.MethodName == methodName)
                {
                    Finish(co);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in Running.ToArray())
            {
                if (ReferenceEquals(co.Owner, owner))
                {
                    Finish(co);
                }
            }
        }

        internal static void Clear()
        {
            foreach (var co in Running.ToArray())
            {
                Finish(co);
            }
        }
    }
}
