/*
 * Runs the alliance hub screen. Awake looks up layout objects and buttons by name and wires each
 * button through SetClickEvent. Most buttons create their sub-UI once with CreateSubUI, parent it
 * to a root layout and hand it this object, then reactivate it on later clicks. m_domain holds the
 * last server snapshot, which sub-UIs read through the public getters. Sub-UIs call
 * SetToSecondLayer to hide the hub and SetToFirstLayer to restore it, which reloads domain and
 * lobby data. m_redDot is only assigned in SetSystemClickRedDot, so the red-dot methods and
 * OnDestroy depend on that call having run first.
 */
using UnityEngine;
public class Alliance_SubUI_Domain : SubUIBase
{
    /// <summary>
    /// Each value indexes m_layout_MainGOs, so the order must match the name array in Awake:
    /// Group_Domain is index 0 and maps to "Alliance_domain".
    /// </summary>
    private enum eMain { Group_Domain, SubUIRoot_Lobby, SubUIRoot_Donate, SubUIRoot_Pit, SubUIRoot_Box, SubUIRoot_Rank,
        Txt_Title_Board, Txt_Title_Lobby, Txt_Title_Donate, Txt_Title_Battle, Txt_Title_Rank, Txt_Title_Store, Txt_Title_Pit, Txt_Title_Box, }

    /// <summary>
    /// Each value indexes m_layout_ClickGOs in the same order as the button names in Awake. Some
    /// features have two buttons (icon and label) that share one action.
    /// </summary>
    private enum eClick { Click_Lobby, Click_Lobby_lable, Click_Donate, Click_Donate_lable, Click_Board, Click_Rank, Click_Store, Click_Battle, Click_Battle_lable, Click_MinePit, Click_Box }

    /// <summary>
    /// Filled once in Awake by name lookup and read only through Layout() and Click().
    /// </summary>
    private GameObject[] m_layout_MainGOs;
    private GameObject[] m_layout_ClickGOs;

    /// <summary>
    /// Cache for the MainUI property, null until that property is first read.
    /// </summary>
    private Alliance_MainUI m_mainUI;
    /// <summary>
    /// Shared red-dot state that decides which NewTip markers show and whether OnDestroy clears the
    /// main UI's system dot.
    /// </summary>
    private AllianceNetWorkModule.RedDotParse m_redDot;

    /// <summary>
    /// Render-texture camera created in Start, kept inactive until OnActiveRTCamera and destroyed
    /// in OnDestroy; it stays null until the creation callback runs.
    /// </summary>
    private GameObject m_RTCamera_Lobby;

    /// <summary>
    /// Kept as a field, unlike the other sub-UIs held in closure locals, because board edits and
    /// OnUpdateAllianceBaseInfo also need to reach the lobby.
    /// </summary>
    private Alliance_SubUI_Lobby m_lobbyView;

    /// <summary>
    /// Set by SetToSecondLayer; SetToFirstLayer tests its runtime type to choose which sub-UI to
    /// close.
    /// </summary>
    private SubUIBase m_currentReviewSubUI;
    private bool m_isOnSecondLayer;

    /// <summary>
    /// Last snapshot from Require_DomainInfo. The getters below read it directly, so they need a
    /// response to have arrived.
    /// </summary>
    private AllianceNetWorkModule.Domain m_domain;
    #region UI元件


    private GameObject Layout(eMain ieMain)
    {
        return m_layout_MainGOs[(int)ieMain];
    }
    private GameObject Click(eClick ieClick)
    {
        return m_layout_ClickGOs[(int)ieClick];
    }
    private GameObject RedDot(eClick ieClick)
    {
        // Each button's red-dot marker is its child named "NewTip".
        return GetGO(Click(ieClick).transform, "NewTip");
    }
    #endregion UI元件

    #region 變數
    private Alliance_MainUI MainUI
    {
        get
        {
            if (m_mainUI == null)
            {
                // The `as` cast gives null if the owning main UI is another type; while the cache
                // is null the cast is retried on every read.
                m_mainUI = m_underWhichMainUI as Alliance_MainUI;
            }
            return m_mainUI;
        }
    }

    public AllianceNetWorkModule AllianceNet
    {
        get { return MainUI.AllianceNet; }
    }
    #endregion 變數
    #region Method：Loading

    private void OnLoading()
    {
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
    }

    private void OffLoading()
    {
        Singleton<LoadingViewModule>.Ins.Loading(false, false);
    }
    #endregion
    #region Method：Click
    /// <summary>
    /// Reuses an existing BtnClickEvent or adds one, and writes InputID only when it differs.
    /// </summary>
    private BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId)
    {
        BtnClickEvent _btn = iClickGo.GetorAddComponent<BtnClickEvent>();
        if (_btn.InputID != iInputId)
        {
            _btn.InputID = iInputId;
        }
        return _btn;
    }

    /// <summary>
    /// Replaces any earlier click handler on the button. "-1" is the default input id when the
    /// caller passes none.
    /// </summary>
    private void SetClickEvent(eClick ieClick, System.Action iClickAction, string iInputId = "-1")
    {
        GetClickBtn_AndSetInputId(Click(ieClick), iInputId).OnBtnClickCall = () =>
        {
            // Order per click: sound, then the return caption for this button, then the feature
            // action.
            PlaySE("01_ClickInto");
            MainUI.SetReturnTxt(ToReturnTxt(ieClick));
            iClickAction.Invoke();
        };
    }

    /// <summary>
    /// Buttons without a case fall back to the generic alliance caption. For example,
    /// Click_Lobby_lable is not listed, so clicking the lobby label sets "alliance" while the lobby
    /// icon sets title_lobby.
    /// </summary>
    private eGameText.UIPhrase.AllianceUI ToReturnTxt(eClick ieClick)
    {
        switch (ieClick)
        {
            case eClick.Click_Lobby: return eGameText.UIPhrase.AllianceUI.title_lobby;
            case eClick.Click_Box: return eGameText.UIPhrase.AllianceUI.title_box;
            case eClick.Click_Donate: return eGameText.UIPhrase.AllianceUI.title_donate;
            case eClick.Click_Rank: return eGameText.UIPhrase.AllianceUI.title_rank;
            case eClick.Click_MinePit: return eGameText.UIPhrase.AllianceUI.title_mine_pit;
        }
        return eGameText.UIPhrase.AllianceUI.alliance;
    }
    #endregion Method：Click

    #region 環境值
    public string GetTxt_OnBoard()
    {
        return m_domain.ContentTxt_Board;
    }
    public BadgeInfo Badge
    {
        get
        {
            return m_domain.Badge;
        }
    }
    public AllianceNetWorkModule.Alliance MyAlliance
    {
        get
        {
            return m_domain.MyAlliance;
        }
    }
    public AllianceNetWorkModule.RecruitReq RecruitReq
    {
        get
        {
            return m_domain.RecruitReq;
        }
    }
    public AllianceNetWorkModule.MinePit MinePit
    {
        get
        {
            return m_domain.MinePit;
        }
    }
    #endregion

    #region 網路需求
    /// <summary>
    /// 取得軍團捐款剩餘次數
    /// </summary>
    /// <returns>0代表不可捐款</returns>
    public int GetRemainCount_Donate()
    {
        // Require_Donate closes the donate red dot once this reaches 0.
        return m_domain.RemainCount_Donate;
    }
    // ↓捐款用↗↓Domain、Box用↓
    public int AllianceLV
    {
        get
        {
            return m_domain.AllianceLV;
        }

    }
    public int AllianceExp
    {
        get
        {
            return m_domain.MyAllianceExp;
        }
    }
    public int RemainCount_SendBox
    {
        get
        {
            return m_domain.RemainCount_SendBox;
        }
    }
    public int AllianceRank
    {
        get
        {
            return m_domain.MyAllianceRank;
        }

    }
    #endregion 網路需求

    #region 公告
    public bool IsCanEditBoard()
    {
        return m_domain.IsCanEditorBoard();
    }
    #endregion
    #region Method：Default

    void Awake()
    {
        // Top-level layout objects, looked up in eMain order.
        m_layout_MainGOs = GetGOs(new string[] { "Alliance_domain", "lobby_parent", "Donate_parent", "Pit_parent", "Box_parent", "Rank_parent",
        "Text_title_Board", "Text_title_lobby", "Text_title_donate", "Text_title_AllianceBattle", "Text_title_rank", "Text_title_store", "Text_title_pit", "Text_title_Box"});
        // Buttons are searched only under the Group_Domain object, in eClick order.
        m_layout_ClickGOs = GetGOs(Layout(eMain.Group_Domain).transform, new string[] { "Btn_lobby", "BtnLobby", "Btn_donate", "BtnDonate",
        "Bg_Board", "Btn_rank", "Btn_store", "Btn_AllianceBattle", "BtnAlliance", "Btn_pit", "Btn_Box" });

        #region 大圖示【Alliance_domain】

        // The battle button is hidden, and no click handler is ever wired for it.
        Click(eClick.Click_Battle).SetActive(false);
        SetClick_IntoLobby();
        SetClick_IntoDonate();
        SetClick_IntoBoard();
        SetClick_IntoStore();
        SetClick_IntoRank();
        SetClick_IntoBox();
        SetClick_IntoMinePit();
        // The box button is shown only when the VIP state is on, though its click is wired above
        // either way.
        Click(eClick.Click_Box).SetActive(RPS_ProjectSettings.Get_VipState);

        #endregion
    }

    void Start()
    {
        #region 文字
        // Titles are set in Start, after Awake has filled the layout array.
        ExtendFunction.SetText(Layout(eMain.Txt_Title_Battle), eGameText.UIPhrase.AllianceUI.title_battle);
        ExtendFunction.SetText(Layout(eMain.Txt_Title_Board), eGameText.UIPhrase.AllianceUI.title_announce_board);
        ExtendFunction.SetText(Layout(eMain.Txt_Title_Box), eGameText.UIPhrase.AllianceUI.title_box);
        ExtendFunction.SetText(Layout(eMain.Txt_Title_Donate), eGameText.UIPhrase.AllianceUI.title_donate);
        ExtendFunction.SetText(Layout(eMain.Txt_Title_Lobby), eGameText.UIPhrase.AllianceUI.title_lobby);
        ExtendFunction.SetText(Layout(eMain.Txt_Title_Pit), eGameText.UIPhrase.AllianceUI.title_mine_pit);
        ExtendFunction.SetText(Layout(eMain.Txt_Title_Rank), eGameText.UIPhrase.AllianceUI.title_rank);
        ExtendFunction.SetText(Layout(eMain.Txt_Title_Store), eGameText.UIPhrase.AllianceUI.title_store);
        #endregion

        #region 創建聯盟需要資源

        // The camera arrives through the callback, and it is deactivated at once so it only runs
        // after OnActiveRTCamera.
        Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera("RTCamera_Alliance",
                (GameObject iCameraGO) =>
                {
                    m_RTCamera_Lobby = iCameraGO;
                    m_RTCamera_Lobby.SetActive(false);
                });
        #endregion
    }


    void OnDestroy()
    {
        // Unity's object truth test skips the destroy if the camera never arrived or is already
        // gone.
        if (m_RTCamera_Lobby)
        {
            Destroy(m_RTCamera_Lobby);
        }
        // When no red dot remains, the alliance system's dot on the main UI is removed as well.
        if (!m_redDot.IsExistRedDot())
        {
            m_mainUI.RemoveSystemRedDot();
        }
    }

    #endregion Method：Default

    #region Method：ClickEvent
    /// <summary>
    /// Shows the loading view, builds the prefab, adds component T to it, hides loading and passes
    /// the new component to the caller's setup action.
    /// </summary>
    private void CreateSubUI<T>(string iAllianceViewName, System.Action<T> iStartViewAction) where T : SubUIBase
    {
        OnLoading();
        Singleton<UIPrefabCreatorModule>.Ins.CreateSubUI(iAllianceViewName,
                (GameObject iViewGObj) =>
                {
                    T _script = iViewGObj.AddComponent<T>();
                    OffLoading();
                    iStartViewAction.Invoke(_script);
                }, false);//關閉本體input
    }
    private void SetClick_IntoLobby()
    {
        SetClickEvent(eClick.Click_Lobby,
          OnIntoLobby);

        //↓↓子按鈕皆相同
        SetClickEvent(eClick.Click_Lobby_lable,
            OnIntoLobby);
    }

    private void OnIntoLobby()
    {
        // Unity's null test also counts a destroyed view as missing, so after
        // OnUpdateAllianceBaseInfo destroys the lobby, the next click builds a new one.
        if (!m_lobbyView)
        {
            CreateSubUI<Alliance_SubUI_Lobby>(
                "Alliance_SubUI_lobby",            //調整狀態名稱此處改，更換場景名稱進行測試
                (Alliance_SubUI_Lobby iLobbyView) =>
                {
                    m_lobbyView = iLobbyView;
                    iLobbyView.gameObject.AddChild(Layout(eMain.SubUIRoot_Lobby));
                    // Loading was already hidden inside CreateSubUI, so this is a second hide.
                    OffLoading();
                    // Hands this domain to the lobby so it can read the getters and call the
                    // Require_ methods.
                    iLobbyView.OnSettingLayout(this);
                });
        }
        else
        {
            m_lobbyView.OnActive();
        }
    }

    private void SetClick_IntoDonate()
    {
        // Captured by the closure below, so both donate buttons share one view instance, created
        // on the first click from either.
        Alliance_SubUI_Donate _donateView = null;
        System.Action _intoDonateAction = () =>
        {
            if (!_donateView)
            {
                CreateSubUI<Alliance_SubUI_Donate>(
                "Alliance_SubUI_donate",            //調整狀態名稱此處改，更換場景名稱進行測試
                (Alliance_SubUI_Donate iDonateView) =>
                {
                    _donateView = iDonateView;
                    iDonateView.gameObject.AddChild(Layout(eMain.SubUIRoot_Donate));
                    iDonateView.OnSettingLayout(this);
                });
            }
            else
            {
                _donateView.OnActive();
            }
        };
        SetClickEvent(eClick.Click_Donate,
            _intoDonateAction, "36_03");

        //↓↓子按鈕皆相同
        SetClickEvent(eClick.Click_Donate_lable,
           _intoDonateAction, "36_03");
    }

    private void SetClick_IntoBoard()
    {
        SetClickEvent(eClick.Click_Board, () =>
                {
                    // Board clicks do nothing for members who cannot edit the board.
                    if (IsCanEditBoard())
                    {
                        OnLoading();

                        #region 切換至公告編輯模式 介面
                        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Boardframe>("Global_MainUI_boardframe",
                            (Global_MainUI_Boardframe iBoardView) =>
                            {
                                iBoardView.ShowBoardView(GetGameText(eGameText.UIPhrase.AllianceUI.modify_board),// 一般聯盟主題用「公 告 編 輯」
                                 GetGameText(eGameText.UIPhrase.AllianceUI.send), //↓上傳內修改內容↓
                                 GetTxt_OnBoard(), GetGameText(eGameText.UIPhrase.AllianceUI.text_max_count, Singleton<AllianceModule>.Ins.MaxLength_BoardText()), (string iContent) =>
                                 {
                                     //切換介面ＯＫ之後要求伺服器更新聯盟公告
                                     AllianceNetWorkModule.EditReq _editReq = AllianceNetWorkModule.EditReq.ToBoardReq(iContent);
                                     // After the server accepts the edit, the editor closes and
                                     // the lobby, if it exists, refreshes its board copy.
                                     // Require_EditInfo also adds SetBoardContentTxt for board
                                     // edits.
                                     _editReq.ResponseAction += () =>
                                         {
                                             iBoardView.OnEscKeyCalled();
                                             if (m_lobbyView)
                                             {
                                                 m_lobbyView.OnUpdateAnnounceBoard();
                                             }
                                         };
                                     Require_EditInfo(_editReq);

                                 });
                                // Loading is hidden once the editor UI exists, not when the edit
                                // is sent.
                                OffLoading();
                            });
                        #endregion


                    }
                });
    }

    private void SetClick_IntoStore()
    {
        SetClickEvent(eClick.Click_Store, () =>
        {
            // Calls Loading with a second argument of true, unlike OnLoading, and is closed by
            // OffLoading once the store UI is created.
            Singleton<LoadingViewModule>.Ins.Loading(true, true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Store_UIView>("Store_Main", (Store_UIView iUIView) =>
            {
                OffLoading();
            }, eStoreSettingsData.AllianceStore);

        });
    }

    private void SetClick_IntoRank()
    {
        // Closure-held like the donate view, so later clicks reactivate the same rank view.
        Alliance_SubUI_Rank _subUI_Rank = null;
        SetClickEvent(eClick.Click_Rank,
            () =>
            {
                if (_subUI_Rank == null)
                {
                    CreateSubUI<Alliance_SubUI_Rank>(
                        "Alliance_SubUI_Rank",            //調整狀態名稱此處改，更換場景名稱進行測試
                        (Alliance_SubUI_Rank iSubUI_Rank) =>
                        {
                            _subUI_Rank = iSubUI_Rank;
                            iSubUI_Rank.gameObject.AddChild(Layout(eMain.SubUIRoot_Rank));
                            iSubUI_Rank.OnSettingLayout(this);
                        });
                }
                else
                {
                    _subUI_Rank.OnActive();
                }
            });
    }
    private void SetClick_IntoBox()
    {
        Alliance_SubUI_Box _boxUIView = null;
        SetClickEvent(eClick.Click_Box,
            () =>
            {
                // Each box click first fetches the bonus box list. Only the response creates or
                // reactivates the view, passing the fresh reward list both times.
                Require_CheckList_BonusBox((AllianceNetWorkModule.BonusBoxReq iBonusBoxReq) =>
                             {
                                 if (!_boxUIView)
                                 {
                                     CreateSubUI<Alliance_SubUI_Box>(
                                         "Alliance_SubUI_Box",            //調整狀態名稱此處改，更換場景名稱進行測試
                                         (Alliance_SubUI_Box iBoxUIView) =>
                                         {
                                             _boxUIView = iBoxUIView;
                                             iBoxUIView.gameObject.AddChild(Layout(eMain.SubUIRoot_Box));
                                             _boxUIView.OnSettingLayout(this, iBonusBoxReq.Lzt_RewardBox);
                                         });

                                 }
                                 else
                                 {
                                     _boxUIView.OnActive(iBonusBoxReq.Lzt_RewardBox);
                                 }
                             });

            });
    }

    private void SetClick_IntoMinePit()
    {
        Alliance_SubUI_Pit _subUI_pit = null;
        SetClickEvent(eClick.Click_MinePit,
            () =>
            {
                // The pit view opens only after the enter-pit request responds, on first and later
                // clicks alike.
                Require_EnterMinePit(() =>
                {
                    if (!_subUI_pit)
                    {
                        CreateSubUI<Alliance_SubUI_Pit>(
                            "Alliance_SubUI_Pit",            //調整狀態名稱此處改，更換場景名稱進行測試
                            (Alliance_SubUI_Pit iSubUI_MinePit) =>
                            {
                                _subUI_pit = iSubUI_MinePit;
                                iSubUI_MinePit.gameObject.AddChild(Layout(eMain.SubUIRoot_Pit));
                                _subUI_pit.OnSettingLayout(this);
                            });
                    }
                    else
                    {
                        _subUI_pit.OnActive();
                    }
                });
            }, "36_01");
    }
    #endregion Method：ClickEvent

    #region Method：ChangeState

    /// <summary>
    /// Hides the whole hub group, buttons included, while a sub-UI fills the screen.
    /// </summary>
    private void OffActiveGroupDomain()
    {
        Layout(eMain.Group_Domain).SetActive(false);
    }
    private void OnActiveGroupDomain()
    {
        Layout(eMain.Group_Domain).SetActive(true);
    }
    #endregion Method：ChangeUI

    #region Method：RedDot
    /// <summary>
    /// 設定系統baseUI的大NewTip
    /// </summary>
    private void SetRedDot_OnClickUI()
    {
        // Syncs the four button markers with m_redDot. Store, rank and board have no markers.
        OnRedDotCheck_Lobby();
        OnRedDotCheck_Donate();
        OnRedDotCheck_Box();
        OnRedDotCheck_Pit();
    }

    public void SetSystemClickRedDot()
    {
        // Takes the red-dot parse from the network module; every other red-dot method reads this
        // field.
        m_redDot = Singleton<AllianceNetWorkModule>.Ins.GetRedDotParse();
        SetRedDot_OnClickUI();
    }
    #region 找通用UI提供紅點資料
    public bool IsRedDot_Lobby()
    {
        return IsRedDotBy(AllianceNetWorkModule.RedDotParse.eType.Lobby);
    }

    /// <summary>
    /// Recomputes the values inside m_redDot and then redraws the markers.
    /// </summary>
    public void OnUpdateRedDotState()
    {
        m_redDot.OnUpdateRedDotValue();
        SetRedDot_OnClickUI();
    }
    #endregion
    #region 自定義紅點方法
    /// <summary>
    /// 查詢此紅點是否已達通知狀態
    /// 天台新增或使用紅點資料
    /// 
    /// 怎麼使用
    ///透過NetModule的排程來更新目前狀態之（紅點/通知）狀態
    /// </summary>
    private bool IsRedDotBy(AllianceNetWorkModule.RedDotParse.eType ieType)
    {
        return m_redDot.IsRedDot(ieType);
    }
    /// <summary>
    ///把個別狀態值推回Module進行統一紅點管理
    ///但是Baseview不會更換
    /// </summary>
    private void SetRedDotToModule()
    {
        // Pushes the local red-dot state back to the network module. Only OnRedDotAdd_Box calls
        // it.
        AllianceNet.OnAddRedDot(m_redDot);
    }
    public void OnRedDotAdd_Lobby()
    {
        // The add runs only when the dot is not already set, so repeat calls leave it unchanged.
        if (!IsRedDotBy(AllianceNetWorkModule.RedDotParse.eType.Lobby))
        {
            m_redDot.AddRedDot(AllianceNetWorkModule.RedDotParse.eType.Lobby);
            OnRedDotCheck_Lobby();
        }
    }
    public void OnRedDotClose_Lobby()
    {
        // Closing updates only the local state and marker; nothing is pushed to the module.
        m_redDot.CloseRedDot(AllianceNetWorkModule.RedDotParse.eType.Lobby);
        OnRedDotCheck_Lobby();
    }
    public void OnRedDotCheck_Lobby()
    {
        RedDot(eClick.Click_Lobby).SetActive(IsRedDotBy(AllianceNetWorkModule.RedDotParse.eType.Lobby));
    }

    #region 捐款
    public void OnRedDotClose_Donate()
    {
        m_redDot.CloseRedDot(AllianceNetWorkModule.RedDotParse.eType.Donate);
        OnRedDotCheck_Donate();
    }
    public void OnRedDotCheck_Donate()
    {
        RedDot(eClick.Click_Donate).SetActive(IsRedDotBy(AllianceNetWorkModule.RedDotParse.eType.Donate));
    }
    #endregion

    #region 寶箱
    public void OnRedDotAdd_Box()
    {
        if (!IsRedDotBy(AllianceNetWorkModule.RedDotParse.eType.Box))
        {
            m_redDot.AddRedDot(AllianceNetWorkModule.RedDotParse.eType.Box);
            // Unlike the lobby, a new box dot is also reported to the module.
            SetRedDotToModule();
            OnRedDotCheck_Box();
        }
    }
    public void OnRedDotClose_Box()
    {
        m_redDot.CloseRedDot(AllianceNetWorkModule.RedDotParse.eType.Box);
        OnRedDotCheck_Box();
    }
    public void OnRedDotCheck_Box()
    {
        RedDot(eClick.Click_Box).SetActive(IsRedDotBy(AllianceNetWorkModule.RedDotParse.eType.Box));
    }
    #endregion

    #region 礦坑
    public void OnRedDotClose_Pit()
    {
        m_redDot.CloseRedDot(AllianceNetWorkModule.RedDotParse.eType.Pit);
        OnRedDotCheck_Pit();
    }
    public void OnRedDotCheck_Pit()
    {
        RedDot(eClick.Click_MinePit).SetActive(IsRedDotBy(AllianceNetWorkModule.RedDotParse.eType.Pit));
    }
    #endregion
    #endregion

    #endregion Method：RedDot

    #region Method：閒置畫面

    #region 3D RTCamera 頭像＆主程畫面播放中
    public void OnActiveRTCamera()
    {
        // Needs the camera created in Start; before its callback the field is null.
        m_RTCamera_Lobby.SetActive(true);
    }
    #endregion
    #endregion

    #region 第二畫面
    public void SetBoardContentTxt()
    {
        // Copies the board text from the current snapshot into the board button's "Text_content"
        // child.
        ExtendFunction.SetText(GetGO(Click(eClick.Click_Board).transform, "Text_content"), GetTxt_OnBoard());
    }
    public void OnUpdateAllianceBaseInfo()
    {
        OnLoading();
        // Destroying the lobby makes the next lobby click rebuild it with fresh data, since
        // OnIntoLobby's null test will fail.
        Destroy(m_lobbyView.gameObject);
        OnActiveGroupDomain();
        // Reloads lobby data; loading is hidden when the response arrives.
        Require_AllianceLobby(OffLoading);
    }
    #endregion


    public void SetToSecondLayer(SubUIBase iCurrentReviewSubUI)
    {
        // Records the active sub-UI, then sends the SetChatBounceFalse message and hides the hub;
        // SetToFirstLayer reverses these steps.
        m_isOnSecondLayer = true;
        m_currentReviewSubUI = iCurrentReviewSubUI;
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetChatBounceFalse);
        OffActiveGroupDomain();
    }

    public void SetToFirstLayer()
    {
        m_isOnSecondLayer = false;
        // The hub is shown first, and the lobby branch may hide it again.
        OnActiveGroupDomain();
        if (IsReview<Alliance_SubUI_Lobby>())
        {
            // Only the lobby's OffActive result is used: true means the lobby stays on an inner
            // page, so the flag stays set and the hub is hidden again. The other sub-UIs always
            // return to the hub.
            m_isOnSecondLayer = CurrentSubUI<Alliance_SubUI_Lobby>().OffActive();
            if (m_isOnSecondLayer)
            {
                OffActiveGroupDomain();
            }
        }
        else if (IsReview<Alliance_SubUI_Donate>())
        {
            CurrentSubUI<Alliance_SubUI_Donate>().OffActive();
        }
        else if (IsReview<Alliance_SubUI_Box>())
        {
            CurrentSubUI<Alliance_SubUI_Box>().OffActive();
        }
        else if (IsReview<Alliance_SubUI_Pit>())
        {
            CurrentSubUI<Alliance_SubUI_Pit>().OffActive();
        }
        else if (IsReview<Alliance_SubUI_Rank>())
        {
            CurrentSubUI<Alliance_SubUI_Rank>().OffActive();
        }

        // On a real return to the hub, restores the default return caption, re-enables chat
        // bounce, then reloads domain info and, after that responds, lobby data.
        if (!m_isOnSecondLayer)
        {
            MainUI.SetDefaultReturn();
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetChatBounceTrue);
            Require_DomainInfo(true, () =>
                {
                    Require_AllianceLobby(OffLoading);
                });
        }
    }


    private bool IsReview<T>() where T : SubUIBase
    {
        // False when no sub-UI is recorded, so SetToFirstLayer then closes nothing.
        return m_currentReviewSubUI is T;
    }
    private T CurrentSubUI<T>() where T : SubUIBase
    {
        return m_currentReviewSubUI as T;
    }
    public bool IsOnSecondLayer()
    {
        return m_isOnSecondLayer;
    }
    /// <summary>
    /// Also the handler for any donate error, which removes the red dot and closes the alliance
    /// system.
    /// </summary>
    public void ExitAlliance()
    {
        MainUI.RemoveSystemRedDot();
        MainUI.CloseSystem();
    }
    #region 確認聯盟職務

    private void OnCheckChange_MyVocation()
    {
        // On the first check the vocation is only recorded. Later, a changed vocation is recorded
        // again and reported in a one-button dialog.
        if (Singleton<AllianceModule>.Ins.IsVocationEmpty())
        {
            Singleton<AllianceModule>.Ins.OnRecordMyVocation();
        }
        else if (Singleton<AllianceModule>.Ins.IsVocationChange())
        {
            Singleton<AllianceModule>.Ins.OnRecordMyVocation();
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                GetGameText(eGameText.DialogSentence.title_system),
                GetGameText(eGameText.DialogSentence.message_vocation_changed, AllianceNetWorkModule.Member.ToMyData().ToVocation()), null);
        }
    }
    #endregion

    #region 上傳需求
    private void Require_CheckList_BonusBox(System.Action<AllianceNetWorkModule.BonusBoxReq> iResAction)
    {
        // A new request each call; the response passes the same object, now carrying the reward
        // list, to the caller.
        AllianceNetWorkModule.BonusBoxReq _req = new AllianceNetWorkModule.BonusBoxReq();
        _req.ResponseAction += () =>
            {
                iResAction(_req);
            };
        AllianceNet.Request_CheckList_BonusBox(_req);
    }

    private void OnUpdateDomainBaseInfo()
    {
        // Writes alliance name, level and member count into children of the board button, using
        // MyAlliance and AllianceLV from m_domain.
        GameObject _clickGo = Click(eClick.Click_Board);
        ExtendFunction.SetText(GetGO(_clickGo.transform, "Text_Name"), MyAlliance.Name);
        ExtendFunction.SetText(GetGO(_clickGo.transform, "Text_Lv"), eGameText.UIPhrase.AllianceUI.sth_level, AllianceLV);
        ExtendFunction.SetText(GetGO(_clickGo.transform, "Text_Num"), MyAlliance.Counter_DivideMemberWithMax);
    }
    /// <summary>
    /// 請求聯盟主畫面資訊
    /// </summary>
    /// <param name="iResponseAction">不一定需要做事</param>
    public void Require_DomainInfo(bool iIsEnterFromHomepage, System.Action iResponseAction = null)
    {
        // Stores the new snapshot before refreshing the board text, so GetTxt_OnBoard reads the
        // fresh content; the optional callback runs last.
        AllianceNet.Request_DomainInfo(iIsEnterFromHomepage, (AllianceNetWorkModule.Domain iDomain) =>
            {
                m_domain = iDomain;
                SetBoardContentTxt();
                if (iResponseAction != null)
                {
                    iResponseAction();
                }
            });
    }

    public void Require_AllianceLobby(System.Action iResAction)
    {
        AllianceNet.Request_LobbyData(() =>
        {
            OnUpdateDomainBaseInfo();
            iResAction();
            // After lobby data arrives, the base info and caller's action run, then a teaching
            // point is checked. The vocation check runs only when teaching status is false.
            Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000019, null, false);
            if (!Singleton<TeachingModule>.Ins.GetTeachingStatus())
            {
                OnCheckChange_MyVocation();
            }
        }
            );
    }
    public void Require_Donate(AllianceNetWorkModule.DonateReq iDonateReq)
    {
        // At zero remaining donations the donate dot is closed in m_redDot only; the button marker
        // changes on the next OnRedDotCheck_Donate.
        iDonateReq.ResponseAction += () =>
            {
                if (GetRemainCount_Donate() == 0)
                {
                    m_redDot.CloseRedDot(AllianceNetWorkModule.RedDotParse.eType.Donate);
                }
            };
        // Any error code, whatever its value, leads to ExitAlliance.
        iDonateReq.ErrorResAction += (int iErrCode) =>
                {
                    ExitAlliance();
                };
        AllianceNet.Request_Donate(iDonateReq);
    }
    public void Require_EditInfo(AllianceNetWorkModule.EditReq iEditReq)
    {
        // Only board edits also refresh the board button text on response.
        if (iEditReq.IsEditAnnounceBoard())
        {
            iEditReq.ResponseAction += SetBoardContentTxt;
        }
        AllianceNet.Request_EditInfo(iEditReq);
    }

    public void Require_EnterMinePit(System.Action iAction)
    {
        // Thin pass-throughs: the caller's action runs on the network module's response.
        AllianceNet.Request_EnterMinePit(iAction);
    }
    public void Require_OperatePit(AllianceNetWorkModule.MiningPitReq iMinePitReq)
    {
        AllianceNet.Request_OperatePit(iMinePitReq);
    }

    public void Require_InvitonToPit(System.Action iResAction)
    {
        AllianceNet.Request_PitInvition(iResAction);
    }
    #endregion
}
