// Stand-in of the Unity engine: the immediate-mode GUI. There is no screen: OnGUI is never called and no button is pressed.
// No font is read: an ASCII character is half the font size wide, any other the full size; a line is the font size high.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text { get; set; } = "";
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; } = new GUIStyleState();
		public int fontSize { get; set; }
		public Font font { get; set; }

		public Vector2 CalcSize(GUIContent content) { return Measure(content.text, fontSize > 0 ? fontSize : 14); }

		internal static Vector2 Measure(string iText, int iFontSize)
		{
			string[] _lines = iText.Split('\n');
			float _widest = 0f;
			foreach (string _line in _lines)
			{
				float _w = 0f;
				foreach (char _ch in _line) _w += _ch < 128 ? iFontSize / 2f : iFontSize;
				_widest = Mathf.Max(_widest, _w);
			}
			return new Vector2(_widest, _lines.Length * iFontSize);
		}
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Space(float pixels) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
