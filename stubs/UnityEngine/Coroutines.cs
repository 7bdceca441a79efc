// Stand-in of the Unity engine: coroutines, the yield instructions and Invoke, run by the frames of EngineRunner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_YieldFrame;
		internal double m_Deadline;
		internal bool m_Done;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float m_WaitUntil = -1f;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < m_WaitUntil) return true;
				m_WaitUntil = -1f;
				return false;
			}
		}
	}

	internal static partial class Engine
	{
		sealed class InvokeEntry
		{
			internal MonoBehaviour m_Owner;
			internal string m_Method;
			internal double m_Due;
			internal float m_Repeat;
			internal bool m_Cancelled;
		}

		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

		internal static Coroutine StartCoroutine(MonoBehaviour iOwner, IEnumerator iRoutine, string iMethodName)
		{
			if (iRoutine == null) throw new NullReferenceException("routine is null");
			if (iOwner.m_GameObject.m_IsAsset || !iOwner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + iOwner.name + "' is inactive!");
				return null;
			}
			Coroutine _co = new Coroutine { m_Owner = iOwner, m_Root = iRoutine, m_MethodName = iMethodName };
			_co.m_Stack.Push(iRoutine);
			s_Coroutines.Add(_co);
			Step(_co);
			return _co;
		}

		internal static IEnumerator CallCoroutineMethod(MonoBehaviour iOwner, string iName, object iArg)
		{
			MethodInfo _m = FindMethod(iOwner.GetType(), iName, iArg != null);
			if (_m == null || !typeof(IEnumerator).IsAssignableFrom(_m.ReturnType))
			{
				Debug.LogError("Coroutine '" + iName + "' couldn't be started!");
				return null;
			}
			return (IEnumerator)Call(iOwner, _m, iArg);
		}

		internal static void StopCoroutines(Behaviour iOwner, Predicate<Coroutine> iMatch)
		{
			foreach (Coroutine _co in s_Coroutines)
				if (_co.m_Owner == (object)iOwner && iMatch(_co)) _co.m_Done = true;
		}

		// runs the coroutine until its next yield; a nested IEnumerator runs inside it; one that waits on it goes on when it ends
		static void Step(Coroutine iCo)
		{
			while (!iCo.m_Done)
			{
				if (iCo.m_Stack.Count == 0)
				{
					iCo.m_Done = true;
					foreach (Coroutine _waiter in s_Coroutines.ToArray())
						if (!_waiter.m_Done && _waiter.m_Wait == iCo) Step(_waiter);
					return;
				}
				IEnumerator _top = iCo.m_Stack.Peek();
				bool _more;
				try { _more = _top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					iCo.m_Done = true;
					return;
				}
				if (iCo.m_Done) return;
				if (!_more) { iCo.m_Stack.Pop(); continue; }
				object _y = _top.Current;
				if (_y is IEnumerator _nested && !(_y is CustomYieldInstruction)) { iCo.m_Stack.Push(_nested); continue; }
				iCo.m_Wait = _y;
				iCo.m_YieldFrame = s_FrameCount;
				if (_y is WaitForSeconds _w) iCo.m_Deadline = s_Time + _w.m_Seconds;
				return;
			}
		}

		static bool IsReady(Coroutine iCo, bool iEndOfFrame)
		{
			object _w = iCo.m_Wait;
			if (_w is WaitForEndOfFrame) return iEndOfFrame;
			if (iEndOfFrame) return false;
			if (_w is Coroutine _other) return _other.m_Done;
			if (s_FrameCount <= iCo.m_YieldFrame) return false;
			if (_w is WaitForSeconds) return s_Time + 1e-6 >= iCo.m_Deadline;
			if (_w is CustomYieldInstruction _custom)
			{
				try { return !_custom.keepWaiting; }
				catch (Exception e) { Debug.LogException(e); iCo.m_Done = true; return false; }
			}
			return true;
		}

		static void RunCoroutines(bool iEndOfFrame)
		{
			foreach (Coroutine _co in s_Coroutines.ToArray())
			{
				if (_co.m_Done) continue;
				if (!Object.IsAlive(_co.m_Owner) || !_co.m_Owner.m_GameObject.activeInHierarchy) { _co.m_Done = true; continue; }
				if (IsReady(_co, iEndOfFrame)) Step(_co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void AddInvoke(MonoBehaviour iOwner, string iMethod, float iTime, float iRepeat)
		{
			s_Invokes.Add(new InvokeEntry { m_Owner = iOwner, m_Method = iMethod, m_Due = s_Time + iTime, m_Repeat = iRepeat });
		}

		internal static void CancelInvoke(MonoBehaviour iOwner, string iMethod)
		{
			foreach (InvokeEntry _e in s_Invokes)
				if (_e.m_Owner == (object)iOwner && (iMethod == null || _e.m_Method == iMethod)) _e.m_Cancelled = true;
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry _e in s_Invokes.ToArray())
			{
				if (_e.m_Cancelled || s_Time + 1e-6 < _e.m_Due) continue;
				if (!Object.IsAlive(_e.m_Owner)) { _e.m_Cancelled = true; continue; }
				if (_e.m_Repeat > 0f) _e.m_Due += _e.m_Repeat;
				else _e.m_Cancelled = true;
				if (!CallMessage(_e.m_Owner, _e.m_Method))
					Debug.LogError("Trying to Invoke method: " + _e.m_Owner.GetType().Name + "." + _e.m_Method + " couldn't be called.");
			}
			s_Invokes.RemoveAll(e => e.m_Cancelled);
		}
	}
}
