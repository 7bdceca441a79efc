/*
 * Drives the second stage of the login screen: it shows a progress bar while game settings load,
 * then downloads the announcement, picks a default server, and lets the player change server and
 * enter the game. Control flows Awake → OpenLoadingSettingsPage → repeated OpenEnterGamePage
 * progress calls → DL_LoadAnnouncement → ServerListInitEnd. After that, the Enter button runs
 * EnterGame → DoRealLogin → OnReceiveLoginRes → OnReceiveTeachingRecord. The chosen server is held
 * in m_WantToUseServer, which the picker, the current-server tags and the login packet all share.
 * Server data comes from the account module's last login response, so that response must exist
 * before ServerListInitEnd runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using System;
using System.Linq;
using Google.Protobuf;

public class Login_Main_serverlist_UIView : MainUIBase
{
    /// <summary>
    /// Holds the note text for DelayShowServerMsgDialog. DoRealLogin sets it just before scheduling
    /// the dialog, because Invoke by name cannot pass arguments.
    /// </summary>
    private string m_current_serverNote = string.Empty;
    public override void OnCreateUISend(params object[] iObjects)
    {    
        // The optional first argument is the endpoint shown on the labels. When it is missing or
        // null, the field stays null and ServerListInitEnd skips the IP, port and name labels.
        if (iObjects.Length > 0 && iObjects[0] != null)
            m_IP_PortClass = (IP_PortClass)iObjects[0];
    }
    public override void OnUpdateUI(System.Type iDestroyUIClassTyps, params object[] iObject)
    {

    }
    public override void OnEscKeyCalled()
    {

    }
    #region 不可實做
    public override void OnUIMessage(params object[] iObject)
    {

    }
    public override void OnDirectlyCloseThisUI()
    {
        Destroy(gameObject);
    }

    #endregion

    private IP_PortClass m_IP_PortClass;
    /// <summary>
    /// The server the player will log into. SetDefaultLoginServer sets it first, each pick in the
    /// list replaces it, and DoRealLogin reads it for the state checks and the server ID.
    /// </summary>
    private ServerListClass_ClientForm m_WantToUseServer;

    void Awake()
    {
        // Loading starts in Awake, so only the settings page is visible from the first frame.
        OpenLoadingSettingsPage();
    }





    void Start()
    {
        UIInitEnd();
    }


    /// <summary>
    /// Shows only the settings-loading page and starts loading settings. The loader reports
    /// progress through OpenEnterGamePage, and the rest of the screen stays hidden until
    /// ServerListInitEnd.
    /// </summary>
    private void OpenLoadingSettingsPage()
    {
        GetGO("LoadSettings").SetActive(true);
        GetGO("EnterGamePage").SetActive(false);
        GetGO("RD_ChangeAccountID").SetActive(false);
        GetGO("Btn_Return").SetActive(false);

        //讀取設定
        Singleton<DataModuleManager>.Ins.CreateSettingsModule_and_LoadSettings(OpenEnterGamePage);
    }
    private void OpenEnterGamePage(float iLoadSettingsProgress)
    {
        // Any value other than exactly 1 only updates the bar. For example, 0.456 fills 0.456 of
        // the bar and shows "45%", since 45.6 is floored. Only a value of exactly 1 starts the
        // announcement download, so the loader must report 1f at the end.
        if (iLoadSettingsProgress != 1f)
        {
            GetGO("SoulShard_Exp").GetComponent<UnityEngine.UI.Image>().fillAmount = iLoadSettingsProgress;
            GetGO("SoulShardNum_Text").GetComponent<UnityEngine.UI.Text>().text = Mathf.FloorToInt(iLoadSettingsProgress * 100f).ToString() + "%" ;
        }
        else
        {
            StartCoroutine(DL_LoadAnnouncement());
        }
    }

    /// <summary>
    /// Downloads the announcement JSON array and keeps the content of the last entry whose platform
    /// and type are both "0", or an empty string if none match. On a download error it skips the
    /// text and goes straight to ServerListInitEnd, so the server page still opens without an
    /// announcement.
    /// </summary>
    IEnumerator DL_LoadAnnouncement()
    {
        string _announcement_Url = RPS_ProjectSettings.announcement_Url;
        using (WWW _www = new WWW(_announcement_Url))
        {
            yield return _www;
            //錯誤判斷
            if (_www.error != null)
            {
                Debug.LogError("_announcement_Url 檔案下載錯誤");

                ServerListInitEnd();
                yield break;
            }

            //將檔案讀出的文字，轉換成JSON格式
            string _textAll = _www.text;
            Newtonsoft.Json.Linq.JObject[] _nodeContainFileList_JObject = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject[]>(_textAll.Trim());

            // 撈出公告資訊
            string _showText = string.Empty;

            for (int i = 0; i < _nodeContainFileList_JObject.Length; i++)
            {
                if (_nodeContainFileList_JObject[i]["platform"].ToString() == "0" && _nodeContainFileList_JObject[i]["type"].ToString() == "0")
                {
                    _showText = _nodeContainFileList_JObject[i]["content"].ToString();
                }
            }

            GetGO("announcementText").GetComponent<UnityEngine.UI.Text>().text = _showText;

            ServerListInitEnd();
        }
    }

    private void SetDefaultLoginServer()
    {
        // Reads the last server ID saved by DoRealLogin; -1 means none was saved.
        int _lasetLodgin_Serveid = UnityEngine.PlayerPrefs.GetInt("LasetLodgin_Serveid_key", -1);

        // Presetting the suggested server means a saved ID missing from the current list falls
        // back to it. For example, a saved 7 with list IDs 1, 2 and 3 leaves the suggestion in
        // place.
        m_WantToUseServer = Singleton<AccountModule>.Ins.LastRes_AccountClientInfoLoginRes.suggestedServer;
        //自動登入，找上一次玩的server，如果沒有就是找建議
        if (_lasetLodgin_Serveid == -1)
        {
            //沒有伺服器，使用建議值
            m_WantToUseServer = Singleton<AccountModule>.Ins.LastRes_AccountClientInfoLoginRes.suggestedServer;
        }
        else
        {
            //有伺服器，在伺服器列表中搜尋先前玩的伺服器，沒有就使用建議值
            for (int i = 0; i < Singleton<AccountModule>.Ins.LastRes_AccountClientInfoLoginRes.allServerList.Count; i++)
            {
                // The first list entry with a matching ID wins.
                if (Singleton<AccountModule>.Ins.LastRes_AccountClientInfoLoginRes.allServerList[i].serverID == _lasetLodgin_Serveid)
                {
                    m_WantToUseServer = Singleton<AccountModule>.Ins.LastRes_AccountClientInfoLoginRes.allServerList[i];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Finishes setup once settings and the announcement are done. The default server must be
    /// chosen before OnChooseNewServerClick, which reads it to fill in the server name and state
    /// tags. The Enter, Change Server and Return handlers are assigned here, so those buttons only
    /// respond after this point.
    /// </summary>
    private void ServerListInitEnd()
    {
        SetDefaultLoginServer();

        OnChooseNewServerClick(true, m_WantToUseServer);

        Singleton<LoadingViewModule>.Ins.AlphaLoading(false);

         GetGO("EnterGamePage").SetActive(true);
        GetGO("LoadSettings").SetActive(false);

        GetGO("Btn_EnterGame").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = EnterGame;
        GetGO("Btn_ChangeServer").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OpenChooseServerList;
        // The account ID comes from the last account login response; DoRealLogin later parses this
        // field back to an int.
        GetGO("InputField_AccountID").GetComponent<UnityEngine.UI.InputField>().text = Singleton<AccountModule>.Ins.LastRes_AccountClientInfoLoginRes.accountID.ToString();

        GetGO("Btn_Return").SetActive(true);
        // The Return button restarts the whole game flow rather than going back one page.
        GetGO("Btn_Return").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = delegate { Singleton<GameProgressModule>.Ins.ReStartGame(); };

        if (m_IP_PortClass != null)
        {
            GetGO("Text_Label_IP").GetComponent<UnityEngine.UI.Text>().text = "IP：" + m_IP_PortClass.IP;
            GetGO("Text_Label_Port").GetComponent<UnityEngine.UI.Text>().text = "Port：" + m_IP_PortClass.PORT.ToString();
            GetGO("Text_Label_ServerName").GetComponent<UnityEngine.UI.Text>().text = m_IP_PortClass.Name;
        }

        GetGO("RD_ChangeAccountID").SetActive(false);

    }

    private void Progress_ConnectToUDP_LogServer()
    {
        // The result callback is empty, so whether the connection succeeds or fails has no effect
        // on login.
        Singleton<NetWorkUdpModule>.Ins.Connect(RPS_ProjectSettings.UDP_LogServer_ip, RPS_ProjectSettings.UDP_LogServer_PORT, (bool connectResult_, string errorMsg_) => 
        {
        });
    }

    /// <summary>
    /// Enter button handler. It optionally connects the UDP log server, plays the click sound, then
    /// runs the real login; DoRealLogin is called without waiting for the UDP callback.
    /// </summary>
    private void EnterGame()
    {
        
        //假如UDP有開才執行，因為一開始時會是關閉的
        if (FunctionStatusForReview.isUDP_log_PVE_enable || FunctionStatusForReview.isUDP_log_notPVE_enable)
        {
            //連到PVE的UDP  
            Progress_ConnectToUDP_LogServer();//告知登入開始要連線了
        }
        
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", "");

        DoRealLogin();
    }
    

    private void OpenChooseServerList()
    {
        // Rebuilds the picker from the current server list each time it opens.
        GetGO("ServerList").SetActive(true);

        Transform _content = GetGO("ServerList").transform.Find("Mask/content");

        //清除所有子元件，以重新顯示，避免不能能操作反應慢問題
        foreach (Transform _child in _content)
        {
            // Unity defers Destroy to the end of the frame, so the old rows still exist while the
            // new ones are added below them.
            Destroy(_child.gameObject);
        }


        // List is a template row; each listed server gets an activated copy parented under
        // content.
        GameObject _List = GetGO("List").gameObject;
        GameObject _content_ = GetGO("ServerList").transform.Find("Mask/content").gameObject;

        for (int i = 0; i < Singleton<AccountModule>.Ins.LastRes_AccountClientInfoLoginRes.allServerList.Count; i++)
        {
            ServerListClass_ClientForm _iServerListClass_ClientForm = Singleton<AccountModule>.Ins.LastRes_AccountClientInfoLoginRes.allServerList[i];

            // Busy servers are left out of the picker entirely.
            if (_iServerListClass_ClientForm.serverState == (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerBUSYSTATUS)
                continue;

            GameObject _child = Instantiate(_List);
            Utility.AddChild(_child, _content_);
            _child.SetActive(true);
            GetGO(_child.transform, "ServerName").GetComponent<UnityEngine.UI.Text>().text = _iServerListClass_ClientForm.serverName;

            // Turns on the tag for the row's state. Normal and hidden rows get no tag, and unknown
            // states are logged.
            switch (_iServerListClass_ClientForm.serverState)
            {
                case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerNORMALSTATUS:
                    //set nothing
                    break;
                case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerMAINTAINSSTATUS:
                    GetGO(_child.transform, "FixingText").SetActive(true);
                    break;
                case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerBUSYSTATUS:
                    GetGO(_child.transform, "SpecialText").SetActive(true);
                    break;
                case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerHOTSTATUS:
                    GetGO(_child.transform, "HotText").SetActive(true);
                    break;
                case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerNEWSTATUS:
                    GetGO(_child.transform, "NewText").SetActive(true);
                    break;
                case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerHIDDENSTATUS:
                    //set nothing
                    break;
                case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerFULLSTATUS:
                    GetGO(_child.transform, "GoodText ").SetActive(true);
                    break;
                default:
                    Debug.LogError("server 狀態尚未定義：" + _iServerListClass_ClientForm.serverState);
                    break;
            }

            // Only normal, hot, new, hidden and full rows get a click handler, so maintenance rows
            // are listed but cannot be picked. A click passes this row's server to
            // OnChooseNewServerClick.
            switch (_iServerListClass_ClientForm.serverState)
            {
                case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerNORMALSTATUS:
                case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerHOTSTATUS:
                case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerNEWSTATUS:
                case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerHIDDENSTATUS:
                case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerFULLSTATUS:
                    _child.transform.Find("Btn_ChangeServer_copy").gameObject.GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<ServerListClass_ClientForm>(_iServerListClass_ClientForm, OnChooseNewServerClick, "-1");
                    break;
                default://都需要擋住

                    break;
            }

        }

    }

    /// <summary>
    /// Applies a chosen server: it closes the picker, stores the server, clears every child of
    /// CurrentTips, then turns on the tag matching the state. ServerListInitEnd also calls it with
    /// the default server, when hiding the picker has no visible effect.
    /// </summary>
    private void OnChooseNewServerClick(bool iBtnState, ServerListClass_ClientForm iServerListClass_ClientForm)
    {
        //關閉伺服器綱表，變更伺服器訊息
        GetGO("ServerList").SetActive(false);
        m_WantToUseServer = iServerListClass_ClientForm;
        GetGO("ServerText").GetComponent<UnityEngine.UI.Text>().text = m_WantToUseServer.serverName;//顯示伺服器名子

        //伺服器標籤關閉
        Transform _List = GetGO("CurrentTips").transform;

        foreach (Transform _child in _List)
        {
            _child.gameObject.SetActive(false);
        }


        switch (m_WantToUseServer.serverState)
        {
            case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerNORMALSTATUS:
                //set nothing
                break;
            case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerMAINTAINSSTATUS:
                GetGO("CurrentFixingText").SetActive(true);
                break;
            case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerBUSYSTATUS:
                GetGO("CurrentSpecialText").SetActive(true);
                break;
            case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerHOTSTATUS:
                GetGO("CurrentHotText").SetActive(true);
                break;
            case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerNEWSTATUS:
                GetGO("CurrentNewText").SetActive(true);
                break;
            case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerHIDDENSTATUS:
                //set nothing
                break;
            case (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerFULLSTATUS:
                GetGO("CurrentGoodText").SetActive(true);
                break;
            default:
                Debug.LogError("server 狀態尚未定義：" + m_WantToUseServer.serverState);
                break;
        }

        GetGO("ServerText").GetComponent<UnityEngine.UI.Text>().text = m_WantToUseServer.serverName;//顯示伺服器名子
    }

    /// <summary>
    /// Acts as the login gate and packet builder. Maintenance and busy servers return with no
    /// message, hidden servers show their note instead of logging in, and any other state sends the
    /// login packet.
    /// </summary>
    private void DoRealLogin()
    {
        //维护
        if (m_WantToUseServer.serverState == (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerMAINTAINSSTATUS)
            return;


        //爆滿
        if (m_WantToUseServer.serverState == (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerBUSYSTATUS)
            return;

        //顯示伺服器公告
        if (m_WantToUseServer.serverState == (int)LoginRes.Types.ServerListClass.Types.ServerStatusType.ServerHIDDENSTATUS)
        {
            // A note of the form text;seconds delays the dialog. For example, "Back soon;3" shows
            // "Back soon" after 3 seconds with a loading view up in the meantime. Only the first
            // two parts are used, and the second must parse as an int.
            if (m_WantToUseServer.serverNote.Contains(';'))
            {
                Singleton<LoadingViewModule>.Ins.Loading(true, false);

                string[] _arr = m_WantToUseServer.serverNote.Split(';');
                m_current_serverNote = _arr[0];

                Invoke("DelayShowServerMsgDialog", int.Parse(_arr[1]));
            }
            else
            {
                m_current_serverNote = m_WantToUseServer.serverNote;
                // Without a ';' the whole note is shown at once and no loading view is raised.
                Invoke("DelayShowServerMsgDialog", 0f);
            }

            return;
        }



        //關閉所有部份，且重新連線，轉圈圈，免得玩家在重複點
        Singleton<LoadingViewModule>.Ins.TipLoading(true, (int)eReConTentType.Login);


        LoginPacket _lp = new LoginPacket();
        // int.Parse throws if the field is not a whole number, so the input field must hold a
        // valid account ID.
        _lp.accountID = int.Parse(GetGO("InputField_AccountID").GetComponent<UnityEngine.UI.InputField>().text);
        _lp.serverID = m_WantToUseServer.serverID;

        // Saved before the reply arrives, so the next SetDefaultLoginServer picks this server even
        // if this login fails.
        UnityEngine.PlayerPrefs.SetInt("LasetLodgin_Serveid_key", m_WantToUseServer.serverID);
        int logSid = -1;
        // If the stored sid does not parse, TryParse sets logSid to 0, so the packet carries 0
        // rather than -1.
        int.TryParse(Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo().TeldatiaWebLogin_sid, out logSid);
        _lp.teldatiaWebLogin_sid = logSid;
        _lp.teldatiaWebLogin_token = "-1";
        _lp.channelPlatformType = (int)RPS_ProjectSettings.ChannelType();
        _lp.clientVersion = "";
        // The packet is sent only after the UI cache preload completes, and OnReceiveLoginRes
        // handles the reply.
        StartCoroutine(Singleton<AssetCacheModule>.Ins.PreLoad_UI_CacheList(() =>
        {
            Singleton<NetWorkModule>.Ins.SendPacket(_lp, OnReceiveLoginRes);
        }));
    }

    /// <summary>
    /// Invoked by name from DoRealLogin. It hides the loading view that a delayed note may have
    /// raised, then shows the note in an OK-only dialog.
    /// </summary>
    void DelayShowServerMsgDialog()
    {
        Singleton<LoadingViewModule>.Ins.Loading(false, false);
        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
            m_current_serverNote, delegate { });
    }

    /// <summary>
    /// A custom error string means the login failed: show the message, hide the loading view and
    /// stop. Otherwise, record the server, set up the player from the packet, schedule
    /// notifications, request the teaching record and destroy the login views. The Home screen is
    /// built later, in OnReceiveTeachingRecord.
    /// </summary>
    private void OnReceiveLoginRes(RootPacket iRootPacket)
    {
        //判斷是否為自訂錯誤，自訂錯誤時
        if (iRootPacket.CustomErrorStringRes != null)
        {
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(
                     eGameText.DialogSentence.title_system),
                      iRootPacket.CustomErrorStringRes.CustomErrorMsg,
                     null);


            Singleton<LoadingViewModule>.Ins.Loading(false, true);
            return;
        }


        Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.Login, TrackingModule.EnumFacebookTrack.None);//目前沒有AF的事件ID及設定值
        Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_LOGIN);

        //記下登入的是哪個Server
        Singleton<GameProgressModule>.Ins.LastLoginGameServerID = m_WantToUseServer.serverID;

        //設定玩家初始資料
        Singleton<LoginModule>.Ins.InitPlayerProperty(iRootPacket);

        #region 登入推播類
        TeldatiaLocalNotification.Schdule();
        #endregion

        #region 教學類
        // The flow continues in OnReceiveTeachingRecord once the teaching record arrives.
        Singleton<TeachingNetWorkModule>.Ins.RequestTeachingRecordPacket(OnReceiveTeachingRecord);
        #endregion

        #region 銷毀特定界面，和創造界面動線
        // Removes the login background and main login views by type; this view is not in the list.
        Singleton<UIViewStackModule>.Ins.Call_DirectlyDestroyUI(new System.Collections.Generic.List<System.Type> { typeof(Login_Main_BG_UIView), typeof(Login_Main_UIView) });
        #endregion
        #region tapdb 登入事件
        Singleton<TrackingModule>.Ins.TapDBLogin();
        #endregion
    }

    /// <summary>
    /// Unloads bundles, sets the placard flag and builds the Home screen on the UI stack. The Home
    /// callback decides which tutorial step opens next, and every path ends by hiding a loading
    /// view, either directly or after the dialog or tutorial battle.
    /// </summary>
    void OnReceiveTeachingRecord()
    {
        Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle(false);

        WebPlacard_MainUI.IsOpenThisDay = true;

        #region 創建新UI

        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Home_UIView>("Home", delegate (Home_UIView cw0)
        {
            Singleton<RoleMainModule>.Ins.SendAllRoleFightingForce_AndSetDataStruct();
            Singleton<NetWorkModule>.Ins.StartClient_RoleBattleForce = true;
            TeachingModule _teachingModule = Singleton<TeachingModule>.Ins;
            // If teaching ID 890000101 can trigger, the player gets a skip dialog. One choice
            // marks it complete and the other runs the tutorial battle; both then open the rename
            // screen when the current teaching action ID is below 892000001.
            if (_teachingModule.isTeachingID_CanBeTrigger(890000101))//202 戰鬥教學  
            {
                Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(false, GetGameText(eGameText.DialogSentence.message_t_skip_battleTurtial)
                    , GetGameText(eGameText.DialogSentence.message_c_skip_battleTurtial)
                    , GetGameText(eGameText.DialogSentence.message_lb_skip_battleTurtial)
                    , GetGameText(eGameText.DialogSentence.message_rb_skip_battleTurtial)
                    , delegate
                    {
                        Singleton<TeachingModule>.Ins.AllRepeatableEqualOne_SendComplete(890000101);
                        Singleton<LoadingViewModule>.Ins.Loading(false, true);
                        if (_teachingModule.GetNowTeachingActionID() < 892000001)
                        {
                            Global_MainUI_ChangeName.OpenMySelf();
                        }
                    }
                    , delegate
                    {
                        Singleton<SoundModule>.Ins.StopBGM();

                        Singleton<Battle>.Ins.PVE_ForTutorial(
                            (GameObject go, bool iWinOrLose, BattleResult_UIView.eBattleResultBackType etype) =>
                            {
                                Singleton<LoadingViewModule>.Ins.Loading(false, true);
                                if (_teachingModule.GetNowTeachingActionID() < 892000001)
                                {
                                    Global_MainUI_ChangeName.OpenMySelf();
                                }
                            }
                        );
                    });
                // The return ends the callback here, so in this case loading is hidden only from
                // inside the dialog choices.
                return;
            }
            else
            {
                Debug.Log("=====GetNowTeachingActionID======" + _teachingModule.GetNowTeachingActionID());
                // Below 892000001, the rename screen opens only if teaching ID 890000001 can
                // trigger. The tip loading view is hidden in all three branches.
                if (_teachingModule.GetNowTeachingActionID() < 892000001)//"首次命名"
                {
                    if (Singleton<TeachingModule>.Ins.isTeachingID_CanBeTrigger(890000001))
                    {
                        Debug.Log("=====首次命名======");

                        Global_MainUI_ChangeName.OpenMySelf();
                        Singleton<LoadingViewModule>.Ins.TipLoading(false, -1);

                    }
                    else
                    {
                        Singleton<LoadingViewModule>.Ins.TipLoading(false, -1);
                    }
                }
                else
                {
                    Singleton<LoadingViewModule>.Ins.TipLoading(false, -1);
                }
            }
        });

        #endregion
    }
}
