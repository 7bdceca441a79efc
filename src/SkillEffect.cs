/*
 * Builds a skill effect from its SkillEffectData row at a given level, copying table fields and
 * scaling either the flat value or the percentage by level. Extra effects in the row are built
 * recursively at the same level, so one constructor call makes a whole effect tree. IsSpecialType
 * decides which value gets scaled, while the Def fields keep the unscaled table values. CopyEffect
 * rebuilds from the table and then overwrites the fields with this instance's values.
 */
using UnityEngine;

public sealed class SkillEffect
{
    /// <summary>
    /// Keeps the constructor's ID for the error log in SkillEffectDataSetting, even when no row
    /// loads.
    /// </summary>
    private int s_ID;
    private SkillEffectData m_SkillEffectDataSetting;

    public int effectID;
    public SkillEffectTypeData effectType;
    public int effectLv;
    public int chance;
    public int effectTargetTeam;
    public int effectTargetType;
    public int effectReference;
    public int effectValuePercent;
    public int DefeffectValuePercent;
    public int effectValue;
    public int DefeffectValue;
    public int lvValue;
    public int effectTime;
    public int effectAttributes;
    public int eleAttributes;
    public string showWord;
    public SkillEffect[] extraEffect;
    public int[] targetHasEffect;
    public int[] needRemoveEffect;

    /// <summary>
    /// With an ID of zero or less, or no matching row, every public field keeps its default.
    /// </summary>
    public SkillEffect(int i_ID, int iLevel = 1)
    {
        s_ID = i_ID;
        SetSkillEffectDataSetting(i_ID, iLevel);
    }

    public SkillEffect CopyEffect()
    {
        if (this == null)
        {
            return null;
        }

        // The new instance is built at level 1 from the same row and then overwritten, so this
        // instance's level-scaled values carry over. extraEffect and the two int arrays are
        // assigned by reference, so the copy shares them with the source.
        SkillEffect iEffect = new SkillEffect(this.effectID);

        iEffect.effectID = this.effectID;
        iEffect.effectType = this.effectType;
        iEffect.effectLv = this.effectLv;
        iEffect.chance = this.chance;
        iEffect.effectTargetTeam = this.effectTargetTeam;
        iEffect.effectTargetType = this.effectTargetType;
        iEffect.effectReference = this.effectReference;
        iEffect.effectValuePercent = this.effectValuePercent;
        // The Def fields take this instance's Def values, which SetValue fills with the unscaled
        // table value.
        iEffect.DefeffectValuePercent = this.DefeffectValuePercent;
        iEffect.effectValue = this.effectValue;
        iEffect.DefeffectValue = this.DefeffectValue;
        iEffect.lvValue = this.lvValue;
        iEffect.effectValuePercent = this.effectValuePercent;
        iEffect.effectValue = this.effectValue;
        iEffect.effectTime = this.effectTime;
        iEffect.effectAttributes = this.effectAttributes;
        iEffect.eleAttributes = this.eleAttributes;
        iEffect.showWord = this.showWord;
        iEffect.extraEffect = this.extraEffect;
        iEffect.targetHasEffect = this.targetHasEffect;
        iEffect.needRemoveEffect = this.needRemoveEffect;

        return iEffect;
    }

    private void SetSkillEffectDataSetting(int i_ID, int iLevel = 1)
    {
        // A non-positive ID skips the table lookup after a warning.
        if (i_ID <= 0)
        {
            Debug.LogWarning("特殊ID使用 :" + i_ID);
            return;
        }
        // The row is read only while none is loaded; a new instance starts with none, so every
        // construction performs the lookup.
        if (m_SkillEffectDataSetting == null)
        {
            m_SkillEffectDataSetting = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SkillEffectData>(ExcelEnum.SkillEffectData.effectID, i_ID);

            if (m_SkillEffectDataSetting != null)
            {
                SetValue(iLevel);
            }
            else
            {
                Debug.LogError("SkillEffectData物件的欄位SkillEffectDataSetting是null,  effectID = " + i_ID);
            }
        }
    }

    public SkillEffectData SkillEffectDataSetting
    {
        get
        {
            // Logs on every read while no row is loaded, and returns null.
            if (m_SkillEffectDataSetting == null)
            {
                Debug.LogError("SkillEffectData物件的欄位SkillEffectDataSetting是null,  effectID = " + s_ID);
            }
            return m_SkillEffectDataSetting;
        }
    }

    private void SetValue(int iLevel)
    {
        // Levels of zero or less count as level 1, which adds no scaling.
        iLevel = (iLevel <= 0) ? 1 : iLevel;

        effectID = m_SkillEffectDataSetting.effectID;
        effectType = m_SkillEffectDataSetting.effectType;
        effectLv = m_SkillEffectDataSetting.effectLv;
        chance = m_SkillEffectDataSetting.chance;
        effectTargetTeam = m_SkillEffectDataSetting.effectTargetTeam;
        effectTargetType = m_SkillEffectDataSetting.effectTargetType;
        effectReference = m_SkillEffectDataSetting.effectReference;
        effectValuePercent = m_SkillEffectDataSetting.effectValuePercent;
        DefeffectValuePercent = m_SkillEffectDataSetting.effectValuePercent;
        effectValue = m_SkillEffectDataSetting.effectValue;
        DefeffectValue = m_SkillEffectDataSetting.effectValue;
        lvValue = m_SkillEffectDataSetting.lvValue;

        // Special types scale the flat value by lvValue per level, in units of 1/10000. At level 3
        // with lvValue 5000, (3 - 1) * 0.5 = 1.0 is passed to FloatToInt and added.
        if (this.IsSpecialType())
        {
            effectValue += BattleFormula.FloatToInt((iLevel - 1) * (lvValue / 10000f));
        }
        else
        {
            // Other types scale a positive percentage by adding lvValue per level: a percent of
            // 1000 with lvValue 50 at level 3 becomes 1100. A zero or negative percent falls back
            // to the flat-value scaling.
            if (effectValuePercent > 0) 
            {
                effectValuePercent += (iLevel - 1) * lvValue;
            }
            else
            {
                effectValue += BattleFormula.FloatToInt((iLevel - 1) * (lvValue / 10000f));
            }
        }

        effectTime = m_SkillEffectDataSetting.effectTime;
        effectAttributes = m_SkillEffectDataSetting.effectAttributes;
        eleAttributes = m_SkillEffectDataSetting.eleAttributes;
        showWord = m_SkillEffectDataSetting.showWord;

        if (m_SkillEffectDataSetting.extraEffect != null)
        {
            extraEffect = new SkillEffect[m_SkillEffectDataSetting.extraEffect.Length];
            for (int sumExtra = 0; sumExtra < m_SkillEffectDataSetting.extraEffect.Length; ++sumExtra)
            {
                // A -1 slot leaves null at that index, so the array keeps the table's length and
                // positions.
                if (m_SkillEffectDataSetting.extraEffect[sumExtra] == -1)
                {
                    continue;
                }
                extraEffect[sumExtra] = new SkillEffect(m_SkillEffectDataSetting.extraEffect[sumExtra], iLevel);
            }
        }

        // These arrays are taken straight from the settings row without copying.
        targetHasEffect = m_SkillEffectDataSetting.targetHasEffect;
        needRemoveEffect = m_SkillEffectDataSetting.needRemoveEffect;
    }

    /// <summary>
    /// SkillEffectDate 是依照 Excel SkillEffectTypeData
    /// DMG_P、DMG_M、DMG_T等等固定類型的技能效果需要用來解析 數值
    /// 稱做是一般的技能效果
    /// (現在沒有區分一般工口Debuff與BUFF)
    /// </summary>
    public bool IsSpecialType()
    {
        // Returns true for chase combo effects and for each listed type; this result picks the
        // flat-value branch in SetValue.
        if (RPSUtility.Logic.IsChaseComboEffect(this) ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Dmg_P ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.ShareDmg ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Heal ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Barrier ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.HpBarrier ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.MagicBarrier ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.MagicHpBarrier ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.PhyBarrier ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.PhyHpBarrier ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.BURN_S ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.SHOCK_S ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.BURN_M ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.SHOCK_M ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.BURN_L ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.SHOCK_L ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.BURN_EL ||    // 在 BattleLogic.GetExtraEffect 有處理
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.SHOCK_EL ||   // 在 BattleLogic.GetExtraEffect 有處理
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Blooding ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Poison_S ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.poisonhurt_S ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Poison_M ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.poisonhurt_M ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Poison_L ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.poisonhurt_L ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Poison_EL ||  // poisonhurt 都還不需要動到 在 BattleLogic.GetExtraEffect 有處理
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.poisonhurt_EL ||  // poisonhurt 都還不需要動到 在 BattleLogic.GetExtraEffect 有處理
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Dmg_Op ||
            effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Heal_Op)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    // 隊伍
    public eTargetTeam GetTargetTeam()
    {
        // A plain cast: an int outside eTargetTeam passes through unchecked.
        return (eTargetTeam)effectTargetTeam;
    }

    // 持續時間(秒)
    public float GetEffectTime()
    {
        // effectTime is in milliseconds, so 2500 gives 2.5 seconds.
        return effectTime / 1000f;
    }
}
