using UnityEngine;

/// <summary>
/// 模塊存取：Singleton&lt;T&gt;.Ins 取得場景中唯一的 T。
/// 快取的實體被銷毀後(Unity 的 == null)，會重新尋找；場景中沒有時，建立在 DontDestroyOnLoad 的模塊根節點底下，
/// 所以模塊會跨場景保留，直到重新開始遊戲時連同 DontDestroyRoot 一起被清除。
/// </summary>
public static class Singleton<T> where T : MonoBehaviour
{
	/// <summary>
	/// Name of the root that holds every module made by Ins; it carries DontDestroyRoot, so a game
	/// restart destroys it with the other kept objects.
	/// </summary>
	public const string const_ModuleRootName = "DataModuleRoot";

	static T m_Ins;

	public static T Ins
	{
		get
		{
			if (m_Ins == null)
			{
				m_Ins = Object.FindObjectOfType<T>();
			}

			if (m_Ins == null)
			{
				GameObject _moduleGO = new GameObject(typeof(T).Name);
				_moduleGO.transform.SetParent(GetModuleRoot().transform, false);
				m_Ins = _moduleGO.AddComponent<T>();
			}

			return m_Ins;
		}
	}

	/// <summary>
	/// True when an instance of T is alive (cached or found in the scene); never creates one.
	/// </summary>
	public static bool isSingletonExist()
	{
		if (m_Ins == null)
		{
			m_Ins = Object.FindObjectOfType<T>();
		}

		return m_Ins != null;
	}

	/// <summary>
	/// 從場景(Hierarchy)中找出 TFind 並設為此 Singleton 的實體，例：由 UIPrefabCreatorModule 建立的 UIView。
	/// </summary>
	public static void InsertSingletonFromHierarchy<TFind>() where TFind : T
	{
		m_Ins = Object.FindObjectOfType<TFind>();
	}

	static GameObject GetModuleRoot()
	{
		GameObject _root = GameObject.Find(const_ModuleRootName);
		if (_root == null)
		{
			_root = new GameObject(const_ModuleRootName);
			_root.AddComponent<DontDestroyRoot>();
		}

		return _root;
	}
}
