// Stand-in for Unity's Component, Behaviour and MonoBehaviour (coroutines, Invoke) and the yield
// instructions; the lifecycle itself is run by Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        internal override Object Named => go ?? (Object)this;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled { get => on; set { if (on == value) return; on = value; if (go != null) Engine.Sync(go); } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, onEnabled, started;


        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        Coroutine StartCoroutine(IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, method);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var it = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return StartCoroutine(it, methodName);
        }
        public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines) if (c.owner == this && c.method == methodName) c.done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (c.owner == this && c.root == routine) c.done = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
        public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (c.owner == this) c.done = true; }

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time });
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    // Run as a nested routine: checked once a frame until it stops waiting.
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

    public class AsyncOperation : YieldInstruction
    {
        internal bool finished = true;
        public bool isDone => finished;
        /// <summary>
        /// Progress only ever reads 0 while a load is pending and 1 once it is done, unlike Unity,
        /// which reports values in between while a scene loads.
        /// </summary>
        public float progress => finished ? 1f : 0f;
    }

    // A running coroutine: a stack of iterators (nested IEnumerators run inside their caller) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal string method;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int waitFrame; float waitUntil = float.MinValue; object waitOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method) { this.owner = owner; root = routine; this.method = method; stack.Push(routine); }

        bool Ready()
        {
            if (Time.frameCount < waitFrame || Time.time < waitUntil) return false;
            if (waitOn is Coroutine c && !c.done) return false;
            if (waitOn is AsyncOperation a && !a.isDone) return false;
            return true;
        }

        // Waiting on a condition outside the frames (a WaitUntil), which only real time can change.
        internal bool WaitsOutside => !done && stack.Count > 0 && stack.Peek() is CustomYieldInstruction;

        internal void Step()
        {
            while (!done)
            {
                if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
                if (!Ready()) return;
                waitOn = null; waitUntil = float.MinValue;
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Report(e); done = true; return; }
                if (!more) { stack.Pop(); if (stack.Count == 0) done = true; continue; }
                switch (top.Current)
                {
                    case IEnumerator inner: stack.Push(inner); continue;
                    case WaitForSeconds w: waitUntil = Time.time + w.seconds; waitFrame = Time.frameCount + 1; return;
                    case Coroutine co: waitOn = co; waitFrame = Time.frameCount + 1; return;
                    case AsyncOperation op: waitOn = op; waitFrame = Time.frameCount + 1; return;
                    // A WaitForEndOfFrame falls to this default case like a plain yield of null,
                    // so the routine resumes in the next frame's coroutine pass rather than at the
                    // end of the current frame as in Unity.
                    default: waitFrame = Time.frameCount + 1; return;
                }
            }
        }
    }
}
