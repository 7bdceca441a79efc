/*
 * Fills a scrolling chat panel with one cell per stored message of the current channel. Start
 * caches three inactive cell templates and calls SetMessageContent, which first checks the message
 * lock and then, while the stored messages are not yet synced, asks ChatroomModule for the history
 * and redraws itself from the response callback. Each redraw destroys the old cells, clones one
 * template per message according to its sender, and scrolls to the bottom. The loading view is
 * switched on only while a history request is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using com.teldatia.game.protobuf;
/// <summary>
/// <para>聊天信息列表</para>
/// </summary>
public class ChatMessageList_SubUI : SubUIBase
{
    /// <summary>
    /// Cell templates indexed by eChatroomCellGroup; built in Start, so SetMessageContent returns
    /// early while this is still null.
    /// </summary>
    private GameObject[] m_cellGroup;
    /// <summary>
    /// The values double as array indexes and MAX (3) sizes m_cellGroup, so any new template entry
    /// has to sit before MAX.
    /// </summary>
    private enum eChatroomCellGroup
    {
        None = -1,
        Obj_SystemCell,
        Obj_MyCell,
        Obj_OtherCell,
        MAX,
    }
    /// <summary>
    /// Parent of the cloned cells; its own parent carries the ScrollRect that SetMessageContent
    /// scrolls.
    /// </summary>
    private GameObject m_content;

    private ChatroomModule m_chatroomModule;
    /// <summary>
    /// Compared with each message's playerID to choose the own-message template.
    /// </summary>
    private int m_myPlayerID;

    #region callback:
    private void Awake()
    {
        m_content = GetGO(transform, "content");
    }

    private void Start()
    {
        m_myPlayerID    = Singleton<PlayerModule>.Ins.playerID;
        m_chatroomModule = Singleton<ChatroomModule>.Ins;
        m_cellGroup     = new GameObject[(int)eChatroomCellGroup.MAX];
        m_cellGroup[(int)eChatroomCellGroup.Obj_SystemCell] = GetGO(transform, "Chat_SystemContent");
        m_cellGroup[(int)eChatroomCellGroup.Obj_MyCell] = GetGO(transform, "Chat_MyContent");
        m_cellGroup[(int)eChatroomCellGroup.Obj_OtherCell] = GetGO(transform, "Chat_Content");
        // isStart true makes a redraw that sends no request close the loading view one frame later
        // instead of at once.
        SetMessageContent(true);        
    }
    #endregion callback

    #region method:
    /// <summary>
    /// A call that starts a history request returns right after clearing the old cells; the request
    /// callback calls this again once the messages are marked synced. If the request fails
    /// (negative code) nothing is drawn until the next call.
    /// </summary>
    public void SetMessageContent(bool isStart = false)
    {
        if ( m_cellGroup == null || m_cellGroup[(int)eChatroomCellGroup.Obj_SystemCell] == null )
        {
            return;
        }
        if ( m_cellGroup[(int)eChatroomCellGroup.Obj_MyCell] == null )
        {
            return;
        }
        if ( m_cellGroup[(int)eChatroomCellGroup.Obj_OtherCell] == null )
        {
            return;
        }

        // Cleared up front, so the update flag is reset even when the lock path below returns.
        m_chatroomModule.m_isChatMessageNeedUpdata = false;
        //超過三分鐘，沒有打開聊天視窗
        if ( m_chatroomModule.m_messageLock )
        {
            Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.UIPhrase.ChatroomUI.tip_unlock_toReview));
            // Records that new messages arrived while locked; the current cells are kept because
            // this returns before ClearMessageList.
            m_chatroomModule.m_isLockHasNewMessage = true;
            Singleton<LoadingViewModule>.Ins.Loading(false);
            return;
        }
                
        // The first flag stops this call from drawing while a request is out; the second keeps the
        // loading view on until the callback closes it.
        bool    _isSendPacketSynchronizeMessage = false;
        bool    _isRequestChatHistory = false;
        // A private chat whose m_nowPrivatePlayerID is -1 never requests and draws its stored
        // messages directly.
        if ( !m_chatroomModule.GetMessage().m_bSync )
        {
            //排除做出delayClose Loading現象，私聊不請求同步
            if ( m_chatroomModule.m_nowChannelType != ChatroomModule.eChatChannelType.Private // 非私聊要請求同步
                 || m_chatroomModule.m_nowPrivatePlayerID != -1 // 私聊於非0聊天室要取得訊息記錄
            )
            {
                _isSendPacketSynchronizeMessage = true;
                Singleton<LoadingViewModule>.Ins.Loading(true);//同步時才顯示讀取錶盤

                // Non-private channels always pass -1: World sends (World, -1), a private chat
                // with player 42 sends (Private, 42).
                int _nowPrivatePlayerID = ( m_chatroomModule.m_nowChannelType == ChatroomModule.eChatChannelType.Private ) ? m_chatroomModule.m_nowPrivatePlayerID : -1;

                m_chatroomModule.SyncGetChatHistory(
                   (int)m_chatroomModule.m_nowChannelType,
                   _nowPrivatePlayerID,
                   (_errorCode) =>
                   {
                       _isSendPacketSynchronizeMessage = false;
                       // Marked synced even on an error, so neither the recursive call nor a later
                       // redraw sends the request again.
                       m_chatroomModule.GetMessage().m_bSync = true;

                       if (_errorCode >= 0)
                       {
                           SetMessageContent();
                       }
                       
                       Singleton<LoadingViewModule>.Ins.Loading(false);                       
                   }
               );
               _isRequestChatHistory = true;
            }            
        }
        if ( !_isRequestChatHistory )
        {
            if ( isStart )
            {
                StartCoroutine(DelayCloseLoading());                        
            }
            else
            {
                Singleton<LoadingViewModule>.Ins.Loading(false); 
            }       
        }

        // Runs before the early return, so a pending request leaves an empty list instead of stale
        // cells.
        ClearMessageList();

        //如果的沒有聊天訊息或者正在向伺服器獲得聊天訊息，直接跳出
        if (!m_chatroomModule.IsExistChattingMessage() || _isSendPacketSynchronizeMessage)
            return;

        List<ChatMessageClass> _messageList = m_chatroomModule.GetMessage().chatMessageClassList;

        //不超過CHATMESSAGE_MAXAMOUNT條聊天信息
        int _maxAmount          = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(
            ExcelEnum.OtherSettingsData.otherSettingsID,
            19).value;
        // Keeps only the newest _maxAmount messages: with 120 stored and a cap of 100, drawing
        // starts at index 20; with 30 stored it starts at 0.
        int _messageBeginIndex  = _messageList.Count > _maxAmount ? _messageList.Count - _maxAmount : 0;

        //新增於聊天框信息
        for (int i = _messageBeginIndex; i < _messageList.Count; i++)
        {
            GameObject obj = null;
            // playerID -1 marks a system message.
            if (_messageList[i].playerID == -1)
            {
                obj         = GameObject.Instantiate(m_cellGroup[(int)eChatroomCellGroup.Obj_SystemCell]);
                // Activated before AddComponent so the new component's Awake runs at once and its
                // Text references exist when SetMessage is called.
                obj.SetActive(true);
                obj.AddComponent<ChatMessageSystemCell_SubUI>().SetMessage(_messageList[i].message);
            }
            else
            {
                if ( _messageList[i].playerID == m_myPlayerID )
                {                    
                    obj = GameObject.Instantiate(m_cellGroup[(int)eChatroomCellGroup.Obj_MyCell]);
                    obj.SetActive(true);
                    // false: own messages get no avatar click for opening player info.
                    obj.AddComponent<ChatMessagePlayerCell_SubUI>().SetMessage(_messageList[i], false);
                }
                else
                {                    
                    obj = GameObject.Instantiate(m_cellGroup[(int)eChatroomCellGroup.Obj_OtherCell]);
                    obj.SetActive(true);

                    obj.AddComponent<ChatMessagePlayerCell_SubUI>().SetMessage(_messageList[i],true);
                }                
            }                
            Utility.AddChild(obj, m_content,false);
        }

        //設滾動輪到最底下
        ( m_content.transform.parent.gameObject.GetComponent<ScrollRect>() ).verticalNormalizedPosition = 0;  
    }

    //將聊天訊息刪掉
    public void ClearMessageList()
    {
        for (int i = 0; i < m_content.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount and the child indexes
            // stay stable during this loop.
            Destroy(m_content.transform.GetChild(i).gameObject);
        }
    }

    //等一個Frame再關閉讀取動畫
    private IEnumerator DelayCloseLoading()
    {
        yield return null;
        Singleton<LoadingViewModule>.Ins.Loading(false);
    }

    #endregion method:
}
