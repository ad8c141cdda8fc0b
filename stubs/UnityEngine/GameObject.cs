// Stand-in for the Unity engine, written for this project: GameObject.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;                      // on a root: a prefab asset (or a copy being built), not in the scene
        internal bool active = true;

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transform = new Transform(this);
            components.Add(transform);
            if (!asset) Scene.roots.Add(transform);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type t)
        {
            if (t == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Scene.Refresh(mb);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Scene.Walk(this, !includeInactive).SelectMany(go => go.components.OfType<T>()).ToArray();

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Scene.Refresh(this);
        }

        // A name with '/' is a path from a scene root; only active objects are found.
        public static GameObject Find(string name) =>
            Scene.Walk(true).FirstOrDefault(go => (name.Contains('/') ? Scene.PathOf(go) : go.name) == name.TrimStart('/'));

        /// <summary>
        /// A tag that no object carries just gives null here, with no check; Unity's FindWithTag
        /// throws when the tag is not defined in the project.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Scene.Walk(true).FirstOrDefault(go => go.tag == tag);
    }
}
