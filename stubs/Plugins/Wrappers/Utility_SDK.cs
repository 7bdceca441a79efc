// Stand-in of the maker's device SDK helper: the version and package name come from the engine's
// Application; this device has no advertising id.
using UnityEngine;

public static class Utility_SDK
{
	public static string GetGameVersionName() { return Application.version; }
	public static string GetAdsID() { return string.Empty; }
	public static string GetAppPackageName() { return Application.identifier; }
}
