// Stand-in of the I2 Localization plug-in (namespace I2.Loc). The game's files name the namespace
// with `using` only and call nothing from it, so it holds no member.
namespace I2.Loc
{
	public static class LocalizationManager { }
}
