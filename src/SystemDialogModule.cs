/*
 * Shows system message dialogs, such as connection errors, re-login, soft update or quitting,
 * before any settings table is needed. Each public overload funnels into OpenDialog, which asks
 * UIPrefabCreatorModule for a Global_TextDialog_UIView outside the view stack and fills it in once
 * it loads. Two fields track the dialog: m_isOpening covers the time while the view is loading,
 * and m_DialogView holds the last one created. isShowDialogTextUIViewFull_exist and CloseUI read
 * only these two fields.
 */
using System;
using UnityEngine;

/// <summary>
/// 系統訊息視窗模塊(連線錯誤、重新登入、軟更新、離開遊戲等)：以 Global_TextDialog_UIView 顯示，
/// 同一時間記錄最後開啟的一個視窗，供 isShowDialogTextUIViewFull_exist / CloseUI 使用。
/// 可在設定表讀取前使用(按鈕文字由呼叫端給)。
/// 兩個按鈕時：iNegative_btn_Title 的按鈕執行 iCallBack，iPositive_btn_Title 的按鈕執行 iCancelCallBack。
/// </summary>
public class SystemDialogModule : DataModuleBase
{
	Global_TextDialog_UIView m_DialogView = null;
	bool m_isOpening = false;

	/// <summary>
	/// 單一按鈕的系統訊息，按下後執行 iCallBack
	/// </summary>
	public void ShowSystemDialogUIView(string iTitle, string iContent, Action iCallBack)
	{
		// With iIsCloseSelf false and no cancel callback, the call takes the single-button branch
		// below.
		ShowSystemDialogUIView(false, iTitle, iContent, iCallBack, null);
	}

	/// <summary>
	/// 沒有 iCancelCallBack 時為單一按鈕(執行 iCallBack)，有時為兩個按鈕(取消：iCallBack，確定：iCancelCallBack)
	/// </summary>
	public void ShowSystemDialogUIView(bool iIsCloseSelf, string iTitle, string iContent, Action iCallBack, Action iCancelCallBack = null)
	{
		OpenDialog(iView =>
		{
			if (iCancelCallBack == null)
			{
				iView.SetContentSimple(iIsCloseSelf, iTitle, iContent, iCallBack);
			}
			else
			{
				// iCancelCallBack is passed in the slot before iCallBack, which matches the class
				// summary where the positive button runs iCancelCallBack.
				iView.SetContentFull(iIsCloseSelf, iTitle, iContent, iCancelCallBack, iCallBack);
			}
		});
	}

	/// <summary>
	/// 兩個按鈕並指定按鈕文字：iNegative_btn_Title 的按鈕執行 iCallBack，iPositive_btn_Title 的按鈕執行 iCancelCallBack
	/// </summary>
	public void ShowSystemDialogUIView(bool iIsCloseSelf, string iTitle, string iContent, string iNegative_btn_Title, string iPositive_btn_Title, Action iCallBack, Action iCancelCallBack)
	{
		OpenDialog(iView => iView.SetContentFull(iIsCloseSelf, iTitle, iContent, iNegative_btn_Title, iPositive_btn_Title, iCancelCallBack, iCallBack));
	}

	/// <summary>
	/// 系統訊息視窗是否正在顯示(或開啟中)
	/// </summary>
	public bool isShowDialogTextUIViewFull_exist()
	{
		// This is true from the moment OpenDialog is called, so a caller can avoid stacking a
		// second dialog while the first is still loading.
		return m_isOpening || m_DialogView != null;
	}

	/// <summary>
	/// 關閉目前的系統訊息視窗(不執行按鈕事件)
	/// </summary>
	public void CloseUI()
	{
		if (m_DialogView != null)
		{
			m_DialogView.CloseUI();
		}
		// The reference is cleared even when no view exists, so the existence check turns false
		// straight away.
		m_DialogView = null;
	}

	void OpenDialog(Action<Global_TextDialog_UIView> iSetContent)
	{
		// The flag is raised before the asynchronous creation starts, which covers the gap before
		// the creation callback sets m_DialogView.
		m_isOpening = true;
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_TextDialog_UIView>(GlobalUIModule.const_TextDialogAssetID, (Global_TextDialog_UIView iView) =>
		{
			m_isOpening = false;
			// A newer dialog replaces the stored reference, so CloseUI will no longer close an
			// older dialog that is still open.
			m_DialogView = iView;
			iSetContent(iView);
		});
	}
}
