// Stand-ins for namespaces that the game imports but takes nothing from: TextMesh Pro and ff.Common.
namespace TMPro { internal static class TMP_Settings { } }
namespace ff.Common { internal static class Marker { } }
