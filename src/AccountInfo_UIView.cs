/*
 * Builds and runs the account screen. It is a tabbed panel with a player-info page, a
 * system-settings page and a subscription page, plus login-type, check-in, activity and
 * screen-quality controls. Awake looks up scene objects by name into arrays indexed by the enums,
 * wires the buttons to handlers and fills localized labels; InitInfoPage fills the player data
 * later, when the account data request calls back. InitInfoPage waits on two asynchronous results,
 * the alliance request and the bind reward icon, and CheckendAnd calls UIInitEnd only after both
 * flags are set. Each settings toggle pushes its new value into its module and PlayerPrefs, and
 * the matching Change*_UIState method redraws the toggle. The subscription rows are built the
 * first time their tab is opened and rebuilt by OnUpdateUI while that tab stays selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using com.teldatia.game.protobuf;

public class AccountInfo_UIView : MainUIBase
{
    /// <summary>
    /// Objects looked up from sAccount under this view's transform and indexed with eAccounts, so
    /// the enum's member order must match the order of names in sAccount.
    /// </summary>
    GameObject[] Account;
    /// <summary>
    /// Objects found under the info page from sInfos and indexed by eInfos. InitInfoPage replaces
    /// the AllianceIcon slot with the badge object it creates.
    /// </summary>
    GameObject[] Infos;
    /// <summary>
    /// Objects found under the system page from sSysPage and indexed by eSysPage.
    /// </summary>
    GameObject[] SysPage;
    /// <summary>
    /// Cached player model. InitInfoPage and the name, hero and invite-code handlers read it, and
    /// the name and hero handlers write to it.
    /// </summary>
    PlayerModule m_player;
    /// <summary>
    /// Parent of the subscription rows. OnPageBtnClick builds the rows only while this has no
    /// children, and OnUpdateUI empties it before a rebuild.
    /// </summary>
    GameObject m_subscriptionMain;
    /// <summary>
    /// Template row that SetSubscriptionDetailUI clones once per subscription settings entry.
    /// </summary>
    GameObject m_subscriptionSample;
    /// <summary>
    /// Button on the subscription page that opens the contract rule view.
    /// </summary>
    GameObject m_subscriptionRuleBtn;
    /// <summary>
    /// Tab last chosen in OnPageBtnClick, stored as an ePage value. It starts at 0 (ePage.Info),
    /// and OnUpdateUI rebuilds the subscription rows only while it equals ePage.Subscription.
    /// </summary>
    int m_selectPage;

    static System.Action act_OnBindClick;
    static System.Action act_OnBindClick_BT;
    static System.Action act_OnLanguageClick;
    static System.Action act_OnExchangeClick;
    static System.Action act_OnExchangeClick_BT;
    static System.Action act_OnBindingLoginClick;
    static System.Action act_OnBingdingLoginClick_BT;
    static System.Action act_OnStarClick;
    static System.Action act_OnCN_SubclassBtnClick;
    static System.Action<Login_Contract_Page_UIView> act_OnRule15DayBtnClick;
    static System.Action<LoginReWardLoop_Main_UIview> act_OnCheckInBtnClick_Loop;
    static System.Action<LoginReWardNewPlayer_Main_UIview> act_OnCheckInBtnClick_7Day;
    static System.Action<IAPStore_UIView> act_OnShopClick;
    static System.Action act_OnReLoginBtnClick;

    /// <summary>
    /// Each member's position is its index into Account and must line up with sAccount. For
    /// example, CopyBtn is 8 and selects the ninth name, "Btn_Copy_Invite".
    /// </summary>
    enum eAccounts
    {
        closeBtn,
        InfoPage,
        SystemPage,
        SubscriptionPage,
        InfoPageBtn,
        SystemPageBtn,
        SubscriptionPageBtn,
        QandAroot,
        CopyBtn,
    }
    /// <summary>
    /// Indexes Infos. Its 13 members line up position by position with the 13 names in sInfos, so
    /// inserting a member means inserting a name at the same place.
    /// </summary>
    enum eInfos
    {
        PlayerIcon,
        changeHeroBtn,
        PlayerName,
        NameEditorBtn,
        LvText,
        ExpBar,
        ExpBarText,
        InviteTitle,
        InviteCode,
        AllianceName,
        AllianceIconRoot,
        AllianceIcon,
        VersionNumText,
    }
    /// <summary>
    /// Tab identifiers stored with the three tab buttons and handed back to OnPageBtnClick;
    /// oldPlayer has an empty branch there.
    /// </summary>
    enum ePage
    {
        Info,
        System,
        Subscription,
        oldPlayer,
    }
    /// <summary>
    /// Indexes SysPage; the order must match sSysPage.
    /// </summary>
    enum eSysPage
    {
        GameMusic,
        GameSound,
        InviteCodeBtn,
        ServicesBtn,
    }

    /// <summary>
    /// Full pixel width of the experience bar. It stays 1 until the end of Awake reads the
    /// Image_Bar width, and InitInfoPage scales this value by the level progress.
    /// </summary>
    float m_progressBar_MaxPix = 1f;
    /// <summary>
    /// Name of the social-picture toggle, looked up again by this name each time it is drawn or
    /// wired.
    /// </summary>
    string m_socialPicBtnName = "Btn_SocialPic";
    /// <summary>
    /// Old-player exchange button, which is hidden at the end of Awake.
    /// </summary>
    string const_pageBtn_OldPlayerName = "Btn_OldPlayerExchange";

    /// <summary>
    /// Names in eAccounts order. Adding a name here needs an enum member at the same position, or
    /// every later index shifts.
    /// </summary>
    string[] sAccount = { "Btn_return", "Bg_Information", "Bg_Setup", "Bg_Gif", "Btn_system", "Btn_world", "Btn_gif" , "QandA_parent","Btn_Copy_Invite"};
    string[] sInfos =
      { "Icon_Player_root", "Btn_Changehero",
        "Text_PlayerName",
        "Btn_ChangeName",
        "LV_Update_Text", "Image_Bar", "Text_Number",
        "Text_Title_InviteNumber","Text_InviteNumber","Text_GuildName","Image_Badge_root","Alliance_Badge_02","Text_VersionNumber"
       };
    /// <summary>
    /// The GameSound entry is written as a parent/child path rather than a bare name, unlike the
    /// other three entries.
    /// </summary>
    string[] sSysPage =
      { "Btn_GameMusic", "Text_Title_TeamFire/Btn_GameSound",
       "Btn_Exchange", "Btn_Copy_Email"};

    public override void OnCreateUISend(params object[] iObjects)
    {

    }

    /// <summary>
    /// Destroys the view object at once, skipping the dismiss step that OnEscKeyCalled goes
    /// through.
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(this.gameObject);
    }
    public override void OnUIMessage(params object[] iObject)
    {
    }

    /// <summary>
    /// Receives the type of a UI that closed. When the subscription tab is showing, the rows are
    /// torn down and rebuilt, so their states follow the current owned-subscription list in
    /// IAPModule.
    /// </summary>
    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {
        if (m_selectPage == (int)ePage.Subscription)
        {
            // Unity defers Destroy to the end of the frame, so childCount stays fixed while this
            // loop runs and each old row is queued. The rebuilt rows are added while the old ones
            // are still present.
            for (int i = 0; i < m_subscriptionMain.transform.childCount; i++)
            {
                GameObject child = m_subscriptionMain.transform.GetChild(i).gameObject;
                GameObject.Destroy(child);
            }
            SetSubscriptionDetailUI();
        }
    }
    /// <summary>
    /// Shared by the back key and the close button wired in Awake. It plays the back sound, then
    /// destroys this view once the dismiss finishes.
    /// </summary>
    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        OnUIDismiss(() => { DesrtoyUIView_MySelf(); });

    }

    /// <summary>
    /// Performs all setup. Lookups must come first because nearly every later line indexes Account,
    /// Infos or SysPage, and the player data itself is filled later by InitInfoPage.
    /// </summary>
    void Awake()
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);
        // InitInfoPage runs when the account data request calls back. It reads m_player, Infos and
        // the bar width, which the rest of Awake sets.
        Singleton<AccountNetworkModule>.Ins.GetAccountData(() => { InitInfoPage(); });
        // A level of 0 is only logged as an error; setup continues.
        if(Singleton<PlayerModule>.Ins.lv == 0)
        {
            Debug.LogError("PlayerLevel 0 Error：" + Singleton<PlayerModule>.Ins.lv);
        }
        m_player = Singleton<PlayerModule>.Ins;

        // Read once here and captured by the rule, Teldatia and Facebook button handlers, so those
        // handlers keep this value for as long as the view exists.
        eAccountType accountType = (eAccountType)Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm.socialAccountType;
            
        // Account has to be filled first, because Infos and SysPage are looked up under its
        // info-page and system-page transforms.
        Account = GetGOs(this.transform, sAccount);
        Infos = GetGOs(Account[(int)eAccounts.InfoPage].transform, sInfos);
        SysPage = GetGOs(Account[(int)eAccounts.SystemPage].transform, sSysPage);

        //subscription set
        Account[(int)eAccounts.SubscriptionPageBtn].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<ePage>(ePage.Subscription, OnPageBtnClick);
        // Each tab gets an AccountInfo_Btn so that OnPageBtnClick can refresh all three tab
        // visuals. The subscription tab itself is shown only when the project setting enables
        // subscriptions.
        Account[(int)eAccounts.SubscriptionPageBtn].AddComponent<AccountInfo_Btn>();
        GetGO(Account[(int)eAccounts.SubscriptionPageBtn].transform, "Bg_Text").SetText(GetGameText(eGameText.UIPhrase.AccountUI.subscriptionInfo));
        Account[(int)eAccounts.SubscriptionPageBtn].SetActive(RPS_ProjectSettings.Get_SubscriptionState);
        m_subscriptionMain = GetGO(Account[(int)eAccounts.SubscriptionPage].transform, "contentCopy");
        m_subscriptionSample = GetGO(Account[(int)eAccounts.SubscriptionPage].transform, "ListCopy");
        m_subscriptionRuleBtn = GetGO(Account[(int)eAccounts.SubscriptionPage].transform, "Btn");
        GetGO(m_subscriptionRuleBtn.transform, "Text").SetText(GetGameText(eGameText.UIPhrase.AccountUI.rule_teaching));
        // Shows the loading cover while the rule view is created and clears it in the creation
        // callback, after the contract text is set.
        m_subscriptionRuleBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(true, false);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Rule>("Global_MainUI_Rule",
                (Global_MainUI_Rule iUIView) =>
                {
                    // The "none" phrase stays when the login is neither a Teldatia account nor
                    // Facebook; the chosen name fills the {0} slot of the contract text.
                    string OS = GetGameText(eGameText.UIPhrase.Global.none);
                    if(accountType == eAccountType.TeldatiaAccount)
                    {
                        OS = Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm.socialAccount;
                    }
                    else if (accountType == eAccountType.FaceBook)
                    {
                        // A missing stored name gives an empty string, which then fills the {0}
                        // slot.
                        OS = PlayerPrefs.GetString("LastFbName_Key", string.Empty);
                    }
                    string Content_Text = GetGameText(eGameText.GuideSentence.subscription_content_android);
                    string newStr = string.Format(Content_Text, OS);

                    iUIView.ShowRuleView(GetGameText(eGameText.UIPhrase.Iap.contract_title), newStr);

                    Singleton<LoadingViewModule>.Ins.Loading(false, false);
                });
        };


        // The close button reuses the back-key path, so both ways of closing behave the same.
        Account[(int)eAccounts.closeBtn].AddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
        ////info set
        Account[(int)eAccounts.InfoPageBtn].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<ePage>(ePage.Info, OnPageBtnClick);
        Account[(int)eAccounts.InfoPageBtn].AddComponent<AccountInfo_Btn>();
        GetGO(Account[(int)eAccounts.InfoPageBtn].transform, "Bg_Text").SetText( GetGameText(eGameText.UIPhrase.AccountUI.player_info));
        ////System set
        Account[(int)eAccounts.SystemPageBtn].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<ePage>(ePage.System, OnPageBtnClick);
        Account[(int)eAccounts.SystemPageBtn].AddComponent<AccountInfo_Btn>();
        GetGO(Account[(int)eAccounts.SystemPageBtn].transform, "Bg_Text").SetText(GetGameText(eGameText.UIPhrase.AccountUI.system_settings));
        ////select role set
        Infos[(int)eInfos.changeHeroBtn].AddComponent<BtnClickEvent>().OnBtnClickCall = OnSelectHeroClick;
        GetGO(Infos[(int)eInfos.changeHeroBtn].transform, "Text").SetText(GetGameText(eGameText.UIPhrase.AccountUI.set_teamleader));
        ////EditorName 
        Infos[(int)eInfos.NameEditorBtn].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eChangeNameType>(eChangeNameType.changeName, OnChangeClick);
        Infos[(int)eInfos.InviteTitle].SetText(GetGameText(eGameText.UIPhrase.AccountUI.invite_code));
        // The version label is the phrase plus the app version name, then a '+' and the
        // soft-update version only when that version is non-empty. For example, 1.2 with update 5
        // gives "...1.2+5", and 1.2 with an empty update gives "...1.2".
        Infos[(int)eInfos.VersionNumText].GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.AccountUI.game_version) + Utility_SDK.GetGameVersionName() + (Singleton<SoftUpdateModule>.Ins.CurrentVersion == string.Empty ? string.Empty : "+" + Singleton<SoftUpdateModule>.Ins.CurrentVersion);


        ////sys exchange code
        SysPage[(int)eSysPage.InviteCodeBtn].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eChangeNameType>(eChangeNameType.inviteCode, OnChangeClick);
        // Input_Detect opens the same code-entry view as the invite-code button, in the inviteCode
        // mode.
        GetGO("Input_Detect").AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eChangeNameType>(eChangeNameType.inviteCode, OnChangeClick);
        GetGO(SysPage[(int)eSysPage.InviteCodeBtn].transform, "Text").SetText(GetGameText(eGameText.UIPhrase.Global.Confirm_text));
        
        ////Email copy
        SysPage[(int)eSysPage.ServicesBtn ].AddComponent<BtnClickEvent>().OnBtnClickCall = OnCopyEmail;
        GetGO(SysPage[(int)eSysPage.ServicesBtn ].transform, "Text").SetText(GetGameText(eGameText.UIPhrase.AccountUI.services));
        // The services button gets a handler and a label but is hidden.
        SysPage[(int)eSysPage.ServicesBtn ].SetActive(false);

        GetGO(Account[(int)eAccounts.SystemPage].transform, "Text_Title_InviteNumber").SetText(GetGameText(eGameText.UIPhrase.AccountUI.game_music));
        GetGO(Account[(int)eAccounts.SystemPage].transform, "Text_Title_TeamFire").SetText(GetGameText(eGameText.UIPhrase.AccountUI.game_sound));
        GetGO(Account[(int)eAccounts.SystemPage].transform, "Text_Title_Notification").SetText(GetGameText(eGameText.UIPhrase.AccountUI.bc));
        GetGO(Account[(int)eAccounts.SystemPage].transform, "Text_Title_Quality").SetText(GetGameText(eGameText.UIPhrase.AccountUI.quality));
        GetGO(Account[(int)eAccounts.SystemPage].transform, "Text_Title_SocialPic").SetText(GetGameText(eGameText.UIPhrase.AccountUI.show_social_Icon));
        GetGO(Account[(int)eAccounts.SystemPage].transform, "Text_Title_SocialPic_self").SetText(GetGameText(eGameText.UIPhrase.AccountUI.show_my_social_Icon));
        GetGO(Account[(int)eAccounts.SystemPage].transform, "Text_Title_Story").SetText(GetGameText(eGameText.UIPhrase.AccountUI.replay));
        Account[(int)eAccounts.CopyBtn ].AddComponent<BtnClickEvent>().OnBtnClickCall = OnCopyInviteCode;
        GetGO(Account[(int)eAccounts.CopyBtn ].transform, "Text").SetText(GetGameText(eGameText.UIPhrase.AccountUI.copy));
        // InitSysPage adds the AccountInfo_Btn components that the Change*_UIState calls further
        // down fetch, so it must run before them.
        InitSysPage();

        ////binding text
        GetGO("Bind_First_Text").SetText(GetGameText(eGameText.UIPhrase.AccountUI.bind_first));

        // The language button is hidden here, yet its label and handler are still set below.
        GetGO("Btn_Language").SetActive(false);
        if (RPS_ProjectSettings.isVersion_TwOnlyR)
        {
            GetGO("Text_Title_Movie").SetActive(false);
        }

        //language text
        GetGO(GetGO("Btn_Language").transform, "Text").SetText(GetGameText(eGameText.UIPhrase.AccountUI.language));
        // Confirming deletes the stored language choice and restarts the game; cancelling only
        // returns.
        GetGO("Btn_Language").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                                                                Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.login_language_select),
                                                         () => {
                                                             PlayerPrefs.DeleteKey(LanguageModule.systemLanguagePlayerPrefsKey);
                                                             Singleton<GameProgressModule>.Ins.ReStartGame();
                                                         },
                                                         () =>
                                                         {
                                                             return;
                                                         });
            
        };


        //exchange gift text
        GetGO(GetGO("ExchangeCode_InputField").transform, "Placeholder").SetText(GetGameText(eGameText.UIPhrase.AccountUI.tip_exchangeCode));
        GetGO("Btn_EnterCode").SetText(GetGameText(eGameText.UIPhrase.AccountUI.exchangeCode));


        // The restore button is always hidden on this screen.
        GetGO("Btn_CB_IAP_restore").SetActive(false);
        GetGO("Hv_Text").SetText(GetGameText(eGameText.UIPhrase.VipHonor.honorvip));
        // The VIP honor label is shown only when the project's VIP setting is on.
        GetGO("Hv_Text").SetActive(RPS_ProjectSettings.Get_VipState);

        // The Line object is shown per project setting; its join button opens the URL from the
        // project settings.
        GetGO("Line").SetActive(RPS_ProjectSettings.Get_LineState);
        GetGO("JoinText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.join_line_at));

        GetGO(GetGO("Btn_Join").transform, "Text").SetText(GetGameText(eGameText.UIPhrase.AccountUI.join_right_now));
        GetGO("Btn_Join").AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Application.OpenURL(RPS_ProjectSettings.LineAt_AddURL);
        };
        //---------

        ChangeBGM_UIState(Singleton<SoundModule>.Ins.BGM_State);
        // Draws each toggle from its saved state. Each of these calls also plays the on or off
        // click sound, so opening the screen plays them.
        ChangeSoundAndVoice_UIState(Singleton<SoundModule>.Ins.SE_State);
        ChangeNotificationBtn_UIState(Singleton<NotificationModule>.Ins.Notifcation_State);
        ChangeSocialPicBtn_UIState(PlayerIcon.isShowSocialPic);
        ChangeStoryBtn_UIState(StoryPlayModule.IsReplayStory);

        // Opens the contract page in show-only mode under a loading cover that the creation
        // callback clears.
        GetGO(Account[(int)eAccounts.InfoPage].transform, "Btn_GameRule").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(true, false);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Login_Contract_Page_UIView>("Login_Contract_Page",
                                                                                     (Login_Contract_Page_UIView iGO) =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
            }, eShowContractType.JustShow);

        };
        GetGO(Account[(int)eAccounts.InfoPage].transform, "Btn_GameRule").SetText(GetGameText(eGameText.UIPhrase.AccountUI.game_protocal));
        
        // The label shows the enum member's name for the last login type, not a localized phrase.
        string netLognInfoType = ((eAccountType)Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm.socialAccountType).ToString();
        GetGO("loadingText").SetText( GetGameText(eGameText.UIPhrase.AccountUI.now_login));
        GetGO(GetGO("loadingText").transform,"Text").SetText(netLognInfoType);
        GetGO("AccoutnText").SetText( GetGameText(eGameText.UIPhrase.AccountUI.bind));
        //快讀登入灰階
        SetLoginTypeRefObj();

        // Both platform icons are always hidden.
        GetGO("GameCenterIcon").SetActive (false);
        GetGO("AndroildIcon").SetActive (false);

        GameObject Btn_Title = GetGO("Btn_Title");
        GameObject Btn_15Day = GetGO("Btn_15Day");
        GameObject Btn_7Day = GetGO("Btn_7Day");
        GameObject Btn_Activity = GetGO("Btn_Activity");

        // The re-login button restarts the game at once, without a confirmation dialog.
        Btn_Title.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<GameProgressModule>.Ins.ReStartGame();
        };
        GetGO(Btn_Title.transform, "Text").SetText(GetGameText(eGameText.UIPhrase.AccountUI.re_login));

        // Opens the 15-day check-in view, and once it is created records the first-open flag in
        // PlayerPrefs.
        Btn_15Day.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(true, true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<LoginReWardLoop_Main_UIview>("CheckIn_15day_Main",
                                                                                     (LoginReWardLoop_Main_UIview iActivityMainView) =>
            {
                Singleton<PlayerPrefsModule>.Ins.SetInt("isLoginReWardLoopFristOpen", 1);
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
            },1);

        };
        GetGO(Btn_15Day.transform, "Text").SetText(GetGameText(eGameText.UIPhrase.AccountUI.tip_day));


        // Hides the new-player check-in once the login days exceed the number of rows in its
        // settings table. With 7 rows, day 7 still shows the button and day 8 hides it.
        if (Singleton<PlayerModule>.Ins.loginDays > Singleton<SettingsModule>.Ins.GetSettingsData<LoginReWardNewPlayerData>().Count)
        {
            GetGO("Btn_7Day_G").SetActive(false);
            Btn_7Day.SetActive(false);
        }

        // After the 7-day view is created, the home background, the home info objects, the render
        // camera and the chat/info overlay are turned off, and then the loading cover is cleared.
        Btn_7Day.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(true, true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<LoginReWardNewPlayer_Main_UIview>("CheckIn_7day_Main",
                                                                                     (LoginReWardNewPlayer_Main_UIview iActivityMainView) =>
            {
                // The home background is hidden only when one is set.
                if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
                {
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
                }
                Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Home_UIView>(Home_UIView.eHomeUIMessage.CloseHomeInfoObjs);
                EditTeamUIView_Base.CloseRTCamera();
                Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.CloseInfoAndChat);
                Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetChatBounceFalse);
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
            },1);

        };
        GetGO(Btn_7Day.transform, "Text").SetText(Singleton<SystemOpenModule>.Ins.GetSystemIDName(eSystemIDData.Newbie7DaysLogin));

        // The activity button starts hidden and is shown only when at least one activity
        // login-reward entry exists.
        Btn_Activity.SetActive(false);

        List<com.teldatia.game.protobuf.ActivityLoginRewardsData> m_ActivityLoginRewardsDataList = Singleton<LoginReWardModule>.Ins.m_ActivityLoginRewardsDataList;
        if (m_ActivityLoginRewardsDataList.Count > 0)
        {
            Btn_Activity.SetActive(true);
            GameObject m_tab_Main = GetGO(Btn_Activity.transform, "SortingList");
            GameObject Btn_OnTabType_CopyObj = GetGO(Btn_Activity.transform, "copy");
            GameObject Btn_OnTabType_Root = GetGO(Btn_Activity.transform, "Text");
            // Clicking the activity button shows or hides the tab list.
            Btn_Activity.AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                m_tab_Main.SetActive(!m_tab_Main.activeSelf);
            };

            // Parallel arrays indexed like the activity data list: the cloned tab buttons and
            // their highlight images.
            GameObject[] m_tabBtn = new GameObject[m_ActivityLoginRewardsDataList.Count];
            GameObject[] m_tabOnBg = new GameObject[m_ActivityLoginRewardsDataList.Count];

            // Builds one tab per activity entry by cloning the "copy" template into the
            // SortingList, with its highlight off.
            for (int i = 0; i < m_ActivityLoginRewardsDataList.Count; i++)
            {
                m_tabBtn[i] = GameObject.Instantiate(Btn_OnTabType_CopyObj);
                Utility.AddChild(m_tabBtn[i], m_tab_Main);

                GetGO(m_tabBtn[i].transform, "Type_Text").SetText(m_ActivityLoginRewardsDataList[i].buttonTitle);
                m_tabBtn[i].SetActive(true);

                m_tabOnBg[i] = GetGO(m_tabBtn[i].transform, "Chosen_Image");
                m_tabOnBg[i].SetActive(false);

                //add event
                m_tabBtn[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(i, (iBool, iInt) =>
                {
                    // The handler uses iInt, the index stored with this button, and not the loop
                    // variable i, which is shared across iterations and would equal the list count
                    // by click time. A null entry ignores the click and leaves the highlights
                    // unchanged.
                    if (m_ActivityLoginRewardsDataList[iInt] == null)
                    {
                        return;
                    }

                    //change tab btn BG
                    for (int j = 0; j < m_tabBtn.Length; j++)
                    {
                        // Only the clicked tab's Chosen_Image stays on. For example, with three
                        // tabs and iInt 1, indices 0 and 2 turn off.
                        bool temp = j == iInt ? true : false;
                        m_tabOnBg[j].SetActive(temp);
                    }


                    // Opens the activity view for the chosen entry under a loading cover that the
                    // creation callback clears.
                    Singleton<LoadingViewModule>.Ins.Loading(true, true);
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<LoginReWardActivity_Main_UIView>("ActivityLogin_Main",
                                                                                             (LoginReWardActivity_Main_UIView iActivityMainView) =>
                    {
                        Singleton<LoadingViewModule>.Ins.Loading(false, false);
                    }, m_ActivityLoginRewardsDataList[iInt]);

                });

            }
        }
        GetGO("TeldatiaIcon").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {

            // Clicking the icon of the account type already in use does nothing. Otherwise a
            // confirmation dialog sets the re-login kind to this type and restarts the game.
            if (accountType != eAccountType.TeldatiaAccount)
            {
                Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog(GetGameText(eGameText.DialogSentence.title_system),
                                                                        GetGameText(eGameText.DialogSentence.login_bind_facebook),
                                                                  () =>
                {
                    GameProgressModule.Last_ReLoginKind = eAccountType.TeldatiaAccount;
                    Singleton<GameProgressModule>.Ins.ReStartGame();
                },

                () =>
                {
                    return;
                });
            }

        };

        GetGO("FbIcon").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            // Same rule as the icon above: clicking the type already in use does nothing, and any
            // other type asks, sets the re-login kind and restarts.
            if (accountType != eAccountType.FaceBook)
            {

                Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog(GetGameText(eGameText.DialogSentence.title_system),
                                                                        GetGameText(eGameText.DialogSentence.login_bind_facebook),
                                                                  () =>
                {
                    GameProgressModule.Last_ReLoginKind = eAccountType.FaceBook;
                    Singleton<GameProgressModule>.Ins.ReStartGame();
                }, () =>
                {
                    return;
                });
            }
        };

        // Each quality button redraws the checkmarks, applies the mode and saves it: 0 is high, 1
        // is middle and 2 is low.
        GetGO("Btn_QualityHigh").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            SetScreenQuality(0);
            PlayerPrefs.SetInt("ScreenQuality_PlayerPrefsKeyss", 0);
        };
        GetGO(GetGO("Btn_QualityHigh").transform, "OffText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.high));
        GetGO("Btn_QualityMidium").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            SetScreenQuality(1);
            PlayerPrefs.SetInt("ScreenQuality_PlayerPrefsKeyss", 1);
        };
        GetGO(GetGO("Btn_QualityMidium").transform, "OffText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.middle));
        GetGO("Btn_QualityLow").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            SetScreenQuality(2);
            PlayerPrefs.SetInt("ScreenQuality_PlayerPrefsKeyss", 2);
        };
        GetGO(GetGO("Btn_QualityLow").transform, "OffText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.low));
        // Restores the saved mode, or 0 (high) when nothing has been stored yet.
        SetScreenQuality(PlayerPrefs.GetInt("ScreenQuality_PlayerPrefsKeyss", 0));

        // The full bar width is captured here, before any resize. InitInfoPage overwrites the
        // bar's width, so reading it after that would return the scaled width.
        m_progressBar_MaxPix = GetGO("Image_Bar").GetComponent<RectTransform>().sizeDelta.x;


        //remove
        GetGO(const_pageBtn_OldPlayerName).SetActive(false);
    }

    /// <summary>
    /// Clears all three checkmarks, turns on the one for iMode and applies the mode to the stored
    /// Org_ScreenW and Org_ScreenH size. A mode outside 0–2 leaves no checkmark on but is still
    /// passed to Utility.SetScreenQuality.
    /// </summary>
    void SetScreenQuality(int iMode)
    {
        GetGO(Account[(int)eAccounts.SystemPage].transform, "CheckmarkHigh").SetActive(false);
        GetGO(Account[(int)eAccounts.SystemPage].transform, "CheckmarkMidium").SetActive(false);
        GetGO(Account[(int)eAccounts.SystemPage].transform, "CheckmarkLow").SetActive(false);
        switch (iMode)
        {
            case 0:
                GetGO(Account[(int)eAccounts.SystemPage].transform, "CheckmarkHigh").SetActive(true);
                break;
            case 1:
                GetGO(Account[(int)eAccounts.SystemPage].transform, "CheckmarkMidium").SetActive(true);
                break;
            case 2:
                GetGO(Account[(int)eAccounts.SystemPage].transform, "CheckmarkLow").SetActive(true);
                break;
            default:
                break;
        }
        Utility.SetScreenQuality(DataModuleManager.Org_ScreenW, DataModuleManager.Org_ScreenH, iMode);
    }

    /// <summary>
    /// Reads the login type again from the last sent login packet. It shows the completion
    /// animation for any real type and turns on the status mark only on the icon that matches the
    /// type.
    /// </summary>
    void SetLoginTypeRefObj()
    {
        eAccountType netLognInfoType = (eAccountType)Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm.socialAccountType;

        // default(eAccountType) is the enum's zero value; both it and None count as having no
        // login type, which hides the animation.
        if (netLognInfoType == default(eAccountType) || netLognInfoType == eAccountType.None)
        {
            GetGO("complete_animation (1)").SetActive(false);
        }
        else
        {
            GetGO("complete_animation (1)").SetActive(true);
        }

        if (netLognInfoType == eAccountType.FaceBook)
        {
            GetGO(GetGO("FbIcon").transform, "status").SetActive(true);
        }
        else
        {
            GetGO(GetGO("FbIcon").transform, "status").SetActive(false);
        }

        if (netLognInfoType == eAccountType.TeldatiaAccount)
        {
            GetGO(GetGO("TeldatiaIcon").transform, "status").SetActive(true);
        }
        else
        {
            GetGO(GetGO("TeldatiaIcon").transform, "status").SetActive(false);
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Fills the name, level, invite code, alliance, VIP, hero icon, experience bar and bind reward
    /// icon. The alliance data and the reward icon arrive asynchronously, and each callback sets
    /// its flag and calls CheckendAnd.
    /// </summary>
    void InitInfoPage()
    {

        Infos[(int)eInfos.PlayerName].GetComponent<Text>().text = m_player.Name;
        Infos[(int)eInfos.LvText ].GetComponent<Text>().text = string.Format(GetGameText(eGameText.UIPhrase.Global.lv_text), m_player.lv);
        Infos[(int)eInfos.InviteCode ].GetComponent<Text>().text = m_player.invitationCode;
        // Clears the alliance flag so that UIInitEnd waits for this request's callback.
        isAlliancePacketInitEnd = false;
        Singleton<AllianceNetWorkModule>.Ins.RequestAllianceDataToOtherSysPacket(() =>
        {
            if (Singleton<AllianceModule>.Ins.IsJoinAlliance)
            {
                Infos[(int)eInfos.AllianceName].SetText(GetGameText(eGameText.UIPhrase.TextColor.White, Singleton<AllianceModule>.Ins.AllianceName));

                // Creates the badge prefab under the badge root; the callback stores the created
                // object in the AllianceIcon slot of Infos.
                string instantiateStr = Singleton<AllianceModule>.Ins.Badge.Resource;
                Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(instantiateStr,
                                                                 (GameObject iObj) =>
                                                                 {
                                                                     Infos[(int)eInfos.AllianceIcon] = iObj;
                                                                 }, Infos[(int)eInfos.AllianceIcon], Infos[(int)eInfos.AllianceIconRoot]);

            }
            else
            {
                // Without an alliance, the name slot shows the no-alliance phrase in the
                // yellow-orange color format.
                Infos[(int)eInfos.AllianceName].GetComponent<Text>().text = string.Format(GetGameText(eGameText.UIPhrase.TextColor.YellowOrange), GetGameText(eGameText.UIPhrase.AccountUI.no_alliance));
            }

            isAlliancePacketInitEnd = true;
            CheckendAnd();
        });


        GetGO("Text_VIP_Lv").SetText(m_player.vip.ToString());
        GetGO("Text_VIP_Lv").SetActive(RPS_ProjectSettings.Get_VipState);


        UpdateHeroIcon();

        // Experience is stored as a running total, so the bar shows progress inside the current
        // level. The floor is the cumulative sum of the previous level, or 0 at level 1.
        int currentLevelMinExp = m_player.lv > 1 ? Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<PlayerLevelData>(ExcelEnum.PlayerLevelData.playerLV, m_player.lv - 1).playerEXPSum : 0;
        // At or above the level in other-settings entry 99, the total is pinned to the floor, so
        // the progress below becomes 0 and the bar is empty.
        int currnetTotalExp = m_player.lv >= Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 99).value ? currentLevelMinExp : m_player.exp.amount;
        int currentExp = currnetTotalExp - currentLevelMinExp;

        // Example: a previous-level sum of 1000, a total of 1300 and an expRequire of 500 give a
        // currentExp of 300, a fill of 0.6 and the label 300 over 500.
        Infos[(int)eInfos.ExpBar].GetComponent<Image>().fillAmount = (float)currentExp / (float)Singleton<PlayerModule>.Ins.expRequire;


        // Besides the fill amount, the bar is resized to val, the full width saved in Awake times
        // the progress. With the example above and a full width of 200, the width becomes 120.
        float val = m_progressBar_MaxPix * currentExp / Singleton<PlayerModule>.Ins.expRequire;
        Vector2 ResultImageSize = GetGO("Image_Bar").GetComponent<RectTransform>().sizeDelta;
        Vector2 FinishSize = new Vector2(val, ResultImageSize.y);
        GetGO("Image_Bar").GetComponent<RectTransform>().sizeDelta = FinishSize;
        Infos[(int)eInfos.ExpBarText].GetComponent<Text>().text = string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), currentExp, Singleton<PlayerModule>.Ins.expRequire);


        /////bind reward set
        Item tempItem = new Item(RPS_Const.DIAMOND_ID, GetOtherSettingValue(eOtherSettings.Binding_Reward));
        // Shows a diamond icon with the configured binding reward amount. The flag and CheckendAnd
        // run before SetNum, so UIInitEnd can fire before the count is set.
        Singleton<GlobalIconModule>.Ins.GetItemIcon(tempItem, (Item iItem, ItemIcon iItemIcon) =>
        {
            Utility.AddChild(iItemIcon.gameObject, GetGO("ItemRoot"));
            isBindingRewardIconInitEnd = true;
            CheckendAnd();
            iItemIcon.SetNum(GetOtherSettingValue(eOtherSettings.Binding_Reward));
        });
    }
    /// <summary>
    /// Set by the alliance callback; together with the next flag it gates UIInitEnd.
    /// </summary>
    bool isAlliancePacketInitEnd = false;
    /// <summary>
    /// Set in the bind reward icon callback once the icon is parented under ItemRoot.
    /// </summary>
    bool isBindingRewardIconInitEnd = false;

    /// <summary>
    /// Calls UIInitEnd only when both asynchronous parts of InitInfoPage are done, so whichever
    /// callback finishes second triggers it.
    /// </summary>
    void CheckendAnd()
    {
        if (isAlliancePacketInitEnd && isBindingRewardIconInitEnd)
        {
            UIInitEnd();
        }
    }

    /// <summary>
    /// Wires the system toggles and fills their on/off labels with the system page active, then
    /// hides the page again, so it stays hidden until its tab is chosen.
    /// </summary>
    void InitSysPage()
    {
        Account[(int)eAccounts.SystemPage].SetActive(true);

        // The toggle object is passed back as the custom object; the handler ignores it and uses
        // only the click state.
        SysPage[(int)eSysPage.GameMusic].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<GameObject>(SysPage[(int)eSysPage.GameMusic], OnBGM_BtnClick);
        SysPage[(int)eSysPage.GameMusic].AddComponent<AccountInfo_Btn>();

        SysPage[(int)eSysPage.GameSound].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<GameObject>(SysPage[(int)eSysPage.GameSound], OnSound_AndVoiceBtnClick);
        SysPage[(int)eSysPage.GameSound].AddComponent<AccountInfo_Btn>();


        // The int 0 is a fixed payload; these handlers act only on the bool click state.
        GetGO("Btn_Notification").AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(0, OnBtn_NotificationBtnClick);
        GetGO("Btn_Notification").AddComponent<AccountInfo_Btn>();

        GetGO(m_socialPicBtnName).AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(0, OnBtn_SocialPicBtnClick);
        GetGO(m_socialPicBtnName).AddComponent<AccountInfo_Btn>();

        GetGO("Btn_Story").AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(0, OnBtn_StoryBtnClick);
        GetGO("Btn_Story").AddComponent<AccountInfo_Btn>();


        GetGO(SysPage[(int)eSysPage.GameMusic].transform, "OnText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.on));
        GetGO(SysPage[(int)eSysPage.GameMusic].transform, "OffText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.off));

        GetGO(SysPage[(int)eSysPage.GameSound].transform, "OnText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.on));
        GetGO(SysPage[(int)eSysPage.GameSound].transform, "OffText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.off));

        GetGO(GetGO("Btn_Notification").transform, "OnText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.on));
        GetGO(GetGO("Btn_Notification").transform, "OffText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.off));

        GetGO(GetGO(m_socialPicBtnName).transform, "OnText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.on));
        GetGO(GetGO(m_socialPicBtnName).transform, "OffText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.off));

        GetGO(GetGO("Btn_SocialPic_self").transform, "OnText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.on));
        GetGO(GetGO("Btn_SocialPic_self").transform, "OffText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.off));


        GetGO(GetGO("Btn_Story").transform, "OnText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.on));
        GetGO(GetGO("Btn_Story").transform, "OffText").SetText(GetGameText(eGameText.UIPhrase.AccountUI.off));

        Account[(int)eAccounts.SystemPage].SetActive(false);
    }

    /// <summary>
    /// Destroys any icon already under the player icon slot, then requests the icon for
    /// m_player.iconClass and parents it there with its level badge hidden. It is called again
    /// after a new hero is chosen.
    /// </summary>
    void UpdateHeroIcon()
    {
        if (Infos[(int)eInfos.PlayerIcon].transform.childCount > 0)
        {
            for (int i = 0; i < Infos[(int)eInfos.PlayerIcon].transform.childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so childCount does not shrink
                // during this loop.
                GameObject.Destroy(Infos[(int)eInfos.PlayerIcon].transform.GetChild(i).gameObject);
            }
        }
        Singleton<GlobalIconModule>.Ins.GetPlayerIcon(m_player.iconClass, PlayerIcon.ePlayerIconType.LEADER_ROLE_PIC, (com.teldatia.game.protobuf.IconClass iIconClass, PlayerIcon iPlayerIcon) =>
        {
            GetGO(iPlayerIcon.transform, "AccountLv").SetActive(false);
            Utility.AddChild(iPlayerIcon.gameObject, Infos[(int)eInfos.PlayerIcon]);
        });
    }

    #region SysPageClickEvent

    #region Btn_OnClick

    /// <summary>
    /// Each toggle handler redraws its toggle, pushes the state into its module or static flag, and
    /// saves it to PlayerPrefs as a one-element bool array.
    /// </summary>
    void OnBGM_BtnClick(bool ibtnState, GameObject iObj)
    {
        ChangeBGM_UIState(ibtnState);
        Singleton<SoundModule>.Ins.Set_BGM_State(ibtnState);
        PlayerPrefsX.SetBoolArray(RPS_Const.PlayerBGM_Settings_Key, new bool[] { ibtnState });
    }

    void OnSound_AndVoiceBtnClick(bool ibtnState, GameObject iObj)
    {
        ChangeSoundAndVoice_UIState(ibtnState);
        Singleton<SoundModule>.Ins.Set_SE_and_Vioce_State(ibtnState);
        PlayerPrefsX.SetBoolArray(RPS_Const.PlayerSE_AndVoice_Settings_Key, new bool[] { ibtnState });
    }

    /// <summary>
    /// Turning notifications off cancels all scheduled local notifications; turning them on
    /// schedules them again.
    /// </summary>
    void OnBtn_NotificationBtnClick(bool ibtnState, int iTemp)
    {
        ChangeNotificationBtn_UIState(ibtnState);
        Singleton<NotificationModule>.Ins.Notifcation_State = ibtnState;
        PlayerPrefsX.SetBoolArray(RPS_Const.SDK_Notify_Settings_Key, new bool[] { ibtnState });
        if (ibtnState == false)
        {
            TeldatiaLocalNotification.CancelAllLocalNotifications();
        }
        else
        {
            TeldatiaLocalNotification.Schdule();
        }
    }

    /// <summary>
    /// Besides the local social-picture setting, sends the server request that shows or hides the
    /// player's own social icon, using the same state.
    /// </summary>
    void OnBtn_SocialPicBtnClick(bool ibtnState, int iTemp)
    {
        ChangeSocialPicBtn_UIState(ibtnState);
        PlayerPrefsX.SetBoolArray(RPS_Const.isShowSocialPic_Key, new bool[] { ibtnState });
        PlayerIcon.isShowSocialPic = ibtnState;
        OnBtn_SocialPicBtnClick_Self(ibtnState, iTemp);
    }
    /// <summary>
    /// True while the social-icon request is pending; further calls to OnBtn_SocialPicBtnClick_Self
    /// return without sending.
    /// </summary>
    bool m_isSendingPacket = false;
    /// <summary>
    /// Sends the new state under a transparent loading cover. The response callback removes the
    /// cover, stores the state on the player's icon class and clears the pending flag.
    /// </summary>
    void OnBtn_SocialPicBtnClick_Self(bool ibtnState, int iTemp)
    {
        if(m_isSendingPacket )
        {
            return;
        }
        m_isSendingPacket = true;
        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);

        SwitchShowMySocialIconPacket SendPacket = new SwitchShowMySocialIconPacket();
        SendPacket.isShowMySocialIcon = ibtnState;
        Singleton<NetWorkModule>.Ins.SendPacket(SendPacket, (RootPacket res) =>
        {
            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
            Singleton<PlayerModule>.Ins.iconClass.isShowMySocialIcon = ibtnState;
            m_isSendingPacket = false;
        }, false);
    }

    /// <summary>
    /// Stores the story replay choice in PlayerPrefs and in the static flag that StoryPlayModule
    /// exposes.
    /// </summary>
    void OnBtn_StoryBtnClick(bool ibtnState, int iTemp)
    {
        ChangeStoryBtn_UIState(ibtnState);
        PlayerPrefsX.SetBoolArray(RPS_Const.isShowStory_Key, new bool[] { ibtnState });
        StoryPlayModule.IsReplayStory = ibtnState;
    }

    #endregion

    #region UIChnageState
    /// <summary>
    /// Sets the Toggle, plays the on or off click sound and swaps the child visuals. On shows
    /// CheckmarkBg, Checkmark and OnText and hides OffText and Background; off is the reverse. It
    /// needs the AccountInfo_Btn added in InitSysPage.
    /// </summary>
    void ChangeBGM_UIState(bool iState)
    {
        SysPage[(int)eSysPage.GameMusic].GetComponent<Toggle>().isOn = iState;
        if (iState == true)
        {
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
            GetGO(SysPage[(int)eSysPage.GameMusic].transform, "CheckmarkBg").SetActive(true);
            GetGO(SysPage[(int)eSysPage.GameMusic].transform, "Checkmark").SetActive(true);
            GetGO(SysPage[(int)eSysPage.GameMusic].transform, "OnText").SetActive(true);
            GetGO(SysPage[(int)eSysPage.GameMusic].transform, "OffText").SetActive(false);
            GetGO(SysPage[(int)eSysPage.GameMusic].transform, "Background").SetActive(false);
        }
        else if (iState == false)
        {
            Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
            GetGO(SysPage[(int)eSysPage.GameMusic].transform, "CheckmarkBg").SetActive(false);
            GetGO(SysPage[(int)eSysPage.GameMusic].transform, "Checkmark").SetActive(false);
            GetGO(SysPage[(int)eSysPage.GameMusic].transform, "OnText").SetActive(false);
            GetGO(SysPage[(int)eSysPage.GameMusic].transform, "OffText").SetActive(true);
            GetGO(SysPage[(int)eSysPage.GameMusic].transform, "Background").SetActive(true);
        }

        SysPage[(int)eSysPage.GameMusic].GetComponent<AccountInfo_Btn>().UpdateBtnState();
    }

    /// <summary>
    /// Same drawing steps as ChangeBGM_UIState, applied to the sound-and-voice toggle.
    /// </summary>
    void ChangeSoundAndVoice_UIState(bool iState)
    {
        SysPage[(int)eSysPage.GameSound].GetComponent<Toggle>().isOn = iState;
        if (iState == true)
        {
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
            GetGO(SysPage[(int)eSysPage.GameSound].transform, "CheckmarkBg").SetActive(true);
            GetGO(SysPage[(int)eSysPage.GameSound].transform, "Checkmark").SetActive(true);
            GetGO(SysPage[(int)eSysPage.GameSound].transform, "OnText").SetActive(true);
            GetGO(SysPage[(int)eSysPage.GameSound].transform, "OffText").SetActive(false);
            GetGO(SysPage[(int)eSysPage.GameSound].transform, "Background").SetActive(false);
        }
        else if (iState == false)
        {
            Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
            GetGO(SysPage[(int)eSysPage.GameSound].transform, "CheckmarkBg").SetActive(false);
            GetGO(SysPage[(int)eSysPage.GameSound].transform, "Checkmark").SetActive(false);
            GetGO(SysPage[(int)eSysPage.GameSound].transform, "OnText").SetActive(false);
            GetGO(SysPage[(int)eSysPage.GameSound].transform, "OffText").SetActive(true);
            GetGO(SysPage[(int)eSysPage.GameSound].transform, "Background").SetActive(true);
        }
        SysPage[(int)eSysPage.GameSound].GetComponent<AccountInfo_Btn>().UpdateBtnState();
    }

    /// <summary>
    /// Same drawing steps as ChangeBGM_UIState, applied to Btn_Notification, which is looked up by
    /// name on each use.
    /// </summary>
    void ChangeNotificationBtn_UIState(bool iState)
    {
        GetGO("Btn_Notification").GetComponent<Toggle>().isOn = iState;
        if (iState == true)
        {
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
            GetGO(GetGO("Btn_Notification").transform, "CheckmarkBg").SetActive(true);
            GetGO(GetGO("Btn_Notification").transform, "Checkmark").SetActive(true);
            GetGO(GetGO("Btn_Notification").transform, "OnText").SetActive(true);
            GetGO(GetGO("Btn_Notification").transform, "OffText").SetActive(false);
            GetGO(GetGO("Btn_Notification").transform, "Background").SetActive(false);
        }
        else if (iState == false)
        {
            Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
            GetGO(GetGO("Btn_Notification").transform, "CheckmarkBg").SetActive(false);
            GetGO(GetGO("Btn_Notification").transform, "Checkmark").SetActive(false);
            GetGO(GetGO("Btn_Notification").transform, "OnText").SetActive(false);
            GetGO(GetGO("Btn_Notification").transform, "OffText").SetActive(true);
            GetGO(GetGO("Btn_Notification").transform, "Background").SetActive(true);
        }

        GetGO("Btn_Notification").GetComponent<AccountInfo_Btn>().UpdateBtnState();
    }


    /// <summary>
    /// Same drawing steps as ChangeBGM_UIState, applied to the social-picture toggle named by
    /// m_socialPicBtnName.
    /// </summary>
    void ChangeSocialPicBtn_UIState(bool iState)
    {
        GetGO(m_socialPicBtnName).GetComponent<Toggle>().isOn = iState;
        if (iState == true)
        {
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
            GetGO(GetGO(m_socialPicBtnName).transform, "CheckmarkBg").SetActive(true);
            GetGO(GetGO(m_socialPicBtnName).transform, "Checkmark").SetActive(true);
            GetGO(GetGO(m_socialPicBtnName).transform, "OnText").SetActive(true);
            GetGO(GetGO(m_socialPicBtnName).transform, "OffText").SetActive(false);
            GetGO(GetGO(m_socialPicBtnName).transform, "Background").SetActive(false);
        }
        else if (iState == false)
        {
            Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
            GetGO(GetGO(m_socialPicBtnName).transform, "CheckmarkBg").SetActive(false);
            GetGO(GetGO(m_socialPicBtnName).transform, "Checkmark").SetActive(false);
            GetGO(GetGO(m_socialPicBtnName).transform, "OnText").SetActive(false);
            GetGO(GetGO(m_socialPicBtnName).transform, "OffText").SetActive(true);
            GetGO(GetGO(m_socialPicBtnName).transform, "Background").SetActive(true);
        }
        GetGO(m_socialPicBtnName).GetComponent<AccountInfo_Btn>().UpdateBtnState();
    }

    /// <summary>
    /// Same drawing steps as ChangeBGM_UIState, applied to Btn_Story.
    /// </summary>
    void ChangeStoryBtn_UIState(bool iState)
    {
        GetGO("Btn_Story").GetComponent<Toggle>().isOn = iState;
        if (iState == true)
        {
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
            GetGO(GetGO("Btn_Story").transform, "CheckmarkBg").SetActive(true);
            GetGO(GetGO("Btn_Story").transform, "Checkmark").SetActive(true);
            GetGO(GetGO("Btn_Story").transform, "OnText").SetActive(true);
            GetGO(GetGO("Btn_Story").transform, "OffText").SetActive(false);
            GetGO(GetGO("Btn_Story").transform, "Background").SetActive(false);
        }
        else if (iState == false)
        {
            Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
            GetGO(GetGO("Btn_Story").transform, "CheckmarkBg").SetActive(false);
            GetGO(GetGO("Btn_Story").transform, "Checkmark").SetActive(false);
            GetGO(GetGO("Btn_Story").transform, "OnText").SetActive(false);
            GetGO(GetGO("Btn_Story").transform, "OffText").SetActive(true);
            GetGO(GetGO("Btn_Story").transform, "Background").SetActive(true);
        }

        GetGO("Btn_Story").GetComponent<AccountInfo_Btn>().UpdateBtnState();
    }

    #endregion
    #endregion

    /// <summary>
    /// Stores the chosen tab for OnUpdateUI, shows only that page and refreshes all three tab
    /// visuals. ePage.oldPlayer changes nothing except the stored tab.
    /// </summary>
    void OnPageBtnClick(bool iBtnState, ePage ipage)
    {
        m_selectPage = (int)ipage;
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage", string.Empty);

        if (ipage == ePage.Info)
        {
            Account[(int)eAccounts.InfoPage].SetActive(true);
            Account[(int)eAccounts.SystemPage].SetActive(false);
            Account[(int)eAccounts.SubscriptionPage].SetActive(false);

            Account[(int)eAccounts.InfoPageBtn].GetComponent<AccountInfo_Btn>().UpdateBtnState();
            Account[(int)eAccounts.SystemPageBtn].GetComponent<AccountInfo_Btn>().UpdateBtnState();
            Account[(int)eAccounts.SubscriptionPageBtn].GetComponent<AccountInfo_Btn>().UpdateBtnState();
        }
        else if (ipage == ePage.System)
        {
            Account[(int)eAccounts.InfoPage].SetActive(false);
            Account[(int)eAccounts.SystemPage].SetActive(true);
            Account[(int)eAccounts.SubscriptionPage].SetActive(false);

            Account[(int)eAccounts.InfoPageBtn].GetComponent<AccountInfo_Btn>().UpdateBtnState();
            Account[(int)eAccounts.SystemPageBtn].GetComponent<AccountInfo_Btn>().UpdateBtnState();
            Account[(int)eAccounts.SubscriptionPageBtn].GetComponent<AccountInfo_Btn>().UpdateBtnState();
        }
        else if (ipage == ePage.Subscription)
        {
            Account[(int)eAccounts.InfoPage].SetActive(false);
            Account[(int)eAccounts.SystemPage].SetActive(false);
            Account[(int)eAccounts.SubscriptionPage].SetActive(true);

            Account[(int)eAccounts.InfoPageBtn].GetComponent<AccountInfo_Btn>().UpdateBtnState();
            Account[(int)eAccounts.SystemPageBtn].GetComponent<AccountInfo_Btn>().UpdateBtnState();
            Account[(int)eAccounts.SubscriptionPageBtn].GetComponent<AccountInfo_Btn>().UpdateBtnState();

            // The rows are built only on a visit when none exist. Later visits keep the existing
            // rows, and OnUpdateUI handles rebuilds.
            if (m_subscriptionMain.transform.childCount <= 0)
            {
                SetSubscriptionDetailUI();
            }
        }
        else if (ipage == ePage.oldPlayer)
        {
        }

    }

    /// <summary>
    /// Builds one row per subscription settings entry, going from the last entry to the first, and
    /// sets each row's state by comparing it against the first owned subscription ID.
    /// </summary>
    void SetSubscriptionDetailUI()
    {
        List<SubscribeData> dataList = Singleton<SettingsModule>.Ins.GetSettingsData<SubscribeData>().ToList();
        for(int i = dataList.Count - 1 ; i >= 0 ; i --)
        {
            GameObject listui = null;
            listui = GameObject.Instantiate(m_subscriptionSample);
            Utility.AddChild(listui, m_subscriptionMain);
            listui.SetActive(true);

            GetGO(listui.transform, "Title_Text").SetText(dataList[i].subscribeTitle);
            // The row icon is loaded asynchronously into IconRoot; the callback reaches the row
            // through the listui captured for this iteration.
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(dataList[i].pic,
                                                             (GameObject iCreatePrefabGObj) =>
                                                             {
                                                                 Utility.AddChild(iCreatePrefabGObj, GetGO(listui.transform, "IconRoot"));
                                                             });
            #region 描述

            // The description is passed through GetTextByNewLineSymbol and shown in a clone of the
            // row's InfoText under its content object.
            string depiction = Utility.GetTextByNewLineSymbol(dataList[i].depiction);

            GameObject sampleInfoTextGObj = GetGO(listui.transform, "InfoText");
            GameObject contentGObj = GetGO(listui.transform, "content");

            GameObject infoTextGObj = GameObject.Instantiate(sampleInfoTextGObj);
            Utility.AddChild(infoTextGObj, contentGObj);
            infoTextGObj.gameObject.SetText(depiction);
            infoTextGObj.SetActive(true);

            #endregion

            // Defaults for a row when nothing is owned or no case below matches: the
            // not-subscribed text, the go button shown, and the on-text hidden and empty.
            string onBtreText = GetGameText(eGameText.UIPhrase.Iap.not_subscription);
            GameObject btnTextGObj = GetGO(listui.transform, "btn_Text");
            GameObject onTextGObj = GetGO(GetGO(listui.transform, "btn_on").transform, "Text");
            string canNotSubscribeText = string.Empty;

            GameObject subscribeBtnObj = GetGO(listui.transform, "gotoBtn");
            GetGO(subscribeBtnObj.transform, "Text").SetText(GetGameText(eGameText.UIPhrase.Iap.go_subscription));
            if(subscribeBtnObj.GetComponent<BtnClickEvent>() == null )
            {
                subscribeBtnObj.AddComponent<BtnClickEvent>();
            }
            // The go button opens the store view under a loading cover; assigning OnBtnClickCall
            // replaces any callback the clone already had.
            subscribeBtnObj.GetComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {

                Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
                Singleton<LoadingViewModule>.Ins.Loading(true, true);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<IAPStore_UIView>("Gift_Main", (IAPStore_UIView iap) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false, false);
                });
            };
            subscribeBtnObj.SetActive(true);
            onTextGObj.SetActive(false);

            if (Singleton<IAPModule>.Ins.m_haveSubscriptionIDList.Count > 0)
            {
                // Only the first owned ID is compared. Example with an owned plan at level 2: a
                // level 1 row hides its button and shows the tip, the owned row shows the owned
                // text, and a level 3 row keeps its button.
                SubscribeData haveSubscribedSubscribe = Singleton<IAPModule>.Ins.GetSubscribeSettingsDataBySubscribeID(Singleton<IAPModule>.Ins.m_haveSubscriptionIDList[0]);

                //same title
                if (dataList[i].subscribeID == haveSubscribedSubscribe.subscribeID)
                {
                    // For the owned plan itself, the button is replaced by the tip naming the
                    // owned plan, and the button text becomes the owned phrase.
                    onBtreText = GetGameText(eGameText.UIPhrase.Iap.have_subscription);

                    canNotSubscribeText = string.Format(GetGameText(eGameText.UIPhrase.Iap.tip_lv_subscription),
                                                       haveSubscribedSubscribe.subscribeTitle);

                    subscribeBtnObj.SetActive(false);
                    onTextGObj.SetActive(true);
                }
                //lower title
                if (dataList[i].subscribeLV < haveSubscribedSubscribe.subscribeLV)
                {
                    // A plan ranked below the owned one gets an empty button text and the same tip
                    // instead of the button.
                    onBtreText = string.Empty;

                    canNotSubscribeText = string.Format(GetGameText(eGameText.UIPhrase.Iap.tip_lv_subscription),
                                                       haveSubscribedSubscribe.subscribeTitle);

                    subscribeBtnObj.SetActive(false);
                    onTextGObj.SetActive(true);
                }

                //higher title
                if (dataList[i].subscribeLV > haveSubscribedSubscribe.subscribeLV)
                {
                    // A plan ranked above the owned one keeps its go button and the not-subscribed
                    // text.
                    onBtreText = GetGameText(eGameText.UIPhrase.Iap.not_subscription);
                }
            }
            // The texts are applied last, after the comparisons have picked them.
            btnTextGObj.SetText(onBtreText);
            onTextGObj.SetText(canNotSubscribeText);
           
        }
    }

    /// <summary>
    /// Plays the click sound and shows the social warning hint.
    /// </summary>
    void OnShowOffClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        Singleton<HintViewModule>.Ins.ShowText( GetGameText(eGameText.DialogSentence.message_social_warning) );
    }

    /// <summary>
    /// Opens the shared text-entry view in the mode chosen by itype. The loading cover is cleared
    /// as soon as the view is set up, before any text is submitted.
    /// </summary>
    void OnChangeClick(bool bi ,eChangeNameType itype)
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        if (itype == eChangeNameType.changeName)
        {
            Singleton<LoadingViewModule>.Ins.Loading(true, false);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_ChangeName>("Global_MainUI_ChangeName",
                                                                                    (Global_MainUI_ChangeName iUIView) =>
                                                                                    {
                                                                                        iUIView.ShowChangeNameView(GetGameText(eGameText.UIPhrase.AccountUI.change_player_name), GetGameText(eGameText.UIPhrase.Global.Confirm_text),
                                                                                 string.Empty,
                                                                                 eChangeNameType.changeName,
                                                                                                (string iContentText) => {
                                                                                                    // The model and the name label change only in the
                                                                                                    // success callback of SetNickname.
                                                                                                    Singleton<AccountNetworkModule>.Ins.SetNickname(iContentText, () =>
                                                                                                    {
                                                                                                        m_player.Name = iContentText;
                                                                                                        Infos[(int)eInfos.PlayerName].GetComponent<Text>().text = iContentText;
                                                                                                    });
                                                                                                });
                                                                                        Singleton<LoadingViewModule>.Ins.Loading(false, false);
                                                                                    });
        }
        else if (itype == eChangeNameType.inviteCode)
        {
            Singleton<LoadingViewModule>.Ins.Loading(true, false);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_ChangeName>("Global_MainUI_ChangeName",
                                                                                    (Global_MainUI_ChangeName iUIView) =>
                                                                                    {
                                                                                        iUIView.ShowChangeNameView(GetGameText(eGameText.UIPhrase.AccountUI.tip_exchangeCode),
                                                                                                            GetGameText(eGameText.UIPhrase.Global.Confirm_text),
                                                                                 string.Empty,
                                                                                 eChangeNameType.inviteCode,
                                                                                                (string iExchangeCode) => {
                                                                                                   
                                                                                                    // Codes that pass isHamiCode open an external page
                                                                                                    // whose URL is the project format filled with the
                                                                                                    // account, the server ID and the code. All other
                                                                                                    // codes go to the server's gift-code request.
                                                                                                    if (isHamiCode(iExchangeCode))
                                                                                                    {

                                                                                                        string openAcoount = Singleton<AccountModule>.Ins.Account;
                                                                                                        string serverID = Singleton<AccountModule>.Ins.ServerID.ToString();
                                                                                                        string code = iExchangeCode;

                                                                                                        string url = string.Format(RPS_ProjectSettings.HAMI_ExchangeURL , openAcoount , serverID , code);
                                                                                                        Debug.Log("Hami:" + url);
                                                                                                        Application.OpenURL( url );

                                                                                                    } else {
                                                                                                        // Shows the loading cover while the gift-code
                                                                                                        // request is sent.
                                                                                                        Singleton<LoadingViewModule>.Ins.Loading(true, false);
                                                                                                        Singleton<AccountNetworkModule>.Ins.GiftCode(iExchangeCode, () =>
                                                                                                        {

                                                                                                        });
                                                                                                    }
                                                                                                });
                                                                                        Singleton<LoadingViewModule>.Ins.Loading(false, false);

                                                                                    });
        }
    }

    /// <summary>
    /// Case-insensitive prefix test. For example, "HAMI01" lowercases to "hami01" and matches,
    /// while "xhami" does not.
    /// </summary>
    private bool isHamiCode(string iExchangeCode)
    {
        return iExchangeCode.ToLower().StartsWith("hami");
    }

    /// <summary>
    /// Opens the role picker with all roles. Choosing the role already used as the icon returns and
    /// leaves the picker open; any other role sends the change, closes the picker at once and
    /// redraws the icon in the success callback.
    /// </summary>
    void OnSelectHeroClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);

        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_SelectRole>("Global_MainUI_SelectBadge",
                                                                                  (Global_MainUI_SelectRole iUIView) =>
                                                                                   {
                                                                                       Singleton<LoadingViewModule>.Ins.Loading(false, false);
                                                                                       iUIView.OnSettingSelectRole(Singleton<RoleMainModule>.Ins.GetAllRole(),
                                                                                        (iRole) =>
                                                                                        {
                                                                                            if (m_player.iconID == iRole.serialID)
                                                                                            {
                                                                                                return;
                                                                                            }
                                                                                            Singleton<AccountNetworkModule>.Ins.SetRepresentative(iRole.serialID, () =>
                                                                                            {
                                                                                                m_player.iconID = iRole.serialID;
                                                                                                UpdateHeroIcon();
                                                                                            });
                                                                                            iUIView.OnDirectlyCloseThisUI();
                                                                                        });
                                                                                   }, this);
    }

    /// <summary>
    /// Plays the click sound and opens the support page in the browser.
    /// </summary>
    void OnCopyEmail()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        Application.OpenURL("https://support.game.example/faq/");
    }

    /// <summary>
    /// If the Q&amp;A sub view already exists under its root, it is hidden; otherwise it is created
    /// and parented there. The loading cover is cleared right after the create call, not in its
    /// callback.
    /// </summary>
    void OnQandAClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        if(Account[(int)eAccounts.QandAroot].transform.childCount> 0)
        {
            Account[(int)eAccounts.QandAroot].transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            Singleton<LoadingViewModule>.Ins.Loading(true, false);
            CreateSubUI<AccountInfo_QandA_SubUIView>("AccountInfo_SubUI_QandA", (AccountInfo_QandA_SubUIView _Go) =>
            {
                Utility.AddChild(_Go.gameObject, Account[(int)eAccounts.QandAroot]);
            });
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
        }
    }

    /// <summary>
    /// Plays the click sound and puts the player's invite code on the system clipboard.
    /// </summary>
    void OnCopyInviteCode()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        UniClipboard.value = (m_player.invitationCode);
    }
}
