/*
 * Extension helpers for UI code: finding a descendant by name, fetching or adding a component,
 * writing strings into a Text component, classifying integer IDs by their leading digits, and
 * filling a container with reward icons. The text overloads either pass a string directly or look
 * one up through SettingsModule game text, and all of them end in the string SetText, the only
 * place that touches the Text component. ShowItemOrRole reads reward rows from SettingsModule and
 * requests each icon from GlobalIconModule through a callback. It counts those callbacks so that a
 * completion action runs after the last icon is parented.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public static class ExtendFunction
{
	public static Transform Find_Enhance(this Transform iTransform, string iGameObjName)
	{
		// All descendants are gathered by Utility.DFS_DepthFirstSearchAllChildren and scanned in
		// that order; when several share the name, an error is logged and the last one in the list
		// is returned.
		List<Transform> _result = new List<Transform>();
		Utility.DFS_DepthFirstSearchAllChildren(iTransform, ref _result);
		Transform _targetGameObj = null;
		foreach (Transform element in _result)
		{
			if ( element.name == iGameObjName )
			{
				if ( _targetGameObj != null )
				{
					Debug.LogErrorFormat("Game object：{0}底下，Find到兩個以上，名為{1}的Game object", iTransform.name, iGameObjName);
				}
				_targetGameObj = element;
			}
		}

		if ( _targetGameObj == null )
		{
			// No match logs an error and returns null, so callers must handle a null result.
			Debug.LogErrorFormat("Game object：{0}底下，Find找不到，名為{1}的Game object", iTransform.name, iGameObjName);
		}

		return _targetGameObj;
	}


    /// <summary>先判斷T是否已經存在在gameObject之上，否的話Add，最後回傳T元件!</summary>
    public static T GetorAddComponent<T>(this GameObject iTargetGobj) where T : Component
    {
        // An existing component is returned as is, so calling this twice never adds a second copy.
        T _resutT = iTargetGobj.GetComponent<T>();

        if (_resutT == null)
        {
            _resutT = iTargetGobj.AddComponent<T>();
        }
        return _resutT;
    }

    //---------------TEXT
    /// <summary>
    /// 針對目標Text UI元件做字串上的修改，若沒法取得有Text元件，則印出錯誤!
    /// </summary>
    public static void SetText(this GameObject iTargetGObj, string iStr)
    {
        Text _text = iTargetGObj.GetComponent<Text>();
        // Unity's bool conversion treats a missing or destroyed Text as false, which routes to the
        // error log.
        if (_text)
        {
            _text.text = iStr;
        }
        else
        {
            Debug.LogError("It is not exist component of Text!");
        }
    }

    /// <summary>
    /// 以遊戲文字的列舉取得字串後設定到 Text
    /// </summary>
    /// <param name="ieGameEnum"></param>
    public static void SetText(this GameObject iTargetGObj, object ieGameEnum)
    {
        // The enum is passed as object and resolved by SettingsModule.GetGameText; the resulting
        // string goes through the plain string SetText.
        iTargetGObj.SetText(Singleton<SettingsModule>.Ins.GetGameText(ieGameEnum));
    }
    public static void SetText(this GameObject iTargetGObj, object ieGameEnum, object iParams)
    {
        // The looked-up text serves as a string.Format pattern with iParams as its single
        // argument, so a pattern containing {0} with iParams 5 shows 5 in place of {0}.
        iTargetGObj.SetText(string.Format(Singleton<SettingsModule>.Ins.GetGameText(ieGameEnum), iParams));
    }
    //----------------------------

    public static void SetText(this GameObject iTargetGObj, eGameText.GuideSentence ieGuieSentence)
    {
        iTargetGObj.SetText(Singleton<SettingsModule>.Ins.GetGameText(ieGuieSentence));
    }

    public static void SetText(this GameObject iTargetGObj, eGameText.DialogSentence ieDialogSentence)
    {
        iTargetGObj.SetText(Singleton<SettingsModule>.Ins.GetGameText(ieDialogSentence));
    }

    /// <summary>
    /// 目前的類型很多沒有統一 如遊戲使用的id 可能用到系統的id。
    /// </summary>
    public static bool IsItem(this int iTargetID) { return iTargetID.ToString().StartsWith("200"); }
    /// <summary>
    /// Like IsItem above, these checks compare the decimal text of the ID. For example, 2001500
    /// passes IsItem while 1200 does not, and any negative ID fails every check because its text
    /// starts with a minus sign.
    /// </summary>
    public static bool IsGem(this int iTargetID) { return iTargetID.ToString().StartsWith("400"); }
    public static bool IsEquip(this int iTargetID) { return iTargetID.ToString().StartsWith("300"); }
    public static bool IsRoleMain(this int iTargetID) { return iTargetID.ToString().StartsWith("130"); }
    public static bool IsRoleInfo(this int iTargetID) { return iTargetID.ToString().StartsWith("133"); }
    public static bool IsCostumes(this int iTargetID) { return iTargetID.ToString().StartsWith("189"); }
    public static bool isSkills(this int iTargetID) { return iTargetID.ToString().StartsWith("150"); }

    /// <summary>
    /// 在 iRoot 底下顯示獎勵表(OtherRewardData)中編號 iOtherRewardID 的每一項獎勵：角色顯示角色圖示，其他顯示道具圖示。
    /// 全部圖示建立完成後呼叫 iCreateOverAction。
    /// </summary>
    public static void ShowItemOrRole(int iOtherRewardID, GameObject iRoot, bool iIsClearRoot, bool iIsShowAmount, bool iIsLongPressTip, bool iIsRoleDetail, System.Action iCreateOverAction)
    {
        if (iIsClearRoot)
        {
            // Object.Destroy is deferred to the end of the frame, so the old children are still
            // under iRoot while the new icons are being requested.
            foreach (Transform _child in iRoot.transform)
            {
                Object.Destroy(_child.gameObject);
            }
        }

        List<OtherRewardData> _rewards = Singleton<SettingsModule>.Ins.GetSettingsData<OtherRewardData>().FindAll(x => x.otherRewardID == iOtherRewardID);
        // _remain counts outstanding icon callbacks; each callback decrements it, and the one that
        // reaches 0 runs iCreateOverAction. With two rewards, the first callback brings it to 1
        // and the second to 0. If no reward row matches, no callback ever runs, so
        // iCreateOverAction is not invoked.
        int _remain = _rewards.Count;
        System.Action _onCreated = () =>
        {
            if (--_remain == 0 && iCreateOverAction != null)
            {
                iCreateOverAction();
            }
        };

        foreach (OtherRewardData _reward in _rewards)
        {
            // IDs starting with 130 are shown as role icons; every other ID, including item, gem
            // and equipment prefixes, goes through the item icon path with maxAmount as the
            // quantity.
            if (_reward.chgToObjID.IsRoleMain())
            {
                Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(new RoleMain(_reward.chgToObjID), (RoleMain iRoleMain, RoleMainIcon iRoleMainIcon) =>
                {
                    iRoleMainIcon.SetIconType_Role(iIsRoleDetail);
                    if (iIsLongPressTip)
                    {
                        iRoleMainIcon.LongPressEnterLibary();
                    }
                    // Each icon is parented before it is counted, so by the time the completion
                    // action runs, every icon that reported back is already under iRoot.
                    iRoleMainIcon.gameObject.AddChild(iRoot, false);
                    _onCreated();
                });
            }
            else
            {
                Singleton<GlobalIconModule>.Ins.GetItemIcon(new Item(_reward.chgToObjID, _reward.maxAmount), (Item iItem, ItemIcon iItemIcon) =>
                {
                    if (iIsShowAmount)
                    {
                        iItemIcon.SetNum(iItem.amount);
                    }
                    iItemIcon.gameObject.AddChild(iRoot, false);
                    _onCreated();
                });
            }
        }
    }
}
