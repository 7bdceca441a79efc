// Stand-in of the Unity engine: Debug (to the console), Application, Screen, SystemInfo, Input (the pointer and keys a run sets), Random, PlayerPrefs (in memory).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>
		/// Fixed at false in this stub, whereas Unity answers true in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }

		static readonly object s_Lock = new object();

		static void Write(LogType iType, object iMessage, string iStack = null)
		{
			string _text = iMessage == null ? "Null" : iMessage.ToString();
			lock (s_Lock)
			{
				Console.Out.WriteLine(iType == LogType.Log ? _text : iType + ": " + _text);
				if (iStack != null) Console.Out.WriteLine(iStack);
			}
			Application.Logged(_text, iStack ?? "", iType);
		}
	}

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceivedThreaded;

		internal static void Logged(string iText, string iStack, LogType iType) { logMessageReceivedThreaded?.Invoke(iText, iStack, iType); }

		/// <summary>
		/// Always true here, while Unity answers false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static string identifier { get { return "com.standin.game"; } }
		/// <summary>
		/// The platform is fixed at Android whatever machine runs the program.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string dataPath { get { return AppContext.BaseDirectory; } }

		public static string persistentDataPath
		{
			get
			{
				// This is a fixed folder under the system temp path, shared by every program that
				// uses the stub, unlike Unity's folder for each application.
				string _path = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn", "persistent");
				Directory.CreateDirectory(_path);
				return _path;
			}
		}

		/// <summary>
		/// Nothing is opened in this stub, where Unity hands the address to the system's browser.
		/// </summary>
		public static void OpenURL(string url) { }
		/// <summary>
		/// This only logs, and the program keeps running, whereas a Unity player closes.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen starts at a fixed 1280 by 720, and SetResolution only stores the new size,
		/// ignoring the fullscreen argument.
		/// </summary>
		static Resolution s_Resolution = new Resolution { width = 1280, height = 720 };

		public static int width { get { return s_Resolution.width; } }
		public static int height { get { return s_Resolution.height; } }
		public static Resolution currentResolution { get { return s_Resolution; } }
		public static void SetResolution(int width, int height, bool fullscreen) { s_Resolution = new Resolution { width = width, height = height }; }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class SystemInfo
	{
		/// <summary>
		/// The same identifier is given on every run and machine.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "standin-device"; } }
		public static string deviceModel { get { return "StandIn"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None = 0, Escape = 27, A = 97 }

	// the device's pointer (mouse button 0) and keys, as a run sets them through EngineRunner; a press or a
	// release shows in the next frame, GetMouseButtonDown/Up and GetKeyDown/Up for that frame only; no touch
	public static class Input
	{
		internal static Vector3 s_MousePosition;
		internal static bool s_IsPressed;
		internal static int s_PressFrame = -1, s_ReleaseFrame = -1;
		internal static readonly Dictionary<KeyCode, int> s_KeyDownFrames = new Dictionary<KeyCode, int>(), s_KeyUpFrames = new Dictionary<KeyCode, int>();

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool anyKeyDown { get { return s_PressFrame == Engine.s_FrameCount || s_KeyDownFrames.ContainsValue(Engine.s_FrameCount); } }
		public static bool GetMouseButton(int button) { return button == 0 && s_IsPressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_PressFrame == Engine.s_FrameCount; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_ReleaseFrame == Engine.s_FrameCount; }
		public static bool GetKeyUp(KeyCode key) { return s_KeyUpFrames.TryGetValue(key, out int _frame) && _frame == Engine.s_FrameCount; }
		public static bool GetKeyDown(KeyCode key) { return s_KeyDownFrames.TryGetValue(key, out int _frame) && _frame == Engine.s_FrameCount; }

		internal static void Reset()
		{
			s_MousePosition = Vector3.zero;
			s_IsPressed = false;
			s_PressFrame = s_ReleaseFrame = -1;
			s_KeyDownFrames.Clear();
			s_KeyUpFrames.Clear();
		}
	}

	public static class Random
	{
		static System.Random s_Random = new System.Random();

		public static void InitState(int seed) { s_Random = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
	}

	// kept in memory for the run
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static void SetFloat(string key, float value) { s_Values[key] = value; }
		public static void SetString(string key, string value) { s_Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return s_Values.TryGetValue(key, out object _v) && _v is int _i ? _i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return s_Values.TryGetValue(key, out object _v) && _v is float _f ? _f : defaultValue; }
		// a null default reads as "": Unity's native side holds no null string
		public static string GetString(string key, string defaultValue = "") { return s_Values.TryGetValue(key, out object _v) && _v is string _s ? _s : defaultValue ?? ""; }
		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_Values.Remove(key); }
		public static void DeleteAll() { s_Values.Clear(); }
		public static void Save() { }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Handheld
	{
		// there is no movie player here: nothing is played
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return false; }
	}
}
