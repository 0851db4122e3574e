// Stand-in for the Unity engine namespaces that the game's scripts only import; a namespace needs a type to exist in the assembly.
namespace UnityEngineInternal { internal static class Namespace { } }
namespace UnityEngine.Networking { internal static class Namespace { } }
namespace UnityEngine.Rendering { internal static class Namespace { } }
namespace UnityEngine.Analytics { internal static class Namespace { } }
