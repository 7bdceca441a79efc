// Stand-in of the Unity engine: GameObject, a named node of the scene tree holding components.
// The one deliberate departure from Unity: a blank placeholder (what Resources.Load answers for a
// missing prefab or art, and every object copied or found from one) makes what a view asks of it:
// GetComponent<T>() / GetComponentInChildren<T>() add a T when none is there (but see Object's == for a
// `== null` test right after), Transform.Find and Transform.GetChild make the missing child. Objects that
// are not placeholders behave as Unity's do.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_IsAsset;        // a prefab or art loaded from Resources: not in a scene, gets no messages
		[NonSerialized] internal bool m_IsPlaceholder;  // made for missing art or a missing prefab (see the top comment)
		[NonSerialized] internal string m_AssetPath;     // the Resources path of the missing prefab or scene a placeholder (or its copy) stands for; a made child's: its parent's path/its name
		[NonSerialized] internal Engine.SceneData m_Scene; // set on root objects

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, false) { }
		public GameObject(string name, params Type[] components) : this(name, false, false)
		{
			foreach (Type _type in components) Engine.AddComponent(this, _type);
		}

		internal GameObject(string iName, bool iAsset, bool iRect)
		{
			name = iName;
			m_IsAsset = iAsset;
			m_Components.Add(iRect ? new RectTransform() : new Transform());
			m_Components[0].m_GameObject = this;
			if (!iAsset) Engine.Register(this);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }

		public int layer { get; set; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform _t = transform; _t != null; _t = _t.m_Parent)
					if (!_t.gameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool _was = activeInHierarchy;
			m_ActiveSelf = value;
			if (_was != activeInHierarchy) Engine.ActiveChanged(this, !_was);
		}

		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		internal Component GetComponent(Type iType)
		{
			Engine.s_JustMade = null;
			Component _c = GetComponentReal(iType);
			if (_c == null && m_IsPlaceholder) return Engine.s_JustMade = Engine.AddForPlaceholder(this, iType);
			return _c;
		}

		internal Component GetComponentReal(Type iType)
		{
			foreach (Component _c in m_Components)
				if (iType.IsInstanceOfType(_c)) return _c;
			return null;
		}

		public T[] GetComponents<T>() { return Engine.Cast<T>(m_Components.FindAll(c => c is T)); }

		public T GetComponentInChildren<T>()
		{
			List<Component> _found = Engine.InChildren(this, typeof(T), false, true);
			if (_found.Count > 0) return (T)(object)_found[0];
			if (m_IsPlaceholder) return (T)(object)Engine.AddForPlaceholder(this, typeof(T));
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.Cast<T>(Engine.InChildren(this, typeof(T), includeInactive, false)); }

		// calls the method of that name on every behaviour of this object (with the value, or with none)
		public void SendMessage(string methodName, object value)
		{
			bool _received = false;
			foreach (Component _c in m_Components.ToArray())
				if (_c is MonoBehaviour _mb && Engine.CallMessage(_mb, methodName, value, true)) _received = true;
			if (!_received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// the first active object of that name, or with a path ("Root/Child/Leaf", "/Root/Child")
		public static GameObject Find(string name)
		{
			string _path = name.StartsWith("/") ? name.Substring(1) : name;
			int _slash = _path.IndexOf('/');
			string _first = _slash < 0 ? _path : _path.Substring(0, _slash);
			foreach (GameObject _go in Engine.SceneObjects())
			{
				if (!_go.activeInHierarchy || _go.name != _first) continue;
				if (name.StartsWith("/") && _go.transform.m_Parent != null) continue;
				if (_slash < 0) return _go;
				Transform _t = _go.transform.FindReal(_path.Substring(_slash + 1));
				if (_t != null && _t.gameObject.activeInHierarchy) return _t.gameObject;
			}
			return null;
		}
	}
}
