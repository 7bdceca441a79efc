/*
 * Adapts the shared team editor to the trial. IsCanFight and SetRoleRow both read carried-over HP
 * from ExperimentModule. The start button sends the fight packet and then hands the chosen team
 * and the returned token to the battle.
 */
using UnityEngine;

/// <summary>
/// 研究所編隊：我方角色的血量延續上一場，已陣亡的角色不能出戰。
/// 隊伍一開始為目前使用中的 PVE 隊伍中還活著的角色。
/// </summary>
public class Experiment_Editor_UIView : EditTeamUIView_MyTeamBase
{
    void Start()
    {
        InitMyTeamEdit(eSystemIDData.Experiment, eEditTeamType.Experiment, OnClick_StartBattle);
    }

    /// <summary>已陣亡的角色不能出戰</summary>
    protected override bool IsCanFight(int iSerialID)
    {
        // A role with no HP entry counts as full and can fight. Only a stored rate of 0 or less
        // blocks it.
        return Singleton<ExperimentModule>.Ins.GetOneMyTeamHpRate(iSerialID) > 0f;
    }

    /// <summary>血量延續上一場</summary>
    protected override void SetRoleRow(MyHeroMember iMember)
    {
        int _sid = iMember.RoleMain.serialID;
        iMember.SetDead(!IsCanFight(_sid));
        iMember.SetGreenPercent(Singleton<ExperimentModule>.Ins.GetOneMyTeamHpRate(_sid));
    }

    private void OnClick_StartBattle()
    {
        if (m_teamSIDs.Count == 0)
        {
            HintViewMessge(eGameText.UIPhrase.Team.team_not_null);
            return;
        }

        // The team and section are read before the request, and the battle starts with those
        // values when the reply arrives.
        RoleMain[] _player = ToBattleTeam(m_teamSIDs);
        int _sectionID = Singleton<ExperimentModule>.Ins.GetNowExperimentSection();

        PlaySE("01_ClickInto");
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<ExperimentModule>.Ins.SendExperimentFightPacket(m_teamSIDs, (bool iIsSuccess, int iToken) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            if (!iIsSuccess)
            {
                // Every failed fight request is shown as the system being closed.
                HintViewMessge(eGameText.UIPhrase.Experiment.SYSTEM_IS_CLOSE);
                return;
            }

            CloseRTCamera();
            Singleton<ExperimentModule>.Ins.GoBackMainUI = true;
            Singleton<Battle>.Ins.InitExperimentBattle(_sectionID, iToken, _player,
                (GameObject iBattleSceneGObj, bool iIsWin, BattleResult_UIView.eBattleResultBackType iType) =>
                {
                });
        });
    }
}
