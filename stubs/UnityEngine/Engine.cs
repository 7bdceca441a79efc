// Stand-in of the Unity engine: the engine's inside (not Unity's API): the objects of the loaded scenes,
// messages by reflection, activation, destruction, Instantiate's deep copy, placeholders and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static partial class Engine
	{
		internal sealed class SceneData
		{
			internal int m_Handle;
			internal string m_Name;
		}

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		static readonly List<Object> s_PendingDestroys = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> s_TimedDestroys = new List<KeyValuePair<Object, double>>();
		static readonly HashSet<Object> s_Destroying = new HashSet<Object>();
		internal static readonly List<SceneData> s_Scenes = new List<SceneData>();
		internal static SceneData s_ActiveScene;
		static SceneData s_DontDestroyScene;
		static int s_NextSceneHandle;
		internal static Component s_JustMade;  // what a GetComponent just made on a placeholder (see Object's ==)

		// ---- registry and scenes

		internal static void Register(GameObject iGo)
		{
			s_Objects.Add(iGo);
			if (s_ActiveScene == null) s_ActiveScene = NewScene("");
			iGo.m_Scene = s_ActiveScene;
		}

		internal static List<GameObject> SceneObjects() { return s_Objects.FindAll(g => !g.m_Destroyed); }

		internal static SceneData NewScene(string iName)
		{
			SceneData _s = new SceneData { m_Handle = ++s_NextSceneHandle, m_Name = iName };
			s_Scenes.Add(_s);
			return _s;
		}

		internal static SceneData FindScene(int iHandle)
		{
			if (s_DontDestroyScene != null && s_DontDestroyScene.m_Handle == iHandle) return s_DontDestroyScene;
			return s_Scenes.Find(s => s.m_Handle == iHandle);
		}

		internal static SceneData SceneDataOf(GameObject iGo) { return iGo.transform.root.gameObject.m_Scene; }

		internal static List<GameObject> Roots(SceneData iScene)
		{
			return s_Objects.FindAll(g => !g.m_Destroyed && g.transform.m_Parent == null && g.m_Scene == iScene);
		}

		internal static int RootIndex(GameObject iGo) { return Roots(iGo.m_Scene).IndexOf(iGo); }

		internal static void DontDestroyOnLoad(Object iTarget)
		{
			GameObject _go = iTarget as GameObject;
			if (iTarget is Component _c) _go = _c.gameObject;
			if (_go == null || _go.m_IsAsset) return;
			if (_go.transform.m_Parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			if (s_DontDestroyScene == null) s_DontDestroyScene = new SceneData { m_Handle = ++s_NextSceneHandle, m_Name = "DontDestroyOnLoad" };
			_go.m_Scene = s_DontDestroyScene;
		}

		// a scene that is loaded holds one blank placeholder root of its name (its path, for the clips of its animators): scenes
		// are not written
		internal static SceneData LoadScene(string iName, bool iAdditive)
		{
			if (!iAdditive)
			{
				foreach (SceneData _old in s_Scenes.ToArray())
				{
					foreach (GameObject _root in Roots(_old)) DestroyNow(_root);
					s_Scenes.Remove(_old);
				}
			}
			SceneData _s = NewScene(iName);
			if (!iAdditive) s_ActiveScene = _s;
			GameObject _root0 = new GameObject(iName, false, true);
			_root0.m_IsPlaceholder = true;
			_root0.m_AssetPath = iName;
			_root0.m_Scene = _s;
			return _s;
		}

		// ---- components

		internal static T[] Cast<T>(List<Component> iList)
		{
			T[] _result = new T[iList.Count];
			for (int i = 0; i < iList.Count; i++) _result[i] = (T)(object)iList[i];
			return _result;
		}

		internal static Component AddComponent(GameObject iGo, Type iType)
		{
			if (!typeof(Component).IsAssignableFrom(iType) || iType.IsAbstract)
			{
				Debug.LogError("AddComponent: " + iType + " is not a component that can be added");
				return null;
			}
			foreach (RequireComponent _req in iType.GetCustomAttributes(typeof(RequireComponent), true))
				if (iGo.GetComponentReal(_req.m_Type) == null) AddComponent(iGo, _req.m_Type);
			if (iType == typeof(Transform)) return iGo.transform;
			Component _made = iGo.m_Components.Find(c => c.m_Missing && c.GetType() == iType);
			if (_made != null) { _made.m_Missing = false; return _made; }
			if (iType == typeof(RectTransform))
			{
				if (iGo.transform is RectTransform _rt) return _rt;
				return ReplaceWithRect(iGo);
			}
			Component _c = (Component)Activator.CreateInstance(iType, true);
			_c.m_GameObject = iGo;
			iGo.m_Components.Add(_c);
			if (_c is Behaviour _b && !iGo.m_IsAsset)
			{
				s_Behaviours.Add(_b);
				if (iGo.activeInHierarchy) Activate(_b);
			}
			return _c;
		}

		// Unity swaps a Transform for a RectTransform when a UI component needs one
		static RectTransform ReplaceWithRect(GameObject iGo)
		{
			Transform _old = iGo.transform;
			RectTransform _new = new RectTransform();
			_new.m_GameObject = iGo;
			_new.localPosition = _old.localPosition; _new.localRotation = _old.localRotation; _new.localScale = _old.localScale;
			_new.m_Parent = _old.m_Parent;
			if (_old.m_Parent != null) _old.m_Parent.m_Children[_old.m_Parent.m_Children.IndexOf(_old)] = _new;
			_new.m_Children = _old.m_Children;
			foreach (Transform _child in _new.m_Children) _child.m_Parent = _new;
			iGo.m_Components[0] = _new;
			_old.m_Destroyed = true;
			return _new;
		}

		internal static Component AddForPlaceholder(GameObject iGo, Type iType)
		{
			if (!typeof(Component).IsAssignableFrom(iType) || iType.IsAbstract || iType.IsInterface) return null;
			Component _c = AddComponent(iGo, iType);
			if (_c is Animator _animator && iGo.m_AssetPath != null) _animator.TakeClipsOf(iGo.m_AssetPath);
			// a placeholder's scroll view scrolls a placeholder content, as a made view's does
			if (_c is UI.ScrollRect _scroll) _scroll.content = MakePlaceholderPath(iGo.transform, "Content") as RectTransform;
			// and a placeholder's input field shows its placeholder text in a placeholder child, as a made one does
			if (_c is UI.InputField _input) _input.placeholder = MakePlaceholderPath(iGo.transform, "Placeholder").gameObject.GetComponent<UI.Text>();
			// a placeholder's canvas (a view's root) holds its layout pane as its first child, as the game's view prefabs do
			// (a view's return button goes under child 0)
			if (_c is Canvas) MakePlaceholderPath(iGo.transform, "BackGround_FullScreen");
			return _c;
		}

		internal static Transform MakePlaceholderPath(Transform iFrom, string iPath)
		{
			Transform _t = iFrom;
			foreach (string _part in iPath.Split('/'))
			{
				if (_part.Length == 0) continue;
				Transform _next = _t.FindReal(_part);
				if (_next == null)
				{
					GameObject _child = new GameObject(_part, iFrom.gameObject.m_IsAsset, true);
					_child.m_IsPlaceholder = true;
					if (_t.gameObject.m_AssetPath != null) _child.m_AssetPath = _t.gameObject.m_AssetPath + "/" + _part;
					_child.transform.SetParent(_t, false);
					_next = _child.transform;
				}
				_t = _next;
			}
			return _t;
		}

		internal static List<Component> InChildren(GameObject iGo, Type iType, bool iIncludeInactive, bool iFirstOnly)
		{
			List<Component> _result = new List<Component>();
			Collect(iGo, iType, iIncludeInactive, iFirstOnly, _result);
			return _result;
		}

		static void Collect(GameObject iGo, Type iType, bool iIncludeInactive, bool iFirstOnly, List<Component> oResult)
		{
			if (!iIncludeInactive && !iGo.activeInHierarchy) return;
			foreach (Component _c in iGo.m_Components)
			{
				if (!iType.IsInstanceOfType(_c)) continue;
				oResult.Add(_c);
				if (iFirstOnly) return;
			}
			foreach (Transform _child in iGo.transform.m_Children)
			{
				Collect(_child.gameObject, iType, iIncludeInactive, iFirstOnly, oResult);
				if (iFirstOnly && oResult.Count > 0) return;
			}
		}

		// ---- messages

		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		// the method of that name on the declared type or a base type, any access level, with at most one parameter
		internal static MethodInfo FindMethod(Type iType, string iName, bool iWithArg)
		{
			string _key = iType.FullName + ":" + iName + ":" + iWithArg;
			if (s_Methods.TryGetValue(_key, out MethodInfo _found)) return _found;
			MethodInfo _fallback = null;
			for (Type _t = iType; _t != null && _t != typeof(Object); _t = _t.BaseType)
			{
				foreach (MethodInfo _m in _t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (_m.Name != iName || _m.ContainsGenericParameters) continue;
					int _n = _m.GetParameters().Length;
					if (_n == (iWithArg ? 1 : 0)) { _found = _m; break; }
					if (_n == 0 && _fallback == null) _fallback = _m;
				}
				if (_found != null) break;
			}
			_found = _found ?? _fallback;
			s_Methods[_key] = _found;
			return _found;
		}

		// calls a message; an exception is logged as Unity does; a Start that is a coroutine is started
		internal static bool CallMessage(Behaviour iTarget, string iName, object iArg = null, bool iWithArg = false)
		{
			MethodInfo _m = FindMethod(iTarget.GetType(), iName, iWithArg || iArg != null);
			if (_m == null) return false;
			object _result = Call(iTarget, _m, iArg);
			if (_result is IEnumerator _routine && iTarget is MonoBehaviour _mb) StartCoroutine(_mb, _routine, null);
			return true;
		}

		static object Call(object iTarget, MethodInfo iMethod, object iArg)
		{
			try
			{
				return iMethod.Invoke(iTarget, iMethod.GetParameters().Length == 0 ? null : new[] { iArg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// Awake (once) and OnEnable when a behaviour becomes active
		static void Activate(Behaviour iB)
		{
			if (iB.m_Destroyed) return;
			if (!iB.m_Awoken)
			{
				iB.m_Awoken = true;
				CallMessage(iB, "Awake");
			}
			if (iB.enabled && !iB.m_EnableCalled && !iB.m_Destroyed && iB.m_GameObject.activeInHierarchy)
			{
				iB.m_EnableCalled = true;
				CallMessage(iB, "OnEnable");
			}
		}

		static void Deactivate(Behaviour iB)
		{
			StopCoroutines(iB, c => true);
			if (!iB.m_EnableCalled) return;
			iB.m_EnableCalled = false;
			CallMessage(iB, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour iB)
		{
			if (iB.m_GameObject == null || iB.m_GameObject.m_IsAsset || !iB.m_GameObject.activeInHierarchy) return;
			if (iB.enabled) Activate(iB);
			else if (iB.m_EnableCalled)
			{
				iB.m_EnableCalled = false;
				CallMessage(iB, "OnDisable");
			}
		}

		internal static void ActiveChanged(GameObject iGo, bool iBecameActive)
		{
			if (iGo.m_IsAsset) return;
			WalkActive(iGo, iBecameActive, true);
		}

		static void WalkActive(GameObject iGo, bool iBecameActive, bool iTop)
		{
			if (!iTop && !iGo.m_ActiveSelf) return;
			foreach (Component _c in iGo.m_Components.ToArray())
			{
				if (!(_c is Behaviour _b)) continue;
				if (iBecameActive) { if (iGo.activeInHierarchy) Activate(_b); }
				else Deactivate(_b);
			}
			foreach (Transform _child in iGo.transform.m_Children.ToArray())
				WalkActive(_child.gameObject, iBecameActive, false);
		}

		// ---- destruction

		internal static void ScheduleDestroy(Object iObj, float iDelay)
		{
			if (iDelay > 0f) s_TimedDestroys.Add(new KeyValuePair<Object, double>(iObj, s_Time + iDelay));
			else if (!s_PendingDestroys.Contains(iObj)) s_PendingDestroys.Add(iObj);
		}

		internal static void ProcessDestroys()
		{
			for (int i = s_TimedDestroys.Count - 1; i >= 0; i--)
			{
				if (s_TimedDestroys[i].Value > s_Time + 1e-6) continue;
				ScheduleDestroy(s_TimedDestroys[i].Key, 0f);
				s_TimedDestroys.RemoveAt(i);
			}
			DestroyPending();
		}

		internal static void DestroyPending()
		{
			while (s_PendingDestroys.Count > 0)
			{
				Object[] _list = s_PendingDestroys.ToArray();
				s_PendingDestroys.Clear();
				foreach (Object _o in _list) if (Object.IsAlive(_o)) DestroyNow(_o);
			}
			s_Objects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		internal static void DestroyNow(Object iObj)
		{
			if (!Object.IsAlive(iObj) || !s_Destroying.Add(iObj)) return;
			try
			{
				if (iObj is GameObject _go)
				{
					if (_go.activeInHierarchy) WalkActive(_go, false, true);
					WalkDestroy(_go);
					if (_go.transform.m_Parent != null) _go.transform.m_Parent.m_Children.Remove(_go.transform);
					MarkDestroyed(_go);
				}
				else if (iObj is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				}
				else if (iObj is Component _c)
				{
					if (_c is Behaviour _b)
					{
						Deactivate(_b);
						if (_b.m_Awoken) CallMessage(_b, "OnDestroy");
					}
					_c.m_GameObject.m_Components.Remove(_c);
					_c.m_Destroyed = true;
				}
				else iObj.m_Destroyed = true;
			}
			finally { s_Destroying.Remove(iObj); }
		}

		static void WalkDestroy(GameObject iGo)
		{
			foreach (Component _c in iGo.m_Components.ToArray())
				if (_c is Behaviour _b && _b.m_Awoken && !_b.m_Destroyed) CallMessage(_b, "OnDestroy");
			foreach (Transform _child in iGo.transform.m_Children.ToArray())
				WalkDestroy(_child.gameObject);
		}

		static void MarkDestroyed(GameObject iGo)
		{
			iGo.m_Destroyed = true;
			foreach (Component _c in iGo.m_Components) _c.m_Destroyed = true;
			foreach (Transform _child in iGo.transform.m_Children) MarkDestroyed(_child.gameObject);
		}

		// ---- Instantiate: a deep copy of the object tree; references inside the copied tree point to the copies

		internal static Object Instantiate(Object iOriginal, Transform iParent, bool iWorldStays, Vector3? iPos, Quaternion? iRot)
		{
			if (!Object.IsAlive(iOriginal)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject _src = iOriginal as GameObject;
			if (iOriginal is Component _comp) _src = _comp.m_GameObject;
			if (_src == null) return iOriginal.CloneAsset();

			Dictionary<Object, Object> _map = new Dictionary<Object, Object>();
			GameObject _clone = CloneTree(_src, _map);
			_clone.name = _src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> _pair in _map)
				if (_pair.Key is Component) CopyFields(_pair.Key, _pair.Value, _map, 0);

			Transform _t = _clone.transform;
			if (iPos.HasValue)
			{
				_t.SetParent(iParent, false);
				_t.position = iPos.Value;
				_t.rotation = iRot.Value;
			}
			else if (iParent == null || iWorldStays)
			{
				_t.localPosition = _src.transform.position;
				_t.localRotation = _src.transform.rotation;
				_t.SetParent(iParent, true);
			}
			else _t.SetParent(iParent, false);

			if (_clone.activeInHierarchy) WalkActive(_clone, true, true);
			return _map[iOriginal];
		}

		static GameObject CloneTree(GameObject iSrc, Dictionary<Object, Object> ioMap)
		{
			GameObject _go = new GameObject(iSrc.name, false, iSrc.transform is RectTransform);
			_go.m_ActiveSelf = iSrc.m_ActiveSelf;
			_go.m_IsPlaceholder = iSrc.m_IsPlaceholder;
			_go.m_AssetPath = iSrc.m_AssetPath;
			_go.layer = iSrc.layer;
			ioMap[iSrc] = _go;
			ioMap[iSrc.transform] = _go.transform;
			for (int i = 1; i < iSrc.m_Components.Count; i++)
			{
				Component _c = (Component)Activator.CreateInstance(iSrc.m_Components[i].GetType(), true);
				_c.m_GameObject = _go;
				_go.m_Components.Add(_c);
				if (_c is Behaviour _b) s_Behaviours.Add(_b);
				ioMap[iSrc.m_Components[i]] = _c;
			}
			foreach (Transform _child in iSrc.transform.m_Children)
			{
				GameObject _childCopy = CloneTree(_child.gameObject, ioMap);
				_childCopy.m_Scene = null;
				_childCopy.transform.m_Parent = _go.transform;
				_go.transform.m_Children.Add(_childCopy.transform);
			}
			return _go;
		}

		// the fields Unity would copy: every field of the engine's own classes, the public and
		// [SerializeField] fields of the game's (not [NonSerialized], not readonly), of copyable types
		static void CopyFields(object iSrc, object iDst, Dictionary<Object, Object> iMap, int iDepth)
		{
			for (Type _t = iSrc.GetType(); _t != null && _t != typeof(Object) && _t != typeof(object); _t = _t.BaseType)
			{
				bool _engine = _t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo _f in _t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (_f.IsNotSerialized || _f.IsInitOnly) continue;
					if (!_engine && !_f.IsPublic && !_f.IsDefined(typeof(SerializeField), false)) continue;
					if (TryCopy(_f.GetValue(iSrc), _f.FieldType, iMap, iDepth, out object _value)) _f.SetValue(iDst, _value);
				}
			}
		}

		static bool TryCopy(object iValue, Type iType, Dictionary<Object, Object> iMap, int iDepth, out object oValue)
		{
			oValue = iValue;
			if (iDepth > 10) return false;
			// A null string stays null in the copy here, unlike Unity, whose copy of a serialized
			// string field that was null holds an empty string.
			if (iType.IsPrimitive || iType.IsEnum || iType == typeof(string) || iType == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(iType))
			{
				if (iValue is Object _o && iMap.TryGetValue(_o, out Object _mapped)) oValue = _mapped;
				return true;
			}
			if (typeof(Events.UnityEventBase).IsAssignableFrom(iType))
			{
				// listeners added from code are not copied, as in Unity
				oValue = iValue == null ? null : Activator.CreateInstance(iValue.GetType());
				return true;
			}
			// A struct is copied whole here, its non-serialized fields included, and object
			// references inside it are not pointed to the copies, unlike Unity, which copies only
			// a struct's serialized fields and remaps the references among them.
			if (iType.IsValueType) return true;
			if (iType.IsArray && iType.GetArrayRank() == 1)
			{
				Type _elem = iType.GetElementType();
				// A null array stays null in the copy here, unlike Unity, whose copy of a
				// serialized array field that was null holds an empty array.
				if (iValue == null) return IsCopyable(_elem);
				Array _src = (Array)iValue;
				Array _dst = Array.CreateInstance(_elem, _src.Length);
				for (int i = 0; i < _src.Length; i++)
				{
					if (!TryCopy(_src.GetValue(i), _elem, iMap, iDepth + 1, out object _v)) return false;
					_dst.SetValue(_v, i);
				}
				oValue = _dst;
				return true;
			}
			if (iType.IsGenericType && iType.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type _elem = iType.GetGenericArguments()[0];
				// A null list stays null in the copy here, unlike Unity, whose copy of a
				// serialized list field that was null holds an empty list.
				if (iValue == null) return IsCopyable(_elem);
				IList _dst = (IList)Activator.CreateInstance(iType);
				foreach (object _item in (IList)iValue)
				{
					if (!TryCopy(_item, _elem, iMap, iDepth + 1, out object _v)) return false;
					_dst.Add(_v);
				}
				oValue = _dst;
				return true;
			}
			if (IsSerializableClass(iType))
			{
				// A null field of a serializable class stays null in the copy here, unlike Unity,
				// whose copy holds a new instance of the field's type.
				if (iValue == null) return true;
				// The copy takes the value's own runtime type, so an instance of a derived class
				// stays derived, unlike Unity, whose serializer rebuilds a plain field as the
				// declared type of the field.
				Type _t = iValue.GetType();
				object _copy = _t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(_t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(_t);
				CopyFields(iValue, _copy, iMap, iDepth + 1);
				oValue = _copy;
				return true;
			}
			return false;
		}

		static bool IsCopyable(Type iType)
		{
			return iType.IsPrimitive || iType.IsEnum || iType.IsValueType || iType == typeof(string)
				|| typeof(Object).IsAssignableFrom(iType) || IsSerializableClass(iType);
		}

		static bool IsSerializableClass(Type iType)
		{
			return iType.IsClass && !iType.IsAbstract && iType.IsDefined(typeof(SerializableAttribute), false)
				&& !(iType.Namespace ?? "").StartsWith("System");
		}
	}
}
