/*
 * A character-library screen that groups every configured role by element and shows one element's
 * roles in a recycled vertical list. It also shows accumulated star and power totals and opens a
 * nested reward window for either total's milestone records. Element buttons, reward rows and the
 * reward window talk back to this screen through static callbacks that Awake registers. The reward
 * window receives this screen as its parent UI so it can refresh the Star and Power red dots after
 * claims. Awake must run before Start, because Start fills the role dictionary and picks the first
 * element button, whose refill reads that dictionary.
 */
using com.teldatia.game.protobuf;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class RoleLibrary_Main : MainUIBase
{
    #region Layout
    /// <summary>
    /// Layout indexes m_layout_MainGOs by the integer value of these members, so their order must
    /// match the order of the names passed to GetGOs in Awake.
    /// </summary>
    enum eMain
    {
        Click_Wind,
        Click_Earth,
        Click_Water,
        Click_Fire,
        Click_Holy,
        Click_Dark,
        Click_None,

        Click_Reward_Star,
        Click_Reward_Power,

        Window_Reward,

        Scroll_RoleLayout,
        Scroll_TypeLayout,
        Elmt_RoleUI,

        UI_Bar_AccumulateStar,
        Txt_StarTitle,
        Txt_Tip_AccumulateStar,
        Txt_CurrentStar,
        Txt_TotalStar,

        Txt_PowerTile,
        Txt_PowerValue,
    }
    #region 子対象
    /// <summary>
    /// Popup listing the milestone records of one LibraryType, which is either the star total or
    /// the power total. Each record can be claimed singly or all at once, and after a claim the
    /// list is redrawn and the red dot state is updated.
    /// </summary>
    private class Window_Reward : SubUIBase
    {
        enum eMain
        {
            Click_OnekeyReceive,
            Click_OffActive,

            Scroll_RewardLayout,
            Elmt_RewardUI,

            UI_RedDot_OneKey,
            UI_OffState_OneKey,

            Txt_Tip_Reward,
        }
        /// <summary>
        /// Filled once in Awake from the name list; each slot lines up with the eMain member of the
        /// same position.
        /// </summary>
        GameObject[] m_layout_MainGOs;
        GameObject Layout(eMain ieMain)
        {
            return m_layout_MainGOs[(int)ieMain];
        }

        LoopVerticalScrollRect m_loop_RewardScroll;
        /// <summary>
        /// Holds the record type last passed to OnSettingLayout, and every claim or red-dot check
        /// uses it; it is null until the window has been set up once.
        /// </summary>
        LibraryType m_libraryType;
        List<LibraryRecord> m_lzt_LibraryRecord;

        /// <summary>
        /// Builds the reward scroll around the Elmt_RewardUI template, hooks the two buttons, and
        /// points the static receive callback shared by all reward rows at this window.
        /// </summary>
        void Awake()
        {
            m_layout_MainGOs = GetGOs(new string[]
            {
                 "Btn_Allreceive",
                 "Btn_close",

                 "SteamStart_Mask",
                 "Frame_dailymission",

                 "Tip_all_receive",
                 "Btn_Allreceiveoff",
                 "Tip_Text_Reward",
            });

            LoopVerticalScrollRect tmpLoopRole = Layout(eMain.Scroll_RewardLayout).AddComponent<LoopVerticalScrollRect>().InitLoopScrollRect(Layout(eMain.Elmt_RewardUI), (iElmtTrans, iIdx) => OnScrollUpdate_RewardUI(iElmtTrans, iIdx));
            m_loop_RewardScroll = tmpLoopRole;

            Layout(eMain.Click_OnekeyReceive).AddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_OnekeyToReceive();
            Layout(eMain.Click_OffActive).AddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_OffActive();

            // The template is made inactive before the row component is added, so it does not run
            // as a visible row itself; OnScrollUpdate_RewardUI activates each cell when it first
            // fills it.
            Layout(eMain.Elmt_RewardUI).SetActive(false);
            Layout(eMain.Elmt_RewardUI).AddComponent<Element_RewardUI>();
            // This callback is static, so every Element_RewardUI row sends single claims through
            // this window's OnRequest_Receive.
            Element_RewardUI.SetClickReceiveEvent((iLibraryRecord) =>
            {
                OnRequest_Receive(iLibraryRecord);
            });
        }
        void Start()
        {
            ExtendFunction.SetText(GetGO(Layout(eMain.Click_OnekeyReceive).transform, "Text"), eGameText.UIPhrase.Global.one_btn, GetGameText(eGameText.UIPhrase.Mail.receive));
        }
        /// <summary>
        /// Called by the loop scroll for each visible cell; iIdx indexes m_lzt_LibraryRecord, which
        /// is why totalCount is set from that list's Count.
        /// </summary>
        void OnScrollUpdate_RewardUI(Transform iElmtTrans, int iIdx)
        {
            if (iElmtTrans.gameObject.activeSelf == false) iElmtTrans.gameObject.SetActive(true);

            iElmtTrans.GetComponent<Element_RewardUI>().OnSettingLayout(m_lzt_LibraryRecord[iIdx]);
        }
        void OnClick_OffActive()
        {
            this.gameObject.SetActive(false);
        }
        /// <summary>
        /// Shows the loading view until the server answers. Then it shows the reward popup,
        /// re-sorts the type's records, redraws the rows and updates the one-key button state.
        /// </summary>
        void OnRequest_Receive(LibraryRecord iLibraryRecord)
        {
            Singleton<LoadingViewModule>.Ins.Loading(true, false);
            Singleton<RoleLibraryNetWorkModule>.Ins.Request_AccumulateReward(iLibraryRecord, (iGetObj) =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
                Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(iGetObj, false, null, null, GlobalUIModule.eCongratutualType.CongratutualGet);
                // Sorting comes before RefillCells so the redrawn rows show the new order;
                // totalCount is left as set in OnSettingLayout.
                Singleton<RoleLibraryNetWorkModule>.Ins.SortRecord_SetNextTrarget(m_libraryType);
                m_loop_RewardScroll.RefillCells();
                OnUpdateState_OneKey();
            });
        }
        void OnClick_OnekeyToReceive()
        {
            // With no red dot on the type nothing is claimable, so the request is not sent.
            if (m_libraryType.IsRedDot() == false)
            {
                return;
            }

            Singleton<RoleLibraryNetWorkModule>.Ins.Request_OneKeyToRecevieReward(m_libraryType, () =>
             {
                 m_loop_RewardScroll.RefillCells();
                 OnUpdateState_OneKey();
             });
        }
        /// <summary>
        /// The red dot and the off-state overlay always show opposite states. Once this type has
        /// nothing left to claim, the main screen re-checks both of its red dots and may clear the
        /// home-page one.
        /// </summary>
        void OnUpdateState_OneKey()
        {
            Layout(eMain.UI_RedDot_OneKey).SetActive(m_libraryType.IsRedDot());
            Layout(eMain.UI_OffState_OneKey).SetActive(!m_libraryType.IsRedDot());
            if (m_libraryType.IsRedDot() == false) OnUpdateMainRedDot();
        }


        #region API
        public void OnActive()
        {
            this.gameObject.SetActive(true);
        }
        /// <summary>
        /// Call after OnActive. Order matters: the static current value must be stored before
        /// RefillCells, because every row compares against it when it draws.
        /// </summary>
        public void OnSettingLayout(eGameText.UIPhrase.RoleLibraryUI iRoleLibraryUI, LibraryType iLibraryType)
        {
            m_libraryType = iLibraryType;

            ExtendFunction.SetText(Layout(eMain.Txt_Tip_Reward), iRoleLibraryUI);
            Element_RewardUI.SetCurrentValue(iLibraryType.CurrentValue);

            OnUpdateState_OneKey();

            // The row count is taken from the record list as it stands now; a type with no records
            // gives an empty scroll.
            m_lzt_LibraryRecord = m_libraryType.Lzt_Record;
            m_loop_RewardScroll.totalCount = m_lzt_LibraryRecord.Count;
            m_loop_RewardScroll.RefillCells();
        }
        /// <summary>
        /// Relies on SetUnderWhichMainUI having been called with a RoleLibrary_Main, which the main
        /// Awake does.
        /// </summary>
        private void OnUpdateMainRedDot()
        {
            (m_underWhichMainUI as RoleLibrary_Main).OnUpdateRedDot();
        }
        #endregion

    }
    #endregion
    #endregion Layout

    /// <summary>
    /// Filled in Awake; slot positions follow the eMain member order.
    /// </summary>
    GameObject[] m_layout_MainGOs;
    GameObject Layout(eMain ieMain)
    {
        return m_layout_MainGOs[(int)ieMain];
    }
    /// <summary>
    /// Both red dot getters look the child up by name on each call, so OnUpdateRedDot finds it
    /// again for every check.
    /// </summary>
    GameObject RedDotGO_Star()
    {
        return GetGO(Layout(eMain.Click_Reward_Star).transform, "Globle_tip");
    }
    GameObject RedDotGO_Power()
    {
        return GetGO(Layout(eMain.Click_Reward_Power).transform, "Globle_tip");
    }
    RoleMainModule m_roleModule;
    RoleLibraryNetWorkModule m_libraryNet;

    LoopVerticalScrollRect m_loop_RoleScroll;
    Window_Reward m_window_RequestReward;

    /// <summary>
    /// Record types for the accumulated-star and accumulated-power totals, fetched once in Awake
    /// and shared with the reward window whenever it is opened.
    /// </summary>
    LibraryType m_recordType_Star;
    LibraryType m_recordType_Power;

    /// <summary>
    /// Keyed by element; only elements with at least one role receive an entry, and each list keeps
    /// the order of the settings data.
    /// </summary>
    Dictionary<eAttributes, List<RoleMain>> m_dic_AllRoleClassByElementType;
    /// <summary>
    /// The list currently shown in the role scroll, replaced on every element switch;
    /// OnScrllUpdate_ElementRoleUI indexes into it.
    /// </summary>
    List<RoleMain> m_lzt_ReviewRoleByElement;

    #region Overwrite
    public override void OnCreateUISend(params object[] iObject)
    {
    }
    /// <summary>
    /// Both close paths run this first so global settings are told the view is being destroyed
    /// before it goes.
    /// </summary>
    void OnCloseSetting()
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, new object[] { eSettingState.OnDestroy });
    }
    /// <summary>
    /// Destroys the GameObject directly, whereas the Esc path goes through DesrtoyUIView_MySelf.
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        OnCloseSetting();
        UnityEngine.Object.Destroy(this.gameObject);
    }
    public override void OnEscKeyCalled()
    {
        OnCloseSetting();
        DesrtoyUIView_MySelf(new object[0]);
    }
    public override void OnUIMessage(params object[] iObject)
    {
    }
    /// <summary>
    /// Ignores which UI closed and its arguments, and only reapplies the global settings in the
    /// OnUpdate state.
    /// </summary>
    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, new object[] { eSettingState.OnUpdate });
    }
    #endregion

    #region Event
    void Awake()
    {
        // The names must stay in the same order as eMain, since Layout reads this array by enum
        // position.
        m_layout_MainGOs = GetGOs(new string[]
        {
             "Btn_Wind",
             "Btn_Stone",
             "Btn_Water",
             "Btn_Fire",
             "Btn_Light",
             "Btn_Dark",
             "Btn_00",


             "Btn_Star",
             "Btn_Power",

             "Window",

             "Role_Mask",
             "Type_Mask",

             "contentCopy",
             "Bar_Star",

             "StarTitle_Text",
             "Tip_Text_Star",
             "NumberLText",
             "NumberRText",

             "PowerTitle_Text",
             "Power_Text",

        });

        m_roleModule = Singleton<RoleMainModule>.Ins;
        m_libraryNet = Singleton<RoleLibraryNetWorkModule>.Ins;

        m_recordType_Star = m_libraryNet.ToRecrodType_Star();
        m_recordType_Power = m_libraryNet.ToRecrodType_Power();

        // Each visible role cell is filled through OnScrllUpdate_ElementRoleUI from
        // m_lzt_ReviewRoleByElement.
        LoopVerticalScrollRect tmpLoopRole = Layout(eMain.Scroll_RoleLayout).AddComponent<LoopVerticalScrollRect>().InitLoopScrollRect(Layout(eMain.Elmt_RoleUI), (iElmtGO, iIdx) => OnScrllUpdate_ElementRoleUI(iElmtGO, iIdx));
        m_loop_RoleScroll = tmpLoopRole;


        // The reward window component is added once and reused for both star and power rewards;
        // OnSettingLayout switches its content.
        m_window_RequestReward = Layout(eMain.Window_Reward).AddComponent<Window_Reward>();

        ReturnBtnScript m_returnBtnScript = CreateReturnButton_AndAutoAddParent().AddComponent<ReturnBtnScript>();
        m_returnBtnScript.SetInfoBtnStatus(true);
        m_returnBtnScript.SetReturnBtnTitleName(Singleton<SystemOpenModule>.Ins.GetSystemIDName(eSystemIDData.RoleLibrary));
        // Closing through the return button goes through OnEscKeyCalled, so global settings are
        // reset the same way as with the Esc key.
        m_returnBtnScript.AddReturnBtnCloseEvent(OnClick_ReturnToHomePage);
        m_returnBtnScript.AddInfoBtnEvent(() => OnClick_IntoSystemTutorial(), "-1");
        CreateHomeButton_AndAutoAddParent();

        #region Event
        // The static click event is registered before any element button exists, so every button
        // added below reports to OnClick_SwitchElementType.
        ElementTypeBtn.SetClickEvent((iElementTypeBtn) => OnClick_SwitchElementType(iElementTypeBtn));
        // Adding the component to an active GameObject runs its Awake at once in Unity, so the
        // label layout exists when SetElement writes the text.
        OnInitialElementTypeBtn(eMain.Click_Fire, eGameText.UIPhrase.ElementEffectUI.fire);
        OnInitialElementTypeBtn(eMain.Click_Earth, eGameText.UIPhrase.ElementEffectUI.earth);
        OnInitialElementTypeBtn(eMain.Click_Wind, eGameText.UIPhrase.ElementEffectUI.wind);
        OnInitialElementTypeBtn(eMain.Click_Water, eGameText.UIPhrase.ElementEffectUI.water);
        OnInitialElementTypeBtn(eMain.Click_Holy, eGameText.UIPhrase.ElementEffectUI.holy);
        OnInitialElementTypeBtn(eMain.Click_Dark, eGameText.UIPhrase.ElementEffectUI.dark);
        OnInitialElementTypeBtn(eMain.Click_None, eGameText.UIPhrase.ElementEffectUI.none);

        SetClickComponent(eMain.Click_Reward_Star, () => OnClick_IntoAccumulateStarReward());
        SetClickComponent(eMain.Click_Reward_Power, () => OnClick_IntoAccumulatePowerReward());

        #endregion

        // Gives the reward window its parent reference, which OnUpdateMainRedDot casts back to
        // this class.
        m_window_RequestReward.SetUnderWhichMainUI(this);

        #region damo

        // The template is hidden before the row component is added; cells are switched on when
        // first filled.
        Layout(eMain.Elmt_RoleUI).SetActive(false);
        Layout(eMain.Elmt_RoleUI).AddComponent<Element_RoleUI>();

        #endregion
    }

    /// <summary>
    /// Sets static texts, groups all configured roles by element, and fills the star and power
    /// totals and the star bar. It then refreshes the red dots, selects the first element button
    /// and signals that setup is done.
    /// </summary>
    void Start()
    {
        ExtendFunction.SetText(Layout(eMain.Txt_StarTitle), eGameText.UIPhrase.RoleLibraryUI.accumulate_star);
        ExtendFunction.SetText(Layout(eMain.Txt_PowerTile), eGameText.UIPhrase.RoleLibraryUI.accumulate_power);
        ExtendFunction.SetText(Layout(eMain.Txt_Tip_AccumulateStar), eGameText.UIPhrase.RoleLibraryUI.tip_accumulate_star_1);
        ExtendFunction.SetText(GetGO(Layout(eMain.Click_Reward_Star).transform, "Text"), eGameText.UIPhrase.RoleLibraryUI.reward_star);
        ExtendFunction.SetText(GetGO(Layout(eMain.Click_Reward_Power).transform, "Text"), eGameText.UIPhrase.RoleLibraryUI.reward_power);

        //GetAllRole
        List<RoleInfoData> tmpAllRole = Singleton<SettingsModule>.Ins.GetSettingsData<RoleInfoData>();
        m_dic_AllRoleClassByElementType = new Dictionary<eAttributes, List<RoleMain>>();
        int tmpOwnRoleCount = 0;
        foreach (var iRoleInfoData in tmpAllRole)
        {
            // Only settings entries with a positive initialRoleMainID are listed and counted
            // toward the star total.
            if (iRoleInfoData.initialRoleMainID > 0)
            {
                RoleMain tmpRoleMain = m_roleModule.GetRoleByInfoID(iRoleInfoData.roleID);
                // A negative serialID marks a role the player does not hold (rows show it in the
                // not-owned state); its power is checked with true before it is shown.
                if (tmpRoleMain.serialID < 0)
                {
                    tmpRoleMain.CheckRolePower(true);
                }
                // Counts every listed role, held or not, so the star total covers the whole
                // library.
                tmpOwnRoleCount += 1;
                List<RoleMain> tmpRoleClasses;
                if (m_dic_AllRoleClassByElementType.TryGetValue(tmpRoleMain.RoleDataSetting.RoleElement, out tmpRoleClasses))
                {
                    tmpRoleClasses.Add(tmpRoleMain);
                }
                else
                {
                    // The first role of an element creates that element's list, with room for 10
                    // before it grows.
                    m_dic_AllRoleClassByElementType.Add(tmpRoleMain.RoleDataSetting.RoleElement, new List<RoleMain>(10) { tmpRoleMain });
                }
            }
        }

        ExtendFunction.SetText(Layout(eMain.Txt_PowerValue), m_recordType_Power.CurrentValue.ToString());
        ExtendFunction.SetText(Layout(eMain.Txt_CurrentStar), m_recordType_Star.CurrentValue.ToString());
        // Maximum stars is the listed role count times the per-role constant; for example, 12
        // roles with a constant of 5 give 60.
        int tmpTotalStar = tmpOwnRoleCount * RPS_Const.ROLE_STAR_COUNT;
        ExtendFunction.SetText(Layout(eMain.Txt_TotalStar), eGameText.UIPhrase.Global.fraction2, tmpTotalStar.ToString());

        // Fill is current over total stars; with 30 current stars out of 60 the bar is half full.
        SetImageFillment(Layout(eMain.UI_Bar_AccumulateStar).GetComponent<Image>(), (float)m_recordType_Star.CurrentValue / (float)tmpTotalStar);

        OnUpdateRedDot();

        // Picks whichever button is first in the type scroll's content, by hierarchy order rather
        // than by the order the buttons were set up above; nothing is selected if the content has
        // no children.
        ElementTypeBtn tmpFirstChildBtn = GetFirstChildElementType();
        if (tmpFirstChildBtn)
        {
            OnSetLastReviewElement(tmpFirstChildBtn);
        }

        UIInitEnd();
    }
    #endregion
    #region Purpose Function
    /// <summary>
    /// The default "-1" tells SetElement to leave the button's InputID as it is.
    /// </summary>
    void OnInitialElementTypeBtn(eMain ieMain_Click, eGameText.UIPhrase.ElementEffectUI ieElementEffectUI, string iInputId = "-1")
    {
        ElementTypeBtn tmpElementTypeBtn = Layout(ieMain_Click).AddComponent<ElementTypeBtn>();
        tmpElementTypeBtn.SetElement(ieElementEffectUI, iInputId);
    }

    /// <summary>
    /// Returns null when the content has no children or the first child has no ElementTypeBtn.
    /// </summary>
    ElementTypeBtn GetFirstChildElementType()
    {
        Transform tmpContent = Layout(eMain.Scroll_TypeLayout).GetComponent<ScrollRect>().content;
        if (tmpContent.childCount > 0)
        {
            return tmpContent.GetChild(0).GetComponent<ElementTypeBtn>();
        }
        return null;
    }
    #region 功能
    /// <summary>
    /// 取得ClickBtn腳本元件，並且能設定內容物
    /// </summary>
    /// <param name="iClickGo"></param>
    /// <param name="iInputId"></param>
    /// <returns></returns>
    BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId)
    {
        // Reuses an existing BtnClickEvent if there is one, and writes InputID only when it
        // differs.
        BtnClickEvent tmpClickBtn = iClickGo.GetorAddComponent<BtnClickEvent>();
        if (tmpClickBtn.InputID != iInputId) tmpClickBtn.InputID = iInputId;
        return tmpClickBtn;
    }
    /// <summary>
    /// 設定常用的點擊器
    /// </summary>
    /// <param name="ieMain"></param>
    /// <param name="iClickAction">回調用的動作</param>
    /// <param name="iInputId"></param>
    void SetClickComponent(eMain ieMain, Action iClickAction, string iInputId = "-1")
    {
        // Wraps the action so the click handler invokes it without arguments.
        GetClickBtn_AndSetInputId(Layout(ieMain), iInputId).OnBtnClickCall = () => iClickAction();
    }

    /// <summary>
    /// An element with no characters has no dictionary entry, so it shows an empty list, since
    /// only elements with at least one character get an entry.
    /// </summary>
    void OnRefillCell()
    {
        if (!m_dic_AllRoleClassByElementType.TryGetValue(m_current_ReviewElement.eElememtType, out m_lzt_ReviewRoleByElement))
            m_lzt_ReviewRoleByElement = new List<RoleMain>();
        // totalCount must be set before RefillCells so the scroll asks only for indexes inside the
        // new list.
        m_loop_RoleScroll.totalCount = m_lzt_ReviewRoleByElement.Count;
        m_loop_RoleScroll.RefillCells();
    }
    /// <summary>
    /// The template is inactive, so a cell is activated the first time it is filled, then bound to
    /// the role at iIdx.
    /// </summary>
    void OnScrllUpdate_ElementRoleUI(Transform iElmtGO, int iIdx)
    {
        if (iElmtGO.gameObject.activeSelf == false) iElmtGO.gameObject.SetActive(true);

        iElmtGO.GetComponent<Element_RoleUI>().OnSettingLayout(m_lzt_ReviewRoleByElement[iIdx]);
    }

    #endregion
    #endregion Purpose Function

    #region Func

    #region 教學區

    /// <summary>
    /// 返回按鈕點擊
    /// </summary>
    void OnClick_ReturnToHomePage()
    {
        //# 音效
        PlaySE("02_ClickBack");
        // Plays the back sound, then closes the same way as the Esc key.
        OnEscKeyCalled();
    }

    /// <summary>
    /// 角色系統 Tutorial Btn
    /// </summary>
    void OnClick_IntoSystemTutorial()
    {
        //# 音效
        PlaySE("01_ClickInto");

        // Loading stays on until the rule UI has been created and filled with the library guide
        // title and content.
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Rule>("Global_MainUI_rule", (iUIView) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            iUIView.ShowRuleView(GetGameText(eGameText.GuideSentence.role_library_Title_1), GetGameText(eGameText.GuideSentence.role_library_Content_1));
        });
    }

    #endregion 教學區

    #region OnRequest

    /// <summary>
    /// Both reward buttons open the same window and differ only in tip text and record type.
    /// </summary>
    void OnClick_IntoAccumulateStarReward()
    {
        m_window_RequestReward.OnActive();
        m_window_RequestReward.OnSettingLayout(eGameText.UIPhrase.RoleLibraryUI.tip_accumulate_star_2, m_recordType_Star);
    }
    void OnClick_IntoAccumulatePowerReward()
    {
        m_window_RequestReward.OnActive();
        m_window_RequestReward.OnSettingLayout(eGameText.UIPhrase.RoleLibraryUI.tip_accumulate_power, m_recordType_Power);
    }

    void OnClick_SwitchElementType(ElementTypeBtn iElementTypeBtn)
    {
        OnSetLastReviewElement(iElementTypeBtn);
    }
    #endregion OnRequest

    #endregion Func

    #region *** ## View Start
    /// <summary>最後審查視圖指名器</summary>
    ElementTypeBtn m_current_ReviewElement;
    /// <summary>
    /// Selecting the button already selected does nothing. Otherwise the old checkmark is turned
    /// off, the new one on, and the role list is refilled for the new element. The null check
    /// covers the first selection from Start.
    /// </summary>
    void OnSetLastReviewElement(ElementTypeBtn iElementTypeBtn)
    {
        if (m_current_ReviewElement != iElementTypeBtn)
        {
            if (m_current_ReviewElement != null)
            {
                m_current_ReviewElement.OffState();
            }
            m_current_ReviewElement = iElementTypeBtn;
            m_current_ReviewElement.OnState();

            OnRefillCell();
        }
    }

    /// <summary>
    /// Each red dot follows IsRedDot of its record type. When both end up hidden, the home-page red
    /// dot for this system is removed; it is never added back here.
    /// </summary>
    public void OnUpdateRedDot()
    {
        RedDotGO_Star().SetActive(m_recordType_Star.IsRedDot());
        RedDotGO_Power().SetActive(m_recordType_Power.IsRedDot());
        if (!RedDotGO_Star().activeSelf && !RedDotGO_Power().activeSelf)
        {
            Singleton<RedDotModule>.Ins.RemoveHomePageRedDot(eSystemIDData.RoleLibrary);
        }
    }

    #region 圖鑑按鈕設定
    /// <summary>
    /// Toggle-style element filter button. It keeps its element, shows a checkmark when selected,
    /// and reports clicks through one static callback shared by all instances.
    /// </summary>
    private class ElementTypeBtn : SubUIBase
    {
        class OnOffBtnLayout
        {
            GameObject m_onState;
            GameObject m_txtGobj;

            public OnOffBtnLayout(GameObject iOnState, GameObject iTxtGobj)
            {
                m_onState = iOnState;
                m_txtGobj = iTxtGobj;

                // A new layout starts unchecked, so only an OnState call marks a button as
                // selected.
                OffState();
            }

            public void OnState()
            {
                m_onState.SetActive(true);
            }
            public void OffState()
            {
                m_onState.SetActive(false);
            }

            public void SetLableTxt(string iTxt)
            {
                ExtendFunction.SetText(m_txtGobj, iTxt);
            }
        }

        OnOffBtnLayout m_OnOffBtnLayout;

        eAttributes m_eAttributes;
        eGameText.UIPhrase.ElementEffectUI m_eElementEffectUI;

        /// <summary>
        /// Static and shared by every button; set through SetClickEvent, and it must be set before
        /// any button is clicked.
        /// </summary>
        private static Action<ElementTypeBtn> m_stc_ClickEvent;

        void Awake()
        {
            m_OnOffBtnLayout = new OnOffBtnLayout(GetGO("Checkmark"), GetGO("Text"));

            this.gameObject.AddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_SelectedType();
        }
        void OnClick_SelectedType()
        {
            //# 音效
            PlaySE("03_SwitchPage");

            // Passes this button to the shared handler, which makes it the selected element in the
            // main screen.
            m_stc_ClickEvent(this);
        }

        /// <summary>
        /// Maps the UI text key to the element used as the role dictionary key; holy maps to Light,
        /// and none or any other key maps to None.
        /// </summary>
        eAttributes To_eAttributes()
        {
            switch (m_eElementEffectUI)
            {
                case eGameText.UIPhrase.ElementEffectUI.none:
                default:
                    return eAttributes.None;
                case eGameText.UIPhrase.ElementEffectUI.fire:
                    return eAttributes.Fire;
                case eGameText.UIPhrase.ElementEffectUI.earth:
                    return eAttributes.Earth;
                case eGameText.UIPhrase.ElementEffectUI.wind:
                    return eAttributes.Wind;
                case eGameText.UIPhrase.ElementEffectUI.water:
                    return eAttributes.Water;
                case eGameText.UIPhrase.ElementEffectUI.holy:
                    return eAttributes.Light;
                case eGameText.UIPhrase.ElementEffectUI.dark:
                    return eAttributes.Dark;

            }
        }
        #region API
        /// <summary>
        /// Stores the text key, derives the element from it and sets the label from the game text.
        /// A "-1" id leaves the click component's InputID unchanged.
        /// </summary>
        public void SetElement(eGameText.UIPhrase.ElementEffectUI ieElementEffectUI, string iInputID)
        {
            m_eElementEffectUI = ieElementEffectUI;
            m_eAttributes = To_eAttributes();
            m_OnOffBtnLayout.SetLableTxt(GetGameText(m_eElementEffectUI));
            if (!iInputID.Equals("-1")) SetInputID(iInputID);
        }

        void SetInputID(string iInputID)
        {
            this.gameObject.GetComponent<BtnClickEvent>().InputID = iInputID;
        }

        public eAttributes eElememtType
        {
            get { return m_eAttributes; }
        }
        public void OnState()
        {
            m_OnOffBtnLayout.OnState();
        }
        public void OffState()
        {
            m_OnOffBtnLayout.OffState();
        }

        public static void SetClickEvent(Action<ElementTypeBtn> iClickEvent)
        {
            m_stc_ClickEvent = iClickEvent;
        }
        #endregion

    }
    #endregion

    #endregion *** ## View End

    #region *** 角色單位View Start

    #region 子對象
    /// <summary>
    /// One role row: it shows name, power label, power value and a cached icon, and opens the role
    /// tip popup when either the row or the icon is tapped.
    /// </summary>
    private class Element_RoleUI : SubUIBase
    {
        /// <summary>
        /// 角色名稱
        /// </summary>
        GameObject m_txt_Name;
        /// <summary>
        /// 角色戰力 - 字標
        /// </summary>
        GameObject m_txt_Power;
        /// <summary>
        /// 角色戰力 - 數值
        /// </summary>
        GameObject m_txt_PowerValue;

        CacheRoleIcon_SubUI m_cacheRoleIcon;

        /// <summary>
        /// 紀錄目前預覽角色
        /// </summary>
        RoleMain m_reviewRole;

        RoleMainIcon m_roleIcon;

        /// <summary>
        /// The cached icon can be handed back on each SetRole, so this flag makes sure the icon
        /// click handler is added only once per row.
        /// </summary>
        bool m_initial = true;

        void Awake()
        {
            m_cacheRoleIcon = GetGO("Icon_Root").AddComponent<CacheRoleIcon_SubUI>();

            m_txt_Name = GetGO("Text_Name");
            m_txt_Power = GetGO("Text_Power");
            m_txt_PowerValue = GetGO("Text_Number");

            GetGO("Main").AddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_IntoDetailLibrary();
        }
        /// <summary>
        /// Puts the icon back into the not-owned state when the row is disabled; it uses the icon
        /// stored by the last SetRole callback.
        /// </summary>
        void OnDisable()
        {
            m_roleIcon.SetNotOwnRoleStatus();
        }
        void OnClick_IntoDetailLibrary()
        {
            Singleton<LoadingViewModule>.Ins.Loading(true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_LongPress_Tip_Role>("Role1_HeroTip", (iRoleIllustrationUI) =>
            {
                iRoleIllustrationUI.LongPressReviewRole(m_reviewRole);
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        }


        #region API
        public void OnSettingLayout(RoleMain iRole)
        {
            // Kept so the click handlers, which run later, open the tip popup for the role this
            // row shows now.
            m_reviewRole = iRole; //**** 重要!!軸心點，當點進去會動向此
            ExtendFunction.SetText(m_txt_Name, iRole.Name_byQuality);
            ExtendFunction.SetText(m_txt_Power, eGameText.UIPhrase.Global.fighting_power);
            ExtendFunction.SetText(m_txt_PowerValue, iRole.RolePower.ToString());
            // The icon is set up in the callback; roles with a negative serialID are drawn as not
            // owned.
            m_cacheRoleIcon.SetRole(iRole, (iRoleIcon) =>
            {
                m_roleIcon = iRoleIcon;
                iRoleIcon.SetIconType_Role(false);
                if (iRole.serialID < 0)
                {
                    iRoleIcon.SetNotOwnRoleStatus();
                }
                if (m_initial)
                {
                    iRoleIcon.gameObject.AddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_IntoDetailLibrary();
                    m_initial = false;
                }
            });

        }
        #endregion
    }
    #endregion

    #endregion *** 角色單位View End

    #region *** 獎勵物品欄View Start

    #region 子對象
    /// <summary>
    /// One milestone row in the reward window. It draws progress against a static current value
    /// shared by all rows and sends claims through a static callback.
    /// </summary>
    private class Element_RewardUI : SubUIBase
    {
        enum eMain
        {
            Click_Receive,
            UI_Received,
            UI_CantReceive,
            UI_Bar,

            Root_Reward,

            Txt_Name,

            Txt_BarNumber,
            Txt_Btn_Receive,

        }
        GameObject[] m_layout_MainGOs;
        GameObject Layout(eMain ieMain)
        {
            return m_layout_MainGOs[(int)ieMain];
        }

        //item
        CacheIcon_SubUI m_cacheIcon;

        /// <summary>
        /// 紀錄目前預覽角色
        /// </summary>
        LibraryRecord m_roleRecord;

        /// <summary>
        /// Set by Window_Reward.OnSettingLayout before the rows are drawn; all rows compare their
        /// targets against this one value.
        /// </summary>
        static int m_stc_CurrentValue;
        static Action<LibraryRecord> m_stc_OnReceiveEvent;

        /// <summary>
        /// Names must follow the eMain order, since Layout indexes by enum position.
        /// </summary>
        void Awake()
        {
            m_layout_MainGOs = GetGOs(new string[]
            {
                 "Btn_receive",
                 "Recieved",
                 "Btn_receiveoff",
                 "Bar",

                  "Icon_Root",

                 "Text_titlemission",
                 "Text_number",
                 "Strengthen_Text",
            });

            Layout(eMain.Click_Receive).AddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_Receive();
            m_cacheIcon = Layout(eMain.Root_Reward).AddComponent < CacheIcon_SubUI>();
        }
        void Start()
        {
            ExtendFunction.SetText(Layout(eMain.Txt_Btn_Receive), eGameText.UIPhrase.Mail.receive);
        }

        void OnClick_Receive()
        {
            PlaySE("04_ClickToUse1");

            // The receive button stays visible under the cant-receive overlay, so the claim is
            // sent only while that overlay is hidden.
            if (Layout(eMain.UI_CantReceive).activeSelf == false)
            {
                m_stc_OnReceiveEvent(m_roleRecord);
            }
        }

        #region API
        /// <summary>
        /// Three display states follow from the current value and the record: below the target,
        /// reached but not yet received, and received.
        /// </summary>
        public void OnSettingLayout(LibraryRecord iRoleRecord)
        {
            m_roleRecord = iRoleRecord;
            ExtendFunction.SetText(Layout(eMain.Txt_Name), m_roleRecord.Name);

            bool tmpIsReceived = false;
            bool tmpIsCantReceive = true;
            // Progress is capped at the target; with current 45 and target 30 the bar shows 30/30
            // and is full, while current 10 shows 10/30.
            int tmpBarValue = m_stc_CurrentValue;

            // Reaching the target exactly counts as met; only then is the received flag read and
            // the overlay removed.
            if (m_stc_CurrentValue >= m_roleRecord.GetTargetValue())
            {
                tmpBarValue = m_roleRecord.GetTargetValue();
                tmpIsReceived = m_roleRecord.IsReceived();
                tmpIsCantReceive = false;
            }

            ExtendFunction.SetText(Layout(eMain.Txt_BarNumber), GetGameText(eGameText.UIPhrase.Global.fraction3, tmpBarValue, m_roleRecord.GetTargetValue()));
            SetImageFillment(Layout(eMain.UI_Bar).GetComponent<Image>(), (float)tmpBarValue / (float)m_roleRecord.GetTargetValue());

            // Below target the receive button stays visible with the overlay on top; once
            // received, the button hides and the received mark shows.
            Layout(eMain.Click_Receive).SetActive(!tmpIsReceived);
            Layout(eMain.UI_Received).SetActive(tmpIsReceived);
            Layout(eMain.UI_CantReceive).SetActive(tmpIsCantReceive);


            // The amount is written only when the preview icon is an ItemIcon; other icon types
            // are left as SetIcon built them.
            m_cacheIcon.SetIcon(m_roleRecord.ToPreviewReward(), (iIcon) =>
             {
                 if (iIcon is ItemIcon)
                 {
                     (iIcon as ItemIcon).SetNum(m_roleRecord.GetRewardAmount());
                 }
             });
        }
        public static void SetCurrentValue(int iCurrentValue)
        {
            m_stc_CurrentValue = iCurrentValue;
        }
        /// <summary>
        /// Only one handler is kept for all rows; a later call replaces the earlier one.
        /// </summary>
        public static void SetClickReceiveEvent(Action<LibraryRecord> iClickReceiveEvent)
        {
            m_stc_OnReceiveEvent = iClickReceiveEvent;
        }
        #endregion
    }
    #endregion

    #endregion *** 獎勵物品欄View End


}
