/*
 * Evaluates and describes one destiny bonus attached to a main role, driven by a RoleDestinyData
 * row. The target role must be owned. A role-type destiny is then active when every listed role is
 * owned, and an equip-type one when the target role wears any listed group equip. An instance
 * built from an activity ID skips these checks and always reports active. It also builds preview
 * lists of the linked roles (excluding the target) and equips, plus a cached bonus text.
 */
using System; using System.Collections; using System.Collections.Generic; using System.Linq; using Debug = UnityEngine.Debug; using Object = UnityEngine.Object; using Random = UnityEngine.Random;  // 此class是在客戶端判斷，伺服器端自己也會做一次判斷。

public class RoleDestiny
{
    RoleMain m_targetRole;
    /// <summary>
    /// The chained constructor runs first, field initializers included, so the assignment below
    /// overrides the initial true.
    /// </summary>
    public RoleDestiny(RoleMain iTargetRole, int iActivityRoleDestinyID)
        : this(iTargetRole, Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleDestinyData>(ExcelEnum.RoleDestinyData.roleDestinyID, iActivityRoleDestinyID))
    {
        m_isCheckActivity = false;
    }

    bool m_isCheckActivity = true;
    string m_str_DestinyContent = string.Empty;
    //  原為四個 RoleDestinyData ，不能算在【・EnigmaticRuins・】的 view 上獲得
    public RoleDestiny(RoleMain iTargetRole, RoleDestinyData iRoleDestinyData)
    {
        m_targetRole = iTargetRole;
        DestinySetting = iRoleDestinyData;
    }

    /// <summary>
    /// IsFateType_Equip
    /// </summary>
    /// <returns></returns>
    bool IsActive_Equip()
    {
        // Any single worn group equip is enough.
        foreach (EquipData e_data in DestinySetting.Equips)
            if (m_targetRole.IsWearGroupEquip(e_data))
                return true;

        return false;
    }

    //  是否 m_targerRole 有可用角色
    //  IsFateType_Role
    //
    bool IsActive_Role()
    {
        var singleton = Singleton<RoleMainModule>.Ins;
        RoleInfoData[] lzt = DestinySetting.Roles;
        int ownCount = 0;

        foreach (RoleInfoData r_data in lzt)
            if (singleton.IsOwnedRolebyInfoID(r_data.roleID))
                ownCount++;

        // Every listed role must be owned; an empty list gives 0 == 0 and so returns true.
        return ownCount == lzt.Length;
    }


    //  不是本身角色 ＆ ID 有設定
    bool IsNotSameRoleInfo(RoleInfoData iRoleInfo)
    {
        // Skips empty slots and the slot holding the target role's own info.
        return IsSettingLinkExist(iRoleInfo) && (iRoleInfo != m_targetRole.InfoSetting);
    }

    //
    //  所有的【角色設定檔】是否有設定可以抓取【角色擁有檔】的欄位 - isOwn
    //
    bool IsExistInitialRole(params RoleInfoData[] iParams_RoleInfo)
    {
        // Empty slots are skipped; any set slot with initialRoleMainID below 1 fails the check,
        // and all-empty slots pass.
        foreach (var iRoleInfo in iParams_RoleInfo)
            if (IsSettingLinkExist(iRoleInfo) && (iRoleInfo.initialRoleMainID < 1))
                return false;

        return true;
    }

    bool IsSettingLinkExist(object iData)
    {
        return iData != null;
    }

    #region   被動生成 PSI
    RoleMainWithShred CreateRoleWithShred(RoleInfoData iRoleInfoSetting)
    {
        // Wraps the role that RoleMainModule returns for the slot's roleID.
        return new RoleMainWithShred(Singleton<RoleMainModule>.Ins.GetRoleByInfoID(iRoleInfoSetting.roleID));
    }
    RoleMainWithShred Destiny1_RoleWithShred() { return CreateRoleWithShred(DestinySetting.roleID1); }
    RoleMainWithShred Destiny2_RoleWithShred() { return CreateRoleWithShred(DestinySetting.roleID2); }
    RoleMainWithShred Destiny3_RoleWithShred() { return CreateRoleWithShred(DestinySetting.roleID3); }
    RoleMainWithShred Destiny4_RoleWithShred() { return CreateRoleWithShred(DestinySetting.roleID4); }
    RoleMainWithShred Destiny5_RoleWithShred() { return CreateRoleWithShred(DestinySetting.roleID5); }
    Equip CreatePreviewEquip(int iEquipID)
    {
        // Each preview is a new Equip built with 1 as its second argument, separate from any equip
        // the player holds.
        return new Equip(iEquipID, 1);
    }
    Equip Destiny1_Equip() { return CreatePreviewEquip(DestinySetting.equipID1.equipID); }
    Equip Destiny2_Equip() { return CreatePreviewEquip(DestinySetting.equipID2.equipID); }
    Equip Destiny3_Equip() { return CreatePreviewEquip(DestinySetting.equipID3.equipID); }
    Equip Destiny4_Equip() { return CreatePreviewEquip(DestinySetting.equipID4.equipID); }
    Equip Destiny5_Equip() { return CreatePreviewEquip(DestinySetting.equipID5.equipID); }
    #endregion

    #region   客戶端檢查
    public RoleDestinyData DestinySetting { get; private set; }

    //  有裝備四件 或是 角色
    public bool IsFateType_Role() { return DestinySetting.IsFateType_Role(); }
    public bool IsFateType_Equip() { return DestinySetting.IsFateType_Equip(); }
    public bool IsFateEq(Equip iEq) { return DestinySetting.IsFateEq(iEq.EquipDataSetting); }

    public bool IsActive()
    {
        if (m_isCheckActivity)
        {
            // Ownership of the target role is checked first; only then is the type-specific rule
            // applied.
            if (!Singleton<RoleMainModule>.Ins.IsOwnedRolebyInfoID(m_targetRole.RoleInfoID)) return false;
            return (IsFateType_Role()) ? IsActive_Role() : IsActive_Equip();
        }

        return true;
    }

    public List<RoleMainWithShred> GetLzt_RoleWithShred()
    {
        // Slots are checked in order 1 to 5, so the list keeps slot order.
        var lzt_PSI = new List<RoleMainWithShred>(5);

        if (IsNotSameRoleInfo(DestinySetting.roleID1)) lzt_PSI.Add(Destiny1_RoleWithShred());
        if (IsNotSameRoleInfo(DestinySetting.roleID2)) lzt_PSI.Add(Destiny2_RoleWithShred());
        if (IsNotSameRoleInfo(DestinySetting.roleID3)) lzt_PSI.Add(Destiny3_RoleWithShred());
        if (IsNotSameRoleInfo(DestinySetting.roleID4)) lzt_PSI.Add(Destiny4_RoleWithShred());
        if (IsNotSameRoleInfo(DestinySetting.roleID5)) lzt_PSI.Add(Destiny5_RoleWithShred());

        return lzt_PSI;
    }


    public bool IsExistFate()
    {
        // An equip-type destiny counts as existing only when the first equip slot is set.
        return IsFateType_Role() ?
            IsExistInitialRole(DestinySetting.roleID1, DestinySetting.roleID2, DestinySetting.roleID3, DestinySetting.roleID4, DestinySetting.roleID5) :
            IsSettingLinkExist(DestinySetting.equipID1);
    }

    public List<Equip> GetLzt_DestinyEquip()
    {
        var lzt_Equip = new List<Equip>(5);

        if (IsSettingLinkExist(DestinySetting.equipID1)) lzt_Equip.Add(Destiny1_Equip());
        if (IsSettingLinkExist(DestinySetting.equipID2)) lzt_Equip.Add(Destiny2_Equip());
        if (IsSettingLinkExist(DestinySetting.equipID3)) lzt_Equip.Add(Destiny3_Equip());
        if (IsSettingLinkExist(DestinySetting.equipID4)) lzt_Equip.Add(Destiny4_Equip());
        if (IsSettingLinkExist(DestinySetting.equipID5)) lzt_Equip.Add(Destiny5_Equip());

        return lzt_Equip;
    }

    public string GetTxt_DestinyContent()
    {
        // The text is built once and cached; an empty result is rebuilt on each call.
        if (string.IsNullOrEmpty(m_str_DestinyContent))
        {
            if (IsFateType_Role())
            {
                var lzt = DestinySetting.FatePropertys;
                if (lzt.Count > 0)
                {
                    var plus = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.plus_text);
                    var percent = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.percent);
                    var sb = new System.Text.StringBuilder();
                    foreach (var prop in DestinySetting.FatePropertys)
                    {
                        // Entries are joined with commas; each is the property name, the plus
                        // text, then the value converted by TENMILLToPercent and inserted into the
                        // percent format.
                        if (sb.Length != 0) sb.Append(",");
                        sb.Append(prop.Name).Append(plus).AppendFormat(percent, RPSUtility.Convert.TENMILLToPercent(prop.Value));
                    }

                    m_str_DestinyContent = sb.ToString();
                }
            }
            else
                m_str_DestinyContent = DestinySetting.skillDesc;
        }

        return m_str_DestinyContent;
    }

    /// <summary>
    /// 化身名稱
    /// </summary>
    public string Name { get { return DestinySetting.name; } }

    /// <summary>
    /// 化身的主角
    /// </summary>
    public RoleMain GetRole_Master() { return m_targetRole; }

    public int GetFatePowerBuff1()
    {
        return DestinySetting.costumesCPBonus;
    }

    public int GetFatePowerBuff2()
    {
        return DestinySetting.costumesCPBonusPercent;
    }
    #endregion
}
