// Stand-in of the Prime31 P31RestKit namespace. The game's files name it with `using` only and call
// nothing from it, so it holds no member.
namespace P31RestKit
{
	public static class NamespaceStandIn { }
}
