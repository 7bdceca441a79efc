using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The numbers of a running battle: the final stats of an actor (its MemberData totals plus the
/// effects on it now), damage, healing, hit, critical, block, mana and shields.
/// Rates are fractions (1 = 100%); table values in percent columns are in 1/10000
/// (BattleValueFormula.ValuePercent). An effect of a "_Down" type already carries a negative value
/// (TimeToEffect turns it), so every sum below adds the Up and the Down effects alike.
/// </summary>
public static class BattleFormula
{
    #region 通用公式
    /// <summary>
    /// Rounds to the nearest whole number, so 1499.9999 from float error counts as 1500.
    /// </summary>
    public static int FloatToInt(float iValue)
    {
        return Mathf.RoundToInt(iValue);
    }

    /// <summary>
    /// 相加公式: the sum of the values (all in 1/10000).
    /// </summary>
    public static int Add_Formula(List<int> iValues)
    {
        int _sum = 0;
        if (iValues == null) return _sum;
        for (int i = 0; i < iValues.Count; i++)
        {
            _sum += iValues[i];
        }
        return _sum;
    }

    /// <summary>
    /// 相乘相加公式: rates that stack with overlap, 1 - (1 - a)(1 - b)...; for example 0.2 and 0.1
    /// give 0.28.
    /// </summary>
    public static float Mulit_Add_Formula(List<float> iValues)
    {
        float _rest = 1f;
        if (iValues == null) return 0f;
        for (int i = 0; i < iValues.Count; i++)
        {
            _rest *= (1f - iValues[i]);
        }
        return 1f - _rest;
    }

    /// <summary>
    /// 遞減公式: turns a flat stat (defence, hit, dodge...) into a rate that nears 1 but never
    /// reaches it. The stat that gives 50% grows with the level: c * (1 + k)^level, so 900 at
    /// level 0. A negative stat gives a negative rate of the same size.
    /// </summary>
    public static float Diminishing_Return_Formula(float iValue, int iLevel)
    {
        if (iValue == 0) return 0f;
        float _half = BattleValueFormula.c * Mathf.Pow(1f + BattleValueFormula.k, Mathf.Max(iLevel, 0));
        return iValue / (Mathf.Abs(iValue) + _half);
    }

    /// <summary>
    /// One roll against a rate: 0 or less never, 1 or more always.
    /// </summary>
    public static bool GetRandomIsOnRange(float iRate, Actor iActor)
    {
        if (iRate <= 0f) return false;
        if (iRate >= 1f) return true;
        return Random.Range(0f, 1f) < iRate;
    }
    #endregion

    #region 身上效果
    /// <summary>
    /// The effects of the given types that are on the actor now (cancelled ones left out), by type;
    /// a type with none is not in the result.
    /// </summary>
    public static Dictionary<eSkillEffectTypeData, List<TimeToEffect>> GetTargetEffect(Actor iActor, List<eSkillEffectTypeData> iTypes)
    {
        var _result = new Dictionary<eSkillEffectTypeData, List<TimeToEffect>>();
        if (iActor == null || iTypes == null) return _result;
        List<TimeToEffect> _efs = Singleton<SkillEffectManager>.Ins.GetActorEffectList(iActor);
        if (_efs == null) return _result;
        foreach (var _item in _efs)
        {
            if (_item == null || _item.skillEffect == null || _item.skillEffect.effectType == null || _item.BeOtherSkillCancle) continue;
            eSkillEffectTypeData _type = _item.skillEffect.effectType.GetSkillEffectByEnum();
            if (!iTypes.Contains(_type)) continue;
            if (!_result.ContainsKey(_type))
            {
                _result.Add(_type, new List<TimeToEffect>());
            }
            _result[_type].Add(_item);
        }
        return _result;
    }

    /// <summary>
    /// Sum of the flat values (effectValue) of the effects of these types on the actor.
    /// </summary>
    private static int GetEffectValue(Actor iActor, params eSkillEffectTypeData[] iTypes)
    {
        int _sum = 0;
        foreach (var _list in GetTargetEffect(iActor, new List<eSkillEffectTypeData>(iTypes)).Values)
        {
            foreach (var _item in _list)
            {
                _sum += _item.skillEffect.effectValue;
            }
        }
        return _sum;
    }

    /// <summary>
    /// Sum of the percent values (effectValuePercent, 1/10000) of the effects of these types, as a
    /// rate.
    /// </summary>
    private static float GetEffectPercent(Actor iActor, params eSkillEffectTypeData[] iTypes)
    {
        int _sum = 0;
        foreach (var _list in GetTargetEffect(iActor, new List<eSkillEffectTypeData>(iTypes)).Values)
        {
            foreach (var _item in _list)
            {
                _sum += _item.skillEffect.effectValuePercent;
            }
        }
        return _sum / BattleValueFormula.ValuePercent;
    }

    /// <summary>
    /// Flat stat effects go through the level curve, like the flat stats of equipment do.
    /// </summary>
    private static float GetEffectFixedRate(Actor iActor, eSkillEffectTypeData iUp, eSkillEffectTypeData iDown)
    {
        return Diminishing_Return_Formula(GetEffectValue(iActor, iUp, iDown), iActor.memberData.Level);
    }

    /// <summary>
    /// An elite multiplier in 1/10000; 0 or less means none (x1).
    /// </summary>
    private static float GetEliteRate(int iPer)
    {
        return iPer > 0 ? iPer / BattleValueFormula.ValuePercent : 1f;
    }

    private static EnemyType Elite(Actor iActor)
    {
        return iActor.memberData.EliteData;
    }
    #endregion

    #region 基礎數值
    public static int Get_Final_HPAmp(Actor iActor)
    {
        return GetEffectValue(iActor, eSkillEffectTypeData.hp_Up, eSkillEffectTypeData.hp_Down);
    }

    public static float Get_Final_HPAmp_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.hp_Per_Up, eSkillEffectTypeData.hp_Per_Down);
    }

    public static int Get_Final_pAtk(Actor iActor)
    {
        return Mathf.Max(0, iActor.memberData.TotalPhysicalAtk + GetEffectValue(iActor, eSkillEffectTypeData.pAtk_Up, eSkillEffectTypeData.pAtk_Down));
    }

    public static int Get_Final_mAtk(Actor iActor)
    {
        return Mathf.Max(0, iActor.memberData.TotalMagicAtk + GetEffectValue(iActor, eSkillEffectTypeData.mAtk_Up, eSkillEffectTypeData.mAtk_Down));
    }

    public static int Get_Final_pDef(Actor iActor)
    {
        return Mathf.Max(0, iActor.memberData.TotalPhyDef + GetEffectValue(iActor, eSkillEffectTypeData.pDef_Up, eSkillEffectTypeData.pDef_Down));
    }

    public static int Get_Final_mDef(Actor iActor)
    {
        return Mathf.Max(0, iActor.memberData.TotalMagDef + GetEffectValue(iActor, eSkillEffectTypeData.mDef_Up, eSkillEffectTypeData.mDef_Down));
    }

    /// <summary>
    /// The value an effect refers to (effectReference, an ePropertyTypeData): max HP, an attack or
    /// a defence of the actor now, the higher attack (auto_Atk), base damage, or the value the
    /// effect before it left (depandBefore); none refers to nothing (0).
    /// </summary>
    public static int Get_Final_BaseValue(ePropertyTypeData iReference, Actor iActor, int iBeforeValue)
    {
        if (iActor == null || iActor.actorData == null)
        {
            return iReference == ePropertyTypeData.depandBefore ? iBeforeValue : 0;
        }
        switch (iReference)
        {
            case ePropertyTypeData.hpMax: return iActor.actorData.MaxHP;
            case ePropertyTypeData.pAtk: return iActor.actorData.pAtk;
            case ePropertyTypeData.mAtk: return iActor.actorData.mAtk;
            case ePropertyTypeData.pDef: return iActor.actorData.pDef;
            case ePropertyTypeData.mDef: return iActor.actorData.mDef;
            case ePropertyTypeData.auto_Atk: return Mathf.Max(iActor.actorData.pAtk, iActor.actorData.mAtk);
            case ePropertyTypeData.baseDmg: return iActor.memberData.TotalBaseDmg;
            case ePropertyTypeData.depandBefore: return iBeforeValue;
            default: return 0;
        }
    }

    /// <summary>
    /// The amount of an effect: the referred value times effectValuePercent, plus effectValue.
    /// </summary>
    private static float GetEffectAmount(TimeToEffect iEffect, Actor iReferenceActor)
    {
        SkillEffect _effect = iEffect.skillEffect;
        int _base = Get_Final_BaseValue((ePropertyTypeData)_effect.effectReference, iReferenceActor, iEffect.LastValue);
        return _base * (_effect.effectValuePercent / BattleValueFormula.ValuePercent) + _effect.effectValue;
    }
    #endregion

    #region 傷害
    /// <summary>
    /// The attack or defence type amplification of the actor: the physical one for pAtk, the magic
    /// one for mAtk.
    /// </summary>
    public static float Get_Final_pNm_DmgAmp(ePropertyTypeData iType, Actor iActor)
    {
        if (iType == ePropertyTypeData.mAtk)
        {
            return GetEffectPercent(iActor, eSkillEffectTypeData.mDmgAmp_Per_Up, eSkillEffectTypeData.mDmgAmp_Per_Down);
        }
        return GetEffectPercent(iActor, eSkillEffectTypeData.pDmgAmp_Per_Up, eSkillEffectTypeData.pDmgAmp_Per_Down);
    }

    /// <summary>
    /// The reduction that defence gives (pDef for physical, mDef for magic): the level curve of the
    /// defence now, stacked with the reduction effects.
    /// </summary>
    public static float Get_Final_pNm_DmgRdc(ePropertyTypeData iType, Actor iActor)
    {
        if (iType == ePropertyTypeData.mDef)
        {
            return Mulit_Add_Formula(new List<float>() {
                Diminishing_Return_Formula(iActor.actorData.mDef, iActor.memberData.Level),
                GetEffectPercent(iActor, eSkillEffectTypeData.mDmgRdc_Per_Up, eSkillEffectTypeData.mDmgRdc_Per_Down) });
        }
        return Mulit_Add_Formula(new List<float>() {
            Diminishing_Return_Formula(iActor.actorData.pDef, iActor.memberData.Level),
            GetEffectPercent(iActor, eSkillEffectTypeData.pDmgRdc_Per_Up, eSkillEffectTypeData.pDmgRdc_Per_Down) });
    }

    /// <summary>
    /// Defence penetration (pDefPen or mDefPen): the member's total plus the effects.
    /// </summary>
    public static float Get_Final_pNm_DefPen(ePropertyTypeData iType, Actor iActor)
    {
        if (iType == ePropertyTypeData.mDefPen)
        {
            return iActor.memberData.TotalMagDefPen
                + GetEffectFixedRate(iActor, eSkillEffectTypeData.mDefPen_Up, eSkillEffectTypeData.mDefPen_Down)
                + GetEffectPercent(iActor, eSkillEffectTypeData.mDefPen_Per_Up, eSkillEffectTypeData.mDefPen_Per_Down);
        }
        return iActor.memberData.TotalPhyDefPen
            + GetEffectFixedRate(iActor, eSkillEffectTypeData.pDefPen_Up, eSkillEffectTypeData.pDefPen_Down)
            + GetEffectPercent(iActor, eSkillEffectTypeData.pDefPen_Per_Up, eSkillEffectTypeData.pDefPen_Per_Down);
    }

    /// <summary>
    /// Damage amplification: the member's, the elite's and the effects' (flat values in 1/10000).
    /// </summary>
    public static float Get_Final_DmgAmp(Actor iActor)
    {
        float _elite = Elite(iActor) != null ? Elite(iActor).eliteDmgAmp_per / BattleValueFormula.ValuePercent : 0f;
        return iActor.memberData.TotalDmgAmp + _elite
            + GetEffectValue(iActor, eSkillEffectTypeData.dmgAmp_Up, eSkillEffectTypeData.dmgAmp_Down) / BattleValueFormula.ValuePercent
            + GetEffectPercent(iActor, eSkillEffectTypeData.dmgAmp_Per_Up, eSkillEffectTypeData.dmgAmp_Per_Down);
    }

    public static float Get_Final_DmgRdc(Actor iActor)
    {
        float _elite = Elite(iActor) != null ? Elite(iActor).eliteDmgRdc_per / BattleValueFormula.ValuePercent : 0f;
        return iActor.memberData.TotalDmgRdc + _elite
            + GetEffectValue(iActor, eSkillEffectTypeData.dmgRdc_Up, eSkillEffectTypeData.dmgRdc_Down) / BattleValueFormula.ValuePercent
            + GetEffectPercent(iActor, eSkillEffectTypeData.dmgRdc_Per_Up, eSkillEffectTypeData.dmgRdc_Per_Down);
    }

    /// <summary>
    /// 元素攻擊: the member's element attack of that element plus the effects.
    /// </summary>
    public static float Get_Final_elemAtkPer(eAttributes iElement, Actor iActor)
    {
        MemberData _m = iActor.memberData;
        switch (iElement)
        {
            case eAttributes.Water: return _m.TotalWaterElemAtk + GetEffectPercent(iActor, eSkillEffectTypeData.waterAtk_Per_Up, eSkillEffectTypeData.waterAtk_Per_Down);
            case eAttributes.Earth: return _m.TotalEarthElemAtk + GetEffectPercent(iActor, eSkillEffectTypeData.earthAtk_Per_Up, eSkillEffectTypeData.earthAtk_Per_Down);
            case eAttributes.Fire: return _m.TotalFireElemAtk + GetEffectPercent(iActor, eSkillEffectTypeData.fireAtk_Per_Up, eSkillEffectTypeData.fireAtk_Per_Down);
            case eAttributes.Wind: return _m.TotalWindElemAtk + GetEffectPercent(iActor, eSkillEffectTypeData.windAtk_Per_Up, eSkillEffectTypeData.windAtk_Per_Down);
            case eAttributes.Light: return _m.TotalLightElemAtk + GetEffectPercent(iActor, eSkillEffectTypeData.lightAtk_Per_Up, eSkillEffectTypeData.lightAtk_Per_Down);
            case eAttributes.Dark: return _m.TotalDarkElemAtk + GetEffectPercent(iActor, eSkillEffectTypeData.darkAtk_Per_Up, eSkillEffectTypeData.darkAtk_Per_Down);
            default: return 0f;
        }
    }

    /// <summary>
    /// 元素抗性: the member's resistance to that element plus the effects; below 0 is a weakness.
    /// </summary>
    public static float Get_Final_elemRes_Per(eAttributes iElement, Actor iActor)
    {
        MemberData _m = iActor.memberData;
        switch (iElement)
        {
            case eAttributes.Water: return _m.TotalWaterElemRes + GetEffectPercent(iActor, eSkillEffectTypeData.waterRes_Per_Up, eSkillEffectTypeData.waterRes_Per_Down);
            case eAttributes.Earth: return _m.TotalEarthElemRes + GetEffectPercent(iActor, eSkillEffectTypeData.earthRes_Per_Up, eSkillEffectTypeData.earthRes_Per_Down);
            case eAttributes.Fire: return _m.TotalFireElemRes + GetEffectPercent(iActor, eSkillEffectTypeData.fireRes_Per_Up, eSkillEffectTypeData.fireRes_Per_Down);
            case eAttributes.Wind: return _m.TotalWindElemRes + GetEffectPercent(iActor, eSkillEffectTypeData.windRes_Per_Up, eSkillEffectTypeData.windRes_Per_Down);
            case eAttributes.Light: return _m.TotalLightElemRes + GetEffectPercent(iActor, eSkillEffectTypeData.lightRes_Per_Up, eSkillEffectTypeData.lightRes_Per_Down);
            case eAttributes.Dark: return _m.TotalDarkElemRes + GetEffectPercent(iActor, eSkillEffectTypeData.darkRes_Per_Up, eSkillEffectTypeData.darkRes_Per_Down);
            default: return 0f;
        }
    }

    public static float Get_All_EleDmgPer(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.allElemAtk_Per_Up, eSkillEffectTypeData.allElemAtk_Per_Down);
    }

    public static float Get_All_EleDmgRes(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.allElemRes_Per_Up, eSkillEffectTypeData.allElemRes_Per_Down);
    }

    /// <summary>
    /// The awake bonus to combo damage of one element (MAX: of every element).
    /// </summary>
    public static float Get_All_EleComboDmg(Actor iActor, eAttributes iElement)
    {
        switch (iElement)
        {
            case eAttributes.Dark: return GetEffectPercent(iActor, eSkillEffectTypeData.comboAddDmg_Dark_Per_Up, eSkillEffectTypeData.comboAddDmg_Dark_Per_Down);
            case eAttributes.Earth: return GetEffectPercent(iActor, eSkillEffectTypeData.comboAddDmg_Earth_Per_Up, eSkillEffectTypeData.comboAddDmg_Earth_Per_Down);
            case eAttributes.Fire: return GetEffectPercent(iActor, eSkillEffectTypeData.comboAddDmg_Fire_Per_Up, eSkillEffectTypeData.comboAddDmg_Fire_Per_Down);
            case eAttributes.Light: return GetEffectPercent(iActor, eSkillEffectTypeData.comboAddDmg_Light_Per_Up, eSkillEffectTypeData.comboAddDmg_Light_Per_Down);
            case eAttributes.None: return GetEffectPercent(iActor, eSkillEffectTypeData.comboAddDmg_None_Per_Up, eSkillEffectTypeData.comboAddDmg_None_Per_Down);
            case eAttributes.Water: return GetEffectPercent(iActor, eSkillEffectTypeData.comboAddDmg_Water_Per_Up, eSkillEffectTypeData.comboAddDmg_Water_Per_Down);
            case eAttributes.Wind: return GetEffectPercent(iActor, eSkillEffectTypeData.comboAddDmg_Wind_Per_Up, eSkillEffectTypeData.comboAddDmg_Wind_Per_Down);
            default: return GetEffectPercent(iActor, eSkillEffectTypeData.comboAddDmg_Per_Up, eSkillEffectTypeData.comboAddDmg_Per_Down);
        }
    }

    /// <summary>
    /// 傷害: the effect's amount (from the caster's stat it refers to, or with iIsReferenceOp from
    /// the target's) scaled by the caster's amplification and the target's defence:
    /// physical and magic damage by the type amplification and by the defence reduction less the
    /// penetration, true damage by neither; then the damage amplification against the damage
    /// reduction, and the element attack against the element resistance of the effect's element.
    /// </summary>
    public static int Get_Final_Dmg(TimeToEffect iEffect, bool iIsReferenceOp)
    {
        if (iEffect == null || iEffect.skillEffect == null || iEffect.TargetActor == null) return 0;
        Actor _from = iEffect.FromActor;
        Actor _target = iEffect.TargetActor;
        float _dmg = GetEffectAmount(iEffect, iIsReferenceOp ? _target : _from);

        eSkillDmgTypeData _dmgType = (eSkillDmgTypeData)iEffect.skillEffect.effectAttributes;
        if (_dmgType == eSkillDmgTypeData.PhyDmg || _dmgType == eSkillDmgTypeData.MagicDmg)
        {
            bool _isPhy = _dmgType == eSkillDmgTypeData.PhyDmg;
            float _amp = 0f;
            float _pen = 0f;
            if (_from != null)
            {
                _amp = _isPhy ? _from.actorData.pDmgAmp : _from.actorData.mDmgAmp;
                _pen = _isPhy ? _from.actorData.pDefPen : _from.actorData.mDefPen;
            }
            float _rdc = Mathf.Max(0f, (_isPhy ? _target.actorData.pDmgRdc : _target.actorData.mDmgRdc) - _pen);
            _dmg *= (1f + _amp) * (1f - Mathf.Min(_rdc, 1f));
        }

        float _dmgAmp = _from != null ? _from.actorData.DmgAmp : 0f;
        _dmg *= Mathf.Max(0f, 1f + _dmgAmp - _target.actorData.DmgRdc);

        eAttributes _element = (eAttributes)iEffect.skillEffect.eleAttributes;
        if (_element != eAttributes.None)
        {
            float _eleAtk = _from != null ? _from.actorData.GetElemAmp(_element) + _from.actorData.AllElemAmp : 0f;
            float _eleRes = _target.actorData.GetElemRes(_element) + _target.actorData.AllElemRes;
            _dmg *= Mathf.Max(0f, 1f + _eleAtk - _eleRes);
        }

        return Mathf.Max(0, FloatToInt(_dmg));
    }
    #endregion

    #region 治療
    /// <summary>
    /// 治療: the effect's amount times the healer's heal amplification and the target's elite heal
    /// rate.
    /// </summary>
    public static int Get_Final_heal(TimeToEffect iEffect, bool iIsReferenceOp)
    {
        if (iEffect == null || iEffect.skillEffect == null || iEffect.TargetActor == null) return 0;
        Actor _from = iIsReferenceOp ? iEffect.TargetActor : iEffect.FromActor;
        float _heal = GetEffectAmount(iEffect, _from);
        if (iEffect.FromActor != null)
        {
            _heal *= (1f + iEffect.FromActor.actorData.TotalHealAmp);
        }
        if (Elite(iEffect.TargetActor) != null)
        {
            _heal *= GetEliteRate(Elite(iEffect.TargetActor).eliteHeal_per);
        }
        return Mathf.Max(0, FloatToInt(_heal));
    }

    public static float Get_Final_healAmp_Fixed(Actor iActor)
    {
        return GetEffectFixedRate(iActor, eSkillEffectTypeData.healAmp_Up, eSkillEffectTypeData.healAmp_Down);
    }

    public static float Get_Final_healAmp_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.healAmp_Per_Up, eSkillEffectTypeData.healAmp_Per_Down);
    }
    #endregion

    #region 命中 閃避 暴擊 格擋
    public static float Get_Hit_Fixed(Actor iActor)
    {
        return GetEffectFixedRate(iActor, eSkillEffectTypeData.hit_Up, eSkillEffectTypeData.hit_Down);
    }

    public static float Get_Hit_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.hit_Per_Up, eSkillEffectTypeData.hit_Per_Down);
    }

    public static float Get_Final_hit(Actor iActor)
    {
        return iActor.actorData.TotalHit;
    }

    public static float Get_Final_ddg_Fixed(Actor iActor)
    {
        return GetEffectFixedRate(iActor, eSkillEffectTypeData.ddg_Up, eSkillEffectTypeData.ddg_Down);
    }

    public static float Get_Final_ddg_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.ddg_Per_Up, eSkillEffectTypeData.ddg_Per_Down);
    }

    public static float Get_Final_ddg(Actor iActor)
    {
        return iActor.actorData.TotalDodge;
    }

    public static float Get_Final_crit_Fixed(Actor iActor)
    {
        return GetEffectFixedRate(iActor, eSkillEffectTypeData.crit_Up, eSkillEffectTypeData.crit_Down);
    }

    public static float Get_Final_crit_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.crit_Per_Up, eSkillEffectTypeData.crit_Per_Down);
    }

    /// <summary>
    /// 暴擊率: the actor's critical rate plus the hit above 100% (at most OverFlowValueMax); the
    /// part of the rate above 100% comes back in oOverflow and adds to the critical damage
    /// (Get_Final_critAmp). No actor: 0.
    /// </summary>
    public static float Get_Final_crit(Actor iActor, float iOverflowHit, out float oOverflow)
    {
        oOverflow = 0f;
        if (iActor == null || iActor.actorData == null) return 0f;
        float _crit = iActor.actorData.TotalCrit + Mathf.Clamp(iOverflowHit, 0f, BattleValueFormula.OverFlowValueMax);
        if (_crit > 1f)
        {
            oOverflow = _crit - 1f;
        }
        return _crit;
    }

    public static float Get_Final_critAmp_Fixed(Actor iActor)
    {
        return GetEffectFixedRate(iActor, eSkillEffectTypeData.critAmp_Up, eSkillEffectTypeData.critAmp_Down);
    }

    public static float Get_Final_critAmp_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.critAmp_Per_Up, eSkillEffectTypeData.critAmp_Per_Down);
    }

    /// <summary>
    /// 暴擊傷害: the extra share of a critical hit, with the critical rate above 100% added.
    /// </summary>
    public static float Get_Final_critAmp(Actor iActor, float iCritOverflow)
    {
        if (iActor == null || iActor.actorData == null) return 0f;
        return Mathf.Max(0f, iActor.actorData.TotalCritAmp + iCritOverflow);
    }

    public static float Get_Final_blk_Fixed(Actor iActor)
    {
        return GetEffectFixedRate(iActor, eSkillEffectTypeData.blk_Up, eSkillEffectTypeData.blk_Down);
    }

    public static float Get_Final_blk_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.blk_Per_Up, eSkillEffectTypeData.blk_Per_Down);
    }

    /// <summary>
    /// 格擋率 of the target; the part above 100% comes back in oOverflow and adds to the block
    /// reduction.
    /// </summary>
    public static float Get_Final_blk(Actor iActor, out float oOverflow)
    {
        oOverflow = 0f;
        if (iActor == null || iActor.actorData == null) return 0f;
        float _blk = iActor.actorData.TotalBlk;
        if (_blk > 1f)
        {
            oOverflow = _blk - 1f;
        }
        return _blk;
    }

    public static float Get_Final_blkRdc_Fixed(Actor iActor)
    {
        return GetEffectFixedRate(iActor, eSkillEffectTypeData.blkRdc_Up, eSkillEffectTypeData.blkRdc_Down);
    }

    public static float Get_Final_blkRdc_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.blkRdc_Per_Up, eSkillEffectTypeData.blkRdc_Per_Down);
    }

    /// <summary>
    /// 格擋減傷: how much a block divides the damage by (damage / (1 + this)).
    /// </summary>
    public static float Get_Final_blkRdc(Actor iActor, float iBlkOverflow)
    {
        if (iActor == null || iActor.actorData == null) return 0f;
        return Mathf.Max(0f, iActor.actorData.TotalBlkRdc + iBlkOverflow);
    }
    #endregion

    #region 魔力
    /// <summary>
    /// Mana gained: the base amount times the actor's mana amplification.
    /// </summary>
    public static int Get_Final_mana(int iBaseMana, Actor iActor)
    {
        return Mathf.Max(0, FloatToInt(iBaseMana * (1f + iActor.actorData.TotalManaAmp)));
    }

    public static float Get_Final_manaAmp_Fixed(Actor iActor)
    {
        return GetEffectFixedRate(iActor, eSkillEffectTypeData.manaAmp_Up, eSkillEffectTypeData.manaAmp_Down);
    }

    public static float Get_Final_manaAmp_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.manaAmp_Per_Up, eSkillEffectTypeData.manaAmp_Per_Down);
    }

    public static float Get_Final_manaQcr(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.Mana);
    }

    public static int Get_Final_awakeMana(Actor iActor)
    {
        return GetEffectValue(iActor, eSkillEffectTypeData.Awakemana_Up, eSkillEffectTypeData.Awakemana_Down);
    }

    public static int Get_ManaExMax(Actor iActor)
    {
        return GetEffectValue(iActor, eSkillEffectTypeData.manaMax_Up, eSkillEffectTypeData.manaMax_Down);
    }

    public static int Get_ManaValue(Actor iActor)
    {
        return GetEffectValue(iActor, eSkillEffectTypeData.mana_Up, eSkillEffectTypeData.mana_Down);
    }
    #endregion

    #region 護盾
    /// <summary>
    /// A shield: the amounts of the target's shield effects of these types, each from the caster's
    /// stat it refers to, times the target's elite shield rate.
    /// </summary>
    private static int GetBarrier(Actor iFrom, Actor iTarget, params eSkillEffectTypeData[] iTypes)
    {
        if (iTarget == null) return 0;
        float _sum = 0f;
        foreach (var _list in GetTargetEffect(iTarget, new List<eSkillEffectTypeData>(iTypes)).Values)
        {
            foreach (var _item in _list)
            {
                _sum += GetEffectAmount(_item, iFrom);
            }
        }
        if (Elite(iTarget) != null)
        {
            _sum *= GetEliteRate(Elite(iTarget).eliteBarrier_per);
        }
        return Mathf.Max(0, FloatToInt(_sum));
    }

    public static int Get_Final_Barrier(Actor iFrom, Actor iTarget)
    {
        return GetBarrier(iFrom, iTarget, eSkillEffectTypeData.Barrier, eSkillEffectTypeData.BarrierOp);
    }

    public static int Get_Final_HpBarrier(Actor iFrom, Actor iTarget)
    {
        return GetBarrier(iFrom, iTarget, eSkillEffectTypeData.HpBarrier, eSkillEffectTypeData.HpBarrierOp);
    }

    public static int Get_Final_PhyBarrier(Actor iFrom, Actor iTarget)
    {
        return GetBarrier(iFrom, iTarget, eSkillEffectTypeData.PhyBarrier, eSkillEffectTypeData.PhyBarrierOp);
    }

    public static int Get_Final_PhyHpBarrier(Actor iFrom, Actor iTarget)
    {
        return GetBarrier(iFrom, iTarget, eSkillEffectTypeData.PhyHpBarrier, eSkillEffectTypeData.PhyHpBarrierOp);
    }

    public static int Get_Final_MagicBarrier(Actor iFrom, Actor iTarget)
    {
        return GetBarrier(iFrom, iTarget, eSkillEffectTypeData.MagicBarrier, eSkillEffectTypeData.MagicBarrierOp);
    }

    public static int Get_Final_MagicHpBarrier(Actor iFrom, Actor iTarget)
    {
        return GetBarrier(iFrom, iTarget, eSkillEffectTypeData.MagicHpBarrier, eSkillEffectTypeData.MagicHpBarrierOp);
    }
    #endregion

    #region 其他
    public static int Get_Final_ChangeWave_RestoreHP_Fixed(Actor iActor)
    {
        return GetEffectValue(iActor, eSkillEffectTypeData.hpRcv_Up, eSkillEffectTypeData.hpRcv_Down);
    }

    public static float Get_Final_ChangeWave_RestoreHP_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.hpRcv_Per_Up, eSkillEffectTypeData.hpRcv_Per_Down);
    }

    public static int Get_Final_ChangeWave_RestoreMP_Fixed(Actor iActor)
    {
        return GetEffectValue(iActor, eSkillEffectTypeData.mpRcv_Up, eSkillEffectTypeData.mpRcv_Down);
    }

    public static float Get_Final_ChangeWave_RestoreMP_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.mpRcv_Per_Up, eSkillEffectTypeData.mpRcv_Per_Down);
    }

    public static float Get_Final_CCRes_Fixed(Actor iActor)
    {
        return GetEffectFixedRate(iActor, eSkillEffectTypeData.ccRes_Up, eSkillEffectTypeData.ccRes_Down);
    }

    public static float Get_Final_CCRes_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.ccRes_Per_Up, eSkillEffectTypeData.ccRes_Per_Down);
    }

    public static float Get_Final_AttackCount_Fixed(Actor iActor)
    {
        return GetEffectFixedRate(iActor, eSkillEffectTypeData.atkSpd_Up, eSkillEffectTypeData.atkSpd_Down);
    }

    public static float Get_Final_AttackCount_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.atkSpd_Per_Up, eSkillEffectTypeData.atkSpd_Per_Down);
    }

    public static float Get_Final_CDHaste_Fixed(Actor iActor)
    {
        return GetEffectFixedRate(iActor, eSkillEffectTypeData.cdHaste_Up, eSkillEffectTypeData.cdHaste_Down);
    }

    public static float Get_Final_CDHaste_Per(Actor iActor)
    {
        return GetEffectPercent(iActor, eSkillEffectTypeData.cdHaste_Per_Up, eSkillEffectTypeData.cdHaste_Per_Down);
    }

    /// <summary>
    /// The world boss score bonus rate of the effects on the actor.
    /// </summary>
    public static float Get_Final_Global_BonusRate(Actor iActor)
    {
        return GetEffectValue(iActor, eSkillEffectTypeData.wbAddScore_Up, eSkillEffectTypeData.wbAddScore_Down) / BattleValueFormula.ValuePercent
            + GetEffectPercent(iActor, eSkillEffectTypeData.wbAddScore_Per_Up, eSkillEffectTypeData.wbAddScore_Per_Down);
    }
    #endregion
}
