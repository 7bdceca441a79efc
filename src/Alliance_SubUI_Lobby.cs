/*
 * Shows the alliance lobby: an info block, the announcement, a member list built from
 * AllianceNetWorkModule's members, a recruit settings page and the exit action. It is a
 * second-layer page of Alliance_SubUI_Domain and registers with the domain in OnActive. Its Domain
 * and RecruitReq properties let child pages reach the domain's data. OffActive closes the recruit
 * page first when it is open and returns true; only a second call hides the lobby.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公會大廳：公會基本資料(Alliance_SubUI_Lobby_InfoBase)、公告、成員列表、招募設定與退出公會。
/// </summary>
public class Alliance_SubUI_Lobby : SubUIBase
{
    /// <summary>順序需與 Awake 中的物件名稱相同</summary>
    private enum eMain
    {
        /// <summary>
        /// Index example: Click_Exit is 5, which matches "Btn_Exit", the sixth name in the Awake
        /// array.
        /// </summary>
        Root_Info,
        Root_Recruit,
        Root_MemberList,
        Elmt_Member,
        Click_Recruit,
        Click_Exit,
        Txt_Board,
    }

    private GameObject[] m_layout_MainGOs;
    private Alliance_SubUI_Domain m_domain;
    private Alliance_SubUI_Lobby_InfoBase m_infoUI;
    private Alliance_SubUI_Recruit m_recruitUI;

    private GameObject Layout(eMain ieMain)
    {
        return m_layout_MainGOs[(int)ieMain];
    }

    public Alliance_SubUI_Domain Domain
    {
        get { return m_domain; }
    }

    public AllianceNetWorkModule.RecruitReq RecruitReq
    {
        // Passes through to the domain's request object, so the recruit settings are held by the
        // domain rather than by this page.
        get { return m_domain.RecruitReq; }
    }

    void Awake()
    {
        m_layout_MainGOs = GetGOs(new string[] { "Info_parent", "Recruit_parent", "Member_List", "Member_copy", "Btn_Recruit", "Btn_Exit", "Text_Board" });
        // The member template and the recruit page start hidden; OffActive depends on the recruit
        // root's activeSelf.
        Layout(eMain.Elmt_Member).SetActive(false);
        Layout(eMain.Root_Recruit).SetActive(false);
        m_infoUI = Layout(eMain.Root_Info).GetorAddComponent<Alliance_SubUI_Lobby_InfoBase>();
        Layout(eMain.Click_Recruit).GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Recruit;
        Layout(eMain.Click_Exit).GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Exit;
    }

    public void OnSettingLayout(Alliance_SubUI_Domain iSubUI_Domain)
    {
        m_domain = iSubUI_Domain;
        OnActive();
    }

    public void OnActive()
    {
        // Registers as the second layer first, then clears the lobby red dot and refreshes every
        // section on each opening.
        m_domain.SetToSecondLayer(this);
        gameObject.SetActive(true);
        m_domain.OnRedDotClose_Lobby();
        m_infoUI.OnSettingLayout(this);
        OnUpdateAnnounceBoard();
        // Members come from the network module's current list; nothing is requested here.
        SetMemberList(Singleton<AllianceNetWorkModule>.Ins.GetLzt_Member());
    }

    /// <summary>
    /// 招募設定頁開著時只關掉招募頁並回傳 true(仍停在大廳)，否則關閉大廳並回傳 false
    /// </summary>
    public bool OffActive()
    {
        if (Layout(eMain.Root_Recruit).activeSelf)
        {
            m_recruitUI.OffActive();
            return true;
        }
        gameObject.SetActive(false);
        return false;
    }

    public void OnUpdateAnnounceBoard()
    {
        ExtendFunction.SetText(Layout(eMain.Txt_Board), m_domain.GetTxt_OnBoard());
    }

    public void Require_RecruitSetting(AllianceNetWorkModule.RecruitReq iRecruitReq)
    {
        Singleton<AllianceNetWorkModule>.Ins.Request_RecruitSetting(iRecruitReq);
    }

    private void SetMemberList(List<AllianceNetWorkModule.Member> iMembers)
    {
        Transform _root = Layout(eMain.Root_MemberList).transform;
        // Destroy is deferred, so removing children by index up to childCount stays stable within
        // this loop.
        for (int i = 0; i < _root.childCount; i++)
        {
            Destroy(_root.GetChild(i).gameObject);
        }

        foreach (AllianceNetWorkModule.Member _member in iMembers)
        {
            GameObject _row = Instantiate(Layout(eMain.Elmt_Member));
            Utility.AddChild(_row, Layout(eMain.Root_MemberList));
            _row.SetActive(true);
            ExtendFunction.SetText(GetGO(_row.transform, "Text_PlayerName"), _member.Player_Name);
            ExtendFunction.SetText(GetGO(_row.transform, "Text_Vocation"), _member.ToVocation());
            ExtendFunction.SetText(GetGO(_row.transform, "Text_Value"), _member.DonateValue.ToString());
            GetGO(_row.transform, "Icon_root").GetorAddComponent<CachePlayerIcon_SubUI>().SetSocialIcon(_member.IconClz);
        }
    }

    private void OnClick_Recruit()
    {
        PlaySE("01_ClickInto");
        // The recruit controller is attached on first use and reused afterwards.
        if (m_recruitUI == null)
        {
            m_recruitUI = Layout(eMain.Root_Recruit).GetorAddComponent<Alliance_SubUI_Recruit>();
        }
        m_recruitUI.OnSettingLayout(this);
    }

    /// <summary>確認後退出公會並離開公會系統</summary>
    private void OnClick_Exit()
    {
        PlaySE("01_ClickInto");
        // The dialog's cancel callback is null, so cancelling does nothing.
        Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog(
            GetGameText(eGameText.DialogSentence.title_system),
            GetGameText(eGameText.UIPhrase.AllianceUI.alliance), () =>
            {
                Singleton<AllianceNetWorkModule>.Ins.Request_ExitAlliance(() =>
                {
                    // Local state is switched to not joined only after the server replies; the
                    // domain then handles leaving.
                    Singleton<AllianceModule>.Ins.ToExitAlliance();
                    m_domain.ExitAlliance();
                });
            }, null);
    }
}
