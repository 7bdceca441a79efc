// Stand-in of the Master Audio plug-in (namespace DarkTonic.MasterAudio). The game's files name the
// namespace with `using` only and call nothing from it, so it holds no member.
namespace DarkTonic.MasterAudio
{
	public static class MasterAudio { }
}
