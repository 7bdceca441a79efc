/*
 * Holds the VIP level list built from the VipData settings and tracks each level's gift buy state.
 * It also derives per-level purchase limits and drives the home-page VIP red dot. For coin and
 * energy purchases, OpenBuyCurrencyWindow first makes sure BuyPointGoldDataList holds server
 * counts, requesting them when it is empty. It then calls SetCoinContent or SetEnergyContent,
 * which price the next purchase from step-price tables and show a dialog. The dialog buttons lead
 * to OnBuyCoinAction or OnBuyEnergyAction, which either refuse, redirect to the diamond prompt, or
 * send the purchase request. Level-up popups are queued by CheckVipLevelUpView and shown later by
 * ShowVipLevelUp. Each network request is wrapped in a LoadingCount_Add/LoadingCount_Sub pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VipModule : DataModuleBase
{
    public static VipModule Ins { get { return Singleton<VipModule>.Ins; } }
    /// <summary>
    /// One entry per VIP level, in settings order. Entries are only appended, so calling
    /// SetSettingsVipList twice duplicates them.
    /// </summary>
    private List<Vip> m_vipList = new List<Vip>();
    /// <summary>
    /// Remaining purchase counts from the server. Only element 0 is read, and an empty list means
    /// "fetch before showing a buy dialog".
    /// </summary>
    public List<BuyPointGoldData> BuyPointGoldDataList = new List<BuyPointGoldData>();
	/// <summary>
	/// Deferred UI actions run and emptied by ShowVipLevelUp.
	/// </summary>
	List<Action> ActionList = new List<Action>();

    public void AddVipList(int iVipLV, string iVipName, string iDepiction, OtherRewardData iVipGiftReward, int iPrice, int iSellPrice, int iVipExp, int iBuyState)
    {
        Vip _vip = new Vip(iVipLV, iVipName, iDepiction, iVipGiftReward, iPrice, iSellPrice, iVipExp, iBuyState);

        m_vipList.Add(_vip);
    }

    public void SetSettingsVipList()
    {
        List<VipData> _settings = Singleton<SettingsModule>.Ins.GetSettingsData<VipData>();

        for (int i = 0; i < _settings.Count; i++)
        {
            // Every level starts with buyState 0; SetVipGiftStatus updates individual levels
            // later.
            AddVipList(_settings[i].vipLV, _settings[i].vipName, _settings[i].depiction, _settings[i].vipGiftReward, _settings[i].price, _settings[i].sellPrice, _settings[i].vipExp, 0);
        }
    }

    public List<Vip> GetVipList()
    {
        return m_vipList;
    }

    public void SetVipGiftStatus(int iVipGiftID, int eStatus)
    {
        // The gift ID is matched against vipLV, so gift IDs and VIP levels share one numbering.
        Vip _vip = m_vipList.FirstOrDefault(_iItem => _iItem.vipLV == iVipGiftID);
        _vip.buyState = eStatus;
    }

    public int mLoadTotal { set; get; }
    /// <summary>
    /// Counts finished picture sets. A set counts as done when the zero-based index reaches total -
    /// 1. The counter stops at the VIP list size; for example, with 5 levels it rises only while it
    /// is at most 4, so it tops out at 5.
    /// </summary>
    public void SetLoadFinishCount(int iLoadPicNum, int iLoadPicTotal)
    {
        if (iLoadPicNum == iLoadPicTotal - 1)
        {
            if (mLoadTotal <= GetVipList().Count - 1)
            {
                mLoadTotal += 1;
            }
        }
    }

    public int GetVipLimitData(eVipLimitType iType)
    {
        int _playerNowVip = Singleton<PlayerModule>.Ins.vip;
        List<VipData> _vipSourceList = Singleton<SettingsModule>.Ins.GetSettingsData<VipData>().ToList();
        // Looks up the settings row for the player's current VIP level; the switch then picks one
        // limit column from it.
        VipData _vipData = _vipSourceList.FirstOrDefault(_iList => _iList.vipLV == _playerNowVip);

        // Any type not handled in the switch returns 0.
        int _vipLimit = 0;

        switch (iType)
        {
            case eVipLimitType.PvP:
                _vipLimit = _vipData.pvpChallengeTimes;
                break;

            case eVipLimitType.Store:
                _vipLimit = _vipData.storeRefreshLimit;
                break;

            case eVipLimitType.Energy:
                _vipLimit = _vipData.staminaBuyTimes;
                break;

            case eVipLimitType.Money:
                _vipLimit = _vipData.coinBuyTimes;
                break;

            case eVipLimitType.Stage:
                _vipLimit = _vipData.limitsItemResetTimes;
                break;

            case eVipLimitType.Training:
                _vipLimit = _vipData.trainingSpeedUpTimes;
                break;

	        case eVipLimitType.Skill:
				_vipLimit = _vipData.skillPointBuyTimes;
                break;
				
            case eVipLimitType.WuDou:
                _vipLimit = _vipData.wuDouBuyTimes;
                break;

        }

        return _vipLimit;
    }

    public void SetHomeBtnRedDot()
    {
        int _count = 0;

        for (int i = 0; i < m_vipList.Count; i++)
        {
            // A level counts when its gift is unbought (state 0), the player's VIP level has
            // reached it, and the diamond amount covers its sellPrice.
            if (m_vipList[i].buyState == 0 &&
                    Singleton<PlayerModule>.Ins.vip >= m_vipList[i].vipLV &&
                    Singleton<PlayerModule>.Ins.diamond.amount >= m_vipList[i].sellPrice)
            {
                _count += 1;
            }
        }

        // One matching level is enough to show the dot; none removes it.
        if (_count == 0)
        {
            Singleton<RedDotModule>.Ins.RemoveHomePageRedDot(eSystemIDData.Vip);
        }
        else
        {
            Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.Vip);
        }
    }

    public void CheckVipLevelUpView(int iOldVipLv, int iNewVipLv)
    {
        // Nothing happens while VIP is switched off in project settings, or while the login
        // server-list view exists.
        if (!RPS_ProjectSettings.Get_VipState)
        {
            return;
        }

        var _loginView = GameObject.FindObjectOfType<Login_Main_serverlist_UIView>();
        if (_loginView != null)
        {
            return;
        }

        if (iNewVipLv > iOldVipLv)
        {
            // Clearing the counts forces the next coin or energy dialog to re-fetch them, since
            // the new level can change the limits.
            BuyPointGoldDataList.Clear();
            Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.Vip);
            // The popup is only queued here and appears when ShowVipLevelUp runs. The alpha
            // loading overlay stays on until the view-created callback turns it off.
            AddAction(delegate { Singleton<LoadingViewModule>.Ins.SystemGlobalDialogAlphaLoading(true); Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_VIPLevelUp_UIView>("Global_VipUP_Frame", delegate (Global_VIPLevelUp_UIView iVIPlevelUpView) { Singleton<LoadingViewModule>.Ins.SystemGlobalDialogAlphaLoading(false); }); });
        }
    }

	public void AddAction(Action iAction)
    {
        ActionList.Add(iAction);
    }

    public void ShowVipLevelUp()
    {
        foreach (var function in ActionList)
        {
            function();
        }

        // Actions run in the order they were added, and the list is then emptied, so each queued
        // popup shows once.
        ActionList.Clear();
    }

    public void OpenBuyCurrencyWindow(eCurrencyType iCurrencyType)
    {
        var _SettingModule = Singleton<SettingsModule>.Ins;
        switch (iCurrencyType)
        {
            case eCurrencyType.Coin:
                if (RPS_ProjectSettings.Get_BuyCoinState)
                {
                    // The coin dialog needs BuyPointGoldDataList[0]. When the list is empty, the
                    // VIP details are requested first and the dialog opens in the response
                    // callback, which also releases the loading count.
                    if (BuyPointGoldDataList.Count <= 0)
                    {
                        Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
                        Singleton<VipNetWorkModule>.Ins.RequestVIPDetailPacket(delegate () { SetCoinContent(); Singleton<LoadingViewModule>.Ins.LoadingCount_Sub(); });
                    }
                    else
                    {
                        SetCoinContent();
                    }
                }
                else
                {
                    Singleton<SoundModule>.Ins.PlaySE("20_BuyingFail");
                    Singleton<HintViewModule>.Ins.ShowText(_SettingModule.GetGameText(eGameText.UIPhrase.HintTip.tip_coin_failure));
                }
                break;

            case eCurrencyType.Energy:
                // Energy passes through the cap check first. The fetch-or-show step runs only if
                // that check calls back, either at once or after the player confirms.
                CheckAndSetEnergyOverMessage(RPS_Const.EACHBUYENERGY, eEnergyMessageType.Buy, delegate
                {
                    if (BuyPointGoldDataList.Count <= 0)
                    {
                        Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
                        Singleton<VipNetWorkModule>.Ins.RequestVIPDetailPacket(delegate () { SetEnergyContent(); Singleton<LoadingViewModule>.Ins.LoadingCount_Sub(); });
                    }
                    else
                    {
                        SetEnergyContent();
                    }
                });
                break;

            case eCurrencyType.Diamond:
                if (RPS_ProjectSettings.Get_BuyDiamondState)
                {
                    // The confirm action opens the IAP store view "Gift_Main" under a loading
                    // overlay that is removed once the view is created; cancel does nothing.
                    Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog_full(false, _SettingModule.GetGameText(eGameText.DialogSentence.title_system), _SettingModule.GetGameText(eGameText.UIPhrase.HintTip.tip_diamond_failure),
                            _SettingModule.GetGameText(eGameText.UIPhrase.Global.Cancel_text), _SettingModule.GetGameText(eGameText.UIPhrase.SpecialWord.value),
                            () => { Singleton<SoundModule>.Ins.PlaySE("02_ClickBack"); Singleton<LoadingViewModule>.Ins.Loading(true, true); Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<IAPStore_UIView>("Gift_Main", (iap) => { Singleton<LoadingViewModule>.Ins.Loading(false, false); }); },
                            () => { });
                }
                else
                {
                    Singleton<SoundModule>.Ins.PlaySE("20_BuyingFail");
                    // The hint names item 200000001, using its Name from ItemModule.
                    var _tip = string.Format(_SettingModule.GetGameText(eGameText.UIPhrase.HintTip.tip_sth_failure), Singleton<ItemModule>.Ins.GetItem(200000001).Name);
                    Singleton<HintViewModule>.Ins.ShowText(_tip);
                }
                break;
        }
    }

    /// <summary>
    /// Builds the coin purchase dialog from the cached server counts, the player-level row's
    /// coinBuyAmount and two step-price tables. One table prices a single purchase and the other
    /// prices a ten-purchase.
    /// </summary>
    private void SetCoinContent()
    {
        var _settingModule = Singleton<SettingsModule>.Ins;
        int _coinBuyAmount = _settingModule.GetSettingsObj_ByPrimaryKey<PlayerLevelData>(ExcelEnum.PlayerLevelData.playerLV, Singleton<PlayerModule>.Ins.lv).coinBuyAmount;
        int _canBuyTimes = BuyPointGoldDataList[0].pointGoldCount;
        int _vipTimes = GetVipLimitData(eVipLimitType.Money);
        // The index into the price tables is the number of purchases already used, the VIP limit
        // minus what remains. For example, a limit of 10 with 7 remaining gives index 3.
        int _buyCoinStep = _vipTimes - BuyPointGoldDataList[0].pointGoldCount;

        string _message = string.Empty;
        if (RPS_ProjectSettings.Get_VipState)
        {
            _message = string.Format(_settingModule.GetGameText(eGameText.DialogSentence.message_content_buy_coin), _canBuyTimes,
                    GetVipLimitData(eVipLimitType.Money), _coinBuyAmount);
        }
        else
        {
            _message = string.Format(_settingModule.GetGameText(eGameText.DialogSentence.message_content_buy_coin_novip), _canBuyTimes,
                    GetVipLimitData(eVipLimitType.Money), _coinBuyAmount);
        }

        // Settings row 10 gives the store ID of the single-purchase price rows, and row 161 below
        // gives the store ID of the ten-purchase price rows.
        int _step = _settingModule.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 10).value;
        List<StepTollSystemData> _priceList = _settingModule.GetSettingsList_ByKey<List<StepTollSystemData>>(ExcelEnum.StepTollSystemData.storeID, _step, true);

        int _buyTenStep = _settingModule.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 161).value;
        List<StepTollSystemData> _priceListTenStep = _settingModule.GetSettingsList_ByKey<List<StepTollSystemData>>(ExcelEnum.StepTollSystemData.storeID, _buyTenStep, true);

        int _newbuyCoinStep = _vipTimes - _canBuyTimes;
        // The same used-count index is clamped to each table's last row, so purchases beyond the
        // table keep the final price. For example, index 12 into an 8-row table uses row 7.
        if (_newbuyCoinStep >= _priceListTenStep.Count)
        {
            _newbuyCoinStep = _priceListTenStep.Count - 1;
        }

        if (_buyCoinStep >= _priceList.Count)
        {
            _buyCoinStep = _priceList.Count - 1;
        }

        int _costTen = _priceListTenStep[_newbuyCoinStep].itemCost;
        int _costOne = _priceList[_buyCoinStep].itemCost;

        var _ok1Text = string.Format(_settingModule.GetGameText(eGameText.UIPhrase.Global.buyTimes), 10);
        var _ok2Text = string.Format(_settingModule.GetGameText(eGameText.UIPhrase.Global.buyTimes), 1);
        // Both button actions capture the remaining count and cost as they were when the dialog
        // was built.
        Singleton<GlobalUIModule>.Ins.OneOrTwoBtn_MessageWithDiamond_TextDialog(true, true, _settingModule.GetGameText(eGameText.DialogSentence.message_title_buy_coin),
                _message, _ok1Text, _ok2Text, _costTen.ToString(), _costOne.ToString(),
                () => { OnBuyCoinAction(10, _canBuyTimes, _costTen); }, () => { OnBuyCoinAction(1, _canBuyTimes, _costOne); }, _canBuyTimes, _vipTimes);
    }

    /// <summary>
    /// Validates a coin purchase of iBuyTimes (1 or 10). The checks run in order: no purchases
    /// left, then a cost greater than the amount of item 200000001 held, then the request is sent.
    /// </summary>
    private void OnBuyCoinAction(int iBuyTimes, int iCanBuyTimes, int iCost)
    {
        var _settingModule = Singleton<SettingsModule>.Ins;
        var showMessage = _settingModule.GetGameText(eGameText.DialogSentence.message_buy_time_max);

        // A ten-purchase uses the "not enough" text instead of the "max reached" text when no
        // purchases remain.
        if (iBuyTimes == 10)
        {
            showMessage = _settingModule.GetGameText(eGameText.DialogSentence.message_buy_time_not_enough);
        }

        if (iCanBuyTimes <= 0)
        {
            Singleton<SoundModule>.Ins.PlaySE("20_BuyingFail");
            Singleton<HintViewModule>.Ins.ShowText(showMessage);
        }
        else if (iCost > Singleton<ItemModule>.Ins.GetItem(200000001).amount)
        {
            // When the cost cannot be covered, the diamond purchase prompt opens instead.
            OpenBuyCurrencyWindow(eCurrencyType.Diamond);
        }
        else
        {
            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
            // The success sound plays and the loading count is released only when the server
            // responds.
            Singleton<VipNetWorkModule>.Ins.RequestPointGoldPacket(iBuyTimes, delegate { Singleton<SoundModule>.Ins.PlaySE("19_BuyingSuccess"); Singleton<LoadingViewModule>.Ins.LoadingCount_Sub(); });
        }
    }

    /// <summary>
    /// Builds the energy purchase dialog. It offers a single "buy" button priced from the step
    /// table whose store ID is settings row 11, indexed by purchases used and clamped to the
    /// table's last row.
    /// </summary>
    private void SetEnergyContent()
    {
        var _settingModule = Singleton<SettingsModule>.Ins;
        int _canBuyTimes = BuyPointGoldDataList[0].buyEnergyCount;
        int _vipBuyTimes = GetVipLimitData(eVipLimitType.Energy);
        var _message = string.Empty;
        if (RPS_ProjectSettings.Get_VipState)
        {
            _message = string.Format(_settingModule.GetGameText(eGameText.DialogSentence.message_content_buy_energy), RPS_Const.EACHBUYENERGY, _canBuyTimes, _vipBuyTimes);
        }
        else
        {
            _message = string.Format(_settingModule.GetGameText(eGameText.DialogSentence.message_content_buy_energy_novip), RPS_Const.EACHBUYENERGY, _canBuyTimes, _vipBuyTimes);
        }

        int _step = _vipBuyTimes - BuyPointGoldDataList[0].buyEnergyCount;
        int _buyEnergyPrice = _settingModule.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 11).value;
        List<StepTollSystemData> _priceList = _settingModule.GetSettingsList_ByKey<List<StepTollSystemData>>(ExcelEnum.StepTollSystemData.storeID, _buyEnergyPrice, true);

        if (_step >= _priceList.Count)
        {
            _step = _priceList.Count - 1;
        }

        int _costOne = _priceList[_step].itemCost;
        // The first button has empty text and an empty action; only the second button buys.
        Singleton<GlobalUIModule>.Ins.OneOrTwoBtn_MessageWithDiamond_TextDialog(true, false, _settingModule.GetGameText(eGameText.DialogSentence.message_title_buy_energy),
                    _message, string.Empty, Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.buy), string.Empty, _costOne.ToString(),
                        delegate { }, delegate { OnBuyEnergyAction(_canBuyTimes, _costOne); }, _canBuyTimes, _vipBuyTimes);
    }

    /// <summary>
    /// Uses the same check order as the coin purchase, always with the "max reached" text and no
    /// quantity argument.
    /// </summary>
    private void OnBuyEnergyAction(int iCanBuyTimes, int iCost)
    {
        var _settingModule = Singleton<SettingsModule>.Ins;
        if (iCanBuyTimes <= 0)
        {
            Singleton<SoundModule>.Ins.PlaySE("20_BuyingFail");
            Singleton<HintViewModule>.Ins.ShowText(_settingModule.GetGameText(eGameText.DialogSentence.message_buy_time_max));
        }
        else if (iCost > Singleton<ItemModule>.Ins.GetItem(200000001).amount)
        {
            OpenBuyCurrencyWindow(eCurrencyType.Diamond);
        }
        else
        {
            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
            Singleton<VipNetWorkModule>.Ins.RequestBuyEnergyPacket(delegate { Singleton<SoundModule>.Ins.PlaySE("19_BuyingSuccess"); Singleton<LoadingViewModule>.Ins.LoadingCount_Sub(); });
        }
    }

    /// <summary>
    /// Guards anything that adds iAddEnergy energy. iCallBack runs immediately when the result
    /// stays under the cap, runs only through the confirm dialog when the addition reaches or
    /// passes the cap, and never runs when energy is already at or above the cap.
    /// </summary>
    public void CheckAndSetEnergyOverMessage(int iAddEnergy, eEnergyMessageType iType, Action iCallBack)
    {
        var _playerModule = Singleton<PlayerModule>.Ins;
        var _settingModule = Singleton<SettingsModule>.Ins;
        var _message = string.Empty;

        // With energy already at the cap, only a one-button notice appears; the text differs for
        // using an item versus buying.
        if (_playerModule.energy.amount >= RPS_Const.ENERGYMAXVALUE)
        {
            if (iType == eEnergyMessageType.Use)
            {
                _message = string.Format(_settingModule.GetGameText(eGameText.DialogSentence.message_item_energy_over), RPS_Const.ENERGYMAXVALUE);
            }
            else
            {
                _message = string.Format(_settingModule.GetGameText(eGameText.DialogSentence.message_buy_energy_over), RPS_Const.ENERGYMAXVALUE);
            }
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(_settingModule.GetGameText(eGameText.DialogSentence.title_energy_full), _message, null);
        }
        else
        {
            var _energyCount = _playerModule.energy.amount + iAddEnergy;
            // For example, with a cap of 100 and 90 energy, adding 20 gives 110, so the player
            // must confirm before iCallBack runs.
            if (_energyCount >= RPS_Const.ENERGYMAXVALUE)
            {
                if (iType == eEnergyMessageType.Use)
                {
                    _message = string.Format(_settingModule.GetGameText(eGameText.DialogSentence.message_item_energy_limit), RPS_Const.ENERGYMAXVALUE);
                }
                else
                {
                    _message = string.Format(_settingModule.GetGameText(eGameText.DialogSentence.message_buy_energy_limit), RPS_Const.ENERGYMAXVALUE);
                }
                Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog(_settingModule.GetGameText(eGameText.DialogSentence.title_energy_full), _message, iCallBack, null);
            }
            else
            {
                iCallBack();
            }
        }
    }
}


/// <summary>
/// Server counts that SetCoinContent and SetEnergyContent read as the remaining coin and energy
/// purchases; buySkillCount is stored alongside them.
/// </summary>
public class BuyPointGoldData
{
    public BuyPointGoldData(int iBuyEnergyCount, int iPointGoldCount, int iBuySkillCount)
    {
        buyEnergyCount = iBuyEnergyCount;
        pointGoldCount = iPointGoldCount;
        buySkillCount = iBuySkillCount;
    }

    public int buyEnergyCount { get; set; }
    public int pointGoldCount { get; set; }
    public int buySkillCount { get; set; }
}
