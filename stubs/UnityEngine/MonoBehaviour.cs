// Stand-in for the Unity engine: MonoBehaviour, coroutines, Invoke and the yield instructions.
// The engine (Engine.cs) finds the lifecycle methods by reflection, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enabledState;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Engine.Invocation> invocations = new List<Engine.Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Step(false);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                StopCoroutine(c);
            }
        }

        /// <summary>Calls the method of that name (any visibility) after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            invocations.Add(new Engine.Invocation { method = methodName, due = Time.time + time });
        }

        public void CancelInvoke()
        {
            invocations.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            invocations.RemoveAll(i => i.method == methodName);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators (nested IEnumerators run inside it) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal bool atEndOfFrame;
        private int resumeFrame;
        private float resumeTime;
        private Coroutine waitingOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>Whether the coroutine may go on now (endOfFrame: the end-of-frame pass).</summary>
        internal bool Ready(bool endOfFrame)
        {
            if (done || atEndOfFrame != endOfFrame)
            {
                return false;
            }
            if (endOfFrame)
            {
                return true;
            }
            if (waitingOn != null)
            {
                return waitingOn.done;
            }
            return Time.frameCount >= resumeFrame && Time.time >= resumeTime;
        }

        internal void Step(bool endOfFrame)
        {
            atEndOfFrame = false;
            waitingOn = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                Wait(yielded);
                return;
            }
            done = true;
            owner.coroutines.Remove(this);
        }

        private void Wait(object yielded)
        {
            resumeFrame = Time.frameCount + 1;
            resumeTime = 0;
            if (yielded is WaitForSeconds w)
            {
                resumeTime = Time.time + w.seconds;
            }
            else if (yielded is WaitForEndOfFrame)
            {
                atEndOfFrame = true;
            }
            else if (yielded is Coroutine c)
            {
                waitingOn = c;
            }
        }
    }

    /// <summary>Finds the lifecycle and message methods of a script type by name, private ones and base classes' included.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethod)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            cache[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the message if the script has it; an argument is passed only if the method takes one.</summary>
        internal static bool Send(object target, string name, object argument = null)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
            {
                return false;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { argument };
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                // The script's exception is rethrown to the caller here, whereas Unity logs an
                // exception thrown inside a script message and carries on.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
    }
}
