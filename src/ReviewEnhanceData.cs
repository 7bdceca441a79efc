/// <summary>
/// 進化預覽的能力比較: the role's battle numbers now and after the quality step (base damage, HP,
/// its main attack, physical and magic defence), with the job's names for them.
/// </summary>
public class ReviewEnhanceData
{
    /// <summary>一項能力: 名稱、目前數值、進化後數值</summary>
    public class Ability_Enhance
    {
        public string Name;
        public string Current;
        public string Enhance;
    }

    /// <summary>
    /// Both fields point at the same role until SetEnhanceRole runs, so before that the current and
    /// enhanced values are equal.
    /// </summary>
    private RoleMain m_currentRole;
    private RoleMain m_enhanceRole;

    public Ability_Enhance EnhanceAbility_Dmg { get; private set; }
    public Ability_Enhance EnhanceAbility_Hp { get; private set; }
    public Ability_Enhance EnhanceAbility_MajorAttribute { get; private set; }
    public Ability_Enhance EnhanceAbility_PDef { get; private set; }
    public Ability_Enhance EnhanceAbility_MDef { get; private set; }

    public ReviewEnhanceData(RoleMain iCurrentRole)
    {
        m_currentRole = iCurrentRole;
        m_enhanceRole = iCurrentRole;
    }

    /// <summary>進化後的角色 (預覽)</summary>
    public void SetEnhanceRole(RoleMain iEnhanceRole)
    {
        m_enhanceRole = iEnhanceRole;
    }

    /// <summary>以兩個角色目前的戰鬥數值重新整理每一項能力</summary>
    public void SetRoleBaseInfoInPhase()
    {
        // Both totals are read at call time, so this must be called again after SetEnhanceRole or
        // a change in stats.
        RoleDataBase _now = m_currentRole.GetBattleNumber();
        RoleDataBase _enhance = m_enhanceRole.GetBattleNumber();
        // The names and the physical or magic choice come from the current role only.
        JobData _job = m_currentRole.InfoSetting.jobType;
        bool _isPhysical = m_currentRole.InfoSetting.IsPhysicalType();

        // jobFeatureProperty1 to 5 pair with HP, base damage, physical defence, magic defence and
        // the main attack, in that order.
        EnhanceAbility_Hp = Create(_job.jobFeatureProperty1, _now.TotalHP, _enhance.TotalHP);
        EnhanceAbility_Dmg = Create(_job.jobFeatureProperty2, _now.TotalBaseDmg, _enhance.TotalBaseDmg);
        EnhanceAbility_PDef = Create(_job.jobFeatureProperty3, _now.TotalPhyDef, _enhance.TotalPhyDef);
        EnhanceAbility_MDef = Create(_job.jobFeatureProperty4, _now.TotalMagDef, _enhance.TotalMagDef);
        // Physical roles compare physical attack; all other roles compare magic attack.
        EnhanceAbility_MajorAttribute = _isPhysical
            ? Create(_job.jobFeatureProperty5, _now.TotalPhysicalAtk, _enhance.TotalPhysicalAtk)
            : Create(_job.jobFeatureProperty5, _now.TotalMagicAtk, _enhance.TotalMagicAtk);
    }

    private static Ability_Enhance Create(string iName, int iCurrent, int iEnhance)
    {
        // Values become plain integer strings; for example, 1500 becomes "1500".
        return new Ability_Enhance() { Name = iName, Current = iCurrent.ToString(), Enhance = iEnhance.ToString() };
    }
}
