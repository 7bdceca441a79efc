/*
 * Displays a banner described by an InGameBannerData record and lets the player open a link, jump
 * to another screen, or stop the banner from showing. The record arrives through OnCreateUISend
 * and Start builds everything in SetUIObject, so the data must be delivered before Start runs. The
 * background prefab loads asynchronously, and UIInitEnd is called only once that prefab has been
 * attached or discarded. The go-to button passes the record's goToType to OnGoToBtnClick, which
 * matches it against eGoToType and opens the chosen view. Most targets destroy this banner only
 * after that view exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class Global_MainUI_InGame_Banner : MainUIBase
{
    /// <summary>
    /// This record is the source of every asset ID, button label, URL and go-to target. In the
    /// checks below, a string equal to "-1" means no value.
    /// </summary>
    InGameBannerData m_InGameBannerData;

    /// <summary>
    /// These values must equal the integer goToType in the banner data, because OnGoToBtnClick
    /// compares against their int casts; for example, goToType 3 opens SpecialSection. Max and any
    /// other unlisted value fall through to the default case.
    /// </summary>
    enum eGoToType
    {
        None = -1,
        DrawMachine = 0,
        GiftPackageSystem = 1,
        GiftPackage = 2,
        SpecialSection = 3,
        StageSection = 4,
        Max,
    }

    #region OnCreateUISend 創立時需訂閱此UI所需參數
    /// <summary>
    /// 創立時需訂閱此UI所需參數
    /// </summary>
    /// <param name="iObject"></param>
    public override void OnCreateUISend(params object[] iObject)
    {
        // With no argument, only an error is logged and the field keeps whatever value it already
        // had.
        if (iObject.Length > 0)
        {
            m_InGameBannerData = (InGameBannerData)iObject[0];
        }
        else
        {
            Debug.LogError("請傳InGameBannerData的資料");
        }
    }
    #endregion

    #region OnDirectlyCloseThisUI 直接關閉此UI(不會有關閉效果直接毀掉)
    /// <summary>
    /// 直接關閉此UI(不會有關閉效果直接毀掉)
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {

    }
    #endregion

    #region OnEscKeyCalled ESC後的動作
    /// <summary>
    /// ESC後的動作
    /// </summary>
    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
        OnUIDismiss(() =>
        {
            DesrtoyUIView_MySelf();
        });
    }
    #endregion

    #region OnUIMessage 訊息互動，動作編號統一用 UIViewMessage CallUIMsgID
    public override void OnUIMessage(params object[] iObject)
    {

    }
    #endregion

    #region OnUpdateUI Stack順序變動呼叫
    /// <summary>
    /// 每個Stack層所負責的專屬Function(Override Only)
    /// 此 UI 是跳出關掉使用
    /// </summary>
    /// <param name="iDestroyUIClassTyps">跳出關掉使用</param>
    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {

    }
    #endregion

    void Start()
    {
        SetUIObject();
    }

    void SetUIObject()
    {
        #region BG
        string _assetId = m_InGameBannerData.bannerAssetID;
        // An asset ID of "-1" falls back to the InGame_Banner_1 prefab.
        if (_assetId == "-1")
        {
            _assetId = "InGame_Banner_1";
        }
        GameObject _bgRoot = GetGO("Bg_root");
        // If Bg_root is missing, the loaded prefab is destroyed instead of being left unparented.
        // Either way, UIInitEnd runs here, only after the load completes.
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(_assetId, (_obj) =>
        {
            if (_bgRoot != null)
                Utility.AddChild_OnlyMe(_obj, _bgRoot);
            else
                GameObject.Destroy(_obj);

            UIInitEnd();
        });
        #endregion

        #region close btn
        GameObject _closeBtn = GetGO("Close_Btn");
        _closeBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
        _closeBtn.GetComponent<BtnClickEvent>().InputID = "1";
        #endregion

        #region detail btn
        GameObject _detailBtn = GetGO("Detail_Btn");
        // Any nonzero detailBtnShow shows the button. A label of "-1" becomes empty text.
        if (m_InGameBannerData.detailBtnShow != 0)
        {
            _detailBtn.SetActive(true);
            string _name = m_InGameBannerData.detailBtnName != "-1" ? m_InGameBannerData.detailBtnName : string.Empty;
            ExtendFunction.SetText(GetGO(_detailBtn.transform, "Text"), _name);
            // The URL is read at click time, and a URL of "-1" makes the click do nothing.
            _detailBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                string _url = m_InGameBannerData.detailBtnUrl;
                if (_url != "-1")
                {
                    Application.OpenURL(_url);
                }
            };
        }
        else
        {
            _detailBtn.SetActive(false);
        }
        #endregion

        #region goto btn
        GameObject _gotoBtn = GetGO("GoTo_Btn");
        if (m_InGameBannerData.goToBtnShow != 0)
        {
            _gotoBtn.SetActive(true);
            string _name = m_InGameBannerData.goToBtnName != "-1" ? m_InGameBannerData.goToBtnName : string.Empty;
            ExtendFunction.SetText(GetGO(_gotoBtn.transform, "Text"), _name);
            // goToType is stored with the click handler and handed back as the int argument of
            // OnGoToBtnClick.
            _gotoBtn.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(m_InGameBannerData.goToType, OnGoToBtnClick);
        }
        else
        {
            _gotoBtn.SetActive(false);
        }
        #endregion

        #region 不再顯示
        ExtendFunction.SetText(GetGO("Display_Text"), GetGameText(eGameText.UIPhrase.Global.today_not_show));
        GameObject _notShow_checkBtn = GetGO("Check");
        // The check mark always starts hidden, so a first click on Display always takes the add
        // branch below.
        _notShow_checkBtn.SetActive(false);
        GameObject _notShow_displayBtn = GetGO("Display");
        // Toggles this banner's id in LoginReWardModule's no-show list, saves the whole list as an
        // int array under isNoShowInGameBannerID, then closes the banner.
        _notShow_displayBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            _notShow_checkBtn.SetActive(!_notShow_checkBtn.activeSelf);
            LoginReWardModule _module = Singleton<LoginReWardModule>.Ins;
            if (_notShow_checkBtn.activeSelf)
            {
                _module.m_noShowInGameBannerIDList.Add(m_InGameBannerData.id);
            }
            else
            {
                _module.m_noShowInGameBannerIDList.Remove(m_InGameBannerData.id);
            }
            Singleton<PlayerPrefsModule>.Ins.SetIntArray("isNoShowInGameBannerID", _module.m_noShowInGameBannerIDList.ToArray());

            OnEscKeyCalled();
        };
        _notShow_displayBtn.GetComponent<BtnClickEvent>().InputID = "1";
        #endregion

        // While the teaching ID can be triggered, the detail, go-to and no-show buttons are
        // hidden, so only the close button stays usable.
        if (Singleton<TeachingModule>.Ins.isTeachingID_CanBeTrigger(890000014))//新手教學取消一些檯面細節
        {
            _detailBtn.SetActive(false);
            _gotoBtn.SetActive(false);
            _notShow_displayBtn.SetActive(false);
        }
    }

    void OnGoToBtnClick(bool iBtnStatus, int iGoToType)
    {
        // The switch-page sound plays on every click, including None and unlisted types. A branch
        // that opens a view adds the enter sound, and a failed check adds the back sound.
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage");

        if (iGoToType == (int)eGoToType.None)
        {
            return;
        }

        switch (iGoToType)
        {
            // The banner is destroyed inside the creation callback, so it stays on the stack until
            // the draw view exists. goToInfoID is passed as an extra creation argument.
            case (int)eGoToType.DrawMachine:
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

                Singleton<LoadingViewModule>.Ins.Loading(true);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<DrawCard_New2UIView>("Drawcard_Main_new", (iUIView) =>
                {
                    Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Home_UIView>(Home_UIView.eHomeUIMessage.CloseHomeInfoObjs);
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.CloseInfoAndChat);
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetChatBounceFalse);//取消跳動效果
                    Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(iUIView, eSettingState.OnStart, this);
                    Singleton<UIViewStackModule>.Ins.Call_DirectlyDestroyUI(new List<Type>() { typeof(Global_MainUI_InGame_Banner) });
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                }, m_InGameBannerData.goToInfoID);
                break;
            case (int)eGoToType.GiftPackageSystem:
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

                Singleton<LoadingViewModule>.Ins.Loading(true);
                // The selected gift package type is set before Activity_Main is created and reset
                // to 0 in its callback. It therefore holds this banner's value only while that
                // view is being set up.
                Singleton<LoginReWardModule>.Ins.m_SelectGiftPackageTypeId = m_InGameBannerData.goToInfoID;
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<ActivityMain_UIView>("Activity_Main", (iActivityMainView) =>
                {
                    iActivityMainView.OnGlobalSetting_forInitialSubUI();
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetChatBounceFalse);//取消跳動效果
                    Singleton<UIViewStackModule>.Ins.Call_DirectlyDestroyUI(new List<Type>() { typeof(Global_MainUI_InGame_Banner) });
                    Singleton<LoginReWardModule>.Ins.m_SelectGiftPackageTypeId = 0;
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                }, eActivityType.GiftPackage);
                break;
            case (int)eGoToType.GiftPackage:
                // Unlike the other targets, a found gift opens the store on top without destroying
                // this banner. A missing gift only shows a hint.
                GiftPackageNetModule.GiftPackage _giftData = Singleton<GiftPackageNetModule>.Ins.GetLzt_GiftPackageDataByGiftPackageID(m_InGameBannerData.goToInfoID);
                if (_giftData != null)
                {
                    Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

                    Singleton<LoadingViewModule>.Ins.Loading(true);
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Activity_Store>("Global_MainUI_Activity_Store", (iUIView) =>
                    {
                        iUIView.SetUIContent(_giftData);
                        Singleton<GiftPackageNetModule>.Ins.SetNoShowNewGiftIDListInPlayerPrefs(_giftData);
                        Singleton<LoadingViewModule>.Ins.Loading(false);
                    });
                }
                else
                {
                    Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
                    Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.DialogSentence.message_no_this_gift));
                }
                break;
            case (int)eGoToType.SpecialSection:
                // Two conditions must both hold: the ActivitySection system must be open, and
                // goToInfoID must be a key in ActivityAreaList. Otherwise the stage_close hint is
                // shown and nothing opens.
                if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.ActivitySection, true) && Singleton<StageModule>.Ins.ActivityAreaList.ContainsKey(m_InGameBannerData.goToInfoID))
                {
                    Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

                    Singleton<LoadingViewModule>.Ins.Loading(true);

                    // NowActiviyArea is set before the area view is created.
                    Singleton<StageModule>.Ins.NowActiviyArea = Singleton<StageModule>.Ins.ActivityAreaList[m_InGameBannerData.goToInfoID];

                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<ActivityArea_UIVIew_New>("Level_Activity_OB_New", (area) =>
                    {
                        Singleton<Home_UIView>.Ins.ChangeViewThenCloseChatAndBtnGroup();
                        Singleton<UIViewStackModule>.Ins.Call_DirectlyDestroyUI(new List<Type>() { typeof(Global_MainUI_InGame_Banner) });
                        Singleton<LoadingViewModule>.Ins.Loading(false);
                    });
                }
                else
                {
                    Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
                    Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.UIPhrase.LoginReward.stage_close));
                }
                break;
            case (int)eGoToType.StageSection:
                // goToInfoID serves both as the area checked for being open and as the area view's
                // creation argument.
                if (Singleton<StageModule>.Ins.IsOpenThisArea(m_InGameBannerData.goToInfoID))
                {
                    Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

                    Singleton<LoadingViewModule>.Ins.Loading(true);

                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Area_UIView_OB>("Level_return_Main_new", (area) =>
                    {
                        Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Home_UIView>(Home_UIView.eHomeUIMessage.CloseHomeInfoObjs);
                        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.CloseInfoAndChat);
                        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetChatBounceFalse);//取消跳動效果
                        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency, eCurrencyType.Energy);
                        Singleton<UIViewStackModule>.Ins.Call_DirectlyDestroyUI(new List<Type>() { typeof(Global_MainUI_InGame_Banner) });
                        Singleton<LoadingViewModule>.Ins.Loading(false);
                    }, m_InGameBannerData.goToInfoID);
                }
                else
                {
                    Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
                    Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.UIPhrase.LoginReward.stage_close));
                }
                break;
            default:
                break;
        }
    }
}
