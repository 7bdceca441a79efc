/*
 * Stores the dragon treasure state that DragonNetWorkModule fills in: exchange lists by type,
 * whole-server contribution, and the normal list's next refresh time. It reads the activity end
 * time from ActivityModule and uses it to tell whether the activity is in its extended claim
 * state. A game restart clears the lists and the flags.
 */
using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;

/// <summary>
/// 龍王寶藏活動：各類兌換清單(DragonNetWorkModule 取回後交給這裡)、全服貢獻度、
/// 一般兌換清單的下次刷新時間，以及活動結束後的領獎期(延長狀態)
/// </summary>
public class DragonModule : DataModuleBase
{
    /// <summary>
    /// Each type maps to its own copy of the list it was last given.
    /// </summary>
    private Dictionary<eDragonExchangeType, List<DragonExchangeClass>> m_dic_ExchangeItem = new Dictionary<eDragonExchangeType, List<DragonExchangeClass>>();
    private DateTime m_refreshTime;

    /// <summary>
    /// 兌換清單的圖示建立中(此時不重新取得清單)
    /// </summary>
    public bool iconIsLoading { get; set; }

    /// <summary>
    /// 活動已結束、只能領獎的延長狀態
    /// </summary>
    public bool isExtendedState { get; private set; }

    /// <summary>
    /// 全服累積的貢獻度
    /// </summary>
    public long WholeServerCP { get; set; }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        m_dic_ExchangeItem.Clear();
        iconIsLoading = false;
        isExtendedState = false;
        WholeServerCP = 0;
    }

    #region 兌換清單

    public void SetExchangeItemList(eDragonExchangeType iType, List<DragonExchangeClass> iList)
    {
        // The list is copied, so later changes to the caller's list do not reach the stored list.
        m_dic_ExchangeItem[iType] = new List<DragonExchangeClass>(iList);
    }

    /// <summary>
    /// 沒有取得過時為空的清單
    /// </summary>
    public List<DragonExchangeClass> GetExchangeItemList(eDragonExchangeType iType)
    {
        List<DragonExchangeClass> _list;
        // For an unfetched type this returns a new empty list that is not stored.
        return m_dic_ExchangeItem.TryGetValue(iType, out _list) ? _list : new List<DragonExchangeClass>();
    }

    /// <summary>
    /// 清除一般兌換清單，下次開啟時重新取得
    /// </summary>
    public void RestNormalExchangeItemList()
    {
        // After this call, GetExchangeItemList(normal) returns an empty list until the list is set
        // again.
        m_dic_ExchangeItem.Remove(eDragonExchangeType.normal);
    }

    public void SetExchangeStatus(eDragonExchangeType iType, int iExchangeID, eDragonExchangeStatus iStatus)
    {
        // If the ID is not in the list, or the list was never set, nothing changes.
        DragonExchangeClass _item = GetExchangeItemList(iType).Find(_iItem => _iItem.exchangeID == iExchangeID);
        if (_item != null)
        {
            _item.exchangeStatus = (int)iStatus;
        }
    }

    #endregion

    #region 時間

    public void SetRefreshTime(DateTime iRefreshTime)
    {
        m_refreshTime = iRefreshTime;
    }

    /// <summary>
    /// 一般兌換清單的下次刷新時間
    /// </summary>
    public DateTime GetRefreshTime()
    {
        return m_refreshTime;
    }

    /// <summary>
    /// 龍王寶藏活動的結束時間(Server時間)，沒有活動時為 0
    /// </summary>
    public long GetDragonActivityEndTime()
    {
        SystemActivitiesClass _activity = Singleton<ActivityModule>.Ins.getSystemActivitiesTypeData((int)eActivityType.DragonTreasure);
        // Returns 0 when ActivityModule has no DragonTreasure activity.
        return _activity != null ? _activity.endDateTime : 0;
    }

    /// <summary>
    /// 活動時間已過(進入領獎期)
    /// </summary>
    public bool checkExtendedState()
    {
        long _endTime = GetDragonActivityEndTime();
        // An end time of 0 returns false without asking ActivityModule.
        return _endTime > 0 && Singleton<ActivityModule>.Ins.GetCeremonyExtendedState(_endTime);
    }

    public void SetExtendedState(bool iIsExtended)
    {
        isExtendedState = iIsExtended;
    }

    #endregion
}
