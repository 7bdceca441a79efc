/*
 * Shows the alliance ranking panel with two toggle pages: the contribution page lists alliance
 * members and the other page lists ranked alliances. Both pages use one looping scroll plus a
 * fixed row for the player's own entry. Switching pages sets the state on a single shared
 * RankBoardReq and rewrites the column headers. It then either reuses the list the request already
 * holds, or asks the network module for it and fills the view in the response callback. The nested
 * Element_Template draws one row, choosing its layout by whether it gets a Member or a RankBoard.
 * OnSettingLayout must run first, since OnActive and SetPage use the stored domain panel.
 */
using JsonFx.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using static AllianceNetWorkModule;

public class Alliance_SubUI_Rank : SubUIBase
{
    /// <summary>
    /// Each value indexes m_layout_MainGOs, so this order must match the name order passed to
    /// GetGOs in Awake; for example Txt_Rank is index 7 and maps to "Text_Rank".
    /// </summary>
    enum eMain
    {
        Click_IntoDonate,
        Click_IntoAlliance,
        UI_Template_MyInfo,

        Scroll_AllianceOrMember,
        Elmt_Template,

        Txt_Tip_NoData1,
        Txt_Tip_NoData2,

        Txt_Rank,
        Txt_Icon,
        Txt_Name,
        Txt_Value1,
        Txt_Value2,
    }

    GameObject[] m_layout_MainGOs;
    LoopVerticalScrollRect m_loop_AllianceOrMember;

    eMain m_eMain_LastClick;
    AllianceNetWorkModule.RankBoardReq m_rankBoardReq;
    /// <summary>
    /// Holds the list last handed to SetScroll: Member items on the contribution page and RankBoard
    /// items on the alliance page. GetDataBy casts its items back to those types.
    /// </summary>
    IList m_lzt_AllianceOrMember;
    Alliance_SubUI_Domain m_subUI_Domain;

    GameObject Layout(eMain ieMain)
    {
        return m_layout_MainGOs[(int)ieMain];
    }
    GameObject Child(eMain ieMain, string iChildObj)
    {
        return GetGO(Layout(ieMain).transform, iChildObj);
    }
    BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId)
    {
        var intoViewBtn = ExtendFunction.GetorAddComponent<BtnClickEvent>(iClickGo);
        if (intoViewBtn.InputID != iInputId)
        {
            intoViewBtn.InputID = iInputId;
        }
        return intoViewBtn;
    }
    /// <summary>
    /// Passes ieMain as the click's custom data, so one handler such as OnClick_SwitchPage can tell
    /// which toggle was pressed.
    /// </summary>
    void SetClickComponent(eMain ieMain, Action<eMain> iClickAction, string iInputId = "-1")
    {
        var clickBtnEvent = GetClickBtn_AndSetInputId(Layout(ieMain), iInputId);
        clickBtnEvent.SetBtnClick_CallWithCustomObj<eMain>(ieMain, (ibool, iiData) =>
        {
            iClickAction(iiData);
        }, iInputId);
    }
    void Awake()
    {
        m_layout_MainGOs = GetGOs
        (
            "Btn_Toggle1",
            "Btn_Toggle2",
            "Rank_box_MyRankInfo",
            "Rank_List",
            "Rank_box_copy",

            "Preset_Text1",
            "Preset_Text2",
            "Text_Rank",
            "Text_Icon",
            "Text_Name",
            "Text_Value1",
            "Text_Value2"
        );

        m_rankBoardReq = RankBoardReq.ToDefault();
        // The loop scroll uses Elmt_Template as its cell template and calls OnUpdateScrollElement
        // to fill the cell for a given list index.
        m_loop_AllianceOrMember
            = Layout(eMain.Scroll_AllianceOrMember)
                .AddComponent<LoopVerticalScrollRect>()
                .InitLoopScrollRect(Layout(eMain.Elmt_Template), OnUpdateScrollElement);
        // The template itself stays hidden. Element_Template is attached to it because
        // OnUpdateScrollElement fetches that component from each cell transform it receives.
        Layout(eMain.Elmt_Template).SetActive(false);
        Layout(eMain.Elmt_Template).AddComponent<Element_Template>();
        Layout(eMain.Txt_Tip_NoData1).SetActive(false);
        Layout(eMain.Txt_Tip_NoData2).SetActive(false);
        SetClickComponent(eMain.Click_IntoDonate, OnClick_SwitchPage);
        SetClickComponent(eMain.Click_IntoAlliance, OnClick_SwitchPage);

    }
    void Start()
    {

        ExtendFunction.SetText(Layout(eMain.Txt_Rank), eGameText.UIPhrase.Ranking.ranking);
        ExtendFunction.SetText(Child(eMain.Click_IntoDonate, "Cm_Text"), eGameText.UIPhrase.AllianceUI.page_contribution);
        ExtendFunction.SetText(Child(eMain.Click_IntoAlliance, "Cm_Text"), eGameText.UIPhrase.AllianceUI.page_rank);
    }
    /// <summary>
    /// Picks the cast from the request state: on the member page, index iIdx is read as a Member,
    /// otherwise as a RankBoard. The list in m_lzt_AllianceOrMember must therefore match the
    /// current state.
    /// </summary>
    void OnUpdateScrollElement(Transform iElementTrans, int iIdx)
    {
        if (m_rankBoardReq.IsMemberLztReq())
        {
            iElementTrans.GetComponent<Element_Template>().OnSettingLayout(GetDataBy<Member>(iIdx));
        }
        else
        {
            iElementTrans.GetComponent<Element_Template>().OnSettingLayout(GetDataBy<RankBoard>(iIdx));
        }
    }
    void OnClick_SwitchPage(eMain ieMain_Click)
    {
        PlaySE("03_SwitchPage");
        // Clicking the page already shown only plays the sound; nothing is refetched or refilled.
        if (m_eMain_LastClick != ieMain_Click)
        {
            SetPage(ieMain_Click);
        }
    }
    void SetPage(eMain ieMain_Click)
    {
        m_eMain_LastClick = ieMain_Click;
        var clickToggle = Layout(ieMain_Click).GetComponent<Toggle>();
        // The toggle is set only when it is off, so a page selected from code, as OnActive does,
        // still shows its toggle as on.
        if (clickToggle.isOn == false)
        {
            clickToggle.isOn = true;
        }

        m_rankBoardReq.SetState(ieMain_Click == eMain.Click_IntoDonate ? RankBoardReq.eRank.Member : RankBoardReq.eRank.Alliance);
        OnUpdateTitleTxt();
        var lzt = m_rankBoardReq.GetLzt_AllianceOrMember();
        // A null list means the request holds no data for this state yet, so filling waits for
        // ResponseAction after the network request. Otherwise the held list is shown at once.
        if (lzt == null)
        {
            m_rankBoardReq.ResponseAction += () =>
            {
                SetMyTemplateInfo();
                SetScroll(m_rankBoardReq.GetLzt_AllianceOrMember());
            };
            m_subUI_Domain.AllianceNet.Request_RankBoard(m_rankBoardReq);
        }
        else
        {
            SetMyTemplateInfo();
            SetScroll(lzt);
        }
    }
    void OnUpdateTitleTxt()
    {
        if (m_rankBoardReq.IsMemberLztReq())
        {
            ExtendFunction.SetText(Layout(eMain.Txt_Icon), eGameText.UIPhrase.Ranking.player_icon);
            ExtendFunction.SetText(Layout(eMain.Txt_Name), eGameText.UIPhrase.Ranking.player_name);
            ExtendFunction.SetText(Layout(eMain.Txt_Value1), eGameText.UIPhrase.Ranking.main_role);
            ExtendFunction.SetText(Layout(eMain.Txt_Value2), eGameText.UIPhrase.AllianceUI.aggregate_contribution);
        }
        else
        {
            ExtendFunction.SetText(Layout(eMain.Txt_Icon), eGameText.UIPhrase.Ranking.alliance_icon_title);
            ExtendFunction.SetText(Layout(eMain.Txt_Name), eGameText.UIPhrase.Ranking.alliance_name_title);
            ExtendFunction.SetText(Layout(eMain.Txt_Value1), eGameText.UIPhrase.Ranking.alliance_members_title);
            ExtendFunction.SetText(Layout(eMain.Txt_Value2), eGameText.UIPhrase.AllianceUI.catalog_sum_exp);
        }
    }
    void SetScroll(IList iLzt_AllianceOrMember)
    {
        m_lzt_AllianceOrMember = iLzt_AllianceOrMember;

        // The cell count follows the list size, and RefillCells(0) rebuilds the visible cells from
        // the first row; an empty list gives zero cells.
        m_loop_AllianceOrMember.totalCount = m_lzt_AllianceOrMember.Count;
        m_loop_AllianceOrMember.RefillCells(0);
    }
    /// <summary>
    /// Fills the fixed own-entry row: on the member page from Member.ToMyData(), on the alliance
    /// page from the request's own-alliance record.
    /// </summary>
    void SetMyTemplateInfo()
    {
        if (m_rankBoardReq.IsMemberLztReq())
        {
            Layout(eMain.UI_Template_MyInfo)
                .GetorAddComponent<Element_Template>()
                .OnSettingLayout(Member.ToMyData());
        }
        else
        {
            Layout(eMain.UI_Template_MyInfo)
                .GetorAddComponent<Element_Template>()
                .OnSettingLayout(m_rankBoardReq.GetMyAlliance());
        }
    }
    /// <summary>
    /// Unchecked cast of the stored item; a wrong type for T, or an index past Count, throws.
    /// </summary>
    T GetDataBy<T>(int iIdx)
    {
        return (T)m_lzt_AllianceOrMember[iIdx];
    }
    /// <summary>
    /// Entry point from the domain panel. The reference is stored before OnActive runs, because
    /// OnActive calls SetToSecondLayer on it.
    /// </summary>
    public void OnSettingLayout(Alliance_SubUI_Domain iSubUI_Domain)
    {
        m_subUI_Domain = iSubUI_Domain;
        OnActive();
    }
    public void OnActive()
    {
        m_subUI_Domain.SetToSecondLayer(this);
        gameObject.SetActive(true);
        // SetPage is called directly rather than through OnClick_SwitchPage. Its same-page check
        // would skip the first opening, because m_eMain_LastClick defaults to Click_IntoDonate,
        // the enum's first value.
        SetPage(eMain.Click_IntoDonate);
    }
    public void OffActive()
    {
        // Clears the scroll cells and calls ToClear on the shared request before hiding the panel.
        m_loop_AllianceOrMember.ClearCells();
        m_rankBoardReq.ToClear();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Draws one ranking row: Group_Layout1 for member rows and Group_Layout2 for alliance rows.
    /// Each OnSettingLayout overload switches to its own group before filling texts and icons.
    /// </summary>
    private class Element_Template : SubUIBase
    {
        enum eMain
        {
            Root_RankIcon,
            Root_BadgeOrFBIcon,
            Root_BehalfRoleIcon,

            Group_Layout1,
            Group_Layout2,

            Txt_Name,
            Txt_Value,

            Txt_Scope,
        }

        GameObject[] m_layout_MainGOs;
        CachePlayerIcon_SubUI m_behalfRoleIcon;
        CachePlayerIcon_SubUI m_FBIcon;
        Alliance_MainUI.BadgeIcon m_badgeIcon;
        SimpleIcon m_simpleIcon;

        GameObject Layout(eMain ieMain)
        {
            return m_layout_MainGOs[(int)ieMain];
        }
        void Awake()
        {
            m_layout_MainGOs = GetGOs
                (
                    "Rank_lv_Root",
                    "Icon_BadgeOrFB_root",
                    "HeroIcon_root",
                    "Layout1",
                    "Layout2",
                    "Text_PlayerName",
                    "Text_Value",
                    "Text_LV"
                );
            // The BadgeOrFB root carries both a player icon and a badge icon; member rows set the
            // first and alliance rows set the second.
            m_FBIcon = Layout(eMain.Root_BadgeOrFBIcon).AddComponent<CachePlayerIcon_SubUI>();
            m_badgeIcon = Layout(eMain.Root_BadgeOrFBIcon).AddComponent<Alliance_MainUI.BadgeIcon>();
            m_behalfRoleIcon = Layout(eMain.Root_BehalfRoleIcon).AddComponent<CachePlayerIcon_SubUI>();
            m_simpleIcon = Layout(eMain.Root_RankIcon).AddComponent<SimpleIcon>();
        }
        void SetLayout1()
        {
            Layout(eMain.Group_Layout1).SetActive(true);
            Layout(eMain.Group_Layout2).SetActive(false);
        }
        void SetLayout2()
        {
            Layout(eMain.Group_Layout1).SetActive(false);
            Layout(eMain.Group_Layout2).SetActive(true);
        }

        public void OnSettingLayout(RankBoard iRankBoard)
        {
            SetLayout2();
            ExtendFunction.SetText(Layout(eMain.Txt_Name), iRankBoard.Name);
            ExtendFunction.SetText(Layout(eMain.Txt_Value), iRankBoard.Exp.ToString());
            // The scope text is formatted from the alliance level, current member count and
            // maximum member count.
            ExtendFunction.SetText(Layout(eMain.Txt_Scope), GetGameText(eGameText.UIPhrase.AllianceUI.format_scope, iRankBoard.Lv, iRankBoard.Members, iRankBoard.MaxMembers));

            m_simpleIcon.SetRankIcon(iRankBoard.Rank);
            m_badgeIcon.SetIcon(iRankBoard.Badge);
        }
        public void OnSettingLayout(Member iMember)
        {
            SetLayout1();
            ExtendFunction.SetText(Layout(eMain.Txt_Name), iMember.Player_Name);
            ExtendFunction.SetText(Layout(eMain.Txt_Value), iMember.DonateValue.ToString());

            m_simpleIcon.SetRankIcon(iMember.Rank);
            m_FBIcon.SetSocialIcon(iMember.IconClz);
            m_behalfRoleIcon.SetBehalfRole(iMember.IconClz);
        }
    }
}
