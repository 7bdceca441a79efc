/*
 * Runs the login screen from app launch to the server list. It restores the saved sound,
 * notification and display toggles and checks that the network is reachable. It then compares a
 * value from an Android plugin with the scheduler server's answer, and asks that server for the
 * game server address, feature flags and soft-update node IDs. After an optional contract page, it
 * either shows the account-choice page or connects straight to the default host and sends the
 * account login; a guest who picks a Facebook or Teldatia account goes through a web-login binding
 * first. Every stage continues from the previous one's callback, and the stages share
 * AccountModule's current and last-success account records and the m_current_SendAcc field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Login_Main_UIView : MainUIBase
{
    /// <summary>
    /// PlayerPrefs key for the last account name typed on the Teldatia or test account page. It
    /// prefills both name fields when those pages open, and each page's OK button writes it.
    /// </summary>
    private string m_TeldatiaAccountString_playerPrefKey = "m_TeldatiaAccountString_playerPrefKey";
    /// <summary>
    /// PlayerPrefs key that prefills both password fields. Both OK handlers store an empty string
    /// under it, so once either OK has been pressed the password field opens blank.
    /// </summary>
    private string m_CBExchangeCodeString_PW_playerPrefKey = "m_CBExchangeCodeString_PW_playerPrefKey";

    /// <summary>
    /// Static, so it outlives this view instance. Awake plays the intro movie only while it is
    /// still false, so it plays once per process. The Btn_OP handler calls ShowPV_Movie directly
    /// and does not check this flag.
    /// </summary>
    static private bool m_IsShowPV_Movie = false;

    /// <summary>
    /// Static holder for the TeldatiaGCMManager object created in Start. Once it is set, later
    /// instances of this view neither create nor register another manager.
    /// </summary>
    private static TeldatiaGCMManager gcm;

    /// <summary>
    /// Tags the four account-choice buttons. OpenAccountChoosePage binds each value to its button,
    /// and OnChooseAccTypeBtn switches on the value it receives.
    /// </summary>
    public enum eClickBtn
    {
        Btn_Visitor = 0,
        Btn_FB,
        Btn_TeldatiaAccount,
        Btn_TestAccount,
    }

    /// <summary>
    /// Copied into BindingAccountPacket.isForced when the binding packet is built. It starts false
    /// and is only read in SendAccountCover_or_Copy.
    /// </summary>
    private bool m_mustForceBinding = false;

    #region 22966 (排程)
    /// <summary>
    /// IDs of the soft-update nodes that reported a pending update. SoftUpdateProcress replaces
    /// this list on each run, and StartDownload_AllSoftUpdateRightNow downloads these nodes in list
    /// order.
    /// </summary>
    private List<int> m_NeedDownLoadNodeList = new List<int>();
    #endregion

    /// <summary>
    /// The host last passed to Progress_ConnectToDefaultServer_AndAccountLogin. After the soft
    /// update and asset loading it is handed to the server list UI.
    /// </summary>
    private IP_PortClass m_lastConncetIP_PortClass = new IP_PortClass();

    /// <summary>
    /// The record picked for the account login by Progress_AccountLogin_ToRPS_Server. After a
    /// successful login response, its sid, token, social open id and password are copied into the
    /// saved last-success record.
    /// </summary>
    private AccountRecordInfo m_current_SendAcc = new AccountRecordInfo();

    /// <summary>
    /// Keeps the Facebook open id between TeldatiaWebLogin_FacebookBinding_Send and
    /// invoke_FbCreateAcc. The second method is started with Invoke by name, which cannot pass
    /// arguments.
    /// </summary>
    private string m_Social_Open_id_FB = string.Empty;

    public override void OnCreateUISend(params object[] iObjects)
    {
        
    }

    /// <summary>
    /// Called when another UI closes. When the closed UI is the contract page, compared through the
    /// type's Name against typeof(...).ToString(), login resumes at the account-type decision.
    /// </summary>
    public override void OnUpdateUI(System.Type iDestroyUIClassTyps, params object[] iObject)
    {
        if (iDestroyUIClassTyps.Name == typeof(Login_Contract_Page_UIView).ToString())
            Progress_UserAccountTypeChoose();
    }


    public override void OnEscKeyCalled()
    {

    }

    public override void OnUIMessage(params object[] iObject)
    {

    }

    /// <summary>
    /// Destroys the whole game object this view is attached to, not just this component.
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(gameObject);
    }

    void Awake()
    {
        WebLoginService.Initialize();
        // Each setting is stored as a one-element bool array. The call passes true as the default
        // and 1 as the size, so a key that was never saved reads as a single true and indexing [0]
        // has a value to read.
        bool _saveBGMstatus = PlayerPrefsX.GetBoolArray(RPS_Const.PlayerBGM_Settings_Key, true, 1)[0];
        Singleton<SoundModule>.Ins.Set_BGM_State(_saveBGMstatus);
        bool _saveSEstatus = PlayerPrefsX.GetBoolArray(RPS_Const.PlayerSE_AndVoice_Settings_Key, true, 1)[0];
        Singleton<SoundModule>.Ins.Set_SE_and_Vioce_State(_saveSEstatus);
        bool _saveNotifyStatus = PlayerPrefsX.GetBoolArray(RPS_Const.SDK_Notify_Settings_Key, true, 1)[0];
        Singleton<NotificationModule>.Ins.Notifcation_State = _saveNotifyStatus;

        bool _isShowPicStatus = PlayerPrefsX.GetBoolArray(RPS_Const.isShowSocialPic_Key, true, 1)[0];
        PlayerIcon.isShowSocialPic = _isShowPicStatus;

        bool _isShowStoryStatus = PlayerPrefsX.GetBoolArray(RPS_Const.isShowStory_Key, true, 1)[0];
        StoryPlayModule.IsReplayStory = _isShowStoryStatus;

        // In the isVersion_TwOnlyR build the movie button is hidden; ShowPV_Movie also returns
        // early in that build.
        if (RPS_ProjectSettings.isVersion_TwOnlyR)
            GetGO("Btn_OP").SetActive(false);

        GetGO("Btn_DataCited").SetActive(false);

        // Builds the label from the channel enum name and its numeric value. For example, a
        // channel named Foo with value 3 gives "Foo(3)", and the next line appends ",  Version："
        // plus the version name.
        string _copyRightStr = RPS_ProjectSettings.ChannelType().ToString() + "(" + ((int)(RPS_ProjectSettings.ChannelType())).ToString() + ")";
        GetGO("VersionInfo_text").GetComponent<UnityEngine.UI.Text>().text = _copyRightStr + string.Format(",  Version：{0}", Utility_SDK.GetGameVersionName());

        // Hides every sub-page so nothing is shown until DelayStart runs ShowUI.
        CloseAllUI();

        #region PV播放

        if (m_IsShowPV_Movie == false)
        {
            m_IsShowPV_Movie = true;
            ShowPV_Movie();
        }

        #endregion
    }

    void Start()
    {
        // ShowUI runs 0.1 seconds later through Invoke, which finds the method by its string name.
        // Renaming DelayStart would therefore stop the login flow from starting, with no compile
        // error.
        Invoke("DelayStart", 0.1f);

        // Only the first view instance in the process creates and registers the GCM manager,
        // because gcm is static.
        if (gcm == null)
        {
            gcm = new GameObject("TeldatiaGCMManager", typeof(TeldatiaGCMManager)).GetComponent<TeldatiaGCMManager>();
            TeldatiaGCMManager.Inst.Register();
        }
    }

    private void ShowPV_Movie()
    {
        if (RPS_ProjectSettings.isVersion_TwOnlyR)
            return;
        // Unity's Handheld.PlayFullScreenMovie looks for the file under StreamingAssets. With
        // CancelOnInput, a touch ends the movie early.
        Handheld.PlayFullScreenMovie("PV.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);

    }

    protected void DelayStart()
    {
        ShowUI();
    }

    private void ShowUI()
    {
        UIInitEnd();
        Singleton<SoundModule>.Ins.PlayBGM("Login");
        // Starts the login flow: the reachability result goes to Progress_OnTestNetWorkEnd, which
        // either shows the network error or begins the signature check.
        Utility.GetNetworkReachability(Progress_OnTestNetWorkEnd);
    }

    #region 檢測網路

    private void Progress_OnTestNetWorkEnd(NetworkReachability iNetworkReachability)
    {
        // Only NotReachable stops here. Both carrier data and local network continue to TestUSB.
        if (iNetworkReachability == NetworkReachability.NotReachable)
        {
            ShowNetWorkErrorWindows();
        }
        else
        {
            TestUSB();
        }
    }


    private void TestUSB()
    {
        // Continues to the version check only when TestNetB reports true. A false result quits the
        // application without showing a dialog.
        TestNetB((bool iResult) => 
        {
            if (iResult)
            {
                Progress_VersionCheckServer_SetDefaultIP_Port();
            }
            else
            {
                Application.Quit();
            }
        }
        );
    }


    /// <summary>
    /// Closes any open socket and connects to the first-connect scheduler server without SSL. If
    /// the connection fails, the network error dialog is shown and iCallback is never called. If it
    /// succeeds, an empty AndroidSignCheckPacket is sent and the reply is compared with a local
    /// value.
    /// </summary>
    private void TestNetB(System.Action<bool> iCallback)
    {
        Singleton<NetWorkModule>.Ins.CloseSocket();
        Singleton<NetWorkModule>.Ins.Connect(RPS_ProjectSettings.FirstConnect_SchedulerServer_IP, RPS_ProjectSettings.FirstConnect_SchedulerServer_PORT, false, ((bool iConnectResult, string iErrorMsg) =>
        {
            if (iConnectResult == false)
                ShowNetWorkErrorWindows();
            else 
            {

                #region NetWorkTest_SignCheckPacket
                com.teldatia.game.protobuf.AndroidSignCheckPacket msg = new com.teldatia.game.protobuf.AndroidSignCheckPacket();
                Singleton<NetWorkModule>.Ins.SendPacket(msg, (com.teldatia.game.protobuf.RootPacket _res) =>
                {
                    // Gets the current Android activity through Unity's UnityPlayer class, so the
                    // plugin call below can receive it as its argument.
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

                    {
                        AndroidJavaClass _jc = new AndroidJavaClass("com.teldatia.lgplugin.lite");
                        // Calls the plugin's static method, which returns an int. The server's
                        // keyStr in the reply is compared with that int.
                        int _myKeyStoreNum = _jc.CallStatic<int>("isGoodToEat", jo);
                        Debug.Log("_myKeyStoreNum" + _myKeyStoreNum + " , Server KeyStore = " + _res.AndroidSignCheckRes.keyStr);

                        // A mismatch reports false, which makes TestUSB quit the application. Only
                        // an exact match lets login continue.
                        if (_myKeyStoreNum != _res.AndroidSignCheckRes.keyStr)
                        {
                            iCallback(false);
                        }
                        else
                        {
                            iCallback(true);
                        }
                    }
                    // Releases the Java reference to the activity once the comparison is done.
                    jo.Dispose();
                }, false);

                #endregion
            }
        })); 
    }

    #endregion

    #region VersionCheckServer 交換遊戲伺服器資訊 IP   PORT

    /// <summary>
    /// Virtual, so a subclass can change what happens after the version check. By default it shows
    /// the loading view and asks the contract module whether an agreement is needed; the answer
    /// arrives in CheckIsNeedShowContractCallBack.
    /// </summary>
    protected virtual void Progress_VersionCheckServer_SetDefaultIP_Port()
    {
#region 22966 (排程)

        Do_VersionCheckServer_SetDefaultIP_Port(() => 
        {
                                            
            Singleton<LoadingViewModule>.Ins.Loading(true, false);
            Singleton<Login_Contract_PageModule>.Ins.CheckIsNeedContractAgreement_ByCallBack(CheckIsNeedShowContractCallBack);
        });
#endregion


    }


    /// <summary>
    /// Sends the channel, client version and language to the scheduler server and branches on
    /// VersionControlServerRes.errorCode. Code 0 stores the host and settings and continues. Code 1
    /// forces an upgrade and code 2 shows an announcement; neither continues. Code 3 continues
    /// after a maintenance notice. Any other code is only logged. If the connection fails, a dialog
    /// is shown whose button quits the app.
    /// </summary>
    protected void Do_VersionCheckServer_SetDefaultIP_Port(System.Action iEndCallBack)
    {
        #region 22966 (排程)
        Singleton<LoadingViewModule>.Ins.Loading(false, true);
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        // Closes the socket TestNetB left open before connecting to the same scheduler server
        // again.
        Singleton<NetWorkModule>.Ins.CloseSocket();
        Singleton<NetWorkModule>.Ins.Connect(RPS_ProjectSettings.FirstConnect_SchedulerServer_IP, RPS_ProjectSettings.FirstConnect_SchedulerServer_PORT, false, ((bool iConnectResult, string iErrorString) =>
        {
            if (iConnectResult == true) 
            {
                #region NetWorkTest_VersionControlServerPacket
                com.teldatia.game.protobuf.VersionControlServerPacket msg = new com.teldatia.game.protobuf.VersionControlServerPacket();
                // These three fields are everything the server receives to choose the host and
                // settings for this client.
                msg.channelPlatformType = (int)RPS_ProjectSettings.ChannelType();
                msg.clientVersion = Utility_SDK.GetGameVersionName();
                msg.languageCode = LanguageModule.CurrentLanguageCodeEnum.ToString();


                Singleton<NetWorkModule>.Ins.SendPacket(msg, (com.teldatia.game.protobuf.RootPacket _res) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false,false);

                    if (_res.VersionControlServerRes.errorCode == 0)
                    {
                        string _checkServerIP = _res.VersionControlServerRes.serverIP;
                        int _checkServerPORT = _res.VersionControlServerRes.serverPort;
                        bool _checkServerIsUseSSL = _res.VersionControlServerRes.isUseSSL;
                        // The host name is derived from the IP, port and SSL flag by
                        // ProjectSettings.IpPort_To_HostName. The resulting IP_PortClass becomes
                        // DefaultHost, which Procress_ServerChooseAndConnect later connects to.
                        string _checkServerHostName = ProjectSettings.IpPort_To_HostName(_checkServerIP, _checkServerPORT, _checkServerIsUseSSL);
                        RPS_ProjectSettings.DefaultHost = new IP_PortClass { Name = _checkServerHostName, IP = _checkServerIP, PORT = _checkServerPORT, isUseSSL = _checkServerIsUseSSL };

                        // The scheduler socket is done once its reply has been read. The game
                        // server connection is opened later in
                        // Progress_ConnectToDefaultServer_AndAccountLogin.
                        Singleton<NetWorkModule>.Ins.CloseSocket();
                        
                        // The feature flags come from CheckFunctionStateRes in the same root
                        // packet, so this branch reads two sub-responses from one reply.
                        SetFunctionState(_res.CheckFunctionStateRes.functionStateList);

                        // Must run before the check below, because it can set
                        // isNotifyNewVersion_FromServer from the notifyNewVer key in jsonInfo.
                        SetServerAdditionalInfo_to_client(_res.VersionControlServerRes);

                        //openness 新版本提示自訂開關
                        if (RPS_ProjectSettings.isNotifyNewVersion_FromServer)
                        {                            
                            ShowNewVersionDialog(iEndCallBack);
                        }
                        else
                        {
                            iEndCallBack.Invoke();
                        }

                    }
                    else if (_res.VersionControlServerRes.errorCode == 1)
                    {
                        //** 強制要升級  ***
                        Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(iIsCloseSelf: false, iTitle: GameText_BeforeLoadSettings.login_bindingTitle, iContent: string.Format(Utility.JsonConvert2Language(_res.VersionControlServerRes.customMsg), RPS_ProjectSettings.GetDownloadSitName()), iCallBack: () =>
                        {
                            // The customMsg goes through JsonConvert2Language and is formatted
                            // with the download site name as its first argument. The dialog's only
                            // callback opens the download URL and quits, so login cannot continue
                            // past a forced upgrade.
                            Application.OpenURL(RPS_ProjectSettings.GetDownloadURL());
                            Application.Quit();
                        });
                    }
                    else if (_res.VersionControlServerRes.errorCode == 2)
                    {
                        //** 顯示自訂內容  ***
                        Singleton<LoadingViewModule>.Ins.Loading(true, false);
                        // Shows the announcement page with the converted customMsg and hides the
                        // loading view once the page exists. iEndCallBack is not called in this
                        // branch, so login does not go on from here.
                        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Login_Main_WebAnnounce_UIView>("Login_WebAnnounce", (Login_Main_WebAnnounce_UIView cw0) => 
                        {
                           Singleton<LoadingViewModule>.Ins.Loading(false, false);
                        }, Utility.JsonConvert2Language(_res.VersionControlServerRes.customMsg));
                    }
                    else if (_res.VersionControlServerRes.errorCode == 3)
                    {
                        //** 維護中，白名單可登入  ***
                        Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(iIsCloseSelf: false, iTitle: GameText_BeforeLoadSettings.login_bindingTitle, iContent: "維護中，白名單可登入。", iCallBack: () =>
                        {
                            #region 22966 (排程)
                            // After the maintenance dialog is acknowledged, this repeats the
                            // code-0 steps. There are two differences: the host is named "Default
                            // Server" instead of a derived host name, and SetFunctionState runs
                            // after iEndCallBack rather than before it.
                            string _checkServerIP = _res.VersionControlServerRes.serverIP;
                            int _checkServerPORT = _res.VersionControlServerRes.serverPort;
                            bool _checkServerIsUseSSL = _res.VersionControlServerRes.isUseSSL;
                            IP_PortClass _ip_port = new IP_PortClass {Name = "Default Server", IP = _checkServerIP, PORT = _checkServerPORT, isUseSSL = _checkServerIsUseSSL};
                            RPS_ProjectSettings.DefaultHost = _ip_port;
                            
                            Singleton<NetWorkModule>.Ins.CloseSocket();

                            SetServerAdditionalInfo_to_client(_res.VersionControlServerRes);

                            //openness 新版本提示自訂開關
                            if (RPS_ProjectSettings.isNotifyNewVersion_FromServer)
                            {
                                ShowNewVersionDialog(iEndCallBack);
                            }
                            else
                            {
                                iEndCallBack.Invoke();
                            }

#endregion
#region NetWorkTest_CheckFunctionStatePacket
                            SetFunctionState(_res.CheckFunctionStateRes.functionStateList);

                            #endregion
                        });
                    }
                    else 
                    {
                        // An undefined code is only logged. The loading view was already hidden
                        // above and no dialog appears, so the screen stays where it is.
                        Debug.LogError("VersionControlServerRes Error code 尚未定義:" + _res.VersionControlServerRes.errorCode);
                    }

                }, false);
                #endregion
            }
            else 
            {
                // A failed scheduler connection hides the loading view and shows a dialog whose
                // button quits the application.
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
                Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(iIsCloseSelf: false, iTitle: GameText_BeforeLoadSettings.login_bindingTitle, iContent: GameText_BeforeLoadSettings.login_content_connectError, iCallBack: () =>
                {
                    Application.Quit();
                });
            }
        }));
        #endregion


    }

    /// <summary>
    /// Shows the new-version prompt. iCallBack continues login, while iCancelCallBack opens the
    /// download URL and quits. When isNotifyNewVersion_FromServer is false no dialog appears and
    /// iCallBack is never called; both callers check that flag first.
    /// </summary>
    private void ShowNewVersionDialog(System.Action iCallBack)
    {

        if(RPS_ProjectSettings.isNotifyNewVersion_FromServer)
            Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(iIsCloseSelf: false, iTitle: GameText_BeforeLoadSettings.login_bindingTitle, iContent: GameText_BeforeLoadSettings.Find_new_version, iCallBack: () =>
            {
                iCallBack.Invoke();
            }, iCancelCallBack: ()=> 
            {
                Application.OpenURL(RPS_ProjectSettings.GetDownloadURL());
                Application.Quit();
            });
    }

    /// <summary>
    /// Copies the three soft-update node IDs, then reads optional keys from the jsonInfo string.
    /// For every key except loginAnnouncement, an empty value after Trim leaves the current setting
    /// unchanged; "1" sets the flag true and any other non-empty value sets it false. For example,
    /// notifyNewVer "0" turns the prompt off, while an empty notifyNewVer keeps whatever value was
    /// already set.
    /// </summary>
    private void SetServerAdditionalInfo_to_client(com.teldatia.game.protobuf.VersionControlServerRes iPacketRes)
    {
        #region 額外的參數_AdditionalInfo

        // These node IDs are what RPS_ProjectSettings returns to SoftUpdateProcress when it looks
        // up the settings and art node IDs later.
        RPS_ProjectSettings.SoftUpdateSettingsNodeID_FromServer = iPacketRes.settingsNodeId;
        RPS_ProjectSettings.SoftUpdateArtNodeID_FromServer = iPacketRes.artNodeId;
        
        //多國語系正式上版 14030
        RPS_ProjectSettings.SoftUpdateTranslationNodeID_FromServer = iPacketRes.translationNodeId;

        string _jsonInfo = iPacketRes.jsonInfo;


        string _loginAnnouncement = Utility.jsonKeyToValue("loginAnnouncement", _jsonInfo).Trim();
        if (_loginAnnouncement != string.Empty)
        {
        }

        ///是否顯示新版本提示
        string _notifyNewVer = Utility.jsonKeyToValue("notifyNewVer", _jsonInfo).Trim();
        if (_notifyNewVer != string.Empty)
        {
            if (_notifyNewVer == "1")
                RPS_ProjectSettings.isNotifyNewVersion_FromServer = true;
            else
                RPS_ProjectSettings.isNotifyNewVersion_FromServer = false;
        }


        string _udp_log_icu = Utility.jsonKeyToValue("udp_pve_log", _jsonInfo).Trim();
        if (_udp_log_icu != string.Empty)
        {
            ///LOG機制 pve 
            if (_udp_log_icu == "1")
                FunctionStatusForReview.isUDP_log_PVE_enable = true;
            else
                FunctionStatusForReview.isUDP_log_PVE_enable = false;
        }

        string _udp_noICU_log = Utility.jsonKeyToValue("udp_notpve_log", _jsonInfo).Trim();
        if (_udp_noICU_log != string.Empty)
        {
            ///LOG機制 not_pve 
            if (_udp_noICU_log == "1")
                FunctionStatusForReview.isUDP_log_notPVE_enable = true;
            else
                FunctionStatusForReview.isUDP_log_notPVE_enable = false;
        }

        string _udp_ip = Utility.jsonKeyToValue("udp_log_ip", _jsonInfo).Trim();
        if (_udp_ip != string.Empty)
        {
            RPS_ProjectSettings.UDP_LogServer_ip = _udp_ip;
        }

        string _udp_port = Utility.jsonKeyToValue("udp_log_port", _jsonInfo).Trim();
        if (_udp_port != string.Empty)
        {
            // int.Parse throws on a value that is not a number. An exception here would end the
            // caller's response callback before the login flow continues.
            RPS_ProjectSettings.UDP_LogServer_PORT = int.Parse(_udp_port);
        }
        #endregion
    }

    /// <summary>
    /// Maps server switches to FunctionStatusForReview flags by fixed index, and any nonzero value
    /// means on. Indices 1 to 8 are always read, so the list needs at least nine entries or
    /// indexing throws. Index 9 is read only when Count is at least 10, and index 10 only when
    /// Count is at least 11. For example, a list of 10 entries with [9] = 1 enables the five-star
    /// request and leaves isShowBahamutBtn as it was.
    /// </summary>
    private void SetFunctionState(List<int> IfunctionStateList)
    {
        FunctionStatusForReview.isVipSystem = IfunctionStateList[1] == 0 ? false : true;
        FunctionStatusForReview.isStoreExchangeCode = IfunctionStateList[2] == 0 ? false : true;
        FunctionStatusForReview.isAssessment = IfunctionStateList[3] == 0 ? false : true;
        FunctionStatusForReview.isHomepageAnnouncement = IfunctionStateList[4] == 0 ? false : true;
        FunctionStatusForReview.isVisitCodeOpen = IfunctionStateList[5] == 0 ? false : true;
        FunctionStatusForReview.isFBShare_Open = IfunctionStateList[6] == 0 ? false : true;
        FunctionStatusForReview.isWebView_Switch = IfunctionStateList[7] == 0 ? false : true;
        FunctionStatusForReview.isAllWeb_Switch = IfunctionStateList[8] == 0 ? false : true;


        if (IfunctionStateList.Count >= 10)
        {
            FunctionStatusForReview.isAskGiveFiveStar = IfunctionStateList[9] == 0 ? false : true;
        }

        if (IfunctionStateList.Count >= 11)
        {
            FunctionStatusForReview.isShowBahamutBtn = IfunctionStateList[10] == 0 ? false : true;
        }


    }



    #endregion
    /// <summary>
    /// When an agreement is needed, the contract page opens and login resumes through OnUpdateUI
    /// after that page closes. Otherwise the loading view is hidden and the account decision runs
    /// at once.
    /// </summary>
    private void CheckIsNeedShowContractCallBack(bool iIsNeedShowContract)
    {
        if (iIsNeedShowContract)
        {
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Login_Contract_Page_UIView>("Login_Contract_Page", (Login_Contract_Page_UIView iGO) =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
            }, eShowContractType.NeedAgree);
        }
        else 
        {
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
            Progress_UserAccountTypeChoose();
        }
    }
    /// <summary>
    /// A last-success account type of None means no account login has succeeded yet, so the player
    /// must pick a type. Any other type reconnects at once; the login step then uses the last
    /// successful account whenever no new target account has been chosen.
    /// </summary>
    protected void Progress_UserAccountTypeChoose()
    {
        AccountRecordInfo _accountInfo = Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo();


        if (_accountInfo.AccountType == eAccountType.None)
        {
            OpenAccountChoosePage();
        }
        else
        {
            Procress_ServerChooseAndConnect();
        }

    }

    /// <summary>
    /// Always connects to DefaultHost, the host stored by the version check.
    /// </summary>
    private void Procress_ServerChooseAndConnect()
    {

        Progress_ConnectToDefaultServer_AndAccountLogin(RPS_ProjectSettings.DefaultHost);
    }


    /// <summary>
    /// Opens the host-choice UI on the UI stack, hides the loading view once it is created, and
    /// hands iCallBack to that UI for the chosen host.
    /// </summary>
    private void Open_RD_HostChooseUI(System.Action<IP_PortClass> iCallBack)
    {
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Login_Main_RD_HostChoose_UIView>("Login_Main_RD_HostChoose", (Login_Main_RD_HostChoose_UIView _Login_Main_RD_HostChoose_UIView) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
        }, iCallBack);
    }

    #region 登入方式選擇

    /// <summary>
    /// Plays the click sound, then handles the pressed button. Each branch ends by storing the
    /// wanted account as AccountModule's UserCurrent_ManualWantToUse_AccountInfo and calling
    /// Procress_ServerChooseAndConnect, either directly or from a page's OK handler. The istatus
    /// argument is not read.
    /// </summary>
    void OnChooseAccTypeBtn(bool istatus, eClickBtn ibtn)
    {

        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

        switch (ibtn)
        {

            case eClickBtn.Btn_Visitor:
                Singleton<LoadingViewModule>.Ins.Loading(true, false);
                // Reuses the last visitor account or creates one through the web login service. On
                // success the record holds the returned sid and account name, with no social id,
                // token or password.
                Singleton<AccountModule>.Ins.GetLastUseVisitorAccount_OrCreateNew((bool iResult, string iTeldatiaWebLogin_Sid, string iTeldatiaWebLogin_Acc) =>
                    {
                        Singleton<LoadingViewModule>.Ins.Loading(false, false);
                        if (iResult)
                        {
                            Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo = ToAccountRecordInfo(eAccountType.Guest, iTeldatiaWebLogin_Sid, iTeldatiaWebLogin_Acc, string.Empty, string.Empty, string.Empty);
                            Procress_ServerChooseAndConnect();
                        }
                        else
                        {
                            Debug.LogError("Guest 創號失敗");
                            ShowLoginError();
                        }
                    }
                );
                break;

            case eClickBtn.Btn_FB:
                Singleton<LoadingViewModule>.Ins.Loading(true, false);

                Debug.Log("-----------------------FaceBook_Login_Start-----------------------------");
                // Logs out of any earlier Facebook session before starting a new login that
                // returns the Facebook id and name.
                TeldatiaFacebook_PORPG.instance.Logout();

                TeldatiaFacebook_PORPG.instance.LoginThenGetFB_ID((bool isSuccess, string iFBID, string iFBName) =>
                {
                    Debug.Log("FB_Result : " + isSuccess + ",FB_ID : " + iFBID + ",FB_Name : " + iFBName);

                    if (isSuccess)
                    {
                        Singleton<UIPreferecneModule>.Ins.FB_IsLogin = isSuccess;
                        Singleton<UIPreferecneModule>.Ins.FB_ID = iFBID;
                        // The Facebook name is saved so the touch-to-start page can show it after
                        // the account type, for example "FaceBook：name".
                        PlayerPrefs.SetString("LastFbName_Key", iFBName);
                        Singleton<UIPreferecneModule>.Ins.FB_Name = iFBName;

                        #region Type_2--NEW

                        /// 若玩家「原本以『訪客』方式登入」，
                        /// 那麼當登入「FB」或「信箱」時，
                        /// 需要使用者「強制進行帳號綁定動作」。

                        AccountRecordInfo _accountInfo = Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo();
                        // When the last account was a guest, only the Facebook id is recorded,
                        // with no sid. The login step will take the binding path, and
                        // invoke_FbCreateAcc creates the web-login account there. For any other
                        // previous account, the web-login account is created or fetched right
                        // away.
                        if (_accountInfo.AccountType == eAccountType.Guest)
                        {
                            Singleton<LoadingViewModule>.Ins.Loading(false, false);
                            Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo = ToAccountRecordInfo(eAccountType.FaceBook, string.Empty, string.Empty, iFBID, string.Empty, string.Empty);
                            Procress_ServerChooseAndConnect();
                        }
                        else
                        {
                            // A successful create fills the record with the sid, account name,
                            // Facebook id and token, then connects. A failure goes to
                            // ShowLoginError, which clears the saved account and restarts the
                            // game.
                            Singleton<AccountModule>.Ins.WebLoginServer_FbCreateAccount(iFBID, ((bool iResult, string iTeldatiaWebLogin_Sid, string iTeldatiaWebLogin_Account, string iTeldatiaWeblogin_token) =>
                            {
                                Singleton<LoadingViewModule>.Ins.Loading(false, false);
                                if (iResult)
                                {
                                    Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo = ToAccountRecordInfo(eAccountType.FaceBook, iTeldatiaWebLogin_Sid, iTeldatiaWebLogin_Account, iFBID, iTeldatiaWeblogin_token, string.Empty);
                                    Procress_ServerChooseAndConnect();
                                }
                                else
                                {
                                    Debug.LogError("FB 創號失敗4");
                                    ShowLoginError();
                                }
                            }));
                        }

                        #endregion

                    }
                    else
                    {
                        Singleton<LoadingViewModule>.Ins.Loading(false, false);
                        Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(iIsCloseSelf: false, iTitle: GameText_BeforeLoadSettings.login_bindingTitle, iContent: GameText_BeforeLoadSettings.login_bindingTitle, iCallBack: null);
                    }
                });

                break;

            case eClickBtn.Btn_TeldatiaAccount:

                AccountRecordInfo _accountInfo_for_teldatiaBtn = Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo();
                // For a guest, the registration page doubles as a bind page. The two visible-text
                // pairs below switch its button and title to the bind wording, and the callback
                // hides the page and connects.
                if (_accountInfo_for_teldatiaBtn.AccountType == eAccountType.Guest)
                {
                    GetGO("BtnNewAcc_and_Bind_Text_ok").SetActive(true);
                    GetGO("BtnNewAccText_ok").SetActive(false);

                    GetGO("Tittle_NewAndBind").SetActive(true);
                    GetGO("Tittle_CreateNew").SetActive(false);

                    // Because a callback is passed, the registration page's guest branch calls it
                    // after storing the new account record, and its cancel button only hides the
                    // page.
                    Progress_OpenTeldatiaAccountRegistPage(() =>
                    {

                        GetGO("Regist_TeldatiaAccountPage").SetActive(false);
                        Procress_ServerChooseAndConnect();
                    });

                }
                else
                {
                    GetGO("BtnNewAcc_and_Bind_Text_ok").SetActive(false);
                    GetGO("BtnNewAccText_ok").SetActive(true);

                    GetGO("Tittle_NewAndBind").SetActive(false);
                    GetGO("Tittle_CreateNew").SetActive(true);


                    // Non-guest path: shows the login page with both fields prefilled from
                    // PlayerPrefs.
                    GetGO("TeldatiaAccountPage").SetActive(true);
                    GetGO("InputField_TeldatiaAccount").GetComponent<UnityEngine.UI.InputField>().text = PlayerPrefs.GetString(m_TeldatiaAccountString_playerPrefKey, string.Empty);
                    GetGO("InputField_TeldatiaAccount_PW").GetComponent<UnityEngine.UI.InputField>().text = PlayerPrefs.GetString(m_CBExchangeCodeString_PW_playerPrefKey, string.Empty);
                    // Handlers are assigned, not added, to the BtnClickEvent from
                    // GetorAddComponent. Opening the page again replaces the earlier handlers
                    // instead of stacking them.
                    ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Regist_Text")).OnBtnClickCall = () =>
                    {
                        Progress_OpenTeldatiaAccountRegistPage();
                    };

                    ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("ChangeAcc_Btn")).OnBtnClickCall = () =>
                    {
                        OpenChangePassWordPage();
                    };


                    ///OK按鈕
                    ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Button_TeldatiaAccOK")).OnBtnClickCall = () =>
                    {
                        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
                        // Saves the typed name for next time and clears the saved password before
                        // the name is validated.
                        PlayerPrefs.SetString(m_TeldatiaAccountString_playerPrefKey, GetGO("InputField_TeldatiaAccount").GetComponent<UnityEngine.UI.InputField>().text.ToString());
                        PlayerPrefs.SetString(m_CBExchangeCodeString_PW_playerPrefKey, string.Empty);

                        string _tempTeldatiaGmail = GetGO("InputField_TeldatiaAccount").GetComponent<UnityEngine.UI.InputField>().text;

                        //如果帳號後，有空白要去掉
                        if (_tempTeldatiaGmail != _tempTeldatiaGmail.Trim() || !_tempTeldatiaGmail.Contains("@"))
                        {
                            Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_Email_format_error, () =>
                            {

                            });
                        }
                        else
                        {

                            //得到Auer帳號的 SID
                            Singleton<AccountModule>.Ins.WebLoginServer_TeldatiaAcc_Login(GetGO("InputField_TeldatiaAccount").GetComponent<UnityEngine.UI.InputField>().text, GetGO("InputField_TeldatiaAccount_PW").GetComponent<UnityEngine.UI.InputField>().text, (bool iResultTeldatiaLogin, string iTeldatiaLoginSid, string iTeldatiaLogin_Token) =>
                            {
                                // On success the record stores the typed name and password with an
                                // empty sid and token. DoTeldatiaWebLoginGetToken_SendAccountLogin
                                // logs in again with them to get fresh values.
                                if (iResultTeldatiaLogin)
                                {
                                    Singleton<LoadingViewModule>.Ins.Loading(false, false);
                                    Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo = ToAccountRecordInfo(eAccountType.TeldatiaAccount, string.Empty, GetGO("InputField_TeldatiaAccount").GetComponent<UnityEngine.UI.InputField>().text, string.Empty, string.Empty, GetGO("InputField_TeldatiaAccount_PW").GetComponent<UnityEngine.UI.InputField>().text);

                                    Procress_ServerChooseAndConnect();
                                }

                                else
                                {
                                    Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_NO_Acc_or_Pw_error, () =>
                                    {
                                    });
                                }
                            });

                            // Runs right after the request is started, not when it returns, so a
                            // failure dialog appears with the login page already closed.
                            GetGO("TeldatiaAccountPage").SetActive(false);

                        }

                    };

                    ///取消按鈕
                    ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Button_TeldatiaAccCancel")).OnBtnClickCall = () =>
                    {
                        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
                        GetGO("TeldatiaAccountPage").SetActive(false);
                    };

                }

                break;
            case eClickBtn.Btn_TestAccount:
                // Test-account page: same prefill and PlayerPrefs handling as the Teldatia page,
                // but with no format check and no web-login call before connecting.
                GetGO("TestAccountPage").SetActive(true);
                GetGO("InputField_TestAccount").GetComponent<UnityEngine.UI.InputField>().text = PlayerPrefs.GetString(m_TeldatiaAccountString_playerPrefKey, string.Empty);
                GetGO("InputField_TestAccount_PW").GetComponent<UnityEngine.UI.InputField>().text = PlayerPrefs.GetString(m_CBExchangeCodeString_PW_playerPrefKey, string.Empty);

                //OK按鈕
                ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Button_TestAccOK")).OnBtnClickCall = () =>
                {

                    Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
                    PlayerPrefs.SetString(m_TeldatiaAccountString_playerPrefKey, GetGO("InputField_TestAccount").GetComponent<UnityEngine.UI.InputField>().text.ToString());
                    PlayerPrefs.SetString(m_CBExchangeCodeString_PW_playerPrefKey, string.Empty);

                    //連線測試
                    Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo = ToAccountRecordInfo(eAccountType.TeldatiaAccount, string.Empty, GetGO("InputField_TestAccount").GetComponent<UnityEngine.UI.InputField>().text, string.Empty, string.Empty, GetGO("InputField_TestAccount_PW").GetComponent<UnityEngine.UI.InputField>().text);
                    // The record is typed as TeldatiaAccount, not TestAccount, so the login step
                    // still goes through the Teldatia web login with the typed name and password.
                    Procress_ServerChooseAndConnect();
                    GetGO("TestAccountPage").SetActive(false);
                };
                //取消按鈕
                ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Button_TestAccCancel")).OnBtnClickCall = () =>
                {
                    Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
                    GetGO("TestAccountPage").SetActive(false);
                };
                break;
        }
    }

    /// <summary>
    /// Argument order is type, sid, account name, social open id, token, password. Callers pass
    /// string.Empty for any value not known yet.
    /// </summary>
    private AccountRecordInfo ToAccountRecordInfo(eAccountType iAccountType, string iTeldatiaWebLogin_sid, string iTeldatiaWebLoginAccountName, string iSocialOpenId, string iTeldatiaWebLogin_token, string iPassWord)
    {
        return new AccountRecordInfo { SocialOpenId = iSocialOpenId, TeldatiaWebLoginAccountName = iTeldatiaWebLoginAccountName, AccountType = iAccountType, TeldatiaWebLogin_sid = iTeldatiaWebLogin_sid, TeldatiaWebLogin_token = iTeldatiaWebLogin_token, PassWord = iPassWord };
    }

    /// <summary>
    /// Turns off every loading overlay so the dialog can be tapped. Its only button restarts the
    /// game through GameProgressModule.
    /// </summary>
    private void ShowNetWorkErrorWindows()
    {
        Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
        Singleton<LoadingViewModule>.Ins.Loading(false,false);
        Singleton<LoadingViewModule>.Ins.SystemGlobalDialogAlphaLoading(false);
        Singleton<LoadingViewModule>.Ins.SystemIcon_AlphaLoading(false);
        Singleton<LoadingViewModule>.Ins.TipLoading(false, -1);
        Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(iIsCloseSelf: false, iTitle: GameText_BeforeLoadSettings.login_Title, iContent:GameText_BeforeLoadSettings.login_message_Network_error, iCallBack: () =>
        {
            Singleton<GameProgressModule>.Ins.ReStartGame();
        });
    }

    #endregion

    /// <summary>
    /// Hides every page, including the registration page and the debug update node. This is the
    /// starting state Awake sets up before DelayStart runs.
    /// </summary>
    private void CloseAllUI()
    {
        GetGO("SoftUpdatePage").SetActive(false);
        GetGO("TouchToStartPage").SetActive(false);
        GetGO("ChooseAccountPage").SetActive(false);
        GetGO("TeldatiaAccountPage").SetActive(false);
        GetGO("TestAccountPage").SetActive(false);
        GetGO("Regist_TeldatiaAccountPage").SetActive(false);
#region 22966 (排程)
        GetGO("Debug_SoftUpdateNode").SetActive(false);

#endregion
    }

    /// <summary>
    /// Hides the same pages as CloseAllUI except the registration page and the debug update node.
    /// </summary>
    private void OpenContractPage()
    {
        GetGO("SoftUpdatePage").SetActive(false);
        GetGO("TouchToStartPage").SetActive(false);
        GetGO("ChooseAccountPage").SetActive(false);
        GetGO("TeldatiaAccountPage").SetActive(false);
        GetGO("TestAccountPage").SetActive(false);
    }

    /// <summary>
    /// Shows only the account-choice page and sets which optional buttons are visible. It then
    /// wires each choice button to OnChooseAccTypeBtn, and finally replays a pending re-login
    /// choice if one is set.
    /// </summary>
    private void OpenAccountChoosePage()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
        GetGO("SoftUpdatePage").SetActive(false);
        GetGO("TouchToStartPage").SetActive(false);
        GetGO("ChooseAccountPage").SetActive(true);
        GetGO("TeldatiaAccountPage").SetActive(false);
        GetGO("TestAccountPage").SetActive(false);
        GetGO("DebugInfo").SetActive(false);

        #region ==================== Type_2 NEW


        // Deleting the guest account is offered only when the last successful login was a guest.
        if (Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo().AccountType == eAccountType.Guest)
        {

            GetGO("Btn_ReSet_GuestAcc").SetActive(true);
        }
        else
        {
            GetGO("Btn_ReSet_GuestAcc").SetActive(false);
        }

        // With no successful login yet there is no touch-to-start page to return to, so the back
        // button is hidden.
        if (Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo().AccountType == eAccountType.None)
        {
            /// 在此關卡 「不能」回到上一關 login 頁面
            GetGO("Btn_back").SetActive(false);
        }
        else 
        {
            /// 在此關卡 「能」回到上一關 login 頁面
            GetGO("Btn_back").SetActive(true);
        }

        GetGO("Btn_Test_TeachingSwitch").SetActive(false);
        GetGO("Btn_TestAccount").SetActive(false);

        // Each button passes its eClickBtn value to OnChooseAccTypeBtn together with the extra
        // "-1" argument of SetBtnClick_CallWithCustomObj.
        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Btn_Visitor")).SetBtnClick_CallWithCustomObj<eClickBtn>(eClickBtn.Btn_Visitor, OnChooseAccTypeBtn, "-1");

        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Btn_Fb")).SetBtnClick_CallWithCustomObj<eClickBtn>(eClickBtn.Btn_FB, OnChooseAccTypeBtn, "-1");

        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Btn_TeldatiaAccount")).SetBtnClick_CallWithCustomObj<eClickBtn>(eClickBtn.Btn_TeldatiaAccount, OnChooseAccTypeBtn, "-1");

        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Btn_TestAccount")).SetBtnClick_CallWithCustomObj<eClickBtn>(eClickBtn.Btn_TestAccount, OnChooseAccTypeBtn, "-1");

        // In the delete dialog, iCallBack does nothing and iCancelCallBack deletes the visitor
        // account and restarts the game.
        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Btn_ReSet_GuestAcc")).OnBtnClickCall = () =>
        {

            Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(false, iTitle: GameText_BeforeLoadSettings.login_Title, iContent: GameText_BeforeLoadSettings.login_DeleteGusetAccount, iCallBack: () =>
            {
            }, iCancelCallBack: () =>
            {
                Singleton<AccountModule>.Ins.DeleteVisitorAccount();
                Singleton<GameProgressModule>.Ins.ReStartGame();
            });

        };
        #endregion

        //引導關閉開關
        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Btn_Test_TeachingSwitch")).OnBtnClickCall = () =>
        {
            

            //教學開關
            TeldatiaDefineStatic.m_RunInTeachingMode =! TeldatiaDefineStatic.m_RunInTeachingMode;
            // The teaching button was hidden above, but its handler is still wired. Each press
            // flips the static teaching-mode flag and refreshes the label.
            SetTeachingSwitch_Text();


        };



        #region 從 ActiveTimeOut_Dialog跳轉過來的跳轉機制

        // Set elsewhere when returning here to switch accounts. A Teldatia or Facebook value
        // presses that button in code so the player goes straight to that login. Guest, None and
        // CustomSelect do nothing beyond a log for Guest.
        if (GameProgressModule.Last_ReLoginKind != eAccountType.None)
        {
            switch (GameProgressModule.Last_ReLoginKind)
            {
                case eAccountType.TeldatiaAccount:
                    OnChooseAccTypeBtn(true, eClickBtn.Btn_TeldatiaAccount);
                    break;
                case eAccountType.FaceBook:
                    OnChooseAccTypeBtn(true, eClickBtn.Btn_FB);
                    break;
                case eAccountType.Guest:
                    Debug.LogError("自動回首頁切換帳號的類型，不會有Guest的狀況");
                    break;
                case eAccountType.None:
                    break;
                case eAccountType.CustomSelect:
                    break;
                default:
                    Debug.LogError("自動回首頁切換帳號的類型，尚未定義"); 
                    break;

            }

            // Cleared after one use, so the automatic press happens only once per request.
            GameProgressModule.Last_ReLoginKind = eAccountType.None;
        }
        #endregion


    }

    /// <summary>
    /// Shows the flag as "True" or "False" after the fixed prefix, taken from the child object
    /// named "Text".
    /// </summary>
    private void SetTeachingSwitch_Text()
    {
        GetGO("Btn_Test_TeachingSwitch").transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = "進行教學：" + TeldatiaDefineStatic.m_RunInTeachingMode.ToString();
    }
    #region 更改 Auer密碼 

    /// <summary>
    /// Swaps the Teldatia login page for the change-password page and wires that page's two
    /// buttons.
    /// </summary>
    private void OpenChangePassWordPage()
    {
        GetGO("ChangePW_TeldatiaAccountPage").SetActive(true);
        GetGO("TeldatiaAccountPage").SetActive(false);

        //取消按鈕
        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Button_ChangeTeldatiaPW_Cancel")).OnBtnClickCall = () =>
        {
            GetGO("ChangePW_TeldatiaAccountPage").SetActive(false);
            GetGO("TeldatiaAccountPage").SetActive(true);
        };

        ////OK按鈕
        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Button_ChangeTeldatiaPW_OK")).OnBtnClickCall = () =>
        {

            // The new password and its confirmation must match exactly, or an error is shown and
            // nothing is sent.
            if (GetGO("InputField_confime_TeldatiaAccount_new_PW").GetComponent<UnityEngine.UI.InputField>().text != GetGO("InputField_TeldatiaAccount_new_PW").GetComponent<UnityEngine.UI.InputField>().text)
            {
                Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_TeldatiaAccPw_diff_error, () =>
                {

                });
                return;
            }
            else
            {
                // Sends the original account, the old password and the new password, in that
                // order.
                Singleton<AccountModule>.Ins.WebLoginServer_ChangePassword_Coroutine(GetGO("InputField_OrgTeldatiaAccount").GetComponent<UnityEngine.UI.InputField>().text
                , GetGO("InputField_OrgTeldatiaAccount_PW").GetComponent<UnityEngine.UI.InputField>().text
                , GetGO("InputField_TeldatiaAccount_new_PW").GetComponent<UnityEngine.UI.InputField>().text, iResult =>
                {
                    // Only a result of 1 counts as success and returns to the login page. Any
                    // other value shows the error and keeps the change-password page open.
                    if (iResult == 1)
                    {
                        Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.change_password_Success, () =>
                        {
                            GetGO("ChangePW_TeldatiaAccountPage").SetActive(false);
                            GetGO("TeldatiaAccountPage").SetActive(true);
                        });
                    }
                    else
                    {
                        Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.change_password_error, () =>
                        {

                        });
                    }
                });

            }


        };

    }
    #endregion
    /// <summary>
    /// With a null callback the page was opened from the login page, so cancel returns there and a
    /// non-guest create returns there too. With a callback it was opened as a guest bind page, so
    /// cancel only hides it.
    /// </summary>
    private void Progress_OpenTeldatiaAccountRegistPage(System.Action iRegedit_CallBack = null)
    {
        GetGO("Regist_TeldatiaAccountPage").SetActive(true);
        GetGO("TeldatiaAccountPage").SetActive(false);
        //取消按鈕
        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Button_NewTeldatiaAccCancel")).OnBtnClickCall = () =>
        {
            GetGO("Regist_TeldatiaAccountPage").SetActive(false);
            if (iRegedit_CallBack == null)
            {
                GetGO("TeldatiaAccountPage").SetActive(true);
            }

        };

        ////OK按鈕
        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Button_NewTeldatiaAccOK")).OnBtnClickCall = () =>
        {

            // Reads the new account name, the password and its confirmation.
            string _tempNewAcc = GetGO("InputField_RegistNewTeldatiaAccount").GetComponent<UnityEngine.UI.InputField>().text;
            string _NewAucerAccountGetgo = GetGO("InputField_NewTeldatiaAccount_PW").GetComponent<UnityEngine.UI.InputField>().text;
            string _NewPWConfirm_AucerAccountGetgo = GetGO("InputField_NewTeldatiaAccount_PW_confirm").GetComponent<UnityEngine.UI.InputField>().text;

            // Checks run in this order: e-mail format, password match, then length. The first
            // failure shows its error and returns.
            if (_tempNewAcc != _tempNewAcc.Trim() || _tempNewAcc.Contains("@") == false)
            {
                Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_Email_format_error, () =>
                {
                });
                return;
            }

            if (_NewAucerAccountGetgo != _NewPWConfirm_AucerAccountGetgo)
            {
                Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_TeldatiaAccPw_diff_error, () =>
                {

                });
                return;
            }

            // The password needs more than four characters. For example, "abcd" is rejected and
            // "abcde" passes.
            if (_NewAucerAccountGetgo.Length <= 4)
            {
                Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_Pw_Length_error, () =>
                {

                });
                return;
            }
            /// 若玩家「原本以『訪客』方式登入」，
            /// 那麼當登入「FB」或「信箱」時，
            /// 需要使用者「強制進行帳號綁定動作」。

            if (Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo().AccountType == eAccountType.Guest)
            {
                // For a guest, no server call is made here. The record holds the new name and
                // password, and the binding path creates and logs in the account later. With a
                // null callback the record is only stored.
                Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo = ToAccountRecordInfo(eAccountType.TeldatiaAccount, string.Empty, GetGO("InputField_RegistNewTeldatiaAccount").GetComponent<UnityEngine.UI.InputField>().text, string.Empty, string.Empty, GetGO("InputField_NewTeldatiaAccount_PW").GetComponent<UnityEngine.UI.InputField>().text);
                if (iRegedit_CallBack != null)
                    iRegedit_CallBack.Invoke();
                }
            else // =========
            {
                /////創號但不是Guest帳號，先用原手的帳號協助創號
                Singleton<AccountModule>.Ins.WebLoginServer_TeldatiaAcc_CreateOrGetAccount(GetGO("InputField_RegistNewTeldatiaAccount").GetComponent<UnityEngine.UI.InputField>().text, GetGO("InputField_NewTeldatiaAccount_PW").GetComponent<UnityEngine.UI.InputField>().text, (bool iBool_Result, string iTeldatiaLoginSid, string iResultTeldatiaAcc) =>
              {
                  // For a non-guest, the account is created or fetched by the server. On success,
                  // closing the dialog fills the login field with the returned name and reopens
                  // the login page, where the player then presses OK.
                  if (iBool_Result)
                  {

                      Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_createTeldatiaAcc_Success, () =>
                      {
                          // Uses the name the server returned, not the typed text.
                          GetGO("InputField_TeldatiaAccount").GetComponent<UnityEngine.UI.InputField>().text = iResultTeldatiaAcc;
                            GetGO("Regist_TeldatiaAccountPage").SetActive(false);
                          GetGO("TeldatiaAccountPage").SetActive(true);
                      });

                  }
                  else
                  {
                      Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_createTeldatiaAcc_error, () =>
                      {

                      });
                      return;
                  }
              });

            }
            
        };


    }

    /// <summary>
    /// Shows the touch-to-start page for an account that has just logged in, and wires its buttons.
    /// It also shows which account type is in use.
    /// </summary>
    void Progress_OpenTouchToStartPage()
    {
        GetGO("SoftUpdatePage").SetActive(false);
        GetGO("TouchToStartPage").SetActive(true);
        GetGO("ChooseAccountPage").SetActive(false);
        GetGO("TeldatiaAccountPage").SetActive(false);
        GetGO("TestAccountPage").SetActive(false);


        #region Debug Info
        // Fills the debug panel, which stays hidden.
        Set_LoginDeBugInfo();
        #endregion

        // Tapping the background starts the soft-update check in DownloadSettings.
        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("AlphaCoverBG")).OnBtnClickCall = DownloadSettings;

        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Btn_ChangeAccount")).OnBtnClickCall = OpenAccountChoosePage;

        GetGO("Btn_ChangeLanguage").SetActive(false);
        // The language button is hidden but still wired: it deletes the saved language choice and
        // restarts the game.
        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Btn_ChangeLanguage")).OnBtnClickCall = () =>
        {
            PlayerPrefs.DeleteKey(LanguageModule.systemLanguagePlayerPrefsKey);

            Singleton<GameProgressModule>.Ins.ReStartGame();
        };

        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Btn_OP")).OnBtnClickCall = ShowPV_Movie;

        ////登入前
        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("Btn_back")).OnBtnClickCall = Progress_OpenTouchToStartPage;
        // The back button points to this page itself and is hidden when no account login has ever
        // succeeded.
        if (Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo().AccountType == eAccountType.None)
        {
            GetGO("Btn_back").SetActive(false);
        }
        else
        {
            GetGO("Btn_back").SetActive(true);
        }

        #region 顯示登入方式的文字

        string _accountType_Text = ((eAccountType)(Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm.socialAccountType)).ToString();

        if (Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm.socialAccountType == (int)eAccountType.FaceBook)
        {
            string _fb_text = string.Empty;
            if (PlayerPrefs.GetString("LastFbName_Key", string.Empty) != string.Empty)
            {
                _fb_text = "：" + PlayerPrefs.GetString("LastFbName_Key", string.Empty);
            }
            _accountType_Text = _accountType_Text + _fb_text;
        }
        else if (Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm.socialAccountType == (int)eAccountType.TeldatiaAccount)
        {
            _accountType_Text = _accountType_Text + "：" + Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo().TeldatiaWebLoginAccountName;
        }

        GetGO("LoginType_Text").GetComponent<UnityEngine.UI.Text>().text = _accountType_Text;
        #endregion

        // A pending re-login request skips this page and opens the account-choice page, which then
        // presses the matching button.
        if (GameProgressModule.Last_ReLoginKind != eAccountType.None)
        {
            ///我要回到登入頁
            OpenAccountChoosePage();
        }
    }

    /// <summary>
    /// Copies the last-success account fields, sid, token and password included, into the debug
    /// panel's text labels. The panel is hidden, and tapping it hides it again.
    /// </summary>
    private void Set_LoginDeBugInfo()
    {
        GetGO("DebugInfo").SetActive(false);

        AccountRecordInfo _accountRecordInfo = Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo();


        GetGO("Text_AccType").GetComponent<UnityEngine.UI.Text>().text = _accountRecordInfo.AccountType.ToString();

        GetGO("Text_AccountLogin_acc").GetComponent<UnityEngine.UI.Text>().text = (_accountRecordInfo.TeldatiaWebLoginAccountName).ToString();

        GetGO("Text_AccountLogin_SocialAcc").GetComponent<UnityEngine.UI.Text>().text = (_accountRecordInfo.SocialOpenId).ToString();

        GetGO("Text_WebLogin_Sid").GetComponent<UnityEngine.UI.Text>().text = (_accountRecordInfo.TeldatiaWebLogin_sid).ToString();
        GetGO("Text_WebLogin_Token").GetComponent<UnityEngine.UI.Text>().text = (_accountRecordInfo.TeldatiaWebLogin_token).ToString();
        GetGO("Text_pw").GetComponent<UnityEngine.UI.Text>().text = (_accountRecordInfo.PassWord).ToString();


        //隱藏
        ExtendFunction.GetorAddComponent<BtnClickEvent>(GetGO("DebugInfo")).OnBtnClickCall = () =>
        {
            GetGO("DebugInfo").SetActive(false);
        };
    }
    #region 點選遊戲畫面「TouchToStart」後，進行軟體更新相關動作

    /// <summary>
    /// 檢查網路環境後，確認需下載的軟體更新
    /// </summary>
    private void DownloadSettings()
    {
        // A transparent loading cover blocks input during the check. It is lifted only before the
        // download prompt; later steps do not turn it off.
        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
        Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.Before_Soft_Update, TrackingModule.EnumFacebookTrack.None);
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");


        #region 判斷當前，能否軟更新

        string _downloadDialogContentStr = string.Empty;

        // Picks the prompt text by connection type: carrier data gets the 3G text and a local
        // network gets the Wi-Fi text. Any other state leaves the text empty, which leads to the
        // network error dialog.
        Utility.GetNetworkReachability((NetworkReachability iNetworkReachability) =>
        {
            if (iNetworkReachability == NetworkReachability.ReachableViaCarrierDataNetwork) //使用3G
            {
                _downloadDialogContentStr = GameText_BeforeLoadSettings.softUpdate_content_3G; 
            }
            else if (iNetworkReachability == NetworkReachability.ReachableViaLocalAreaNetwork) // WIFI環境
            {
                _downloadDialogContentStr = GameText_BeforeLoadSettings.softUpdate_content_Wifi;
            }
            else 
            {
                _downloadDialogContentStr = string.Empty;
            }
        });

        // SoftUpdateProcress runs only when a prompt text was chosen, and receives that text for
        // its dialog.
        if (_downloadDialogContentStr != string.Empty)
        {
            StartCoroutine(SoftUpdateProcress(_downloadDialogContentStr));
        }
        else 
        {
            ShowNetWorkErrorWindows();
        }


        #endregion
    }

    /// <summary>
    /// Checks the settings node and then the art node one after the other, collecting every node
    /// that needs an update and the total size. If anything is pending the player is asked before
    /// downloading; otherwise asset rows load at once.
    /// </summary>
    IEnumerator SoftUpdateProcress(string iDownloadDialogContentStr)
    {
        int _settings_SoftUpdateNodeID = RPS_ProjectSettings.GetSettings_SoftUpdateNodeID();
        int _artAsset_SoftUpdateNodeID = RPS_ProjectSettings.GetArtAsset_SoftUpdateNodeID();

        m_NeedDownLoadNodeList = new List<int>();
        bool _finalIsNeedDownLoad = false;
        long _finalTotalDownLoadSize = 0;

        // The shared callback turns the flag into an OR over both nodes and sums the sizes. For
        // example, settings needing 1,200 bytes and art needing none gives a list holding only the
        // settings node and a total of 1,200.
        System.Action<int, bool, long> _GetDownLoadInfoAction = new System.Action<int, bool, long>((int iSoftUpdateNodeID, bool iResult, long iSize) =>
        {
            //有任一軟體需更新則回傳true
            if (_finalIsNeedDownLoad == false) _finalIsNeedDownLoad = iResult;

            if (iResult)
            {
                m_NeedDownLoadNodeList.Add(iSoftUpdateNodeID);
                _finalTotalDownLoadSize += iSize;
            }
        });

        // The second query starts only after the first node's answer has arrived.
        yield return StartCoroutine(GetOneNodeDownLoadInfo(_settings_SoftUpdateNodeID, _GetDownLoadInfoAction));
        yield return StartCoroutine(GetOneNodeDownLoadInfo(_artAsset_SoftUpdateNodeID, _GetDownLoadInfoAction));

        if (_finalIsNeedDownLoad)
        {
            //### 跳出提示，是否接受下載訊息
            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
            // The content text gets the readable total size as its first format argument.
            // iCallBack, under the wait button, does nothing; iCancelCallBack, under the
            // download-now button, starts the downloads.
            Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(iIsCloseSelf: false, iTitle: GameText_BeforeLoadSettings.softUpdate_Title, iContent: string.Format(Utility.GetTextByNewLineSymbol(iDownloadDialogContentStr), Utility.BytesNumberToShowStr((uint)_finalTotalDownLoadSize)), iNegative_btn_Title: GameText_BeforeLoadSettings.softUpdate_btn_wait, iPositive_btn_Title: GameText_BeforeLoadSettings.softUpdate_btn_okRightNow, iCallBack: () =>
            {
                //等待什麼事都不做
            }, iCancelCallBack: StartDownload_AllSoftUpdateRightNow);
        }
        else 
        {
            // Nothing to download, so asset rows load and the server list opens after that.
            OpenLoadAssetRowPage();
        }

        yield return null;
    }

    /// <summary>
    /// Turns SoftUpdateModule's callback into a coroutine. It polls a completion flag once per
    /// frame and then passes the node ID, the result and the byte size to iAction. It keeps waiting
    /// for as long as the callback has not fired.
    /// </summary>
    IEnumerator GetOneNodeDownLoadInfo(int iSoftUpdateNodeID, System.Action<int, bool, long> iAction)
    {
        bool _isFinish = false;
        bool _iIsNeedUpdate = false;
        long _iByteSize = 0;

        Singleton<SoftUpdateModule>.Ins.IsNeedUpdate(iSoftUpdateNodeID, (bool iIsNeedUpdate, long iByteSize) =>
        {
            _isFinish = true;
            _iIsNeedUpdate = iIsNeedUpdate;
            Debug.Log(iSoftUpdateNodeID + " " + iIsNeedUpdate);
            _iByteSize = iByteSize;
        });

        while (_isFinish == false)
        {
            yield return null;
        }

        iAction(iSoftUpdateNodeID, _iIsNeedUpdate, _iByteSize);
    }

    /// <summary>
    /// Shows only the soft-update progress page.
    /// </summary>
    private void OpenSoftUpdatePage()
    {
        GetGO("SoftUpdatePage").SetActive(true);
        GetGO("TouchToStartPage").SetActive(false);
        GetGO("ChooseAccountPage").SetActive(false);
        GetGO("TeldatiaAccountPage").SetActive(false);
        GetGO("TestAccountPage").SetActive(false);
    }

    /// <summary>
    /// Records the finished-update tracking event, then loads asset rows and opens the server list
    /// when loading ends.
    /// </summary>
    private void OpenLoadAssetRowPage()
    {
        #region YATracking
        Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.Soft_Update_done, TrackingModule.EnumFacebookTrack.None);
        #endregion
        Singleton<DataModuleManager>.Ins.LoadAssetRowAfterSoftUpdate(Progress_Open_ServerListPage);
    }

    /// <summary>
    /// The loading cover stays on while the coroutine downloads every node in
    /// m_NeedDownLoadNodeList.
    /// </summary>
    private void StartDownload_AllSoftUpdateRightNow()
    {
        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
        StartCoroutine(IEnumerator_StartDownload_AllSoftUpdateRightNow(m_NeedDownLoadNodeList));
    }

    /// <summary>
    /// Nodes download one at a time in list order. Asset rows load only after the last node reports
    /// success.
    /// </summary>
    IEnumerator IEnumerator_StartDownload_AllSoftUpdateRightNow(List<int> iNeedDownLoadNodeList)
    {
        OpenSoftUpdatePage();
        for (int i = 0; i < iNeedDownLoadNodeList.Count; i++)
        {
            yield return StartCoroutine(Download_OneNode(iNeedDownLoadNodeList[i]));
        }
        OpenLoadAssetRowPage();
    }

    /// <summary>
    /// Queries the node's info again, and from that callback starts DownloadAll with completion,
    /// error and progress handlers. It then waits until completion reports success. On failure the
    /// coroutine keeps waiting, and the network error dialog's restart is the way out.
    /// </summary>
    IEnumerator Download_OneNode(int iSoftUpdateNodeID)
    {
        bool _downLoadThisNode_ok = false;
        bool _downLoadThisNode_failed = false;
        // The flag keeps a failed completion and an error callback from opening two network error
        // dialogs for the same node.
        System.Action _onDownLoadFailed = () =>
        {
            if (_downLoadThisNode_failed) return;
            _downLoadThisNode_failed = true;
            ShowNetWorkErrorWindows();
        };

        System.Action<int, bool, long> _GetDownLoadInfoAction = new System.Action<int, bool, long>((int iActSoftUpdateNodeID, bool iResult, long iSize) =>
        {
            Singleton<SoftUpdateModule>.Ins.DownloadAll((bool iIsCompleted) =>
            {
                if (iIsCompleted)
                {
                    _downLoadThisNode_ok = true;
                }
                else
                {
                    Debug.LogError("下載錯誤  重開處理，ID:" + iActSoftUpdateNodeID);
                    _downLoadThisNode_ok = false;
                    _onDownLoadFailed();
                }
            }, (string str) =>
            {
                Debug.LogError("SoftUpdateError = " + str);
                _onDownLoadFailed();
            }, OnUpdateSoftUpatePercentageProgress);
        });

        yield return StartCoroutine(GetOneNodeDownLoadInfo(iSoftUpdateNodeID, _GetDownLoadInfoAction));
        while (_downLoadThisNode_ok == false)
        {
            yield return null;
        }
    }

    private void OnUpdateSoftUpatePercentageProgress(SoftUpdateProgressInfo iProgress)
    {
        // For example, 3,000,000 of 12,000,000 bytes gives a fill of 0.25 and the label "25%".
        float _fillAmount = ((float)iProgress.currentAlreadyDownLoadedBytes / (float)iProgress.totalNeedDownLoadBytes);
        int _progressPercent = Mathf.FloorToInt(_fillAmount * 100);
       
        GetGO("CurrentProgress_percent").GetComponent<UnityEngine.UI.Image>().fillAmount = _fillAmount;
        GetGO("CurrentProgress_Text").GetComponent<UnityEngine.UI.Text>().text = _progressPercent + "%";
        GetGO("SoftUpdateProgress_Text").GetComponent<UnityEngine.UI.Text>().text = string.Format(GameText_BeforeLoadSettings.softUpdate_content_DownLoading, Utility.BytesNumberToShowStr((uint)iProgress.currentAlreadyDownLoadedBytes), Utility.BytesNumberToShowStr((uint)iProgress.totalNeedDownLoadBytes));
    }

    #endregion

    #region demo 建帳號機制


    /// <summary>
    /// Rejects an empty name and any name with leading or trailing white space. For example, " bob"
    /// returns false and "bob" returns true.
    /// </summary>
    private bool ClientCheckAccountValid(eAccountType iAccountType, string iAccountName)
    {
        if (iAccountName == string.Empty)
        {
            return false;
        }

        if (iAccountName != iAccountName.Trim())
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Remembers the host for the server list, then connects to it with its SSL setting. Success
    /// moves on to the account login; failure shows the network error dialog.
    /// </summary>
    private void Progress_ConnectToDefaultServer_AndAccountLogin(IP_PortClass iHost)
    {
        m_lastConncetIP_PortClass = iHost;

        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<NetWorkModule>.Ins.CloseSocket();
        Singleton<NetWorkModule>.Ins.Connect(iHost.IP, iHost.PORT, iHost.isUseSSL, ((bool iConnectResult, string iErrorMsg) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
            if (iConnectResult)
            {
                Progress_AccountLogin_ToRPS_Server();
            }
            else
            {
                ShowNetWorkErrorWindows();
            }
        }));
    }

    /// <summary>
    /// Compares the target account with the last successful one to choose the record to send and
    /// whether binding comes first. Binding is needed only when moving from a guest to a non-guest
    /// account; for example, last Guest with target FaceBook sets binding. A target of None reuses
    /// the last successful account.
    /// </summary>
    private void Progress_AccountLogin_ToRPS_Server()
    {
        Singleton<LoadingViewModule>.Ins.Loading(true, false);

        bool _isNeedBindingAcc = false;

        AccountRecordInfo _targetAccount_accountInfo = Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo;
        AccountRecordInfo _currentLastUsedAccount_accountInfo = Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo();

        #region              用戶前幾次的登入都是自由選擇，玩家需自行判斷登入後的影響

        // First successful login: the target is used as it is, whatever its type.
        if (_currentLastUsedAccount_accountInfo.AccountType == eAccountType.None)
        {
            Debug.Log("從未 成功Account login過");
            m_current_SendAcc = _targetAccount_accountInfo;

            _isNeedBindingAcc = false;
        }
        else if (_targetAccount_accountInfo.AccountType != eAccountType.None && _targetAccount_accountInfo.AccountType != eAccountType.Guest && _currentLastUsedAccount_accountInfo.AccountType == eAccountType.Guest)
        {
            Debug.Log("由guest帳號 轉 社群帳號  - 需要做榜定動作");
            // A guest moving to a social account must bind first so the guest's data carries over.
            _isNeedBindingAcc = true;
            m_current_SendAcc = _targetAccount_accountInfo;
        }
        else if (_targetAccount_accountInfo.AccountType != eAccountType.None && _targetAccount_accountInfo.AccountType == eAccountType.Guest && _currentLastUsedAccount_accountInfo.AccountType != eAccountType.Guest)
        {
            Debug.LogError("社群帳號 轉 Guest帳號");
            m_current_SendAcc = _targetAccount_accountInfo;
            _isNeedBindingAcc = false;
        }
        else if (_targetAccount_accountInfo.AccountType != eAccountType.None && _currentLastUsedAccount_accountInfo.AccountType != eAccountType.Guest)
        {
            Debug.Log("社群帳號 轉 社群帳號");
            m_current_SendAcc = _targetAccount_accountInfo;
            _isNeedBindingAcc = false;
        }
        else if (_targetAccount_accountInfo.AccountType != eAccountType.None && _currentLastUsedAccount_accountInfo.AccountType == eAccountType.Guest)
        {
            Debug.Log("Guest轉Guest");
            m_current_SendAcc = _targetAccount_accountInfo;
            _isNeedBindingAcc = false;
        }
        else if (_targetAccount_accountInfo.AccountType == eAccountType.None)
        {
            Debug.Log("沒有切換帳號，   可直接按畫面 開始遊戲");
            m_current_SendAcc = _currentLastUsedAccount_accountInfo; //拿取上一個登入成功的帳密來玩  
            _isNeedBindingAcc = false;
        }
        else
        {
            Debug.LogError("錯誤的登入帳號轉換執行路徑");
        }
        #endregion


        // Binding ends by sending the same account login once the server accepts the binding
        // packet.
        if (_isNeedBindingAcc)
        {
            Progress_BindingAcc();
        }
        else
        {

            DoTeldatiaWebLoginGetToken_SendAccountLogin(m_current_SendAcc);
        }
    }

    /// <summary>
    /// Shows the non-forced binding dialog, which offers to copy the guest data to the new account.
    /// </summary>
    private void Progress_BindingAcc()
    {
        ShowAccountExist_Dialog(false);
    }

    /// <summary>
    /// When iMustForceBinding is true, only a notice is shown and its button hides the loading
    /// view. When it is false, cancel hides the loading view and the copy button starts the
    /// web-login binding. _bindType fills the content's format argument; it stays empty for types
    /// other than Teldatia or Facebook.
    /// </summary>
    private void ShowAccountExist_Dialog(bool iMustForceBinding)
    {
        string _gotPlaceTitle = string.Empty;
        string _strContent = string.Empty;

        //取得當前 伺服器發生了 Binding問題
        eAccountType _tempBindAccType = Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.AccountType;

        string _bindType = string.Empty;
        switch (_tempBindAccType)
        {
            case eAccountType.TeldatiaAccount:
                _bindType = "Teldatia";
                break;

            case eAccountType.FaceBook:
                _bindType = "Facebook";
                break;

            default:
                Debug.LogError("尚未定義的AccountType，無法指定AccountTypeNameStr");
                break;
        }

        if (iMustForceBinding)
        {
            _strContent = string.Format(GameText_BeforeLoadSettings.login_content_Cant_bindingCover, _bindType);
            Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(iIsCloseSelf: false, iTitle: GameText_BeforeLoadSettings.login_Title, iContent: _strContent, iCallBack: () =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false,false);
            });
        }
        else
        {
            _gotPlaceTitle = GameText_BeforeLoadSettings.login_binding_btn_Copy;
            _strContent = string.Format(GameText_BeforeLoadSettings.login_content_bindingCopy, _bindType);
            Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(iIsCloseSelf: false, iTitle: GameText_BeforeLoadSettings.login_bindingTitle, iContent: _strContent, iNegative_btn_Title: GameText_BeforeLoadSettings.login_binding_btn_Cancel, iPositive_btn_Title: _gotPlaceTitle, iCallBack: () =>
            {
                //Do 取消按鈕事件
                Singleton<LoadingViewModule>.Ins.Loading(false,false);
            }, iCancelCallBack: TeldatiaWebLogin_SendAccountCover_or_Copy);
        }
    }

    /// <summary>
    /// Binds the Facebook id to the guest's web-login sid. Results 0 and 2 show an error and
    /// restart. Any other result keeps the id and runs invoke_FbCreateAcc 0.1 seconds later.
    /// </summary>
    private void TeldatiaWebLogin_FacebookBinding_Send(string iSocial_Open_id_FB)
    {
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        string _myself_sid = Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo().TeldatiaWebLogin_sid;

        Singleton<AccountModule>.Ins.WebLoginServer_BindingFB_SocialAccount(_myself_sid, iSocial_Open_id_FB, iResult =>
        {
            if (iResult == 0)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false,false);

                Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_binding_error, () =>
                {
                    Singleton<GameProgressModule>.Ins.ReStartGame();
                });
            }
            else if (iResult == 2)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false,false);

                Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, "binding" + GameText_BeforeLoadSettings.login_message_binding_accountExist_error, () =>
                {
                    Singleton<GameProgressModule>.Ins.ReStartGame();
                });
            }
            else
            {
                m_Social_Open_id_FB = iSocial_Open_id_FB;
                Invoke("invoke_FbCreateAcc",0.1f);
            }
        });
    }

    /// <summary>
    /// Creates or fetches the web-login account for the kept Facebook id, and writes the returned
    /// sid, account name and token into the current target record before sending the binding
    /// packet.
    /// </summary>
    private void invoke_FbCreateAcc()
    {
        Singleton<AccountModule>.Ins.WebLoginServer_FbCreateAccount(m_Social_Open_id_FB, ((bool i_Result, string iTeldatiaWebLogin_Sid, string iTeldatiaWebLogin_AccountName, string iTeldatiaWebLogin_token) =>
                        {
                            if (i_Result)
                            {

                                Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.TeldatiaWebLogin_sid = (iTeldatiaWebLogin_Sid);
                                Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.TeldatiaWebLoginAccountName = (iTeldatiaWebLogin_AccountName);
                                Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.TeldatiaWebLogin_token = (iTeldatiaWebLogin_token);
                                SendAccountCover_or_Copy();
                            }
                            else
                            {
                                Debug.LogError("FB 創號失敗2");
                                ShowLoginError();
                            }
                        }));
    }

    /// <summary>
    /// Chooses the web-login binding call by the target's account type. Any other type is only
    /// logged, and the loading view stays on.
    /// </summary>
    private void TeldatiaWebLogin_SendAccountCover_or_Copy()
    {
        eAccountType _tempAgcountType = Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.AccountType;

        switch (_tempAgcountType)
        {
            case eAccountType.FaceBook:
                TeldatiaWebLogin_FacebookBinding_Send(Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.SocialOpenId);
                break;

            case eAccountType.TeldatiaAccount:
                TeldatiaWebLogin_TeldatiaAccBinding_Send(Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo);
                break;

            default:
                Debug.LogError("榜定時，目標社群帳號錯誤：" + _tempAgcountType);
                break;
        }
    }

    /// <summary>
    /// Binds the Teldatia name and password to the guest's sid. Result 0 means the name is the same
    /// as the original account and 2 means it is already registered; both restart. Any other result
    /// logs in to fill the target's sid and token.
    /// </summary>
    private void TeldatiaWebLogin_TeldatiaAccBinding_Send(AccountRecordInfo iSocial_AccountRecordInfo)
    {
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        string _myself_sid = Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo().TeldatiaWebLogin_sid;

        Singleton<AccountModule>.Ins.WebLoginServer_BindingTeldatiaAcc_SocialAccount(_myself_sid,
            iSocial_AccountRecordInfo.TeldatiaWebLoginAccountName,
            iSocial_AccountRecordInfo.PassWord,
            iResult =>
            {
                if (iResult == 0) ///代表login_name和原帳號重複
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false,false);

                    Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_binding_error, () =>
                    {
                        Singleton<GameProgressModule>.Ins.ReStartGame();
                    });
                }
                else if (iResult == 2) ////代表帳號已經被註冊
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false,false);

                    Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, "binding" + GameText_BeforeLoadSettings.login_message_binding_accountExist_error, () =>
                    {
                        Singleton<GameProgressModule>.Ins.ReStartGame();
                    });
                }
                else // 帳密語法合格
                {   /// 登入Auer Acc
                    Singleton<AccountModule>.Ins.WebLoginServer_TeldatiaAcc_Login(
                        iSocial_AccountRecordInfo.TeldatiaWebLoginAccountName,
                        iSocial_AccountRecordInfo.PassWord,
                        (bool i_Result, string iTeldatiaWebLogin_Sid, string iTeldatiaWebLogin_token) =>
                        {
                            if (i_Result)
                            {
                                // The account name is set from the typed login name and not from
                                // anything the server returns.
                                Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.TeldatiaWebLogin_sid = (iTeldatiaWebLogin_Sid);
                                ///Teldatia Account的帳號名稱 欄位要塞登入的帳號名稱
                                Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.TeldatiaWebLoginAccountName = (iSocial_AccountRecordInfo.TeldatiaWebLoginAccountName);
                                Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.TeldatiaWebLogin_token = (iTeldatiaWebLogin_token);
                                SendAccountCover_or_Copy();
                            }
                            else
                            {
                                Debug.LogError("Teldatia acc 創號失敗2");
                                ShowLoginError();
                            }
                        }
                        );
                }
            }
        );
       
    }

    /// <summary>
    /// Builds the game-server binding request from the guest's account name and the new account's
    /// type, name, open id and sid. Error code 0 continues to the account login; every other code
    /// shows an error with a LogCode suffix and restarts.
    /// </summary>
    private void SendAccountCover_or_Copy()
    {
        #region    訪客帳號綁定
        com.teldatia.game.protobuf.BindingAccountPacket msg = new com.teldatia.game.protobuf.BindingAccountPacket();
        msg.isForced = m_mustForceBinding;
        msg.newSocialAccountType = (int)(Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.AccountType);
        msg.newSocialAccountID = Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.TeldatiaWebLoginAccountName;
        msg.orgCustomAccountID = Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo().TeldatiaWebLoginAccountName;
        msg.newSocialOpenId = Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.SocialOpenId;
        // The sid was filled by the web-login step just before this, and int.Parse needs it to be
        // numeric after Trim.
        msg.newTeldatiaWebLogin_sid = int.Parse(Singleton<AccountModule>.Ins.UserCurrent_ManualWantToUse_AccountInfo.TeldatiaWebLogin_sid.Trim());

        // Only logs when the original account is not a guest; the packet is still sent.
        eAccountType _debug = (eAccountType)(Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo().AccountType);
        if (_debug != eAccountType.Guest)
        {
            Debug.LogError("原始帳號資訊應該是Guest 才可以綁定");
        }

        Singleton<NetWorkModule>.Ins.SendPacket(msg, (com.teldatia.game.protobuf.RootPacket v) =>
        {
            if (v.BindingAccountRes.errorCode == 0)
            {
                DoTeldatiaWebLoginGetToken_SendAccountLogin(m_current_SendAcc);
            }
            else if (v.BindingAccountRes.errorCode == -1)
            {
                Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_binding_error + "，LogCode-101", () =>
                {
                    Singleton<GameProgressModule>.Ins.ReStartGame();
                });
            }
            else if (v.BindingAccountRes.errorCode == -3)
            {
                Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_binding_error + "，LogCode-103", () =>
                {
                    Singleton<GameProgressModule>.Ins.ReStartGame();
                });
            }
            else
            {
                Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_binding_error + "，LogCode109", () =>
                {
                    Singleton<GameProgressModule>.Ins.ReStartGame();
                });
            }
        }, false);
        #endregion
    }

    private void ShowLoginError()
    {
        Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_Title, GameText_BeforeLoadSettings.login_message_login_error, () =>
        {
            // Clears the saved account before restarting, so the next start does not try that
            // account again.
            Singleton<AccountModule>.Ins.ClearLastSuccess_AccLogin_AccountInfo();
            Singleton<GameProgressModule>.Ins.ReStartGame();
        });
    }

    /// <summary>
    /// Runs the web login for the record's type to get a sid and token, then sends the game login.
    /// Guest and Facebook records have their password cleared. TestAccount skips the web login, and
    /// an unknown type is only logged.
    /// </summary>
    private void DoTeldatiaWebLoginGetToken_SendAccountLogin(AccountRecordInfo iCurrent_accountInfo)
    {
        #region GUSET Account

        switch (iCurrent_accountInfo.AccountType)
        {
            case eAccountType.Guest:

                Singleton<AccountModule>.Ins.WebLoginServer_GeustAccountLogin(iCurrent_accountInfo.TeldatiaWebLoginAccountName, (bool iResult, string iSid, string iToken) =>
                    {
                        if (iResult)
                        {
                            iCurrent_accountInfo.TeldatiaWebLogin_sid = iSid;
                            iCurrent_accountInfo.TeldatiaWebLogin_token = iToken;
                            iCurrent_accountInfo.PassWord = string.Empty; //mobile   guest account
                            RPS_SendAccountLogin(iCurrent_accountInfo);
                        }
                        else
                        {
                            ShowLoginError();
                        }
                    }
                );
                break;

            case eAccountType.FaceBook:

                // The Facebook web login takes both the account name and the Facebook open id from
                // the record.
                Singleton<AccountModule>.Ins.WebLoginServer_FbLogin(iCurrent_accountInfo.TeldatiaWebLoginAccountName, iCurrent_accountInfo.SocialOpenId, (bool iResult, string iTeldatiaWebLogin_Sid, string iTeldatiaWebLogin_token, string iCheck) =>
                    {
                        if (iResult)
                        {
                            iCurrent_accountInfo.TeldatiaWebLogin_sid = iTeldatiaWebLogin_Sid;
                            iCurrent_accountInfo.TeldatiaWebLogin_token = iTeldatiaWebLogin_token;
                            iCurrent_accountInfo.PassWord = string.Empty;//mobile   Facebook account
                            RPS_SendAccountLogin(iCurrent_accountInfo);
                        }
                        else
                        {
                            Debug.LogError("FB 創號失敗");
                            ShowLoginError();
                        }
                    }
                );
                break;

            case eAccountType.TeldatiaAccount:

                // 要用AuerWebLogin先Login
                Singleton<AccountModule>.Ins.WebLoginServer_TeldatiaAcc_Login(iCurrent_accountInfo.TeldatiaWebLoginAccountName, iCurrent_accountInfo.PassWord, (bool iResultTeldatiaLogin, string iTeldatiaLoginSid, string iTeldatiaLogin_Token) =>
                    {
                        if (iResultTeldatiaLogin)
                        {
                            iCurrent_accountInfo.TeldatiaWebLogin_sid = iTeldatiaLoginSid;
                            iCurrent_accountInfo.TeldatiaWebLogin_token = iTeldatiaLogin_Token;
                            RPS_SendAccountLogin(iCurrent_accountInfo);
                        }
                        else
                        {
                            Debug.LogError("Teldatia Acc 登入失敗");
                            ShowLoginError();
                        }
                    }
                );
                break;

            case eAccountType.TestAccount:
                RPS_SendAccountLogin(iCurrent_accountInfo);
                break;

            default:
                Debug.LogError("TeldatiaWebLogin_SendAccountLogin 帳號類型尚未定義");
                break;
        }
        #endregion GUSET Account
    }

    /// <summary>
    /// Builds the game login packet from device, version, channel and account data. A guest's
    /// account name goes in customAccount and every other type's in socialAccount, with the other
    /// field left empty. The packet is stored before sending so OnAccountLoginRes can rebuild the
    /// account record from it.
    /// </summary>
    private void RPS_SendAccountLogin(AccountRecordInfo iCurrent_accountInfo)
    {
        com.teldatia.game.protobuf.AccountClientInfoLoginPacket msg = new com.teldatia.game.protobuf.AccountClientInfoLoginPacket();
        msg.deviceID = SystemInfo.deviceUniqueIdentifier;
        msg.deviceModel = SystemInfo.deviceModel;
        msg.osVersion = SystemInfo.deviceType.ToString();
        msg.clientVersion = Utility_SDK.GetGameVersionName();
        msg.channelPlatformType = (int)(RPS_ProjectSettings.ChannelType());
        msg.advertisementID = Utility_SDK.GetAdsID();
        msg.socialAccountType = (int)iCurrent_accountInfo.AccountType;
        msg.socialAccount = (int)iCurrent_accountInfo.AccountType == (int)eAccountType.Guest ? string.Empty : iCurrent_accountInfo.TeldatiaWebLoginAccountName;
        msg.customAccount = (int)(iCurrent_accountInfo.AccountType) == (int)(eAccountType.Guest) ? iCurrent_accountInfo.TeldatiaWebLoginAccountName : string.Empty;
        msg.isRoot = false;		//只有6506後台封包才會是true，用戶端無須理會

        // int.TryParse sets the out value to 0 when parsing fails, so an empty or non-numeric sid
        // is sent as 0, not -1.
        int _tempiSid = -1;
        int.TryParse(iCurrent_accountInfo.TeldatiaWebLogin_sid, out _tempiSid);
        msg.teldatiaWebLogin_sid = _tempiSid;


        msg.socialOpenId = iCurrent_accountInfo.SocialOpenId;
        msg.languageCode = LanguageModule.CurrentLanguageCodeEnum.ToString();

        // The password is always sent empty; the web-login sid and open id identify the account
        // instead.
        msg.passWord = string.Empty;

        msg.createAccountType = 0;

        Singleton<AccountModule>.Ins.Set_LastSend_AccountClientInfoLoginPacket(msg);

        Debug.Log("AccLogin帳號類型：" + (eAccountType)msg.socialAccountType + " , AccLogin custom帳號欄位：" + msg.customAccount + " , AccLogin 社群帳號欄位：" + msg.socialAccount);

        Singleton<NetWorkModule>.Ins.SendPacket(msg, OnAccountLoginRes, false);
    }

    /// <summary>
    /// On error code 0, rebuilds the saved account from the stored packet and m_current_SendAcc,
    /// stores it with the server reply, and opens the touch-to-start page. Any other code clears
    /// the saved account and shows the server's custom message if there is one, otherwise a generic
    /// error, and then restarts.
    /// </summary>
    private void OnAccountLoginRes(com.teldatia.game.protobuf.RootPacket iRootPacket)
    {
        Singleton<LoadingViewModule>.Ins.Loading(false, false);
        if (iRootPacket.AccountClientInfoLoginRes.errorCode == 0)
        {
            AccountClientInfoLoginPacket_ClientForm _tempSendSucess_accountInfoForm = Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm;

            //只有在This Request發送成功後，才需要塞上帳號資訊
            AccountRecordInfo _tempSendSucess_accountInfo = new AccountRecordInfo();
            _tempSendSucess_accountInfo.AccountType = (eAccountType)(_tempSendSucess_accountInfoForm.socialAccountType);
            // Reverses the field split used when sending: a guest's name comes back from
            // customAccount, and every other type's from socialAccount.
            _tempSendSucess_accountInfo.TeldatiaWebLoginAccountName = (int)_tempSendSucess_accountInfoForm.socialAccountType == (int)eAccountType.Guest ? _tempSendSucess_accountInfoForm.customAccount : _tempSendSucess_accountInfoForm.socialAccount;


            _tempSendSucess_accountInfo.TeldatiaWebLogin_sid = m_current_SendAcc.TeldatiaWebLogin_sid;
            _tempSendSucess_accountInfo.TeldatiaWebLogin_token = m_current_SendAcc.TeldatiaWebLogin_token;
            _tempSendSucess_accountInfo.SocialOpenId = m_current_SendAcc.SocialOpenId;

            _tempSendSucess_accountInfo.PassWord = m_current_SendAcc.PassWord;

            // These checks only log when the two account fields do not match the expected guest or
            // social layout; the login still succeeds.
            if (_tempSendSucess_accountInfo.AccountType == eAccountType.Guest)
            {
                if (_tempSendSucess_accountInfoForm.socialAccount != string.Empty)
                    Debug.LogError("Guest帳號 ,socialAccount 欄位應該是空的");

                if (_tempSendSucess_accountInfoForm.customAccount == string.Empty)
                    Debug.LogError("Guest帳號 ,customAccount 欄位應該要有值");
            }
            else
            {
                if (_tempSendSucess_accountInfoForm.socialAccount == string.Empty)
                    Debug.LogError("社群帳號 ,socialAccount 欄位應該要有值");

                if (_tempSendSucess_accountInfoForm.customAccount != string.Empty)
                    Debug.LogError("社群帳號 ,customAccount 欄位應該是空的");
            }

            // After a non-guest login the visitor button is hidden, so the choice page no longer
            // offers going back to a guest account.
            if (_tempSendSucess_accountInfo.AccountType != eAccountType.Guest)
            {
                GetGO("Btn_Visitor").SetActive(false);
            }

            Singleton<AccountModule>.Ins.SetLastSuccess_AccLogin_AccountInfo(_tempSendSucess_accountInfo);
            Singleton<AccountModule>.Ins.Set_LastRes_AccountClientInfoLoginRes(iRootPacket.AccountClientInfoLoginRes);

            Progress_OpenTouchToStartPage();
        }
        else 
        {
            Singleton<AccountModule>.Ins.ClearLastSuccess_AccLogin_AccountInfo();
            Singleton<LoadingViewModule>.Ins.TipLoading(false,-1);
            // A server-defined error message is shown when one is present.
            string _serverdefineStr = (iRootPacket.CustomErrorStringRes != null) ? iRootPacket.CustomErrorStringRes.CustomErrorMsg : GameText_BeforeLoadSettings.login_message_login_error;
            Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(GameText_BeforeLoadSettings.login_bindingTitle, _serverdefineStr, () =>
            {
                Singleton<GameProgressModule>.Ins.ReStartGame();
            });
        }
    }

    /// <summary>
    /// Opens the server list on the UI stack and passes it the host used for the account login.
    /// </summary>
    private void Progress_Open_ServerListPage()
    {
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Login_Main_serverlist_UIView>("Login_Main_serverlist", (cw0) =>
        {

        }, m_lastConncetIP_PortClass);
    }
    #endregion
    #region 此功能隱形，待客戶通知這功能要對外，需再增加顯示/關閉功能
    /// <summary>
    /// Virtual hook that shows the join view from VseControllerModule; a subclass may override it.
    /// </summary>
    protected virtual void SetJoinClick()
    {
        Singleton<VseControllerModule>.Ins.ShowSetJoin();
    }
    #endregion
}//End
