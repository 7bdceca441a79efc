// Stand-in of the Unity engine: the frame runner (not Unity's API) for the player and the tests, with the input a run sets, and Time.
// Time is simulated: each frame advances Time.time by frameSeconds * timeScale and the real time by frameSeconds.
using System;

namespace UnityEngine
{
	public static class EngineRunner
	{
		public static float frameSeconds = 1f / 30f;

		// one frame: destroys asked for between frames (in Unity all code runs inside a frame), scene loads, Start for new
		// behaviours, Update, Invoke and coroutines, LateUpdate, end-of-frame waits, destroys
		public static void RunFrame() { Engine.RunFrame(frameSeconds); }

		public static void RunFor(float iSeconds)
		{
			double _end = Engine.s_Real + iSeconds - 1e-6;
			do RunFrame(); while (Engine.s_Real < _end);
		}

		// runs frames until iDone holds (true) or iMaxSeconds of frames have run (false)
		public static bool RunUntil(Func<bool> iDone, float iMaxSeconds)
		{
			double _end = Engine.s_Real + iMaxSeconds - 1e-6;
			while (!iDone())
			{
				if (Engine.s_Real >= _end) return false;
				RunFrame();
			}
			return true;
		}

		// the player's hand on the device: the pointer pressed at, moved to and lifted from a screen position, a key
		// pressed and let go; each shows to Input from the next frame on
		public static void PointerDown(Vector2 iPosition) { Input.s_MousePosition = iPosition; Input.s_IsPressed = true; Input.s_PressFrame = Engine.s_FrameCount + 1; }
		public static void PointerMove(Vector2 iPosition) { Input.s_MousePosition = iPosition; }
		public static void PointerUp() { Input.s_IsPressed = false; Input.s_ReleaseFrame = Engine.s_FrameCount + 1; }
		public static void KeyDown(KeyCode iKey) { Input.s_KeyDownFrames[iKey] = Engine.s_FrameCount + 1; }
		public static void KeyUp(KeyCode iKey) { Input.s_KeyUpFrames[iKey] = Engine.s_FrameCount + 1; }

		// destroys every object and clears scenes, coroutines, PlayerPrefs, time and input
		public static void Reset() { Engine.Reset(); }
	}

	internal static partial class Engine
	{
		internal static double s_Time, s_Unscaled, s_Real;
		internal static float s_DeltaTime, s_UnscaledDeltaTime, s_TimeScale = 1f;
		internal static int s_FrameCount;

		internal static void RunFrame(float iSeconds)
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = iSeconds;
			s_DeltaTime = iSeconds * s_TimeScale;
			s_Time += s_DeltaTime;
			s_Unscaled += iSeconds;
			s_Real += iSeconds;

			DestroyPending();
			ProcessSceneLoads();
			RunStarts();
			Each("FixedUpdate");
			Each("Update");
			RunInvokes();
			RunCoroutines(false);
			Each("LateUpdate");
			RunCoroutines(true);
			ProcessDestroys();
		}

		static void RunStarts()
		{
			for (int _round = 0; _round < 100; _round++)
			{
				bool _any = false;
				foreach (Behaviour _b in s_Behaviours.ToArray())
				{
					if (_b.m_Started || !_b.m_Awoken || _b.m_Destroyed || !_b.isActiveAndEnabled) continue;
					_b.m_Started = true;
					_any = true;
					CallMessage(_b, "Start");
				}
				if (!_any) return;
			}
		}

		static void Each(string iMessage)
		{
			foreach (Behaviour _b in s_Behaviours.ToArray())
				if (_b.m_Started && !_b.m_Destroyed && _b.isActiveAndEnabled) CallMessage(_b, iMessage);
		}

		internal static void Reset()
		{
			foreach (GameObject _go in s_Objects.ToArray())
				if (!_go.m_Destroyed && _go.transform.m_Parent == null) DestroyNow(_go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_PendingDestroys.Clear();
			s_TimedDestroys.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Scenes.Clear();
			s_PendingLoads.Clear();
			s_ActiveScene = null;
			s_DontDestroyScene = null;
			s_Time = s_Unscaled = s_Real = 0;
			s_DeltaTime = s_UnscaledDeltaTime = 0f;
			s_TimeScale = 1f;
			s_FrameCount = 0;
			PlayerPrefs.DeleteAll();
			Resources.s_Cache.Clear();
			Input.Reset();
		}
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.s_Time; } }
		public static float deltaTime { get { return Engine.s_DeltaTime; } }
		public static float unscaledTime { get { return (float)Engine.s_Unscaled; } }
		public static float unscaledDeltaTime { get { return Engine.s_UnscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.s_Real; } }
		public static float timeScale { get { return Engine.s_TimeScale; } set { Engine.s_TimeScale = value; } }
	}
}
