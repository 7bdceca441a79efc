/*
 * Caches the new-player deposit progress and mission list for each deposit type, and answers the
 * deposit page from those caches. GetNewIAPDepositDataList runs as a coroutine over the fixed tab
 * order. It requests only the types with no cached entry and waits for each reply, success or
 * failure, before asking for the next; then it runs the callback. Requests and checks are handed
 * to DepositModule together with this module's own list and dictionary. The countdown is derived
 * from the NewIAP activity's end time and server time. Clearing both caches makes the next open
 * fetch everything again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.teldatia.game.protobuf;

/// <summary>
/// 新玩家儲值活動(累積儲值、累積消費)：各類型的金額、已領取的目標與目標列表，以及活動的剩餘時間
/// </summary>
public class NewIAPModule : DataModuleBase
{
    /// <summary>
    /// 新玩家儲值活動的類型(頁籤順序)
    /// </summary>
    private static readonly eDepositType[] const_NewIAPDepositTypes = { eDepositType.NewIAPAccumulateDeposit, eDepositType.NewIAPAccumulateConsume };

    /// <summary>
    /// A type counts as loaded as soon as any entry with its depositType is here; lookups take the
    /// first match only.
    /// </summary>
    private List<NewIAPDepositData> m_newIAPDepositDataList = new List<NewIAPDepositData>();
    /// <summary>
    /// Mission lists keyed by deposit type; a type with no key reads as an empty list through
    /// GetNewIAPSettingsData.
    /// </summary>
    private Dictionary<eDepositType, List<DepositMissionClass>> m_dic_NewIAPMission = new Dictionary<eDepositType, List<DepositMissionClass>>();

    public List<NewIAPDepositData> NewIAPDepositDataList
    {
        // Hands out the live cached list, so changes made by callers change the cache itself.
        get { return m_newIAPDepositDataList; }
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        // Restart drops both caches so the new session fetches fresh data.
        SetNewIAPDepositDataListClear();
    }

    /// <summary>
    /// 清除資料，下次開啟時重新向Server取得
    /// </summary>
    public void SetNewIAPDepositDataListClear()
    {
        m_newIAPDepositDataList.Clear();
        m_dic_NewIAPMission.Clear();
    }

    /// <summary>
    /// 依序取得所有類型的資料(已有資料的類型不再要求；一次只等一個回覆)，全部回來後執行 iCallBack
    /// </summary>
    public IEnumerator GetNewIAPDepositDataList(Action iCallBack)
    {
        foreach (eDepositType _type in const_NewIAPDepositTypes)
        {
            // Already-cached types are skipped; if every type is cached, iCallBack runs on the
            // first step with no frame waited.
            if (GetNewIAPDepositDataByType(_type) != null)
            {
                continue;
            }
            // Both lambdas capture this flag, so either a success or a failure ends the wait; a
            // failed type stays uncached and is requested again on the next call.
            bool _isResponse = false;
            RequestNewIAPGetReceiveStatePacket(_type, () => { _isResponse = true; }, () => { _isResponse = true; });
            // Polls once per frame; if neither callback ever fires, the loop never ends and
            // iCallBack is never reached.
            while (!_isResponse)
            {
                yield return null;
            }
        }

        // Runs even after failed requests, so callers can still see a null entry for some type.
        iCallBack();
    }

    public void RequestNewIAPGetReceiveStatePacket(eDepositType iDepositType, Action iSuccessCallBack, Action iFailCallBack)
    {
        Singleton<DepositModule>.Ins.RequestDepositMission(iDepositType, m_newIAPDepositDataList, m_dic_NewIAPMission, iSuccessCallBack, iFailCallBack);
    }

    public void RequestNewIAPReceiveGiftPacket(eDepositType iDepositType, int iDcID, Action iSuccessCallBack, Action iFailCallBack)
    {
        Singleton<DepositModule>.Ins.RequestReceiveDepositReward(iDepositType, iDcID, m_newIAPDepositDataList, iSuccessCallBack, iFailCallBack);
    }

    public NewIAPDepositData GetNewIAPDepositDataByType(eDepositType iDepositType)
    {
        // Null when the type has not been loaded yet.
        return m_newIAPDepositDataList.FirstOrDefault(_iData => _iData.depositType == iDepositType);
    }

    /// <summary>
    /// 類型的目標列表(依目標金額排序)
    /// </summary>
    public List<DepositMissionClass> GetNewIAPSettingsData(eDepositType iDepositType)
    {
        List<DepositMissionClass> _missions;
        // A miss returns a fresh empty list that is not stored, so adding to it does not create
        // missions.
        return m_dic_NewIAPMission.TryGetValue(iDepositType, out _missions) ? _missions : new List<DepositMissionClass>();
    }

    public string GetNewIAPDepositName(eDepositType iDepositType)
    {
        return Singleton<DepositModule>.Ins.GetDepositName(iDepositType);
    }

    /// <summary>
    /// 目標是否已領取
    /// </summary>
    public bool GetNewIAPDepositBtnState(NewIAPDepositData iData, int iDcID)
    {
        return Singleton<DepositModule>.Ins.IsReceived(iData, iDcID);
    }

    public bool CheckNewIAPCanReceiveByType(eDepositType iDepositType)
    {
        // The data may be null and the mission list empty when the type was never loaded.
        return Singleton<DepositModule>.Ins.IsCanReceive(GetNewIAPDepositDataByType(iDepositType), GetNewIAPSettingsData(iDepositType));
    }

    public bool CheckNewIAPAllListCanReceive()
    {
        // True when any tab has a receivable target; checks follow tab order and stop at the first
        // true.
        return const_NewIAPDepositTypes.Any(CheckNewIAPCanReceiveByType);
    }

    public List<OtherRewardData> GetRewardIconData(DepositMissionClass iMission)
    {
        return Singleton<DepositModule>.Ins.GetRewardIconData(iMission);
    }

    #region 活動剩餘時間

    /// <summary>
    /// 新玩家儲值活動的剩餘時間，沒有活動或已結束時為 0
    /// </summary>
    public TimeSpan GetTime_NewIAPOver()
    {
        SystemActivitiesClass _activity = Singleton<ActivityModule>.Ins.getSystemActivitiesTypeData((int)eActivityType.NewIAP);
        if (_activity == null)
        {
            return TimeSpan.Zero;
        }
        // Example: an end time of 10:00 with server time 08:30 gives 1h30m.
        TimeSpan _span = Utility.ServerLongToDateTime(_activity.endDateTime) - Singleton<TimeModule>.Ins.ServerTime;
        // A past end time clamps to zero, so the countdown never turns negative.
        return _span > TimeSpan.Zero ? _span : TimeSpan.Zero;
    }

    /// <summary>
    /// 倒數文字(時:分:秒，超過一天時小時累計)
    /// </summary>
    public string GetStr_CountdownTime_Home(TimeSpan iSpan)
    {
        // TotalHours cast to int keeps the days in the hour field: 1 day 2h 5m 3s shows as 26, 5,
        // 3.
        return string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.formt_countdown_time), (int)iSpan.TotalHours, iSpan.Minutes, iSpan.Seconds);
    }

    public void OnUpdate_CountdownTxt(GameObject iTimeText)
    {
        // Recomputes the time left on each call, so calling it every tick keeps the text current.
        ExtendFunction.SetText(iTimeText, GetStr_CountdownTime_Home(GetTime_NewIAPOver()));
    }

    #endregion
}
