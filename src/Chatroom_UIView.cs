/*
 * Runs the chatroom page on top of ChatroomModule's shared state: the current channel, the private
 * chat target, the message lock and the red-dot flags for each channel. Channel buttons are
 * matched to channel types by index through m_channelOfBtn. Choosing a channel stores it in the
 * module, updates the toggles and refreshes the list. Incoming-message notices from OnUIMessage
 * refresh the list when they belong to the current channel, and otherwise light that channel's red
 * dot. Sending checks the channel, the lock and the private target before calling SyncSendChat.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 聊天室：切換系統、世界、聯盟、私聊頻道，顯示該頻道的訊息並送出聊天。
/// 訊息內容由 ChatMessageList_SubUI 依 ChatroomModule 目前的頻道顯示。
/// </summary>
public class Chatroom_UIView : ClosableMainUIBase
{
    /// <summary>
    /// Expected as the first object passed to OnUIMessage.
    /// </summary>
    public enum eChatroomUIMessage
    {
        /// <summary>收到系統訊息</summary>
        SystemMsg,
        /// <summary>收到私聊</summary>
        PrivateChatOcc,
        /// <summary>收到聯盟聊天</summary>
        AllianceChatOcc,
        /// <summary>點了訊息中的玩家頭像，參數為 ChatMember</summary>
        OpenPlayerInfo,
    }

    /// <summary>順序與 Awake 中的頻道按鈕名稱相同</summary>
    private enum eChannelBtn { System, World, Alliance, Private }

    /// <summary>
    /// The order must match eChannelBtn and the button names in Awake, because a button's index
    /// picks its channel here.
    /// </summary>
    private static readonly ChatroomModule.eChatChannelType[] m_channelOfBtn =
    {
        ChatroomModule.eChatChannelType.System,
        ChatroomModule.eChatChannelType.World,
        ChatroomModule.eChatChannelType.Alliance,
        ChatroomModule.eChatChannelType.Private,
    };

    private GameObject[] m_channelBtns;
    private ChatMessageList_SubUI m_messageList;
    private InputField m_input;
    private ChatroomModule m_chatroomModule;

    #region MainUIBase
    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        RefreshMessage();
    }

    public override void OnUIMessage(params object[] iObject)
    {
        // Messages whose first object is not an eChatroomUIMessage are ignored.
        if (iObject.Length == 0 || !(iObject[0] is eChatroomUIMessage))
        {
            return;
        }

        switch ((eChatroomUIMessage)iObject[0])
        {
            case eChatroomUIMessage.SystemMsg:
                OnChannelMessage(ChatroomModule.eChatChannelType.System);
                break;
            case eChatroomUIMessage.PrivateChatOcc:
                OnChannelMessage(ChatroomModule.eChatChannelType.Private);
                break;
            case eChatroomUIMessage.AllianceChatOcc:
                OnChannelMessage(ChatroomModule.eChatChannelType.Alliance);
                break;
            case eChatroomUIMessage.OpenPlayerInfo:
                // The second object must be a ChatMember. If it is missing or of another type,
                // nothing happens.
                ChatMember _member = iObject.Length > 1 ? iObject[1] as ChatMember : null;
                // 點自己的頭像不開私聊
                if (_member != null && _member.m_playerID != Singleton<PlayerModule>.Ins.playerID)
                {
                    // Opens the private chat with that member, selects the Private tab and redraws
                    // the list.
                    m_chatroomModule.OpenPrivateChatroom(_member);
                    SetChannelToggle(ChatroomModule.eChatChannelType.Private);
                    RefreshMessage();
                }
                break;
        }
    }
    #endregion

    void Awake()
    {
        m_chatroomModule = Singleton<ChatroomModule>.Ins;
        m_channelBtns = GetGOs(new string[] { "Btn_System", "Btn_World", "Btn_Alliance", "Btn_Private" });
        m_messageList = GetGO("ChatList").GetorAddComponent<ChatMessageList_SubUI>();
        m_messageList.SetUnderWhichMainUI(this);
        m_input = GetGO("InputField").GetComponent<InputField>();
    }

    void Start()
    {
        for (int i = 0; i < m_channelBtns.Length; i++)
        {
            // Each button's index is passed back as its eChannelBtn, with the teaching input ID
            // "-1".
            m_channelBtns[i].GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eChannelBtn>((eChannelBtn)i, OnClick_Channel, "-1");
        }
        ExtendFunction.SetText(GetGO(m_channelBtns[(int)eChannelBtn.System].transform, "Text"), eGameText.UIPhrase.ChatroomUI.system);
        ExtendFunction.SetText(GetGO(m_channelBtns[(int)eChannelBtn.World].transform, "Text"), eGameText.UIPhrase.ChatroomUI.world);
        ExtendFunction.SetText(GetGO(m_channelBtns[(int)eChannelBtn.Alliance].transform, "Text"), eGameText.UIPhrase.ChatroomUI.alliance);
        ExtendFunction.SetText(GetGO(m_channelBtns[(int)eChannelBtn.Private].transform, "Text"), eGameText.UIPhrase.ChatroomUI.privates);

        GetGO("Btn_Send").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Send;
        GetGO("Btn_Close").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;

        // The selected tab comes from the module's current channel, so the page reopens on the
        // last channel used.
        SetChannelToggle(m_chatroomModule.m_nowChannelType);
        UpdateRedDot();
        UIInitEnd();
    }

    void Update()
    {
        // Redraws whenever the module reports that the messages need updating.
        if (m_chatroomModule.m_isChatMessageNeedUpdata)
        {
            m_messageList.SetMessageContent();
        }
    }

    private void OnClick_Channel(bool iState, eChannelBtn iBtn)
    {
        ChatroomModule.eChatChannelType _channel = m_channelOfBtn[(int)iBtn];
        // Choosing the channel already shown returns early, with no sound.
        if (_channel == m_chatroomModule.m_nowChannelType)
        {
            return;
        }
        PlaySE("03_SwitchPage");
        // Without an alliance the Alliance channel is refused, and the toggles are set back to the
        // current channel so the Alliance tab does not stay selected.
        if (_channel == ChatroomModule.eChatChannelType.Alliance && !Singleton<AllianceModule>.Ins.IsJoinAlliance)
        {
            HintViewMessge(eGameText.UIPhrase.ChatroomUI.no_alliance_no_chat);
            SetChannelToggle(m_chatroomModule.m_nowChannelType);
            return;
        }

        m_chatroomModule.m_nowChannelType = _channel;
        SetChannelToggle(_channel);
        RefreshMessage();
    }

    private void OnClick_Send()
    {
        string _message = m_input.text;
        if (string.IsNullOrEmpty(_message))
        {
            return;
        }

        ChatroomModule.eChatChannelType _channel = m_chatroomModule.m_nowChannelType;
        if (_channel == ChatroomModule.eChatChannelType.System)
        {
            HintViewMessge(eGameText.UIPhrase.ChatroomUI.system_no_chat);
            return;
        }
        if (m_chatroomModule.m_messageLock)
        {
            HintViewMessge(eGameText.UIPhrase.ChatroomUI.tip_unlock_toSend);
            return;
        }

        // Channels other than Private send with target -1. Private needs a chosen player, meaning
        // m_nowPrivatePlayerID is not -1.
        int _targetID = -1;
        if (_channel == ChatroomModule.eChatChannelType.Private)
        {
            if (m_chatroomModule.m_nowPrivatePlayerID == -1)
            {
                HintViewMessge(eGameText.UIPhrase.ChatroomUI.no_player_no_chat);
                return;
            }
            _targetID = m_chatroomModule.m_nowPrivatePlayerID;
        }

        PlaySE("04_ClickToUse1");
        m_chatroomModule.SyncSendChat((int)_channel, _targetID, _message, (int iErrorCode) =>
        {
            if (iErrorCode == 0)
            {
                // The input is cleared only when the send succeeds (error code 0), so after a
                // failure the text is still there to resend.
                m_input.text = string.Empty;
            }
        });
    }

    /// <summary>目前頻道的訊息就刷新列表，其他頻道則亮起該頻道的紅點</summary>
    private void OnChannelMessage(ChatroomModule.eChatChannelType iChannel)
    {
        if (m_chatroomModule.m_nowChannelType == iChannel)
        {
            RefreshMessage();
            return;
        }

        // World has no red dot here; a World message on another channel only updates the dots.
        switch (iChannel)
        {
            case ChatroomModule.eChatChannelType.System: m_chatroomModule.SystemChat_RedMode_Status = true; break;
            case ChatroomModule.eChatChannelType.Private: m_chatroomModule.Private_RedMode_Status = true; break;
            case ChatroomModule.eChatChannelType.Alliance: m_chatroomModule.AllianceChat_RedMode_Status = true; break;
        }
        UpdateRedDot();
    }

    private void RefreshMessage()
    {
        // 看過的頻道不再顯示紅點
        switch (m_chatroomModule.m_nowChannelType)
        {
            case ChatroomModule.eChatChannelType.System: m_chatroomModule.SystemChat_RedMode_Status = false; break;
            case ChatroomModule.eChatChannelType.Private: m_chatroomModule.Private_RedMode_Status = false; break;
            case ChatroomModule.eChatChannelType.Alliance: m_chatroomModule.AllianceChat_RedMode_Status = false; break;
        }
        UpdateRedDot();
        m_messageList.SetMessageContent();
    }

    private void SetChannelToggle(ChatroomModule.eChatChannelType iChannel)
    {
        // A channel missing from m_channelOfBtn gives -1, and then every toggle is turned off.
        int _index = Array.IndexOf(m_channelOfBtn, iChannel);
        for (int i = 0; i < m_channelBtns.Length; i++)
        {
            Toggle _toggle = m_channelBtns[i].GetComponent<Toggle>();
            // isOn is written only when it differs, so toggles already in the right state are left
            // alone.
            if (_toggle != null && _toggle.isOn != (i == _index))
            {
                _toggle.isOn = (i == _index);
            }
        }
    }

    private void UpdateRedDot()
    {
        SetRedDot(eChannelBtn.System, m_chatroomModule.SystemChat_RedMode_Status);
        SetRedDot(eChannelBtn.Private, m_chatroomModule.Private_RedMode_Status);
        SetRedDot(eChannelBtn.Alliance, m_chatroomModule.AllianceChat_RedMode_Status);
    }

    private void SetRedDot(eChannelBtn iBtn, bool iIsShow)
    {
        GameObject _redDot = GetGO(m_channelBtns[(int)iBtn].transform, "RedPoint");
        // Buttons without a "RedPoint" child are skipped.
        if (_redDot != null)
        {
            _redDot.SetActive(iIsShow);
        }
    }
}
