/*
 * Wraps one RoleMain together with whether the player owns it and the star-up settings for its
 * qualification, and answers promotion questions about it. The constructor collects the settings,
 * item and role modules. OnSettingCacheRole then fills in the role, its ownership from the role
 * module's info-ID set and its star rows. Promotion cost, item and full-star checks all read the
 * star row that matches the role's current star level.
 */
using System.Collections.Generic;

public class RoleMainWithShred {
    private bool m_isOwned;
    private RoleMain m_role;
    private List<RoleStarUpData> m_lzt_RoleStarSetting;
    protected SettingsModule m_settings;
    protected ItemModule m_itemModule;
    protected RoleMainModule m_roleModule;
    public bool IsInTeam;
    private bool m_isNew = true;

    private RoleMainWithShred() {
        this.m_settings = Singleton<SettingsModule>.Ins;
        this.m_itemModule = Singleton<ItemModule>.Ins;
        this.m_roleModule = Singleton<RoleMainModule>.Ins;
    }


    public RoleMainWithShred(RoleMain iRole) : this() {
        OnSettingCacheRole(iRole);
    }

    private void OnSettingCacheRole(RoleMain iRole, Item iItem = null) {
        m_role = iRole;
        // Ownership is taken once here and is refreshed only when OnSettingCacheRole runs again.
        m_isOwned = m_roleModule.IsOwnedRolebyInfoID(iRole.RoleInfoID);
        m_lzt_RoleStarSetting = m_roleModule.GetRoleStarUpDataBy(m_role.QulificationId);
    }

    private RoleStarUpData GetRoleStarUpData() {
        // Star rows are sorted by starLV, so StarLv 1 reads index 0. With 5 rows, StarLv 3 reads
        // index 2, and StarLv 6 gives null.
        if (m_role.StarLv - 1 < m_lzt_RoleStarSetting.Count) {
            return m_lzt_RoleStarSetting[m_role.StarLv - 1];
        }
        return null;
    }

    public void OnUpdateShredAmount() {
        
    }

    public void OnSummoneRole() {
        // Fetches the module's current role by main ID and re-runs the setup, so ownership and
        // star rows reflect a newly gained role.
        RoleMain role = m_roleModule.GetRoleByMainID(m_role.RoleMainID);
        BattleValueInterFace.GetRolesPower(role);
        OnSettingCacheRole(role);
    }

    public bool IsOwned() {
        return m_isOwned;
    }

    public bool IsCanSummon() {
        return false;
    }

    private bool IsAmountEnoughToPromote() {
        return GetAmount_PromoteItem() >= GetAmount_ReqPromoteItem();
    }

    public bool IsCanPromote() {
        // Needs a positive cost and enough held items. For example, a cost of 10 with 12 held is
        // true, and a cost of 0 is always false.
        return GetAmount_ReqPromoteItem() > 0 && IsAmountEnoughToPromote();
    }

    public RoleMain GetRole() {
        return m_role;
    }

    public RoleMain InitialRole() {        
        return RoleMain.GetInitialRole(GetRole().InfoSetting);
    }

    public int GetLv() {
        return GetRole().Level;
    }

    public int GetStar() {
        return GetRole().StarLv;
    }

    public int GetRoleInfoID() {
        return GetRole().RoleInfoID;
    }

    public int GetAmount_PromoteItem() {        
        return GetItem_Promote().amount;
    }

    public int GetAmount_ReqPromoteItem() {        
        return GetRoleStarUpData().costItemAmount;
    }

    public int GetPromoteCostCoin() {        
        return GetRoleStarUpData().moneyCost;
    }

    public int GetFightingPower() {
        return BattleValueInterFace.GetRolesPower(GetRole());
    }

    public int GetQuality() {
        return GetRole().GetCurrentQuality();
    }

    public bool IsFullStar() {
        // A negative required amount in the star row marks the full-star state.
        return GetAmount_ReqPromoteItem() < 0;
    }

    /// <summary>
    /// 用來分析此碎片所代表的角色，是否與傳入的角色為同一組角色
    /// </summary>
    public bool IsSameRoleInfoID(RoleMain iTargetRole) {
        return GetRoleInfoID() == iTargetRole.RoleInfoID;
    }

    public bool IsSameRoleReference(RoleMain iTargetRole) {
        return GetRole() ==iTargetRole;
    }

    public int GetID_PromoteItem() {        
        return GetRoleStarUpData().PromoteItemID;
    }

    public Item GetItem_Promote() {
        return m_itemModule.GetItem(GetRoleStarUpData().PromoteItemID);
    }

    public bool IsNewState() {
        return m_isNew;
    }

    public void OffNewState() {
        m_isNew = false;
    }

    public int SID {
        get { return GetRole().serialID; }
    }

    public int GetCharacterReviewType { get; set; }
}
