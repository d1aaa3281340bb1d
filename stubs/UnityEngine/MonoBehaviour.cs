// Stand-in for the Unity engine's MonoBehaviour: message state, Invoke timers and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool enableSent;
        [NonSerialized] internal bool started;

        internal void Refresh(bool goActive)
        {
            if (enableSent && !(goActive && enabledFlag))
            {
                enableSent = false;
                Engine.Send(this, "OnDisable");
            }
            if (!goActive)
            {
                Engine.StopCoroutines(this, null);
                return;
            }
            if (awoken && (enableSent || !enabledFlag))
                return;
            if (Engine.deferDepth > 0)
            {
                Engine.Defer(go);
                return;
            }
            if (!awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            if (enabledFlag && !enableSent && !destroyed && go.activeInHierarchy)
            {
                enableSent = true;
                Engine.Send(this, "OnEnable");
            }
        }

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking() => Engine.invokes.Any(i => i.owner == this);
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? Engine.FindMethod(GetType(), methodName, 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var args = m.GetParameters().Length == 0 ? null : new[] { value };
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
        }

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.root == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.method == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitFor;
        internal int waitFrame;
        internal double waitTime;

        internal bool Ready()
        {
            if (waitFor is Coroutine c)
                return c.done;
            if (waitFor is WaitForSeconds)
                return Time.frameCount >= waitFrame && Time.timeD >= waitTime - 1e-6;
            return Time.frameCount >= waitFrame;
        }

        // Runs until the next yield that waits.
        internal void Run()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    done = true;
                    Debug.LogException(e);
                    return;
                }
                if (done)
                    return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                        done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                // Every other yielded value, null included, resumes on the next frame here,
                // whereas Unity resumes a coroutine that yields WaitForEndOfFrame later in the
                // same frame and one that yields WaitForFixedUpdate at the next fixed step.
                waitFor = y;
                waitFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w)
                    waitTime = Time.timeD + w.seconds;
                return;
            }
        }
    }
}
