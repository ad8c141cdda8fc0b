// Stand-in for Unity's UnityEngine.Networking and UnityEngine.SceneManagement, written for this
// project: src only imports these namespaces and uses no type from them.
namespace UnityEngine.Networking { internal static class NamespacePlaceholder { } }
namespace UnityEngine.SceneManagement { internal static class NamespacePlaceholder { } }
