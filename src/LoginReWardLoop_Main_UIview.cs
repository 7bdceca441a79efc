/*
 * Builds one row per LoginReWardLoopData day in dayID order, copying a hidden sample row. The
 * player's login count, mapped into the current loop, marks the days already received and today's
 * day. Each row's reward icon is loaded asynchronously into the row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 循環簽到(CheckIn_15day_Main)：列出 LoginReWardLoopData 一輪的獎勵，依登入天數標示本輪已領取的天數(獎勵由Server在登入時發放)
/// </summary>
public class LoginReWardLoop_Main_UIview : ClosableMainUIBase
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
    /// 本輪的第幾天(1 起算)，例：15天一輪，第16天登入為新一輪的第1天
    /// </summary>
    private static int GetLoopDay(int iLoginDays, int iLoopDayCount)
    {
        if (iLoginDays <= 0 || iLoopDayCount <= 0)
        {
            // Returning 0 marks no day as received or today.
            return 0;
        }
        // With 15 days per loop: login 15 gives 14%15+1 = 15, and login 16 gives 15%15+1 = 1.
        return (iLoginDays - 1) % iLoopDayCount + 1;
    }

    private void SetDayList()
    {
        GameObject _listMain = GetGO("content");
        GameObject _listSample = GetGO("DayCopy");

        List<LoginReWardLoopData> _days = Singleton<SettingsModule>.Ins.GetSettingsData<LoginReWardLoopData>();
        // After sorting by dayID, position i is shown as day i+1, whatever the dayID values are.
        // The list returned by the settings module is sorted in place.
        _days.Sort((LoginReWardLoopData x, LoginReWardLoopData y) => { return x.dayID.CompareTo(y.dayID); });
        int _loopDay = GetLoopDay(Singleton<PlayerModule>.Ins.loginDays, _days.Count);

        for (int i = 0; i < _days.Count; i++)
        {
            LoginReWardLoopData _day = _days[i];
            GameObject _dayObj = GameObject.Instantiate<GameObject>(_listSample);
            Utility.AddChild(_dayObj, _listMain);
            _dayObj.SetActive(true);

            GetGO(_dayObj.transform, "Day_Text").SetText((i + 1).ToString());
            // Every day up to the loop day is marked received, and the loop day itself is also
            // marked as today.
            GetGO(_dayObj.transform, "Recieved").SetActive(i + 1 <= _loopDay);
            GetGO(_dayObj.transform, "Today").SetActive(i + 1 == _loopDay);

            GameObject _iconRoot = GetGO(_dayObj.transform, "IconRoot");
            // The amount is copied into a local so the icon callback uses this row's value.
            int _amount = _day.amount;
            Singleton<GlobalIconModule>.Ins.GetItemIcon(new Item(_day.reward, _amount), (Item iItem, ItemIcon iItemIcon) =>
            {
                iItemIcon.SetNum(_amount);
                Utility.AddChild(iItemIcon.gameObject, _iconRoot);
            });
        }
    }
}
