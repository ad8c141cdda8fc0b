// Stand-in for the Unity engine, written for this project: the console commands that stand in for
// a player's touches (call, click, type, tap, drag, key, wait, screen, focus, pause, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace StandIn
{
    internal static class Commands
    {
        internal static void Execute(string line)
        {
            if (line.Trim().Length == 0) return;
            Console.WriteLine("> " + line.Trim());
            try
            {
                List<string> a = Split(line);
                switch (a[0])
                {
                    case "call": Call(a[1], a[2], a.Skip(3).ToList()); break;
                    case "click": Get<Button>(a[1]).onClick.Invoke(); break;
                    case "type": Get<InputField>(a[1]).text = string.Join(" ", a.Skip(2)); break;
                    case "tap": Tap(Point(a[1], a[2]), Point(a[1], a[2])); break;
                    case "drag": Tap(Point(a[1], a[2]), Point(a[3], a[4])); break;
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); break;
                    case "wait": Player.RunFor(Number(a[1])); break;
                    case "screen": PrintScreen(); break;
                    case "focus": Player.Broadcast("OnApplicationFocus", bool.Parse(a[1])); break;
                    case "pause": Player.Broadcast("OnApplicationPause", bool.Parse(a[1])); break;
                    case "quit": Application.Quit(); break;
                    default: throw new ArgumentException("unknown command " + a[0]);
                }
            }
            catch (Exception e)
            {
                Exception cause = e is TargetInvocationException t ? t.InnerException : e;
                Console.WriteLine("ERROR " + (e is ArgumentOutOfRangeException ? "missing argument"
                    : cause is ArgumentException ? cause.Message : cause.GetType().Name + ": " + cause.Message));
            }
        }

        // Words; "quoted text" is one word (quotes removed); {...} and [...] JSON is one word.
        static List<string> Split(string line)
        {
            var words = new List<string>();
            for (int i = 0; i < line.Length;)
            {
                if (char.IsWhiteSpace(line[i])) { i++; continue; }
                int start = i;
                if (line[i] == '"')
                {
                    var s = new StringBuilder();
                    for (i++; i < line.Length && line[i] != '"'; i++)
                        s.Append(line[i] == '\\' && i + 1 < line.Length ? line[++i] : line[i]);
                    words.Add(s.ToString());
                    i++;
                    continue;
                }
                if (line[i] == '{' || line[i] == '[')
                {
                    int depth = 0;
                    bool inString = false;
                    do
                    {
                        char c = line[i++];
                        if (inString) { if (c == '\\') i++; else if (c == '"') inString = false; }
                        else if (c == '"') inString = true;
                        else if (c == '{' || c == '[') depth++;
                        else if (c == '}' || c == ']') depth--;
                    } while (i < line.Length && depth > 0);
                }
                else while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
                words.Add(line.Substring(start, Math.Min(i, line.Length) - start));
            }
            return words;
        }

        // A path from a scene root; each name may also match with "(Clone)" after it, and "name#n" is the
        // object after n others of that name (as `screen` prints it).
        static GameObject Find(string path)
        {
            IEnumerable<Transform> level = Scene.roots;
            Transform t = null;
            foreach (string part in path.Trim('/').Split('/'))
            {
                string[] name = part.Split('#');
                int n = name.Length > 1 ? int.Parse(name[1]) : 0;
                t = level.Where(c => c.name == name[0]).Skip(n).FirstOrDefault() ?? level.Where(c => c.name == name[0] + "(Clone)").Skip(n).FirstOrDefault();
                if (t is null) throw new ArgumentException("no object " + path);
                level = t.children;
            }
            return t.gameObject;
        }

        // A button or input field that a player could reach: on an active object.
        static T Get<T>(string path) where T : Component
        {
            GameObject go = Find(path);
            if (!go.activeInHierarchy) throw new ArgumentException(path + " is not active");
            return go.GetComponent<T>() ?? throw new ArgumentException("no " + typeof(T).Name + " on " + path);
        }

        // Target: a component type name (the first live one, active preferred) or an object path (each of its components).
        static void Call(string target, string method, List<string> args)
        {
            Type type = target.Contains('/') ? null : typeof(Component).Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == target && typeof(Component).IsAssignableFrom(t));
            var all = type == null ? new List<Component>() : Scene.Walk(false).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToList();
            IEnumerable<Component> candidates = all.Count == 0 ? Find(target).components : all.Where(c => c.gameObject.activeInHierarchy).Concat(all).Take(1);
            string why = "";
            foreach (Component c in candidates)
                for (Type k = c.GetType(); k != null; k = k.BaseType)
                    foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == method))
                    {
                        ParameterInfo[] ps = m.GetParameters();
                        if (args.Count > ps.Length || ps.Skip(args.Count).Any(p => !p.IsOptional)) continue;
                        object[] values;
                        try { values = ps.Select((p, i) => i < args.Count ? Convert(args[i], p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : Type.Missing).ToArray(); }
                        catch (Exception e) { why = ": " + e.Message; continue; }
                        m.Invoke(c, values);
                        return;
                    }
            throw new ArgumentException("no " + target + "." + method + " taking " + args.Count + " argument(s)" + why);
        }

        static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(bool)) return bool.Parse(s);
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            return JsonConvert.DeserializeObject(s, t);
        }

        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        static Vector3 Point(string x, string y) => new Vector3(Number(x), Number(y), 0);

        // Mouse down at from, a few frames moving to to, then up.
        static void Tap(Vector3 from, Vector3 to)
        {
            Input.Mouse(from, true);
            Player.Tick();
            int steps = from.x == to.x && from.y == to.y ? 0 : 10;
            for (int i = 1; i <= steps; i++)
            {
                Input.Mouse(new Vector3(from.x + (to.x - from.x) * i / steps, from.y + (to.y - from.y) * i / steps, 0), null);
                Player.Tick();
            }
            Input.Mouse(to, false);
            Player.Tick();
        }

        static void Key(KeyCode key)
        {
            Input.Key(key, true);
            Player.Tick();
            Input.Key(key, false);
        }

        // Each active object's path with what it shows.
        static void PrintScreen()
        {
            foreach (GameObject go in Scene.Walk(true))
            {
                var line = new StringBuilder(Scene.PathOf(go));
                foreach (Component c in go.components.Where(c => !(c is Behaviour b) || b.enabled))
                {
                    switch (c)
                    {
                        case Text t: line.Append(" text=" + JsonConvert.ToString(t.text)); break;
                        case InputField f: line.Append(" input=" + JsonConvert.ToString(f.text)); break;
                        case Image i: line.Append(FormattableString.Invariant($" image={Name(i.sprite)} fill={i.fillAmount:0.##}")); break;
                        case RawImage r: line.Append(" texture=" + Name(r.texture)); break;
                        case SpriteRenderer s:
                            line.Append(" sprite=" + Name(s.sprite) + " order=" + s.sortingOrder);
                            if (Camera.main != null)
                            {
                                Vector3 p = Camera.main.WorldToScreenPoint(s.transform.position);
                                line.Append(FormattableString.Invariant($" at=({p.x:0},{p.y:0})"));
                            }
                            break;
                    }
                }
                Console.WriteLine(line);
            }
        }

        static string Name(UnityEngine.Object o) => o == null ? "none" : o.name;
    }
}
