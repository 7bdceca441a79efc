/*
 * Stores the messages of one channel or one conversation, and sets a flag whenever messages
 * arrive. A history load replaces the list, while a new message is appended to it.
 */
using com.teldatia.game.protobuf;
using System.Collections.Generic;

public class ChatMessageListStructure
{
    public bool m_bHasNewMessage;
    public bool m_bSync;
    private List<ChatMessageClass> m_chatMessageClassList = new List<ChatMessageClass>();

    /// <summary>
    /// Returns the live list, so any change a caller makes also changes this store.
    /// </summary>
    public List<ChatMessageClass> chatMessageClassList
    {
        get
        {
            return m_chatMessageClassList;
        }
    }

    public void Clear()
    {
        m_chatMessageClassList.Clear();
    }

    public void AddHistoryMessage(List<ChatMessageClass> iChatMessageList)
    {
        // The list is cleared before the copy, so an empty history still empties the store.
        m_chatMessageClassList.Clear();
        m_chatMessageClassList.AddRange(iChatMessageList);
        m_bHasNewMessage = true;
    }

    public void AddNewMessage(ChatMessageClass iChatMessage)
    {
        m_chatMessageClassList.Add(iChatMessage);
        m_bHasNewMessage = true;
    }
}
