/*
 * Lists the new-player daily rewards from LoginReWardNewPlayerData in dayID order, one copied row
 * per day, with its text, description and reward icon. Days up to the player's login count are
 * marked received, and the day equal to it is marked today. The icon is built by the ID kind:
 * item, equipment or role. Closing the page turns back on the home background, the home info and
 * the currency display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手7日簽到(CheckIn_7day_Main)：列出 LoginReWardNewPlayerData 每一天的獎勵，登入天數內的標示為已領取(獎勵由Server在登入時發放)
/// </summary>
public class LoginReWardNewPlayer_Main_UIview : ClosableMainUIBase
{
    void Awake()
    {
        GetGO("LeaveBlackBG").AddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
    }

    void Start()
    {
        SetDayList();
        this.UIInitEnd();
    }

    /// <summary>
    /// 開啟時關閉了首頁背景與玩家資訊，關閉時開回來
    /// </summary>
    protected override void OnCloseSetting()
    {
        // The home background scene may be absent, so it is switched on only when it exists.
        if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
        {
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
        }
        // Both the home page and the global UI are told to show the player and currency info
        // again.
        Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Home_UIView>(Home_UIView.eHomeUIMessage.OpenHomeInfo);
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.OpenCurrencyInfo);
    }

    private void SetDayList()
    {
        GameObject _listMain = GetGO("content");
        GameObject _listSample = GetGO("DayCopy");
        int _loginDays = Singleton<PlayerModule>.Ins.loginDays;

        List<LoginReWardNewPlayerData> _days = Singleton<SettingsModule>.Ins.GetSettingsData<LoginReWardNewPlayerData>();
        // The settings list is sorted in place, so position i stands for day i+1.
        _days.Sort((LoginReWardNewPlayerData x, LoginReWardNewPlayerData y) => { return x.dayID.CompareTo(y.dayID); });

        for (int i = 0; i < _days.Count; i++)
        {
            LoginReWardNewPlayerData _day = _days[i];
            GameObject _dayObj = GameObject.Instantiate<GameObject>(_listSample);
            Utility.AddChild(_dayObj, _listMain);
            _dayObj.SetActive(true);

            GetGO(_dayObj.transform, "Day_Text").SetText(_day.dayStr);
            GetGO(_dayObj.transform, "Info_Text").SetText(_day.description);
            // 登入天數內的已領取，當天的標示為今日
            GetGO(_dayObj.transform, "Recieved").SetActive(i + 1 <= _loginDays);
            // With 8 login days on a 7-day list, every row is received and none is marked today.
            GetGO(_dayObj.transform, "Today").SetActive(i + 1 == _loginDays);

            // A showItemID above zero replaces the reward only for the icon; the amount still
            // comes from the day.
            SetRewardIcon(_day.showItemID > 0 ? _day.showItemID : _day.reward, _day.amount, GetGO(_dayObj.transform, "IconRoot"));
        }
    }

    private void SetRewardIcon(int iObjID, int iAmount, GameObject iIconRoot)
    {
        // The ID kind chooses the icon. Only item icons show the amount, equipment is built with
        // amount 1, and other IDs log a warning and get no icon.
        if (iObjID.IsItem())
        {
            Singleton<GlobalIconModule>.Ins.GetItemIcon(new Item(iObjID, iAmount), (Item iItem, ItemIcon iItemIcon) =>
            {
                iItemIcon.SetNum(iAmount);
                // The icon arrives asynchronously and is attached to the row's root when it is
                // ready.
                Utility.AddChild(iItemIcon.gameObject, iIconRoot);
            });
        }
        else if (iObjID.IsEquip())
        {
            Singleton<GlobalIconModule>.Ins.GetEquipIcon(new Equip(iObjID, 1), (Equip iEquip, EquipIcon iEquipIcon) =>
            {
                Utility.AddChild(iEquipIcon.gameObject, iIconRoot);
            });
        }
        else if (iObjID.IsRoleMain())
        {
            Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(new RoleMain(iObjID), (RoleMain iRoleMain, RoleMainIcon iRoleMainIcon) =>
            {
                Utility.AddChild(iRoleMainIcon.gameObject, iIconRoot);
            });
        }
        else
        {
            Debug.LogWarning("It cant handle for setting id : " + iObjID);
        }
    }
}
