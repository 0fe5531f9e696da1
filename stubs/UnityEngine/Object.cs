// Stand-in for Unity's UnityEngine.Object: names, Unity's null semantics for destroyed objects,
// Instantiate as a real copy of the object tree, Destroy, Find*; state is kept for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool dead;
        [NonSerialized] string nm = "";
        internal virtual Object Named => this;
        public string name { get => Named.nm; set => Named.nm = value ?? ""; }

        public static implicit operator bool(Object o) => o is object && !o.dead;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Clone(original);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var c = (T)Clone(original);
            var t = (c as GameObject)?.transform ?? (c as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return c;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g) g.transform.root.gameObject.keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var g in Engine.objects)
                if (g.activeInHierarchy)
                    foreach (var c in g.comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (var g in Engine.objects)
                if (g.activeInHierarchy) foreach (var c in g.comps) if (type.IsInstanceOfType(c)) r.Add(c);
            return r.ToArray();
        }

        // ---- copying (Instantiate) ----
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent = null)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // Assets other than materials get a shallow MemberwiseClone here, so a copied
                // ScriptableObject shares its lists, arrays and nested serializable objects with
                // the original. Unity instead copies their serialized contents into the new
                // instance. A Material goes through its copy constructor, so its property table is
                // copied, and the name that constructor sets is then replaced by the name with
                // "(Clone)" added.
                var copy = original is Material m ? new Material(m) : (Object)original.MemberwiseClone();
                copy.nm = original.nm + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.defer++;
            try
            {
                root = CopyTree(srcGo, parent, map);
                foreach (var kv in map)
                    if (kv.Key is Component sc) CopyFields(sc, kv.Value, map, 0);
                root.name = srcGo.name + "(Clone)";
            }
            finally { Engine.defer--; }
            Engine.Sync(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(parent, s.name, s.transform.GetType());
            map[s] = g;
            g.tag = s.tag; g.layer = s.layer; g.selfActive = s.selfActive;
            map[s.transform] = g.transform;
            foreach (var c in s.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (var k in s.transform.kids) CopyTree(k.gameObject, g.transform, map);
            return g;
        }

        static bool Game(Type t) { var a = t.Assembly.GetName().Name; return !a.StartsWith("System") && a != "mscorlib"; }

        // The fields Unity serializes: public or [SerializeField], not [NonSerialized] or readonly;
        // the engine's own components keep all their state.
        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((f.Attributes & (FieldAttributes.NotSerialized | FieldAttributes.InitOnly)) == 0
                        && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        yield return f;
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Serialized(src.GetType()))
            {
                var v = CopyValue(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
            Fill(dst, depth);
        }

        // As Unity does for a new or copied component, leaves no serialized string, array, list,
        // UnityEvent or serializable class null.
        internal static void Fill(object o, int depth)
        {
            if (depth > 8) return;
            foreach (var f in Serialized(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                var t = f.FieldType;
                object v = t == typeof(string) ? "" : t.IsArray ? (t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null)
                    : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || typeof(Events.UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract ? Activator.CreateInstance(t, true)
                    : SerializableClass(t) ? New(t) : null;
                if (v == null) continue;
                f.SetValue(o, v);
                if (SerializableClass(t)) Fill(v, depth + 1);
            }
        }

        static bool SerializableClass(Type t) => t.IsClass && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false) && Game(t)
            && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract;
        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType) return v;
            if (depth > 8) return Skip;
            if (v is Events.UnityEventBase ev) return ev.CloneWith(map);
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    var e = CopyValue(a.GetValue(i), map, depth + 1);
                    if (e == Skip) return Skip;
                    r.SetValue(e, i);
                }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v)
                {
                    var e = CopyValue(x, map, depth + 1);
                    if (e == Skip) return Skip;
                    r.Add(e);
                }
                return r;
            }
            if (SerializableClass(t))
            {
                var r = New(t);
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            return Skip;
        }
    }
}
