// Skeleton (temporary): the core of the engine stand-in. Replaced by stubs/UnityEngine.
using System;
using System.Collections;

namespace UnityEngine
{
    // ---------------- object model ----------------
    public class Object
    {
        public string name { get; set; }                                          // Sprite.name, Texture2D.name (read only)
        public static T Instantiate<T>(T original) where T : Object => default; // DummyPrefab: Instantiate(this)
        public static T Instantiate<T>(T original, Transform parent) where T : Object => default;
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => default;
        public static void Destroy(Object obj) { }
        public static void Destroy(Object obj, float t) { }
        public static void DestroyImmediate(Object obj) { }
        public static T FindObjectOfType<T>() where T : Object => default;
        public static T[] FindObjectsOfType<T>() where T : Object => default;
    }

    public class Component : Object
    {
        public GameObject gameObject => default;
        public Transform transform => default;
        public T GetComponent<T>() => default;
        public T GetComponentInChildren<T>() => default;
        public string tag { get; set; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; }                                      // Outline.enabled = ...
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { }                    // Unity returns Coroutine; result never used
        public void Invoke(string methodName, float time) { }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { }
        public void CancelInvoke(string methodName) { }
        public bool IsInvoking(string methodName) => default;
    }

    public class ScriptableObject : Object { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo { }

    public sealed class GameObject : Object
    {
        public GameObject() { }
        public GameObject(string name, params Type[] components) { }
        public T AddComponent<T>() where T : Component => default;
        public Component AddComponent(Type t) => default;
        public static GameObject Find(string name) => default;
        public static GameObject FindWithTag(string tag) => default;
        public T GetComponentInChildren<T>(bool includeInactive = false) => default;
        public Component GetComponent(Type t) => default;
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => default;
        public Transform transform => default;
        public string tag { get; set; }
        public bool activeSelf => default;
        public bool activeInHierarchy => default;
        public void SetActive(bool value) { }
        public T GetComponent<T>() => default;
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; }
        public Quaternion rotation { get; set; }
        public Transform parent { get; set; }
        public int childCount => default;
        public Transform Find(string n) => default;
        public Transform GetChild(int index) => default;
        public Vector3 localPosition { get; set; }
        public Vector3 eulerAngles { get; set; }
        public void SetParent(Transform parent, bool worldPositionStays = true) { }
        public int GetSiblingIndex() => default;
        public void SetSiblingIndex(int i) { }
    }

    public class Debug
    {
        public static void Log(object message) { }
        public static void LogError(object message) { }
    }
    public class Application
    {
        public static bool isEditor => default;
        public static string version => default;
        public static RuntimePlatform platform => default;
        public static void OpenURL(string url) { }
        public static void Quit() { }
    }
    public class Time
    {
        public static float time => default;
        public static float realtimeSinceStartup => default;
        public static float deltaTime => default;
        public static int frameCount => default;
    }
    public sealed class Input
    {
        public static Vector3 mousePosition => default;
        public static bool GetMouseButtonDown(int button) => default;
        public static bool GetMouseButtonUp(int button) => default;
        public static bool GetKeyDown(KeyCode key) => default;
        public static bool GetKey(KeyCode key) => default;
    }
    public enum KeyCode { A, C, Escape }
    // ---------------- coroutines ----------------
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) { } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitUntil { public WaitUntil(Func<bool> predicate) { } }

}
namespace StandIn
{
    public static class Player
    {
        public static void Frame() { }
        public static void RunFor(float seconds) { }
        public static bool RunUntil(Func<bool> condition, float timeout) => default;
        public static void Run() { }
        public static void Reset() { }
        public static void MainThread(Action action) { }
    }
    public static class Prefabs
    {
        public static UnityEngine.GameObject New(string name) => default;
    }
}
