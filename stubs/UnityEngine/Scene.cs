// Stand-in for the Unity engine, written for this project: the scene (roots, lookups) and the
// messages Unity sends by reflection (Awake, OnEnable, OnDisable, OnDestroy ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Scene
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static bool InScene(GameObject go)
        {
            Transform t = go.transform;
            while (t.parentT is object) t = t.parentT;
            return !t.gameObject.asset && !go.destroyed;
        }

        internal static bool Alive(MonoBehaviour mb) => mb && mb.gameObject.activeInHierarchy && InScene(mb.gameObject);

        // Scene objects in hierarchy order (a snapshot per level, so the scene may change meanwhile).
        internal static IEnumerable<GameObject> Walk(bool activeOnly) => roots.ToArray().SelectMany(r => Walk(r.gameObject, activeOnly));

        internal static IEnumerable<GameObject> Walk(GameObject go, bool activeOnly, bool top = true)
        {
            if (go.destroyed || activeOnly && !(top ? go.activeInHierarchy : go.activeSelf)) yield break;
            yield return go;
            foreach (Transform c in go.transform.children.ToArray())
                foreach (GameObject d in Walk(c.gameObject, activeOnly, false)) yield return d;
        }

        internal static List<MonoBehaviour> Behaviours() => Walk(true).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        // Its path from a scene root; a name that an earlier sibling also has gets "#n", its place among them.
        internal static string PathOf(GameObject go)
        {
            Transform t = go.transform;
            List<Transform> level = t.parentT is null ? roots : t.parentT.children;
            int n = level.TakeWhile(s => s != t).Count(s => s.name == go.name);
            return (t.parentT is null ? "" : PathOf(t.parentT.gameObject) + "/") + go.name + (n > 0 ? "#" + n : "");
        }

        internal static void Detach(Transform t)
        {
            if (t.parentT is object) t.parentT.children.Remove(t);
            else roots.Remove(t);
            t.parentT = null;
        }

        // Brings each behaviour of the subtree to its state: Awake once when first active in the scene,
        // OnEnable / OnDisable as it becomes active-and-enabled or stops being so.
        internal static void Refresh(GameObject go)
        {
            foreach (GameObject g in Walk(go, false).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Refresh(mb);
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            if (Alive(mb) && !mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            bool on = Alive(mb) && mb.enabled;
            if (on && !mb.onEnabled) { mb.onEnabled = true; Send(mb, "OnEnable"); }
            else if (!on && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
            if (!Alive(mb)) Scheduler.Stop(mb);
        }

        internal static void DestroyLater(Object obj, float t) => doomed.Add((obj, Time.time + t));

        internal static void DestroyDue()
        {
            foreach (var d in doomed.ToArray())
                if (d.at <= Time.time) { doomed.Remove(d); DestroyNow(d.obj); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed || obj is Transform) return;
            List<GameObject> gos = obj is GameObject go ? Walk(go, false).ToList() : new List<GameObject>();
            List<Component> comps = obj is Component c ? new List<Component> { c } : gos.SelectMany(g => g.components).ToList();
            foreach (MonoBehaviour mb in comps.OfType<MonoBehaviour>())
            {
                if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
                if (mb.awoken) Send(mb, "OnDestroy");
                Scheduler.Stop(mb);
                Scheduler.Cancel(mb, null);
            }
            if (obj is GameObject root) Detach(root.transform);
            if (obj is Component comp) comp.gameObject.components.Remove(comp);
            foreach (Object o in gos.Concat<Object>(comps)) o.destroyed = true;
            obj.destroyed = true;
        }

        internal static void Clear()
        {
            foreach (Transform r in roots.ToArray()) DestroyNow(r.gameObject);
            doomed.Clear();
        }

        // A message method by name, any access level, declared in the script's own classes.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (!methods.TryGetValue((type, name, argCount), out MethodInfo m))
            {
                for (Type k = type; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                    m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
                methods[(type, name, argCount)] = m;
            }
            return m;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m != null) Call(mb, m, args);
        }

        // An exception in a script is logged and the engine goes on, as in Unity.
        internal static void Call(MonoBehaviour mb, MethodInfo m, params object[] args)
        {
            try
            {
                if (m.Invoke(mb, args) is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }
}
