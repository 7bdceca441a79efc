/*
 * Drives one store popup that fills a shared list and buy button in one of three ways, chosen by
 * the SetUIContent overload the caller uses: a month card bought with in-game currency, a gift
 * package bought through IAP, or a selectable reward box where the player picks one reward. Awake
 * caches the child objects under Store_check and wires the close button, so SetUIContent must be
 * called after Awake. The month-card path records its rank requirement in m_monthCardLimitType and
 * m_monthCardLimit, and the later buy click reads them through OnCheckBuyLimitStatus. The gift
 * path reads m_recommendID, set by OnCreateUISend, to decide whether a purchase needs confirmation
 * and whether it closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using RPSUtility;
using System;
using UnityEngine;
using UnityEngine.UI;
using GO = UnityEngine.GameObject;

public class Global_MainUI_Activity_Store : MainUIBase
{
    /// <summary>
    /// Purchase check results, with canBuy as 0. The declaration order fixes the values, so isVIP
    /// (1) and isPlayerLV (2) also equal the numbers stored in m_monthCardLimitType.
    /// </summary>
    private enum eMonthCardBuyLimitType
    {
        canBuy,
        isVIP,
        isPlayerLV,
        isMoneyNotEnough,
        isDiamondNotEnough,
        isCoinNotEnough
    }
    /// <summary>
    /// Indexes into str_refreshContent, so this order must match that array: name is 0, icon is 1,
    /// amount is 2.
    /// </summary>
    private enum eUI
    {
        name,
        icon,
        amount
    }

    private GameObject m_listMain;
    private GameObject m_listSample;
    private GameObject m_titleText;

    private GameObject m_monthCardObj;
    private GameObject m_gifObj;
    private GameObject m_buyBtn;
    private GameObject m_buyPriceText;
    private GameObject m_buyCurrencyText;

    /// <summary>
    /// Holds 1 for a VIP requirement or 2 for a player-level requirement, the same values as isVIP
    /// and isPlayerLV. It stays 0 when no card has set a rank requirement, and then
    /// OnCheckBuyLimitStatus skips the rank check.
    /// </summary>
    private int m_monthCardLimitType;
    /// <summary>
    /// Required rank number parsed from requireRank and compared against the player's VIP level or
    /// player level.
    /// </summary>
    private int m_monthCardLimit;

    /// <summary>
    /// Recommend program id. It stays 0 when OnCreateUISend gets no arguments.
    /// </summary>
    private int m_recommendID;

    /// <summary>
    /// Child paths under a cloned month-card reward row, looked up through eUI.
    /// </summary>
    private string[] str_refreshContent = new string[] { "Item_Name_Text" , "IconImage/IconRoot" , "IconImage/NumText" };

    public override void OnCreateUISend(params object[] iObject)
    {
        // The first argument must be a boxed int, because a value of any other type makes the cast
        // throw.
        if (iObject.Length > 0)
        {
            m_recommendID = (int)iObject[0];
        }
    }
    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
        // Closes through the base-class view teardown, while OnDirectlyCloseThisUI destroys the
        // GameObject itself.
        OnCloseSetting();
    }
    public override void OnDirectlyCloseThisUI()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
        UnityEngine.GameObject.Destroy(base.gameObject);
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        // Ignores the destroyed UI type and the arguments, and only asks VipModule to show a
        // pending VIP level-up.
        Singleton<VipModule>.Ins.ShowVipLevelUp();
    }

    private void OnCloseSetting()
    {
        DesrtoyUIView_MySelf();
    }

    private void Awake()
    {
        // All lookups below are relative to this root. The Box panel used by the selectable-box
        // overload is looked up separately.
        Transform _allUI = GetGO("Store_check").transform;

        m_listMain = GetGO(_allUI, "content");
        m_listSample = GetGO(_allUI, "List");
        m_titleText = GetGO(_allUI, "Title_Text");


        m_monthCardObj = GetGO(_allUI, "Store");
        m_gifObj = GetGO(_allUI, "Gift");
        m_buyBtn = GetGO(_allUI, "btn_on");

        // The buy label is set once here. The price and currency texts are filled later by the
        // SetUIContent overloads.
        GetGO(m_buyBtn.transform, "btn_Text").SetText(GetGameText(eGameText.UIPhrase.Global.buy));
        m_buyPriceText = GetGO(m_buyBtn.transform, "Num_Text");
        m_buyCurrencyText = GetGO(m_buyBtn.transform, "Currency_Text");

        GO closeBtn = GetGO(_allUI, "Close_Btn");
        closeBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
    }
    private void Start()
    {
        UIInitEnd();
    }

    private void SetTime(long iStartTime, long iEndTime, GO iTimeText, string iTextFormat)
    {
        // Converts both server timestamps with ServerLongToDateTime and defers to the DateTime
        // overload.
        SetTime(iStartTime.ServerLongToDateTime(), iEndTime.ServerLongToDateTime(), iTimeText, iTextFormat);
    }
    private void SetTime(DateTime iStartTime, DateTime iEndTime, GO iTimeText, string iTextFormat)
    {
        // Each time is formatted with five arguments (year, month, day, hour, minute), and the two
        // strings then fill positions 0 and 1 of iTextFormat.
        string _startTime = string.Format(GetGameText(eGameText.UIPhrase.Global.time_detail), iStartTime.Year, iStartTime.Month, iStartTime.Day, iStartTime.Hour, iStartTime.Minute);
        string _endTime = string.Format(GetGameText(eGameText.UIPhrase.Global.time_detail), iEndTime.Year, iEndTime.Month, iEndTime.Day, iEndTime.Hour, iEndTime.Minute);

        iTimeText.SetText(string.Format(iTextFormat, _startTime, _endTime));
    }

    /// <summary>
    /// Clones iTemplateGO once for each entry in iLzt_Data under iScrollContent, fills its name and
    /// amount, and builds an icon for the entry's type. iIconCreateOverEvent fires only after the
    /// icon is built, with the object's id and serial id.
    /// </summary>
    private void CreateScrollElement(IList iLzt_Data, GameObject iTemplateGO, GO iScrollContent, Action<IconBase, int, int> iIconCreateOverEvent)
    {
        for (int index = 0; index < iLzt_Data.Count; index++)
        {
            GO _mainPanel = GameObject.Instantiate(iTemplateGO);
            Utility.AddChild(_mainPanel, iScrollContent, false);
            _mainPanel.SetActive(true);

            // Looked up by name under the clone, so the template needs a descendant called
            // IconRoot.
            GO _iconRoot = GetGO(_mainPanel.transform, "IconRoot");
            string _name = string.Empty;
            // Only Item entries overwrite this, so equips and roles always show an amount of one.
            int _amount = 1;


            //========icon創建
            var _item = iLzt_Data[index];
            // An entry that is not an Item, Equip or RoleMain still gets a row, with an empty
            // name, amount 1 and no icon.
            if (_item is Item)
            {
                Item _itemObj = _item as Item;
                _name = _itemObj.Name;
                _amount = _itemObj.amount;
                _iconRoot.AddComponent<CacheItemIcon_SubUI>().SetItem(_itemObj, iItemIcon =>
                    {
                        iIconCreateOverEvent(iItemIcon, _itemObj.itemID, _itemObj.serialID);
                    });
            }
            else if (_item is Equip)
            {
                Equip _eqObj = _item as Equip;
                _name = _eqObj.Name;
                _iconRoot.AddComponent<CacheEquipIcon_SubUI>().SetEquip(_eqObj, iEquipIcon =>
                {
                    iIconCreateOverEvent(iEquipIcon, _eqObj.equipID, _eqObj.numberSerialID);
                });
            }
            else if (_item is RoleMain)
            {
                RoleMain _roleObj = _item as RoleMain;
                _name = _roleObj.Name;
                _iconRoot.AddComponent<CacheRoleIcon_SubUI>().SetRole(_roleObj, iRoleIcon =>
                {
                    // Role icons are switched to role display before the callback receives them.
                    iRoleIcon.SetIconType_Role();
                    iIconCreateOverEvent(iRoleIcon, _roleObj.RoleMainID, _roleObj.serialID);
                });
            }

            GetGO(_mainPanel.transform, "Item_Name_Text").SetText(_name);
            GetGO(_mainPanel.transform, "NumText").SetText(eGameText.UIPhrase.Global.multiplyOne, _amount);
        }
    }

    /// <summary>
    /// Shows the month-card panel and hides the gift panel and the currency label. It then fills
    /// time, rank requirement, price, description, currency icon and reward rows from the
    /// MonthCardData looked up by iMonthInfoClassData.monthInfoID.
    /// </summary>
    public void SetUIContent(string iTextTitle, MonthInfoClass iMonthInfoClassData)
    {
        m_gifObj.SetActive(false);
        m_monthCardObj.SetActive(true);
        GetGO(m_buyBtn.transform, "Currency_Text").SetActive(false);
        m_titleText.SetText(iTextTitle);

        //===============月卡戦
        MonthCardModule _monthCardModule = Singleton<MonthCardModule>.Ins;

        MonthCardData _monthCardData = _monthCardModule.GetMonthCardData(iMonthInfoClassData.monthInfoID);


        GetGO(m_monthCardObj.transform, "Time").SetActive(false);
        // Both times must differ from -1 for the time row to show. A -1 in either one keeps it
        // hidden.
        if (iMonthInfoClassData.startTime != -1 && iMonthInfoClassData.endTime != -1)
        {
            GetGO(m_monthCardObj.transform, "Time").SetActive(true);
            SetTime(iMonthInfoClassData.startTime, iMonthInfoClassData.endTime, GetGO(m_monthCardObj.transform, "Text"), GetGameText(eGameText.UIPhrase.MonthCard.time));
        }


        GO _monthCardVip = GetGO(m_monthCardObj.transform, "Vip");
        GO _monthCardVipText = GetGO(_monthCardVip.transform, "VipText");


        _monthCardVip.SetActive(false);
        // A requireRank containing -1 means no requirement. In that case the Vip row stays hidden
        // and m_monthCardLimitType keeps whatever value it had before.
        if (!_monthCardData.requireRank.Contains("-1"))
        {
            _monthCardVip.SetActive(true);

            string _rankStr = string.Empty;
            // The number is the text after the first dot, so "vip.3" gives 3 and "player.10" gives
            // 10. With no dot, IndexOf returns -1, the substring starts at 0, and the whole string
            // goes to int.Parse.
            string _rankLv = _monthCardData.requireRank.Substring(_monthCardData.requireRank.IndexOf(".") + 1);
            m_monthCardLimit = int.Parse(_rankLv);

            // A requireRank that contains neither vip nor player leaves the limit type unchanged
            // and the rank text empty.
            if (_monthCardData.requireRank.Contains("vip"))
            {
                // The row is hidden when the VIP feature is off, but the VIP limit is still
                // recorded and checked at purchase.
                _monthCardVip.SetActive(RPS_ProjectSettings.Get_VipState);
                m_monthCardLimitType = 1;//vip
                _rankStr = string.Format(GetGameText(eGameText.UIPhrase.Global.vip_text), (m_monthCardLimit));
            }
            else if (_monthCardData.requireRank.Contains("player"))
            {
                m_monthCardLimitType = 2;//等級
                _rankStr = string.Format(GetGameText(eGameText.UIPhrase.Global.lv_text), (m_monthCardLimit));
            }

            _monthCardVipText.SetText(string.Format(GetGameText(eGameText.UIPhrase.MonthCard.level), _rankStr));
        }

        // The price shown is coinAmount, the same value OnCheckBuyLimitStatus compares with the
        // amount the player owns.
        m_buyPriceText.SetText(_monthCardData.coinAmount.ToString());
        // monthCardDescribe is a format string that receives daysExpired as argument 0.
        GetGO(m_monthCardObj.transform, "Tip_Text").SetText(string.Format(_monthCardData.monthCardDescribe, _monthCardData.daysExpired));

        // The click handler is added only when the button has none yet. It carries the
        // MonthCardData from the call that added it.
        if (m_buyBtn.GetComponent<BtnClickEvent>() == null)
        {
            m_buyBtn.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<MonthCardData>(_monthCardData, OnGoToEcoinBuy);
        }

        GO _ecoinRoot = GetGO(m_buyBtn.transform, "CurrencyIconRoot");
        string _ecoinAssetId = _monthCardData.coinRequired.uiAssetID;
        // The currency icon is loaded only for a real asset id. A null or -1 id skips it.
        if (_ecoinAssetId != "-1" && _ecoinAssetId != null)
        {
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(_ecoinAssetId, _obj =>
            {
                // If the root is destroyed before the asynchronous load finishes, the loaded
                // object is destroyed instead of attached.
                if (_ecoinRoot == null && _obj != null)
                {
                    UnityEngine.Object.DestroyObject(_obj);
                    return;
                }

                Utility.AddChild(_obj, _ecoinRoot, false);
            });
        }

        // One row per cardRewardID entry is cloned from m_listSample into m_listMain, and its
        // amount text shows that reward's minAmount.
        for (int _index = 0; _index < _monthCardData.cardRewardID.Count; _index++)
        {
            GameObject _copy = null;

            _copy = GameObject.Instantiate(m_listSample);
            Utility.AddChild(_copy, m_listMain, false);
            _copy.SetActive(true);

            GameObject _icon = _copy.transform.Find(str_refreshContent[(int)eUI.icon]).gameObject;
            GameObject _name = _copy.transform.Find(str_refreshContent[(int)eUI.name]).gameObject;
            GameObject _num = _copy.transform.Find(str_refreshContent[(int)eUI.amount]).gameObject;

            SetMonthCardRewardIcon(_monthCardData.cardRewardID[_index], _icon, _name);
            _num.SetText(string.Format(GetGameText(eGameText.UIPhrase.Global.multiplyOne), _monthCardData.cardRewardID[_index].minAmount));
        }
    }
    /// <summary>
    /// Chooses the icon source from the category of chgToObjID. Items, equips and costumes get an
    /// icon added under iIconUI and their name written to iIconNameUI. Gems, roles and missing data
    /// settings log a warning and return without setting the name, while an unknown category logs a
    /// warning but still writes an empty name.
    /// </summary>
    private void SetMonthCardRewardIcon(OtherRewardData iReWardData, GameObject iIconUI, GameObject iIconNameUI)
    {
        int _id = iReWardData.chgToObjID;
        string _reName = string.Empty;

        if (ExtendFunction.IsItem(_id))
        {
            Item _data = new Item(_id, iReWardData.minAmount);
            if (_data.ItemDataSetting == null)
            {
                UnityEngine.Debug.LogWarning("Item=>沒有對應此ID的資料 : " + _id);
                return;
            }

            _reName = _data.Name;
            Singleton<GlobalIconModule>.Ins.GetItemIcon(_data, (iItem,iItemIcon) =>
            {
                // If the row was destroyed before the icon arrived, the icon is destroyed instead
                // of attached, the same guard used for the currency icon.
                if (iIconUI == null && iItemIcon.gameObject != null)
                {
                    UnityEngine.Object.DestroyObject(iItemIcon.gameObject);
                    return;
                }

                Utility.AddChild(iItemIcon.gameObject, iIconUI, false);
            });
        }
        else if (ExtendFunction.IsEquip(_id))
        {
            Equip _data = new Equip(_id, 1);
            if (_data.EquipDataSetting == null)
            {
                UnityEngine.Debug.LogWarning("裝備=>沒有對應此ID的資料 : " + _id);
                return;
            }

            _reName = _data.Name;
            Singleton<GlobalIconModule>.Ins.GetEquipIcon(_data, (iEquip, iEquipIcon) =>
            {
                if (iIconUI == null && iEquipIcon.gameObject != null)
                {
                    UnityEngine.Object.DestroyObject(iEquipIcon.gameObject);
                    return;
                }
                Utility.AddChild(iEquipIcon.gameObject, iIconUI, false);
            });
        }
        else if (ExtendFunction.IsGem(_id))
        {
            UnityEngine.Debug.LogWarning("目前無寶珠資料");
            return;
        }
        else if (ExtendFunction.IsRoleMain(_id))
        {
            UnityEngine.Debug.LogWarning("不會直接給一整隻角色,只會給碎片!");
            return;
        }
        else if (ExtendFunction.IsCostumes(_id))
        {
            // Costumes are fetched from CostumeModule, while items and equips are constructed here
            // from the id.
            Costume _data = Singleton<CostumeModule>.Ins.GetCostume(_id);
            if (_data.CostumesDataSetting == null)
            {
                UnityEngine.Debug.LogWarning("時裝=>沒有對應此ID的資料 : " + _id);
                return;
            }

            _reName = _data.CostumesDataSetting.name;
            Singleton<GlobalIconModule>.Ins.GetCostumeIcon(_data, (iCostume, iCostumeIcon) =>
            {
                if (iIconUI == null && iCostumeIcon.gameObject != null)
                {
                    UnityEngine.Object.DestroyObject(iCostumeIcon.gameObject);
                    return;
                }

                Utility.AddChild(iCostumeIcon.gameObject, iIconUI, false);
            });
        }
        else
        {
            UnityEngine.Debug.LogWarning("It cant handle for setting id : " + _id);
        }

        iIconNameUI.SetText(_reName);
    }
    private void OnGoToEcoinBuy(bool ibtnState, MonthCardData iMonthCardData)
    {
        // Runs the buy checks first. Only canBuy sends the purchase request, rank failures show a
        // hint, and diamond or coin shortfalls open the matching buy-currency window.
        int _u = OnCheckBuyLimitStatus(iMonthCardData);

        switch (_u)
        {
            case (int)eMonthCardBuyLimitType.canBuy:
                // Loading is shown before the request. The completion callback plays the success
                // sound, closes this popup and then hides loading.
                Singleton<LoadingViewModule>.Ins.Loading(true);
                Singleton<MonthCardNetWorkModule>.Ins.RequestGetMonthInfoBuy(iMonthCardData, () =>
                {
                    Singleton<SoundModule>.Ins.PlaySE("19_BuyingSuccess");
                    OnEscKeyCalled();
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                });//月卡購買
                break;

            case (int)eMonthCardBuyLimitType.isVIP:
                Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.DialogSentence.message_vip_not_enough));//VIP等級不夠
                break;

            case (int)eMonthCardBuyLimitType.isPlayerLV:
                Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.DialogSentence.message_lv_not_enough));//等級不夠
                break;

            case (int)eMonthCardBuyLimitType.isMoneyNotEnough:
                Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.DialogSentence.message_money_not_enough));//貨幣不夠
                break;

            case (int)eMonthCardBuyLimitType.isDiamondNotEnough:
                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Diamond);
                break;
            case (int)eMonthCardBuyLimitType.isCoinNotEnough:
                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
                break;
        }
    }
    /// <summary>
    /// Returns an eMonthCardBuyLimitType value as an int, and currency is checked before rank, so a
    /// player short on both is told about the currency. Rank is checked only for the type recorded
    /// by the last month-card SetUIContent call. For example, with a VIP limit of 3 and player VIP
    /// 2, 3 &gt; 2 gives isVIP, while VIP 3 passes. Any result other than canBuy plays the failure
    /// sound here, before the caller reacts.
    /// </summary>
    private int OnCheckBuyLimitStatus(MonthCardData iMonthCardData)
    {
        int _sw = 0;
        // The owned amount is looked up by the required item id. The comparison is strictly
        // greater, so owning exactly coinAmount passes.
        if (iMonthCardData.coinAmount > Singleton<ItemModule>.Ins.GetItem(iMonthCardData.coinRequired.itemID).amount)
        {
            // The required item id picks which buy-currency window opens: RPS_Const.DIAMOND_ID
            // gives the diamond result and RPS_Const.COINS_ID the coin result. Any other id only
            // shows a hint.
            if (iMonthCardData.coinRequired.itemID == RPS_Const.DIAMOND_ID)
            {
                _sw = (int)eMonthCardBuyLimitType.isDiamondNotEnough;
            }
            else if (iMonthCardData.coinRequired.itemID == RPS_Const.COINS_ID)
            {
                _sw = (int)eMonthCardBuyLimitType.isCoinNotEnough;
            }
            else
            {
                _sw = (int)eMonthCardBuyLimitType.isMoneyNotEnough;
            }
        }
        else
        {
            if (m_monthCardLimitType == (int)eMonthCardBuyLimitType.isVIP)
            {
                if (m_monthCardLimit > Singleton<PlayerModule>.Ins.vip)
                {
                    _sw = (int)eMonthCardBuyLimitType.isVIP;
                }
            }
            else if (m_monthCardLimitType == (int)eMonthCardBuyLimitType.isPlayerLV)
            {
                if (m_monthCardLimit > Singleton<PlayerModule>.Ins.lv)
                {
                    _sw = (int)eMonthCardBuyLimitType.isPlayerLV;
                }
            }

        }

        if (_sw != (int)eMonthCardBuyLimitType.canBuy)
        {
            Singleton<SoundModule>.Ins.PlaySE("20_BuyingFail");
        }

        return _sw;
    }

    /// <summary>
    /// Shows the gift panel and fills it from iGiftPackage: activity time, buy condition,
    /// remaining-count text, reward rows and the localized price. Unlike the month-card overload,
    /// this replaces the button handler on every call, so a click always buys the package passed
    /// last.
    /// </summary>
    public void SetUIContent(GiftPackageNetModule.GiftPackage iGiftPackage)
    {

        m_gifObj.SetActive(true);
        m_monthCardObj.SetActive(false);
        m_titleText.SetText(eGameText.UIPhrase.GiftPackageUI.buy_gift_package);


        GO _timeText = GetGO(m_gifObj.transform, "TimeText");
        // IsExistActivityTime decides both whether the time text is visible and whether it is
        // filled.
        bool _isOver = iGiftPackage.IsExistActivityTime();
        _timeText.SetActive(_isOver);
        if (iGiftPackage.IsExistActivityTime())
            SetTime(iGiftPackage.GetDate_StartTime(), iGiftPackage.GetDate_EndTime(), _timeText, GetGameText(eGameText.UIPhrase.GiftPackageUI.format_gift_package_activity_time));


        GO _levelLimitBG = GetGO(m_gifObj.transform, "Img_Lv");
        bool _isIn = iGiftPackage.IsExistBuyCondition();
        _levelLimitBG.SetActive(_isIn);
        if (_isIn)
        {
            // The same label shows either a VIP or a user level requirement, with
            // GetLV_BuyCondition as its number.
            eGameText.UIPhrase.GiftPackageUI _key = iGiftPackage.IsVIPConditition() == true ? eGameText.UIPhrase.GiftPackageUI.require_vip_lv : eGameText.UIPhrase.GiftPackageUI.require_user_lv;
            GetGO(m_gifObj.transform, "LvText").SetText(_key, iGiftPackage.GetLV_BuyCondition());
            // A VIP condition label is hidden when the VIP feature is off, matching the month-card
            // rank row.
            if (iGiftPackage.IsVIPConditition())
                GetGO(m_gifObj.transform, "LvText").SetActive(RPS_ProjectSettings.Get_VipState);
        }


        GetGO(m_gifObj.transform, "BuyText").SetText(iGiftPackage.GetTxt_CanBuyCount());
        GetGO(m_gifObj.transform, "Tip_Text").SetText(eGameText.UIPhrase.GiftPackageUI.tip_sure_to_buy_gift_package);

        GetObjClass _service = iGiftPackage.GetRewardObjs();
        // Rewards are appended into m_listMain in the order roles, equips, items.
        CreateScrollElementForGiftPackage(_service.roleList.ToRoleMain_LvConstruct());
        CreateScrollElementForGiftPackage(_service.equipList.ToEquipList());
        CreateScrollElementForGiftPackage(_service.itemList.ToItemList());


        // Starts from the USD label and the package's own price. Both are replaced by the store's
        // currency and price once IAPModule has product data for this identifier.
        string _sdkMoneyType = GetGameText(eGameText.UIPhrase.Global.money_type_usd);
        string _price = iGiftPackage.GetPrice();


        if (Singleton<IAPModule>.Ins.HasProductData(iGiftPackage.GetIdentifier()))
        {
            _sdkMoneyType = Singleton<IAPModule>.Ins.GetSDKMoneyType(iGiftPackage.GetIdentifier());
            _price = Singleton<IAPModule>.Ins.GetSDKMoney(iGiftPackage.GetIdentifier());
        }

        m_buyCurrencyText.SetText(_sdkMoneyType);
        m_buyPriceText.SetText(_price);


        m_buyBtn.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = delegate
            {
                OnClick_BuyGiftPackage(iGiftPackage);
            };
    }
    private void CreateScrollElementForGiftPackage(IList iLzt_Data)
    {
        // Uses the store's list template and content with an empty icon callback, so gift rewards
        // get no long-press tips.
        CreateScrollElement(iLzt_Data, m_listSample, m_listMain, (iIcon, iID, iSid) => { });
    }
    /// <summary>
    /// A package that passes IsCanBuyAfterCheck is bought, behind a confirmation dialog when the
    /// recommend program's frame type is ChoiceOne or Mix. With no recommend program or another
    /// frame type, it is bought at once, and declining the dialog does nothing. A failed check
    /// shows a hint chosen by the failure type.
    /// </summary>
    private void OnClick_BuyGiftPackage(GiftPackageNetModule.GiftPackage iGiftPackage)
    {
        GiftPackageNetModule.GiftPackage.eFailureType _failureType;//禮包購買狀態

        if (iGiftPackage.IsCanBuyAfterCheck(out _failureType))//檢查購買類型
        {
            RecommendProgram _recommendProgram = Singleton<RecommendModule>.Ins.GetRecommendProgramData(m_recommendID);
            if (_recommendProgram != null)
            {
                if (_recommendProgram.eGiftPackageFrameType == RecommendModule.eFrameType.ChoiceOne
                   || _recommendProgram.eGiftPackageFrameType == RecommendModule.eFrameType.Mix)
                {
                    Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog(GetGameText(eGameText.UIPhrase.GiftPackageUI.buyone), GetGameText(eGameText.DialogSentence.message_buy_ask_choiceone), () =>
                    {
                        OnBuyGiftIAP(iGiftPackage);


                    }, () =>
                    {
                    });
                }
                else
                {
                    OnBuyGiftIAP(iGiftPackage);
                }
            }
            else
            {
                OnBuyGiftIAP(iGiftPackage);
            }

            return;
        }



        if (_failureType == GiftPackageNetModule.GiftPackage.eFailureType.OutOfActivityTime)
        {
            HintViewMessge(eGameText.UIPhrase.GiftPackageUI.tip_out_gift_package_activity_time);
        }
        else if (_failureType == GiftPackageNetModule.GiftPackage.eFailureType.NotEnough_RemainCount)
        {
            HintViewMessge(eGameText.UIPhrase.GiftPackageUI.tip_remain_count_not_enough_to_buy);
        }
        else
        {
            // Every failure other than activity time and remaining count is treated as a level
            // requirement. NotEnough_VIP picks the VIP text and anything else the user-level text,
            // both filled with GetLV_BuyCondition.
            eGameText.UIPhrase.GiftPackageUI _key = _failureType == GiftPackageNetModule.GiftPackage.eFailureType.NotEnough_VIP ? eGameText.UIPhrase.GiftPackageUI.tip_require_vip_lv : eGameText.UIPhrase.GiftPackageUI.tip_require_user_lv;
            HintViewMessge(string.Format(GetGameText(_key), iGiftPackage.GetLV_BuyCondition()));
        }




    }


    /// <summary>
    /// Starts the platform purchase with the package identifier and its NTD price parsed as an int.
    /// It then forwards the transaction confirmation and billing data to the server through
    /// RequestPurchaseGiftPacket.
    /// </summary>
    private void OnBuyGiftIAP(GiftPackageNetModule.GiftPackage iGiftPackage)
    {
        UnityEngine.Debug.Log("========購買禮包金流========");



        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<IAPModule>.Ins.BuyProduct(iGiftPackage.GetIdentifier(), int.Parse(iGiftPackage.GetPrice_NTD()), 0, (buyStatus, confirmTransactions, billingData) =>
        {
            UnityEngine.Debug.Log(string.Concat("========BuyProduct========", iGiftPackage.GetIdentifier(), " ,", confirmTransactions, " ,", billingData));

            Singleton<GiftPackageNetModule>.Ins.RequestPurchaseGiftPacket(iGiftPackage, confirmTransactions, billingData, () =>
            {
                // On server success, ChoiceOne and Mix programs mark the recommend as bought and
                // close the popup. Otherwise the popup stays open, refreshes the remaining-count
                // text and sets IAPModule.m_NPCStatesType to the Gift type.
                RecommendProgram _recommendProgram = Singleton<RecommendModule>.Ins.GetRecommendProgramData(m_recommendID);
                if (_recommendProgram != null)
                {
                    if (_recommendProgram.eGiftPackageFrameType == RecommendModule.eFrameType.ChoiceOne
                        || _recommendProgram.eGiftPackageFrameType == RecommendModule.eFrameType.Mix)
                    {
                        Singleton<RecommendModule>.Ins.SetBuyState(m_recommendID, true);
                        OnDirectlyCloseThisUI();
                    }
                    else
                    {
                        GetGO(m_gifObj.transform, "BuyText").SetText(iGiftPackage.GetTxt_CanBuyCount());
                        Singleton<IAPModule>.Ins.m_NPCStatesType = (int)RecommendModule.eType.Gift;
                    }
                }
                else
                {
                    GetGO(m_gifObj.transform, "BuyText").SetText(iGiftPackage.GetTxt_CanBuyCount());
                    Singleton<IAPModule>.Ins.m_NPCStatesType = (int)RecommendModule.eType.Gift;
                }
            }, () =>
            {
                // This second callback given to RequestPurchaseGiftPacket is the one that hides
                // the loading view shown before BuyProduct.
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        });
    }
    /// <summary>
    /// Builds a list only for items where IsSelectedSelfBox is true; any other item gets an error
    /// log and a one-button dialog. For a box, the store panel is hidden, the Box panel is shown,
    /// and every reward from ItemModule.GetChangeItem is listed as a selectable row. Confirming
    /// passes the chosen icon and iOpenAmount to iOnConfirmAction.
    /// </summary>
    public void SetUIContent(Item iSelectedSelfBox, int iOpenAmount, Action<IconBase, int> iOnConfirmAction)
    {
        if (iSelectedSelfBox.IsSelectedSelfBox())
        {
            //顯示箱子
            GetGO("Store_check").SetActive(false);
            GameObject _item_box = GetGO("Box");
            _item_box.SetActive(true);

            var _Gos = GetGOs(_item_box.transform, new string[] {  "btn_yes"//確認領取
                                                                , "btn_no" //取消按鈕
                                                                , "List"   //獎勵icon 
                                                                , "bottom" //滑動頁面
                                                                , "Text_btn_yes"//確認按鈕文字
                                                                , "Text_btn_no"//取消按鈕文字
                                                                , "Title_Text"
                                                                , "Tip_Text"
            });


            // These indices follow the order of the name array above, so reordering either side
            // breaks the lookups.
            const byte _have = 0,
                _have_cancel = 1,
                _gift_bag_temp = 2,
                _content = 3,
                _confirmText = 4,
                _cancelText = 5,
                _titleText = 6,
                _tipText = 7;


            // Rows are placed under the ScrollRect's content, not under the bottom object itself.
            Transform _scrollContentTrans = _Gos[_content].GetComponent<ScrollRect>().content;
            _Gos[_titleText].SetText(iSelectedSelfBox.Name);
            _Gos[_tipText].SetText(eGameText.UIPhrase.Backpack.select_open_reward);
            _Gos[_confirmText].SetText(eGameText.UIPhrase.Global.Confirm_text);
            _Gos[_cancelText].SetText(eGameText.UIPhrase.Global.Cancel_text);

            _Gos[_have_cancel].AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Cancel;
            // The confirm handler reads the toggles at click time, so it sees the rows built
            // further down.
            _Gos[_have].AddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_ConfirmToOpenItemBox(_scrollContentTrans, (iIconBase) => iOnConfirmAction(iIconBase, iOpenAmount));


            GameObject _content_scroll = _scrollContentTrans.gameObject;
            GameObject _giftBagIcon = _Gos[_gift_bag_temp];


            GeneralObjClass _rd = Singleton<ItemModule>.Ins.GetChangeItem(iSelectedSelfBox);

            // The template named List is hidden so only its clones show, and CreateScrollElement
            // activates each clone.
            _giftBagIcon.SetActive(false);
            // Rows are listed in the order items, roles, equips, and each gets a long-press tip
            // through OnIconCreate.
            CreateScrollElement(_rd.itemList, _giftBagIcon, _content_scroll, OnIconCreate);
            CreateScrollElement(_rd.roleList, _giftBagIcon, _content_scroll, OnIconCreate);
            CreateScrollElement(_rd.equipList, _giftBagIcon, _content_scroll, OnIconCreate);
        }
        else
        {
            Debug.LogError("不是自選箱種類");
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(string.Empty, GetGameText(eGameText.UIPhrase.Backpack.not_select), null);
            return;
        }

    }


    private void OnClick_Cancel()
    {
        OnEscKeyCalled();
    }
    /// <summary>
    /// Scans rows in order and takes the first one whose first child has its Toggle on. The
    /// IconBase is the first child under that row's IconRoot. It calls the action and closes the
    /// popup; with nothing selected, it shows a hint and the popup stays open.
    /// </summary>
    private void OnClick_ConfirmToOpenItemBox(Transform iScrollContent, Action<IconBase> iOnConfirmAction)
    {
        for (int _index = 0; _index < iScrollContent.childCount; _index++)
        {
            Transform _iconTrans = iScrollContent.GetChild(_index).GetChild(0);

            if (_iconTrans.GetComponent<Toggle>().isOn)
            {
                IconBase _iconBase = GetGO(_iconTrans, "IconRoot").transform.GetChild(0).GetComponent<global::IconBase>();
                iOnConfirmAction(_iconBase);
                OnCloseSetting();
                return;
            }
        }
        HintViewMessge(eGameText.UIPhrase.Backpack.select_one);

        return;
    }

    private void OnIconCreate(IconBase iIcon, int iID, int iSid)
    {
        // The long-press tip handler goes on this ancestor of the icon, not on the icon itself. It
        // is set up with the id and serial id passed from CreateScrollElement, and only
        // selectable-box rows get it.
        GO _giftBagIcon = iIcon.transform.parent.parent.parent.gameObject;
        var _longClickHander = _giftBagIcon.AddComponent<Global_MainUI_LongPress_Tip>();
        _longClickHander.SetData(iID, iSid, null, iIcon.gameObject);
        _longClickHander.RoleIconLongPressEnterLibrary();
    }
}
