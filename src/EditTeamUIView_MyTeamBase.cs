/*
 * Shared team editing for systems that field the player's own roles. InitMyTeamEdit fills
 * m_teamSIDs with eligible members of the active PVE team, builds the edit UI, and lists all
 * roles. Clicking a role adds it to the team or removes it, and then redraws the list. Subclasses
 * override IsCanFight to filter roles and SetRoleRow to add to each row. ToBattleTeam and
 * CreateBoss build the arrays passed into battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 世界王、逸魔、研究所編隊共用：返回鍵、自己角色的列表、出戰隊伍與魔王。
/// 逸魔與研究所的隊伍(m_teamSIDs)一開始為使用中 PVE 隊伍裡能出戰的角色，點角色加入或移出。
/// </summary>
public abstract class EditTeamUIView_MyTeamBase : EditTeamUIView_Base
{
    /// <summary>
    /// Serial IDs of the current team. It holds at most ROLE_COUNT_IN_PVE_TEAM entries when added
    /// through clicks.
    /// </summary>
    protected List<int> m_teamSIDs = new List<int>();

    protected void CreateReturnBtn(eSystemIDData iSystem)
    {
        ReturnBtnScript _returnBtn = CreateReturnButton_AndAutoAddParent().AddComponent<ReturnBtnScript>();
        _returnBtn.SetReturnBtnTitleName(iSystem);
        _returnBtn.AddReturnBtnCloseEvent(OnEscKeyCalled);
    }

    /// <summary>隊伍先放入使用中 PVE 隊伍裡能出戰的角色，再建立編隊介面</summary>
    protected void InitMyTeamEdit(eSystemIDData iSystem, eEditTeamType iType, Action iStartBattle)
    {
        foreach (int _sid in Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMemberID())
        {
            // A serial ID of 0 or less marks an empty slot and is skipped.
            if (_sid > 0 && IsCanFight(_sid))
            {
                m_teamSIDs.Add(_sid);
            }
        }

        // The role list is drawn and UIInitEnd is called once the edit GameObjects are ready. The
        // same refresh is also passed as two of the other callbacks.
        InitTeamEditGO(() =>
        {
            RefreshRoleList();
            UIInitEnd();
        }, iType, RefreshRoleList, RefreshRoleList, iStartBattle);
        CreateReturnBtn(iSystem);
    }

    protected virtual bool IsCanFight(int iSerialID)
    {
        return true;
    }

    /// <summary>角色列的其他顯示</summary>
    protected virtual void SetRoleRow(MyHeroMember iMember)
    {
    }

    private void RefreshRoleList()
    {
        ShowMyRoles(m_teamSIDs, OnClickRole);
    }

    /// <summary>列出自己的角色，在 iTeam 中的標示為已上陣</summary>
    protected void ShowMyRoles(List<int> iTeam, Action<bool, int> iOnClickRole)
    {
        // Roles are ordered by the current filter condition and sort order.
        List<RoleMain> _roles = Singleton<RoleMainModule>.Ins.GetRoleMainOnlyOrder(Singleton<RoleMainModule>.Ins.GetAllRole(), NowCondition, NowOrder);
        AddMyHeroContentForLoop(_roles, (Transform iTrans, int iNum) =>
        {
            // Loop slots past the end of the role list are left as they are.
            if (iNum >= _roles.Count)
            {
                return;
            }

            MyHeroMember _member = iTrans.gameObject.GetorAddComponent<MyHeroMember>();
            _member.RoleMain = _roles[iNum];
            _member.FatherGo = iTrans.gameObject;
            _member.InfoContents = GetGOs(iTrans, EnumToStringArray<eInfoContent>());
            _member.FightPower = BattleValueInterFace.GetRolesPower(_roles[iNum]);
            // A role is shown as fielded only when its serial ID is in iTeam.
            _member.SetTeamStatus(iTeam.Contains(_roles[iNum].serialID));
            SetRoleRow(_member);
            iTrans.gameObject.SetActive(true);
            SetInfoContent(_member, iOnClickRole);
        });
    }

    /// <summary>在隊伍中則移出，不在則加入(不能出戰的不加入，隊伍已滿時提示)</summary>
    private void OnClickRole(bool iState, int iSerialID)
    {
        // Removing a role is always allowed, even if IsCanFight would now reject it.
        if (m_teamSIDs.Contains(iSerialID))
        {
            m_teamSIDs.Remove(iSerialID);
        }
        else if (!IsCanFight(iSerialID))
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
        // The sound and the redraw happen only when the team actually changed.
        PlaySE("04_ClickToUse1");
        RefreshRoleList();
    }

    /// <summary>依序號取出自己的角色(加上 iOthers)，排好戰鬥位置</summary>
    protected static RoleMain[] ToBattleTeam(List<int> iSIDs, params RoleMain[] iOthers)
    {
        List<RoleMain> _team = new List<RoleMain>();
        foreach (int _sid in iSIDs)
        {
            // Roles are added in the order of iSIDs, then iOthers are appended, before positions
            // are sorted.
            _team.Add(Singleton<RoleMainModule>.Ins.GetRoleBySerialID(_sid));
        }
        _team.AddRange(iOthers);
        return Singleton<RoleMainModule>.Ins.GetSortPosForTeam(_team).ToArray();
    }

    /// <summary>魔王：技能全部為魔王的等級</summary>
    protected static RoleMain CreateBoss(int iRoleMainID, int iStar, int iLv, EnemyTypeData iEnemyType)
    {
        // Nine skill slots, all set to the boss level. For example, iLv 40 gives nine 40s.
        int[] _skillLv = new int[9];
        for (int i = 0; i < _skillLv.Length; i++)
        {
            _skillLv[i] = iLv;
        }
        return new RoleMain(RoleMain.GetDefault_Sid(), iRoleMainID, iStar, iLv, _skillLv, new List<EnemyTypeData>() { iEnemyType });
    }
}
