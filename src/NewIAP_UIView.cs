/*
 * Shows an activity page with two tabs, accumulated deposit and accumulated consumption, each
 * listing goal tiers with their reward icons and a button. Start caches NewIAPModule, clones the
 * tab buttons from a sample, selects the first tab and loads a banner sprite. Choosing a tab
 * stores it in m_eDepositType, fetches its data from the server when the module has none, and
 * rebuilds the tier rows in SetListUI. Claiming a tier sends a request, after which UpdateBtn
 * rebinds the existing rows' buttons and the tab red points; unreached deposit tiers open the IAP
 * store instead. NewIAPDepositData holds one tab's type, current amount, id list and name.
 */
using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.UI;

public class NewIAP_UIView : SubUIBase, IActivitySubUI
{
    private NewIAPModule m_newIAPkModule;

    private GameObject m_nowSpendText;
    //物件丟出列表
    private GameObject m_listMain;
    private GameObject m_listSample;
    private GameObject m_btnListMain;
    private GameObject m_btnListSample;
    //tab分支
    private GameObject[] m_tabOnBg;

    /// <summary>
    /// m_btnTabTypelist, m_btnTablist and m_tabOnBg run in parallel: index i is the same tab's
    /// deposit type, button and checkmark.
    /// </summary>
    private List<eDepositType> m_btnTabTypelist = new List<eDepositType>();
    private List<GameObject> m_btnTablist = new List<GameObject>();
    /// <summary>
    /// Starts as the deposit tab, the same tab SetTabBtnInfo selects first, so a first click on it
    /// returns early in OnTabBtnClick.
    /// </summary>
    private eDepositType m_eDepositType = eDepositType.NewIAPAccumulateDeposit;
    private GameObject m_timeText;

    /// <summary>
    /// Because new hides rather than overrides, calls made through this type reach this empty body
    /// while calls through the base type reach the base version.
    /// </summary>
    public new void CreatUI(GameObject iActivityParents) { }

    /// <summary>重置的時後會做的事情(依照活動都相同)</summary>
    public void ReSetUI()
    {
        ResetData();
    }

    public new void UpdateUI()
    {
        // Like ReSetUI, this only refetches when the module holds no deposit data.
        ResetData();
    }

    #region 連結UI

    void Start()
    {
        // Cached first because SetTabBtnInfo and the list code read it.
        m_newIAPkModule = Singleton<NewIAPModule>.Ins;
        SetUIObject();
        SetTabBtn();
        SetTabBtnInfo();

        // The banner is downloaded asynchronously and the sprite is applied when the callback
        // runs.
        Singleton<UIPrefabCreatorModule>.Ins.Download_BackendPng_toSprite(GetOtherSettingStr(eOtherSettings.NewIAP_Banner), iSpri =>
        {
            Image _bannerRawImg = GetGO("ActivityGifNewBanner").GetComponent<Image>();
            _bannerRawImg.sprite = iSpri;
        });
    }

    private void Update()
    {
        // The countdown text is refreshed every frame once the module holds deposit data.
        if (m_timeText != null && Singleton<NewIAPModule>.Ins.NewIAPDepositDataList.Count > 0)
        {
            m_newIAPkModule.OnUpdate_CountdownTxt(m_timeText);
        }
    }

    private void SetUIObject()
    {
        //刷新時間
        m_timeText = GetGO("Time2Text");

        m_nowSpendText = GetGO("TextValue");
        //丟出內容列表
        m_listMain = GetGO(GetGO("SteamStart_Mask").transform, "content");
        m_listSample = GetGO(GetGO("SteamStart_Mask").transform, "ListCopy");
        m_btnListMain = GetGO(GetGO("Sort_Mask").transform, "content");
        m_btnListSample = GetGO(GetGO("Sort_Mask").transform, "Button");

        //文字丟出
        GetGO("TimeText").SetText(GetGameText(eGameText.UIPhrase.Deposit.TimeTextName));
        // The tip phrase is filled with the NewIAP_Time setting value.
        GetGO(GetGO("Tip").transform, "Text").SetText(String.Format(GetGameText(eGameText.GuideSentence.nowIapTip), GetOtherSettingValue(eOtherSettings.NewIAP_Time)));

        //列表內容變更
        GameObject _btn_On_Sample = GetGO(m_listSample.transform, "Btn_Off");
        // This edits the tier sample before any clone is made, so every row copied later starts
        // with these texts.
        GetGO(_btn_On_Sample.transform, "Strengthen_Text").SetText(GetGameText(eGameText.UIPhrase.Mail.receive));
        GetGO(m_listSample.transform, "Text_titlemission2").SetText(GetGameText(eGameText.UIPhrase.Deposit.GetGif));
    }

    /// <summary>設定tab按鈕</summary>
    private void SetTabBtn()
    {
        // Tab order is fixed here, deposit first and consumption second; the rest of the class
        // pairs button i with type i.
        m_btnTabTypelist.Add(eDepositType.NewIAPAccumulateDeposit);
        m_btnTabTypelist.Add(eDepositType.NewIAPAccumulateConsume);

        for (int i = 0; i < m_btnTabTypelist.Count; i++)
        {
            GameObject _btn_go = null;
            // Each tab is a clone of the sample, parented and then activated.
            _btn_go = GameObject.Instantiate<GameObject>(m_btnListSample);
            Utility.AddChild(_btn_go, m_btnListMain);
            _btn_go.SetActive(true);
            m_btnTablist.Add(_btn_go);
        }
    }

    /// <summary>設定tab按鈕的資訊</summary>
    private void SetTabBtnInfo()
    {
        // Sized from the buttons already built, so SetTabBtnInfo must run after SetTabBtn.
        m_tabOnBg = new GameObject[m_btnTablist.Count];
        for (int i = 0; i < m_btnTablist.Count; i++)
        {
            GetGO(m_btnTablist[i].transform, "Text").SetText(m_newIAPkModule.GetNewIAPDepositName(m_btnTabTypelist[i]));
            // Each button passes its own deposit type to OnTabBtnClick.
            m_btnTablist[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(m_btnTabTypelist[i], OnTabBtnClick);
            m_tabOnBg[i] = GetGO(m_btnTablist[i].transform, "Checkmark");
            m_tabOnBg[i].SetActive(false);

            // A tab's red point shows when CheckNewIAPCanReceiveByType says that type has
            // something to claim.
            GetGO(m_btnTablist[i].transform, "redPoint").SetActive(m_newIAPkModule.CheckNewIAPCanReceiveByType(m_btnTabTypelist[i]));
        }
        // With at least one tab the first is loaded and checked; with none, no list is built.
        if (m_btnTablist.Count > 0)
        {
            SetActivityTypeData(m_btnTabTypelist[0]);
            m_tabOnBg[0].SetActive(true);
        }
    }

    private void OnTabBtnClick(bool iBtnStatus, eDepositType iEnumOnClick)
    {
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage", string.Empty);
        // Clicking the tab already shown plays the sound but changes nothing.
        if (m_eDepositType == iEnumOnClick)
        {
            return;
        }
        //吐出不同的內容列表
        switch (iEnumOnClick)
        {
            case eDepositType.NewIAPAccumulateDeposit:
                {
                    SetActivityTypeData(eDepositType.NewIAPAccumulateDeposit);
                }
                break;
            case eDepositType.NewIAPAccumulateConsume:
                {
                    SetActivityTypeData(eDepositType.NewIAPAccumulateConsume);
                }
                break;
            // Any other type leaves the list as it is but still moves the checkmarks below.
            default:
                break;
        }

        // The checkmark shows only on tabs whose type equals the clicked one.
        for (int i = 0; i < m_btnTablist.Count; i++)
        {
            bool check = m_btnTabTypelist[i] == iEnumOnClick;
            m_tabOnBg[i].SetActive(check);
        }
    }
    #endregion

    private void SetActivityTypeData(eDepositType iDepositType)
    {
        // Stored before any request, so SetListUI, which reads m_eDepositType when it runs, builds
        // the tab chosen last even if an earlier request answers later.
        m_eDepositType = iDepositType;
        // Missing data is fetched under a loading overlay; the failure callback only hides the
        // overlay, leaving the previous rows in place.
        if (m_newIAPkModule.GetNewIAPDepositDataByType(iDepositType) == null)
        {
            Singleton<LoadingViewModule>.Ins.Loading(true);
            Singleton<NewIAPModule>.Ins.RequestNewIAPGetReceiveStatePacket(iDepositType, () =>
            {
                SetListUI();
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }, () =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        }
        else
        {
            SetListUI();
        }

        // The header says spend for the consumption tab and deposit for every other type.
        if (m_eDepositType == eDepositType.NewIAPAccumulateConsume)
        {
            GetGO("NowSpendText").SetText(GetGameText(eGameText.UIPhrase.Deposit.NowCountSpend));
        }
        else
        {
            GetGO("NowSpendText").SetText(GetGameText(eGameText.UIPhrase.Deposit.NowCountIap));
        }
    }

    private void SetListUI()
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same while this
        // loop runs.
        for (int i = 0; i < m_listMain.transform.childCount; i++)
        {
            GameObject _removeBtn = m_listMain.transform.GetChild(i).gameObject;
            GameObject.Destroy(_removeBtn);
        }

        // Moves the list back to its start so the new rows are shown from the first tier.
        m_listMain.transform.localPosition = Vector3.zero;

        NewIAPDepositData _nowData = m_newIAPkModule.GetNewIAPDepositDataByType(m_eDepositType);
        // With no data for the current type nothing is built, and the list stays empty.
        if (_nowData != null)
        {
            m_nowSpendText.SetText(_nowData.nowAmount.ToString());
            // One row per goal tier of the current type, each showing the tab's name and the
            // tier's goal value.
            List<DepositMissionClass> _celebrationData = m_newIAPkModule.GetNewIAPSettingsData(m_eDepositType);

            for (int i = 0; i < _celebrationData.Count; i++)
            {
                GameObject _listObj = null;

                _listObj = GameObject.Instantiate<GameObject>(m_listSample);
                Utility.AddChild(_listObj, m_listMain);
                _listObj.SetActive(true);

                GameObject _infoList = _listObj.transform.Find("TitleInfo").gameObject;
                GetGO(_infoList.transform, "Text_titlemission").SetText(_nowData.name);
                GetGO(_infoList.transform, "NumText").SetText(_celebrationData[i].goalValue.ToString());

                SetListBtn(_listObj, _nowData, _celebrationData[i]);

                GameObject _nowFlagBgObj = _listObj.transform.Find("FlagBg").gameObject;
                GameObject _nowFlagBgIconRoot = GetGO(_nowFlagBgObj.transform, "IconContent");
                GameObject _nowFlagBgIconSample = GetGO(_nowFlagBgObj.transform, "MissionIcon_Sample");

                // Each reward of the tier gets its own icon clone from the row's sample.
                List<OtherRewardData> _items = m_newIAPkModule.GetRewardIconData(_celebrationData[i]);
                for (int k = 0; k < _items.Count; k++)
                {
                    GameObject _listObjIcon = null;
                    _listObjIcon = GameObject.Instantiate<GameObject>(_nowFlagBgIconSample);
                    Utility.AddChild(_listObjIcon, _nowFlagBgIconRoot);
                    _listObjIcon.SetActive(true);
                    GameObject _icon_img_root = GetGO(_listObjIcon.transform, "icon_img_root");
                    SetIcon(_items[k], _icon_img_root);
                }
            }
        }
    }

    private void SetIcon(OtherRewardData iData, GameObject iIconUI)
    {
        // The reward's object id picks the icon kind; items and equips are built from the id,
        // costumes come from CostumeModule.
        int _eventID = iData.chgToObjID;

        if (ExtendFunction.IsItem(_eventID))
        {
            // Item icons show minAmount as their count, while equips are built with amount 1.
            Item _item = new Item(_eventID, iData.minAmount);
            if (_item.ItemDataSetting == null)
            {
                Debug.LogWarning("Item=>沒有對應此ID的資料 : " + _eventID);
                return;
            }
            // Every LoadingCount_Add before an async icon request is matched by LoadingCount_Sub
            // in its callback; the early returns happen before the Add, so the count stays
            // balanced.
            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
            Singleton<GlobalIconModule>.Ins.GetItemIcon(_item, (Item iItem, ItemIcon iItemIcon) =>
            {
                iItemIcon.SetNum(_item.amount);
                Utility.AddChild(iItemIcon.gameObject, iIconUI);
                Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
            });
        }
        else if (ExtendFunction.IsEquip(_eventID))
        {
            Equip _equip = new Equip(_eventID, 1);
            if (_equip.EquipDataSetting == null)
            {
                Debug.LogWarning("裝備=>沒有對應此ID的資料 : " + _eventID);
                return;
            }
            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
            Singleton<GlobalIconModule>.Ins.GetEquipIcon(_equip, (Equip iEquip, EquipIcon iEquipIcon) =>
            {
                Utility.AddChild(iEquipIcon.gameObject, iIconUI);
                Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
            });
        }
        else if (ExtendFunction.IsGem(_eventID))
        {
            // Gems and main roles log a warning and get no icon.
            Debug.LogWarning("目前無寶珠資料");
            return;
        }
        else if (ExtendFunction.IsRoleMain(_eventID))
        {
            Debug.LogWarning("不會直接給一整隻角色,只會給碎片!");
            return;
        }
        else if (ExtendFunction.IsCostumes(_eventID))
        {
            Costume _costume = Singleton<CostumeModule>.Ins.GetCostume(_eventID);
            if (_costume.CostumesDataSetting == null)
            {
                Debug.LogWarning("時裝=>沒有對應此ID的資料 : " + _eventID);
                return;
            }
            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
            Singleton<GlobalIconModule>.Ins.GetCostumeIcon(_costume, (Costume iCostume, CostumeIcon iCostumeIcon) =>
            {
                Utility.AddChild(iCostumeIcon.gameObject, iIconUI);
                Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
            });
        }
        else
        {
            // Ids of no known kind log a warning and get no icon.
            Debug.LogWarning("It cant handle for setting id : " + _eventID);
        }
    }

    private void SetListBtn(GameObject iObj, NewIAPDepositData iData, DepositMissionClass iCelebrationData)
    {
        // Three exclusive states: claimed shows Recieved, goal reached shows Btn_On as a claim
        // button, and goal not reached shows Btn_Off for consumption or Btn_On as a store link for
        // deposit.
        GameObject _btn_Recieved = iObj.transform.Find("Recieved").gameObject;
        GameObject _btn_On = iObj.transform.Find("Btn_On").gameObject;
        GameObject _btn_Off = iObj.transform.Find("Btn_Off").gameObject;
        // The label is reset on every call because the unreached deposit case below overwrites it
        // and UpdateBtn calls this again on existing rows.
        GetGO(_btn_On.transform, "Strengthen_Text").SetText(GetGameText(eGameText.UIPhrase.Mail.receive));

        if (_btn_On.GetComponent<BtnClickEvent>() == null)
        {
            _btn_On.AddComponent<BtnClickEvent>();
        }

        // The click lambdas capture this variable; each branch sets it before its lambda is made,
        // so the claim branch always passes false.
        bool _goToIap = false;

        if (m_newIAPkModule.GetNewIAPDepositBtnState(iData, iCelebrationData.dc_id))
        {
            _btn_Recieved.SetActive(true);
            _btn_On.SetActive(false);
            _btn_Off.SetActive(false);
        }
        else if (iCelebrationData.goalValue <= iData.nowAmount)
        {
            // Example: a goal of 500 with nowAmount 500 or more that is not yet claimed shows the
            // claim button.
            _btn_Recieved.SetActive(false);
            _btn_On.SetActive(true);
            _btn_Off.SetActive(false);
            // Assigning OnBtnClickCall replaces the earlier handler, so rebinding a row does not
            // stack calls.
            _btn_On.GetComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                OnReceiveClick(_goToIap, iCelebrationData.dc_id);
            };
        }
        else
        {
            // Example: on the deposit tab with nowAmount 200 under a goal of 500 this is true and
            // Btn_On leads to the store; on the consumption tab Btn_Off shows instead.
            _goToIap = iData.depositType == eDepositType.NewIAPAccumulateDeposit ? true : false;
            _btn_Recieved.SetActive(false);
            _btn_Off.SetActive(!_goToIap);
            _btn_On.SetActive(_goToIap);
            _btn_On.GetComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                OnReceiveClick(_goToIap, iCelebrationData.dc_id);
            };

            if (_goToIap)
            {
                GetGO(_btn_On.transform, "Strengthen_Text").SetText(GetGameText(eGameText.UIPhrase.SpecialWord.value));
            }
        }
    }

    private void OnReceiveClick(bool iGoToIap, int iDcID)
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        if (iGoToIap)
        {
            // Store route: IAPStore_UIView is opened on the UI stack under a loading overlay
            // cleared once it is created.
            Singleton<LoadingViewModule>.Ins.Loading(true, true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<IAPStore_UIView>("Gift_Main", iap =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        }
        else
        {
            Singleton<LoadingViewModule>.Ins.Loading(true);
            // Claim route: on success rows and tab red points are refreshed and, once
            // CheckNewIAPAllListCanReceive returns false, the activity red dot is turned off; on
            // failure only the overlay is hidden.
            m_newIAPkModule.RequestNewIAPReceiveGiftPacket(m_eDepositType, iDcID, () =>
            {
                UpdateBtn();
                bool canReceiveNewIAP = m_newIAPkModule.CheckNewIAPAllListCanReceive();
                if (!canReceiveNewIAP)
                {
                    Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.NewIAP, eRedDotState.Off);
                }
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }, () =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        }
    }

    private void UpdateBtn()
    {
        NewIAPDepositData _nowData = m_newIAPkModule.GetNewIAPDepositDataByType(m_eDepositType);
        if (_nowData != null)
        {
            List<DepositMissionClass> _celebrationData = m_newIAPkModule.GetNewIAPSettingsData(m_eDepositType);
            // Rows are rebound only when their count matches the tier count, since row i pairs
            // with tier i; otherwise only the tab red points change.
            if (_celebrationData.Count == m_listMain.transform.childCount)
            {
                for (int i = 0; i < m_listMain.transform.childCount; i++)
                {
                    GameObject _listObj = m_listMain.transform.GetChild(i).gameObject;
                    SetListBtn(_listObj, _nowData, _celebrationData[i]);
                }
            }
        }

        for (int i = 0; i < m_btnTablist.Count; i++)
        {
            GetGO(m_btnTablist[i].transform, "redPoint").SetActive(m_newIAPkModule.CheckNewIAPCanReceiveByType(m_btnTabTypelist[i]));
        }
    }

    public void ResetData()
    {
        // Data is fetched only when the module holds none; otherwise ResetData does nothing.
        if (Singleton<NewIAPModule>.Ins.NewIAPDepositDataList.Count <= 0)
        {
            Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
            // The fetch runs as a coroutine on this view, so Unity stops it if the view's
            // GameObject is deactivated or destroyed.
            StartCoroutine(Singleton<NewIAPModule>.Ins.GetNewIAPDepositDataList(() =>
            {
                // Tab state is cleared and the old buttons destroyed before SetTabBtn rebuilds
                // them, since SetTabBtn appends to the lists and SetTabBtnInfo then selects the
                // first tab again.
                m_btnTabTypelist.Clear();
                m_btnTablist.Clear();
                m_tabOnBg = null;
                for (int i = 0; i < m_btnListMain.transform.childCount; i++)
                {
                    GameObject _removeBtn = m_btnListMain.transform.GetChild(i).gameObject;
                    GameObject.Destroy(_removeBtn);
                }
                //繼續 資料取回來執行
                SetTabBtn();
                SetTabBtnInfo();
                Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
            }));
        }
    }
}

public class NewIAPDepositData
{
    /// <summary>
    /// Values are set only here, as the setters are private; dcID keeps the list reference passed
    /// in.
    /// </summary>
    public NewIAPDepositData(eDepositType iDepositType, int iNowAmount, List<int> iDcID, string iName)
    {
        depositType = iDepositType;
        nowAmount = iNowAmount;
        dcID = iDcID;
        name = iName;
    }

    public eDepositType depositType { get; private set; }
    public int nowAmount { get; private set; }
    public List<int> dcID { get; private set; }
    public string name { get; private set; }
}
