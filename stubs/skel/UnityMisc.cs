// ============================================================================================
// Skeleton (temporary) of the UnityEngine API used by src, less the core (UnityCore.cs).
// Only members that the existing code actually uses are declared (plus the base-class chain
// needed for inheritance to work as in Unity). Signatures follow Unity's real API where the
// call sites agree with it; return types that are never used are `void`.
// ============================================================================================
using System;
using System.Collections;

namespace UnityEngine
{
    // ---------------- assets / rendering ----------------
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
        public int width => default;
        public int height => default;
        public bool LoadImage(byte[] data) => default;
        public byte[] EncodeToPNG() => default;                                 // Unity: ImageConversion extension
    }
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => default;
        public Texture2D texture => default;
    }
    public class Renderer : Component { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public int sortingOrder { get; set; }
        public Color color { get; set; }
    }
    public class Camera : Behaviour
    {
        public static Camera main => default;
        public float orthographicSize { get; set; }
        public Vector3 ScreenToWorldPoint(Vector3 position) => default;
    }
    public class Animator : Behaviour
    {
        public void SetInteger(string name, int value) { }
    }
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    // ---------------- math ----------------
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static Vector3 one => default;
        public static Vector3 forward => default;
        public static float Distance(Vector3 a, Vector3 b) => default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => default;
        public static Vector3 operator -(Vector3 a, Vector3 b) => default;
        public static Vector3 operator *(Vector3 a, float d) => default;
    }
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => default;
        public static implicit operator Vector2(Vector3 v) => default;          // Physics2D.Raycast(Vector3, ...)
    }
    public struct Rect { public Rect(float x, float y, float width, float height) { } }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } }
    public struct Quaternion
    {
        public static Quaternion identity => default;
    }
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color yellow => default;
        public static Color green => default;
        public static Color red => default;
        public static Color white => default;
    }

    // ---------------- physics ----------------
    public class Collider2D : Behaviour { }
    public struct RaycastHit2D
    {
        public Collider2D collider => default;
    }
    public class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => default;
    }

    // ---------------- static services ----------------
    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive) => default;
    }
    public enum RuntimePlatform { Android }
    public sealed class Screen
    {
        public static int width => default;
        public static int height => default;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; }
    }
    public enum ScreenOrientation { Portrait, LandscapeLeft }
    public sealed class SystemInfo
    {
        public static string deviceName => default;
        public static string operatingSystem => default;
        public static int systemMemorySize => default;
        public static string deviceModel => default;
        public static string processorType => default;
    }
    public sealed class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object => default;
        public static T Load<T>(string path) where T : Object => default;
        public static void UnloadUnusedAssets() { }                            // Unity returns AsyncOperation; unused
    }
    public static class JsonUtility
    {
        public static string ToJson(object obj) => default;
        public static T FromJson<T>(string json) => default;
    }
    public class PlayerPrefs
    {
        public static void SetString(string key, string value) { }
        public static void DeleteAll() { }
    }

    // ---------------- legacy networking ----------------
    public class WWW
    {
        public WWW(string url) { }
        public WWW(string url, WWWForm form) { }
        public WWW(string url, byte[] postData, System.Collections.Generic.Dictionary<string, string> headers) { }
        public bool isDone => default;
        public string error => default;
        public byte[] bytes => default;
        public float progress => default;
        public string text => default;
    }
    public class WWWForm
    {
        public void AddField(string fieldName, string value) { }
        public void AddBinaryData(string fieldName, byte[] contents) { }
        public byte[] data => default;
    }

    // ---------------- Android bridge ----------------
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public T GetStatic<T>(string fieldName) => default;
        public T CallStatic<T>(string methodName, params object[] args) => default;
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // ---------------- attributes ----------------
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public class UnityEvent { public void AddListener(UnityAction call) { } }
    public class UnityEvent<T0> { public void AddListener(UnityAction<T0> call) { } }
}

namespace UnityEngine.UI
{
    public class UIBehaviour : MonoBehaviour { }                                // UnityEngine.EventSystems.UIBehaviour in Unity
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; }
    }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic
    {
        public string text { get; set; }
    }
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; }
    }
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
    public class Selectable : UIBehaviour { }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEngine.Events.UnityEvent { }
        public ButtonClickedEvent onClick => default;
    }
    public class InputField : Selectable
    {
        public string text { get; set; }
    }
    public class Dropdown : Selectable
    {
        public Text captionText => default;
    }
    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEngine.Events.UnityEvent<float> { }
        public float value { get; set; }
        public ScrollEvent onValueChanged => default;
    }
    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }
    public class BaseMeshEffect : UIBehaviour { }
    public class Shadow : BaseMeshEffect { }
    public class Outline : Shadow { }
    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight { get; set; }
    }
}

// Namespaces only imported by `using` in src; no type from them is referenced.
namespace UnityEngine.Networking { internal static class __NamespacePlaceholder_Networking { } }
namespace UnityEngine.SceneManagement { internal static class __NamespacePlaceholder_SceneManagement { } }
