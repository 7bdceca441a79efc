/*
 * Shows one player chat message: nickname, text, short local time, channel label and an avatar
 * that GlobalIconModule loads asynchronously. SetMessage must follow Awake, which caches the text
 * fields and hides the apply button. The avatar callback copies the sender's id, icon and alliance
 * name into m_chatMember. Both the avatar click, which opens player info in the active
 * Chatroom_UIView, and the apply button, which sends a friend request, read m_chatMember, so they
 * see default values until the icon has loaded.
 */
using UnityEngine;
using ExcelEnum;
using System.Globalization;
using UnityEngine.UI;
using com.teldatia.game.protobuf;

public class ChatMessagePlayerCell_SubUI : SubUIBase
{  
    #region element:
    private Text m_playerName;
    private Text m_message;
    private Text m_time;

    private GameObject m_icon;
    private GameObject m_iconParent;
    private GameObject m_channelTypeName;
    /// <summary>
    /// Hidden in Awake; SetMessage only wires its click handler.
    /// </summary>
    private GameObject Btn_apply;

    private ChatMessageClass m_chatMessage;
    private ChatroomModule m_chatroomModule;

    /// <summary>
    /// Filled from the message only inside the avatar-load callback.
    /// </summary>
    private ChatMember m_chatMember;

    private enum eChatMessagePlayerGroup
    {
        None = -1,
        Btn_apply,
        MAX,
    }
    #endregion element:

    #region callback:

    private void Awake()
    {
        m_playerName = GetGO(transform, "Text_playerID").GetComponent<Text>();
        m_message = GetGO(transform, "Text_Player").GetComponent<Text>();
        m_time = GetGO(transform, "Text_time").GetComponent<Text>();
        m_iconParent = GetGO(transform, "PlayerIcon_root");
        m_channelTypeName = GetGO(transform, "Text_Channel");
        Btn_apply = GetGO(transform, "Btn_apply");
        Btn_apply.SetActive(false);

        m_chatroomModule = Singleton<ChatroomModule>.Ins;
        m_chatMember = new ChatMember();
    }

    private void Start()
    {
    }
    #endregion callback

    #region API
    public void SetMessage(ChatMessageClass iData, bool iAddBtnClickEvent)
    {
        if (iData == null)
        {
            Debug.LogError("ChatMember Prefab，SetData傳入物品資料是Null");
        }
        m_chatMessage = iData;

        //頭像設定
        Singleton<GlobalIconModule>.Ins.GetPlayerIcon(iData.iconClass, 
            PlayerIcon.ePlayerIconType.LEADER_ROLE_PIC,
            (iIconClass,iPlayerIcon)=> {
                m_chatMember.m_playerID = m_chatMessage.playerID;
                m_chatMember.playerIcon = m_chatMessage.iconClass;
                m_chatMember.m_guildName = m_chatMessage.allianceName;

                Utility.AddChild(iPlayerIcon.gameObject, m_iconParent, false);
                if (iAddBtnClickEvent)
                {
                    // The handler looks up the cell component on the icon root's parent, which is
                    // this cell when PlayerIcon_root is its direct child, and asks it to open
                    // player info.
                    iPlayerIcon.gameObject.AddComponent<BtnClickEvent>().OnBtnClickCall = () => {
                        m_iconParent.transform.parent.GetComponent<ChatMessagePlayerCell_SubUI>().SetPlayerInfo();
                    };
                }
                
            }
        );
        
        // The label comes from the module's current channel, not from the message itself.
        SetText( m_channelTypeName, GetChannelTypeName() ); //頻道類型        
        m_playerName.text   = iData.iconClass.accNickName; //暱稱
        m_message.text      = iData.message;
        // Converts the server timestamp and takes the first 't' (short time) pattern of the es-ES
        // culture, giving hours and minutes such as 14:05.
        m_time.text         = Utility.ServerLongToDateTime(iData.messageTime).GetDateTimeFormats('t', new CultureInfo("es-ES", true))[0];
        Btn_apply.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj
            <eChatMessagePlayerGroup>(eChatMessagePlayerGroup.Btn_apply, OnBtnClick);
        InitPosScale();
    }

    public void SetPlayerInfo()
    {
        Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Chatroom_UIView>(new object[] { Chatroom_UIView.eChatroomUIMessage.OpenPlayerInfo, m_chatMember });
    }
    #endregion API

    #region method:
    private void OnBtnClick(bool iBtnStatus, eChatMessagePlayerGroup iEnumOnBtnClick)
    {
        switch (iEnumOnBtnClick)
        {
            case eChatMessagePlayerGroup.Btn_apply:
                //friend
                Singleton<FriendNetWorkModule>.Ins.RequestMakeFriend(m_chatMember.m_playerID, () => { });
                break;
        }
    }
    /// <summary>
    /// <para>初始化大小</para>
    /// </summary>
    private void InitPosScale()
    {
        // Puts the cell at its parent's origin with unit scale.
        transform.localPosition = Vector3.zero;
        GetComponent<RectTransform>().localScale = Vector3.one;
    }

    /// <summary>
    /// <para>得到頻道類型</para>
    /// </summary>
    /// <returns></returns>
    private string GetChannelTypeName()
    {
        // Stays empty for a channel type that is not listed below; Team and Teamates show the same
        // text.
        string _channeTypeName = string.Empty;
        switch (m_chatroomModule.m_nowChannelType)
        {
            case ChatroomModule.eChatChannelType.World:
                _channeTypeName = GetGameText(eGameText.UIPhrase.ChatroomUI.world);
                break;
            case ChatroomModule.eChatChannelType.Private:
                _channeTypeName = GetGameText(eGameText.UIPhrase.ChatroomUI.privates);
                break;
            case ChatroomModule.eChatChannelType.Team:
                _channeTypeName = GetGameText(eGameText.UIPhrase.ChatroomUI.team);
                break;
            case ChatroomModule.eChatChannelType.Alliance:
                _channeTypeName = GetGameText(eGameText.UIPhrase.ChatroomUI.alliance);
                break;
            case ChatroomModule.eChatChannelType.System:
                _channeTypeName = GetGameText(eGameText.UIPhrase.ChatroomUI.system);
                break;
            case ChatroomModule.eChatChannelType.Teamates:
                _channeTypeName = GetGameText(eGameText.UIPhrase.ChatroomUI.team);
                break;
        }
        return _channeTypeName;
    }
    #endregion method:
}
