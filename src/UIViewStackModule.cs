using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 有堆疊機制的UI(MainUIBase)管理：UIPrefabCreatorModule.CreateUI_OnStack 建立的畫面依開啟順序放入堆疊，
/// 放在此模塊底下(跨場景保留，重新開始遊戲時一起清除)。
/// 1. DesrtoyUI：關閉一個畫面(堆疊或無堆疊)，之後通知堆疊最上層的畫面 OnUpdateUI(被關閉的類別, 參數)。
/// 2. Call_DirectlyDestroyUI / Call_RetainedUI_OthersDirectlyDestroy：直接銷毀(OnDirectlyCloseThisUI)，不播放關閉動畫。
/// 3. 返回鍵(Esc)交給最上層的畫面(在它之後開啟的無堆疊UI優先)的 OnEscKeyCalled。
/// </summary>
public class UIViewStackModule : DataModuleBase
{
	/// <summary>
	/// Views in the order they were opened; the last one is the top.
	/// </summary>
	List<MainUIBase> m_UIViewStack = new List<MainUIBase>();

	/// <summary>
	/// 返回鍵是否有效(播放特效時關閉)
	/// </summary>
	public bool EscKeyEnable = true;

	/// <summary>
	/// 重新開始遊戲時設為 true，防止戰鬥或劇情的判斷繼續進行
	/// </summary>
	public bool InterruptStatus = false;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && EscKeyEnable && InterruptStatus == false)
		{
			AdhUIViewBase _top = GetToppestView();
			if (Singleton<UIViewNoneStackModule>.isSingletonExist())
			{
				// a none-stack view opened over the top view (a pop-up, not the bar or the marquee under it) takes the key first
				MainUIBase _popUp = Singleton<UIViewNoneStackModule>.Ins.GetToppestNoneStackUI();
				if (_popUp != null && (_top == null || Singleton<UIViewMessage>.Ins.IsOpenedAfter(_popUp, _top)))
				{
					_top = _popUp;
				}
			}
			if (_top != null)
			{
				_top.OnEscKeyCalled();
			}
		}
	}

	/// <summary>
	/// 將畫面放入堆疊最上層
	/// </summary>
	public void AddUIToUIViewStack(GameObject iNewGameObject)
	{
		MainUIBase _view = iNewGameObject.GetComponent<MainUIBase>();
		if (_view == null)
		{
			Debug.LogError("放入堆疊的物件沒有 MainUIBase：" + iNewGameObject.name);
			return;
		}

		RemoveDestroyed();
		iNewGameObject.transform.SetParent(transform, false);
		m_UIViewStack.Remove(_view);
		m_UIViewStack.Add(_view);
	}

	/// <summary>
	/// 關閉畫面(不做轉場)：移出堆疊並銷毀，再通知堆疊最上層的畫面 OnUpdateUI(被關閉的類別, iObject)。
	/// </summary>
	public void DesrtoyUI(GameObject iUIGameObject, params object[] iObject)
	{
		AdhUIViewBase _view = iUIGameObject.GetComponent<AdhUIViewBase>();
		Type _destroyType = _view != null ? _view.GetType() : null;

		if (_view is MainUIBase)
		{
			m_UIViewStack.Remove((MainUIBase)_view);
		}
		if (Singleton<UIViewNoneStackModule>.isSingletonExist() && _view != null)
		{
			Singleton<UIViewNoneStackModule>.Ins.RemoveUI(_view);
		}
		Destroy(iUIGameObject);

		RemoveDestroyed();
		MainUIBase _top = GetToppestView();
		if (_top != null && _destroyType != null)
		{
			_top.OnUpdateUI(_destroyType, iObject);
		}
	}

	/// <summary>
	/// 直接銷毀這些類別的畫面(堆疊與無堆疊UI)，不通知其他畫面
	/// </summary>
	public void Call_DirectlyDestroyUI(List<Type> iDestroyTypes)
	{
		RemoveDestroyed();
		foreach (MainUIBase _view in m_UIViewStack.ToArray())
		{
			if (iDestroyTypes.Contains(_view.GetType()))
			{
				m_UIViewStack.Remove(_view);
				_view.OnDirectlyCloseThisUI();
			}
		}

		if (Singleton<UIViewNoneStackModule>.isSingletonExist())
		{
			Singleton<UIViewNoneStackModule>.Ins.DirectlyDestroyUI(iDestroyTypes);
		}
	}

	/// <summary>
	/// 保留 iRetainedTypes 的畫面，其他堆疊中的畫面直接銷毀；之後通知最上層保留的畫面 OnUpdateUI(原本最上層的類別)。
	/// </summary>
	public void Call_RetainedUI_OthersDirectlyDestroy(List<Type> iRetainedTypes)
	{
		RemoveDestroyed();
		MainUIBase _oldTop = GetToppestView();
		Type _oldTopType = _oldTop != null ? _oldTop.GetType() : null;

		foreach (MainUIBase _view in m_UIViewStack.ToArray())
		{
			if (iRetainedTypes.Contains(_view.GetType()) == false)
			{
				m_UIViewStack.Remove(_view);
				_view.OnDirectlyCloseThisUI();
			}
		}

		MainUIBase _newTop = GetToppestView();
		if (_newTop != null && _newTop != _oldTop && _oldTopType != null)
		{
			_newTop.OnUpdateUI(_oldTopType);
		}
	}

	/// <summary>
	/// 堆疊或無堆疊UI中是否有任一個這些類別的畫面
	/// </summary>
	public bool isExistThisUiType(params Type[] iTypes)
	{
		RemoveDestroyed();
		foreach (MainUIBase _view in m_UIViewStack)
		{
			if (Array.IndexOf(iTypes, _view.GetType()) >= 0)
			{
				return true;
			}
		}

		if (Singleton<UIViewNoneStackModule>.isSingletonExist())
		{
			return Singleton<UIViewNoneStackModule>.Ins.isExistThisUiType(iTypes);
		}
		return false;
	}

	/// <summary>
	/// 堆疊最上層畫面的類別(沒有時為 null)
	/// </summary>
	public Type GetStackToppestMainUI()
	{
		RemoveDestroyed();
		MainUIBase _top = GetToppestView();
		return _top != null ? _top.GetType() : null;
	}

	/// <summary>
	/// 從首頁進入的畫面：堆疊中首頁(Home_UIView)的上一層畫面類別；首頁不在堆疊中或上面沒有畫面時，為堆疊最上層畫面的類別(沒有時為 null)
	/// </summary>
	public Type GetNextMainUIFromHomeOnStack_And_ToppestMainUI()
	{
		RemoveDestroyed();
		int _homeIndex = m_UIViewStack.FindIndex(iView => iView is Home_UIView);
		if (_homeIndex >= 0 && _homeIndex + 1 < m_UIViewStack.Count)
		{
			return m_UIViewStack[_homeIndex + 1].GetType();
		}

		return GetStackToppestMainUI();
	}

	/// <summary>
	/// 最上層 iCount 個畫面的類別名稱(上層在前)，記錄錯誤Log用
	/// </summary>
	public string GetActiveUITopest_TwoUI_str(int iCount)
	{
		RemoveDestroyed();
		List<string> _names = new List<string>();
		for (int i = m_UIViewStack.Count - 1; i >= 0 && _names.Count < iCount; i--)
		{
			_names.Add(m_UIViewStack[i].GetType().Name);
		}
		return string.Join(",", _names.ToArray());
	}

	/// <summary>
	/// Views that SwitchUISytem(false) hid, shown again by SwitchUISytem(true).
	/// </summary>
	List<MainUIBase> m_HiddenBySwitch = new List<MainUIBase>();

	/// <summary>
	/// 開關整個堆疊UI(劇情、戰鬥時關閉)：the views in the stack are hidden, and shown again when it
	/// opens; a view opened meanwhile (the battle's, the story's) shows, and the module keeps taking
	/// the return key.
	/// </summary>
	public void SwitchUISytem(bool iIsOpen)
	{
		RemoveDestroyed();
		if (iIsOpen)
		{
			foreach (MainUIBase _view in m_HiddenBySwitch)
			{
				if (_view != null) _view.gameObject.SetActive(true);
			}
			m_HiddenBySwitch.Clear();
			return;
		}
		foreach (MainUIBase _view in m_UIViewStack)
		{
			if (_view.gameObject.activeSelf)
			{
				_view.gameObject.SetActive(false);
				m_HiddenBySwitch.Add(_view);
			}
		}
	}

	MainUIBase GetToppestView()
	{
		for (int i = m_UIViewStack.Count - 1; i >= 0; i--)
		{
			if (m_UIViewStack[i] != null)
			{
				return m_UIViewStack[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Views destroyed outside the stack (Destroy(gameObject) in their own code) leave the list here.
	/// </summary>
	void RemoveDestroyed()
	{
		m_UIViewStack.RemoveAll(iView => iView == null);
	}
}
