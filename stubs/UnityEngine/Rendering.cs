// Stand-in for Unity's UnityEngine rendering and 2D physics components (Renderer, SpriteRenderer,
// Camera, Canvas, Animator, Collider2D, BoxCollider2D, Physics2D), written for this project.
// Nothing is drawn: components keep their state; the camera is orthographic and maps screen pixels
// to world units; Physics2D answers point hits on box colliders (rotation is not taken into account).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;

        float UnitsPerPixel => orthographicSize * 2f / Screen.height;

        // z of a screen point is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f,
                (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    // Keeps the parameters that scripts set; there are no states or clips to play.
    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, object> parameters;

        Dictionary<string, object> Parameters => parameters ??= new Dictionary<string, object>();

        T Get<T>(string name) => Parameters.TryGetValue(name, out object v) && v is T t ? t : default;

        public void SetInteger(string name, int value) => Parameters[name] = value;
        public int GetInteger(string name) => Get<int>(name);
        public void SetFloat(string name, float value) => Parameters[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetBool(string name, bool value) => Parameters[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetTrigger(string name) => Parameters[name] = true;
        public void ResetTrigger(string name) => Parameters[name] = false;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal bool Contains(Vector2 point)
        {
            Vector3 scale = Vector3.one;
            for (Transform t = transform; t != null; t = t.parent)
            {
                scale = Vector3.Scale(scale, t.localScale);
            }
            Vector3 center = transform.position + Vector3.Scale(offset, scale);
            return Math.Abs(point.x - center.x) <= Math.Abs(size.x * scale.x) / 2f
                && Math.Abs(point.y - center.y) <= Math.Abs(size.y * scale.y) / 2f;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; }
        public Vector2 point { get; }
        public Transform transform => collider == null ? null : collider.transform;

        public RaycastHit2D(Collider2D collider, Vector2 point)
        {
            this.collider = collider;
            this.point = point;
        }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Physics2D
    {
        // A point test at origin (the game casts with a zero direction): of the active box colliders
        // holding the point, the one whose SpriteRenderer is drawn on top wins.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D best = default;
            int bestOrder = int.MinValue;
            bool found = false;
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!box.enabled || !box.gameObject.activeInHierarchy || !box.Contains(origin))
                {
                    continue;
                }
                SpriteRenderer sr = box.GetComponent<SpriteRenderer>();
                int order = sr == null ? int.MinValue : sr.sortingOrder;
                if (!found || order > bestOrder)
                {
                    best = new RaycastHit2D(box, origin);
                    bestOrder = order;
                    found = true;
                }
            }
            return best;
        }
    }
}
