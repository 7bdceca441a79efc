/*
 * Start requests the friend list and fills the loop scroll from it, and each row gets chat and
 * delete buttons. m_lzt_Friend is the only list the scroll reads; each reply replaces it with a
 * sorted copy. A delete asks for confirmation, sends the request and reloads the list. Apply sends
 * an add request for the typed player ID and clears the field on success.
 */
using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 好友：好友列表(最近上線的在前)，可私聊、刪除好友，或輸入玩家 ID 申請加好友。
/// </summary>
public class Friend_MainUI : ClosableMainUIBase
{
    private GameObject m_elmt_Template;
    private LoopVerticalScrollRect m_loop_Friend;
    private InputField m_input_PlayerID;
    private GameObject m_txt_NoFriend;

    private List<FriendClass> m_lzt_Friend = new List<FriendClass>();

    void Awake()
    {
        // The row template lives under Friend_List; it is hidden after the scroll takes it, so
        // only filled cells show.
        m_elmt_Template = GetGO(GetGO("Friend_List").transform, "Friend_box_copy");
        m_txt_NoFriend = GetGO("Text_NoFriend");
        m_input_PlayerID = GetGO("InputField").GetComponent<InputField>();
        m_loop_Friend = GetGO("Friend_List").AddComponent<LoopVerticalScrollRect>().InitLoopScrollRect(m_elmt_Template, OnUpdateScrollElement);
        m_elmt_Template.SetActive(false);
    }

    void Start()
    {
        GameObject tReturnBtn = CreateReturnButton_AndAutoAddParent();
        tReturnBtn.AddComponent<ReturnBtnScript>();
        tReturnBtn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.Friend);
        tReturnBtn.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled);
        GetGO("Btn_Apply").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Apply;

        // UIInitEnd runs only after the first list has arrived and the scroll is filled.
        RequestFriendList(UIInitEnd);
    }

    private void RequestFriendList(Action iAfterShow)
    {
        Singleton<FriendNetWorkModule>.Ins.RequestFriendList((List<FriendClass> iFriends) =>
        {
            // The list is copied before sorting, so the list the network module passed in is not
            // reordered.
            m_lzt_Friend = new List<FriendClass>(iFriends);
            m_lzt_Friend.Sort(new SortFriend());
            m_txt_NoFriend.SetActive(m_lzt_Friend.Count == 0);
            ExtendFunction.SetText(m_txt_NoFriend, eGameText.UIPhrase.BBQ.NO_Friend);
            // totalCount sets how many rows the scroll asks for, and RefillCells(0) rebuilds them
            // starting at index 0, also after a delete.
            m_loop_Friend.totalCount = m_lzt_Friend.Count;
            m_loop_Friend.RefillCells(0);
            if (iAfterShow != null)
            {
                iAfterShow();
            }
        });
    }

    private void OnUpdateScrollElement(Transform iElementTrans, int iIdx)
    {
        // An index at or past the list's count leaves the cell as it is.
        if (iIdx >= m_lzt_Friend.Count)
        {
            return;
        }
        FriendClass _friend = m_lzt_Friend[iIdx];
        iElementTrans.gameObject.SetActive(true);

        ExtendFunction.SetText(GetGO(iElementTrans, "name_Text"), _friend.name);
        ExtendFunction.SetText(GetGO(iElementTrans, "Lv_Text"), string.Format(GetGameText(eGameText.UIPhrase.Global.lv_text), _friend.player_lv));
        ExtendFunction.SetText(GetGO(iElementTrans, "LastSeen_Text"),
            string.Format(GetGameText(eGameText.UIPhrase.BBQ.Last_Login_Time), Singleton<TimeModule>.Ins.GetTimeString_General(_friend.last_login_time)));
        GetGO(iElementTrans, "icon_root").GetorAddComponent<CachePlayerIcon_SubUI>().SetSocialIcon(_friend.icon);

        // The handlers capture this row's friend. They are reassigned each time a cell is filled,
        // so a reused cell acts on its current friend.
        GetGO(iElementTrans, "Btn_Chat").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_Chat(_friend);
        GetGO(iElementTrans, "Btn_Delete").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_Delete(_friend);
    }

    /// <summary>開啟與該好友的私聊</summary>
    private void OnClick_Chat(FriendClass iFriend)
    {
        Singleton<ChatroomModule>.Ins.OpenPrivateChatroom(new ChatMember
        {
            m_playerID = iFriend.playerID,
            playerIcon = iFriend.icon,
            m_guildName = string.Empty,
        });
        Singleton<Global_NoneStackUI_All_UIView>.Ins.OpenChatroom();
    }

    private void OnClick_Delete(FriendClass iFriend)
    {
        PlaySE("04_ClickToUse1");
        // The dialog body is only the friend's name, and cancelling does nothing.
        Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog(GetGameText(eGameText.DialogSentence.title_system), iFriend.name, () =>
        {
            // The list is requested again only after the server accepts the delete, with no action
            // after it is shown.
            Singleton<FriendNetWorkModule>.Ins.RequestDeleteFriend(iFriend.playerID, () => RequestFriendList(null));
        }, null);
    }

    /// <summary>輸入玩家 ID 申請加好友</summary>
    private void OnClick_Apply()
    {
        int _playerID;
        // Empty or non-numeric input, such as "12a", shows a hint and sends nothing.
        if (!int.TryParse(m_input_PlayerID.text, out _playerID))
        {
            HintViewMessge(eGameText.UIPhrase.HintTip.tip_input_keyword);
            return;
        }
        PlaySE("04_ClickToUse1");
        Singleton<FriendNetWorkModule>.Ins.RequestMakeFriend(_playerID, () =>
        {
            // The field is cleared only on success, and the friend list is not reloaded here.
            m_input_PlayerID.text = string.Empty;
        });
    }
}
