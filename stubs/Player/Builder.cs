// Stands in for the Unity player's loading of the unwritten scene and prefab assets: builds a
// scene's root objects or a prefab template from Table.cs and fills each script's serialized
// fields with blank objects as a saved scene or prefab would; art is a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    public static class Builder
    {
        public const int DefaultArraySize = 3, MaxDepth = 4;
        public static readonly List<string> Warnings = new List<string>();
        public static readonly HashSet<string> PrefabNames = new HashSet<string>();
        static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static readonly HashSet<GameObject> templates = new HashSet<GameObject>();
        static Dictionary<string, Type> types;
        static readonly Assembly game = typeof(Global).Assembly;

        public static void Reset() { prefabs.Clear(); templates.Clear(); Warnings.Clear(); PrefabNames.Clear(); }

        public static Type FindType(string name)
        {
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                foreach (var a in new[] { game, typeof(GameObject).Assembly })
                    foreach (var t in a.GetTypes().Where(t => typeof(Object).IsAssignableFrom(t) || t.IsEnum))
                    {
                        types.TryAdd(t.FullName.Replace('+', '.'), t);
                        types.TryAdd(t.Name, t);
                    }
            }
            return name != null && types.TryGetValue(name, out var r) ? r : null;
        }

        // ---- the table's language ----
        sealed class FieldSpec { public int? size; public bool inactive, template, empty; public string comps; public string[] links, holds; public float[] range; public float? anchorX, width; public List<(string path, string comps)> kids = new List<(string, string)>(); }
        sealed class Spec { public List<(string path, string comps)> objects = new List<(string, string)>(); public Dictionary<string, FieldSpec> fields = new Dictionary<string, FieldSpec>(); }

        static IEnumerable<string> Expand(string s)
        {
            int a = s.IndexOf('{');
            if (a < 0) { yield return s; yield break; }
            int d = 0, b = a;
            for (; b < s.Length; b++) { if (s[b] == '{') d++; else if (s[b] == '}' && --d == 0) break; }
            string group = s.Substring(a, b - a + 1);
            foreach (var alt in Alternatives(s.Substring(a + 1, b - a - 1)))
                foreach (var r in Expand(s.Substring(0, a) + alt + s.Substring(b + 1).Replace(group, alt))) yield return r;
        }

        static List<string> Alternatives(string inner)
        {
            var m = Regex.Match(inner, @"^(\d+)\.\.(\d+)$");
            if (m.Success) return Enumerable.Range(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) - int.Parse(m.Groups[1].Value) + 1).Select(i => i.ToString()).ToList();
            var r = new List<string>(); int d = 0, start = 0;
            for (int i = 0; i <= inner.Length; i++)
            {
                if (i == inner.Length || inner[i] == ',' && d == 0) { r.Add(inner.Substring(start, i - start)); start = i + 1; }
                else if (inner[i] == '{') d++; else if (inner[i] == '}') d--;
            }
            return r;
        }

        static Spec Parse(string text)
        {
            var spec = new Spec();
            foreach (var raw in text.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = raw.IndexOf('=');
                string left = eq < 0 ? raw : raw.Substring(0, eq), right = eq < 0 ? null : raw.Substring(eq + 1);
                foreach (var tok in Expand(left).Select(x => x.Replace('+', ' ')))
                {
                    var m = Regex.Match(tok, @"^([A-Za-z_]\w*)\.(\w+)(\*\d+)?(?:~(?<lo>\d+)\.\.(?<hi>\d+)(?::(?<at>\d+))?)?(?:\^(?<ax>[\d.]+)?(?::(?<w>\d+))?)?(?:<(?<from>\w+)\.\.(?<to>\w+))?(!)?(@)?(-)?(?:/(.*))?(?:>(.*))?$");
                    if (!m.Success) { spec.objects.Add((tok, right ?? "")); continue; }
                    var key = m.Groups[1].Value + "." + m.Groups[2].Value;
                    if (!spec.fields.TryGetValue(key, out var fs)) spec.fields[key] = fs = new FieldSpec();
                    if (m.Groups[3].Success) fs.size = int.Parse(m.Groups[3].Value.Substring(1));
                    if (m.Groups["lo"].Success) fs.range = new[] { float.Parse(m.Groups["lo"].Value), float.Parse(m.Groups["hi"].Value), float.Parse(m.Groups[m.Groups["at"].Success ? "at" : "lo"].Value) };
                    if (m.Groups["ax"].Success) fs.anchorX = float.Parse(m.Groups["ax"].Value, System.Globalization.CultureInfo.InvariantCulture);
                    if (m.Groups["w"].Success) fs.width = float.Parse(m.Groups["w"].Value);
                    if (m.Groups["from"].Success) fs.holds = new[] { m.Groups["from"].Value, m.Groups["to"].Value };
                    fs.inactive |= m.Groups[4].Success; fs.template |= m.Groups[5].Success; fs.empty |= m.Groups[6].Success;
                    if (m.Groups[8].Success) fs.links = m.Groups[8].Value.Split(',');
                    if (m.Groups[7].Success) fs.kids.Add((m.Groups[7].Value, right ?? ""));
                    else if (right != null) fs.comps = right;
                    if (FindType(m.Groups[1].Value) is Type t && t.GetField(m.Groups[2].Value, Inst) == null)
                        Warn("table: no field " + key);
                }
            }
            return spec;
        }

        static void Warn(string w) { if (!Warnings.Contains(w)) Warnings.Add(w); }

        // ---- building ----
        sealed class Ctx
        {
            public Spec spec;
            public readonly Dictionary<string, GameObject> at = new Dictionary<string, GameObject>();
            public readonly List<Component> declared = new List<Component>();
            public readonly List<GameObject> kids = new List<GameObject>();
            public readonly Queue<(Component c, int depth)> todo = new Queue<(Component, int)>();
        }

        public static void BuildScene(string name, bool additive)
        {
            if (!Table.Scenes.TryGetValue(name, out var text)) { Warn("no scene " + name); return; }
            Build(new Ctx { spec = Parse(text) }, null);
        }

        public static Object Provide(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1), key = path.Replace('\\', '/');
            if (typeof(TextAsset) == type) return null;
            // Every clip here reports 120 seconds whatever its path, where a Unity AudioClip's
            // length is that of the sound it holds.
            if (key.StartsWith("Music/") || type == typeof(AudioClip)) return new AudioClip { name = name, length = 120f };
            if (key.StartsWith("Sprite/") || type == typeof(Sprite)) return Asset(typeof(Sprite), name);
            if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Material) || type == typeof(Mesh)) return Asset(type, name);
            if (typeof(Component).IsAssignableFrom(type)) return (Provide(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
            if (prefabs.TryGetValue(key, out var p) && p) return p;
            bool was = Engine.BuildingPrefab;
            Engine.BuildingPrefab = true;
            try
            {
                var root = NewObj(name, null, true);
                if (key.StartsWith("SubView/") || key.StartsWith("Prefabs/Misc/")) PrefabNames.Add(name + "(Clone)");
                if (key.StartsWith("Airplane/Modelling/")) Model(root);
                else if (Table.Prefabs.TryGetValue(key, out var text)) Build(new Ctx { spec = Parse(text) }, root);
                return prefabs[key] = root;
            }
            finally { Engine.BuildingPrefab = was; }
        }

        // An airplane model: a renderer with the named materials the painting code looks for.
        static void Model(GameObject root)
        {
            var r = root.GetComponent<Renderer>() ?? root.AddComponent<Renderer>();
            if (root.GetComponent<MeshFilter>() == null) root.AddComponent<MeshFilter>();
            var mats = "body_1 body_2 body_3 body_4 wingTop enginebody backwing_1 backwing_2 logo".Split(' ').Select(n => new Material((Shader)null) { name = n }).ToArray();
            // The stand-in's Renderer has no sharedMaterials setter: set its shared list as the asset would.
            if (typeof(Renderer).GetField("mats", BindingFlags.Instance | BindingFlags.NonPublic) is FieldInfo f) f.SetValue(r, mats);
            else r.materials = mats.Select(m => new Material(m) { name = m.name + " (Instance)" }).ToArray();
        }

        public static Object Asset(Type t, string name)
        {
            if (t == typeof(Sprite)) return new Sprite { texture = new Texture2D(1, 1) { name = name }, rect = new Rect(0, 0, 1, 1), name = name };
            if (t == typeof(Texture2D) || t == typeof(Texture)) return new Texture2D(1, 1) { name = name };
            if (t == typeof(Material)) return new Material((Shader)null) { name = name };
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        static bool IsAsset(Type t) => typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject) && !t.IsAbstract && t != typeof(Object);
        static bool Fillable(Type t) => IsAsset(t) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract;

        static GameObject NewObj(string name, Transform parent, bool nonlive)
        {
            bool was = Engine.BuildingPrefab;
            Engine.BuildingPrefab = was || nonlive;
            var g = new GameObject(name, typeof(RectTransform));
            Engine.BuildingPrefab = was;
            if (nonlive || was) templates.Add(g);
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        static void Build(Ctx ctx, GameObject root)
        {
            if (root != null) ctx.at[""] = root;
            foreach (var (path, comps) in ctx.spec.objects)
            {
                var g = Ensure(ctx, path);
                AddComps(ctx, g, comps, -1, true);
            }
            while (ctx.todo.Count > 0) { var (c, d) = ctx.todo.Dequeue(); if (c) Fill(ctx, c, d); }
        }

        // The object at a table path ("A/!B#tag"), made with its parents as needed.
        static GameObject Ensure(Ctx ctx, string path, GameObject under = null)
        {
            GameObject cur = under ?? (ctx.at.TryGetValue("", out var r) ? r : null);
            string sofar = "";
            foreach (var seg0 in path.Split('/'))
            {
                var m = Regex.Match(seg0, @"^(!)?([^#]*)(?:#(.*))?$");
                string name = m.Groups[2].Value;
                sofar = sofar.Length == 0 ? name : sofar + "/" + name;
                GameObject g = under == null && name.Length == 0 ? cur : under == null && ctx.at.TryGetValue(sofar, out var x) ? x : cur?.transform.Find(name)?.gameObject;
                if (g == null) g = NewObj(name, cur?.transform, cur != null && templates.Contains(cur));
                if (under == null) ctx.at[sofar] = g;
                if (m.Groups[3].Success) g.tag = m.Groups[3].Value;
                if (m.Groups[1].Success) g.SetActive(false);
                cur = g;
            }
            return cur;
        }

        static void AddComps(Ctx ctx, GameObject g, string comps, int index, bool declared, int depth = 0)
        {
            foreach (var raw in Alternatives(comps ?? "").Where(s => s.Length > 0))
            {
                var name = Regex.Replace(raw, @"\{([^}]*)\}", m => m.Groups[1].Value == "i" ? index.ToString() : Pick(m.Groups[1].Value, index));
                if (name == "Model") { Model(g); continue; }
                var t = FindType(name);
                if (t == null || !typeof(Component).IsAssignableFrom(t)) { Warn("table: no component type " + name); continue; }
                var c = Add(g, t);
                if (declared) ctx.declared.Add(c);
                if (c is MonoBehaviour && t.Assembly == game) ctx.todo.Enqueue((c, depth));
            }
        }

        static string Pick(string alts, int i) { var a = Alternatives(alts); return a[Math.Max(0, Math.Min(i, a.Count - 1))]; }

        // Adds a component as the editor would lay it out: a button with its image and label.
        static Component Add(GameObject g, Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t)) return g.transform;
            var c = g.GetComponent(t) ?? g.AddComponent(t);
            if (c is Renderer r && r.sharedMaterial == null) r.sharedMaterial = new Material((Shader)null) { name = g.name };
            if (c is Selectable s)
            {
                s.image = g.GetComponent<Image>() ?? g.AddComponent<Image>();
                if (c is Button && g.transform.Find("Text") == null) NewObj("Text", g.transform, templates.Contains(g)).AddComponent<Text>();
            }
            return c;
        }

        static void Fill(Ctx ctx, Component comp, int depth)
        {
            for (var t = comp.GetType(); t != null && t.Assembly == game; t = t.BaseType)
            {
                Transform into = null; string until = null;
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | Inst))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    ctx.spec.fields.TryGetValue(comp.name + "." + f.Name, out var fs);
                    if (fs == null) ctx.spec.fields.TryGetValue(comp.GetType().Name + "." + f.Name, out fs);
                    if (fs == null) ctx.spec.fields.TryGetValue(t.Name + "." + f.Name, out fs);
                    var holder = ctx.spec.fields.FirstOrDefault(kv => kv.Value.holds?[0] == f.Name && kv.Key.StartsWith(t.Name + "."));
                    if (holder.Value != null && t.GetField(holder.Key.Substring(t.Name.Length + 1), Inst)?.GetValue(comp) is object h)
                        (into, until) = ((h as GameObject)?.transform ?? (h as Component)?.transform, holder.Value.holds[1]);
                    var parent = into ?? comp.transform;
                    if (f.Name == until) into = null;
                    if (fs != null && fs.empty) continue;
                    var ft = f.FieldType;
                    var v = f.GetValue(comp);
                    if (ft.IsArray && ft.GetArrayRank() == 1)
                    {
                        var el = ft.GetElementType();
                        bool fill = Fillable(el);
                        if (!fill && !el.IsPrimitive && el != typeof(string) && !el.IsEnum) continue;
                        var old = v as Array;
                        // With no size in the table, an array that already has members keeps its
                        // length and an empty or null array of objects gets three, where Unity
                        // keeps exactly the members saved with the scene or prefab.
                        int n = fs?.size ?? (old != null && old.Length > 0 ? old.Length : fill ? DefaultArraySize : 0);
                        var arr = Array.CreateInstance(el, n);
                        if (old != null) Array.Copy(old, arr, Math.Min(n, old.Length));
                        if (fill) for (int i = 0; i < n; i++) if (!(arr.GetValue(i) is Object o && o)) arr.SetValue(Lay(Make(ctx, comp, parent, el, f.Name + i, i, fs, depth), fs), i);
                        f.SetValue(comp, arr);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var list = (IList)(v ?? Activator.CreateInstance(ft));
                        var el = ft.GetGenericArguments()[0];
                        if (fs?.size is int n && Fillable(el)) for (int i = list.Count; i < n; i++) list.Add(Make(ctx, comp, parent, el, f.Name + i, i, fs, depth));
                        f.SetValue(comp, list);
                    }
                    else if (Fillable(ft)) { if (!(v is Object o && o)) f.SetValue(comp, Lay(Make(ctx, comp, parent, ft, f.Name, -1, fs, depth), fs)); }
                    else if (ft == typeof(string) && v == null) f.SetValue(comp, "");
                }
            }
        }

        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // A field's rect placed as the table says: anchored at x of its parent's width (0 left,
        // 1 right) and set on that anchor; w wide.
        static object Lay(object o, FieldSpec fs)
        {
            var r = ((o as GameObject)?.transform ?? (o as Component)?.transform) as RectTransform;
            if (r != null && fs?.anchorX is float x) { r.anchorMin = new Vector2(x, r.anchorMin.y); r.anchorMax = new Vector2(x, r.anchorMax.y); r.anchoredPosition = Vector2.zero; }
            if (r != null && fs?.width is float w) r.sizeDelta = new Vector2(w, r.sizeDelta.y);
            return o;
        }

        static bool Under(Transform a, Transform b) { for (; a != null; a = a.parent) if (a == b) return true; return false; }
        static string Norm(string s) => s.Replace("_", "").ToLowerInvariant();

        static object Make(Ctx ctx, Component owner, Transform parent, Type t, string name, int index, FieldSpec fs, int depth)
        {
            if (fs?.links != null)
            {
                var p = fs.links[Math.Max(0, Math.Min(index, fs.links.Length - 1))];
                if (ctx.at.TryGetValue(p, out var lg)) return As(lg, t);
                Warn("table: no object " + p);
            }
            if (IsAsset(t)) return Asset(t, name);
            bool bare = fs == null || fs.comps == null && fs.kids.Count == 0;
            if (bare && t.Assembly == game && ctx.declared.FirstOrDefault(c => c && t.IsInstanceOfType(c)) is Component found) return found;
            if (bare && ctx.kids.FirstOrDefault(k => k && Norm(k.name) == Norm(name) && Under(k.transform, owner.transform)) is GameObject kid)
                return t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t) ? As(kid, t) : Add(kid, t);
            if (bare)
                foreach (var kv in ctx.at)
                    if (kv.Key.Length > 0 && Norm(kv.Value.name) == Norm(name) && !Under(owner.transform, kv.Value.transform))
                        return t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t) ? As(kv.Value, t) : Add(kv.Value, t);
            if (depth >= MaxDepth && t.Assembly == game) return null;
            bool template = fs != null && fs.template || name.IndexOf("pref", StringComparison.OrdinalIgnoreCase) >= 0;
            var g = NewObj(name, template ? null : parent, template || templates.Contains(owner.gameObject));
            Component made = t == typeof(GameObject) ? null : Add(g, t);
            if (made is Slider sl && fs?.range != null) { sl.maxValue = fs.range[1]; sl.minValue = fs.range[0]; }
            if (made is MinusPlusManager mp && fs?.range != null) { mp.MinimumValue = (int)fs.range[0]; mp.MaximumValue = (int)fs.range[1]; mp.setChangeValue((int)fs.range[2]); }
            if (made is MonoBehaviour && t.Assembly == game) ctx.todo.Enqueue((made, depth + 1));
            if (fs != null)
            {
                AddComps(ctx, g, fs.comps, index, false, depth + 1);
                foreach (var (path, comps) in fs.kids) { var k = Ensure(ctx, path, g); ctx.kids.Add(k); AddComps(ctx, k, comps, index, false, depth + 1); }
                if (fs.inactive) g.SetActive(false);
            }
            return As(g, t);
        }

        static object As(GameObject g, Type t) => t == typeof(GameObject) ? g : typeof(Transform).IsAssignableFrom(t) ? g.transform : (object)g.GetComponent(t);
    }
}
