/*
 * Keeps a list of every registered view in the order it was opened. IsOpenedAfter compares two
 * views by their position in that list. A message is delivered one frame later to the newest
 * active view of the requested type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI訊息中心：UIPrefabCreatorModule 建立的每個畫面都會登記在這裡，
/// SendUIMessageToActiveUI_AsyncOneToOne&lt;T&gt; 於下一幀把訊息交給顯示中的 T 畫面(OnUIMessage)。
/// </summary>
public class UIViewMessage : DataModuleBase
{
	List<AdhUIViewBase> m_AllUIView = new List<AdhUIViewBase>();

	public void AddUIView(AdhUIViewBase iUIView)
	{
		// Destroyed Unity objects compare equal to null, so they are pruned here. Re-adding a view
		// that is already listed keeps its old position.
		m_AllUIView.RemoveAll(iView => iView == null);
		if (m_AllUIView.Contains(iUIView) == false)
		{
			m_AllUIView.Add(iUIView);
		}
	}

	/// <summary>
	/// iView 是否在 iOther 之後開啟
	/// </summary>
	public bool IsOpenedAfter(AdhUIViewBase iView, AdhUIViewBase iOther)
	{
		// A view that is not registered has index -1. It is never opened after anything, and any
		// registered view counts as opened after it.
		return m_AllUIView.IndexOf(iView) > m_AllUIView.IndexOf(iOther);
	}

	/// <summary>
	/// 下一幀將訊息送給最後開啟、仍顯示中的 T 畫面；沒有時記錄錯誤。
	/// </summary>
	public void SendUIMessageToActiveUI_AsyncOneToOne<T>(params object[] iObjects) where T : AdhUIViewBase
	{
		StartCoroutine(SendNextFrame<T>(iObjects));
	}

	IEnumerator SendNextFrame<T>(object[] iObjects) where T : AdhUIViewBase
	{
		// Waiting a frame lets a view created in the same frame register and become active first.
		yield return null;

		m_AllUIView.RemoveAll(iView => iView == null);
		// The search runs from the end, so the most recently registered matching view gets the
		// message. Only one view receives it.
		for (int i = m_AllUIView.Count - 1; i >= 0; i--)
		{
			T _view = m_AllUIView[i] as T;
			if (_view != null && _view.gameObject.activeInHierarchy)
			{
				_view.OnUIMessage(iObjects);
				yield break;
			}
		}

		Debug.LogError("UI訊息沒有可接收的畫面：" + typeof(T).Name);
	}
}
