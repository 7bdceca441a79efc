using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 研究所編隊：我方角色的血量延續上一場，已陣亡的角色不能出戰。
/// 隊伍一開始為目前使用中的 PVE 隊伍中還活著的角色。
/// </summary>
public class Experiment_Editor_UIView : EditTeamUIView_Base
{
    private List<int> m_teamSIDs = new List<int>();

    void Start()
    {
        foreach (int _sid in Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMemberID())
        {
            if (_sid > 0 && !IsDeadRole(_sid))
            {
                m_teamSIDs.Add(_sid);
            }
        }

        GameObject tReturnBtn = CreateReturnButton_AndAutoAddParent();
        tReturnBtn.AddComponent<ReturnBtnScript>();
        tReturnBtn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.Experiment);
        tReturnBtn.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled);

        InitTeamEditGO(() =>
        {
            RefreshRoleList();
            UIInitEnd();
        }, eEditTeamType.Experiment, RefreshRoleList, RefreshRoleList, OnClick_StartBattle);
    }

    private bool IsDeadRole(int iSerialID)
    {
        return Singleton<ExperimentModule>.Ins.GetOneMyTeamHpRate(iSerialID) <= 0f;
    }

    private void RefreshRoleList()
    {
        List<RoleMain> _roles = Singleton<RoleMainModule>.Ins.GetRoleMainOnlyOrder(Singleton<RoleMainModule>.Ins.GetAllRole(), NowCondition, NowOrder);
        AddMyHeroContentForLoop(_roles, (Transform iTrans, int iNum) =>
        {
            if (iNum >= _roles.Count)
            {
                return;
            }

            int _sid = _roles[iNum].serialID;
            MyHeroMember _member = iTrans.gameObject.GetorAddComponent<MyHeroMember>();
            _member.RoleMain = _roles[iNum];
            _member.FatherGo = iTrans.gameObject;
            _member.InfoContents = GetGOs(iTrans, EnumToStringArray<eInfoContent>());
            _member.FightPower = BattleValueInterFace.GetRolesPower(_roles[iNum]);
            _member.SetTeamStatus(m_teamSIDs.Contains(_sid));
            _member.SetDead(IsDeadRole(_sid));
            _member.SetGreenPercent(Singleton<ExperimentModule>.Ins.GetOneMyTeamHpRate(_sid));
            iTrans.gameObject.SetActive(true);
            SetInfoContent(_member, OnClickRole);
        });
    }

    private void OnClickRole(bool iState, int iSerialID)
    {
        if (m_teamSIDs.Contains(iSerialID))
        {
            m_teamSIDs.Remove(iSerialID);
        }
        else if (IsDeadRole(iSerialID))
        {
            return;
        }
        else if (m_teamSIDs.Count < RPS_Const.ROLE_COUNT_IN_PVE_TEAM)
        {
            m_teamSIDs.Add(iSerialID);
        }
        else
        {
            HintViewMessge(eGameText.UIPhrase.Team.TeamFull);
            return;
        }
        PlaySE("04_ClickToUse1");
        RefreshRoleList();
    }

    private void OnClick_StartBattle()
    {
        if (m_teamSIDs.Count == 0)
        {
            HintViewMessge(eGameText.UIPhrase.Team.team_not_null);
            return;
        }

        List<RoleMain> _team = new List<RoleMain>();
        foreach (int _sid in m_teamSIDs)
        {
            _team.Add(Singleton<RoleMainModule>.Ins.GetRoleBySerialID(_sid));
        }
        RoleMain[] _player = Singleton<RoleMainModule>.Ins.GetSortPosForTeam(_team).ToArray();
        int _sectionID = Singleton<ExperimentModule>.Ins.GetNowExperimentSection();

        PlaySE("01_ClickInto");
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<ExperimentModule>.Ins.SendExperimentFightPacket(m_teamSIDs, (bool iIsSuccess, int iToken) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            if (!iIsSuccess)
            {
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
