// Stand-in for the Unity engine, written for this project: Transform (hierarchy, position, scale, rotation).
// Rotation is kept per transform and not composed into positions.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local, scale = new Vector3(1, 1, 1);

        internal Transform(GameObject owner) { go = owner; rotation = Quaternion.identity; }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // Direct children by name (inactive ones too); "a/b" goes deeper.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        /// <summary>
        /// Rotation is stored as given, so a child's rotation does not turn with its parent as
        /// Unity's world rotation would.
        /// </summary>
        public Quaternion rotation { get; set; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? scale : Mul(parentT.lossyScale, scale);

        public Vector3 position
        {
            get => parentT == null ? local : Add(parentT.position, Mul(parentT.lossyScale, local));
            set => local = parentT == null ? value : Div(Sub(value, parentT.position), parentT.lossyScale);
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (ReferenceEquals(p, parentT)) return;
            for (Transform a = p; a is object; a = a.parentT)
                if (ReferenceEquals(a, this)) throw new InvalidOperationException("SetParent would make " + name + " its own ancestor");
            Vector3 pos = position, lossy = lossyScale;
            Scene.Detach(this);
            parentT = p;
            if (p is object) p.children.Add(this);
            else { gameObject.asset = false; Scene.roots.Add(this); }
            if (worldPositionStays)
            {
                position = pos;
                scale = p is null ? lossy : Div(lossy, p.lossyScale);
            }
            Scene.Refresh(gameObject);
        }

        List<Transform> Siblings => parentT?.children ?? Scene.roots;
        public int GetSiblingIndex() => Math.Max(0, Siblings.IndexOf(this));

        public void SetSiblingIndex(int index)
        {
            List<Transform> s = Siblings;
            if (s.Remove(this)) s.Insert(Math.Clamp(index, 0, s.Count), this);
        }

        static Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        static Vector3 Sub(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
    }
}
