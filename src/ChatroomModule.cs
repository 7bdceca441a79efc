/*
 * Keeps the client-side chat messages for each channel and for each private conversation, and
 * talks to the server to fetch history and send messages. Start must run first, since it creates
 * every message store and the private member list. Server replies go from SyncGetChatHistory or
 * SyncSendChat into AddHistoryMessage or AddNewMessage. Those methods file each message by channel
 * and raise the update flags and red-dot states. GetMessage then reads back the store that matches
 * m_nowChannelType and m_nowPrivatePlayerID, which OpenPrivateChatroom and AddChatMember set.
 */
using com.teldatia.game.protobuf;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ChatroomModule : DataModuleBase
{
    //--------------------------------------------------
    private enum eChatErrorCodeType
    {
        /// <summary>
        /// Error codes from the server are negative and zero means success; ErrorCodeHandle shows
        /// the generic data-error dialog for any other value.
        /// </summary>
        NoAlliance = -4,
        OffLine = -3,
        NoPlayer = -2,
        ChannelError = -1,
        Success = 0
    }

    /// <summary>
    /// The integer channel numbers passed to the Sync methods are cast straight to this enum, so an
    /// unknown number reaches the default branch and nothing is stored.
    /// </summary>
    public enum eChatChannelType
    {
        World = 0,
        Private = 1,
        Team = 2,
        Alliance = 3,
        System = 4,
        Teamates = 5
    }

    //--------------------------------------------------
    private ChatMessageListStructure m_worldChatMessages;
    private ChatMessageListStructure m_teamChatMessages;
    private ChatMessageListStructure m_teamatesChatMessages;
    /// <summary>
    /// Holds conversation partners in the order they were first added; the first member added to an
    /// empty list becomes the current private partner.
    /// </summary>
    private List<ChatMember> m_privatePlayers;
    /// <summary>
    /// Maps a partner's player ID to that conversation's message store; entries are created on
    /// demand and this class never removes them.
    /// </summary>
    private Dictionary<int, ChatMessageListStructure> m_privateChatMessageCollect;

    /// <summary>
    /// Chooses which store GetMessage returns; Start sets it to World and OpenPrivateChatroom sets
    /// it to Private.
    /// </summary>
    public eChatChannelType m_nowChannelType;
    public ChatMessageListStructure m_clubChatMessages { get; set; }
    public ChatMessageListStructure m_systemChatMessages { get; set; }

    /// <summary>
    /// The value -1 means no private conversation is selected; AddChatMember and
    /// OpenPrivateChatroom change it.
    /// </summary>
    public int m_nowPrivatePlayerID { get; set; }

    public List<ChatMember> privatePlayers
    {
        get
        {
            return m_privatePlayers;
        }
    }

    public bool m_messageLock;

    /// <summary>
    /// AddNewMessage raises this for private messages and OpenPrivateChatroom raises it too;
    /// nothing in this class clears it.
    /// </summary>
    public bool m_isPrivateChatPlayerListNeedUpdata { get; set; }

    public bool m_isChatMessageNeedUpdata { get; set; }

    public bool m_isLockHasNewMessage { get; set; }

    /// <summary>
    /// These red-dot states are set when a private or alliance message arrives while the chatroom
    /// view is not on the UI stack; nothing in this class clears them.
    /// </summary>
    public bool Private_RedMode_Status = false;

    public bool AllianceChat_RedMode_Status = false;

    public bool SystemChat_RedMode_Status = false;
    /// <summary>
    /// Creates every store and list. Until Start runs, these fields are null, and any method that
    /// touches them would throw.
    /// </summary>
    void Start()
    {
        //--
        m_nowChannelType = eChatChannelType.World;
        m_messageLock = false;
        //--
        m_worldChatMessages = new ChatMessageListStructure();
        m_teamChatMessages = new ChatMessageListStructure();
        m_clubChatMessages = new ChatMessageListStructure();
        m_systemChatMessages = new ChatMessageListStructure();
        m_teamatesChatMessages = new ChatMessageListStructure();

        m_nowPrivatePlayerID = -1;
        m_privatePlayers = new List<ChatMember>();
        m_privateChatMessageCollect = new Dictionary<int, ChatMessageListStructure>();

        //--
        m_isPrivateChatPlayerListNeedUpdata = false;
        m_isChatMessageNeedUpdata = false;
        m_isLockHasNewMessage = false;
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {

    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {

    }

    //--------------------------------------------------
    public void SyncGetChatHistory(int iChatChannel, int iTargetID, Action<int> callBack)
    {
        ChatHistoryPacket chatHistoryPacket = new ChatHistoryPacket();
        chatHistoryPacket.chatChannel = iChatChannel;
        chatHistoryPacket.targetID = iTargetID;
        // The reply handler passes the raw error code to callBack on both paths, after the error
        // dialog or after the history has been stored.
        Singleton<NetWorkModule>.Ins.SendPacket(chatHistoryPacket, (res) =>
        {
            if (res.ChatHistoryRes.errorCode != (int)eChatErrorCodeType.Success)
            {
                ErrorCodeHandle((eChatErrorCodeType)res.ChatHistoryRes.errorCode);
            }
            else
            {
                Debug.Log("正常取得訊息");

                // The channel and target are captured from the request, so the history is filed
                // under the channel and partner that were asked for.
                AddHistoryMessage((eChatChannelType)iChatChannel, iTargetID, res.ChatHistoryRes.chatMessage);
            }
            callBack(res.ChatHistoryRes.errorCode);
        });
    }

    public void SyncSendChat(int iChatChannel, int iTargetID, string iMessage, Action<int> callBack)
    {
        ChatPacket chatPacket = new ChatPacket();
        chatPacket.chatChannel = iChatChannel;
        chatPacket.targetID = iTargetID;
        chatPacket.message = iMessage;
        Singleton<NetWorkModule>.Ins.SendPacket(chatPacket, (res) =>
        {
            if (res.ChatRes.errorCode != (int)eChatErrorCodeType.Success)
            {
                ErrorCodeHandle((eChatErrorCodeType)res.ChatRes.errorCode);
            }
            else
            {
                Debug.Log("正常送出訊息");

                // The local copy takes only its text from the reply; the sender, icon, alliance
                // name and server time come from the local modules.
                ChatMessageClass chatMessage = new ChatMessageClass();
                chatMessage.message = res.ChatRes.message;
                chatMessage.messageTime = Utility.DateTimeToServerLong(Singleton<TimeModule>.Ins.ServerTime);
                PlayerModule playerModule = Singleton<PlayerModule>.Ins;
                chatMessage.playerID = playerModule.playerID;
                chatMessage.iconClass = playerModule.iconClass;
                chatMessage.allianceName = Singleton<AllianceModule>.Ins.AllianceName;

                // Only private messages are added locally; a successful send on any other channel
                // stores nothing here.
                if (iChatChannel == ((int)eChatChannelType.Private))
                {
                    AddNewMessage((eChatChannelType)iChatChannel, chatMessage);
                }
            }
            callBack(res.ChatRes.errorCode);
        });
    }

    public void AddHistoryMessage(eChatChannelType iType, int iTargetID, List<ChatMessageClass> iChatMessageList)
    {
        // Reverse works in place, so the list from the server reply is itself reversed before
        // AddRange adds its items to the store.
        iChatMessageList.Reverse();
        // Each store's AddHistoryMessage replaces what it held instead of appending.
        switch (iType)
        {
            case eChatChannelType.World:
                m_worldChatMessages.AddHistoryMessage(iChatMessageList);
                break;
            case eChatChannelType.Private:
                // A private history creates the partner's store if needed, but does not add the
                // partner to m_privatePlayers.
                if (!m_privateChatMessageCollect.ContainsKey(iTargetID))
                {
                    m_privateChatMessageCollect.Add(iTargetID, new ChatMessageListStructure());
                }
                m_privateChatMessageCollect[iTargetID].AddHistoryMessage(iChatMessageList);
                break;
            case eChatChannelType.Team:
                m_teamChatMessages.AddHistoryMessage(iChatMessageList);
                break;
            case eChatChannelType.Alliance:
                m_clubChatMessages.AddHistoryMessage(iChatMessageList);
                break;
            case eChatChannelType.System:
                m_systemChatMessages.AddHistoryMessage(iChatMessageList);
                break;
            case eChatChannelType.Teamates:
                m_teamatesChatMessages.AddHistoryMessage(iChatMessageList);
                break;
            default:
                break;
        }
    }

    public void AddNewMessage(eChatChannelType iType, ChatMessageClass iChatMessage)
    {
        // The sender ID is kept in a local because the private branch may replace it with the ID
        // of the open conversation.
        int tPlayerID = iChatMessage.playerID;
        switch (iType)
        {
            case eChatChannelType.World:
                m_worldChatMessages.AddNewMessage(iChatMessage);
                // Every world message is also sent to the global UI as home chat text.
                Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                    Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.HomeChatMsg,
                    iChatMessage.message
                    );

                break;
            case eChatChannelType.Private:

                // If the chatroom view is on the stack it is told directly; otherwise the red-dot
                // state is set and the global red dot is raised.
                if (Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Chatroom_UIView)))
                {
                    Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Chatroom_UIView>(
                        Chatroom_UIView.eChatroomUIMessage.PrivateChatOcc
                        );
                }
                else
                {
                    Singleton<ChatroomModule>.Ins.Private_RedMode_Status = true;
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                                            Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.PrivateChat_RedDot
                                            );
                }


                //如果是自己的訊息
                if (tPlayerID == Singleton<PlayerModule>.Ins.playerID)
                {
                    // A message the player sent carries the player's own ID, so it is filed under
                    // the open partner instead; with no partner selected, the key is -1.
                    tPlayerID = m_nowPrivatePlayerID;
                }
                else
                {
                    //如果是對方訊息
                    ChatMember chatMember = new ChatMember
                    {
                        m_playerID = iChatMessage.playerID,
                        playerIcon = iChatMessage.iconClass,
                        m_guildName = iChatMessage.allianceName,
                        m_speakTime = iChatMessage.messageTime,
                        m_bHasNewMessage = true
                    };

                    // Adds the sender to the partner list or refreshes their entry, marked as
                    // having a new message.
                    AddChatMember(chatMember);
                }
                //檢查是否一開始不存在
                if (!m_privateChatMessageCollect.ContainsKey(tPlayerID))
                {
                    // Creates the store on first contact, so the lookup below always finds an
                    // entry.
                    m_privateChatMessageCollect.Add(tPlayerID, new ChatMessageListStructure());
                }
                if (m_privateChatMessageCollect.ContainsKey(tPlayerID))
                {
                    m_privateChatMessageCollect[tPlayerID].AddNewMessage(iChatMessage);
                }

                m_isPrivateChatPlayerListNeedUpdata = true;
                break;
            case eChatChannelType.Team:
                m_teamChatMessages.AddNewMessage(iChatMessage);
                break;
            case eChatChannelType.Alliance:
                m_clubChatMessages.AddNewMessage(iChatMessage);

                // Alliance messages follow the private pattern: the open chatroom is told
                // directly, otherwise the alliance red-dot state is set and a global red-dot
                // message is sent.
                if (Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Chatroom_UIView)))
                {
                    Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Chatroom_UIView>(
                        Chatroom_UIView.eChatroomUIMessage.AllianceChatOcc
                        );
                }
                else
                {
                    Singleton<ChatroomModule>.Ins.AllianceChat_RedMode_Status = true;
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                                            Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.PrivateChat_RedDot
                                            );
                }
                break;
            case eChatChannelType.System:
                m_systemChatMessages.AddNewMessage(iChatMessage);
                break;
            case eChatChannelType.Teamates:
                m_teamatesChatMessages.AddNewMessage(iChatMessage);
                break;
            default:
                break;
        }

        // Set on every call, including unknown channel values that stored nothing.
        m_isChatMessageNeedUpdata = true;
    }

    public void AddChatMember(ChatMember iChatMember)
    {
        // Matching uses the player ID alone, so repeated calls for one ID keep a single entry.
        ChatMember tByMemberPlayer_ChatMember = m_privatePlayers.Find(x => (x.m_playerID == iChatMember.m_playerID));
        if (tByMemberPlayer_ChatMember == null)
        {
            m_privatePlayers.Add(iChatMember);
            // Only the very first member auto-selects; OpenPrivateChatroom overrides this choice
            // afterwards.
            if (m_privatePlayers.Count == 1)
            {
                m_nowPrivatePlayerID = iChatMember.m_playerID;
            }
        }
        else
        {
            // An existing entry is updated in place and keeps its position in the list; its
            // new-message flag is set to true whatever the incoming value is.
            tByMemberPlayer_ChatMember.m_playerID = iChatMember.m_playerID;
            tByMemberPlayer_ChatMember.playerIcon = iChatMember.playerIcon;
            tByMemberPlayer_ChatMember.m_guildName = iChatMember.m_guildName;
            tByMemberPlayer_ChatMember.m_speakTime = iChatMember.m_speakTime;
            tByMemberPlayer_ChatMember.m_bHasNewMessage = true;
        }
    }
    #region tool
    public ChatMessageListStructure GetMessage()
    {
        // Starts as a fresh empty store that is returned when nothing matches, for example Private
        // with no selected partner or a partner with no store yet; anything added to this instance
        // is not kept.
        ChatMessageListStructure chatMessageListStructure = new ChatMessageListStructure();
        switch (m_nowChannelType)
        {
            case eChatChannelType.World:
                chatMessageListStructure = m_worldChatMessages;
                break;
            case eChatChannelType.Private:
                if (m_nowPrivatePlayerID != -1)
                {
                    if (m_privateChatMessageCollect.ContainsKey(m_nowPrivatePlayerID))
                    {
                        chatMessageListStructure = m_privateChatMessageCollect[m_nowPrivatePlayerID];
                    }
                }
                break;
            case eChatChannelType.Team:
                chatMessageListStructure = m_teamChatMessages;
                break;
            case eChatChannelType.Alliance:
                chatMessageListStructure = m_clubChatMessages;
                break;
            case eChatChannelType.System:
                chatMessageListStructure = m_systemChatMessages;
                break;
            case eChatChannelType.Teamates:
                chatMessageListStructure = m_teamatesChatMessages;
                break;
            default:
                break;
        }
        return chatMessageListStructure;
    }

    public bool IsExistChattingMessage()
    {
        // Counts the messages in the store GetMessage picks, so it returns false for the empty
        // fallback.
        return GetMessage().chatMessageClassList.Count > 0;
    }

    public void OpenPrivateChatroom(ChatMember iChatMember)
    {
        m_nowChannelType = eChatChannelType.Private;
        m_isChatMessageNeedUpdata = true;
        m_isPrivateChatPlayerListNeedUpdata = true;

        // AddChatMember may auto-select a partner only when the list was empty; the assignment
        // that follows selects this member in every case.
        AddChatMember(iChatMember);
        m_nowPrivatePlayerID = iChatMember.m_playerID;
    }

    #endregion

    #region Error Code Handle
    private void ErrorCodeHandle(eChatErrorCodeType iChatErrorCode)
    {
        // Each case shows a one-button system dialog whose body text is looked up by key; codes
        // with no case of their own, including positive ones, show the data-error text.
        switch (iChatErrorCode)
        {
            case eChatErrorCodeType.NoAlliance:
                // Besides its dialog, NoAlliance also resets the local alliance ID to -1.
                Singleton<AllianceModule>.Ins.AllianceSID = -1;
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_no_alliance),
                    null);
                break;
            case eChatErrorCodeType.OffLine:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_OffLine),
                    null);
                break;
            case eChatErrorCodeType.NoPlayer:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_NoPlayer),
                    null);
                break;
            case eChatErrorCodeType.ChannelError:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_Channel_Error),
                    null);
                break;
            default:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_data_error),
                    null);
                break;
        }
    }
    #endregion
}
