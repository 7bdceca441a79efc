/*
 * Keeps the player's teams keyed by TeamType and reports which team is in use, a team's fight
 * power and the order of its members. AddPVETeam registers each TeamType once after packing its
 * member IDs. The getters expect the team to have been added first, and otherwise log an error or
 * return null. SetPVETeamInUse leaves only one team flagged in use, which GetPVE_InUseTeam relies
 * on. GetPVPTeam and GetWuDouPvPTeam read fixed slots straight from the dictionary.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 隊伍管理
/// </summary>
public class TeamModule : DataModuleBase
{
    public static TeamModule Ins { get { return Singleton<TeamModule>.Ins; } }
    /// <summary>所有的隊伍名稱及隊伍檔案</summary>
    Dictionary<TeamType, Team> m_allTeam = new Dictionary<TeamType, Team>();

    /// <summary>
    /// Write cursor for the packing loop in AddPVETeam; it must be 0 on entry and is reset after
    /// each use.
    /// </summary>
    private int _count;

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    /// <summary>
    /// 利用編號新增PVE隊伍
    /// </summary>
    /// <param name="iTeamNumber">編號</param>
    /// <param name="iRoleSerialID">成員的角色ID</param>
    /// <param name="iIsTeamInUse">是否是被使用的陣型</param>
    public void AddPVETeam(int iTeamNumber, int[] iRoleSerialID, int iIsTeamInUse)
    {
        if (!Enum.IsDefined(typeof(TeamType), iTeamNumber))
        {//如果編號不存在，則引發錯誤
            UnityEngine.Debug.LogError(typeof(TeamModule).ToString() + "執行AddTeam時，teamNumber尚未定義");
        }
        if (iRoleSerialID == null)
        {
            UnityEngine.Debug.LogError(typeof(TeamModule).ToString() + "執行的AddTeam時，iRoleSubIds陣列是null");
            return;
        }
        // The length must match RPS_Const.ROLE_COUNT_IN_PVE_TEAM exactly, and empty slots are
        // passed as -1 rather than left out.
        if (iRoleSerialID.Length != RPS_Const.ROLE_COUNT_IN_PVE_TEAM)
        {//如果隊伍內並不是六人，則引發錯誤，且不允許新增
            UnityEngine.Debug.LogError("隊伍內人數應該要有" + RPS_Const.ROLE_COUNT_IN_PVE_TEAM + "人，目前只有" + iRoleSerialID.Length + "人");
            return;
        }
        int[] newRoleSubIds = new int[iRoleSerialID.Length];
        Array.Copy(iRoleSerialID, newRoleSubIds, iRoleSerialID.Length);
        // Packs real IDs to the front in their original order and fills the rest with -1. Each
        // slot is cleared first and the next real ID is written at _count, which never passes i,
        // while values are read from iRoleSerialID. Example: [-1,5,-1,7,8,-1] becomes
        // [5,7,8,-1,-1,-1].
        for (int i = 0; i < iRoleSerialID.Length; i++)
        {
            newRoleSubIds[i] = -1;
            if (iRoleSerialID[i] != -1)
            {
                newRoleSubIds[_count] = iRoleSerialID[i];
                _count++;
            }
        }
        _count = 0;
        Team newTeam = new Team(iTeamNumber, newRoleSubIds, iIsTeamInUse);

        // A TeamType can be registered only once; a second add is logged and the existing team is
        // kept.
        if (!IsPVETeamExist((TeamType)iTeamNumber))
        {
            m_allTeam.Add((TeamType)iTeamNumber, newTeam);
        }
        else
        {
            UnityEngine.Debug.LogError("無法新增(註冊)隊伍，因為隊伍List清單內已經存在名子為" + ((TeamType)iTeamNumber).ToString() + "的隊伍");
        }
    }

    /// <summary>
    /// 取得被使用的"隊伍"
    /// </summary>
    /// <returns>被使用的PVE隊伍</returns>
    public Team GetPVE_InUseTeam()
    {
        Team returnTeam = null;
        // Returns the first in-use team in dictionary order; each further in-use team only logs an
        // error. Returns null when no team is flagged.
        foreach (Team ie in m_allTeam.Values)
        {
            if (ie.isInUse)
            {
                if (returnTeam == null)
                {
                    returnTeam = ie;
                }
                else
                {
                    UnityEngine.Debug.LogError("錯誤 使用中的隊伍 大於一");
                }
            }
        }
        if (returnTeam == null)
        { UnityEngine.Debug.Log("沒有隊伍被設定使用中"); }
        return returnTeam;
    }

    /// <summary>取得使用中戰力</summary>
    /// <returns>Power</returns>
    public int GetFightPower_InUseTeam()
    {
        Team inUseTeam = GetPVE_InUseTeam();
        // With no team in use, the power is 0.
        if (inUseTeam == null)
        { return 0; }
        return GetFightPowerBy(inUseTeam.teamType);
    }

    /// <summary>取得隊伍戰力</summary>
    /// <param name="iTeamType">隊伍列舉</param>
    /// <returns>power</returns>
    public int GetFightPowerBy(TeamType iTeamType)
    {
        int iRetPower = 0;
        if (IsPVETeamExist(iTeamType))
        {
            // Power of the team's members as computed by BattleValueInterFace; a missing team
            // gives 0.
            iRetPower = BattleValueInterFace.GetRolesPower(GetPVETeam(iTeamType).GetAllMember());
        }
        return iRetPower;
    }

    #region 判斷隊伍
    /// <summary>
    /// 判斷指定隊伍是否存在
    /// </summary>
    /// <param name="iTeamType">隊伍列舉</param>
    /// <returns>是否存在</returns>
    public bool IsPVETeamExist(TeamType iTeamType)
    {
        return m_allTeam.ContainsKey(iTeamType) ? true : false;
    }
    #endregion

    /// <summary>
    /// 取得指定的PVE隊伍
    /// </summary>
    /// <param name="iTeamType">隊伍列舉</param>
    /// <returns></returns>
    public Team GetPVETeam(TeamType iTeamType)
    {// 注意 ! ! ! 指定的隊伍型態，需要先被C#程式add
        // A missing team logs an error and returns null, so callers must check for null.
        if (IsPVETeamExist(iTeamType))
        {
            return m_allTeam[iTeamType];
        }
        UnityEngine.Debug.LogError("要取得的隊伍並未先被Add, (null) --- " + iTeamType);
        return null;
    }

    /// <summary>
    /// 將指定的PVE隊伍設為使用中，其他隊伍設為未使用
    /// </summary>
    /// <param name="iTeamType">隊伍列舉</param>
    /// <returns>是否設定成功</returns>
    public bool SetPVETeamInUse(TeamType iTeamType)
    {
        // A missing team returns false without changing any flags.
        if (!IsPVETeamExist(iTeamType))
        {
            return false;
        }
        Team targetTeam = GetPVETeam(iTeamType);
        // Every team is cleared first, so afterwards only the target is in use.
        foreach (Team ie in m_allTeam.Values)
        {
            ie.SetUseType(false);
        }
        targetTeam.SetUseType(true);
        return true;
    }

    /// <summary>取得PVE隊伍總數</summary>
    /// <returns>數量</returns>
    public int GetAllPVETeamCount() {
        return m_allTeam.Count;
    }
    
    /// <summary>
    /// 取得PVP隊伍
    /// </summary>
    /// <returns></returns>
    public Team GetPVPTeam()
    {
        // The PVP team is the PVE6 slot; the Dictionary indexer throws KeyNotFoundException if
        // that slot has not been added.
        return m_allTeam[TeamType.PVE6];
    }

    /// <summary>取得無雙PvP隊伍</summary>
    /// <returns>隊伍</returns>
    public Team GetWuDouPvPTeam() {
        // Throws KeyNotFoundException if WuDouPVP has not been added.
        return m_allTeam[TeamType.WuDouPVP];
    }

    /// <summary>
    /// 將隊伍照戰鬥位置排列
    /// </summary>
    /// <param name="iMembers"></param>
    /// <returns></returns>
    public List<RoleMain> SortTeamPos(List<RoleMain> iMembers)
    {
        if (iMembers == null)
        {
            UnityEngine.Debug.LogError("要排序的隊伍為空請檢查~!!");
            return null;
        }

        List<RoleMain> oTeamMembers = new List<RoleMain>();
        List<RoleMain> lztMembers = new List<RoleMain>();
        foreach (RoleMain ieRole in iMembers)
        {
            // Drops null roles and roles missing their data or info settings before sorting.
            if (ieRole != null && ieRole.RoleDataSetting != null && ieRole.InfoSetting != null)
            {
                lztMembers.Add(ieRole);
            }
        }
        //並且由小至大排列
        lztMembers = Singleton<RoleMainModule>.Ins.GetSortPosForTeam(lztMembers);
        // The ordering comes entirely from RoleMainModule.GetSortPosForTeam, and the list created
        // earlier is discarded.
        oTeamMembers = lztMembers;
        return oTeamMembers;
    }

    public List<int> GetLzt_AllTeamRoleBySortSID()
    {
        List<int> lzt_IsRet = new List<int>(25);
        // Visits TeamType values 1 to 5; each missing team logs an error in GetPVETeam and is
        // skipped.
        for (int teamNumber = 5, i = 1; i <= teamNumber; i++)
        {
            Team t = GetPVETeam((TeamType)i);
            if (t != null)
            {
                lzt_IsRet.AddRange(t.GetAllMemberSID());
            }
        }

        // 去除重複的序號
        HashSet<int> i_hashSet = new HashSet<int>(lzt_IsRet);
        // The set removes the serial IDs of roles that sit in several teams. Its order is
        // undefined, which is why the sort follows. Example: teams [3,1] and [1,4] give [1,3,4].
        lzt_IsRet.Clear();
        lzt_IsRet.AddRange(i_hashSet);

        // 將角色由小到大排序
        lzt_IsRet.Sort();

        return lzt_IsRet;
    }
}
