/*
 * Runs the Wu Dou challenge tab, all read from the parent WuDouPvP_MainUI: my rank, the
 * bought-challenge count, the team's fighting power, the report button's red dot and one row per
 * player who can be challenged. Awake finds the layout objects and starts the tab hidden. OnActive
 * shows the tab and refills everything, and the OnUpdate methods let the parent refresh single
 * parts. A row's challenge button opens the team-edit flow with a request to challenge that
 * player. The report button fetches the battle reports, opens the report view and clears the
 * report red dot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武鬥大會的挑戰頁：可挑戰的玩家列表、我的名次、隊伍戰力與戰報。
/// 掛在 WuDouPvP_MainUI 底下，資料都經由主畫面取得。
/// </summary>
public class WuDouStage_SubUI : SubUIBase
{
    /// <summary>
    /// Each member is an index into m_layout_MainGOs, so the order here must match the names passed
    /// to GetGOs in Awake.
    /// </summary>
    private enum eMain
    {
        Click_Report,
        Root_ChallengeList,
        Elmt_ChallengePlayer,
        Txt_MyRank,
        Txt_FightPower_Value,
        Txt_BoughtCount,
    }

    private GameObject[] m_layout_MainGOs;
    private WuDouPvP_MainUI m_mainUI;

    private GameObject Layout(eMain ieMain)
    {
        return m_layout_MainGOs[(int)ieMain];
    }

    private WuDouPvP_MainUI MainUI
    {
        get
        {
            if (m_mainUI == null)
            {
                // Resolved from m_underWhichMainUI on first use and then cached; it stays null if
                // the parent is of another type.
                m_mainUI = m_underWhichMainUI as WuDouPvP_MainUI;
            }
            return m_mainUI;
        }
    }

    void Awake()
    {
        m_layout_MainGOs = GetGOs(new string[] { "Btn_Report", "Challenge_List", "Challenge_copy", "Text_MyRank", "Text_FightPower", "Text_BuyCount" });
        Layout(eMain.Elmt_ChallengePlayer).SetActive(false);
        Layout(eMain.Click_Report).GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Report;
        // Starts hidden; OnActive is what shows it.
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public void OnActive(Action iFinish)
    {
        gameObject.SetActive(true);
        ExtendFunction.SetText(Layout(eMain.Txt_MyRank), MainUI.Rank_Current.ToString());
        ExtendFunction.SetText(Layout(eMain.Txt_BoughtCount), MainUI.GetCount_HaveBoughtChallenge().ToString());
        OnUpdate_FightPower();
        OnUpdate_RedDot_Report();
        SetChallengeList(MainUI.Lzt_ChallengePlayer);
        if (iFinish != null)
        {
            iFinish();
        }
    }

    public void OffActive()
    {
        gameObject.SetActive(false);
    }

    public void OnUpdate_FightPower()
    {
        ExtendFunction.SetText(Layout(eMain.Txt_FightPower_Value), MainUI.FightPower);
    }

    public void OnUpdate_RedDot_Report()
    {
        GameObject _redDot = GetGO(Layout(eMain.Click_Report).transform, "Global_RedPoint");
        if (_redDot != null)
        {
            _redDot.SetActive(MainUI.IsMainUIRedDot());
        }
    }

    private void SetChallengeList(List<WuDouPvPNetWorkModule.ChallengePlayer> iPlayers)
    {
        Transform _root = Layout(eMain.Root_ChallengeList).transform;
        // 重新開啟時清掉上一次的列(範本不在列表底下)
        for (int i = 0; i < _root.childCount; i++)
        {
            // Unity defers Destroy to the end of the frame, so childCount doesn't shrink during
            // this loop and every old row is removed.
            Destroy(_root.GetChild(i).gameObject);
        }

        foreach (WuDouPvPNetWorkModule.ChallengePlayer _player in iPlayers)
        {
            // Copied into a loop-local, so each button's lambda captures its own player.
            WuDouPvPNetWorkModule.ChallengePlayer _target = _player;
            GameObject _row = Instantiate(Layout(eMain.Elmt_ChallengePlayer));
            Utility.AddChild(_row, Layout(eMain.Root_ChallengeList));
            _row.SetActive(true);

            GetGO(_row.transform, "Rank_lv_Root").GetorAddComponent<SimpleIcon>().SetRankIcon(_target.Rank);
            ExtendFunction.SetText(GetGO(_row.transform, "PlayerName_Text"), _target.Name);
            ExtendFunction.SetText(GetGO(_row.transform, "Text_FightPower"), _target.FightingPower.ToString());
            GetGO(_row.transform, "Btn_Challenge").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_Challenge(_target);
        }
    }

    /// <summary>先在編隊畫面確認隊伍，按下開始後向伺服器挑戰該玩家並進入戰鬥</summary>
    private void OnClick_Challenge(WuDouPvPNetWorkModule.ChallengePlayer iPlayer)
    {
        // The challenge request is passed as a function, so it runs only when the team-edit flow
        // calls it with its own callback.
        PvP_MainUI.OpenChallengeTeam(eEditTeamType.WuDouPVP, iCallBack => Singleton<WuDouPvPNetWorkModule>.Ins.Request_Challenge(iPlayer, iCallBack), Singleton<Battle>.Ins.WuDouPVP);
    }

    private void OnClick_Report()
    {
        PlaySE("01_ClickInto");
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<WuDouPvPNetWorkModule>.Ins.Request_BattleReport((List<WuDouPvPNetWorkModule.BattleReport> iReports) =>
        {
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_BattleReport>("Global_MainUI_BattleReport", (Global_MainUI_BattleReport iReportView) =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
                iReportView.ShowReport_WuDouPvP(iReports, Singleton<WuDouPvPNetWorkModule>.Ins.Request_ReportDetail);
                // 看過戰報後移除紅點
                MainUI.RemoveMainUIRedDot();
                // Refreshes the parent's red dot and then this tab's report dot, after the removal
                // above.
                MainUI.OnUpdate_RedDot();
                OnUpdate_RedDot_Report();
            });
        });
    }
}
