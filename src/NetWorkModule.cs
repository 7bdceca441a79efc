/*
 * Connects the game client to a server, either over the TCP client or to an in-process virtual
 * server, and moves protobuf sub-packets in and out wrapped in a RootPacket. SendPacket classifies
 * each request by its enum ID and stores the single pending request, reply ID and callback. It
 * then hands the packet to the real or virtual path. Every incoming root packet goes through
 * DelayReceive_ServerRootPacket, which pairs a reply with the pending request by ID plus one, or
 * routes it as a broadcast or an error. Update drives the reply-timeout and keep-alive timers, and
 * failures end in a restart dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using com.teldatia.game.protobuf;
using UnityEngine;

public class NetWorkModule : DataModuleBase
{
    public static NetWorkModule Ins { get { return Singleton<NetWorkModule>.Ins; } }
    /// <summary>
    /// Prefix removed from a sub-packet's type name; what remains must be both an ePacketFormat_RPS
    /// name and a RootPacket property name.
    /// </summary>
    public static readonly string ProtobufPackagePath = "com.teldatia.game.protobuf.";
    /// <summary>
    /// Connect compares the target against this address and port pair; a match sets virtual mode
    /// instead of opening a socket.
    /// </summary>
    public static readonly string VirtualServer_IP = "999.999.999.999";
    public static readonly int VirtualServer_Port = 9999;

    /// <summary>
    /// Outgoing classification from GetSendPacketType: returnPacket expects one even-numbered
    /// reply, oneWay expects none, and errorType aborts the send.
    /// </summary>
    enum eSendPacketType
    {
        returnPacket,
        oneWay,
        errorType
    }

    /// <summary>
    /// Incoming classification from GetResPacketType; returnPacket_FunctionalClose shares the reply
    /// handling with returnPacket in the receive path.
    /// </summary>
    enum eReceivePacketType
    {
        returnPacket,
        returnPacket_ServerError_ReStartGame,
        returnPacket_FunctionalClose,
        broadcast,
        errorType
    }

    bool m_isUseSSL;

    /// <summary>
    /// Request object of the pending returnPacket send; it is written back into the reply's
    /// RootPacket before the callback runs.
    /// </summary>
    object m_lastSendSubPacket_WitchWaittingForRes;
    System.Action<RootPacket> m_Server_CallBack;

    /// <summary>
    /// When true, each handled reply is followed one frame later by a SetRoleForcePacket listing
    /// the roles whose power changed since last reported.
    /// </summary>
    public bool StartClient_RoleBattleForce = false;

    /// <summary>
    /// Set by CloseSocket and cleared by Connect; while it is set, network errors from the client
    /// raise no restart dialog.
    /// </summary>
    bool m_SelfCloseSocket;

    TeldatiaTcpClient m_TeldatiaTcpClient;
    /// <summary>
    /// Seconds since the last send that resets the keep-alive timer; Calculate_SendInterval adds
    /// unscaled frame time to it.
    /// </summary>
    float m_LastSendInterval_ForHaProxy_KeepAlife;

    /// <summary>
    /// Odd request ID waiting for its reply, or -1 when none is pending. Only one is tracked: a
    /// second returnPacket send before the reply replaces the ID, request and callback, and the
    /// earlier reply is then logged as unexpected.
    /// </summary>
    int m_LastSendRequestID_waittingReturn = -1;
    /// <summary>
    /// Seconds a returnPacket may wait before the lag dialog with code 99 appears.
    /// </summary>
    const float const_WaittingForServerResLimitSec = 10f;
    bool isStartCalculateServerResTime;
    float m_WaittingForServerResSec;

    int m_teachingTriggerCheck_ID = -1;
    int m_teachingAction_ID = -1;

    float m_deltaTime;
    /// <summary>
    /// Last power sent for each role serial ID; a role seen for the first time is entered as 0, so
    /// any nonzero power gets reported.
    /// </summary>
    public Dictionary<int, int> RoleSeiralID_To_RolePower = new Dictionary<int, int>();

    /// <summary>
    /// True from connecting to the virtual address until CloseSocket; it makes isConnect true
    /// without a socket and sends packets to VirtualPacket.
    /// </summary>
    bool m_isVirtualServerConnected;
    VirtualPacket m_VirtualPacket;

    /// <summary>
    /// Opens a connection and reports the result through the callback. If already connected, no new
    /// socket is made: the same address reports true, and a different address reports false with a
    /// request to close first.
    /// </summary>
    public void Connect(string iIp, int iPort, bool iIsUseSSL, System.Action<bool, string> iConnectResult_CallBack)
    {
        m_SelfCloseSocket = false;

        if (isConnect == true)
        {
            if (m_TeldatiaTcpClient != null)
            {
                if (m_TeldatiaTcpClient.Ip != iIp || m_TeldatiaTcpClient.Port != iPort)
                {
                    Debug.LogError("原連線未斷(Close Socket)，就又要直接進行另一個連線");
                    iConnectResult_CallBack(false, "原連線未斷(Close Socket)，就又要直接進行另一個連線");
                }
                else
                {
                    iConnectResult_CallBack(isConnect, "已經是Connect狀態");
                }
            }
            else
            {
                Debug.LogError("isConnect == true  && m_TeldatiaTcpClient = null  怪怪的");
            }

            return;
        }

        m_isUseSSL = iIsUseSSL;

        // The scheduler server's address is connected without SSL whatever the caller passes; this
        // flag also picks the keep-alive interval and keep-alive packet.
        if (iIp == RPS_ProjectSettings.FirstConnect_SchedulerServer_IP
            && iPort == RPS_ProjectSettings.FirstConnect_SchedulerServer_PORT)
        {
            m_isUseSSL = false;
        }


        Debug.Log("IP：" + iIp + " ,Port:" + iPort + " , 加密連線狀態：" + m_isUseSSL);

        // A client object is created in both modes; only the real path calls its Connect, passing
        // the receive and error handlers defined below.
        m_TeldatiaTcpClient = new TeldatiaTcpClient(m_isUseSSL);

        if (iIp == VirtualServer_IP && iPort == VirtualServer_Port)
        {
            m_isVirtualServerConnected = true;
            iConnectResult_CallBack(true, "VirtualServer Success");
        }
        else
        {
            m_isVirtualServerConnected = false;
            m_TeldatiaTcpClient.Connect(iIp, iPort, iConnectResult_CallBack, OnReceive_ServerRootPacket, OnNetWorkError_ExceptionOrException);
        }
    }

    /// <summary>
    /// True in virtual mode or when the TCP client reports a live connection.
    /// </summary>
    public bool isConnect
    {
        get
        {
            if (m_isVirtualServerConnected || (m_TeldatiaTcpClient != null && m_TeldatiaTcpClient.isConnect == true))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Entry point for every outgoing request. The sub-packet must be a protobuf type other than
    /// RootPacket, and its enum ID decides whether a callback is required (returnPacket) or
    /// forbidden (oneWay). For example, a 4301 request with a callback becomes the pending request,
    /// while a 97xxx packet with a callback is refused with an error log.
    /// </summary>
    public void SendPacket(object iSubPacket, System.Action<RootPacket> iServer_CallBack, bool iUseVirtualServer = false)
    {
        int _currentSendRequestID;
        string _currentPacketClassName;
        eSendPacketType _eSendPacketType = GetSendPacketType(iSubPacket, out _currentSendRequestID, out _currentPacketClassName);

        switch (_eSendPacketType)
        {
            case eSendPacketType.returnPacket:
                if (iServer_CallBack == null)
                {
                    Debug.LogError("一去一回封包，Call back不可以是Null");
                    return;
                }

                // These three fields are stored before a transport is chosen, so the virtual path
                // also uses the stored ID to pick its fake reply.
                m_LastSendRequestID_waittingReturn = _currentSendRequestID;
                m_lastSendSubPacket_WitchWaittingForRes = iSubPacket;
                m_Server_CallBack = iServer_CallBack;
                break;

            case eSendPacketType.oneWay:
                // 99021 is one-way as well and keeps the rule that its callback must be null; this
                // branch only changes the error text.
                if (_currentSendRequestID == 99021)
                {
                    if (iServer_CallBack != null)
                    {
                        Debug.LogError("特殊處理：雖是一去一回封包，但只送不收，Call back必須是Null");
                        return;
                    }
                }
                else if (iServer_CallBack != null)
                {
                    Debug.LogError("只送不收，Call back必須是Null");
                    return;
                }

                break;

            case eSendPacketType.errorType:
                return;

            default: Debug.LogError("eSendPacketType 列舉缺項目"); break;
        }

        if (iUseVirtualServer)
        {
            Debug.LogError("封包：" + _currentPacketClassName + "(" + _currentSendRequestID + ") ,是假封包");
        }

        // In virtual mode the keep-alive IDs 97003 and 99021 are dropped with no send and no timer
        // reset.
        if (m_isVirtualServerConnected || iUseVirtualServer)
        {
            if (_currentSendRequestID == 97003 || _currentSendRequestID == 99021)
            {
            }
            else
            {
                SendPacket_ToVirtualServer(iSubPacket);
            }

            return;
        }

        SendPacket_ToRealServer(iSubPacket, _eSendPacketType, _currentSendRequestID, _currentPacketClassName);
    }

    /// <summary>
    /// Derives the request ID from the sub-packet's class name and applies the numbering rules.
    /// Requests must be positive and odd; 98xxx and 94xxx are refused; 97xxx, 93xxx and 99021 are
    /// one-way; all others expect a reply. Example: 4301 is odd and 4301 / 1000 = 4, so it is
    /// returnPacket; 97005 / 1000 = 97, so it is oneWay; 98001 is errorType.
    /// </summary>
    eSendPacketType GetSendPacketType(object iSubPacket, out int outCurrentSendRequestID, out string outCurrentPacketClassName)
    {
        if (iSubPacket.GetType().ToString().Contains(ProtobufPackagePath) == false)
        {
            Debug.LogError("請丟入封包物件，例如登入封包 AccountClientInfoLoginPacket  的實體");
            outCurrentSendRequestID = -1;
            outCurrentPacketClassName = string.Empty;
            return eSendPacketType.errorType;
        }

        if (iSubPacket.GetType().ToString() == ProtobufPackagePath + "RootPacket")
        {
            Debug.LogError("請勿完整封包RootPacket！！  請丟入封包物件，例如登入封包 AccountClientInfoLoginPacket  的實體");
            outCurrentSendRequestID = -1;
            outCurrentPacketClassName = string.Empty;
            return eSendPacketType.errorType;
        }

        string _packetClassName = iSubPacket.GetType().ToString().Replace(ProtobufPackagePath, string.Empty);
        outCurrentPacketClassName = _packetClassName;

        // Enum.Parse turns the class name into its numeric ID; a name absent from
        // ePacketFormat_RPS makes Parse throw before the checks below run.
        int _packetID = (int)Enum.Parse(typeof(ePacketFormat_RPS), _packetClassName);

        if (Enum.IsDefined(typeof(ePacketFormat_RPS), _packetID) == false)
        {
            Debug.LogError("尚未更新ePacketFormat_RPS 列舉");
            outCurrentSendRequestID = -1;
            return eSendPacketType.errorType;
        }

        if (_packetID <= 0)
        {
            Debug.LogError("封包號錯誤，_packetID <= 0 ");
            outCurrentSendRequestID = -1;
            return eSendPacketType.errorType;
        }

        // Even numbers are reply IDs, so only odd ones may be sent; request N is answered by N +
        // 1.
        if (_packetID % 2 != 1)
        {
            Debug.LogError("封包號錯誤，不可送出Res類型的封包號給server(只能送出單數號)");
            outCurrentSendRequestID = -1;
            return eSendPacketType.errorType;
        }

        // Checked before the range tests, because 99021 / 1000 = 99 would otherwise fall through
        // to returnPacket.
        if (_packetID == 99021) // _99021Ack
        {
            outCurrentSendRequestID = _packetID;
            return eSendPacketType.oneWay;
        }

        // 98xxx and 94xxx are the ranges GetResPacketType treats as incoming broadcasts, so they
        // cannot be sent.
        if (_packetID / 1000 == 98 || _packetID / 1000 == 94)
        {
            outCurrentSendRequestID = -1;
            return eSendPacketType.errorType;
        }

        if (_packetID / 1000 == 97 || _packetID / 1000 == 93)
        {
            outCurrentSendRequestID = _packetID;
            return eSendPacketType.oneWay; //只送不收，取得今天可參加比武的角色列表 ,退出比武系統要求 , 開始搜尋可比武角色訊息 ,退出資源戰請求 ;
        }

        outCurrentSendRequestID = _packetID;
        return eSendPacketType.returnPacket; //一去一回  ,例如 : _4744ActivityListReq , _4301MainFunctionListReq
    }

    /// <summary>
    /// Marks the close as self-initiated before closing, so the error handler shows no dialog. It
    /// then drops the client so the next Connect builds a new one.
    /// </summary>
    public void CloseSocket()
    {
        m_SelfCloseSocket = true;
        Debug.Log("TCP CloseSocket");

        m_isVirtualServerConnected = false;

        if (m_TeldatiaTcpClient != null)
        {
            m_TeldatiaTcpClient.CloseSocket(true);
            m_TeldatiaTcpClient = null;
        }
    }

    private void OnDestroy()
    {
        CloseSocket();
    }

    /// <summary>
    /// Queues teaching IDs to attach to the next returnPacket send, with -1 in both meaning nothing
    /// is queued. A pair that is already queued is kept and the new one is only logged, so the
    /// first pair stays until it is sent.
    /// </summary>
    public void SetTeachingInfo(int iTeachingTriggerCheck_ID, int iTeachingAction_ID)
    {
        if (TeldatiaDefineStatic.TeachingEditMode || TeldatiaDefineStatic.RunInTeachingMode)
        {
            Debug.Log("下個一去一回封包  會夾帶，TeachingTriggerCheck_ID =" + iTeachingTriggerCheck_ID + "，TeachingAction_ID=" + iTeachingAction_ID);
        }

        if (m_teachingTriggerCheck_ID == -1 && m_teachingAction_ID == -1)
        {
            m_teachingTriggerCheck_ID = iTeachingTriggerCheck_ID;
            m_teachingAction_ID = iTeachingAction_ID;
        }
        else
        {
            Debug.LogErrorFormat("教學記錄點，需要夾帶給server的教學ID訊息，在未送出前，就又被覆蓋了 !! 可能發生問題!!\n原m_teachingTriggerCheck_ID={0},m_teachingAction_ID = {1},\n新m_teachingTriggerCheck_ID={2},m_teachingAction_ID = {3}", m_teachingTriggerCheck_ID, m_teachingAction_ID, iTeachingTriggerCheck_ID, iTeachingAction_ID);
        }
    }

    /// <summary>
    /// Seconds of send silence before a keep-alive is sent: 240 with SSL, and 60 × 29 = 1740
    /// without.
    /// </summary>
    float m_const_haproxy_keepAlife_Interval
    {
        get
        {
            if (m_isUseSSL)
            {
                return 240f;
            }

            return 60f * 29f;
        }
    }

    /// <summary>
    /// Wraps the sub-packet in a RootPacket and sends it; with no live client it shows the restart
    /// dialog with code -1 instead. The token and teaching extras are added only here, so virtual
    /// sends never carry them.
    /// </summary>
    void SendPacket_ToRealServer(object iSubPacket, eSendPacketType ieSendPacketType, int iCurrentSendRequestID, string iCurrentPacketClassName)
    {
        if (m_TeldatiaTcpClient == null || m_TeldatiaTcpClient.isConnect == false)
        {
            var _log = "網路元件尚未處於 connect 狀態，無法Send封包";
            ShowReStartGameWindows(-1, _log);
            return;
        }

        var _RootPacket = new RootPacket();
        // Reflection sets the RootPacket property named after the sub-packet class, so each class
        // name must match a property name exactly.
        _RootPacket.GetType().GetProperty(iCurrentPacketClassName).SetValue(_RootPacket, iSubPacket, null);
        _RootPacket.packetID = iCurrentSendRequestID;

        Client_Additional_Token_Progress(_RootPacket);

        // Only returnPacket sends start the reply timer and carry teaching IDs. The keep-alive
        // interval is reset by returnPacket sends and by IDs 97003 and 99021; other one-way sends
        // leave it running.
        if (ieSendPacketType == eSendPacketType.returnPacket)
        {
            Client_Additional_TeachingInfo_Progress(_RootPacket);

            StartCalculateServerResTime();
            m_LastSendInterval_ForHaProxy_KeepAlife = 0f; // HAProxy timeout 的時間,從 HAProxy中設定 ,此定義只是為了防堵封包沒有進入 HAProxy 造成 timeout 掉線
        }
        else if (ieSendPacketType == eSendPacketType.oneWay)
        {
            if (iCurrentSendRequestID == 97003 || iCurrentSendRequestID == 99021)//如果現在送出 KeepAlivePacket 或 KeepAliveRequestPacket 則 Send. interval 歸零.
            {
                m_LastSendInterval_ForHaProxy_KeepAlife = 0f;
            }
        }

        Utility.ShowPacketLog(_RootPacket, "Send");
        m_TeldatiaTcpClient.SendPacket(_RootPacket);
    }

    /// <summary>
    /// Attaches the pending login token to the first outgoing packet that is not 97003 or 99021 and
    /// then clears it, so each login reply's token is sent at most once.
    /// </summary>
    void Client_Additional_Token_Progress(RootPacket iRootPacket)
    {
        if (mWaittingForSend_LoginToken != string.Empty)
        {
            if (iRootPacket.packetID != 97003 && iRootPacket.packetID != 99021)//publicKey和KeepAlificePacket禁止夾帶token
            {
                iRootPacket.token = mWaittingForSend_LoginToken;
                mWaittingForSend_LoginToken = string.Empty;
            }
        }
    }

    /// <summary>
    /// Copies the queued teaching IDs into the root packet and resets both to -1, so they are sent
    /// only once.
    /// </summary>
    void Client_Additional_TeachingInfo_Progress(RootPacket iRootPacket)
    {
        if (m_teachingTriggerCheck_ID == -1 && m_teachingAction_ID == -1)
        {
            return;
        }

        iRootPacket.teachingActionID = m_teachingAction_ID;
        iRootPacket.teachingCheckID = m_teachingTriggerCheck_ID;

        m_teachingAction_ID = -1;
        m_teachingTriggerCheck_ID = -1;
    }

    /// <summary>
    /// Takes the token from a 1004 reply whose LoginRes and playerInitClass are present. The token
    /// goes both to the one-shot pending slot and to Login_Token, which keeps it after the pending
    /// copy is used.
    /// </summary>
    void SaveFromeServer_Additional_Token_Progress(RootPacket iRootPacket)
    {
        if (iRootPacket.packetID == 1004)
        {
            if (iRootPacket.LoginRes != null)
            {
                if (iRootPacket.LoginRes.playerInitClass != null)
                {
                    mWaittingForSend_LoginToken = iRootPacket.LoginRes.playerInitClass.token;
                    m_LoginToken_ThisLifeTime = mWaittingForSend_LoginToken;
                }
            }
        }
    }

    string mWaittingForSend_LoginToken = string.Empty;
    string m_LoginToken_ThisLifeTime = string.Empty;
    public string Login_Token
    {
        get
        {
            return m_LoginToken_ThisLifeTime;
        }
    }

    /// <summary>
    /// Classifies an incoming packet, and the order of checks matters. IDs 0 and odd IDs are
    /// errors, 99004 is a server error reply, 97xxx and 93xxx are errors, and 98xxx and 94xxx are
    /// broadcasts. Otherwise only the pending ID + 1 is accepted; for example, after sending 4301,
    /// 4302 is returnPacket and 4304 is errorType.
    /// </summary>
    eReceivePacketType GetResPacketType(RootPacket iRootPacket)
    {
        if (iRootPacket.packetID == 0)
        {
            Debug.LogError("Server 封包號尚未設定");
            return eReceivePacketType.errorType;
        }

        if (iRootPacket.packetID % 2 != 0)
        {
            Debug.LogError("Server 給予的封包號錯誤(必為雙數號)");
            return eReceivePacketType.errorType;
        }

        if (iRootPacket.packetID == 99004)
        {
            return eReceivePacketType.returnPacket_ServerError_ReStartGame;
        }

        if (iRootPacket.packetID / 1000 == 97 || iRootPacket.packetID / 1000 == 93)
        {
            return eReceivePacketType.errorType;
        }

        if (iRootPacket.packetID / 1000 == 98 || iRootPacket.packetID / 1000 == 94)
        {
            return eReceivePacketType.broadcast;
        }

        // With nothing pending the stored ID is -1, so this would match only 0, which is rejected
        // above; a reply therefore needs a live pending request.
        if (iRootPacket.packetID == m_LastSendRequestID_waittingReturn + 1)
        {
            return eReceivePacketType.returnPacket;
        }

        if (m_LastSendRequestID_waittingReturn == -1)
        {
            Debug.LogError("收到預期之外的封包...可能原因：封包沒有follow 一去一回：" + "重複發送" + ((int)iRootPacket.packetID - 1) + "(" + "send:" + m_LastSendRequestID_waittingReturn + "Receive:" + iRootPacket.packetID + ")");
        }
        else
        {
            Debug.LogError("收到預期之外的封包...可能原因：封包沒有follow 一去一回：" + " (" + "send:" + m_LastSendRequestID_waittingReturn + "Receive:" + iRootPacket.packetID + ")");
        }

        return eReceivePacketType.errorType;
    }

    /// <summary>
    /// Defers handling to a coroutine so every packet waits TeldatiaDefineStatic.delaySecNetWork
    /// seconds before it is processed.
    /// </summary>
    public void OnReceive_ServerRootPacket(RootPacket iRootPacket)
    {
        StartCoroutine(DelayReceive_ServerRootPacket(iRootPacket));
    }

    IEnumerator DelayReceive_ServerRootPacket(RootPacket iRootPacket)
    {
        yield return new WaitForSeconds(TeldatiaDefineStatic.delaySecNetWork);

        var _delayReceive = "Receive";
        if (TeldatiaDefineStatic.delaySecNetWork != 0)
        {
            // Floors the delay to two decimals for the log label: 0.257 becomes 25 / 100 = 0.25,
            // while anything under 0.01 becomes 0 and gets the near-zero label instead.
            var _delaySec = (Mathf.FloorToInt(TeldatiaDefineStatic.delaySecNetWork * 100) / 100f);
            if (_delaySec != 0)
            {
                _delayReceive = string.Format("Delay Receive {0}秒 ", _delaySec);
            }
            else
            {
                _delayReceive = string.Format("Delay Receive {0}秒 ", "接近0");
            }
        }

        Utility.ShowPacketLog(iRootPacket, _delayReceive);

        // The callback is captured before the switch nulls m_Server_CallBack, so it can still be
        // called after the pending state is reset.
        var _new__CallBack = m_Server_CallBack;

        // Teaching and server-time data are applied from every packet before the type checks, so
        // broadcasts and unexpected packets still update them.
        if (iRootPacket.teachingActionID != 0 && iRootPacket.teachingCheckID != 0)
        {
            Singleton<TeachingModule>.Ins.SetActionIDRecord(iRootPacket.teachingActionID);
        }

        if (iRootPacket.ServerTimeRes != null && iRootPacket.ServerTimeRes.errorCode == 0)
        {
            Singleton<TimeModule>.Ins.SetServerTime(iRootPacket.ServerTimeRes.serverTime);
        }

        // 99022 stops here before classification, so it never clears the pending request or its
        // timer.
        if (iRootPacket.packetID == 99022)
        {
            yield break;
        }

        eReceivePacketType _eReceivePacketType = GetResPacketType(iRootPacket);
        switch (_eReceivePacketType)
        {
            case eReceivePacketType.broadcast:
                Singleton<BroadcastResNetWorkModule>.Ins.OnReceiveServerBroadcast(iRootPacket);
                yield break;

            case eReceivePacketType.errorType:
                yield break;

            // Any reply clears the pending state: it closes a full-text system dialog, stops the
            // timeout, and forgets the ID and callback. Unexpected packets skip this step, so the
            // timer keeps running for the real reply.
            case eReceivePacketType.returnPacket:
            case eReceivePacketType.returnPacket_ServerError_ReStartGame:
            case eReceivePacketType.returnPacket_FunctionalClose:
                CheckCloseSystemDialog();
                StopCalculateServerResTime(m_LastSendRequestID_waittingReturn);
                m_Server_CallBack = null;

                LoadingPageCheck(m_LastSendRequestID_waittingReturn);

                m_LastSendRequestID_waittingReturn = -1;
                break;

        }


        // A 99004 reply closes the socket itself, which suppresses the network-error dialog, and
        // then shows the restart dialog.
        if (_eReceivePacketType == eReceivePacketType.returnPacket_ServerError_ReStartGame)
        {
            var _log = "packetID = 99004 , server發生exception";
            {
                CloseSocket();
                ShowReStartGameWindows(9904, _log);
            }
            yield break;
        }

        if (_eReceivePacketType == eReceivePacketType.returnPacket || _eReceivePacketType == eReceivePacketType.returnPacket_FunctionalClose)
        {
            // Uses the same class-name-to-property rule as sending, filling the reply with the
            // request object stored by SendPacket.
            var _subPacketClassName = m_lastSendSubPacket_WitchWaittingForRes.GetType().ToString().Replace(ProtobufPackagePath, string.Empty);
            iRootPacket.GetType().GetProperty(_subPacketClassName).SetValue(iRootPacket, m_lastSendSubPacket_WitchWaittingForRes, null);

            // 保存來自Server的Token資料結構
            SaveFromeServer_Additional_Token_Progress(iRootPacket);

            _new__CallBack(iRootPacket);

            // The role-power check runs one frame after the callback, so it reads role data as it
            // stands after that frame.
            yield return null;

            if (StartClient_RoleBattleForce)
            {
                var _SetRoleForcePacket = new SetRoleForcePacket();
                List<RoleMain> _AllRole = Singleton<RoleMainModule>.Ins.GetAllRole();

                foreach (var roleMain in _AllRole)
                {
                    int _newPower = BattleValueInterFace.GetRolesPower(roleMain);
                    int _serialID = roleMain.serialID;
                    if (_serialID == -1)
                    {
                        continue;
                    }

                    if (RoleSeiralID_To_RolePower.ContainsKey(_serialID) == false)
                    {
                        RoleSeiralID_To_RolePower.Add(_serialID, 0);
                    }

                    // Only changed powers go into the packet, and the cache is updated at once, so
                    // the same value is not sent twice.
                    if (RoleSeiralID_To_RolePower[_serialID] != _newPower)
                    {
                        var _roleForceClass = new RoleForceClass();
                        _roleForceClass.roleSid = _serialID;
                        _roleForceClass.force = _newPower;

                        _SetRoleForcePacket.roleForceClass.Add(_roleForceClass);

                        RoleSeiralID_To_RolePower[_serialID] = _newPower;
                    }
                }

                if (_SetRoleForcePacket.roleForceClass.Count > 0)
                {
                    SendPacket(_SetRoleForcePacket, null);
                }
            }
        }
    }

    /// <summary>
    /// Error handler passed to the TCP client. It closes a full-text dialog and stops the reply
    /// timer, then shows the restart dialog with code 104 unless CloseSocket started the close.
    /// </summary>
    void OnNetWorkError_ExceptionOrException()
    {
        CheckCloseSystemDialog();
        StopCalculateServerResTime();

        if (m_SelfCloseSocket == false)
        {
            string log = "網路發生錯誤，可能原因：斷線封包(linux)、斷線Exception(Windows)、無法辨識的封包、protoBufer Exception";
            ShowReStartGameWindows(104, log);
        }
    }

    void CheckLoadingPageOpen()
    {
        return;

    }

    void StartCalculateServerResTime()
    {
        CheckLoadingPageOpen();

        isStartCalculateServerResTime = true;
        m_WaittingForServerResSec = 0;
    }

    void StopCalculateServerResTime(int iRequestNum = 0)
    {
        isStartCalculateServerResTime = false;
        m_WaittingForServerResSec = 0;
    }

    /// <summary>
    /// Per-frame driver for both timers, using unscaled time so that time-scale changes do not slow
    /// the timeout or the keep-alive.
    /// </summary>
    private void Update()
    {
        if (m_LastSendRequestID_waittingReturn != -1)
        {
            CheckLoadingPageOpen();
        }

        m_deltaTime = Time.unscaledDeltaTime;

        // A frame gap over 3 seconds counts as 0, so one long stall does not by itself trip the
        // 10-second timeout or a keep-alive.
        if (m_deltaTime > 3)
        {
            m_deltaTime = 0; // 避免手機回應界面時間過長
        }

        Calculate_WaittingForServerResSec(m_deltaTime);
        Calculate_SendInterval(m_deltaTime);
    }

    /// <summary>
    /// Adds frame time while a reply is awaited. At 10 seconds it logs the expected reply's enum
    /// name and ID (pending + 1, for example 4302 after 4301) and shows the lag dialog.
    /// </summary>
    void Calculate_WaittingForServerResSec(float iDeltaTime)
    {
        if (isStartCalculateServerResTime == false)
        {
            return;
        }

        m_WaittingForServerResSec += iDeltaTime;

        if (m_WaittingForServerResSec >= const_WaittingForServerResLimitSec)
        {
            string log = string.Format("等待封包號{0}({1})而超時，等待秒數：{2}秒", ((ePacketFormat_RPS)(m_LastSendRequestID_waittingReturn + 1)).ToString(), m_LastSendRequestID_waittingReturn + 1, (int)m_WaittingForServerResSec);
            OnNetWorkError_ServerLag(99, log);
        }
    }

    /// <summary>
    /// Counts send silence while connected, whether virtual or real. Past the interval it sends
    /// KeepAliveRequestPacket with SSL or KeepAlivePacket without, through SendPacket like any
    /// request. Only a returnPacket send or a send of ID 97003 or 99021 resets the timer, so every
    /// frame past the interval sends another keep-alive until one of those happens.
    /// </summary>
    void Calculate_SendInterval(float iDeltaTime)
    {
        if (isConnect == false)
        {
            return;
        }

        m_LastSendInterval_ForHaProxy_KeepAlife += iDeltaTime;

        if (m_LastSendInterval_ForHaProxy_KeepAlife >= m_const_haproxy_keepAlife_Interval)
        {
            if (m_isUseSSL)
            {
                var _requestKeepAlifePacket = new KeepAliveRequestPacket();
                SendPacket(_requestKeepAlifePacket, null);
            }
            else
            {
                var _keepAlifePacket = new KeepAlivePacket();
                SendPacket(_keepAlifePacket, null);
            }
        }
    }

    /// <summary>
    /// Used for the reply timeout: it clears the dialog and the timer, then shows the restart
    /// dialog with the given code.
    /// </summary>
    void OnNetWorkError_ServerLag(int iErrorCode, string iLog)
    {
        CheckCloseSystemDialog();
        StopCalculateServerResTime();
        ShowReStartGameWindows(iErrorCode, iLog);
    }

    void LoadingPageCheck(int _lastSendRequestID)
    {
    }

    /// <summary>
    /// Logs the message and shows a dialog whose only action restarts the game. Codes 97, 99, 104
    /// and 99004 select their own text, and any other code, including -1, gets the generic
    /// connection error. Debug builds append the code and the log.
    /// </summary>
    void ShowReStartGameWindows(int iErrorCode, string iLog)
    {
        Debug.LogError(iLog);

        string _sentenceTemplate = GameText_BeforeLoadSettings.connectError;
        switch (iErrorCode)
        {
            case 97: _sentenceTemplate = Utility.GetTextByNewLineSymbol(GameText_BeforeLoadSettings.connectError_97); break;
            case 99004: _sentenceTemplate = Utility.GetTextByNewLineSymbol(GameText_BeforeLoadSettings.connectError_99004); break;
            case 104: _sentenceTemplate = Utility.GetTextByNewLineSymbol(GameText_BeforeLoadSettings.connectError_104); break;
            case 99: _sentenceTemplate = Utility.GetTextByNewLineSymbol(GameText_BeforeLoadSettings.connectError_99); break;
            default: _sentenceTemplate = Utility.GetTextByNewLineSymbol(GameText_BeforeLoadSettings.connectError); break;
        }

        if (Debug.isDebugBuild)
        {
            _sentenceTemplate = _sentenceTemplate + "\n, Error code：" + iErrorCode;
            _sentenceTemplate = _sentenceTemplate + " ," + iLog;
        }

        Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(
            false,
            GameText_BeforeLoadSettings.login_Title,
            _sentenceTemplate,
            () => { Singleton<GameProgressModule>.Ins.ReStartGame(); });
    }

    void ShowReStartGame_OrReSendWindows()
    {
        Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(
            false,
            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.btn_re_send),
            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.btn_re_login),
            () =>
            {
                StartCalculateServerResTime();
                m_LastSendInterval_ForHaProxy_KeepAlife = 0f; // HAProxy timeout 的時間,從 HAProxy中設定 ,此定義只是為了防堵封包沒有進入 HAProxy 造成 timeout 掉線
                m_TeldatiaTcpClient.SendPacket(m_TeldatiaTcpClient.LastedSendPacketObj);
            },
            () => { Singleton<GameProgressModule>.Ins.ReStartGame(); });
    }

    /// <summary>
    /// Closes a full-text system dialog if one is open, and returns early when the dialog module
    /// singleton does not exist yet.
    /// </summary>
    void CheckCloseSystemDialog()
    {
        if (Singleton<SystemDialogModule>.isSingletonExist() == false)
        { 
            return;
        }
        
        if (Singleton<SystemDialogModule>.Ins.isShowDialogTextUIViewFull_exist() == true)
        {
            Singleton<SystemDialogModule>.Ins.CloseUI();
        }
    }

    #region Virtual Server

    /// <summary>
    /// Fakes a server reply by starting a VirtualPacket coroutine with the request and this module
    /// as arguments.
    /// </summary>
    void SendPacket_ToVirtualServer(object iSubPacket)
    {
        if (m_VirtualPacket == null)
        {
            // VirtualPacket is fetched on first use and parented under this object.
            m_VirtualPacket = VirtualPacket.ins;
            m_VirtualPacket.gameObject.transform.parent = transform;
        }

        // The fake reply method is chosen from the request ID stored by the latest returnPacket
        // send, plus one. Request 4301 leads to "Get_" plus the enum name of 4302, which must be an
        // instance method on VirtualPacket.
        var _currentPacketClassName = ((ePacketFormat_RPS)(m_LastSendRequestID_waittingReturn + 1)).ToString();
        var _functionName = "Get_" + _currentPacketClassName;

        var type = typeof(VirtualPacket);
        MethodInfo _m = type.GetMethod(_functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        if (_m == null)
        {
            Debug.LogError("Res假封包function尚未填寫，Function Name = " + _functionName);
            return;
        }

        // Unity's StartCoroutine by name takes a single argument, here an object array holding the
        // request and this module.
        m_VirtualPacket.StartCoroutine(_functionName, new[] { iSubPacket, this });
    }

    /// <summary>
    /// Entry point for replies produced by VirtualPacket; they go through the same delayed receive
    /// path as server packets, including ID pairing.
    /// </summary>
    public void OnReceive_Virtual_RootPacket(RootPacket iRootPacket)
    {
        StartCoroutine(DelayReceive_ServerRootPacket(iRootPacket));
    }
    #endregion

    #region unity update

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    /// <summary>
    /// Reports initialization through the base class callback when Unity calls Start, if a callback
    /// was set.
    /// </summary>
    void Start()
    {
        if (InitComplete_OutCallBack != null)
        {
            InitComplete_OutCallBack();
        }
    }

    public override void OnPrepareForGameRestart(System.Action iPrepareForDestroyEndCallBack)
    {
    }

    #endregion

    int m_mustUseLoading_LogControl = -1;
}
