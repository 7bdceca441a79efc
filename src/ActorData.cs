using System.Collections.Generic;

/// <summary>
/// The state of one actor in a running battle: its seat, team, wave and time group, its HP and
/// shields, its skill timers and the final stats that ActorDoEffect keeps up to date through
/// BattleFormula while effects come and go. The base values come from the actor's MemberData.
/// </summary>
public class ActorData
{
    private Actor mActor;

    public int SeatNumber;
    public int TimeGroupID;
    public eBattleTeam TeamType;
    public int wave;

    /// <summary>Boss AI of an enemy whose elite data names one; null for everyone else.</summary>
    public ActorAI AI;

    private int mHp;
    /// <summary>
    /// The actor's HP. When it falls to 0 in the battle (after the actor's Init), the actor dies and
    /// the battle looks at its side: all players dead is a loss, the wave's enemies all dead the
    /// next wave or the win. In the characters' infinite-HP mode (BattleCenter.InfinityHP) the
    /// players' HP does not go down.
    /// </summary>
    public int Hp
    {
        get { return mHp; }
        set
        {
            if (value < mHp && TeamType == eBattleTeam.T_Player && Singleton<BattleCenter>.Ins.InfinityHP) return;
            mHp = value;
            if (mHp > 0 || mActor == null || !mActor.InitIsDone || mActor.IsDead)
            {
                return;
            }
            mActor.SetIsDead();
            if (TeamType == eBattleTeam.T_Player)
            {
                Singleton<ActorController>.Ins.CheckPlayerAllDead();
            }
            else if (TeamType == eBattleTeam.T_Enemy)
            {
                Singleton<ActorController>.Ins.CheckEnemyAllDead();
            }
        }
    }
    public int HP_Amp;
    public float HP_AmpPer;

    #region 護盾
    public int Barrier;
    public int MaxBarrier;
    public int HpBarrier;
    public int MaxHpBarrier;
    public int PhyBarrier;
    public int MaxPhyBarrier;
    public int PhyHpBarrier;
    public int MaxPhyHpBarrier;
    public int MagicBarrier;
    public int MaxMagicBarrier;
    public int MagicHpBarrier;
    public int MaxMagicHpBarrier;
    #endregion

    #region 攻防
    public int pAtk;
    public int mAtk;
    public int pDef;
    public int mDef;
    public float pDmgAmp;
    public float mDmgAmp;
    public float pDmgRdc;
    public float mDmgRdc;
    public float pDefPen;
    public float mDefPen;
    public float DmgAmp;
    public float DmgRdc;
    #endregion

    #region 機率 (固定值 + 百分比)
    public float Hit;
    public float Hit_Pre;
    public float Dodge;
    public float Dodge_Pre;
    public float Critcal;
    public float Critcal_Pre;
    public float CritAmp;
    public float CritAmp_Pre;
    public float Blk;
    public float Blk_Pre;
    public float BlkRdc;
    public float BlkRdc_Pre;
    public float HealAmp;
    public float HealAmp_Pre;
    public float ManaAmp;
    public float ManaAmp_Pre;
    public int HPRcv;
    public float HPRcv_Pre;
    public int MPRcv;
    public float MPRcv_Pre;
    public float CC_Rdc;
    public float CC_Rdc_Pre;
    public float AtkSpeed_Fixed;
    public float AtkSpeed_Pre;
    public float CD_Haste;
    public float CD_Haste_Per;
    public float ManaQcr;
    #endregion

    #region 元素
    public float WaterElemAmp;
    public float EarthElemAmp;
    public float FireElemAmp;
    public float WindElemAmp;
    public float LightElemAmp;
    public float DarkElemAmp;
    public float WaterElemRes;
    public float EarthElemRes;
    public float FireElemRes;
    public float WindElemRes;
    public float LightElemRes;
    public float DarkElemRes;
    public float AllElemAmp;
    public float AllElemRes;
    #endregion

    #region 覺醒
    public float AwakeAddDmg_All;
    public float AwakeAddDmg_Dark;
    public float AwakeAddDmg_Earth;
    public float AwakeAddDmg_Fire;
    public float AwakeAddDmg_Light;
    public float AwakeAddDmg_None;
    public float AwakeAddDmg_Water;
    public float AwakeAddDmg_Wind;
    public int AwakeAddMana;
    #endregion

    #region 技能時間
    public float NowActiveSkillTime;
    public float NextActiveSkillTime;
    public float NowAwakeAtkTime;
    public float NextAwakeAtkTime;
    public float NowLoopAtkTime;
    public float NextLoopAtkTime;
    public float LastHurtTime = -1;
    #endregion

    public bool IsEndBattle;
    public bool HaveChest;

    public ActorData(int iSeatNumber, int iTimeGroupID, eBattleTeam iTeamType, int iWave, Actor iActor)
    {
        SeatNumber = iSeatNumber;
        TimeGroupID = iTimeGroupID;
        TeamType = iTeamType;
        wave = iWave;
        mActor = iActor;
    }

    /// <summary>
    /// Takes the member's stats as the actor's and fills HP to iHpRate of the maximum (1 = full;
    /// an experiment or Yimo battle passes what is left from the last fight).
    /// </summary>
    public void InitActorData(float iHpRate = 1f)
    {
        HP_Amp = 0;
        HP_AmpPer = 0;
        pAtk = BattleFormula.Get_Final_pAtk(mActor);
        mAtk = BattleFormula.Get_Final_mAtk(mActor);
        pDef = BattleFormula.Get_Final_pDef(mActor);
        mDef = BattleFormula.Get_Final_mDef(mActor);
        pDmgAmp = BattleFormula.Get_Final_pNm_DmgAmp(ePropertyTypeData.pAtk, mActor);
        mDmgAmp = BattleFormula.Get_Final_pNm_DmgAmp(ePropertyTypeData.mAtk, mActor);
        // The member's reductions already hold its defence; recomputed from pDef and mDef once an
        // effect changes them.
        pDmgRdc = mActor.memberData.TotalPhyDmgRdc;
        mDmgRdc = mActor.memberData.TotalMagDmgRdc;
        pDefPen = BattleFormula.Get_Final_pNm_DefPen(ePropertyTypeData.pDefPen, mActor);
        mDefPen = BattleFormula.Get_Final_pNm_DefPen(ePropertyTypeData.mDefPen, mActor);
        DmgAmp = BattleFormula.Get_Final_DmgAmp(mActor);
        DmgRdc = BattleFormula.Get_Final_DmgRdc(mActor);

        WaterElemAmp = BattleFormula.Get_Final_elemAtkPer(eAttributes.Water, mActor);
        EarthElemAmp = BattleFormula.Get_Final_elemAtkPer(eAttributes.Earth, mActor);
        FireElemAmp = BattleFormula.Get_Final_elemAtkPer(eAttributes.Fire, mActor);
        WindElemAmp = BattleFormula.Get_Final_elemAtkPer(eAttributes.Wind, mActor);
        LightElemAmp = BattleFormula.Get_Final_elemAtkPer(eAttributes.Light, mActor);
        DarkElemAmp = BattleFormula.Get_Final_elemAtkPer(eAttributes.Dark, mActor);
        WaterElemRes = BattleFormula.Get_Final_elemRes_Per(eAttributes.Water, mActor);
        EarthElemRes = BattleFormula.Get_Final_elemRes_Per(eAttributes.Earth, mActor);
        FireElemRes = BattleFormula.Get_Final_elemRes_Per(eAttributes.Fire, mActor);
        WindElemRes = BattleFormula.Get_Final_elemRes_Per(eAttributes.Wind, mActor);
        LightElemRes = BattleFormula.Get_Final_elemRes_Per(eAttributes.Light, mActor);
        DarkElemRes = BattleFormula.Get_Final_elemRes_Per(eAttributes.Dark, mActor);

        if (TeamType == eBattleTeam.T_Enemy && mActor.memberData.EliteData != null && mActor.memberData.EliteData.aiNum > 0)
        {
            AI = new ActorAI(mActor);
        }

        // A rate below 0 is no kept rate (BattleCenter.GetExpHpRate): the HP is whole.
        Hp = BattleFormula.FloatToInt(MaxHP * (iHpRate < 0f ? 1f : iHpRate));
        if (Hp <= 0 && iHpRate > 0)
        {
            Hp = 1;
        }
    }

    /// <summary>
    /// The member's HP, times the elite HP rate, plus the HP effects.
    /// </summary>
    public int MaxHP
    {
        get
        {
            float _hp = mActor.memberData.TotalHP;
            if (mActor.memberData.EliteData != null && mActor.memberData.EliteData.eliteHp_per > 0)
            {
                _hp *= mActor.memberData.EliteData.eliteHp_per / BattleValueFormula.ValuePercent;
            }
            return BattleFormula.FloatToInt(_hp * (1f + HP_AmpPer)) + HP_Amp;
        }
    }

    public float TotalHit { get { return mActor.memberData.TotalHit + Hit + Hit_Pre; } }
    public float TotalDodge { get { return mActor.memberData.TotalDDg + Dodge + Dodge_Pre; } }
    public float TotalCrit { get { return mActor.memberData.TotalCrit + Critcal + Critcal_Pre; } }
    public float TotalCritAmp { get { return mActor.memberData.TotalCritAmp + CritAmp + CritAmp_Pre; } }
    public float TotalBlk { get { return mActor.memberData.TotalBlk + Blk + Blk_Pre; } }
    public float TotalBlkRdc { get { return mActor.memberData.TotalBlkRdc + BlkRdc + BlkRdc_Pre; } }
    public float TotalHealAmp { get { return mActor.memberData.TotalHealAmp + HealAmp + HealAmp_Pre; } }

    public float TotalManaAmp
    {
        get
        {
            float _elite = mActor.memberData.EliteData != null ? mActor.memberData.EliteData.eliteManaAmp_per / BattleValueFormula.ValuePercent : 0f;
            return mActor.memberData.TotalManaAmp + ManaAmp + ManaAmp_Pre + _elite;
        }
    }

    /// <summary>
    /// The control resistance: lowers the chance of a control effect landing (1 = never).
    /// </summary>
    public float Total_CC
    {
        get
        {
            float _elite = mActor.memberData.EliteData != null ? mActor.memberData.EliteData.eliteCcRes_per / BattleValueFormula.ValuePercent : 0f;
            return mActor.memberData.TotalCCRdc + CC_Rdc + CC_Rdc_Pre + _elite;
        }
    }

    /// <summary>
    /// The share by which control effects last shorter.
    /// </summary>
    public float CCTime_Rdc_Pre { get { return mActor.memberData.TotalccTimeRes; } }

    /// <summary>
    /// HP healed at a wave change: the recovery rate of the maximum HP plus the flat recovery.
    /// </summary>
    public int Total_HPRcv { get { return BattleFormula.FloatToInt(MaxHP * (mActor.memberData.TotalHPRcv + HPRcv_Pre)) + HPRcv; } }

    /// <summary>
    /// Mana gained at a wave change: the recovery rate (in mana units of 1/10000) plus the flat
    /// recovery.
    /// </summary>
    public int Total_MPRcv { get { return BattleFormula.FloatToInt((mActor.memberData.TotalMPRcv + MPRcv_Pre) * BattleValueFormula.ValuePercent) + MPRcv; } }

    /// <summary>
    /// The action speed: the member's speed raised by its haste, the haste effects and the elite
    /// haste. The attack interval is the GCD divided by this.
    /// </summary>
    public float AtkSpeed
    {
        get
        {
            float _elite = mActor.memberData.EliteData != null ? mActor.memberData.EliteData.eliteAtkHaste_per / BattleValueFormula.ValuePercent : 0f;
            return mActor.memberData.TotalAtkSpeed * (1f + mActor.memberData.TotalAtkAddSpeed + AtkSpeed_Fixed + AtkSpeed_Pre + _elite);
        }
    }

    public float GetElemAmp(eAttributes iElement)
    {
        switch (iElement)
        {
            case eAttributes.Water: return WaterElemAmp;
            case eAttributes.Earth: return EarthElemAmp;
            case eAttributes.Fire: return FireElemAmp;
            case eAttributes.Wind: return WindElemAmp;
            case eAttributes.Light: return LightElemAmp;
            case eAttributes.Dark: return DarkElemAmp;
            default: return 0f;
        }
    }

    public float GetElemRes(eAttributes iElement)
    {
        switch (iElement)
        {
            case eAttributes.Water: return WaterElemRes;
            case eAttributes.Earth: return EarthElemRes;
            case eAttributes.Fire: return FireElemRes;
            case eAttributes.Wind: return WindElemRes;
            case eAttributes.Light: return LightElemRes;
            case eAttributes.Dark: return DarkElemRes;
            default: return 0f;
        }
    }

    #region 狀態 (由身上的效果決定)
    private static readonly List<eSkillEffectTypeData> mFreezeTypes = new List<eSkillEffectTypeData>() { eSkillEffectTypeData.Freeze, eSkillEffectTypeData.Freeze_M, eSkillEffectTypeData.Freeze_L, eSkillEffectTypeData.Freeze_EL };
    private static readonly List<eSkillEffectTypeData> mStoneTypes = new List<eSkillEffectTypeData>() { eSkillEffectTypeData.STONE, eSkillEffectTypeData.STONE_M, eSkillEffectTypeData.STONE_L, eSkillEffectTypeData.STONE_EL };

    private bool HasEffect(List<eSkillEffectTypeData> iTypes)
    {
        return BattleFormula.GetTargetEffect(mActor, iTypes).Count > 0;
    }

    /// <summary>
    /// Setting false takes the effects off (they end on the next effect check).
    /// </summary>
    private void CancelEffect(List<eSkillEffectTypeData> iTypes)
    {
        foreach (var _list in BattleFormula.GetTargetEffect(mActor, iTypes).Values)
        {
            foreach (var _item in _list)
            {
                _item.BeOtherSkillCancle = true;
            }
        }
    }

    public bool IsFreeze
    {
        get { return HasEffect(mFreezeTypes); }
        set { if (!value) CancelEffect(mFreezeTypes); }
    }

    public bool IsStone
    {
        get { return HasEffect(mStoneTypes); }
        set { if (!value) CancelEffect(mStoneTypes); }
    }

    public bool IsInvincible { get { return HasEffect(new List<eSkillEffectTypeData>() { eSkillEffectTypeData.Invincible }); } }
    public bool IsSilentActive { get { return HasEffect(new List<eSkillEffectTypeData>() { eSkillEffectTypeData.NoActive }); } }
    public bool IsSilentAwake { get { return HasEffect(new List<eSkillEffectTypeData>() { eSkillEffectTypeData.NoAwake }); } }

    /// <summary>
    /// How far the actor is immune to an effect type: the stateimmune effects on it that name the
    /// type in targetHasEffect add their percent; full immunity (100% or more) answers -1.
    /// </summary>
    public float GetImmunePercent(int iEffectType)
    {
        float _immune = 0f;
        foreach (var _list in BattleFormula.GetTargetEffect(mActor, new List<eSkillEffectTypeData>() { eSkillEffectTypeData.stateimmune }).Values)
        {
            foreach (var _item in _list)
            {
                int[] _types = _item.skillEffect.targetHasEffect;
                if (_types != null && System.Array.IndexOf(_types, iEffectType) >= 0)
                {
                    _immune += _item.skillEffect.effectValuePercent / BattleValueFormula.ValuePercent;
                }
            }
        }
        return _immune >= 1f ? -1f : _immune;
    }
    #endregion
}
