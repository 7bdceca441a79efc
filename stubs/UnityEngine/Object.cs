// Stand-in of the Unity engine: Object, the base of every engine object (identity, == null once destroyed, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextID;
		[NonSerialized] internal int m_InstanceID = ++s_NextID;
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object iOther)
		{
			if (iOther is Object o) return this == o;
			return iOther == null && !IsAlive(this);
		}

		public override int GetHashCode() { return m_InstanceID; }

		internal static bool IsAlive(Object iObj) { return (object)iObj != null && !iObj.m_Destroyed; }

		// A placeholder makes the component a line asks of it (see GameObject.cs), but a `== null` test right
		// after the GetComponent that made one of the game's own (not the engine's: those are a prefab's art)
		// asks whether the missing prefab carried it, before the game adds it itself (`if (go.GetComponent<
		// BtnClickEvent>() == null) go.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(...)`): that
		// test answers missing, and the AddComponent takes the made one. `!= null` and `if (x)` guard a use of
		// it: there. The next comparison of any objects, or GetComponent, ends that moment (Engine.s_JustMade).
		public static bool operator ==(Object a, Object b)
		{
			if (MissingRightAfterMade(a, b)) return true;
			bool _a = IsAlive(a), _b = IsAlive(b);
			if (!_a || !_b) return _a == _b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { Engine.s_JustMade = null; return !(a == b); }

		public static implicit operator bool(Object iObj) { Engine.s_JustMade = null; return IsAlive(iObj); }

		static bool MissingRightAfterMade(Object a, Object b)
		{
			Component _made = Engine.s_JustMade;
			Engine.s_JustMade = null;
			if ((object)_made == null || _made.GetType().Assembly == typeof(Object).Assembly) return false;
			if (!(ReferenceEquals(a, _made) && (object)b == null) && !(ReferenceEquals(b, _made) && (object)a == null)) return false;
			return _made.m_Missing = true;
		}

		// a shallow copy with a new identity (assets such as materials and sprites)
		internal virtual Object CloneAsset()
		{
			Object _copy = (Object)MemberwiseClone();
			_copy.m_InstanceID = ++s_NextID;
			_copy.m_Destroyed = false;
			return _copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (IsAlive(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (IsAlive(obj)) Engine.DestroyNow(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

		public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Instantiate(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object
		{
			List<T> _found = Find<T>(true);
			return _found.Count > 0 ? _found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Find<T>(false).ToArray(); }

		// objects of the loaded scenes whose GameObject is active (as Unity, assets are not found)
		static List<T> Find<T>(bool iFirstOnly) where T : Object
		{
			List<T> _result = new List<T>();
			foreach (GameObject _go in Engine.SceneObjects())
			{
				if (!_go.activeInHierarchy) continue;
				if (_go is T _g) _result.Add(_g);
				foreach (Component _c in _go.m_Components)
					if (_c is T _t) _result.Add(_t);
				if (iFirstOnly && _result.Count > 0) break;
			}
			return _result;
		}
	}
}
