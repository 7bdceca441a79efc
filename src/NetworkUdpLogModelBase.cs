/*
 * Plain data records that NetWorkUdpModule serializes with Newtonsoft JSON into the data part of
 * its UDP log packets. Public fields are written under their own names, so renaming a field
 * changes the JSON key the server receives. The lists start empty so the send loops can iterate
 * them without a null check.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sent as one 980201 packet for PVE_FailKind plus one 980202 packet per role entry.
/// </summary>
public class PVE_FailLog
{

    /// <summary>
    /// (current_scene)   
    /// </summary>
    public PVE_FailKind PVE_FailKind;

    /// <summary>
    ///  （current_scene）
    /// </summary>
    public List<PVE_SkillUsage_ByRole> PVESuccess_SkillUsage_ByRoleList = new List<PVE_SkillUsage_ByRole>();
}
/// <summary>
/// Sent as one 980101 packet for the totals plus one 980102 packet per role entry.
/// </summary>
public class PVESuccessLog
{
    /// <summary>
    /// (current_scene)
    /// </summary>
    public PVESuccess_TotalSkillUsage PVESuccess_TotalSkillUsage;

    /// <summary>
    /// (current_scene)
    /// </summary>
    public List<PVE_SkillUsage_ByRole> PVESuccess_SkillUsage_ByRoleList = new List<PVE_SkillUsage_ByRole>();
}

public class PVE_FailKind
{
    public int SectionId = 0;

    /// <summary>
    /// 1:時間超時
    /// 2:玩家團滅
    /// </summary>
    public int FailType = 0;
}

public class PVESuccess_TotalSkillUsage
{
    public int SectionId = 0;

    public int ActiveSkillsCount = 0;

    public int UltraSkillCount = 0;
}

public class PVE_SkillUsage_ByRole
{
    public int SectionId = 0;
    public int RoleId = 0;
    public int ActiveSkillsCount = 0;
    public int UltraSkillCount = 0;
}

public class ClickLog
{
    public string UIviewName = string.Empty;
    public string BtnObjName = string.Empty;
    public float PosX = 0;
    public float PosY = 0;
}




/// <summary>
/// Serialized alone as the 980203 payload and nested inside the 980204 battle log; BattleType has
/// no default and is written as null when unset.
/// </summary>
public class N_BaseServerInfo// server id : serverid 。
{
    public int SectionID = 0;    // section_id
    public int BattleToken = 0;  // battle_token
    public int BattleTime = 0;   // battle_time
    public string BattleType; // battle_type
}

/// <summary>
/// Each non-null entry becomes its own 980205 packet; Lzt_Equips, SkillInfo and ValueInfo start
/// null and are written as null unless filled in.
/// </summary>
public class N_BaseRoleInfo //battle_token
{
    public int Token = 0;           // Role_Token
    public int RoleInfoID = 0;      // RoleInfoID
    public int Level = 0;           // Level
    public int Star = 0;            // Star
    public int Quality = 0;         // Quality
    public List<N_BaseEquipInfo> Lzt_Equips;// 裝備資訊
    public N_SkillInfo SkillInfo;           // 技能等級資訊
    public N_TotalValueInfo ValueInfo;          // 數值判斷值
}



public class N_BaseEquipInfo
{
    public int EquipID = 0;
    public int Level = 0;
    public int Star = 0;

}

public class N_SkillInfo
{
    public int ActiveSkillLv = 0;   //主動技
    public int LoopSkillLv = 0;     //循環技
    public int AwakeSkillLv = 0;    //覺醒技
    public int Passive1_Lv = 0;     //被動1
    public int Passive2_Lv = 0;     //被動2
}
public class N_TotalValueInfo
{
    public int TotalDmg = 0;        //S1 輸出
    public int TotalTank = 0;       //S2 承傷
    public int TotalHeal = 0;       //S3 治療
}

/// <summary>
/// 角色檢查
/// </summary>
public class N_CheckRoleInfo
{
    public N_BaseServerInfo ServerInfo = new N_BaseServerInfo();
    public List<N_BaseRoleInfo> RoleInfos = new List<N_BaseRoleInfo>(); //要用RoleToken辨識，所以就不用順俅
}

/// <summary>
/// 戰鬥Log
/// </summary>
public class N_BattleLog
{
    /// <summary>
    /// Serialized together with BattleLog as a single 980204 payload.
    /// </summary>
    public N_BaseServerInfo ServerInfo = new N_BaseServerInfo();
    public string BattleLog = string.Empty;         //本攻打過程中，所有重要的事件Log，塞到這字串
}
