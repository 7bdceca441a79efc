/*
 * Sends gameplay log records to a log server over UDP as plain-text packets. Connect creates a
 * TeldatiaUdpClient, and each Send method with a body first checks isConnect and isLoginCanBeSend.
 * It then serializes its record with Newtonsoft JSON, wraps it in a "server id … player id …
 * action id … data …" line and hands the bytes to the client. Server and player IDs are read from
 * the GameProgressModule and PlayerModule singletons at send time. OnDestroy closes the socket, so
 * the connection lasts as long as this component.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// UDP
/// </summary>
public class NetWorkUdpModule : DataModuleBase
{
    #region   Ins
    /// <summary>
    /// Created anew by Connect when not connected; null until then, which isConnect treats as
    /// disconnected.
    /// </summary>
    TeldatiaUdpClient m_TeldatiaUdpClient;

    /// <summary>
    /// Needs no asynchronous setup, so it reports initialization complete as soon as Start runs.
    /// </summary>
    void Start()
    {
        if (InitComplete_OutCallBack != null)
        {
            InitComplete_OutCallBack();
        }
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {

    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {

    }
    #endregion

    #region Connect

    /// <summary>
    /// UDP是否是連線狀態
    /// </summary>
    public bool isConnect
    {
        // False whenever no client has been created yet, so every Send method can call this before
        // touching m_TeldatiaUdpClient.
        get
        {
            if (m_TeldatiaUdpClient != null &&
                m_TeldatiaUdpClient.isConnect)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// udp連線
    /// </summary>
    /// <param name="iConnectResult_CallBack">連線結果並回本次連線是否是新的建立(就得在首次連線後,轉送伺服器空白封包))，也有可能只是單純callback</param>
    public void Connect(string iIp, int iPort, Action<bool, string> iConnectResult_CallBack)
    {
        //若已是連線狀態，則不再連線
        if (isConnect == true)
        {
            if (m_TeldatiaUdpClient != null)
            {
                // An existing connection is reused only for the same endpoint: the same Ip and
                // Port give callback(true, ...), while any other endpoint gives callback(false,
                // ...) and the old connection is kept.
                if (m_TeldatiaUdpClient.Ip != iIp ||
                    m_TeldatiaUdpClient.Port != iPort)
                {
                    Debug.LogError("UDP原連線未斷(Close Socket)，就又要直接進行另一個連線");
                    iConnectResult_CallBack(false, "UDP原連線未斷(Close Socket)，就又要直接進行另一個連線");
                }
                else
                {
                    iConnectResult_CallBack(isConnect, "UDP已經是Connect狀態");
                }
            }
            else
            {
                Debug.LogError("UDP    isConnect == true  && m_TeldatiaTcpClient = null  怪怪的");
            }
            return;
        }

        // Reached only when not connected; the new client replaces any earlier one, and the
        // connect result and network errors arrive later through the two callbacks.
        m_TeldatiaUdpClient = new TeldatiaUdpClient();
        m_TeldatiaUdpClient.Connect(iIp, iPort, iConnectResult_CallBack, OnNetWorkError_ExceptionOrException);
    }

    /// <summary>
    /// Gate shared by every Send method with a body. Both IDs default to 0 when their singleton
    /// does not exist, so the check fails only when a present module reports a negative ID;
    /// playerID -1 blocks sending, while 0 passes.
    /// </summary>
    private bool isLoginCanBeSend()
    {
        int lastLoginGameServerID = 0;
        if (Singleton<GameProgressModule>.isSingletonExist())
        {
            lastLoginGameServerID = Singleton<GameProgressModule>.Ins.LastLoginGameServerID;
        }
        int playerID = 0;
        if (Singleton<PlayerModule>.isSingletonExist())
        {
            playerID = Singleton<PlayerModule>.Ins.playerID;
        }
        if (playerID >= 0 &&
               lastLoginGameServerID >= 0)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region  Connect Other   

    /// <summary>
    /// Given to the client as its error callback; it only logs and does not close or reconnect.
    /// </summary>
    void OnNetWorkError_ExceptionOrException()
    {
        Debug.LogError("UDP OnNetWorkError_ExceptionOrException");
    }

    #endregion

    #region  Send
    /// <summary>
    /// (點擊紀錄Log)
    /// </summary>
    public void SendBtnClickLogPacket(ClickLog iClickLog)
    {
    }


    /// <summary>
    /// BOSS成功回報(980101)(980102)
    /// </summary>
    public void Send_PVE_Boss_SuccessLogPacket(PVESuccessLog iPVESuccessLog)
    {
        string packet;
        List<byte> sendData;
        // Both guards return silently, so a log made while disconnected or without valid login IDs
        // is dropped rather than queued.
        if (isConnect == false)
        {
            return;
        }
        if (isLoginCanBeSend() == false)
        {
            return;
        }
        // One summary packet 980101 goes first, then one 980102 packet per role, each as a
        // separate send. Example with server 3 and player 42: server id : 3 player id : 42 action
        // id : 980101 data : {"SectionId":5,"ActiveSkillsCount":2,"UltraSkillCount":1}.
        string data = JsonConvert.SerializeObject(iPVESuccessLog.PVESuccess_TotalSkillUsage);
        packet = string.Format("server id : {0} player id : {1} action id : {2} data : {3}", Singleton<GameProgressModule>.Ins.LastLoginGameServerID, Singleton<PlayerModule>.Ins.playerID, "980101", data);
        sendData = new List<byte>();
        // ASCII covers this payload because it is JSON of integer fields only.
        sendData.AddRange(Encoding.ASCII.GetBytes(packet));
        m_TeldatiaUdpClient.SendPacket(sendData.ToArray());
        // An empty role list sends only the summary packet.
        foreach (PVE_SkillUsage_ByRole pvE_SkillUsage_ByRole in iPVESuccessLog.PVESuccess_SkillUsage_ByRoleList)
        {
            data = JsonConvert.SerializeObject(pvE_SkillUsage_ByRole);
            packet = string.Format("server id : {0} player id : {1} action id : {2} data : {3}", Singleton<GameProgressModule>.Ins.LastLoginGameServerID, Singleton<PlayerModule>.Ins.playerID, "980102", data);
            sendData = new List<byte>();
            sendData.AddRange(Encoding.ASCII.GetBytes(packet));
            m_TeldatiaUdpClient.SendPacket(sendData.ToArray());
        }
    }


    /// <summary>
    /// BOSS失敗回報
    /// </summary>
    public void Send_PVE_Boss_FailLogPacket(PVE_FailLog iPVE_FailLog)
    {
        string packet;
        List<byte> sendData;
        if (isConnect == false)
        {
            return;
        }
        if (isLoginCanBeSend() == false)
        {
            return;
        }
        // Same scheme as the success log, with 980201 for the fail kind and 980202 per role; the
        // role list comes from the field named PVESuccess_SkillUsage_ByRoleList on the fail log.
        string data = JsonConvert.SerializeObject(iPVE_FailLog.PVE_FailKind);
        packet = string.Format("server id : {0} player id : {1} action id : {2} data : {3}", Singleton<GameProgressModule>.Ins.LastLoginGameServerID, Singleton<PlayerModule>.Ins.playerID, "980201", data);
        sendData = new List<byte>();
        sendData.AddRange(Encoding.ASCII.GetBytes(packet));
        m_TeldatiaUdpClient.SendPacket(sendData.ToArray());

        foreach (PVE_SkillUsage_ByRole pvE_SkillUsage_ByRole in iPVE_FailLog.PVESuccess_SkillUsage_ByRoleList)
        {
            data = JsonConvert.SerializeObject(pvE_SkillUsage_ByRole);
            packet = string.Format("server id : {0} player id : {1} action id : {2} data : {3}", Singleton<GameProgressModule>.Ins.LastLoginGameServerID, Singleton<PlayerModule>.Ins.playerID, "980202", data);
            sendData = new List<byte>();
            sendData.AddRange(Encoding.ASCII.GetBytes(packet));
            m_TeldatiaUdpClient.SendPacket(sendData.ToArray());
        }
    }




    /// <summary>
    /// 角色檢查(980203)(980205)
    /// </summary>
    public void Send_RoleInfoCheckLog(N_CheckRoleInfo iLog)
    {
        if (isConnect == false)
        {
            return;
        }
        if (isLoginCanBeSend() == false)
        {
            return;
        }
        List<byte> sendData = new List<byte>();
        string data = string.Empty;
        string packet = string.Empty;

        // Server info goes out once as 980203, then each role as 980205, skipping null entries.
        // The action IDs sit in the format string itself, so only two placeholders come before
        // data.
        data = JsonConvert.SerializeObject(iLog.ServerInfo);
        packet = string.Format("server id : {0} player id : {1} action id : 980203 data : {2}", Singleton<GameProgressModule>.Ins.LastLoginGameServerID, Singleton<PlayerModule>.Ins.playerID, data);
        sendData = new List<byte>();
        // UTF-8 keeps non-ASCII text in string fields such as BattleType intact.
        sendData.AddRange(Encoding.UTF8.GetBytes(packet));
        m_TeldatiaUdpClient.SendPacket(sendData.ToArray());

        foreach (var log in iLog.RoleInfos)
        {
            if (log != null)
            {
                data = JsonConvert.SerializeObject(log);
                packet = string.Format("server id : {0} player id : {1} action id : 980205 data : {2}", Singleton<GameProgressModule>.Ins.LastLoginGameServerID, Singleton<PlayerModule>.Ins.playerID, data);
                sendData = new List<byte>();
                sendData.AddRange(Encoding.UTF8.GetBytes(packet));
                m_TeldatiaUdpClient.SendPacket(sendData.ToArray());
            }
        }
    }

    /// <summary>
    /// 戰鬥(980204)
    /// </summary>
    public void Send_BattleLog(N_BattleLog iLog)
    {
        if (isConnect == false)
        {
            return;
        }
        if (isLoginCanBeSend() == false)
        {
            return;
        }
        List<byte> sendData = new List<byte>();
        string data = string.Empty;
        string packet = string.Empty;

        // The whole N_BattleLog, including its nested ServerInfo and the BattleLog string, becomes
        // a single 980204 packet.
        data = JsonConvert.SerializeObject(iLog);
        packet = string.Format("server id : {0} player id : {1} action id : 980204 data : {2}", Singleton<GameProgressModule>.Ins.LastLoginGameServerID, Singleton<PlayerModule>.Ins.playerID, data);
        sendData = new List<byte>();
        sendData.AddRange(Encoding.UTF8.GetBytes(packet));
        m_TeldatiaUdpClient.SendPacket(sendData.ToArray());
    }

    #endregion

    #region  Close

    /// <summary>
    /// Only logs when no client was ever created; the field keeps the closed client, so isConnect
    /// then depends on that client's own state.
    /// </summary>
    public void CloseSocket()
    {
        Debug.Log("UDP CloseSocket");
        if (m_TeldatiaUdpClient != null)
        {
            m_TeldatiaUdpClient.CloseSocket();
        }
    }

    void OnDestroy()
    {
        CloseSocket();
    }
    #endregion

}
