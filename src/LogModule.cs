/*
 * Forwards error and exception log messages, and custom error reports, to the game server as
 * ClientErrorLogPacket instances. Unity's threaded log event is subscribed for the component's
 * lifetime. Each message is truncated and tagged with the current UI stack. It is sent only while
 * connected and only the first time its content hash is seen.
 */
using System;
using System.Collections;
using com.teldatia.game.protobuf;
using UnityEngine;

public class LogModule : DataModuleBase
{
    /// <summary>
    /// Static, so hashes of sent logs persist across instances for the whole process. Each distinct
    /// log is sent once, and nothing removes entries.
    /// </summary>
    private static Hashtable mSendHashList = new Hashtable();

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    private void Awake()
    {
        // The threaded event can fire from any thread that logs, so LogProcess may run off the
        // main thread.
        Application.logMessageReceivedThreaded += logMessageReceived;
    }

    private void OnDestroy()
    {
        Application.logMessageReceivedThreaded -= logMessageReceived;
    }

    void logMessageReceived(string condition, string stackTrace, LogType type)
    {
        LogProcess(condition, stackTrace, type);
    }

    /// <summary>
    /// 自定義log送至server
    /// </summary>
    public void CustomLogToServer(string iErrorLog,string iCustomStr)
    {
        // Custom reports are treated as errors with an empty stack trace, so they pass the type
        // filter below.
        LogProcess(iErrorLog,string.Empty, LogType.Error,iCustomStr);
    }

    private void LogProcess(string condition, string stackTrace, LogType type, string iCustomStr = "")
    {
        int stackLength = 0;

        // Both texts are cut to at most 800 characters; a 1200-character stack keeps its first
        // 800. Both must be non-null, since Length is read directly.
        if (stackTrace.Length > 800)
        {
            stackLength = 800;
        }
        else
        {
            stackLength = stackTrace.Length;
        }

        stackTrace = stackTrace.Substring(0, stackLength);


        if (condition.Length > 800)
        {
            stackLength = 800;
        }
        else
        {
            stackLength = condition.Length;
        }

        condition = condition.Substring(0, stackLength);


        ClientErrorLogPacket packet = new ClientErrorLogPacket();
        packet.errorLog = condition;
        packet.stackTrace = stackTrace;
        packet.customStr = iCustomStr;
   
        // eventID is -1 unless the player module exists with a positive player id, in which case
        // it is 0.
        int playerId = -1;
        if (Singleton<PlayerModule>.isSingletonExist() && Singleton<PlayerModule>.Ins.playerID > 0)
        {
            playerId = 0;
        }
        packet.eventID = playerId;

        packet.assetVersion = string.Empty;
        packet.clientVersion = packet.customStr_2 = string.Empty;
        packet.accountID = string.Empty;


        if (Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm != null)
        {
            String accid = Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm.socialAccount +
                        Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm.customAccount;
        }

        // Only errors and exceptions are sent, and only while connected; anything else is dropped
        // without queueing.
        if (type == LogType.Exception || type == LogType.Error)
        {
            if (Singleton<NetWorkModule>.Ins.isConnect == true)
            {
                string stackUI = Singleton<UIViewStackModule>.Ins.GetActiveUITopest_TwoUI_str(2);
                string noneStackUI = Singleton<UIViewNoneStackModule>.Ins.GetNonStackUI_str();
                string renderUI = Singleton<UIViewRTCameraModule>.Ins.GetRTCamera_str();
                packet.uiStack = string.Format("{0} | {1} | {2}", stackUI, noneStackUI, renderUI);

                // The hash covers the custom text, message, stack and UI stack, so the same error
                // under a different UI state counts as new.
                string checkStr = (packet.customStr + packet.errorLog + packet.stackTrace + packet.uiStack);

                string checkHash = Utility.GetMD5String(checkStr);
                // Hashtable returns null for a missing key, so this is the first-seen check; the
                // hash is stored before sending.
                if (mSendHashList[checkHash] == null)
                {
                    mSendHashList.Add(checkHash, 1);
                    Singleton<NetWorkModule>.Ins.SendPacket(packet, null);
                }
            }
        }

    }
}
