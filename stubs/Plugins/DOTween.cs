// Stand-in of the DOTween plug-in (namespace DG.Tweening). The game's files name the namespace with
// `using` only and call no tween, so it holds no member.
namespace DG.Tweening
{
	public static class DOTween { }
}
