// Stand-in for Unity's UnityEngine.GameObject: the object tree, tags, layers, active flags,
// components and SendMessage by reflection; state is kept for real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool selfActive = true, live, keep;
        string tg = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(null, name, typeof(Transform)) { }
        public GameObject(string name, params Type[] components) : this(null, name, typeof(Transform))
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(Transform parent, string name, Type transformType)
        {
            this.name = name;
            live = !Engine.BuildingPrefab && (parent == null || parent.gameObject.live);
            Attach((Component)Activator.CreateInstance(transformType, true));
            if (parent != null) tr.Link(parent);
            if (live) Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag only compares strings. Unity throws
        /// when a tag not defined in the project is set, and logs an error when CompareTag is given
        /// one.
        /// </summary>
        public string tag { get => tg; set => tg = value ?? "Untagged"; }
        public int layer { get; set; }
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tg == t;

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Engine.Sync(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t) { tr = t; comps.Insert(0, t); return; }
            comps.Add(c);
            if (c is MonoBehaviour mb && live) Engine.behaviours.Add(mb);
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (tr.GetType() == type) return tr;
                var n = (Transform)Activator.CreateInstance(type, true);
                n.CopyFrom(tr);
                comps.Remove(tr);
                Attach(n);
                return n;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.type) == null) AddComponent(rc.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Fill(c, 0);
            Attach(c);
            Engine.Sync(this);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type)
        {
            foreach (var c in comps) if (c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in comps) if (c is T x) r.Add(x);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var r = GetComponentsInChildren<T>(includeInactive);
            return r.Length > 0 ? r[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            Collect(r, includeInactive);
            return r.ToArray();
        }
        void Collect<T>(List<T> r, bool inactive)
        {
            if (!inactive && !activeInHierarchy) return;
            foreach (var c in comps) if (c is T x) r.Add(x);
            foreach (var k in tr.kids) k.gameObject.Collect(r, inactive);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parentT)
                if (t.gameObject.activeInHierarchy) foreach (var c in t.gameObject.comps) if (c is T x) return x;
            return default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Deliver(new[] { this }, methodName, value, options);

        // Calls the method (any access, no or one parameter) on every script of the active objects given.
        static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var g in targets)
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.comps.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || !mb) continue;
                    var m = Engine.FindMethod(c.GetType(), methodName, value);
                    if (m == null) continue;
                    found = true;
                    var ps = m.GetParameters();
                    Engine.Call(mb, m, ps.Length == 0 ? null : new[] { value });
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            var parts = name.TrimStart('/').Split('/');
            foreach (var g in Engine.objects)
            {
                if (g.name != parts[0] || !g.activeInHierarchy || (rooted && g.tr.parentT != null)) continue;
                var t = g.tr;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag)
        {
            // A tag that no active object carries gives null here, whereas Unity throws when the
            // tag is not defined in the project.
            foreach (var g in Engine.objects) if (g.tg == tag && g.activeInHierarchy) return g;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var r = new List<GameObject>();
            foreach (var g in Engine.objects) if (g.tg == tag && g.activeInHierarchy) r.Add(g);
            return r.ToArray();
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers; the project's own layer names get the user slots 8..31 as first asked.
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        /// <summary>
        /// Unity returns -1 for a name not defined in the project. Here a new non-empty name takes
        /// the next slot, starting at 8, and -1 comes back only for null or once all 32 slots are
        /// held.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            if (i < 0 && !string.IsNullOrEmpty(layerName) && names.Count < 32) { names.Add(layerName); i = names.Count - 1; }
            return i;
        }
    }
}
