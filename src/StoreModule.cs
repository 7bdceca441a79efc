/*
 * Keeps the player's shop state in memory and derives shop UI data from settings tables. Product
 * entries for every store live in one list tagged by store ID, and per-store views are filtered
 * from it. Store settings are re-read from `SettingsModule` on each lookup, filtered to open
 * stores and sorted by page order, and most by-ID queries go through that list. Refresh pricing
 * has two phases. The first `dailySpeicialOfferTimes` refreshes cost base plus count times
 * increase, and later ones index rows of `StoreRefreshData`. Red-dot and ad-cooldown state is kept
 * in `PlayerPrefsModule` under string keys, which `Update` polls. Refresh counts must be set
 * before any refresh query, and `StoreTypeRedDotArray` must be allocated before the red-dot
 * methods run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class StoreModule : DataModuleBase
{
    public Action m_openUI_CallBack;
    /// <summary>
    /// 儲存目前所有StoreProductList資料(StoreID,StoreProductList(倉庫ID,商品ID,現在購買數量,最大可購買數量,貨幣類型,價格))
    /// </summary>
    private List<Store> m_stroeProduct = new List<Store>();
    //決定是否為打開Store的狀態，-1為NULL。
    public int IsStoreID { get; private set; }

    public void SetIsStoreID(int iStoreID)
    {
        IsStoreID = iStoreID;
    }

    /// <summary>
    /// 首页红点触发时间
    /// </summary>
    public long IsHomeRedDotTriggerTimes { get; set; }
    /// <summary>
    /// 首页红点消失时间
    /// </summary>
    public long IsHomeRedDotExpireTimes { get; set; }
    
    /// <summary>
    /// Each call runs the ad-cooldown check, so the home red dot can reappear on the first `Update`
    /// after the stored cooldown time passes.
    /// </summary>
    public void Update()
    {
        CheckAdCdRedDot();
    }


    /// <summary>
    /// 記錄所有StoreTypeID商品列表
    /// </summary>
    /// <param name="iStoreTypeID"></param>
    /// <param name="iProductSID"></param>
    /// <param name="iItemID"></param>
    /// <param name="iItemSet"></param>
    /// <param name="iNowBuyCount"></param>
    /// <param name="iMaxBuyCount"></param>
    /// <param name="iCurrencyType"></param>
    /// <param name="iPrice"></param>
    /// <param name="iCondition"></param>
    /// <param name="iShelfType"></param>
    /// <param name="iProductPromo"></param>
    public void AddStoreProduct(int iStoreTypeID, int iProductSID, int iItemID, int iItemSet, int iNowBuyCount, int iMaxBuyCount, int iCurrencyType, int iPrice, string iCondition, int iShelfType, string iProductPromo)
    {

        // Nothing checks for duplicates, so adding the same product SID twice keeps two entries,
        // and `GetItemInStoreCount` counts both.
        Store iStoreTemp = new Store(iStoreTypeID, iProductSID, iItemID, iItemSet, iNowBuyCount, iMaxBuyCount, iCurrencyType, iPrice, iCondition, iShelfType, iProductPromo);

        m_stroeProduct.Add(iStoreTemp);
    }
    /// <summary>
    /// 依據StoreID取得商品列表
    /// </summary>
    /// <param name="iStoreID"></param>
    /// <returns></returns>
    public List<Store> GetStoreTypeProductList(int iStoreID)
    {
        // `ToList` makes a new list, but its elements are the same `Store` objects held in
        // `m_stroeProduct`. Because `SetProductBuyCount` assigns a field on them, `Store` is a
        // reference type, so edits through this list change the module's data.
        var Data = m_stroeProduct.Where(_istroeProduct => _istroeProduct.storeID == iStoreID).ToList();
        return Data;
    }
    /// <summary>
    /// 依照StoreID，移除列表
    /// </summary>
    /// <param name="iStoreID"></param>
    public void RemoveProductList(int iStoreID)
    {
        // This matches what `ClearStoreList` does for any ID other than -1, and refresh counts are
        // kept.
        m_stroeProduct.RemoveAll(_istroeProduct => _istroeProduct.storeID == iStoreID);
    }
    /// <summary>
    /// 設定List內StoreProduct數量
    /// </summary>
    /// <param name="iStorelist"></param>
    /// <param name="iProductSID"></param>
    /// <param name="iNowBuyCount"></param>
    public void SetProductBuyCount(List<Store> iStorelist, int iProductSID, int iNowBuyCount)
    {
        // The first entry with this SID is updated. The SID must be in the list, because a miss
        // yields null and the assignment then throws.
        iStorelist.FirstOrDefault(_iStore => _iStore.productSID == iProductSID).nowBuyCount = iNowBuyCount;
    }



    //--------------------------------------------Store Refresh projectSettings 紀錄Store刷新 資料-----------------------------------------------------------


    /// <summary>
    /// 依據StoreID清空商城,-1為全部清空并清除刷新次數
    /// </summary>
    /// <param name="storeID"></param>
    public void ClearStoreList(int storeID = -1)
    {
        // Passing -1 wipes every store's products and all refresh counters. Any other ID removes
        // only that store's products, and counters stay.
        if (storeID == -1)
        {
            m_stroeProduct.Clear();
            // Until counts are set again, `GetStoreHaveResetCount` finds no key and throws.
            m_storeHaveResetCountList.Clear();
        }
        else
        {
            m_stroeProduct.RemoveAll(_iData => _iData.storeID == storeID);
        }
    }

    /// <summary>
    /// 設定該商城刷新次數
    /// </summary>
    /// <param name="iStoreID"></param>
    /// <param name="iHaveRestCount"></param>
    public void SetStoreHaveResetCount(int iStoreID, int iHaveRestCount)
    {
        // Counters are keyed by the store's `enumNum`, not its ID, so store IDs that share an
        // `enumNum` share one counter. The store must be open, or `GetStoreTypeData` returns null.
        var _storeType = GetStoreTypeData(iStoreID).enumNum;
        if (!m_storeHaveResetCountList.ContainsKey(_storeType))
        {
            m_storeHaveResetCountList.Add(_storeType, iHaveRestCount);
        }
        else
        {
            m_storeHaveResetCountList[_storeType] = iHaveRestCount;
        }
    }

    /// <summary>
    /// 取得該商城的刷新次數
    /// </summary>
    /// <returns></returns>
    public int GetStoreHaveResetCount(int iStoreID)
    {
        var _storeType = GetStoreTypeData(iStoreID).enumNum;

        // The dictionary indexer throws `KeyNotFoundException` when no count was set for this
        // store type.
        return m_storeHaveResetCountList[_storeType];
    }
    /// <summary>
    /// 儲存已刷新的商城種類紀錄
    /// </summary>
    private Dictionary<int, int> m_storeHaveResetCountList = new Dictionary<int, int>();

    //-------------------------------------StoreSettingsData-------------------------------------------

    /// <summary>
    /// 取得商城項目資料
    /// </summary>
    /// <returns></returns>
    public List<StoreSettingsData> GetStoreSettingsDataList()
    {
        // This runs on every call, so every lookup below re-reads, re-filters and re-sorts the
        // settings.
        var _storeSettingDataList = Singleton<SettingsModule>.Ins.GetSettingsData<StoreSettingsData>().ToList();
        // Stores with `storeOpenState` 0 are dropped, so ID lookups never find a closed store.
        var _storeSettingDataListOnPage = _storeSettingDataList.FindAll(x => x.storeOpenState != 0).ToList();
        // `List.Sort` is not stable, so stores with equal `storePageOrder` may come out in any
        // order. `SetStoreTypeRedDotStatus` relies on the positions in this order.
        _storeSettingDataListOnPage.Sort((x, y) => x.storePageOrder.CompareTo(y.storePageOrder));
        return _storeSettingDataListOnPage;
    }


    /// <summary>
    /// 取得商城種類，by 商城ID
    /// </summary>
    /// <returns></returns>
    public int GetStoreType(int iStoreID)
    {
        return GetStoreSettingsDataList().FirstOrDefault(_iStoreSetting => _iStoreSetting.storeID == iStoreID).enumNum;
    }

    /// <summary>
    /// 取得商城商店ID， by 商城ENUM
    /// </summary>
    /// <param name="iEnumNum"></param>
    /// <returns></returns>
    public int GetStoreID(int iEnumNum)
    {
        // This looks for the first open store whose `enumNum` matches.
        var _storeData = GetStoreSettingsDataList().FirstOrDefault(_iStoreSetting => _iStoreSetting.enumNum == iEnumNum);
        if (_storeData != null)
        {
            return _storeData.storeID;
        }
        // With no match, the first store in page order is the fallback. If no store is open,
        // indexing the empty list throws.
        return GetStoreSettingsDataList()[0].storeID;
    }

    /// <summary>
    /// 取得商城種類所使用的Data
    /// </summary>
    /// <param name="iStoreID"></param>
    /// <returns></returns>
    public StoreSettingsData GetStoreTypeData(int iStoreID)
    {
        // Returns null when the ID is unknown or the store is closed.
        return GetStoreSettingsDataList().FirstOrDefault(_iStoreSetting => _iStoreSetting.storeID == iStoreID);
    }
    /// <summary>
    /// 取得重置時間
    /// </summary>
    /// <param name="iStoreID"></param>
    /// <returns></returns>
    public string GetStoreResetTime(int iStoreID)
    {
        var _settingdata = GetStoreSettingsDataList();
        // `time` holds several reset-time entries separated by the characters of
        // `settingsSplitterOfArraySymbol`.
        var _time = _settingdata.FirstOrDefault(_iStoreSetting => _iStoreSetting.storeID == iStoreID).time;
        string _temp = string.Empty;
        var _DateFormat = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Store.rest_time);

        // `Split` returns at least one element, so `_temp` starts as the first entry, and that is
        // the value returned when no entry lies ahead.
        if (_time.Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray()).Length > 0)
        {
            _temp = _time.Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray())[0];
        }

        DateTime serverTime = Singleton<TimeModule>.Ins.ServerTime;

        // Entries are tried in order: each is formatted into the game-text date pattern, parsed,
        // and compared with server time. The first one not earlier than now wins. For example,
        // with entries A (already past) and B (still ahead) the result is B; if both are past, it
        // is A.
        foreach (var item in _time.Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray()))
        {
            var _datestring = string.Format(_DateFormat, item);
            if (DateTime.Compare(DateTime.Parse(_datestring), serverTime) >= 0)
            {
                _temp = item;
                break;
            }
        }
        return _temp;
    }


    /// <summary>
    /// 储存解锁联动
    /// </summary>
    public int[] StoreTypeRedDotArray;
    /// <summary>
    /// 设置商店类型上红点状态
    /// </summary>
    public void SetStoreTypeRedDotStatus()
    {
        List<string> _newtimelist=new List<string>();
        var _StoreSettingData = GetStoreSettingsDataList();
        // The loop bound comes from the array but indexes the settings list, so the array must not
        // be longer than the list of open stores.
        for (int i = 0; i < StoreTypeRedDotArray.Length; i++)
        {
            _newtimelist.Add(GetStoreResetTime(_StoreSettingData[i].storeID));
        }
        var _oldtime_array = Singleton<PlayerPrefsModule>.Ins.GetStringArray("isStoreReSetTime");
        // Saved flags replace the in-memory ones only when the lengths match; otherwise the
        // current values are kept.
        int[] _oldredstatus = Singleton<PlayerPrefsModule>.Ins.GetIntArray("isStoreTypeRedDot", 0, 0);
        if(_oldredstatus.Length== StoreTypeRedDotArray.Length)
        {
            for (int i = 0; i < _oldredstatus.Length; i++)
            {
                StoreTypeRedDotArray[i]=_oldredstatus[i];
            }
        }
        // Saved reset times are compared slot by slot with the current ones, but only when all
        // three lengths agree. A first run or a changed store count therefore flags nothing. For
        // example, saved ["A","B"] against new ["A","C"] sets slot 1 to 1, and slot 0 keeps its
        // value.
        if (_oldtime_array.Length == _newtimelist.Count&& _oldtime_array.Length == StoreTypeRedDotArray.Length)
        {
            for (int i = 0; i < _oldtime_array.Length; i++)
            {
                if(!_oldtime_array[i].Equals(_newtimelist[i]))
                {
                    // This method only sets flags to 1 and never clears them.
                    StoreTypeRedDotArray[i] = 1;
                }
            }
        }
        // The new times are saved so that the next call compares against them.
        Singleton<PlayerPrefsModule>.Ins.SetStringArray("isStoreReSetTime", _newtimelist.ToArray());
    }

    /// <summary>
    /// 设置商店首页上红点状态
    /// </summary>
    public void SetStoreHomeRedDotStatus()
    {
        //二级弹窗首页推送判断
        int _itemShelfTypeList_Count=m_stroeProduct.FindAll(x=>x.shelfType==1&&x.nowBuyCount<x.maxBuyCount).Count;

        // The count covers products with `shelfType` 1 that still have purchases left
        // (`nowBuyCount < maxBuyCount`). When none remain, the expire time resets to 0.
        if (_itemShelfTypeList_Count == 0)
        {
            IsHomeRedDotExpireTimes = 0;
        }
            
        //标记有系统显示红点，所以为首页另外再写红点判断
        int _redlistcount = StoreTypeRedDotArray.ToList().FindAll(s => s == 1).Count;
        // When no store type is flagged, the trigger time resets to 0.
        if (_redlistcount == 0)
        {
            IsHomeRedDotTriggerTimes = 0;
        }
        
        //因为是通过二级界面触发倒记时结束，所以去掉了红点改为使用数据来判断是否需要显示
        if ((_itemShelfTypeList_Count == 0 && _redlistcount == 0) || (_itemShelfTypeList_Count != 0 && Singleton<StoreModule>.Ins.IsAdCdTimeOn() && _redlistcount == 0))
        {
            // The dot is removed when nothing is pending, or when only shelf-type-1 products
            // remain and the ad cooldown is running. Any flagged store type keeps it. For example,
            // 3 products, cooldown on and no flags removes the dot, while 3 products with cooldown
            // off adds it.
            Singleton<RedDotModule>.Ins.RemoveHomePageRedDot(eSystemIDData.Store);
            Singleton<RedDotModule>.Ins.RemoveHomePageShowRefreshTip(eSystemIDData.Store);
        }
        else
        {
            // The dot is added with the current trigger and expire times, which `CheckAdCdRedDot`
            // later tests for the values 0 and 1.
            Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.Store, IsHomeRedDotTriggerTimes, IsHomeRedDotExpireTimes);
        }
    }

    /// <summary>
    /// 取得商城種類字串，by 商城ID
    /// </summary>
    /// <returns></returns>
    public string GetStoreTypeName(int iStoreID)
    {
        return GetStoreSettingsDataList().FirstOrDefault(_iStoreSetting => _iStoreSetting.storeID == iStoreID).storePageName;
    }

    /// <summary>
    /// 取得商城種類字串，by 商城ENUM
    /// </summary>
    /// <returns></returns>
    public string GetStoreTypeName(eStoreSettingsData iStoreType)
    {
        return GetStoreSettingsDataList().FirstOrDefault(_iStoreSetting => _iStoreSetting.enumNum == (int)iStoreType).storePageName;
    }

    /// <summary>
    /// 商店內Item數量，不分SID
    /// </summary>
    /// <param name="iStoreID"></param>
    /// <param name="iItemID"></param>
    /// <returns></returns>
    public int GetItemInStoreCount(int iStoreID, int iItemID)
    {
        // Each entry for the item counts, so the same item under two SIDs gives 2.
        var _temp = m_stroeProduct.Where(_istroeProduct => _istroeProduct.storeID == iStoreID && _istroeProduct.itemID == iItemID).ToList();
        return _temp.Count;
    }

    /// <summary>
    /// 取得商店npcmodel
    /// </summary>
    /// <param name="iStoreID"></param>
    /// <returns></returns>
    public string GetStoreNpc(int iStoreID)
    {
        var _storeData = GetStoreSettingsDataList();
        var _npcDialogid = _storeData.FirstOrDefault(_iStoreSetting => _iStoreSetting.storeID == iStoreID).systemNPCDialogId;

        var _npcList = Singleton<SettingsModule>.Ins.GetSettingsData<NPCDialogData>().ToList();
        // The model comes from the first `NPCDialogData` row whose dialog ID matches the store's.
        return _npcList.FirstOrDefault(_iData => _iData.systemNPCDialogId == _npcDialogid).systemNPCModel;
    }
    public int m_NPCStatesType = 1;
    /// <summary>
    /// This buffer is reused: the list returned by `GetStoreTypeNpcAnimatorList` is this same
    /// instance, so the next call clears and refills what the caller holds.
    /// </summary>
    private List<string> _npcAnimatorList = new List<string>();

    /// <summary>
    /// 取得商店npc动作列表
    /// </summary>
    /// <param name="iStoreID"></param>
    /// <returns></returns>
    public List<string> GetStoreTypeNpcAnimatorList(int iStoreID)
    {
        var _storeSettingData = GetStoreSettingsDataList().FirstOrDefault(_iStoreSetting => _iStoreSetting.storeID == iStoreID);
        var _npcDatalist = Singleton<SettingsModule>.Ins.GetSettingsData<NPCDialogData>().ToList().Where(_iData => _iData.systemNPCDialogId == _storeSettingData.systemNPCDialogId).ToList();
        _npcAnimatorList.Clear();
        for (int i = 0; i < _npcDatalist.Count; i++)
        {
            // Duplicate actions are skipped, and the first-seen order is kept.
            if (!_npcAnimatorList.Contains(_npcDatalist[i].npcAction))
            {
                _npcAnimatorList.Add(_npcDatalist[i].npcAction);
            }
        }
        return _npcAnimatorList;
    }
    /// <summary>
    /// 取得商店npc动作
    /// </summary>
    /// <param name="iStoreID"></param>
    /// <param name="useType"></param>
    /// <returns></returns>
    public string GetStoreTypeNpcAnimatorName(int iStoreID, int useType)
    {
        var _storeSettingData = GetStoreSettingsDataList().FirstOrDefault(_iStoreSetting => _iStoreSetting.storeID == iStoreID);
        var _npcDatalist = Singleton<SettingsModule>.Ins.GetSettingsData<NPCDialogData>().ToList().Where(_iData => _iData.systemNPCDialogId == _storeSettingData.systemNPCDialogId).ToList();
        var _npcList = _npcDatalist.Where(_iData => _iData.dialogType == useType).ToList();
        // The int overload of `Random.Range` excludes its maximum, so any matching row can be
        // picked. At least one row must have the given `dialogType`, or indexing the empty list
        // throws.
        return _npcList[UnityEngine.Random.Range(0, _npcList.Count)].npcAction;
    }
    /// <summary>
    /// 取得商店npc对话文本
    /// </summary>
    /// <param name="iStoreID"></param>
    /// <param name="useType"></param>
    /// <returns></returns>
    public string GetStoreTypeNpcAnimatorDialog(int iStoreID, int useType)
    {
        var _storeSettingData = GetStoreSettingsDataList().FirstOrDefault(_iStoreSetting => _iStoreSetting.storeID == iStoreID);
        var _npcDatalist = Singleton<SettingsModule>.Ins.GetSettingsData<NPCDialogData>().ToList().Where(_iData => _iData.systemNPCDialogId == _storeSettingData.systemNPCDialogId).ToList();
        var _npcList = _npcDatalist.Where(_iData => _iData.dialogType == useType).ToList();
        // The same uniform pick as above, returning the dialog text instead of the action.
        return _npcList[UnityEngine.Random.Range(0, _npcList.Count)].dialogText;
    }

    /// <summary>
    /// 取得是否允許刷新StoreRefresh
    /// </summary>
    /// <param name="iStoreID"></param>
    /// <returns></returns>
    public bool GetOpenResetCountOffStates(int iStoreID, string resetCountLimitStr = null, string moneyLimitStr = null)
    {
        // Returns true when the refresh must be blocked, by limit or by lack of funds, and false
        // when it may proceed. Passing null strings suppresses the hint text and the buy windows.
        var _storeData = GetStoreSettingsDataList().FirstOrDefault(_iStoreSetting => _iStoreSetting.storeID == iStoreID);


        // This is the paid-phase index: total refreshes minus the free quota, negative while still
        // in the free phase. For example, 5 refreshes with 2 free gives 3, which is then checked
        // against the VIP daily limit.
        int _nowhaveResetCount = GetStoreHaveResetCount(iStoreID) - _storeData.dailySpeicialOfferTimes;

        //vip单日打折刷新次数上限
        if (_nowhaveResetCount >= Singleton<VipModule>.Ins.GetVipLimitData(eVipLimitType.Store))
        {
            if (resetCountLimitStr != null)
                Singleton<HintViewModule>.Ins.ShowText(resetCountLimitStr);
            return true;
        }

        // These are this store's price rows in table order, and row n prices the n-th paid
        // refresh.
        var _storeRefreshData = Singleton<SettingsModule>.Ins.GetSettingsData<StoreRefreshData>().ToList().Where(_iStoreSetting => _iStoreSetting.storeID == iStoreID).ToList();

        //做零元购买
        if (GetStoreHaveResetCount(iStoreID) < _storeData.dailySpeicialOfferTimes)
        {
            //价钱计算
            int _zeroCost = _storeData.dailySpeicialOfferBase + GetStoreHaveResetCount(iStoreID) * _storeData.dailySpeicialOfferIncrease;

            // In the free phase the cost is base plus count times increase, paid in the
            // `speicialOfferRequire` item. For example, base 10, increase 5 and 2 refreshes done
            // gives 20, which is compared with the player's amount.
            int _itemCount = Singleton<ItemModule>.Ins.GetItem(_storeData.speicialOfferRequire.itemID).amount;


            if (_itemCount < _zeroCost)
            {
                // Only the two item IDs tested here open a currency purchase window; any other
                // item shows the money hint instead.
                if (moneyLimitStr != null)//确认不显示钱不足的文字提示
                {
                    if (_storeData.speicialOfferRequire.itemID == 200000001)
                        Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Diamond);
                    else if (_storeData.speicialOfferRequire.itemID == 200000050)
                        Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
                    else
                        Singleton<HintViewModule>.Ins.ShowText(moneyLimitStr);
                }
                return true;
            }
        }
        else//正常刷新逻辑
        {
            // The paid phase is capped by comparing the paid index (the count minus the free quota)
            // with the number of price rows for this store, so this check bounds that index.
            if (_nowhaveResetCount >= _storeRefreshData.Count)
            {
                if (resetCountLimitStr != null)
                    Singleton<HintViewModule>.Ins.ShowText(resetCountLimitStr);
                return true;
            }

            // The row at the paid index supplies both cost and currency item. For example, with 2
            // free and 3 refreshes done, row 1 is used.
            int _cost = _storeRefreshData[_nowhaveResetCount].itemCost;
            int _itemCount = Singleton<ItemModule>.Ins.GetItem(_storeRefreshData[_nowhaveResetCount].itemID.itemID).amount;

            if (_itemCount < _cost)
            {
                if (moneyLimitStr != null)
                {
                    if (_storeRefreshData[_nowhaveResetCount].itemID.itemID == 200000001)
                        Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Diamond);
                    else if (_storeRefreshData[_nowhaveResetCount].itemID.itemID == 200000050)
                        Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
                    else
                        Singleton<HintViewModule>.Ins.ShowText(moneyLimitStr);
                }
                return true;
            }
        }

        // Reaching here means the limits passed and the player can pay for the refresh.
        return false;
    }

    /// <summary>
    /// 取得刷新價錢
    /// </summary>
    /// <param name="iStoreID"></param>
    /// <returns></returns>
    public string GetResetCost(int iStoreID)
    {
        var _storeData = GetStoreSettingsDataList().FirstOrDefault(_iStoreSetting => _iStoreSetting.storeID == iStoreID);
        var _storeRefreshData = Singleton<SettingsModule>.Ins.GetSettingsData<StoreRefreshData>().ToList().Where(_iStoreSetting => _iStoreSetting.storeID == iStoreID).ToList();

        // This uses the same two-phase split as `GetOpenResetCountOffStates` but has no bounds
        // check. The paid index must be below the row count, which that method's false result
        // guarantees.
        if (GetStoreHaveResetCount(iStoreID) < _storeData.dailySpeicialOfferTimes)
        {
            //价钱计算
            int _zeroCost = _storeData.dailySpeicialOfferBase + GetStoreHaveResetCount(iStoreID) * _storeData.dailySpeicialOfferIncrease;
            return _zeroCost.ToString();
        }

        int _havecount = GetStoreHaveResetCount(iStoreID) - _storeData.dailySpeicialOfferTimes;
        var _cost = _storeRefreshData[_havecount].itemCost;
        return _cost.ToString();

    }

    /// <summary>
    /// 取得刷新資訊iconID
    /// </summary>
    /// <param name="iStoreID"></param>
    /// <returns></returns>
    public string GetResetIconID(int iStoreID)
    {
        var _storeData = GetStoreSettingsDataList().FirstOrDefault(_iStoreSetting => _iStoreSetting.storeID == iStoreID);
        var _storeRefreshData = Singleton<SettingsModule>.Ins.GetSettingsData<StoreRefreshData>().ToList().Where(_iStoreSetting => _iStoreSetting.storeID == iStoreID).ToList();

        // In the free phase the icon comes from the special-offer item; after that it comes from
        // the current price row's item.
        if (GetStoreHaveResetCount(iStoreID) < _storeData.dailySpeicialOfferTimes)
        {
            string _icon = _storeData.speicialOfferRequire.uiAssetID;
            return _icon;
        }
        int _havecount = GetStoreHaveResetCount(iStoreID) - _storeData.dailySpeicialOfferTimes;
        string _itemid = _storeRefreshData[_havecount].itemID.uiAssetID;

        return _itemid;
    }

    /// <summary>
    /// 取得刷新價錢道具
    /// </summary>
    /// <param name="iStoreID"></param>
    /// <returns></returns>
    public int GetResetItemID(int iStoreID)
    {
        var _storeData = GetStoreSettingsDataList().FirstOrDefault(_iStoreSetting => _iStoreSetting.storeID == iStoreID);
        var _storeRefreshData = Singleton<SettingsModule>.Ins.GetSettingsData<StoreRefreshData>().ToList().Where(_iStoreSetting => _iStoreSetting.storeID == iStoreID).ToList();
        // Same phase split, returning the item ID that pays for the next refresh.
        if (GetStoreHaveResetCount(iStoreID) < _storeData.dailySpeicialOfferTimes)
        {
            int _itemid = _storeData.speicialOfferRequire.itemID;
            return _itemid;
        }
        int _havecount = GetStoreHaveResetCount(iStoreID) - _storeData.dailySpeicialOfferTimes;
        int _icon = _storeRefreshData[_havecount].itemID.itemID;

        return _icon;
    }

    /// <summary>
    /// 记录是否是广告倒计时
    /// </summary>
    /// <returns></returns>
    public bool IsAdCdTimeOn()
    {
        bool _temp = false;
        // The cooldown counts as running while the stored string is neither empty nor "0".
        // Otherwise it holds a server timestamp, and `CheckAdCdRedDot` writes "0" when it expires.
        if (!Singleton<PlayerPrefsModule>.Ins.GetString("isAdCdTime").Equals(string.Empty)&& !Singleton<PlayerPrefsModule>.Ins.GetString("isAdCdTime").Equals("0"))
        {
            _temp = true;
        }

        return _temp;
    }

    /// <summary>
    /// 领取广告奖励参数
    /// </summary>
    public List<com.teldatia.game.protobuf.GetObjClass> m_TempAdReWardList = new List<com.teldatia.game.protobuf.GetObjClass>();

    void CheckAdCdRedDot()
    {
        // This only acts when a home red dot exists, the trigger time is 0, the expire time is
        // exactly 1, and no `Store_UIView` is in the scene.
        if (Singleton<RedDotModule>.Ins.homePageRedDotList.Count>0 && IsHomeRedDotTriggerTimes==0 && IsHomeRedDotExpireTimes==1 && UnityEngine.Object.FindObjectOfType<Store_UIView>() == null)
        {
            if (Singleton<StoreModule>.Ins.IsAdCdTimeOn())
            {
                // The stored string must be numeric for `Convert.ToInt64`, and
                // `Utility.ServerLongToDateTime` turns it into server time.
                var _filedtime = Utility.ServerLongToDateTime(Convert.ToInt64(Singleton<PlayerPrefsModule>.Ins.GetString("isAdCdTime")));
                var _costValue = _filedtime - Singleton<TimeModule>.Ins.ServerTime;
                // Once the deadline is reached or passed, the key is reset to "0" so
                // `IsAdCdTimeOn` returns false, and the dot is added again. For example, a
                // deadline 1 s before server time gives -1 s, so the cooldown is cleared.
                if(_costValue.TotalSeconds <= 0)
                {
                    Singleton<PlayerPrefsModule>.Ins.SetString("isAdCdTime", "0", true);
                    Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.Store, IsHomeRedDotTriggerTimes, IsHomeRedDotExpireTimes);
                }
            }
        }
    }
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }
}
