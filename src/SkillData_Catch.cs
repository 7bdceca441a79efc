using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A skill's settings row as a skill holds it (kept once per skill): the values of its SkillData
/// row (defSkillData) and what the battle reads from them, in the battle's units: times in
/// seconds, the start type and targets as enums, the cost in SP and the description with the
/// skill's effect values filled in.
/// </summary>
public class SkillData_Catch
{
    public SkillData defSkillData;

    public int skillID;
    public string skillName;
    public string skillIcon;
    public string remind;
    public int cooldown;
    public int mainCost;
    public int subCost;
    public int startType;
    public int singingTime;
    public int keepCount;
    public int keepTime;
    public int targetTeam;
    public int mainTarget;
    public int mainCount;
    public int subTarget;
    public int subCount;
    public int[] skillEffects;

    public SkillData_Catch(SkillData iSkillData)
    {
        defSkillData = iSkillData;
        if (iSkillData == null)
        {
            skillEffects = new int[0];
            return;
        }
        skillID = iSkillData.skillID;
        skillName = iSkillData.skillName;
        skillIcon = iSkillData.skillIcon;
        remind = iSkillData.remind;
        cooldown = iSkillData.cooldown;
        mainCost = iSkillData.mainCost;
        subCost = iSkillData.subCost;
        startType = iSkillData.startType;
        singingTime = iSkillData.singingTime;
        keepCount = iSkillData.keepCount;
        keepTime = iSkillData.keepTime;
        targetTeam = iSkillData.targetTeam;
        mainTarget = iSkillData.mainTarget;
        mainCount = iSkillData.mainCount;
        subTarget = iSkillData.subTarget;
        subCount = iSkillData.subCount;
        skillEffects = iSkillData.skillEffects != null ? iSkillData.skillEffects : new int[0];
    }

    public SkillEnum.eStartType GetStartType()
    {
        return (SkillEnum.eStartType)startType;
    }

    public eTargetTeam GetTargetTeam()
    {
        return (eTargetTeam)targetTeam;
    }

    public SkillEnum.eTargetType GetMainTarget()
    {
        return (SkillEnum.eTargetType)mainTarget;
    }

    public SkillEnum.eTargetType GetSubTarget()
    {
        return (SkillEnum.eTargetType)subTarget;
    }

    /// <summary>How long the skill lasts, in seconds (the column is in seconds).</summary>
    public float GetKeepTime()
    {
        return keepTime;
    }

    /// <summary>The casting time in seconds (the column is in milliseconds).</summary>
    public float GetSingTime()
    {
        return singingTime / 1000f;
    }

    /// <summary>
    /// The cooldown in seconds (the column is in milliseconds), shortened by the actor's cooldown
    /// haste; never below 0.
    /// </summary>
    public float GetSkillCDTime(Actor iActor)
    {
        float _haste = 0f;
        if (iActor != null && iActor.actorData != null)
        {
            _haste = iActor.memberData.TotalCDHaste + iActor.actorData.CD_Haste + iActor.actorData.CD_Haste_Per;
            if (iActor.memberData.EliteData != null)
            {
                _haste += iActor.memberData.EliteData.eliteCdHaste_per / BattleValueFormula.ValuePercent;
            }
        }
        return Mathf.Max(0f, cooldown / 1000f * (1f - _haste));
    }

    /// <summary>The cost in SP bars: the mana cost over the mana of one bar.</summary>
    public int GetSkillSpCost()
    {
        int _barMana = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BaseManaCost);
        if (_barMana <= 0)
        {
            return 0;
        }
        return mainCost / _barMana;
    }

    /// <summary>
    /// The skill's description with the values of the given skill's effects in place of {0},
    /// {1}...: a percent effect as "n%", else its value. isLevUp: the values as the skill's level
    /// has grown them; else the table's values at level 1.
    /// </summary>
    public string N_Get_SkillDes(Skill iSkill, RoleMain iRole, bool isLevUp)
    {
        SkillData_Catch _data = iSkill != null ? iSkill.SkillData : this;
        string _desc = _data.defSkillData != null ? _data.defSkillData.desc : string.Empty;
        if (string.IsNullOrEmpty(_desc))
        {
            return string.Empty;
        }
        List<object> _values = new List<object>();
        SkillEffect[] _effects = iSkill != null ? iSkill.GetSkillEffectData() : null;
        if (_effects != null)
        {
            foreach (SkillEffect _effect in _effects)
            {
                if (_effect == null) continue;
                int _percent = isLevUp ? _effect.effectValuePercent : _effect.DefeffectValuePercent;
                _values.Add(_percent != 0
                    ? (Mathf.Abs(_percent) / 100f).ToString("0.##") + "%"
                    : Mathf.Abs(isLevUp ? _effect.effectValue : _effect.DefeffectValue).ToString());
            }
        }
        try
        {
            return string.Format(_desc, _values.ToArray());
        }
        catch (System.FormatException)
        {
            return _desc;
        }
    }
}
