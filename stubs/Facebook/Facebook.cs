// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity), written for this project:
// src only imports the namespace so far; the sign-in stand-in comes with a later task.
namespace Facebook.Unity { internal static class NamespacePlaceholder { } }
