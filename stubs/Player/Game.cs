// Stands in for the Unity player: boots the first scene and plays typed commands (a tap on a
// screen's handler or button, a field set, a key, frames), printing what is on screen and what
// went wrong. Tests drive it in-process through Boot() and Run(line).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>
    /// Unlike a Unity player, input here never goes through EventSystem raycasts. Run splits a line
    /// into a command and the rest of the line. Tap, Set and Press reach handlers, fields and
    /// buttons by reflection, and Settle then steps Engine frames back to back. An exception thrown
    /// by a handler is caught by Call into Engine.Errors rather than surfacing on its own, and
    /// Changes reports each one once by advancing errorsSeen. Changes also compares the roots
    /// against the set kept from its previous call, so each command prints only what changed since
    /// the last one.
    /// </summary>
    public class Game
    {
        public const int SettleFrames = 30;  // one simulated second
        public bool Quit { get; private set; }
        int errorsSeen;
        HashSet<GameObject> roots = new HashSet<GameObject>();
        string scene = "";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // Loads the first scene and runs until the title is up; returns what is on screen.
        public string Boot(string first = "CompanyLogo", string until = "Title")
        {
            Engine.Reset();
            Builder.Reset();
            Device.Install();
            Engine.SceneBuilder = Builder.BuildScene;
            Engine.ResourceProvider = Builder.Provide;
            foreach (var dir in new[] { "Resources", "Assets/Resources" })
                if (System.IO.Directory.Exists(System.IO.Path.Combine(AppContext.BaseDirectory, dir))) { Engine.ResourcesRoot = System.IO.Path.Combine(AppContext.BaseDirectory, dir); break; }
            errorsSeen = 0; roots.Clear(); scene = ""; Quit = false;
            Application.LoadLevel(first);
            for (int i = 0; i < 3000 && Application.loadedLevelName != until; i++) Engine.Frame();
            Engine.Frames(SettleFrames);
            var sb = new StringBuilder();
            Changes(sb);
            foreach (var w in Builder.Warnings) sb.AppendLine("warning: " + w);
            sb.Append(Show());
            return sb.ToString();
        }

        public string Run(string line)
        {
            line = line?.Trim() ?? "";
            if (line.Length == 0 || line.StartsWith("#")) return "";
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            var sb = new StringBuilder();
            try
            {
                if (cmd == "tap" || cmd == "press" || cmd == "set") Engine.StartPending();  // a screen is set up before it can be touched
                switch (cmd)
                {
                    case "tap": sb.AppendLine(Tap(rest)); Settle(sb, SettleFrames); break;
                    case "set": sb.AppendLine(Set(rest)); Settle(sb, SettleFrames); break;
                    case "press": sb.AppendLine(Press(rest)); Settle(sb, SettleFrames); break;
                    case "hold": case "drag": sb.AppendLine(Finger(cmd, rest)); Settle(sb, SettleFrames); break;
                    case "open": sb.AppendLine(Open(rest)); Settle(sb, SettleFrames); break;
                    case "key":
                        Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                        sb.AppendLine("pressed " + rest); Settle(sb, SettleFrames); break;
                    case "frame":
                        int n = rest.Length > 0 ? int.Parse(rest, Inv) : 1;
                        sb.AppendLine("ran " + n + " frame(s)"); Settle(sb, n); break;
                    case "show": sb.Append(Show()); break;
                    case "gl": sb.AppendLine(rest + " = " + Format(Eval(SceneLoader.gl, rest), 0)); break;
                    case "quit": Quit = true; sb.AppendLine("bye"); break;
                    default: sb.AppendLine("unknown command: " + cmd + " (tap, press, hold, drag, open, set, key, frame, show, gl, quit)"); break;
                }
            }
            catch (Exception e) { sb.AppendLine("cannot: " + (e is TargetInvocationException t && t.InnerException != null ? t.InnerException.Message : e.Message)); Changes(sb); }
            if (Engine.QuitRequested && !Quit) { Quit = true; sb.AppendLine("the application quit"); }
            return sb.ToString();
        }

        void Settle(StringBuilder sb, int frames)
        {
            for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
            if (Engine.Waiting)   // a reply on its way: real time passes, then what it brings settles too
            {
                // Real time passes only here: while Engine.Waiting, each frame sleeps 1 ms, giving
                // up after 15 s of wall time; the same number of frames is then run again before
                // changes are reported.
                for (var clock = System.Diagnostics.Stopwatch.StartNew(); Engine.Waiting && !Engine.QuitRequested && clock.Elapsed.TotalSeconds < 15; Engine.Frame())
                    System.Threading.Thread.Sleep(1);
                Settle(sb, frames);
                return;
            }
            Changes(sb);
        }

        // Scene changes, screens opened and closed, and new engine errors since the last look.
        void Changes(StringBuilder sb)
        {
            if (Application.loadedLevelName != scene) { sb.AppendLine("scene: " + Application.loadedLevelName); scene = Application.loadedLevelName; }
            var now = new HashSet<GameObject>(Roots());
            foreach (var g in now.Where(g => !roots.Contains(g))) sb.AppendLine("opened: " + Describe(g));
            foreach (var g in roots.Where(g => !now.Contains(g))) sb.AppendLine("closed: " + g.name);
            roots = now;
            for (; errorsSeen < Engine.Errors.Count; errorsSeen++)
            {
                var e = Engine.Errors[errorsSeen];
                var at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("at ") && !l.Contains(" System.") && !l.Contains(" UnityEngine."));
                sb.AppendLine("error: " + e.GetType().Name + ": " + e.Message + (at != null ? " (" + at + ")" : ""));
            }
        }

        // Root objects and opened prefabs (a sub-view may be put under another object).
        static IEnumerable<GameObject> Roots() =>
            Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null || Builder.PrefabNames.Contains(t.name)).Select(t => t.gameObject);

        static string Describe(GameObject g)
        {
            var names = g.GetComponentsInChildren<MonoBehaviour>().Where(m => m.GetType().Assembly == typeof(Global).Assembly).Select(m => m.GetType().Name).Distinct().ToList();
            return g.name + (names.Count > 0 ? " (" + string.Join(", ", names) + ")" : "");
        }

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        // Every active object's visible texts, inputs, sliders, toggles and buttons.
        public string Show()
        {
            var sb = new StringBuilder("on screen (" + Application.loadedLevelName + "):\n");
            foreach (var root in Roots().Where(g => g.transform.parent == null))
            {
                sb.AppendLine("  " + Describe(root));
                Walk(root.transform, sb);
            }
            return sb.ToString();
        }

        static void Walk(Transform t, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (var c in t.GetComponents<Component>())
            {
                string p = "    " + PathOf(t);
                switch (c)
                {
                    case Text x when x.enabled && x.text.Length > 0: sb.AppendLine(p + ": \"" + x.text.Replace("\n", "\\n") + "\""); break;
                    case InputField x: sb.AppendLine(p + " [input] \"" + x.text + "\""); break;
                    case Slider x: sb.AppendLine(p + " [slider] " + x.value.ToString(Inv)); break;
                    case Toggle x: sb.AppendLine(p + " [toggle] " + (x.isOn ? "on" : "off")); break;
                    case Button x: sb.AppendLine(p + " [button]" + (x.interactable && x.enabled ? "" : " (disabled)")); break;
                }
            }
            foreach (Transform k in t) Walk(k, sb);
        }

        // The newest active component of a type named like "TitleManager".
        static Component Newest(string typeName)
        {
            var type = Builder.FindType(typeName) ?? throw new ArgumentException("no type " + typeName);
            return Object.FindObjectsOfType(type).Cast<Component>().LastOrDefault() ?? throw new ArgumentException("no active " + typeName + " on screen");
        }

        static (Component c, string member) Target(string spec)
        {
            int dot = spec.LastIndexOf('.');
            if (dot < 0) throw new ArgumentException("write Component.Member");
            return (Newest(spec.Substring(0, dot)), spec.Substring(dot + 1));
        }

        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

        string Tap(string rest)
        {
            var m = Regex.Match(rest, @"^(\S+)(?:\s+(.*))?$");
            var (c, name) = Target(m.Groups[1].Value);
            string arg = m.Groups[2].Success ? m.Groups[2].Value.Trim() : null;
            var methods = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(x => x.Name == name && x.GetParameters().Length <= 1).ToList();
            // A tap calls the handler directly, with no raycast and no interactable check as a
            // real touch would need. A one-parameter overload is preferred when an argument is
            // given, a parameterless one otherwise, and failing both the first overload with at
            // most one parameter.
            var method = methods.FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? methods.FirstOrDefault();
            if (method != null)
            {
                var ps = method.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
                if (ps.Length == 0 && arg != null) Select(Find(arg, typeof(GameObject)) as GameObject);
                Call(() => method.Invoke(c, args));
                return "tapped " + c.GetType().Name + "." + name + (arg != null ? " " + arg : "") + " on " + c.name;
            }
            if (Member(c, name) is Button b)
            {
                if (!b.interactable || !b.enabled || !b.gameObject.activeInHierarchy) return c.GetType().Name + "." + name + " is disabled";
                Select(b.gameObject);
                Call(() => b.onClick.Invoke());
                return "pressed " + c.GetType().Name + "." + name + " on " + c.name;
            }
            throw new ArgumentException(c.GetType().Name + " has no public method or button " + name);
        }

        // A button on screen by its object's name or path (a list row, a cell's button).
        static string Press(string name)
        {
            var b = Find(name, typeof(Button)) as Button ?? throw new ArgumentException("no active button " + name);
            if (!b.interactable || !b.enabled) return name + " is disabled";
            Select(b.gameObject);
            Call(() => b.onClick.Invoke());
            return "pressed " + name;
        }

        // Turns on a screen the scene holds switched off and nothing in the code opens (e.g.
        // TitleVC/SelectChannel), as the scene's author would in the editor.
        static string Open(string path)
        {
            int cut = path.IndexOf('/');
            var t = cut < 0 ? null : GameObject.Find(path.Substring(0, cut))?.transform.Find(path.Substring(cut + 1));
            if (t == null) throw new ArgumentException("no object " + path);
            t.gameObject.SetActive(true);
            return "turned on " + path;
        }

        // A finger put on a button (by name or path) as Input sees it, the button selected: `hold`
        // keeps it still for the seconds given (default 0.1), `drag` moves it by dx [dy] pixels in
        // the next frame; then it is lifted. For buttons and handles a screen reads in Update.
        static string Finger(string cmd, string rest)
        {
            var m = Regex.Match(rest, cmd == "hold" ? @"^(.*?)(?:\s+([\d.]+))?$" : @"^(.*?)\s+(-?[\d.]+)(?:\s+(-?[\d.]+))?$");
            if (!m.Success) throw new ArgumentException("write drag Path dx [dy]");
            string name = m.Groups[1].Value;
            var b = Find(name, typeof(Button)) as Button ?? throw new ArgumentException("no active button " + name);
            if (!b.interactable || !b.enabled) return name + " is disabled";
            Select(b.gameObject);
            // The finger starts at Vector2.zero rather than at the button's screen position, so a
            // drag's Moved and Ended positions are the dx, dy offset itself.
            Engine.Touch(TouchPhase.Began, Vector2.zero);
            var to = Vector2.zero;
            float secs = cmd == "hold" && m.Groups[2].Success ? float.Parse(m.Groups[2].Value, Inv) : 0.1f;
            // Seconds become frames at SettleFrames per second with no real waiting: 0.5 s gives
            // Math.Round(0.5 * 30) = 15 frames, and anything under about 0.017 s still gives 1
            // frame.
            if (cmd == "hold") Engine.Frames(Math.Max(1, (int)Math.Round(secs * SettleFrames)));
            else
            {
                Engine.Frame();
                to = new Vector2(float.Parse(m.Groups[2].Value, Inv), m.Groups[3].Success ? float.Parse(m.Groups[3].Value, Inv) : 0);
                Engine.Touch(TouchPhase.Moved, to);
                Engine.Frame();
            }
            Engine.Touch(TouchPhase.Ended, to);
            return cmd == "hold" ? "held " + name + " for " + secs.ToString(Inv) + "s" : "dragged " + name + " by " + to.x.ToString(Inv) + "," + to.y.ToString(Inv);
        }

        static void Select(GameObject g) { if (g != null && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(g); }

        static void Call(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Engine.Errors.Add(e.InnerException ?? e); }
            catch (Exception e) { Engine.Errors.Add(e); }
        }

        static object Member(object o, string name)
        {
            var t = o.GetType();
            if (t.GetField(name, Inst) is FieldInfo f) return f.GetValue(o);
            if (t.GetProperty(name, Inst) is PropertyInfo p && p.GetIndexParameters().Length == 0) return p.GetValue(o);
            throw new ArgumentException(t.Name + " has no member " + name);
        }

        string Set(string rest)
        {
            var m = Regex.Match(rest, @"^(\S+)\s*(.*)$");
            var (c, name) = Target(m.Groups[1].Value);
            string value = m.Groups[2].Value;
            string shown = name;
            var im = Regex.Match(name, @"^(\w+)\[(\d+)\]$");  // one element of an array of UI parts: field[i]
            if (im.Success) name = im.Groups[1].Value;
            var t = c.GetType();
            var f = t.GetField(name, Inst);
            var p = f == null ? t.GetProperty(name, Inst) : null;
            var mt = f?.FieldType ?? p?.PropertyType ?? throw new ArgumentException(t.Name + " has no member " + name);
            var cur = f != null ? f.GetValue(c) : p.GetValue(c);
            if (im.Success) cur = ((IList)cur)[int.Parse(im.Groups[2].Value, Inv)];
            switch (cur)
            {
                case InputField x:
                    Call(() =>
                    {
                        // Each event fires once with the whole value, whereas typing in Unity
                        // fires onValueChanged per character and onEndEdit only when editing ends.
                        x.text = value;
                        foreach (var ev in new[] { "onValueChanged", "onEndEdit" })
                            if (x.GetType().GetProperty(ev)?.GetValue(x) is object e) e.GetType().GetMethod("Invoke", new[] { typeof(string) })?.Invoke(e, new object[] { value });
                    });
                    break;
                case Slider x: Call(() => x.value = float.Parse(value, Inv)); break;
                case Toggle x: Call(() => x.isOn = bool.Parse(value)); break;
                case Text x: x.text = value; break;
                default:
                    var v = Convert(value, mt);
                    if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
                    break;
            }
            return "set " + t.Name + "." + shown + " = " + value;
        }

        static object Convert(string s, Type t)
        {
            if (s == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(bool)) return bool.Parse(s);
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(s, t, Inv);
            if (typeof(Object).IsAssignableFrom(t)) return Find(s, t) ?? throw new ArgumentException("no active object " + s);
            throw new ArgumentException("cannot make a " + t.Name + " from " + s);
        }

        // An active object by name (or path), as a GameObject or one of its components.
        static object Find(string name, Type t)
        {
            var g = GameObject.Find(name) ?? Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(x => x.gameObject).LastOrDefault(x => x.name == name);
            if (g == null) return null;
            return t == typeof(GameObject) || t == typeof(Object) ? g : typeof(Transform).IsAssignableFrom(t) ? g.transform : (object)g.GetComponent(t);
        }

        // A Global member path: Field, Field[i], Field[i,j], Field[i].member ...
        public static object Eval(object root, string path)
        {
            if (root == null) throw new ArgumentException("no Global yet");
            object cur = root;
            foreach (Match m in Regex.Matches(path, @"\.?(\w+)|\[([^\]]+)\]"))
            {
                if (m.Groups[1].Success) cur = Member(cur ?? throw new ArgumentException("null before " + m.Value), m.Groups[1].Value);
                else
                {
                    var idx = m.Groups[2].Value.Split(',').Select(x => int.Parse(x.Trim(), Inv)).ToArray();
                    cur = cur switch
                    {
                        Array a => a.GetValue(idx),
                        IList l => l[idx[0]],
                        _ => throw new ArgumentException("not an array before " + m.Value),
                    };
                }
            }
            return cur;
        }

        public static string Format(object v, int depth)
        {
            switch (v)
            {
                case null: return "null";
                case string s: return "\"" + s + "\"";
                case Object o when !o: return "null (destroyed)";
                case Object o: return o.ToString();
                case Array a:
                    var dims = string.Join(",", Enumerable.Range(0, a.Rank).Select(a.GetLength));
                    var head = a.GetType().GetElementType().Name + "[" + dims + "]";
                    if (depth > 0) return head;
                    var items = a.Cast<object>().Take(24).Select(x => Format(x, 1)).ToList();
                    return head + (items.Count > 0 ? ": " + string.Join(" ", items) + (a.Length > 24 ? " ..." : "") : "");
                case IList l: return "List[" + l.Count + "]" + (depth > 0 ? "" : ": " + string.Join(" ", l.Cast<object>().Take(24).Select(x => Format(x, 1))));
                case IFormattable f when v.GetType().IsPrimitive || v is Enum || v is decimal: return f.ToString(null, Inv);
                default:
                    var t = v.GetType();
                    if (t.IsPrimitive || depth > 0 && !t.IsValueType) return System.Convert.ToString(v, Inv) is string s2 && s2 != t.FullName ? s2 : "{" + t.Name + "}";
                    return "{" + string.Join(", ", t.GetFields(BindingFlags.Instance | BindingFlags.Public).Select(x => x.Name + "=" + Format(x.GetValue(v), depth + 1))) + "}";
            }
        }
    }
}
