/*
 * Holds the views that are not on the stack under this object, in the order they were added. Most
 * queries first drop destroyed entries. The type lookups, the closing and the top-view search are
 * used by UIViewStackModule.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 無堆疊機制的UI(彈跳視窗、Loading、全域UI)：UIPrefabCreatorModule.CreateUI_NoneStack 建立的畫面放在此模塊底下，
/// 不影響堆疊中的畫面；關閉由 UIViewStackModule.DesrtoyUI 或畫面自己銷毀。
/// </summary>
public class UIViewNoneStackModule : DataModuleBase
{
	List<MainUIBase> m_NoneStackUIList = new List<MainUIBase>();

	public void AddUITo_NoneStack(GameObject iNewGameObject)
	{
		MainUIBase _view = iNewGameObject.GetComponent<MainUIBase>();
		if (_view == null)
		{
			Debug.LogError("放入無堆疊UI的物件沒有 MainUIBase：" + iNewGameObject.name);
			// An object without a MainUIBase is neither reparented nor listed.
			return;
		}

		RemoveDestroyed();
		// With worldPositionStays false, the view keeps its local layout under the new parent.
		iNewGameObject.transform.SetParent(transform, false);
		m_NoneStackUIList.Remove(_view);
		// Removing and then adding moves a view that is already listed to the end, so it counts as
		// the newest.
		m_NoneStackUIList.Add(_view);
	}

	public void RemoveUI(AdhUIViewBase iView)
	{
		m_NoneStackUIList.Remove(iView as MainUIBase);
	}

	/// <summary>
	/// 直接銷毀這些類別的無堆疊UI
	/// </summary>
	public void DirectlyDestroyUI(List<Type> iDestroyTypes)
	{
		RemoveDestroyed();
		// The loop walks a copy because the list changes inside it. Types must match exactly, so
		// subclasses are not destroyed.
		foreach (MainUIBase _view in m_NoneStackUIList.ToArray())
		{
			if (iDestroyTypes.Contains(_view.GetType()))
			{
				m_NoneStackUIList.Remove(_view);
				_view.OnDirectlyCloseThisUI();
			}
		}
	}

	public bool isExistThisUiType(params Type[] iTypes)
	{
		RemoveDestroyed();
		return m_NoneStackUIList.Exists(iView => Array.IndexOf(iTypes, iView.GetType()) >= 0);
	}

	/// <summary>
	/// 最後開啟且仍顯示中的無堆疊UI(沒有時為 null)
	/// </summary>
	public MainUIBase GetToppestNoneStackUI()
	{
		RemoveDestroyed();
		// The search goes newest first and skips inactive views. It returns null when none is
		// active.
		for (int i = m_NoneStackUIList.Count - 1; i >= 0; i--)
		{
			if (m_NoneStackUIList[i].gameObject.activeInHierarchy)
			{
				return m_NoneStackUIList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 所有無堆疊UI的類別名稱，記錄錯誤Log用
	/// </summary>
	public string GetNonStackUI_str()
	{
		RemoveDestroyed();
		List<string> _names = new List<string>();
		foreach (MainUIBase _view in m_NoneStackUIList)
		{
			_names.Add(_view.GetType().Name);
		}
		return string.Join(",", _names.ToArray());
	}

	void RemoveDestroyed()
	{
		m_NoneStackUIList.RemoveAll(iView => iView == null);
	}
}
