// Stand-in of the Unity engine: UnityEvent and UnityAction (listeners added from code, called in order).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		/// <summary>
		/// Holds only listeners added from code, while Unity's UnityEvent also calls persistent
		/// ones set in the Inspector.
		/// </summary>
		[NonSerialized] internal readonly List<Delegate> m_Listeners = new List<Delegate>();

		protected void Add(Delegate iCall) { if (iCall != null) m_Listeners.Add(iCall); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void Invoke() { foreach (Delegate _d in m_Listeners.ToArray()) ((UnityAction)_d)(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void Invoke(T0 arg0) { foreach (Delegate _d in m_Listeners.ToArray()) ((UnityAction<T0>)_d)(arg0); }
	}
}
