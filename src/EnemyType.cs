using System;
using System.Collections.Generic;

/// <summary>
/// The strength type of one fighter in a battle (MemberData.EliteData), taken from its
/// EnemyTypeData rows. A fighter without rows (every player role) gets no elite display, no
/// scale, no rates, keeps all its skills and its own element. The rates are the rows' merged
/// (EnemyTypeData's fields); the row switches become the ones below.
/// </summary>
public class EnemyType : EnemyTypeData
{
    /// <summary>Skill switches: below 0 keep the role's skill, 0 remove it, above 0 load it again.</summary>
    public int activeSkillSW = -1;
    public int loopSkillSW = -1;
    public int awakeSkillSW = -1;
    /// <summary>The element that replaces the role's own; null keeps the role's.</summary>
    public RoleElementData customEle;

    /// <summary>
    /// A fighter can carry several strength rows (its lineup's and its event's): the elite display
    /// is the highest, the scale, HP, heal and shield rates multiply, the other rates add up, and a
    /// later row's skill switch (0 or above), element and AI replace an earlier one's.
    /// </summary>
    public EnemyType(List<EnemyTypeData> iDatas)
    {
        if (iDatas == null)
        {
            return;
        }
        foreach (EnemyTypeData _data in iDatas)
        {
            if (_data == null)
            {
                continue;
            }
            enemyTypeID = _data.enemyTypeID;
            eliteDisplay = Math.Max(eliteDisplay, _data.eliteDisplay);
            eliteScale_per = MultiplyRate(eliteScale_per, _data.eliteScale_per);
            eliteHp_per = MultiplyRate(eliteHp_per, _data.eliteHp_per);
            eliteHeal_per = MultiplyRate(eliteHeal_per, _data.eliteHeal_per);
            eliteBarrier_per = MultiplyRate(eliteBarrier_per, _data.eliteBarrier_per);
            eliteDmgAmp_per += _data.eliteDmgAmp_per;
            eliteDmgRdc_per += _data.eliteDmgRdc_per;
            eliteManaAmp_per += _data.eliteManaAmp_per;
            eliteCcRes_per += _data.eliteCcRes_per;
            eliteAtkHaste_per += _data.eliteAtkHaste_per;
            eliteCdHaste_per += _data.eliteCdHaste_per;
            if (_data.normalAtkSwitch >= 0) activeSkillSW = _data.normalAtkSwitch;
            if (_data.loopSkillSwitch >= 0) loopSkillSW = _data.loopSkillSwitch;
            if (_data.awakeningSkillSwitch >= 0) awakeSkillSW = _data.awakeningSkillSwitch;
            if (_data.roleElementSwitch > 0)
            {
                customEle = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleElementData>(ExcelEnum.RoleElementData.elementID, _data.roleElementSwitch);
            }
            if (_data.aiNum > 0) aiNum = _data.aiNum;
        }
    }

    /// <summary>Rates in 1/10000 where 0 or less means none: 15000 and 20000 give 30000.</summary>
    private static int MultiplyRate(int iNow, int iAdd)
    {
        if (iAdd <= 0) return iNow;
        if (iNow <= 0) return iAdd;
        return (int)((long)iNow * iAdd / 10000);
    }
}
