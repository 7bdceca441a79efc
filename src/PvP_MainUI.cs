/*
 * Runs the arena home screen, which shows score, rank, today's remaining challenges and the team's
 * fighting power, and opens the challenge, defence-team, report and rule screens. Awake looks up
 * the child objects by name in eMain order and wires the buttons. Start creates the RT camera and
 * only then reports the screen ready. Home data arrives through SetHomeInfoData, and OnUpdateUI
 * requests it again whenever another screen closes back onto this one. The static
 * OpenChallengeTeam holds the whole flow from team confirmation through the server challenge to
 * the battle, driven by the request and battle delegates passed in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 爭霸賽主畫面：積分、名次與今日剩餘挑戰次數，可挑戰、編輯防守隊伍與查看戰報。
/// 由競技場在取得首頁資料後開啟，資料以 SetHomeInfoData 帶入。
/// </summary>
public class PvP_MainUI : ClosableMainUIBase
{
    /// <summary>
    /// Layout indexes m_layout_MainGOs by the numeric value of these members, so their order must
    /// match the name array built in Awake.
    /// </summary>
    private enum eMain
    {
        Click_Challenge,
        Click_DefenceTeam,
        Click_Report,
        Txt_Score,
        Txt_Rank,
        Txt_Count,
        Txt_FightingPower,
    }

    /// <summary>
    /// Filled in Awake with one object per eMain member, in the same order.
    /// </summary>
    private GameObject[] m_layout_MainGOs;
    /// <summary>
    /// Set only when the RT camera creation callback runs; this screen owns the camera and destroys
    /// it in OnDestroy.
    /// </summary>
    private GameObject m_group_RTCamera;
    /// <summary>
    /// Null until the first home data arrives; ShowHomeInfo draws nothing while it is null.
    /// </summary>
    private PvPNetWorkModule.HomeInfo m_homeInfo;

    private GameObject Layout(eMain ieMain)
    {
        return m_layout_MainGOs[(int)ieMain];
    }

    #region MainUIBase
    /// <summary>從編隊或戰鬥回來時重新要求首頁資料</summary>
    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, eSettingState.OnUpdate);
        PvPNetWorkModule.PvP_HomeRequest _homeRequest = new PvPNetWorkModule.PvP_HomeRequest();
        // RequestPvPHomepageInfo fills HomeInfo and updates the module's remaining challenge count
        // before it invokes ResponseAction, so ShowHomeInfo sees both fresh values; the red dot is
        // not refreshed on this path.
        _homeRequest.ResponseAction += () =>
        {
            m_homeInfo = _homeRequest.HomeInfo;
            ShowHomeInfo();
        };
        Singleton<PvPNetWorkModule>.Ins.RequestPvPHomepageInfo(_homeRequest);
    }
    #endregion

    void Awake()
    {
        // Each name lines up with the eMain member at the same position (Btn_Challenge with
        // Click_Challenge, Text_Count with Txt_Count, and so on); adding a field means adding
        // both.
        m_layout_MainGOs = GetGOs(new string[] { "Btn_Challenge", "Btn_Defence", "Btn_Report", "Text_Score", "Text_Rank", "Text_Count", "Text_FightingPower" });

        Layout(eMain.Click_Challenge).GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Challenge;
        Layout(eMain.Click_DefenceTeam).GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_DefenceTeam;
        Layout(eMain.Click_Report).GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Report;

        ReturnBtnScript _returnBtn = CreateReturnButton_AndAutoAddParent().AddComponent<ReturnBtnScript>();
        _returnBtn.SetReturnBtnTitleName(eSystemIDData.PVP);
        _returnBtn.AddReturnBtnCloseEvent(OnEscKeyCalled);
        // The info button on the return bar opens the rule view through OnClick_Rule.
        _returnBtn.AddInfoBtnEvent(OnClick_Rule, "-1");
    }

    void OnDestroy()
    {
        // The camera is created asynchronously, so the screen can be destroyed before the callback
        // has set this field.
        if (m_group_RTCamera != null)
        {
            Destroy(m_group_RTCamera);
        }
    }

    /// <summary>畫面在 RT 鏡頭建好後才算初始化完成(競技場在開啟完成後才帶入首頁資料)</summary>
    void Start()
    {
        // UIInitEnd is called only from this callback, so the screen does not count as initialised
        // until the camera exists.
        Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera("RTCamera_PVP", (GameObject iCamera) =>
        {
            m_group_RTCamera = iCamera;
            UIInitEnd();
        });
    }

    /// <summary>首頁資料</summary>
    public void SetHomeInfoData(PvPNetWorkModule.HomeInfo iHomeInfo, Action iFinish)
    {
        m_homeInfo = iHomeInfo;
        ShowHomeInfo();
        // The red dot is refreshed here and after the reports are viewed, but not by OnUpdateUI.
        CheckRedDot();
        if (iFinish != null)
        {
            iFinish();
        }
    }

    public void OnActivityRTCamera()
    {
        if (m_group_RTCamera != null)
        {
            m_group_RTCamera.SetActive(true);
        }
    }

    /// <summary>有新戰報(防守紀錄)時戰報按鈕顯示紅點</summary>
    public void CheckRedDot()
    {
        // The red dot is a child named Global_RedPoint under the report button; if it is missing,
        // nothing is shown or hidden.
        GameObject _redDot = GetGO(Layout(eMain.Click_Report).transform, "Global_RedPoint");
        if (_redDot != null)
        {
            _redDot.SetActive(Singleton<RedDotModule>.Ins.GetIsNeedRedDot(eSystemIDData.PVP));
        }
    }

    private void ShowHomeInfo()
    {
        if (m_homeInfo == null)
        {
            return;
        }
        ExtendFunction.SetText(Layout(eMain.Txt_Score), m_homeInfo.Score.ToString());
        ExtendFunction.SetText(Layout(eMain.Txt_Rank), m_homeInfo.Rank.ToString());
        // The count text fills the Branches format with the daily-challenge label and a fraction;
        // for example, 3 challenges left out of 5 free gives the fraction format filled with 3 and
        // 5. The left value is the module's count from the latest homepage or challenge reply.
        ExtendFunction.SetText(Layout(eMain.Txt_Count), string.Format(GetGameText(eGameText.UIPhrase.Global.Branches),
            GetGameText(eGameText.UIPhrase.PvPUI.daily_challenge),
            string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), Singleton<PvPNetWorkModule>.Ins.PvP_RemainChallengeCount, GetOtherSettingValue(eOtherSettings.PVPFreeChallengeNum))));
        // The shown fighting power is that of the PVE6 team, whichever screen last changed it.
        ExtendFunction.SetText(Layout(eMain.Txt_FightingPower), Singleton<TeamModule>.Ins.GetFightPowerBy(TeamType.PVE6).ToString());
    }

    private void OnClick_Rule()
    {
        PlaySE("01_ClickInto");
        // The loading view stays up until the rule screen's creation callback hides it.
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Rule>("Global_MainUI_rule", (Global_MainUI_Rule iUIView) =>
        {
            iUIView.ShowRuleView(GetGameText(eGameText.UIPhrase.PvPUI.rule_introduction), GetGameText(eGameText.GuideSentence.Coliseum_PVP_Tip));
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
        });
    }

    /// <summary>挑戰：先在編隊畫面確認隊伍，按下開始後配對對手並進入戰鬥</summary>
    private void OnClick_Challenge()
    {
        // The arena passes its module's Request_Challenge and the Battle PVP entry; other modes
        // call OpenChallengeTeam with their own pair.
        OpenChallengeTeam(eEditTeamType.PVP, Singleton<PvPNetWorkModule>.Ins.Request_Challenge, Singleton<Battle>.Ins.PVP);
    }

    /// <summary>
    /// 爭霸賽與武鬥大會的挑戰：編隊畫面按下開始後以 iRequestChallenge 向伺服器挑戰，
    /// 成功時以使用中的隊伍與對手隊伍進入 iBattle
    /// </summary>
    public static void OpenChallengeTeam(eEditTeamType iTeamType, Action<Action<bool, int, RoleMain[]>> iRequestChallenge,
        Action<int, RoleMain[], RoleMain[], Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType>> iBattle)
    {
        // The method is static and cannot use the instance PlaySE, so it plays the sound through
        // SoundModule directly.
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<CharacterGrowth_Steam_UIView>("Role0_team", (CharacterGrowth_Steam_UIView iTeamView) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
            iTeamView.OnPvPChallengeClick(() =>
            {
                // A loading view covers the challenge request and is hidden in the reply callback
                // whatever the result; on failure the error has already been handled where the
                // reply is processed, so the method simply returns.
                Singleton<LoadingViewModule>.Ins.Loading(true, false);
                iRequestChallenge((bool iIsSuccess, int iToken, RoleMain[] iOpponentTeam) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false, false);
                    if (!iIsSuccess)
                    {
                        return;
                    }
                    // The player's side is the PvE team in use when the reply arrives, and the
                    // battle-end callback does nothing here.
                    iBattle(iToken, Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember(), iOpponentTeam,
                        (GameObject iBattleSceneGObj, bool iIsWin, BattleResult_UIView.eBattleResultBackType iType) => { });
                });
            });
        }, iTeamType);
    }

    private void OnClick_DefenceTeam()
    {
        PlaySE("01_ClickInto");
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<CharacterGrowth_Steam_UIView>("Role0_team", (CharacterGrowth_Steam_UIView iTeamView) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
            // After the defence team changes, ShowHomeInfo redraws from the stored home data,
            // which refreshes the fighting-power text.
            iTeamView.OnPvPTeamChangeEvent(ShowHomeInfo);
        }, eEditTeamType.PVP_DEF);
    }

    private void OnClick_Report()
    {
        PlaySE("01_ClickInto");
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        // The reports are fetched first and the report view is created afterwards, so the loading
        // view covers both steps and is hidden only once the view exists.
        Singleton<PvPNetWorkModule>.Ins.Request_BattleReport((List<PvPNetWorkModule.BattleReport> iReports) =>
        {
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_BattleReport>("Global_MainUI_BattleReport", (Global_MainUI_BattleReport iReportView) =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
                // One row is created under the scroll content for each report, in the order the
                // server sent them.
                iReportView.ShowReport_PvP(GetGameText(eGameText.UIPhrase.SpecialWord.pvp_report), (GameObject iScrollContent) =>
                {
                    foreach (PvPNetWorkModule.BattleReport _report in iReports)
                    {
                        GameObject _row = iReportView.GetInstantiate_Report();
                        Utility.AddChild(_row, iScrollContent);
                        _row.GetComponent<ReportElementHandler_UIComp>().OnSettingLayout(_report);
                    }
                });
                // 看過戰報後移除紅點
                Singleton<RedDotModule>.Ins.RemoveColiseumPageRedDot(eSystemIDData.PVP);
                // The red dot is cleared in RedDotModule first, so this CheckRedDot call hides the
                // button's dot.
                CheckRedDot();
            });
        });
    }
}
