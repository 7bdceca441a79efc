// Stand-in of the Unity UI Extensions plug-in (namespace UnityEngine.UI.Extensions). The game's files
// name the namespace with `using` only and call nothing from it, so it holds no member.
namespace UnityEngine.UI.Extensions
{
	public static class NamespaceStandIn { }
}
