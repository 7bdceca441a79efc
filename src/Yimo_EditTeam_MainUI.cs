using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 逸魔戰場的編隊畫面：從自己的角色中選出隊伍，挑戰主畫面所選的魔王部位。
/// 隊伍一開始為目前使用中的 PVE 隊伍。
/// </summary>
public class Yimo_EditTeam_MainUI : EditTeamUIView_Base
{
    private List<int> m_teamSIDs = new List<int>();

    void Start()
    {
        foreach (int _sid in Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMemberID())
        {
            if (_sid > 0)
            {
                m_teamSIDs.Add(_sid);
            }
        }

        GameObject tReturnBtn = CreateReturnButton_AndAutoAddParent();
        tReturnBtn.AddComponent<ReturnBtnScript>();
        tReturnBtn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.YimoBattle);
        tReturnBtn.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled);

        InitTeamEditGO(() =>
        {
            RefreshRoleList();
            UIInitEnd();
        }, eEditTeamType.Yimo, RefreshRoleList, RefreshRoleList, OnClick_StartBattle);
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

            MyHeroMember _member = iTrans.gameObject.GetorAddComponent<MyHeroMember>();
            _member.RoleMain = _roles[iNum];
            _member.FatherGo = iTrans.gameObject;
            _member.InfoContents = GetGOs(iTrans, EnumToStringArray<eInfoContent>());
            _member.FightPower = BattleValueInterFace.GetRolesPower(_roles[iNum]);
            _member.SetTeamStatus(m_teamSIDs.Contains(_roles[iNum].serialID));
            iTrans.gameObject.SetActive(true);
            SetInfoContent(_member, OnClickRole);
        });
    }

    /// <summary>點自己的角色：在隊伍中則移出，不在則加入(隊伍已滿時提示)</summary>
    private void OnClickRole(bool iState, int iSerialID)
    {
        if (m_teamSIDs.Contains(iSerialID))
        {
            m_teamSIDs.Remove(iSerialID);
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

        YimoBattleModule _yimo = Singleton<YimoBattleModule>.Ins;
        YimoPartData _part = _yimo.NowBossPartData.PartData;

        List<RoleMain> _team = new List<RoleMain>();
        foreach (int _sid in m_teamSIDs)
        {
            _team.Add(Singleton<RoleMainModule>.Ins.GetRoleBySerialID(_sid));
        }
        RoleMain[] _player = Singleton<RoleMainModule>.Ins.GetSortPosForTeam(_team).ToArray();

        // 魔王依逸魔等級提升等級
        int _bossLv = _part.boss_Lv + _part.lvPlus * _yimo.BossNowLv;
        int[] _skillLv = new int[9];
        for (int i = 0; i < _skillLv.Length; i++)
        {
            _skillLv[i] = _bossLv;
        }
        RoleMain[] _enemy = new RoleMain[]
        {
            new RoleMain(RoleMain.GetDefault_Sid(), _part.boss_ID.roleMainID, _part.boss_StarRank, _bossLv, _skillLv,
                new List<EnemyTypeData>() { _part.boss_EnemyType })
        };

        List<RoleMain> _npc = new List<RoleMain>();
        if (_part.needNPCID != null)
        {
            foreach (int _npcID in _part.needNPCID)
            {
                if (_npcID > 0)
                {
                    _npc.Add(new RoleMain(_npcID));
                }
            }
        }

        PlaySE("01_ClickInto");
        Singleton<LoadingViewModule>.Ins.Loading(true);
        _yimo.Send_StartYimoBattle((bool iIsSuccess, int iToken) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            if (!iIsSuccess)
            {
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    GetGameText(eGameText.DialogSentence.title_system),
                    GetGameText(eGameText.DialogSentence.message_yimo_date_error), null);
                return;
            }

            CloseRTCamera();
            Singleton<Battle>.Ins.YiMoFight(_part.partID, iToken, _player, _enemy, _npc.ToArray(), _yimo.GetLeastPartIDs(),
                (GameObject iBattleSceneGObj, bool iIsWin, BattleResult_UIView.eBattleResultBackType iType) =>
                {
                    _yimo.isNeedUpdateStatePacket = true;
                });
        });
    }
}
