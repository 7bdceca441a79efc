/*
 * Each dialog method builds a content-setting lambda and hands it to OpenTextDialog or
 * OpenCongratulation. Those run the lambda only inside the creation callback, so content is set
 * only once the view exists. The star-up, class-change, training and puppet notices all reuse one
 * text panel. Congradulate_GetNewRole shows new roles one per screen click on the Gacha prefab.
 * ShowNewDestiny and NewSystemOpen_Dialog join their lists into newline-separated text for a
 * one-button dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.teldatia.game.protobuf;

/// <summary>
/// 共用彈跳視窗模塊：文字對話框(Global_TextDialog_UIView)、恭喜獲得(Global_CongratulationGet_UIView)
/// 與角色升星、轉職、訓練完成、新角色、新系統開放、新宿命等提示。
/// 視窗為無堆疊UI(CreateUI_NoneStack)，開啟時顯示 Loading，視窗建立完成後關閉。
/// </summary>
public class GlobalUIModule : DataModuleBase
{
	/// <summary>
	/// A static shortcut to the same singleton instance.
	/// </summary>
	public static GlobalUIModule Ins { get { return Singleton<GlobalUIModule>.Ins; } }

	public const string const_TextDialogAssetID = "Global_TextDialog";
	public const string const_CongratulationGetAssetID = "Global_CongratulationGet";
	/// <summary>
	/// The new-role showcase reuses the Gacha prefab.
	/// </summary>
	public const string const_RoleShowAssetID = "Gacha";

	/// <summary>
	/// 恭喜獲得的標題樣式(以數值選擇標題圖)
	/// </summary>
	public enum eCongratutualType
	{
		CongratutualGet = 0,
		StageBox,
	}

	/// <summary>
	/// 恭喜獲得面板上以額外獎勵顯示的道具ID(由 Dialog_CongratulationIcon_Sub 讀取)
	/// </summary>
	public static int SpecialItem_id
	{
		// Both get and set go to the static on Dialog_CongratulationIcon_Sub, so the value is
		// shared by every panel until it is changed.
		get { return Dialog_CongratulationIcon_Sub.SpecialItem_id; }
		set { Dialog_CongratulationIcon_Sub.SpecialItem_id = value; }
	}

	#region 文字對話框
	void OpenTextDialog(Action<Global_TextDialog_UIView> iSetContent)
	{
		Singleton<LoadingViewModule>.Ins.SystemGlobalDialogAlphaLoading(true);
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_TextDialog_UIView>(const_TextDialogAssetID, (Global_TextDialog_UIView iView) =>
		{
			Singleton<LoadingViewModule>.Ins.SystemGlobalDialogAlphaLoading(false);
			iSetContent(iView);
		});
	}

	/// <summary>
	/// 單一按鈕(確定)的訊息視窗，按下後執行 iCommand
	/// </summary>
	public void OneBtnOK_Message_TextDialog(string iTitle, string iContent, Action iCommand = null)
	{
		// No back button is shown; iCommand may be null and is passed on as is.
		OpenTextDialog(iView => iView.SetContentSimple(false, iTitle, iContent, iCommand));
	}

	/// <summary>
	/// 單一按鈕的訊息視窗，指定按鈕文字；返回鍵與Esc執行 iCommand，按鈕執行 iOkCommand
	/// </summary>
	public void OneBtnOK_Message_TextDialog_full(bool iShowBackBtn, string iTitle, string iContent, string iBtnText, Action iCommand, Action iOkCommand)
	{
		OpenTextDialog(iView => iView.SetContentSimple(iShowBackBtn, iTitle, iContent, iBtnText, iCommand, iOkCommand));
	}

	/// <summary>
	/// 關閉遊戲前的訊息視窗(伺服器關閉等)，按下後執行 iCommand
	/// </summary>
	public void OneBtnOK_Message_TextDialog_CloseClient(string iTitle, string iContent, Action iCommand)
	{
		// Makes the same view call as OneBtnOK_Message_TextDialog, but the command is required.
		OpenTextDialog(iView => iView.SetContentSimple(false, iTitle, iContent, iCommand));
	}

	/// <summary>
	/// 確定/取消兩個按鈕的訊息視窗
	/// </summary>
	public void TwoBtnOKorNot_TextDialog(string iTitle, string iContent, Action iOkCommand, Action iNotCommand = null)
	{
		OpenTextDialog(iView => iView.SetContentFull(false, iTitle, iContent, iOkCommand, iNotCommand));
	}

	/// <summary>
	/// 兩個按鈕的訊息視窗，指定按鈕文字
	/// </summary>
	public void TwoBtnOKorNot_TextDialog_full(bool iShowBackBtn, string iTitle, string iContent, string iLeftBtnText, string iRightBtnText, Action iLeftBtnCommand, Action iRightBtnCommand)
	{
		OpenTextDialog(iView => iView.SetContentFull(iShowBackBtn, iTitle, iContent, iLeftBtnText, iRightBtnText, iLeftBtnCommand, iRightBtnCommand));
	}

	/// <summary>
	/// 多個按鈕的訊息視窗(每個按鈕的文字、顏色與事件由 iManyBtnInfoList 指定)
	/// </summary>
	public void ManyBtn_TextDialog(bool iShowBackBtn, string iTitle, string iContent, List<ManyBtnInfo> iManyBtnInfoList)
	{
		OpenTextDialog(iView => iView.SetContentManyBtn(iShowBackBtn, iTitle, iContent, iManyBtnInfoList));
	}

	/// <summary>
	/// 花費玉璽的確認視窗；iCreatedCallBack 取得視窗(之後可更新內容)
	/// </summary>
	public void TwoBtnOKorNot_MessageWithDiamond_TextDialog(string iTitle, string iContent, int iDiamond, Action iOkCommand, Action iCancelCommand = null, Action<Global_TextDialog_UIView> iCreatedCallBack = null)
	{
		OpenTextDialog(iView =>
		{
			iView.SetContentDiamond(iTitle, iContent, iDiamond, iOkCommand, iCancelCommand);
			// iCreatedCallBack runs after SetContentDiamond, so it sees the filled view.
			if (iCreatedCallBack != null)
			{
				iCreatedCallBack(iView);
			}
		});
	}

	/// <summary>
	/// 購買一次/多次(玉璽)的視窗
	/// </summary>
	public void OneOrTwoBtn_MessageWithDiamond_TextDialog(bool iShowBackBtn, bool iShowTwoBtn, string iTitle, string iContent,
		string iLeftBtnText, string iRightBtnText, string iNumLeftBtnText, string iNumRightBtnText,
		Action iLeftBtnCommand, Action iRightBtnCommand, int iCanBuyTimes, int iBuyMaxTimes)
	{
		OpenTextDialog(iView => iView.SetOneOrTwoDiamondContentFull(iShowBackBtn, iShowTwoBtn, iTitle, iContent,
			iLeftBtnText, iRightBtnText, iNumLeftBtnText, iNumRightBtnText, iLeftBtnCommand, iRightBtnCommand, iCanBuyTimes, iBuyMaxTimes));
	}

	/// <summary>
	/// 單一按鈕的訊息視窗，內容下方列出獎勵圖示
	/// </summary>
	public void OneBtnOK_TextDialogWithIconList(string title, string desc, GetObjClass getObjList, Action okCB = null)
	{
		OpenTextDialog(iView =>
		{
			iView.SetContentSimple(false, title, desc, okCB);
			AddIconList(iView, getObjList);
		});
	}

	/// <summary>
	/// 確定/取消兩個按鈕的訊息視窗，內容下方列出獎勵圖示；沒有確定事件時只有一個按鈕
	/// </summary>
	public void TwoBtnOKorNot_TextDialogWithIconList(string title, string desc, GetObjClass rewardList, Action okCB = null)
	{
		OpenTextDialog(iView =>
		{
			if (okCB == null)
			{
				// A missing okCB picks the one-button layout rather than two buttons with a null
				// action.
				iView.SetContentSimple(false, title, desc, null);
			}
			else
			{
				iView.SetContentFull(false, title, desc, okCB, null);
			}
			// Icons are added after the content in both layouts.
			AddIconList(iView, rewardList);
		});
	}

	void AddIconList(Global_TextDialog_UIView iView, GetObjClass iGetObj)
	{
		// With no reward object, the icon area is left untouched.
		if (iGetObj == null)
		{
			return;
		}

		GameObject _iconRoot = iView.GetGO(iView.transform, "Icon_List");
		// A view without an Icon_List child gets no icons and raises no error.
		if (_iconRoot != null)
		{
			_iconRoot.SetActive(true);
			_iconRoot.GetorAddComponent<Dialog_CongratulationIcon_Sub>().SetIcon(iGetObj, null);
		}
	}
	#endregion

	#region 恭喜獲得
	void OpenCongratulation(Action<Global_CongratulationGet_UIView> iSetData)
	{
		Singleton<LoadingViewModule>.Ins.SystemGlobalDialogAlphaLoading(true);
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_CongratulationGet_UIView>(const_CongratulationGetAssetID, (Global_CongratulationGet_UIView iView) =>
		{
			Singleton<LoadingViewModule>.Ins.SystemGlobalDialogAlphaLoading(false);
			iSetData(iView);
		});
	}

	/// <summary>
	/// 恭喜獲得面板。isShowResourceData 為 true 時，iGetObj 是伺服器給的獲得 (新總數)：先寫入各模塊，面板顯示實際的差異，
	/// 關閉面板後刷新上方的玩家資源顯示，再執行 iCallBackUpdateResourceData。已自行寫入模塊的呼叫端傳 false。
	/// </summary>
	public void CongratulationGetSomeThing_Frame(GetObjClass iGetObj, bool isShowResourceData = true, Action iCallBackUpdateResourceData = null,
		List<bool> iLzt_ItemHighlight = null, eCongratutualType iType = eCongratutualType.CongratutualGet, bool iIsShowGacha = false, string iGachaTip = "")
	{
		// Forwards with an empty show string.
		CongratulationGetSomeThing_Frame(iGetObj, string.Empty, isShowResourceData, iCallBackUpdateResourceData, iLzt_ItemHighlight, iType, iIsShowGacha, iGachaTip);
	}

	/// <summary>
	/// 恭喜獲得面板，面板上顯示 iShowString
	/// </summary>
	public void CongratulationGetSomeThing_Frame(GetObjClass iGetObj, string iShowString, bool isShowResourceData, Action iCallBackUpdateResourceData = null,
		List<bool> iLzt_ItemHighlight = null, eCongratutualType iType = eCongratutualType.CongratutualGet, bool iIsShowGacha = false, string iGachaTip = "")
	{
		if (isShowResourceData)
		{
			// The totals are written into the modules, and the difference comes back for the panel
			// to show. For example, holding 100 gold and receiving a new total of 150 shows 50.
			iGetObj = RPSUtility.Logic.SetToDataModule_ReturnDiff(iGetObj);
		}

		OpenCongratulation(iView => iView.SetData(iGetObj, iShowString, null, () =>
		{
			// The resource bar is refreshed on close only when data was written here and the
			// all-screen UI singleton exists, so a missing singleton is never touched.
			if (isShowResourceData && Singleton<Global_NoneStackUI_All_UIView>.isSingletonExist())
			{
				Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.ResetPlayerInfo);
			}

			if (iCallBackUpdateResourceData != null)
			{
				iCallBackUpdateResourceData();
			}
		}, iLzt_ItemHighlight, iType, iIsShowGacha, iGachaTip));
	}

	/// <summary>
	/// 恭喜獲得面板(附「再買一次」的花費)
	/// </summary>
	public void CongratulationGetSomeThing_Frame_withCost<T>(GetObjClass iGetObj, int iTimes, int iItemIDForReDrawCostKind, int iDiamond_or_Gold, T iCustomObj,
		Action<T> iAgain, Action iCommand, List<bool> iLzt_ItemHighlight = null, bool iIsShowGacha = false, string iGachaTip = "")
	{
		// Nothing is written to the modules here, and iCustomObj is handed to the view along with
		// iAgain.
		OpenCongratulation(iView => iView.SetDataByCost<T>(iGetObj, iLzt_ItemHighlight, iTimes, iItemIDForReDrawCostKind, iDiamond_or_Gold, null, iCustomObj, iAgain, iCommand, iIsShowGacha, iGachaTip));
	}

	/// <summary>
	/// 以恭喜面板顯示一段文字，關閉後執行 iCallBack
	/// </summary>
	void CongratulationText(string iText, Action iCallBack)
	{
		OpenCongratulation(iView => iView.SetData(iText, null, iCallBack));
	}

	/// <summary>
	/// 角色升星
	/// </summary>
	public void RoleStarUp_Frame(RoleMain iRole, Action iCallBack)
	{
		// For example, a role named A at star level 4 shows "A  ★4".
		CongratulationText(iRole.Name + "  ★" + iRole.StarLv, iCallBack);
	}

	/// <summary>
	/// 角色轉職(品質提升)：iOldRole 為轉職前的角色
	/// </summary>
	public void RoleQualityUp_Frame(RoleMain iOldRole, Action iCallBack)
	{
		// The role is looked up again by serial ID to get its name after the change. If it is no
		// longer found, the old name shows on both sides.
		RoleMain _nowRole = Singleton<RoleMainModule>.Ins.GetRoleBySerialID(iOldRole.serialID);
		CongratulationText(iOldRole.Name_byQuality + "  →  " + (_nowRole != null ? _nowRole.Name_byQuality : iOldRole.Name_byQuality), iCallBack);
	}

	/// <summary>
	/// 訓練完成獲得經驗：等級由 iRole_Prior 變為 iRole_Later
	/// </summary>
	public void Congradulate_TrainingOver_GetExp_Frame(RoleMain iRole_Later, RoleMain iRole_Prior, Action iCallBack)
	{
		// The old level comes from iRole_Prior, and the name and new level from iRole_Later, for
		// example "Lv.10  →  Lv.12".
		CongratulationText(iRole_Later.Name + "  Lv." + iRole_Prior.Level + "  →  Lv." + iRole_Later.Level, iCallBack);
	}

	/// <summary>
	/// 訓練木樁升級
	/// </summary>
	public void Congradulate_123PuppetLevelUp_Frame(int iPuppetLv, Action iCallBack)
	{
		CongratulationText("Lv." + iPuppetLv, iCallBack);
	}

	/// <summary>
	/// 獲得角色：依序展示每一個新角色(重複角色升星或轉為碎片)，全部展示完後以道具醒目標示的清單呼叫 iCallBack
	/// </summary>
	public void Congradulate_GetNewRole(List<GetObjClass> iGetList, List<int> iLzt_RepeatRoleMainID, Action<List<bool>> iCallBack)
	{
		// All gains are merged into one GetObjClass, and the box is built from it and the repeat
		// IDs.
		UnknowBoxGetNewRole _box = new UnknowBoxGetNewRole(RPSUtility.Convert.GetObjClassMany_to_One(iGetList), iLzt_RepeatRoleMainID);
		// With no role to display, the callback runs at once with the highlight list and no view
		// is created.
		if (_box.IsExistDisplayRole() == false)
		{
			iCallBack(_box.ToItemHighLigthLzt());
			return;
		}

		Singleton<LoadingViewModule>.Ins.SystemGlobalDialogAlphaLoading(true);
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<RoleShow_UIView>(const_RoleShowAssetID, (RoleShow_UIView iView) =>
		{
			Singleton<LoadingViewModule>.Ins.SystemGlobalDialogAlphaLoading(false);
			// Declared as null first so the lambda can refer to itself.
			Action _showNext = null;
			_showNext = () =>
			{
				// Each call takes the next role. Null means all roles have been shown, so the view
				// is destroyed and the highlight list is handed back.
				RoleMain _role = _box.GetNewRole();
				if (_role == null)
				{
					iView.DestroyFromHierarchy();
					iCallBack(_box.ToItemHighLigthLzt());
					return;
				}
				iView.CreateRole_AndPlayVictory(_role);
			};
			// Each screen click shows the next role; the first one is shown right away.
			iView.SetScreenClickEvent(() => _showNext());
			_showNext();
		});
	}

	/// <summary>
	/// 新系統開放：列出開放的系統名稱
	/// </summary>
	public void NewSystemOpen_Dialog(List<int> iSystemIDList)
	{
		List<string> _names = new List<string>();
		foreach (int _systemID in iSystemIDList)
		{
			// Each ID is cast to eSystemIDData to look up its display name.
			_names.Add(Singleton<SystemOpenModule>.Ins.GetSystemIDName((eSystemIDData)_systemID));
		}

		// The names go one per line under the system title, and no command runs on OK.
		OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), string.Join("\n", _names.ToArray()));
	}

	/// <summary>
	/// 顯示新啟動的宿命；iLzt_Destiny 為 null 時取 Role_NewDestinyModule 掃描到的新宿命。沒有新宿命時直接執行 iCallBack。
	/// </summary>
	public void ShowNewDestiny(List<RoleDestiny> iLzt_Destiny = null, Action iCallBack = null, bool iIsShowRoleName = true)
	{
		if (iLzt_Destiny == null)
		{
			// SceanReturnNew is asked only when no list is given.
			iLzt_Destiny = Singleton<Role_NewDestinyModule>.Ins.SceanReturnNew();
		}

		if (iLzt_Destiny == null || iLzt_Destiny.Count == 0)
		{
			if (iCallBack != null)
			{
				iCallBack();
			}
			return;
		}

		List<string> _lines = new List<string>();
		foreach (RoleDestiny _destiny in iLzt_Destiny)
		{
			string _line = _destiny.Name + "：" + _destiny.GetTxt_DestinyContent();
			if (iIsShowRoleName)
			{
				// With iIsShowRoleName, the master role's name goes first, for example "Name
				// Destiny：text".
				_line = _destiny.GetRole_Master().Name + "  " + _line;
			}
			_lines.Add(_line);
		}

		// iCallBack runs when the dialog's button is pressed.
		OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), string.Join("\n", _lines.ToArray()), iCallBack);
	}
	#endregion
}
