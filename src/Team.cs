/*
 * Keeps one team's role serial IDs in member, and the RoleMain objects they resolve to in
 * m_roleMain; both start at the PvE team size. Arrays passed in or returned are copied, so callers
 * never share member. m_roleMain is refreshed when members are set and each time GetAllMember
 * runs, while GetAllMemberSID reads whatever the last refresh left.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Team
{
    public Team(int iTeamNumber, int[] iRoleSerialIds, int iIsInUse)
    {
        // A bad flag is only logged; any value other than 1 then counts as not in use.
        if (iIsInUse != 1 && iIsInUse != 0)
            Debug.LogError("Team建構子參數錯誤， iIsInUse 非0即1，但是收到的數值為" + iIsInUse);

        // On a wrong member count the constructor logs and returns before teamType, isInUse and
        // the members are set, so they keep their defaults.
        if (iRoleSerialIds.Length != RPS_Const.ROLE_COUNT_IN_PVE_TEAM)
        {
            Debug.LogError("隊伍內人數應該要有" + RPS_Const.ROLE_COUNT_IN_PVE_TEAM + "人，目前只有" + iRoleSerialIds.Length + "人");
            return;
        }

        teamType = (TeamType)iTeamNumber;
        isInUse = (iIsInUse == 1) ? true : false;

        SetTeamMembers(CloneArray(iRoleSerialIds));
    }

    /// <summary>
    /// 設置隊伍內的成員
    /// </summary>
    private void SetRoleMainList()
    {
        for (int i = 0; i < member.Length; i++)
        {
            // -1 marks an empty slot, which maps to null.
            if (member[i] != -1)
                m_roleMain[i] = Singleton<RoleMainModule>.Ins.GetRoleBySerialID(member[i]);
            else
                m_roleMain[i] = null;
        }
    }


    public int[] GetAllMemberID()
    {
        return CloneArray(member);
    }


    /// <summary>
    /// 從隊伍內的資料撈出所有人 (roleSerialID轉換成RoleMain)
    /// </summary>
    /// <returns></returns>
    public RoleMain[] GetAllMember()
    {
        SetRoleMainList();

        RoleMain[] o = new RoleMain[m_roleMain.Length];
        Array.Copy(m_roleMain, o, m_roleMain.Length);

        return o;
    }

    /// <summary>
    /// 從隊伍內的資料撈出所有人 (roleSerialID轉換成RoleMain.Sid)
    /// </summary>
    public List<int> GetAllMemberSID()
    {
        List<int> result = new List<int>(5);
        // Empty slots are skipped, so the list can be shorter than the team.
        foreach (RoleMain role in m_roleMain)
        {
            if (role != null)
            {
                result.Add(role.serialID);
            }
        }
        return result;
    }

    /// <summary>
    /// 從隊伍內的資料中，判斷是否此隊伍有含此建構角色(比較RoleSubId)
    /// </summary>
    public bool IsTeamMemberByRoleSidID(int iRoleSidID)
    {
        bool isExisted = false;
        // Scanning continues after a match so that a second copy is logged; the result is still
        // true.
        for (int i = 0; i < member.Length; i++)
        {
            if (member[i] == iRoleSidID)
            {
                if (!isExisted)
                    isExisted = true;
                else
                    Debug.LogError("一個隊伍內存在兩個以上，一樣的RoleSubId");
            }
        }
        return isExisted;
    }

    /// <summary>
    /// 在玩家進行編輯時間，自動設置人物進隊伍
    /// </summary>
    /// <param name="iMembers"></param>
    public void SetTeamMembers(int[] iMembers)
    {
        member = CloneArray(iMembers);
        SetRoleMainList();
    }

    /// <summary>
    /// 設置隊伍是否開啟
    /// </summary>
    /// <param name="_isUse"></param>
    public void SetUseType(bool _isUse)
    {
        isInUse = _isUse;
    }

    /// <summary>
    /// 在我的隊伍中 拿到不屬於任何隊伍的人 (屬於我的角色，但是不屬於我所有隊伍 )
    /// </summary>
    public List<int> Get_NotInTeamMembers()
    {
        List<int> returnList = new List<int>();

        List<RoleMain> RoleList = Singleton<RoleMainModule>.Ins.GetAllRole();
        // Roles are compared against this team's member array only.
        List<int> AlreadyList = new List<int>(member);

        foreach (var role in RoleList)
        {
            if (!AlreadyList.Contains(role.serialID))
            {
                returnList.Add(role.serialID);
            }
        }
        return returnList;
    }

    /// <summary>
    /// 把陣列做出淺層複製
    /// </summary>
    private int[] CloneArray(int[] iInput)
    {
        int[] o = new int[iInput.Length];
        Array.Copy(iInput, o, iInput.Length);
        return o;
    }


    /// <summary>
    /// Resolves IDs with GetRoleByMainID; a later GetAllMember call re-resolves member through the
    /// serial-ID lookup.
    /// </summary>
    public void SetTeamMembersForMelnovel(int[] iMembers)
    {
        member = CloneArray(iMembers);
        SetRoleMainListForMelnovel();
    }

    private void SetRoleMainListForMelnovel()
    {
        for (int i = 0; i < member.Length; i++)
        {
            if (member[i] != -1)
                m_roleMain[i] = Singleton<RoleMainModule>.Ins.GetRoleByMainID(member[i]);
            else
                m_roleMain[i] = null;
        }
    }

    /// <summary>
    /// 隊伍是否正在使用
    /// </summary>
    public bool isInUse
    {
        get;
        private set;
    }

    /// <summary>
    /// 隊伍類型 (冒險隊伍/競技場進攻/競技場防守/神殺眾進攻/神殺眾防守)
    /// </summary>
    public TeamType teamType
    {
        get;
        private set;
    }

    /// <summary>
    /// member starts as all zeros until SetTeamMembers runs.
    /// </summary>
    private RoleMain[] m_roleMain = new RoleMain[RPS_Const.ROLE_COUNT_IN_PVE_TEAM];
    private int[] member = new int[RPS_Const.ROLE_COUNT_IN_PVE_TEAM];
}
