// Stand-ins for UnityEngine namespaces that the game imports but takes nothing from.
namespace UnityEngine.AI { internal static class NavMesh { } }
namespace UnityEngine.EventSystems { internal static class EventSystem { } }
namespace UnityEngine.Networking { internal static class UnityWebRequest { } }
