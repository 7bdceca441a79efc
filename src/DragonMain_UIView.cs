/*
 * Shows the dragon treasure screen. Awake caches the list container, the row template and the two
 * countdown labels. Start fills in both contribution figures and builds the normal exchange rows.
 * Update recomputes both countdowns from server time every frame. Clicking a row first checks that
 * the player holds enough of the cost item, then sends the exchange request. When the exchange
 * succeeds, the row is marked as exchanged and the contributions and list are rebuilt. OnUpdateUI
 * refreshes only the contribution figures.
 */
using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// 龍王寶藏(ActivityDragon)：活動剩餘時間、我的貢獻度與全服貢獻度、一般兌換清單(以龍幣兌換)與下次刷新時間；
/// 活動結束時提示並回到首頁
/// </summary>
public class DragonMain_UIView : ClosableMainUIBase
{
    private DragonModule m_dragonModule;
    private GameObject m_listMain;
    private GameObject m_listSample;
    private GameObject m_timeText;
    private GameObject m_refreshTimeText;

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        SetContribution();
    }

    void Awake()
    {
        m_dragonModule = Singleton<DragonModule>.Ins;
        // The container and the template both sit under Exchange_Mask, and each exchange row is a
        // clone of ListCopy.
        m_listMain = GetGO(GetGO("Exchange_Mask").transform, "content");
        m_listSample = GetGO(GetGO("Exchange_Mask").transform, "ListCopy");
        m_timeText = GetGO("Time_Text");
        m_refreshTimeText = GetGO("RefreshTime_Text");
        CreateReturnButton_AndAutoAddParent();
    }

    void Start()
    {
        SetContribution();
        UpdateExchangeContent();
        // UIInitEnd runs only after the first contribution and list fill.
        this.UIInitEnd();
    }

    void Update()
    {
        DateTime _now = Singleton<TimeModule>.Ins.ServerTime;
        string _format = GetGameText(eGameText.UIPhrase.Global.formt_countdown_time);

        // A span of zero or less shows the time-out text instead of a countdown.
        TimeSpan _activitySpan = Utility.ServerLongToDateTime(m_dragonModule.GetDragonActivityEndTime()) - _now;
        // Using total hours lets spans of a day or more show as one figure. For example, 1 day 2 h
        // 5 m 3 s is passed as 26, 5, 3.
        m_timeText.SetText(_activitySpan > TimeSpan.Zero
            ? string.Format(_format, (int)_activitySpan.TotalHours, _activitySpan.Minutes, _activitySpan.Seconds)
            : GetGameText(eGameText.UIPhrase.DragonTreasure.activity_time_out));

        TimeSpan _refreshSpan = m_dragonModule.GetRefreshTime() - _now;
        // Unlike the activity timer, the refresh countdown stops at zero instead of changing its
        // text.
        if (_refreshSpan < TimeSpan.Zero)
        {
            _refreshSpan = TimeSpan.Zero;
        }
        m_refreshTimeText.SetText(string.Format(_format, (int)_refreshSpan.TotalHours, _refreshSpan.Minutes, _refreshSpan.Seconds));
    }

    private void SetContribution()
    {
        GetGO("MyContribution_Text").SetText(Singleton<ItemModule>.Ins.GetItem(RPS_Const.DRAGON_NOW_CONTRIBUTEPOINT_ID).amount.ToString());
        GetGO("AllContribution_Text").SetText(m_dragonModule.WholeServerCP.ToString());
    }

    /// <summary>
    /// 依 DragonModule 目前的一般兌換清單重建兌換列
    /// </summary>
    public void UpdateExchangeContent()
    {
        // Unity's Destroy takes effect after the current update, so childCount stays the same
        // while this loop runs.
        for (int i = 0; i < m_listMain.transform.childCount; i++)
        {
            GameObject.Destroy(m_listMain.transform.GetChild(i).gameObject);
        }

        List<DragonExchangeClass> _list = m_dragonModule.GetExchangeItemList(eDragonExchangeType.normal);
        // _loadingIcon counts icon callbacks that have not finished yet. The module flag is set
        // only when there is at least one row to load.
        int _loadingIcon = 0;
        m_dragonModule.iconIsLoading = _list.Count > 0;
        foreach (DragonExchangeClass _exchange in _list)
        {
            GameObject _listObj = GameObject.Instantiate<GameObject>(m_listSample);
            Utility.AddChild(_listObj, m_listMain);
            _listObj.SetActive(true);

            Item _rewardItem = new Item(_exchange.itemID, _exchange.itemAmount);
            GameObject _iconRoot = GetGO(_listObj.transform, "IconRoot");
            _loadingIcon++;
            Singleton<GlobalIconModule>.Ins.GetItemIcon(_rewardItem, (Item iItem, ItemIcon iItemIcon) =>
            {
                iItemIcon.SetNum(_exchange.itemAmount);
                Utility.AddChild(iItemIcon.gameObject, _iconRoot);
                // The last icon callback to finish clears the module's loading flag.
                if (--_loadingIcon == 0)
                {
                    m_dragonModule.iconIsLoading = false;
                }
            });

            GetGO(_listObj.transform, "Name_Text").SetText(_rewardItem.Name);
            GetGO(_listObj.transform, "Cost_Text").SetText(_exchange.costAmount.ToString());

            // An exchanged row shows the Exchanged mark in place of its button.
            bool _isExchanged = _exchange.exchangeStatus == (int)eDragonExchangeStatus.haveExchange;
            GameObject _exchangeBtn = GetGO(_listObj.transform, "Exchange_Btn");
            GetGO(_listObj.transform, "Exchanged").SetActive(_isExchanged);
            _exchangeBtn.SetActive(!_isExchanged);
            GetGO(_exchangeBtn.transform, "Text").SetText(GetGameText(eGameText.UIPhrase.DragonTreasure.exchange));
            // Each row's click handler captures its own copy of its exchange entry.
            DragonExchangeClass _clickExchange = _exchange;
            _exchangeBtn.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => { OnExchangeClick(_clickExchange); };
        }
    }

    private void OnExchangeClick(DragonExchangeClass iExchange)
    {
        // If the player holds less of the cost item than costAmount, a fail sound and hint play
        // and no request is sent.
        if (Singleton<ItemModule>.Ins.GetItem(iExchange.costItemID).amount < iExchange.costAmount)
        {
            Singleton<SoundModule>.Ins.PlaySE("20_BuyingFail");
            HintViewMessge(GetGameText(eGameText.UIPhrase.HintTip.tip_sth_failure, Singleton<ItemModule>.Ins.GetItem(iExchange.costItemID).Name));
            return;
        }
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        // The success callback below hides the loading view, and so does DragonNetWorkModule's
        // error path.
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<DragonNetWorkModule>.Ins.RequestExchangeItem(iExchange.exchangeID, () =>
        {
            // The entry is marked exchanged locally before the rows are rebuilt, so its button is
            // hidden right away.
            m_dragonModule.SetExchangeStatus(eDragonExchangeType.normal, iExchange.exchangeID, eDragonExchangeStatus.haveExchange);
            SetContribution();
            UpdateExchangeContent();
            Singleton<LoadingViewModule>.Ins.Loading(false);
        });
    }

    /// <summary>
    /// 活動已結束：提示後回到首頁
    /// </summary>
    public void TimeUpDialog()
    {
        // Pressing OK calls OnDirectlyGoHome.
        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(GetGameText(eGameText.DialogSentence.title_system),
            GetGameText(eGameText.DialogSentence.message_activity_close_backhome), OnDirectlyGoHome);
    }
}
