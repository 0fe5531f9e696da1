// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvents that keep and
// call their listeners. Persistent (inspector) listeners are kept apart from runtime ones: a copy
// made by Instantiate keeps the persistent ones (aimed at the copy) and drops the runtime ones.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Unlike Unity, which serializes persistent calls with the event, this stub keeps them
        /// unserialized, so a copy gets them only through CloneWith.
        /// </summary>
        [NonSerialized] internal List<(Delegate call, UnityEventCallState state)> persistent = new List<(Delegate, UnityEventCallState)>();
        [NonSerialized] internal List<Delegate> runtime = new List<Delegate>();

        // Not Unity API: lets a scene or prefab builder wire a listener as the inspector would.
        public void SetPersistentListenerState(int index, UnityEventCallState state)
        {
            if (index >= 0 && index < persistent.Count) persistent[index] = (persistent[index].call, state);
        }
        public void RemoveAllListeners() => runtime.Clear();

        protected void Fire(params object[] args)
        {
            var calls = new List<Delegate>();
            foreach (var p in persistent) if (p.state != UnityEventCallState.Off) calls.Add(p.call);
            calls.AddRange(runtime);
            foreach (var d in calls)
            {
                if (d.Target is Object o && !o) continue;
                try { d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? null : args); }
                catch (System.Reflection.TargetInvocationException e) when (e.InnerException != null)
                { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        internal UnityEventBase CloneWith(Dictionary<object, object> map)
        {
            var c = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var (call, state) in persistent)
            {
                var d = call.Target != null && map.TryGetValue(call.Target, out var t) ? Delegate.CreateDelegate(call.GetType(), t, call.Method) : call;
                c.persistent.Add((d, state));
            }
            return c;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void Invoke() => Fire();
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void Invoke(T0 arg0) => Fire(arg0);
    }
}
