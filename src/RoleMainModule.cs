/*
 * Keeps the player's owned roles in one list plus hash sets of their main IDs, serial IDs and info
 * IDs, and answers lookups, ownership checks, filtering and sorting over them. Server role packets
 * enter through SetServerRole. An unknown serial ID goes to AddServerRole, which checks the IDs
 * and registers the role in the list and in the main-ID and serial-ID sets. A known serial ID is
 * updated in place by SetRole. Both paths can re-derive destiny skills through
 * CheckRoleDestinyForSkill. ID lookups share a single-slot cache over a scan that accepts only a
 * unique match, and the info-ID set is rebuilt from the list on demand rather than kept up to date
 * on add.
 */
using RPSUtility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Convert = RPSUtility.Convert;

public class RoleMainModule : DataModuleBase {
    /// <summary>
    /// Gives access to the shared instance held by Singleton, which is how every other module
    /// reaches this one.
    /// </summary>
    public static RoleMainModule Ins { get { return Singleton<RoleMainModule>.Ins; } }

    /// <summary>
    /// Single-slot lookup cache shared by the main ID, serial ID, piece ID and info ID lookups. It
    /// is keyed by the number, and a cached role is reused only while it still matches the
    /// predicate of the lookup asking for it.
    /// </summary>
    private CacheTargetRole m_cacheTargetRole;
    /// <summary>
    /// Master list of owned roles. GetAllRole hands out this same list, so anything a caller does
    /// to it, such as sorting, changes the module's own order.
    /// </summary>
    private List<RoleMain> m_lzt_OwnRole;
    /// <summary>
    /// Holds only main IDs added by AddServerRole or swapped in by a transfer; nothing here removes
    /// a role, so entries only grow or get replaced.
    /// </summary>
    private HashSet<int> m_hashSet_RoleMainID;
    private HashSet<int> m_hashSet_RoleSID;
    /// <summary>
    /// Unlike the other two sets, nothing adds to this one when a role is added;
    /// GetLzt_AllRoleInfoID rebuilds it from the list.
    /// </summary>
    private HashSet<int> m_hashSet_RoleInfoID;
           
    public override void OnDataModuleMessage(params object[] iObjects) { }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack) { }

    #region Initial
    /// <summary>
    /// Creates every collection the module uses. All other members dereference them, so this must
    /// run before any server data arrives. The 20 is only a starting capacity.
    /// </summary>
    private void Start() {        
        m_hashSet_RoleInfoID = new HashSet<int>();
        m_hashSet_RoleMainID = new HashSet<int>();
        m_hashSet_RoleSID = new HashSet<int>();
        m_lzt_OwnRole = new List<RoleMain>(20);
        m_cacheTargetRole = new CacheTargetRole();        
    }

    /// <summary>
    /// Stores each owned role's power under its serial ID in the network module's map, then sends
    /// one packet listing every entry of that map.
    /// </summary>
    public void SendAllRoleFightingForce_AndSetDataStruct() {
        //玩家角色戰力
        List<RoleMain> roles = GetAllRole();
        foreach (var item in roles) {
            int roleForec = BattleValueInterFace.GetRolesPower(item);
            int sid = item.serialID;
            // Serial ID -1 marks a role with no server identity, so it gets no entry.
            if (sid == -1) { continue; }
                        
            // Only serial IDs missing from the map are added. A role already present keeps the
            // power stored on an earlier call, and entries from earlier calls are sent again.
            if (!Singleton<NetWorkModule>.Ins.RoleSeiralID_To_RolePower.ContainsKey(sid)){                
                Singleton<NetWorkModule>.Ins.RoleSeiralID_To_RolePower.Add(sid, roleForec);
            }            
        }

        com.teldatia.game.protobuf.SetRoleForcePacket packet = new com.teldatia.game.protobuf.SetRoleForcePacket();
        foreach (var item in Singleton<NetWorkModule>.Ins.RoleSeiralID_To_RolePower) {            
            packet.roleForceClass.Add(new com.teldatia.game.protobuf.RoleForceClass() {
                roleSid = item.Key, force = item.Value
            });
        }
        // An empty map sends nothing.
        if (packet.roleForceClass.Count> 0) {
            Singleton<NetWorkModule>.Ins.SendPacket(packet, null, false);
        }
    }
    #endregion

    #region LzT_OwnRole
    /// <summary>
    /// Returns a new list in the master list's order, so callers can change it without touching the
    /// module's state.
    /// </summary>
    private List<RoleMain> GetLzt_OwnRolePredicate(Func<RoleMain, bool> iPredicate) {
        List<RoleMain> newRoleList = new List<RoleMain>(m_lzt_OwnRole.Count);
        foreach (RoleMain role in m_lzt_OwnRole) {
            if (iPredicate(role)) {
                newRoleList.Add(role);
            }
        }
        return newRoleList;
    }

    /// <summary>
    /// Stops at the first match; an empty list gives false.
    /// </summary>
    private bool IsTrueByPredicateCase(Func<RoleMain, bool> iPredicate) {
        foreach (RoleMain role in m_lzt_OwnRole) {
            if (iPredicate(role)) {
                return true;
            }
        }
        return false;
    }
    #endregion   

    #region Server Data    
    private int[] ConvertSkillClz(com.teldatia.game.protobuf.SkillClass iSkillClz) {
        return Convert.ToSkillLvArray(iSkillClz);
    }

    /// <summary>
    /// Adds or updates each role without the destiny check on new roles, then clears the new state
    /// of each one, since these roles come from the initial load and not from a fresh gain.
    /// </summary>
    public void InitialAllRole(List<com.teldatia.game.protobuf.RoleClass> iLzt_RoleClz) {
        for (int i = 0; i < iLzt_RoleClz.Count; i++) {
            RoleMain roleMain = SetServerRole(iLzt_RoleClz[i], false);
            roleMain.OffNewState();
        }
    }

    /// <summary>
    /// Branches on the serial ID. An unknown roleSid 42 is added through AddServerRole, with the
    /// destiny check unless iNeedCalDes is false. A known 42 gets its star, exp and skills
    /// overwritten and its destiny skills rechecked every time, whatever iNeedCalDes says.
    /// </summary>
    public RoleMain SetServerRole(com.teldatia.game.protobuf.RoleClass iRoleClz, bool iNeedCalDes = true) {
        if (!IsOwnedRolebySID(iRoleClz.roleSid)) {
            return AddServerRole(iRoleClz, iNeedCalDes);
        } else {
            RoleMain role = GetRoleBySerialID(iRoleClz.roleSid);
            SetRole(role, iRoleClz);
            CheckRoleDestinyForSkill(role);
            return role;
        }
    }

    /// <summary>
    /// 當目標封包中的RoleInfoID不同，請使用此方法
    /// </summary>
    /// <param name="iTargetRole"></param>
    /// <param name="iRoleClz"></param>
    public void TargetRoleOnTransfer(RoleMain iTargetRole, com.teldatia.game.protobuf.RoleClass iRoleClz) {        
        // The main-ID set has to follow the new ID. Otherwise IsOwnedRolebyMainID would still
        // report the old one and AddServerRole would reject a later role carrying it.
        ReplaceTargetValue_RoleMainIDHashSet(iTargetRole.RoleMainID, iRoleClz.roleID);
        SetRole(iTargetRole, iRoleClz);
        iTargetRole.OnTransferRoleMainID(iRoleClz.roleID);
        // The cleared set has count 0, which differs from the list count whenever a role is owned,
        // so the next info-ID query rebuilds it.
        m_hashSet_RoleInfoID.Clear();
        CheckRoleDestinyForSkill(iTargetRole);
    }

    /// <summary>
    /// Returns one entry per packet in packet order. An entry can be null when AddServerRole
    /// rejects that packet, and an empty input only logs a warning.
    /// </summary>
    public List<RoleMain> SetServerRoles(List<com.teldatia.game.protobuf.RoleClass> iRoleClassList) {
        List<RoleMain> AddedRoleList = new List<RoleMain>(iRoleClassList.Count);
        if (iRoleClassList.Count == 0) {
            Debug.LogWarning("欲新增的角資料長度為0");
            return AddedRoleList;
        }

        for (int i = 0; i < iRoleClassList.Count; i++) {
           AddedRoleList.Add(SetServerRole(iRoleClassList[i]));            
        }
        return AddedRoleList;
    }

    /// <summary>
    /// Copies only star level, exp and skill levels. Serial and main IDs stay as they are, which is
    /// why a transfer needs its own ID handling.
    /// </summary>
    private void SetRole(RoleMain iTargetRole, com.teldatia.game.protobuf.RoleClass iRoleClz) {
        iTargetRole.StarLv = iRoleClz.roleStar;
        iTargetRole.Exp = iRoleClz.roleExp;
        iTargetRole.SetSkillData(ConvertSkillClz(iRoleClz.skillsLV));
    }

    /// <summary>
    /// Rejects a packet, logging an error and returning null, when either ID is zero or negative,
    /// when the serial ID is already owned, or when the main ID is already owned. For example,
    /// roleSid 7 with roleID 0 fails the first check.
    /// </summary>
    private RoleMain AddServerRole(com.teldatia.game.protobuf.RoleClass iRoleClz, bool iNeedCalDes = true) {
        int serialID = iRoleClz.roleSid;
        int roleMainID = iRoleClz.roleID;
        if (serialID <= 0 || roleMainID <= 0) {
            Debug.LogError("RoleMain資料生成異常，SerialID : " + serialID + ", RoleMainID : " + roleMainID);
            return null;
        }

        if (IsOwnedRolebySID(serialID)) {
            Debug.LogError("新增角色 RoleSID : " + serialID + "(RoleMainID : " + roleMainID + ")時，" +
                           "本地已擁有的角色 RoleSID : " + serialID + "(RoleMainID : " + GetRoleBySerialID(serialID).RoleMainID + ")");
            return null;
        }

        if (IsOwnedRolebyMainID(roleMainID)){
            int target_roleSerialID = GetRoleByMainID(roleMainID).serialID;
            Debug.LogError("新增角色 RoleMainID: " + roleMainID + "(RoleSID: " + serialID + ")時，" +
                           "本地已擁有的角色 RoleMainID : " + roleMainID + "(RoleSID : " + target_roleSerialID + ")");
            return null;
        }

        // The role is registered in the list and both sets together, so the sets stay in step with
        // the list for roles added here.
        RoleMain role = new RoleMain(iRoleClz);
        m_lzt_OwnRole.Add(role);
        m_hashSet_RoleMainID.Add(roleMainID);
        m_hashSet_RoleSID.Add(serialID);
        if (iNeedCalDes) {
            CheckRoleDestinyForSkill(role);
        }        
        return role;
    }

    /// <summary>
    /// Builds a packet from the role's current state and applies it back through SetRole. Below
    /// full star the packet's star goes up by one, so a 3-star role becomes 4 and 4 is returned. At
    /// full star the same values are re-applied. The role comes from GetRoleByInfoID, so for an
    /// info ID the player doesn't own, the change lands on a fresh initial role that is not in the
    /// list.
    /// </summary>
    public int OnPromoteRoleStarBy(int iRoleInfoID, out bool iOut_IsFullStarBeforePromote) {
        RoleMain target = GetRoleByInfoID(iRoleInfoID);
        iOut_IsFullStarBeforePromote = target.IsFullStar();
        if (target != null) {            
            com.teldatia.game.protobuf.RoleClass newRoleClz = Convert.ToRoleClass(target);
            if (!iOut_IsFullStarBeforePromote) {
                //滿星不+1，而是取滿星時的狀態值
                newRoleClz.roleStar += 1;

            }

            SetRole(target, newRoleClz);
        }
        return target.StarLv;
    }

    #endregion

    #region Get Properties
    #region PreCodeFunction   
    /// <summary>
    /// Returns null when no role or more than one role matches, so an ambiguous key never resolves
    /// to an arbitrary role.
    /// </summary>
    private RoleMain GetTargetRoleMain(Func<RoleMain, bool> iPredicate) {        
        List<RoleMain> targetRoleList = GetLzt_OwnRolePredicate(iPredicate);
        return targetRoleList.Count == 1 ? targetRoleList[0] : null;
    }

    /// <summary>
    /// The new ID goes in only if the old one was present, so a role never registered in the set
    /// stays unregistered.
    /// </summary>
    private void ReplaceTargetValue_RoleMainIDHashSet(int iOldRoleMainID , int iNewRoleMainID) {
        if (m_hashSet_RoleMainID.Remove(iOldRoleMainID)) {
            m_hashSet_RoleMainID.Add(iNewRoleMainID);
        }
    }

    #endregion

    #region Cache Technology
    /// <summary>
    /// Searches again when the key changes, when the cached result is null, or when the cached role
    /// no longer matches the given predicate.
    /// </summary>
    private RoleMain GetCacheRole(int iIdentifyValueID, Func<RoleMain, bool> iIfChangeCacheEvent) {        
        // The key is shared by all four lookup kinds, so the predicate check is what keeps them
        // apart. For example, GetRoleByMainID(5) caches role A. A later GetRoleBySerialID(5) sees
        // the same key, but A's serialID is not 5, so it searches again and overwrites the slot.
        if (m_cacheTargetRole.IdentifyValue != iIdentifyValueID || m_cacheTargetRole.CacheRole == null || !iIfChangeCacheEvent(m_cacheTargetRole.CacheRole)) {
            m_cacheTargetRole.IdentifyValue = iIdentifyValueID;
            m_cacheTargetRole.CacheRole = GetTargetRoleMain(iIfChangeCacheEvent);
        }
        return m_cacheTargetRole.CacheRole;
    }

    /// <summary>
    /// <para/>※此方法為查無資料時，回傳null，告知資料擷取異常!
    /// </summary>
    /// <param name="iRoleMainID"></param>
    /// <returns></returns>
    public RoleMain GetRoleByMainID(int iRoleMainID) {
        RoleMain targetRole = GetCacheRole(iRoleMainID, iRole => iRole.RoleMainID.Equals(iRoleMainID));
        if (targetRole == null) {
            Debug.LogWarning("執行GetRoleByMainID時，不擁有對應角色 roleMainID : " + iRoleMainID);
        }
        return targetRole;
    }
    /// <summary>
    /// <para/>※此方法為查無資料時，回傳null，告知資料擷取異常!
    /// </summary>
    /// <param name="iRoleSerialID"></param>
    /// <returns></returns>
    public RoleMain GetRoleBySerialID(int iRoleSerialID) {
        RoleMain targetRole = GetCacheRole(iRoleSerialID, iRole => iRole.serialID.Equals(iRoleSerialID));
        if (targetRole== null) {
            Debug.LogWarning("執行GetRoleBySerialID時，不擁有對應角色 serialID : " + iRoleSerialID);
        }
        return targetRole;
    }

    public RoleMain GetRoleByPieceID(int iPieceID) {
        // When no owned role uses this piece ID, it falls back to a new initial role built from
        // the settings row keyed by that piece ID. That role is not in the owned list.
        RoleMain targetRole = GetCacheRole(iPieceID, iRole => iRole.InfoSetting.roleShred.Equals(iPieceID));
        if (targetRole == null) {
            RoleInfoData roleInfo = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleInfoData>(ExcelEnum.RoleInfoData.roleShred, iPieceID);
            targetRole = RoleMain.GetInitialRole(roleInfo);
        }
        return targetRole;
    }

    /// <summary>
    /// <para/>※此方法會回傳預設值，只是透過此方法無法得知真正擁有的數量。<para/>
    /// ※如查無資料，回傳初始化角色
    /// </summary>
    public RoleMain GetRoleByInfoID(int iRoleInfo) {
        // Falls back to an initial role built from the settings row with that roleID, so callers
        // always get a role and must use IsOwnedRolebyInfoID to tell whether it is owned.
        RoleMain targetRole = GetCacheRole(iRoleInfo, iRole => iRole.IsSameRoleInfo(iRoleInfo));
        if (targetRole == null) {
            targetRole = RoleMain.GetInitialRole(ExcelEnum.RoleInfoData.roleID, iRoleInfo);
        }
        return targetRole;
    }
    #endregion

    #region Unregistration Technology
    /// <summary>
    /// <para/>※如查無資料，回傳null
    /// </summary>
    public RoleMain GetRoleByTipInfoMainID(int iTipInfoMainID) {
        // Scans the list directly without the cache and takes the first match, even if several
        // roles share the tip info.
        RoleMain role = null;
        for (int i = 0; i < m_lzt_OwnRole.Count; i++) {
            if (m_lzt_OwnRole[i].RoleDataSetting.tipInfo.roleID == iTipInfoMainID) {
                role = m_lzt_OwnRole[i];
                break;
            }                
        }

        if (role == null) {
            Debug.LogWarning("執行GetRoleByTipInfoMainID時，不擁有對應角色 iTipInfoMainID : " + iTipInfoMainID);
        }
        return role;
    }

    /// <summary>
    /// <para/>此方法為預覽角色顯示，與伺服器資料並不同步。
    /// </summary>
    public RoleMain GetRoleByPreview(int iRoleShedItemId) {
        // Builds a temporary Item from the shard item ID and converts it. The result never enters
        // the owned list.
        Item targetItem = new Item(iRoleShedItemId, -1);
        return Convert.ToRoleMain(targetItem);
    }

    #endregion

    #region Other Technology

    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public List<RoleMain> GetAllRole() {
        return m_lzt_OwnRole;
    }

    public void CheckAllRoleDesSkill() {
        if (m_lzt_OwnRole == null) { return; }
        foreach (var item in m_lzt_OwnRole) {
            // Re-derives destiny skills for each owned role, for example after destiny state
            // changes elsewhere.
            CheckRoleDestinyForSkill(item);
        }
    }

    private HashSet<int> GetLzt_AllRoleInfoID() {
        // The set is rebuilt when its count differs from the list count. A transfer clears it so
        // the next call rebuilds it.
        if (m_hashSet_RoleInfoID.Count != m_lzt_OwnRole.Count) {
            HashSet<int> newHashSet = new HashSet<int>();
            for (int i = 0; i < m_lzt_OwnRole.Count; i++) {
                newHashSet.Add(m_lzt_OwnRole[i].RoleInfoID);
            }
            m_hashSet_RoleInfoID = newHashSet;
        }
        return m_hashSet_RoleInfoID;
    }

    public bool IsOwnedRolebyMainID(int iRoleMainID) {
        return isExistInHashSet(iRoleMainID, m_hashSet_RoleMainID);
    }

    public bool IsOwnedRolebySID(int iRoleSeirialID) {
        return isExistInHashSet(iRoleSeirialID, m_hashSet_RoleSID );
    }

    public bool IsOwnedRolebyInfoID(int iRoleInfoID) {
        return isExistInHashSet(iRoleInfoID, GetLzt_AllRoleInfoID());
    }

    /// <summary>
    /// <para/>此方法用來檢查傳入的ID是否存在於對應HashSet上
    /// </summary>    
    private bool isExistInHashSet(int iValue, HashSet<int> iHashSet) {
        // Zero and negative IDs count as not owned without checking the set, so sentinel values
        // such as -1 never match.
        if (iValue <= 0) { return false; }
        return iHashSet.Contains(iValue);
    }

    public List<RoleMain> GetRoleUnInclude(IEnumerable<RoleMain> iIEnumerable_BeAssignRole) {
        // LINQ Except compares with RoleMain's equality and also drops repeated entries from the
        // result.
        return new List<RoleMain>(m_lzt_OwnRole.Except(iIEnumerable_BeAssignRole));
    }

    /// <summary>
    /// <para/>依照每個條件依序搜索
    /// <para/>※此處的排序邏輯，是先比對iInputOrgRoleMainList中的目標Role屬性，可參照原先存在的角色總覽
    /// </summary>
    public List<RoleMain> GetRoleMainSort(List<RoleMain> iInputOrgRoleMainList, List<eSexType> iCondition_Sex = null,
                                                                                List<eAttributeType> iCondition_Atk = null,
                                                                                List<eRoleSort> iCondition_Hero = null,
                                                                                List<eJobData> iConditon_Job = null,
                                                                                List<eAttributes> iCondition_Ele = null,
                                                                                List<eActiveSkillType> iCondition_Activeskill = null,
                                                                                eSequenceCondition iSequenceCondition = eSequenceCondition.LV,
                                                                                eSequenceOrder iSequenceOrder = eSequenceOrder.Down) {
        if (iInputOrgRoleMainList == null || iInputOrgRoleMainList.Count == 0) { return new List<RoleMain>(); }
        // The None values are replaced with fighting power and descending order before sorting.
        if (iSequenceCondition == eSequenceCondition.None) { iSequenceCondition = eSequenceCondition.FightingPower; }
        if (iSequenceOrder == eSequenceOrder.None) { iSequenceOrder = eSequenceOrder.Down; }
                
        List<RoleMain> _result_RoleList = new List<RoleMain>();        
        // Filters first and then sorts. The sort runs on this new list, so the caller's list keeps
        // its order.
        _result_RoleList.AddRange(GetRoleMainOnlySort(iInputOrgRoleMainList, iCondition_Sex, iCondition_Atk, iCondition_Hero, iConditon_Job, iCondition_Ele, iCondition_Activeskill));
        _result_RoleList = GetRoleMainOnlyOrder(_result_RoleList, iSequenceCondition, iSequenceOrder);
        return _result_RoleList;        
    }

    /// <summary>
    /// <para/>只篩選目標RoleMain，不排序
    /// </summary>
    public List<RoleMain> GetRoleMainOnlySort(List<RoleMain> iRoleList, List<eSexType> iCondition_Sex = null,
                                                                        List<eAttributeType> iCondition_Atk = null,
                                                                        List<eRoleSort> iCondition_Hero = null,
                                                                        List<eJobData> iConditon_Job = null,
                                                                        List<eAttributes> iCondition_Ele = null,
                                                                        List<eActiveSkillType> iCondition_Activeskill = null) {
        if (iRoleList == null || iRoleList.Count == 0) { return new List<RoleMain>(); }
        if (iCondition_Sex == null) { iCondition_Sex = new List<eSexType>(); }
        if (iCondition_Atk == null) { iCondition_Atk = new List<eAttributeType>(); }
        if (iCondition_Hero == null) { iCondition_Hero = new List<eRoleSort>(); }
        if (iConditon_Job == null) { iConditon_Job = new List<eJobData>(); }
        if (iCondition_Ele == null) { iCondition_Ele = new List<eAttributes>(); }
        if (iCondition_Activeskill == null) { iCondition_Activeskill = new List<eActiveSkillType>(); }
                
        List<RoleMain> _result_RoleList = new List<RoleMain>();        
        // Any empty condition list except sex gives an empty result, so an empty list here means
        // "match nothing". An empty sex list checks no sex.
        if (iCondition_Atk.Count == 0 || iCondition_Hero.Count == 0 || iConditon_Job.Count == 0 || iCondition_Ele.Count == 0 || iCondition_Activeskill.Count == 0) { return _result_RoleList; }

        foreach (RoleMain role in iRoleList) {
            if(iCondition_Sex.Count > 0 && !iCondition_Sex.Contains((eSexType)(role.InfoSetting.sex))) { continue; }
            // Takes the last digit of the attribute type ID minus one as the enum value. For
            // example, ID 23 gives 23 % 10 - 1 = 2.
            if(!iCondition_Atk.Contains((eAttributeType)(role.InfoSetting.roleAttributeType.roleAttributeTypeID % 10 - 1))) { continue; }
            if(!iCondition_Hero.Contains((eRoleSort)(role.InfoSetting.roleSort))) { continue; }
            if(!iConditon_Job.Contains((eJobData)(role.InfoSetting.jobType.enumNum))) { continue; }
            if(!iCondition_Ele.Contains((eAttributes)(int)(role.RoleDataSetting.element.elementType))) { continue; }

            List<eActiveSkillType> _activeSkillList = Logic.GetSkillUsageType(role.GetSkill(SkillEnum.eSkillType.active));
            // The skill test applies only when fewer than all active skill types are selected. For
            // an int-based enum GetHashCode gives the underlying value, so a full selection skips
            // the test and lets roles with no matching skill through.
            if (iCondition_Activeskill.Count < eActiveSkillType.Max.GetHashCode()) {
                bool _isSkill = false;
                // A role passes when any of its active skill usage types is in the selected list.
                foreach (var item in _activeSkillList) {
                    if (iCondition_Activeskill.Contains(item)) { _isSkill = true; break; }
                }
                if (!_isSkill) { continue; }
            }
                       
            _result_RoleList.Add(role);
        }
        return _result_RoleList;
    }

    /// <summary>
    /// <para/>只排序，不篩選
    /// </summary>
    public List<RoleMain> GetRoleMainOnlyOrder(List<RoleMain> iRoleList, eSequenceCondition iSequenceCondition = eSequenceCondition.LV, eSequenceOrder iSequenceOrder = eSequenceOrder.Down) {
        if (iRoleList == null || iRoleList.Count == 0) { return new List<RoleMain>(); }
        
        SrotHeroOrder sortHero = new SrotHeroOrder(iSequenceCondition, iSequenceOrder);
        // Sorts the given list in place and returns that same list, so passing GetAllRole reorders
        // the module's own list.
        iRoleList.Sort(sortHero);
        return iRoleList;
    }    

    public void GetRoleSequenceUIView(eSequenceRoleView ieSequenceRoleView, Action<List<RoleMain>> iCallback, bool iIsNeedSort) {
        List<RoleMain> _rolemain = new List<RoleMain>();        
        // A view value other than these two leaves the list empty. The result is always ordered by
        // level, descending.
        switch (ieSequenceRoleView) {
            case eSequenceRoleView.CharacterGrowth: _rolemain.AddRange(Singleton<RoleMainModule>.Ins.GetAllRole()); break;
            case eSequenceRoleView.Costum:          _rolemain.AddRange(Singleton<PreviewModule>.Ins.GetAllRoleList()); break;
        }
        GetRoleSequenceUIView(_rolemain, iCallback, eSequenceCondition.LV, eSequenceOrder.Down);
    }

    public void GetRoleSequenceUIView(List<RoleMain> iRoleMain, Action<List<RoleMain>> iCallback, eSequenceCondition iCondition = eSequenceCondition.LV, eSequenceOrder iOrder = eSequenceOrder.Down) {
        // The loading indicator is turned on here and turned off only in the callback that runs
        // once the UI is created.
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<RoleSequence_UIView_CBT2>("Role0_team_Filter", iUIView => { Singleton<LoadingViewModule>.Ins.Loading(false, false); }, iRoleMain, iCallback, iCondition, iOrder);
    }

    public Skill GetNewSkill(RoleMain iTargetRole) {
        Skill[] skills = iTargetRole.GetUpgardeSkills();
        Skill newSkill = null;
        // Scans all upgrade skills and keeps the last one whose required quality equals the role's
        // quality setting, or null if none does.
        for (int i = 0; i < skills.Length; i++) {
            if (skills[i].ReqRoleQuality == iTargetRole.RoleDataSetting.quality) {
                newSkill = skills[i];
            }
        }
        return newSkill;
    }
    #endregion

    #region UI Logic
    public bool IsRedDotOpen() {
        // True as soon as one owned role shows a red dot.
        return IsTrueByPredicateCase(iRole => iRole.IsRedDot());
    }
    #endregion
    #endregion

    #region Data Function
    public RoleMain[] Get_CloneNewRoleMain(RoleMain[] iRoleMain) {
        // A null or empty input logs an error and returns null. Null entries are skipped, so the
        // result can be shorter than the input.
        if (iRoleMain == null || iRoleMain.Length == 0) {
            Debug.LogError("RoleMain == NULL || RoleMain.Length == 0");
            return null;
        }
        
        List<RoleMain> clonelist = new List<RoleMain>();        
        foreach (var item in iRoleMain) {
            if (item == null) { continue; }
            clonelist.Add(item.Clone());            
        }        
        return clonelist.ToArray();
    }

    public List<RoleInfoData> GetRoleInfoData_PlayerDontOwnedRole() {                 
        // Settings rows with initialRoleMainID above -1, minus the info settings of owned roles,
        // compared by RoleInfoData equality.
        List<RoleInfoData> _allRoleInfo_IsOwnedRole = new List<RoleInfoData>(GetAllRole().Select(iRole => iRole.InfoSetting));
        List<RoleInfoData> _settingData = Singleton<SettingsModule>.Ins.GetSettingsData<RoleInfoData>();
        List<RoleInfoData> _settingDataAfterWhere = new List<RoleInfoData>(_settingData.Where(iRoleInfo => iRoleInfo.initialRoleMainID > -1));       
        return new List<RoleInfoData>(_settingDataAfterWhere.Except(_allRoleInfo_IsOwnedRole));
    }

    public void CheckRoleDestinyForSkill(RoleMain iTarget, bool iFourceCheck = false) {
        if (iTarget == null) {return;}

        // Rebuilds the role's destiny skills from scratch. Only active destinies with a non-null
        // skill ID and a skill part of zero or more add a skill.
        List<RoleDestiny> allDes = iTarget.GetAllRoleDestiny();
        if (allDes == null) { return; }

        var cacheSkillType = iTarget.DestinySkillPart;
        iTarget.ClearDestinySkill();
        foreach (RoleDestiny des in allDes) {
            if (des == null) { continue; }
            if (!des.IsActive()) { continue; }
            if (des.DestinySetting.skillID == null) { continue; }
            if (des.DestinySetting.skillPart < 0) { continue; }

            iTarget.AddDestinySkill((SkillEnum.eSkillType)des.DestinySetting.skillPart, des.DestinySetting.skillID);
        }

        // Skill data is recalculated only when the destiny skill part count has changed across the
        // rebuild, or when forced.
        if (cacheSkillType.Count != iTarget.DestinySkillPart.Count || iFourceCheck) {
            iTarget.ReSetSkillData();
        }
    }

    public List<RoleMain> GetSortPosForTeam(List<RoleMain> iRoleMain) {
        if (iRoleMain == null) {
            return null;
        }
        // Sorts in place by battle position, ascending. A null entry compares as equal to
        // anything.
        iRoleMain.Sort((RoleMain x, RoleMain y) => {
            if (x == null || y == null) {
                return 0;
            }
            return x.InfoSetting.battlePosition.CompareTo(y.InfoSetting.battlePosition);
        });
        return iRoleMain;
    }

    public List<RoleStarUpData> GetRoleStarUpDataBy(int iRoleQualificationId) {
        // Keeps the star-up rows for one qualification and orders them by starLV ascending.
        // RoleMainWithShred relies on that order when it reads the row at StarLv - 1.
        List<RoleStarUpData> starUpInfos = Singleton<SettingsModule>.Ins.GetSettingsData<RoleStarUpData>().Where(iSetting => iSetting.roleQualification.roleQualificationID == iRoleQualificationId).ToList();
        if (starUpInfos == null) {
            Debug.LogError("RoleStarUpData 找不到 資質設定 : " + iRoleQualificationId + " 的資料，請確認是否漏填資料");
            starUpInfos = new List<RoleStarUpData>();
        } else {
            starUpInfos.Sort((iStarUp1, iStarUp2) => iStarUp1.starLV.CompareTo(iStarUp2.starLV));
        }
        return starUpInfos;
    }

    /// <summary>
    /// <para/>取得顯示命定提示功能
    /// </summary>    
    public bool IsShowFateTip(Item iRoleOrEquipPiece) {

        // Role pieces check whether any owned role lists that role as a fate partner, and equip
        // pieces check fate equipment groups. Any other item returns false.
        if (iRoleOrEquipPiece.ItemDataSetting.IsRolePieces()) {
            RoleInfoData _roleInfo =Convert.ToRoleInfo(iRoleOrEquipPiece);
            return IsTrueByPredicateCase(iRole => iRole.IsFateRoleBy(_roleInfo));            
        } else if (iRoleOrEquipPiece.ItemDataSetting.IsEquipPieces()) {
            EquipData _equipData = Convert.ToEquipData(iRoleOrEquipPiece);
            return IsTrueByPredicateCase(iRole => iRole.IsFateGroupEquip(_equipData));
        } else {
            return false;
        }
    }

    public bool IsShowFateTip(Equip iEquip) {
        return IsTrueByPredicateCase(iRole=>iRole.IsFateGroupEquip(iEquip));
    }

    public void OnCloseAllRoleNewState() {
        // Clears the new state on each owned role.
        for (int i = 0; i < m_lzt_OwnRole.Count; i++) {
            m_lzt_OwnRole[i].OffNewState();
        }
    }

    /// <summary>
    /// 判斷是否有CG資訊
    /// </summary>
    public bool IsNeedCG(RoleMain iRoleMain) {
        string cgStr = iRoleMain.InfoSetting.cg_assetId;
        string cg2Str = iRoleMain.InfoSetting.cgRoot_AssetId;

        bool check = false;
        // Both asset IDs must be non-empty and not "-1" for a CG to count as present.
        if (cgStr != "-1" && !string.IsNullOrEmpty(cgStr) && cg2Str != "-1" && !string.IsNullOrEmpty(cg2Str))
            check = true;

        return check;
    }
    #endregion

    /// <summary>
    /// Backing record for the lookup cache. It starts with key 0 and a null role, so the first
    /// lookup always searches.
    /// </summary>
    private class CacheTargetRole {
        public int IdentifyValue;
        public RoleMain CacheRole;
    }
}
