/*
 * A leaderboard screen. Awake finds the nodes, builds a looping scroll list from a hidden template
 * row, and binds one tab button per eRankType that has a "Btn_" + name node. RankInitPage or a tab
 * click calls SetPage, which updates the column headings and sends GetRankingPacket, with a
 * loading overlay up until the reply. The reply fills m_lzt_Rank, which the scroll list reads
 * through OnUpdateScrollElement, and the player's own entry fills the MyRankInfo row. The alliance
 * page shows alliance names and badges; the other pages show player nicknames and icons.
 */
using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 排行榜：依 eRankType 分頁向伺服器要求排行，列表顯示名次、玩家(或公會)與數值，最下方為自己的名次。
/// 分頁按鈕以 eRankType 的名稱命名為 "Btn_" + 名稱。
/// </summary>
public class Ranking_UIView : ClosableMainUIBase
{
    private GameObject m_elmt_Template;
    private GameObject m_elmt_MyRank;
    private LoopVerticalScrollRect m_loop_Rank;
    private GameObject m_txt_Icon;
    private GameObject m_txt_Name;
    private GameObject m_txt_Value;

    /// <summary>
    /// Starts at the enum's zero value until SetPage runs. Because clicking the current tab is
    /// ignored, a tab with that value does nothing until another page has been set.
    /// </summary>
    private eRankType m_nowRankType;
    private List<RankingClass> m_lzt_Rank = new List<RankingClass>();

    void Awake()
    {
        m_elmt_Template = GetGO(GetGO("Rank_List").transform, "Rank_box_copy");
        m_elmt_MyRank = GetGO("Rank_box_MyRankInfo");
        m_txt_Icon = GetGO("Text_Icon");
        m_txt_Name = GetGO("Text_Name");
        m_txt_Value = GetGO("Text_Value");
        // The list clones m_elmt_Template for its cells and calls OnUpdateScrollElement to fill
        // them. The template is then hidden so only the clones show.
        m_loop_Rank = GetGO("Rank_List").AddComponent<LoopVerticalScrollRect>().InitLoopScrollRect(m_elmt_Template, OnUpdateScrollElement);
        m_elmt_Template.SetActive(false);

        foreach (eRankType _rankType in Enum.GetValues(typeof(eRankType)))
        {
            GameObject _btn = GetGO("Btn_" + _rankType.ToString());
            // Rank types with no matching button are skipped.
            if (_btn != null)
            {
                _btn.GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eRankType>(_rankType, OnClick_Page, "-1");
            }
        }
    }

    void Start()
    {
        GameObject tReturnBtn = CreateReturnButton_AndAutoAddParent();
        tReturnBtn.AddComponent<ReturnBtnScript>();
        tReturnBtn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.Ranking);
        tReturnBtn.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled);
        ExtendFunction.SetText(GetGO("Text_Rank"), eGameText.UIPhrase.Ranking.ranking);
        UIInitEnd();
    }

    /// <summary>開啟完成後指定第一個顯示的分頁</summary>
    public void RankInitPage(eRankType iRankType)
    {
        SetPage(iRankType);
    }

    private void OnClick_Page(bool iState, eRankType iRankType)
    {
        // The sound plays even when the current tab is clicked again.
        PlaySE("03_SwitchPage");
        if (iRankType != m_nowRankType)
        {
            SetPage(iRankType);
        }
    }

    private void SetPage(eRankType iRankType)
    {
        m_nowRankType = iRankType;
        SetTitle();

        GetRankingPacket _packet = new GetRankingPacket();
        _packet.rankType = (int)iRankType;
        // The overlay is hidden in the callback for every reply, including replies that come too
        // late and are ignored.
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRes) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
            // 回應較慢時使用者可能已切到別的分頁
            if (m_nowRankType == iRankType)
            {
                // The list is replaced by the reply's list. totalCount and RefillCells(0) rebuild
                // the visible cells from the top.
                m_lzt_Rank = iRes.GetRankingRes.rankList;
                m_loop_Rank.totalCount = m_lzt_Rank.Count;
                m_loop_Rank.RefillCells(0);
                // A null myRank hides the player's own row through SetElement.
                SetElement(m_elmt_MyRank.transform, iRes.GetRankingRes.myRank);
            }
        });
    }

    private bool IsAlliancePage()
    {
        return m_nowRankType == eRankType.Alliance;
    }

    private void SetTitle()
    {
        if (IsAlliancePage())
        {
            ExtendFunction.SetText(m_txt_Icon, eGameText.UIPhrase.Ranking.alliance_icon_title);
            ExtendFunction.SetText(m_txt_Name, eGameText.UIPhrase.Ranking.alliance_name_title);
            ExtendFunction.SetText(m_txt_Value, eGameText.UIPhrase.Ranking.alliance_members_title);
        }
        else
        {
            ExtendFunction.SetText(m_txt_Icon, eGameText.UIPhrase.Ranking.player_icon);
            ExtendFunction.SetText(m_txt_Name, eGameText.UIPhrase.Ranking.player_name);
            ExtendFunction.SetText(m_txt_Value, eGameText.UIPhrase.Ranking.battle_force);
        }
    }

    private void OnUpdateScrollElement(Transform iElementTrans, int iIdx)
    {
        // Indexes past the current list are left untouched.
        if (iIdx < m_lzt_Rank.Count)
        {
            SetElement(iElementTrans, m_lzt_Rank[iIdx]);
        }
    }

    private void SetElement(Transform iElementTrans, RankingClass iRank)
    {
        if (iRank == null)
        {
            iElementTrans.gameObject.SetActive(false);
            return;
        }
        iElementTrans.gameObject.SetActive(true);

        GetGO(iElementTrans, "Rank_lv_Root").GetorAddComponent<SimpleIcon>().SetRankIcon(iRank.ranking);
        GameObject _iconRoot = GetGO(iElementTrans, "Icon_Root");
        // The page type is read when the row is drawn. It matches the data because replies for
        // other pages are dropped.
        if (IsAlliancePage())
        {
            ExtendFunction.SetText(GetGO(iElementTrans, "Text_PlayerName"), iRank.allianceName);
            ExtendFunction.SetText(GetGO(iElementTrans, "Text_Value"), iRank.value.ToString());
            _iconRoot.GetorAddComponent<Alliance_MainUI.BadgeIcon>().SetIcon(Singleton<AllianceModule>.Ins.SearchBadgeInfoBy(iRank.allianceBadgeID));
        }
        else
        {
            ExtendFunction.SetText(GetGO(iElementTrans, "Text_PlayerName"), iRank.iconClass.accNickName);
            ExtendFunction.SetText(GetGO(iElementTrans, "Text_Value"), iRank.value.ToString());
            _iconRoot.GetorAddComponent<CachePlayerIcon_SubUI>().SetSocialIcon(iRank.iconClass);
        }
    }
}
