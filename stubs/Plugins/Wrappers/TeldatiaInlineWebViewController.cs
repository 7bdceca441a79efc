// Stand-in of the maker's in-game web view wrapper. This device has no web view: Show only keeps the
// page address until CloseWebView, and no page loads or calls back.
using UnityEngine;

public static class TeldatiaInlineWebViewController
{
	static string s_ShownUrl;

	public static void Show(string iUrl, Canvas iCanvas, RectTransform iWebRect, string iCallbackObjectName, string iCallbackMethodName)
	{
		s_ShownUrl = iUrl;
	}

	public static void CloseWebView()
	{
		s_ShownUrl = null;
	}
}
