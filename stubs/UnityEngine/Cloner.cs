// Stand-in for the Unity engine, written for this project: prefab assets and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Prefabs
    {
        // A root that is an asset: it and its children are not in the scene until instantiated.
        public static GameObject New(string name) => new GameObject(name, true);
    }

    internal static class Cloner
    {
        static readonly HashSet<Type> engineTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Shell(source, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
            root.name = source.name + "(Clone)";
            // With a parent given, the position and rotation arguments are ignored and the copy
            // keeps its local placement, unlike Unity, which puts the copy at that world position
            // and rotation.
            if (parent != null) root.transform.SetParent(parent, false);
            else
            {
                root.asset = false;
                Scene.roots.Add(root.transform);
                root.transform.position = position ?? source.transform.position;
                root.transform.rotation = position.HasValue ? rotation : source.transform.rotation;
                Scene.Refresh(root);
            }
            return (Object)map[original];
        }

        // The copied objects and components, built outside the scene with no messages.
        static GameObject Shell(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, active = src.activeSelf };
            Transform t = go.transform, s = src.transform;
            t.localPosition = s.localPosition;
            t.localScale = s.localScale;
            t.rotation = s.rotation;
            map[src] = go;
            map[s] = t;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            foreach (Component c in src.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)New(c.GetType());
                copy.go = go;
                if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.enabled;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in s.children) Shell(child.gameObject, t, map);
            return go;
        }

        static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        /// <summary>
        /// Every instance field not marked [NonSerialized] is copied, private ones without
        /// [SerializeField] included, whereas Unity's Instantiate copies only serialized fields.
        /// </summary>
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type k = type; k != null && k != typeof(object) && !engineTypes.Contains(k); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    else if (f.GetValue(src) == null && SerializedClass(f)) f.SetValue(dst, New(f.FieldType));
                    else if (Copy(f.GetValue(src), map, out object v)) f.SetValue(dst, v);
        }

        // A serialized field of a [Serializable] class is never null in a loaded object, as in Unity.
        static bool SerializedClass(FieldInfo f)
        {
            Type t = f.FieldType;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && t.IsClass && !t.IsArray && !t.IsGenericType
                && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;
        }

        // Copies a field value as Unity's serialization would ([NonSerialized] fields are left out); false for
        // a value it would not keep (the copy keeps its own initial value). References inside the copy are remapped.
        static bool Copy(object v, Dictionary<object, object> map, out object copy)
        {
            copy = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (map.TryGetValue(v, out object mapped)) { copy = mapped; return true; }
            Type t = v.GetType();
            switch (v)
            {
                case Object _:
                    return true;
                // Delegates are copied with each target that lies inside the copy remapped, though
                // Unity does not serialize delegate fields.
                case Delegate d:
                    copy = Delegate.Combine(d.GetInvocationList().Select(x => x.Target != null && map.TryGetValue(x.Target, out object target)
                        ? Delegate.CreateDelegate(x.GetType(), target, x.Method) : x).ToArray());
                    return true;
                case Array a when a.Rank == 1:
                    var array = Array.CreateInstance(t.GetElementType(), a.Length);
                    map[v] = copy = array;
                    for (int i = 0; i < a.Length; i++) { Copy(a.GetValue(i), map, out object e); array.SetValue(e, i); }
                    return true;
                case IList list when t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>):
                    var items = (IList)Activator.CreateInstance(t);
                    map[v] = copy = items;
                    foreach (object item in list) { Copy(item, map, out object e); items.Add(e); }
                    return true;
            }
            if (t.Namespace?.StartsWith("System") == true || !t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("UnityEngine") != true) return false;
            map[v] = copy = New(t);
            CopyFields(v, copy, t, map);
            return true;
        }
    }
}
