using System;
using UnityEngine;

/// <summary>
/// Builds the views that Unity kept in scenes and prefabs (not shipped here): a child path with
/// its components. Every view is built as a prefab asset and reaches the scene by Instantiate,
/// so that its serialized fields are set before Awake runs, as when Unity loads a scene.
/// </summary>
public static class ViewBuilder
{
    public static GameObject Prefab(string name)
    {
        return StandIn.Prefabs.New(name);
    }

    public static GameObject Make(Transform parent, string path, params Type[] components)
    {
        Transform t = parent;
        foreach (string part in path.Split('/'))
        {
            Transform child = t.Find(part);
            if (child == null)
            {
                child = new GameObject(part).transform;
                child.SetParent(t, false);
            }
            t = child;
        }
        foreach (Type c in components)
        {
            if (t.gameObject.GetComponent(c) == null)
            {
                t.gameObject.AddComponent(c);
            }
        }
        return t.gameObject;
    }

    public static T Make<T>(Transform parent, string path) where T : Component
    {
        return Make(parent, path, typeof(T)).GetComponent<T>();
    }
}
