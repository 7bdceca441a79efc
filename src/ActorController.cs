/*
 * Prepares and runs the actors of one battle. It turns RoleMain data into MemberData for players,
 * NPCs and numbered enemy waves, then spawns their models one after another through Create3DModel
 * callbacks, counting loader completions until the ready callback fires. Afterwards it answers
 * ally and opponent queries and resolves damage, healing, barriers and HP or mana changes. Team
 * mana pools and tuning values are kept in BattleCenter's value store, not in fields.
 * ActorBattleCount is both the registry of spawned actors and the statistics table.
 * SetBattleMembers resets everything and must run before InitActors.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SkillEnum;
using RPSUtility;

public class ActorController : DataModuleBase
{
    /// <summary>
    /// Resolves through the shared Singleton holder on every access, so all callers reach one
    /// instance.
    /// </summary>
    public static ActorController Ins { get { return Singleton<ActorController>.Ins; } }
    /// <summary>
    /// Set to true by SetLoadActorFinish once every expected loader has reported back. BeforInit
    /// resets it to false at the start of each battle.
    /// </summary>
    public bool mIsInitFinish = false;
    /// <summary>
    /// mFinishCount counts finished loaders and mNeedFinishCount counts the loaders expected.
    /// InitActors and DisplayNpcObjInit raise the target, and SetLoadActorFinish compares the two.
    /// </summary>
    private int mFinishCount = 0;
    private int mNeedFinishCount = 0;

    #region BattleValue

    /// <summary>
    /// Built by SetMembers from the RoleMain arrays. AddActorToGO picks entries by the same index
    /// as the spawn slot, so the order here decides formation position.
    /// </summary>
    private MemberData[] playerMembers = null;
    private MemberData[] npcMembers = null;

    /// <summary>
    /// Wave keys must start at 1 and run without gaps, because the enemy loader walks 1, 2, 3 and
    /// stops at the first missing key.
    /// </summary>
    public Dictionary<byte, MemberData[]> WaveToEnemyMembers = new Dictionary<byte, MemberData[]>();		// key:波次

    public Actor[] mActor_Player = null;
    /// <summary>
    /// Filled one wave at a time by LoadEnemyActorCheck, keyed by the same wave number as
    /// WaveToEnemyMembers. Each array holds only the actors whose model loaded.
    /// </summary>
    public Dictionary<int, Actor[]> actor_Enemy = new Dictionary<int, Actor[]>();						// key:Wave,index
    /// <summary>
    /// Filled only in CoBattle. Membership is decided by RoleMain serial ID, so AddCoFight_Actors
    /// and RemoveCoFight_Actors treat two actors with the same serial as one.
    /// </summary>
    private List<Actor> mCoFight_actor = new List<Actor>();              //共斗模式下參與戰鬥的Actor
    private Actor[] mActor_Npc = null;                                                                  			// NPC的Actor
    /// <summary>
    /// Rebuilt by CheckIsNeedGlobalNpc on each InitActors, after the previous GameObject is
    /// destroyed. It is not added to ActorBattleCount during loading.
    /// </summary>
    private Actor mActor_GlobalNpc = null;																				// 全共斗使用的假NPC
    /// <summary>
    /// Its keys are also the actor list that GetAllActor returns and that SkillEffectManager
    /// receives when loading ends. An actor missing from here at that moment is not handed to the
    /// effect manager.
    /// </summary>
    private Dictionary<Actor, BattleCountData> ActorBattleCount = new Dictionary<Actor, BattleCountData>();              //記錄角色戰鬥統計數據
    private Dictionary<Actor, PVE_SkillUsage_ByRole> mActorSkillUseLog = new Dictionary<Actor, PVE_SkillUsage_ByRole>();

    /// <summary>
    /// Filled by LoadCostumeData before any member is built. SetMember looks up each member's model
    /// ID here to swap in costume effect sets.
    /// </summary>
    private  Dictionary<string, CostumesVfxData> mCostumesVfxDic = new Dictionary<string, CostumesVfxData>();    // key：角色ID

    private GameObject m_PlayersParent = null;
    private GameObject m_EnemysParent = null;
    /// <summary>
    /// Display-only models for YiMo battles. They get no Actor component, and ClearDisplayNpcGo
    /// destroys them when the next battle is set up.
    /// </summary>
    public List<GameObject> mDisplayNpcGo = new List<GameObject>();                                                 //YiMo展演使用的
    private BattleFormation m_ChangeAreaFormation = null;

    /// <summary>
    /// Each Step list holds three weights in the order active, awake, no cast. GetSkillChance sums
    /// all three and draws against the first two. These lists serve the player team.
    /// </summary>
    public List<int> Step1_AIChance = new List<int>();
    public List<int> Step2_AIChance = new List<int>();
    public List<int> Step3_AIChance = new List<int>();

    /// <summary>
    /// Same three-weight layout, used for non-player teams outside global fights.
    /// </summary>
    public List<int> Step1_E_AIChance = new List<int>();
    public List<int> Step2_E_AIChance = new List<int>();
    public List<int> Step3_E_AIChance = new List<int>();

    /// <summary>
    /// Same three-weight layout, used for non-player teams when BattleCenter reports a global
    /// fight.
    /// </summary>
    public List<int> Step1_Global_E_AIChance = new List<int>();
    public List<int> Step2_Global_E_AIChance = new List<int>();
    public List<int> Step3_Global_E_AIChance = new List<int>();

    public int PlayerDeadCount = 0;
    public int PlayerSurviveCount = 0;
    /// <summary>
    /// Number of enemies that should carry a chest. InitActors sets it and SetChestToEnemy reads
    /// it; zero or less skips chest assignment entirely.
    /// </summary>
    private int mRewardCount = 0;

    /// <summary>
    /// Per-team gate for the auto-cast roll. GetAutoUseSkill sets it after one roll, and AddMana
    /// clears it when the pool fills or gains a whole skill cost, so each team rolls once per step
    /// of mana.
    /// </summary>
    private bool mMyCheckUseSkill = false;
    private bool mEnemyCheckUseSkill = false;
    #endregion

    public Actor Actor_GlobalNpc
    {
        get { return mActor_GlobalNpc; }
    }

    /// <summary>
    /// Every mana property below goes through these four helpers. The pools and tuning values are
    /// written to and read back from BattleCenter on each access, under this type's name followed
    /// by the property name, instead of being held in fields.
    /// </summary>
    private void SetValueToAES(string iKey, int iValue)
    {
        Singleton<BattleCenter>.Ins.SetValueToAES(this.GetType() + iKey, iValue);
    }

    private void SetValueToAES(string iKey, float iValue)
    {
        Singleton<BattleCenter>.Ins.SetValueToAES(this.GetType() + iKey, iValue);
    }

    private int GetIntFromAES(string iKey)
    {
        return Singleton<BattleCenter>.Ins.GetIntFromAES(this.GetType() + iKey);
    }

    private float GetFloatFromAES(string iKey)
    {
        return Singleton<BattleCenter>.Ins.GetFloatFromAES(this.GetType() + iKey);
    }

    /// <summary>
    /// The getter adds the extra cap on top of the stored base, while the setter writes only the
    /// base. For example, a base of 10 with an extra of 2 reads as 12. SetManaExMax changes only
    /// the extra part.
    /// </summary>
    private int mMyManaPool_Max
    {
        get { return GetIntFromAES("mMyManaPool_Max") + mMyManaPool_ExMax; }
        set { SetValueToAES("mMyManaPool_Max", value); }
    }

    private int mMyManaPool_ExMax
    {
        // Set by SetManaExMax. BeforInit does not reset it, so an extra cap carries over into the
        // next battle unless it is set again.
        get { return GetIntFromAES("mMyManaPool_ExMax"); }
        set { SetValueToAES("mMyManaPool_ExMax", value); }
    }

    /// <summary>
    /// Current player pool in raw points. AddMana keeps it between 0 and the max, while SetMana,
    /// SetMaxMana and SetMPToActor write it directly without clamping.
    /// </summary>
    private int mMyNowMana
    {
        get { return GetIntFromAES("mMyNowMana"); }
        set { SetValueToAES("mMyNowMana", value); }
    }

    private int mEnemyManaPool_Max
    {
        // Read as base plus extra cap, like the player pool. BeforInit takes the base from
        // EnemyManaPool_Max only in PVE, global and YiMo battles; otherwise it mirrors the player
        // setting.
        get { return GetIntFromAES("mEnemyManaPool_Max") + mEnemyManaPool_ExMax; }
        set { SetValueToAES("mEnemyManaPool_Max", value); }
    }

    // 敵方額外增加施放能量點的上限
    private int mEnemyManaPool_ExMax
    {
        get { return GetIntFromAES("mEnemyManaPool_ExMax"); }
        set { SetValueToAES("mEnemyManaPool_ExMax", value); }
    }

    private int mEnemyNowMana
    {
        // Current enemy pool in raw points, with the same clamping rules as the player pool.
        get { return GetIntFromAES("mEnemyNowMana"); }
        set { SetValueToAES("mEnemyNowMana", value); }
    }

    #region SetManaChanges

    // 追平連擊時所增加的能量
    private int mAttackGetMana
    {
        // Loaded once from battle settings in BeforInit. This class only stores it and exposes it
        // read-only through AttackGetMana; the other values in this region follow the same
        // pattern.
        get { return GetIntFromAES("mAttackGetMana"); }
        set { SetValueToAES("mAttackGetMana", value); }
    }

    public int AttackGetMana
    {
        get { return mAttackGetMana; }
    }

    // buff格擋後時所增加的能量

    private int mDefAttackGetMana
    {
        get { return GetIntFromAES("mDefAttackGetMana"); }
        set { SetValueToAES("mDefAttackGetMana", value); }
    }

    public int DefAttackGetMana
    {
        get { return mDefAttackGetMana; }
    }

    // NPC擊殺時所增加的能量
    private int mKillGetMana
    {
        get { return GetIntFromAES("mKillGetMana"); }
        set { SetValueToAES("mKillGetMana", value); }
    }

    public int KillGetMana
    {
        get { return mKillGetMana; }
    }

    // 取消施法時能量的百分比回復
    private float mCancelSpellManaPer
    {
        // Stored as a fraction, because BeforInit divides the setting by 100; a setting of 30
        // reads back as 0.3.
        get { return GetFloatFromAES("mCancelSpellManaPer"); }
        set { SetValueToAES("mCancelSpellManaPer", value); }
    }

  
    public float CancelSpellManaPer
    {
        get { return mCancelSpellManaPer; }
    }

    
    // buff格擋後回復能量的百分比
    private float mDefAttackGetManaPer
    {
        // Also divided by 100 in BeforInit, so a setting of 50 becomes 0.5.
        get { return GetFloatFromAES("mDefAttackGetManaPer"); }
        set { SetValueToAES("mDefAttackGetManaPer", value); }
    }

    public float DefAttackGetManaPer
    {
        get { return mDefAttackGetManaPer; }
    }

    // 能量上限
    private int mDefAttackGetManaMax
    {
        // Read from the DefAttackGetManaPerMax setting and kept as a whole number, unlike the two
        // fractions above.
        get { return GetIntFromAES("mDefAttackGetManaMax"); }
        set { SetValueToAES("mDefAttackGetManaMax", value); }
    }

    public int DefAttackGetManaMax
    {
        get { return mDefAttackGetManaMax; }
    }
    #endregion

    /// <summary>
    /// T_Player and T_Enemy each set their own flag. Any other team value, T_Both included, sets
    /// both flags to the same state.
    /// </summary>
    public void SetCheckUseSkillState(bool iState, eBattleTeam iTeamType = eBattleTeam.T_Player)
    {
        if (iTeamType == eBattleTeam.T_Player)
        {
            mMyCheckUseSkill = iState;
        }
        else if (iTeamType == eBattleTeam.T_Enemy)
        {
            mEnemyCheckUseSkill = iState;
        }
        else
        {
            mMyCheckUseSkill = iState;
            mEnemyCheckUseSkill = iState;
        }
    }

    /// <summary>
    /// T_Both is true only when both flags are set. Any team other than player, enemy or both
    /// reports true, so GetAutoUseSkill returns none for such teams without rolling.
    /// </summary>
    public bool GetCheckState(eBattleTeam iTeamType = eBattleTeam.T_Player)
    {
        if (iTeamType == eBattleTeam.T_Player)
        {
            return mMyCheckUseSkill;
        }
        else if (iTeamType == eBattleTeam.T_Enemy)
        {
            return mEnemyCheckUseSkill;
        }
        else if (iTeamType == eBattleTeam.T_Both)
        {
            return mMyCheckUseSkill && mEnemyCheckUseSkill;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Adds a signed amount to a team pool and clamps the result to 0 through max. The check flag
    /// is cleared when the pool reaches max or when the whole number of skill costs held goes up.
    /// For example, with a cost of 100, going from 100 to 200 raises the count from 1 to 2 and
    /// re-enables an auto-cast roll. For T_Both only the full-pool test applies, and other team
    /// values change nothing.
    /// </summary>
    public void AddMana(int iMana, eBattleTeam iTeamType = eBattleTeam.T_Player)
    {
        // While BattleCenter's InfinitySP is on, a negative amount for the player is ignored
        // entirely, so spending never lowers the player pool.
        if (iMana < 0 && iTeamType == eBattleTeam.T_Player && Singleton<BattleCenter>.Ins.InfinitySP) return;
        // Taken before the change, so the counts of whole skill costs before and after can be
        // compared.
        var nPreValue = BattleFormula.FloatToInt(this.GetNowManaByCost(iTeamType));

        if (iTeamType == eBattleTeam.T_Player)
        {
            mMyNowMana = mMyNowMana + iMana;
            // The clamp uses the max including the extra cap, so a pool can never hold more than
            // base plus extra through this method.
            mMyNowMana = Mathf.Clamp(mMyNowMana, 0, mMyManaPool_Max);
            var nAfterValue = BattleFormula.FloatToInt(this.GetNowManaByCost(iTeamType));
            if (mMyNowMana >= mMyManaPool_Max)
            {
                SetCheckUseSkillState(false, iTeamType);
            }
            else if (nAfterValue - nPreValue > 0)
            {
                SetCheckUseSkillState(false, iTeamType);
            }
        }
        else if (iTeamType == eBattleTeam.T_Enemy)
        {
            mEnemyNowMana = mEnemyNowMana + iMana;
            mEnemyNowMana = Mathf.Clamp(mEnemyNowMana, 0, mEnemyManaPool_Max);
            var nAfterValue = BattleFormula.FloatToInt(this.GetNowManaByCost(iTeamType));
            if (mEnemyNowMana >= mEnemyManaPool_Max)
            {
                SetCheckUseSkillState(false, iTeamType);
            }
            else if (nAfterValue - nPreValue > 0)
            {
                SetCheckUseSkillState(false, iTeamType);
            }
        }
        else if (iTeamType == eBattleTeam.T_Both)
        {
            mMyNowMana = mMyNowMana + iMana;
            mMyNowMana = Mathf.Clamp(mMyNowMana, 0, mMyManaPool_Max);
            mEnemyNowMana = mEnemyNowMana + iMana;
            mEnemyNowMana = Mathf.Clamp(mEnemyNowMana, 0, mEnemyManaPool_Max);
            // Both pools change together, and the shared gate is cleared if either one is full.
            if (mMyNowMana >= mMyManaPool_Max || mEnemyNowMana >= mEnemyManaPool_Max)
            {
                SetCheckUseSkillState(false, iTeamType);
            }
        }
    }

    /// <summary>
    /// Replaces the extra cap of the chosen team rather than adding to it; other team values change
    /// nothing. Current mana is not lowered here when the cap shrinks.
    /// </summary>
    public void SetManaExMax(int iMana, eBattleTeam iTeamType = eBattleTeam.T_Player)
    {
        if (iTeamType == eBattleTeam.T_Player)
        {
            mMyManaPool_ExMax = iMana;
        }
        else if (iTeamType == eBattleTeam.T_Enemy)
        {
            mEnemyManaPool_ExMax = iMana;
        }
        else if (iTeamType == eBattleTeam.T_Both)
        {
            mMyManaPool_ExMax = iMana;
            mEnemyManaPool_ExMax = iMana;
        }
    }

    /// <summary>
    /// Compares against the max including the extra cap. T_Both needs both pools full, and any
    /// other team reports false.
    /// </summary>
    public bool IsMaxMana(eBattleTeam _teamType = eBattleTeam.T_Player)
    {
        if (_teamType == eBattleTeam.T_Player)
        {
            return mMyNowMana >= mMyManaPool_Max;
        }
        else if (_teamType == eBattleTeam.T_Enemy)
        {
            return mEnemyNowMana >= mEnemyManaPool_Max;
        }
        else if (_teamType == eBattleTeam.T_Both)
        {
            return mMyNowMana >= mMyManaPool_Max && mEnemyNowMana >= mEnemyManaPool_Max;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// For the player or enemy team, writes the current max with the extra cap included. It goes
    /// through SetMana, so neither clamping nor the check flags are involved.
    /// </summary>
    public void SetMaxMana(eBattleTeam _teamType = eBattleTeam.T_Player)
    {
        if (_teamType == eBattleTeam.T_Player)
        {
            SetMana(_teamType, this.mMyManaPool_Max);
        }
        else if (_teamType == eBattleTeam.T_Enemy)
        {
            SetMana(_teamType, this.mEnemyManaPool_Max);
        }
        else if (_teamType == eBattleTeam.T_Both)
        {
            SetMana(_teamType, this.mMyManaPool_Max);
            SetMana(_teamType, this.mEnemyManaPool_Max);
        }
    }

    /// <summary>
    /// Writes the raw value with no clamp and no gate update; the default of 0 empties the pool.
    /// Team values other than player, enemy and both are ignored.
    /// </summary>
    public void SetMana(eBattleTeam _teamType, int iMana = 0)
    {
        if (_teamType == eBattleTeam.T_Player)
        {
            mMyNowMana = iMana;
        }
        else if (_teamType == eBattleTeam.T_Enemy)
        {
            mEnemyNowMana = iMana;
        }
        else if (_teamType == eBattleTeam.T_Both)
        {
            mMyNowMana = iMana;
            mEnemyNowMana = iMana;
        }
    }

    /// <summary>
    /// The hidden NPC has no pool of its own and reads the player max as its current mana. All
    /// other unlisted teams read 0.
    /// </summary>
    public int GetNowMana(eBattleTeam _teamType = eBattleTeam.T_Player)
    {
        if (_teamType == eBattleTeam.T_Player)
        {
            return mMyNowMana;
        }
        else if (_teamType == eBattleTeam.T_Enemy)
        {
            return mEnemyNowMana;
        }
        else if (_teamType == eBattleTeam.T_HidenNpc)
        {
            return GetMaxMana();
        }
        return 0;
    }

    /// <summary>
    /// Includes the extra cap. Teams other than player and enemy, T_Both included, get 0.
    /// </summary>
    public int GetMaxMana(eBattleTeam _teamType = eBattleTeam.T_Player)
    {
        if (_teamType == eBattleTeam.T_Player)
        {
            return mMyManaPool_Max;
        }
        else if (_teamType == eBattleTeam.T_Enemy)
        {
            return mEnemyManaPool_Max;
        }

        return 0;
    }

    /// <summary>
    /// Expresses the pool in units of the BaseManaCost setting, so 250 mana with a cost of 100
    /// gives 2.5. Other teams get 0. AddMana uses this to detect when a whole cost has been gained.
    /// </summary>
    public float GetNowManaByCost(eBattleTeam _teamType = eBattleTeam.T_Player)
    {
        float _value = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BaseManaCost);
        if (_teamType == eBattleTeam.T_Player)
        {
            return mMyNowMana / _value;
        }
        else if (_teamType == eBattleTeam.T_Enemy)
        {
            return mEnemyNowMana / _value;
        }
        return 0;
    }

    /// <summary>
    /// Same unit conversion for the max with the extra cap included; a max of 500 at a cost of 100
    /// gives 5.
    /// </summary>
    public float GetMaxManaByCost(eBattleTeam _teamType = eBattleTeam.T_Player)
    {
        float _value = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BaseManaCost);
        if (_teamType == eBattleTeam.T_Player)
        {
            return mMyManaPool_Max / _value;
        }
        else if (_teamType == eBattleTeam.T_Enemy)
        {
            return mEnemyManaPool_Max / _value;
        }

        return 0;
    }

    /// <summary>
    /// Selects which weight lists GetSkillChance draws from. Any value other than Step1 or Step2
    /// uses the Step3 lists.
    /// </summary>
    public enum eBattleAIStep
    {
        Step1,
        Step2,
        Step3,
    }

    /// <summary>
    /// Gives each team at most one auto-cast roll until AddMana clears the gate. While the gate is
    /// set it returns none. Otherwise it sets the gate before rolling, so a none result still uses
    /// up the roll.
    /// </summary>
    public SkillEnum.eSkillType GetAutoUseSkill(Actor iActor, eBattleAIStep iStep, eBattleTeam _teamType = eBattleTeam.T_Player)
    {
        if (GetCheckState(_teamType))
        {
            return SkillEnum.eSkillType.none;
        }
        SetCheckUseSkillState(true, _teamType);
        SkillEnum.eSkillType _skill;
        _skill = GetSkillChance(iActor, iStep, _teamType);
        return _skill;
    }

    /// <summary>
    /// The player team uses its own lists. Every other team uses the enemy lists, switching to the
    /// global enemy lists when BattleCenter reports a global fight. Only the first two weights are
    /// compared directly; the no-cast weight only widens the total.
    /// </summary>
    private SkillEnum.eSkillType GetSkillChance(Actor iActor, eBattleAIStep iStep, eBattleTeam iTeamType)
    {
        List<int> _chanceList = new List<int>();
        var _globalFight = Singleton<BattleCenter>.Ins.IsGlobalFight;
        if (iStep == eBattleAIStep.Step1)
        {
            if (iTeamType == eBattleTeam.T_Player)
            {
                _chanceList = Step1_AIChance;
            }
            else
            {
                _chanceList = _globalFight ? Step1_Global_E_AIChance : Step1_E_AIChance;
            }
        }
        else if (iStep == eBattleAIStep.Step2)
        {
            if (iTeamType == eBattleTeam.T_Player)
            {
                _chanceList = Step2_AIChance;
            }
            else
            {
                _chanceList = _globalFight ? Step2_Global_E_AIChance : Step2_E_AIChance;
            }
        }
        else
        {
            if (iTeamType == eBattleTeam.T_Player)
            {
                _chanceList = Step3_AIChance;
            }
            else
            {
                _chanceList = _globalFight ? Step3_Global_E_AIChance : Step3_E_AIChance;
            }
        }

        int _total = 0;
        foreach (int _chance in _chanceList)
        {
            _total += _chance;
        }

        // The int overload of Random.Range excludes its upper bound, so the draw is a whole number
        // from 0 to total minus 1, stored as a float.
        float _random = UnityEngine.Random.Range(0, _total);
        // With weights 30, 20 and 50, the total is 100. Draws 1 to 30 give active, 31 to 50 give
        // awake, and 0 or 51 to 99 give none. A zero weight disables its result, and a total of 0
        // always draws 0 and yields none.
        if (_random > 0 && _random <= _chanceList[0] && _chanceList[0] != 0)
        {
            return SkillEnum.eSkillType.active;
        }
        else if (_random > _chanceList[0] && _random <= _chanceList[0] + _chanceList[1] && _chanceList[1] != 0)
        {
            return SkillEnum.eSkillType.awake;
        }
        return eSkillType.none;
    }

    public bool GetIsInit()
    {
        return mIsInitFinish;
    }

    /// <summary>
    /// Creates the two grouping roots under BattleCenter's BattleResRoot. Must run before
    /// InitActors, because every enemy wave object, and player or NPC models outside global and
    /// YiMo battles, are parented to these roots.
    /// </summary>
    public void CreatRoleRoot()
    {
        m_PlayersParent = new GameObject("Players");
        m_PlayersParent.transform.SetParent(Singleton<BattleCenter>.Ins.BattleResRoot);
        m_EnemysParent = new GameObject("Enemys");
        m_EnemysParent.transform.SetParent(Singleton<BattleCenter>.Ins.BattleResRoot);
    }

    /// <summary>
    /// Resets per-battle state and reloads every tuning value before members are built. The pool
    /// maxima are written before the starting mana is added, since AddMana clamps against them.
    /// Starting values of 0 or less, including the default -1, leave a pool empty. Member arrays,
    /// wave tables, statistics and skill logs are replaced, and effects and display models left
    /// from the previous battle are cleared.
    /// </summary>
    private void BeforInit(int iMyMana, int iEnemyMana)
    {
        PlayerDeadCount = 0;
        PlayerSurviveCount = 0;
        // Mana is zeroed here so the optional starting amounts below are added to an empty pool
        // instead of to the last battle's value.
        mMyNowMana = 0;
        mEnemyNowMana = 0;
        mMyCheckUseSkill = false;
        mEnemyCheckUseSkill = false;
        mIsInitFinish = false;
        mFinishCount = 0;
        mNeedFinishCount = 0;
        // Must run before any SetMember call, because SetMember reads the costume table to replace
        // effects.
        LoadCostumeData();
        mMyManaPool_Max = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.MyManaPool_Max);
        // Only these four battle types give the enemy its own pool size; every other type, PVP
        // included, uses the player's size for both sides.
        if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.PVE
            || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Global_Attack
            || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Global_Defense
            || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
        {
            mEnemyManaPool_Max = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.EnemyManaPool_Max);
        }
        else
        {
            mEnemyManaPool_Max = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.MyManaPool_Max);
        }
        mAttackGetMana = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.AttackGetMana);
        mDefAttackGetMana = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.DefAttackGetMana);
        mDefAttackGetManaMax = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.DefAttackGetManaPerMax);
        mKillGetMana = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.KillGetMana);
        // Percentage settings become fractions here, for example 30 becomes 0.3.
        mCancelSpellManaPer = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.CancelManaRestore) / 100f;
        mDefAttackGetManaPer = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.DefAttackGetManaPer) / 100f;

        // The lists are rebuilt instead of appended to, so each Step list holds exactly three
        // weights per battle, in active, awake, no-cast order.
        Step1_AIChance = new List<int>();
        Step2_AIChance = new List<int>();
        Step3_AIChance = new List<int>();

        Step1_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BattleAI_Step1_ActiveChance));
        Step1_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BattleAI_Step1_AwakeChance));
        Step1_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BattleAI_Step1_NoCastChance));

        Step2_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BattleAI_Step2_ActiveChance));
        Step2_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BattleAI_Step2_AwakeChance));
        Step2_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BattleAI_Step2_NoCastChance));

        Step3_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BattleAI_Step3_ActiveChance));
        Step3_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BattleAI_Step3_AwakeChance));
        Step3_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BattleAI_Step3_NoCastChance));

        Step1_E_AIChance = new List<int>();
        Step2_E_AIChance = new List<int>();
        Step3_E_AIChance = new List<int>();
        Step1_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_E_AI_Step1_ActiveChance));
        Step1_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_E_AI_Step1_AwakeChance));
        Step1_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_E_AI_Step1_NoCastChance));

        Step2_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_E_AI_Step2_ActiveChance));
        Step2_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_E_AI_Step2_AwakeChance));
        Step2_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_E_AI_Step2_NoCastChance));

        Step3_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_E_AI_Step3_ActiveChance));
        Step3_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_E_AI_Step3_AwakeChance));
        Step3_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_E_AI_Step3_NoCastChance));

        Step1_Global_E_AIChance = new List<int>();
        Step2_Global_E_AIChance = new List<int>();
        Step3_Global_E_AIChance = new List<int>();
        Step1_Global_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_Global_E_AI_Step1_ActiveChance));
        Step1_Global_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_Global_E_AI_Step1_AwakeChance));
        Step1_Global_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_Global_E_AI_Step1_NoCastChance));

        Step2_Global_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_Global_E_AI_Step2_ActiveChance));
        Step2_Global_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_Global_E_AI_Step2_AwakeChance));
        Step2_Global_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_Global_E_AI_Step2_NoCastChance));

        Step3_Global_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_Global_E_AI_Step3_ActiveChance));
        Step3_Global_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_Global_E_AI_Step3_AwakeChance));
        Step3_Global_E_AIChance.Add(Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Battle_Global_E_AI_Step3_NoCastChance));

        Singleton<SkillEffectManager>.Ins.ClearActorEffectsForTool();
        npcMembers = null;
        playerMembers = null;
        WaveToEnemyMembers = new Dictionary<byte, MemberData[]>();
        mActor_Player = null;
        mActor_Npc = null;
        actor_Enemy.Clear();
        WaveToEnemyMembers.Clear();
        // Replacing this dictionary drops every actor from the previous battle. GetAllActor
        // therefore stays empty until new actors finish loading.
        ActorBattleCount = new Dictionary<Actor, BattleCountData>();
        mActorSkillUseLog = new Dictionary<Actor, PVE_SkillUsage_ByRole>();
        if (iMyMana > 0)
        {
            // Starting mana goes through AddMana, so it is clamped to the max set above.
            AddMana(iMyMana);
        }
        if (iEnemyMana > 0)
        {
            AddMana(iEnemyMana, eBattleTeam.T_Enemy);
        }
        #region BattleCount

        ActorBattleCount.Clear();

        #endregion
        ClearDisplayNpcGo();
    }

    /// <summary>
    /// Destroys each stored display model with Unity's Destroy. Entries that compare equal to null,
    /// including objects already destroyed, are skipped.
    /// </summary>
    public void ClearDisplayNpcGo()
    {
        if (mDisplayNpcGo != null && mDisplayNpcGo.Count > 0)
        {
            foreach (var _npcGo in mDisplayNpcGo)
            {
                if (_npcGo != null)
                {
                    Destroy(_npcGo);
                }
            }
        }
    }

    /// <summary>
    /// 讀取特效的設定
    /// </summary>
    private void LoadCostumeData()
    {
        // Rebuilt from scratch each battle. When two entries share a model ID, the first is kept
        // and the repeat is logged as an error. A null settings list leaves the table empty, so no
        // costume effects are applied.
        mCostumesVfxDic = new Dictionary<string, CostumesVfxData>();
        List<CostumesVfxData> _costumeVfxlist = Singleton<SettingsModule>.Ins.GetSettingsData<CostumesVfxData>();
        if (_costumeVfxlist != null)
        {
            foreach (var _costumeVfx in _costumeVfxlist)
            {
                if (_costumeVfx != null)
                {
                    if (!mCostumesVfxDic.ContainsKey(_costumeVfx.modelID))
                    {
                        mCostumesVfxDic.Add(_costumeVfx.modelID, _costumeVfx);
                    }
                    else
                    {
                        Debug.LogError("CostumesVfxData 擁有重複的 模型ID : " + _costumeVfx.modelID);
                    }
                }
            }
        }
    }

    // 設定戰鬥角色的資料
    public void SetBattleMembers(RoleMain[] PlayerTeamData,
        Dictionary<byte, RoleMain[]> EnemyGroups,
        RoleMain[] iNpcTeamData, int iMyMana = -1,
        int iEnemyMana = -1)
    {
        // Resets state first, because BeforInit replaces the member arrays and the wave table and
        // loads the costume table that SetMember reads. Players, enemy waves and NPCs are then
        // built in that order. Mana defaults of -1 mean no starting mana.
        BeforInit(iMyMana, iEnemyMana);
        SetPlayerMembers(PlayerTeamData);
        SetPVEEnemyMembers(EnemyGroups);
        SetNpcMember(iNpcTeamData);

    }

    /// <summary>
    /// Player roles keep the order they are given in. Unlike enemies and NPCs, they are not passed
    /// through SortTeamPos.
    /// </summary>
    private void SetPlayerMembers(RoleMain[] playerRoleDatas)
    {
        playerMembers = SetMembers(playerRoleDatas);
    }

    /// <summary>
    /// Clears the wave table and skips waves whose role array is null. Each remaining wave is
    /// sorted with TeamModule.SortTeamPos and then built. BattleCenter.TotalWave becomes the number
    /// of stored waves, so skipped waves are not counted.
    /// </summary>
    public void SetPVEEnemyMembers(Dictionary<byte, RoleMain[]> enemyGroups)
    {
        WaveToEnemyMembers.Clear();
        foreach (var itemKey in enemyGroups.Keys)
        {
            if (enemyGroups[itemKey] == null)
            {
                continue;
            }
           
            List<RoleMain> _list = new List<RoleMain>();
            _list.AddRange(enemyGroups[itemKey]);
         
            _list = Singleton<TeamModule>.Ins.SortTeamPos(_list);
            WaveToEnemyMembers.Add(itemKey, SetMembers(_list.ToArray()));        
        }
        Singleton<BattleCenter>.Ins.TotalWave = WaveToEnemyMembers.Keys.Count;
    }

    /// <summary>
    /// A null array leaves npcMembers unchanged. After BeforInit that means null, and the NPC
    /// loader then reports done without spawning anything.
    /// </summary>
    public void SetNpcMember(RoleMain[] iNpcData)
    {
        if (iNpcData != null)
        {
            List<RoleMain> _list = new List<RoleMain>();
            _list.AddRange(iNpcData);
           
            _list = Singleton<TeamModule>.Ins.SortTeamPos(_list);
            SetNPCMembers(_list.ToArray());
        }
    }
    /// <summary>
    /// NPC members keep only skill slots 0 and 1. Every later slot is nulled in the skill,
    /// default-skill and awake-skill arrays, with the slot count taken from ActorSkills.
    /// </summary>
    private void SetNPCMembers(RoleMain[] playerRoleDatas)
    {
        npcMembers = SetMembers(playerRoleDatas);

        //For Global Fight
        for (int i = 0; i < npcMembers.Length; i++)
        {
            for (int j = 0; j < npcMembers[i].ActorSkills.Length; j++)
            {
                if (j == 0 || j == 1)
                {
                    continue;
                }
                npcMembers[i].ActorSkills[j] = null;
                npcMembers[i].ActorDefSkills[j] = null;
                npcMembers[i].ActorAwakeSkills[j] = null;
            }
        }
    }

    /// <summary>
    /// Positions are 1-based and follow the input index, so skipped null roles still use up a
    /// position. For example, [A, null, B] yields A at position 1 and B at position 3 in a
    /// two-element result.
    /// </summary>
    public MemberData[] SetMembers(RoleMain[] _roles)
    {
        List<MemberData> _memberList = new List<MemberData>();
        for (int i = 0; i < _roles.Length; i++)
        {
            MemberData _data = SetMember(_roles[i], i + 1);
            if (_data == null)
            {
                continue;
            }
            _memberList.Add(_data);
        }

        return _memberList.ToArray();
    }

    /// <summary>
    /// Builds one member from a role. The EliteData switches adjust skill slots after the role's
    /// full skill set is copied: a negative switch keeps the copied skill, 0 removes it, and a
    /// positive value reloads it from the role. The awake switch governs both the awake and
    /// awakeSub slots. Costume effects then replace the effect arrays when the model ID has an
    /// entry. Base stats are copied last with the elite's custom element, and the phase-two skill
    /// set starts switched off.
    /// </summary>
    private MemberData SetMember(RoleMain iRole, int iPos)
    {
        if (iRole == null)
        {
            return null;
        }
        MemberData member = new MemberData();
        member.RoleMain = iRole;

        member.RoleMainID = iRole.RoleDataSetting.roleMainID;
        member.Star = iRole.StarLv;
        member.Level = iRole.Level;
        member.RoleName = iRole.RoleDataSetting.info.name;
        member.Model_ID = iRole.BattleModelID;
        member.RoleIcon_ID = RPSUtility.Logic.RoleMainData_ToIconAssetId(iRole.RoleDataSetting);
        member.ActorDefSkills = iRole.GetAllSkill();
        member.ActorAwakeSkills = iRole.GetAllAwakeSkill();
        member.SkillVfxs = iRole.GetSkillVfxs();
        member.AwakeSkillVfxs = iRole.GetAwakeVfxs();
        member.AtkRange = iRole.RoleDataSetting.info.atkRange / 100f;
        member.JobType = iRole.RoleDataSetting.info.jobType.jobID;
        member.EliteData = new EnemyType(iRole.EliteData);
        member.Dir = iRole.RoleDataSetting.info.dir;
        member.P2Trigger = (eP2TriggerType)iRole.RoleDataSetting.info.phase2Trigger;
        member.P2TriggerValue = iRole.RoleDataSetting.info.p2TriggerCount;
        member.Pos = iPos;
        if (member.EliteData.loopSkillSW >= 0)
        {
            if (member.EliteData.loopSkillSW == 0)
            {
                member.ActorDefSkills[eSkillType.loop.GetHashCode()] = null;
                member.ActorAwakeSkills[eSkillType.loop.GetHashCode()] = null;
            }
            else
            {
                member.ActorDefSkills[eSkillType.loop.GetHashCode()] = iRole.GetSkill(eSkillType.loop);
                member.ActorAwakeSkills[eSkillType.loop.GetHashCode()] = iRole.GetAwakeSkill(eSkillType.loop);
            }
        }

        if (member.EliteData.activeSkillSW >= 0)
        {
            if (member.EliteData.activeSkillSW == 0)
            {
                member.ActorDefSkills[eSkillType.active.GetHashCode()] = null;
                member.ActorAwakeSkills[eSkillType.active.GetHashCode()] = null;
            }
            else
            {
                member.ActorDefSkills[eSkillType.active.GetHashCode()] = iRole.GetSkill(eSkillType.active);
                member.ActorAwakeSkills[eSkillType.active.GetHashCode()] = iRole.GetAwakeSkill(eSkillType.active);
            }
        }

        if (member.EliteData.awakeSkillSW >= 0)
        {
            if (member.EliteData.awakeSkillSW == 0)
            {
                member.ActorDefSkills[eSkillType.awake.GetHashCode()] = null;
                member.ActorDefSkills[eSkillType.awakeSub.GetHashCode()] = null;
                member.ActorAwakeSkills[eSkillType.awake.GetHashCode()] = null;
                member.ActorAwakeSkills[eSkillType.awakeSub.GetHashCode()] = null;
            }
            else
            {
                member.ActorDefSkills[eSkillType.awake.GetHashCode()] = iRole.GetSkill(eSkillType.awake);
                member.ActorDefSkills[eSkillType.awakeSub.GetHashCode()] = iRole.GetSkill(eSkillType.awakeSub);
                member.ActorAwakeSkills[eSkillType.awake.GetHashCode()] = iRole.GetAwakeSkill(eSkillType.awake);
                member.ActorAwakeSkills[eSkillType.awakeSub.GetHashCode()] = iRole.GetAwakeSkill(eSkillType.awakeSub);
            }
        }

        // 當模型ID5是試衣間獲得，則需替換特效
        if (mCostumesVfxDic != null && mCostumesVfxDic.ContainsKey(member.Model_ID))
        {
            // Each costume group is expanded into a nine-entry array in slot order, from normal
            // attack to awakening sub. This matches the nine slots GetSkillAssetID walks. A
            // missing group leaves the role's own effects in place.
            CostumesVfxData _costumeVfxData = mCostumesVfxDic[member.Model_ID];
            if (_costumeVfxData.skillVfxGroup != null)
            {
                SkillVFXData[] _vfxDatas = new SkillVFXData[]
                {
                    _costumeVfxData.skillVfxGroup.normalAtk_Vfx,
                    _costumeVfxData.skillVfxGroup.critAtk_Vfx,
                    _costumeVfxData.skillVfxGroup.active_Vfx,
                    _costumeVfxData.skillVfxGroup.loop_Vfx,
                    _costumeVfxData.skillVfxGroup.passive1_Vfx,
                    _costumeVfxData.skillVfxGroup.passive2_Vfx,
                    _costumeVfxData.skillVfxGroup.phase2_Vfx,
                    _costumeVfxData.skillVfxGroup.awakening_Vfx,
                    _costumeVfxData.skillVfxGroup.awakeningSub_Vfx
                };
                member.SkillVfxs = _vfxDatas;
            }

            if (_costumeVfxData.p2skillVfxGroup != null)
            {
                SkillVFXData[] _vfxDatas = new SkillVFXData[]
                {
                    _costumeVfxData.p2skillVfxGroup.normalAtk_Vfx,
                    _costumeVfxData.p2skillVfxGroup.critAtk_Vfx,
                    _costumeVfxData.p2skillVfxGroup.active_Vfx,
                    _costumeVfxData.p2skillVfxGroup.loop_Vfx,
                    _costumeVfxData.p2skillVfxGroup.passive1_Vfx,
                    _costumeVfxData.p2skillVfxGroup.passive2_Vfx,
                    _costumeVfxData.p2skillVfxGroup.phase2_Vfx,
                    _costumeVfxData.p2skillVfxGroup.awakening_Vfx,
                    _costumeVfxData.p2skillVfxGroup.awakeningSub_Vfx
                };
                member.AwakeSkillVfxs = _vfxDatas;
            }
        }

        RoleDataBase _roleData = iRole.GetBattleNumber();
        member.CopyRoleBaseData(_roleData, member.EliteData.customEle);
        member.SetUseP2Skill(false, null);
        return member;
    }

    /// <summary>
    /// Collects model IDs and effect asset IDs for players and then NPCs, without removing repeats.
    /// playerMembers must already be built, while npcMembers may be null.
    /// </summary>
    public string[] GetPlayerAssetID()
    {
        List<string> iAssatIDList = new List<string>();
        for (int i = 0; i < playerMembers.Length; i++)
        {
            iAssatIDList.Add(playerMembers[i].Model_ID);
            iAssatIDList.AddRange(GetSkillAssetID(playerMembers[i]));
        }
        if (npcMembers != null)
        {
            for (int i = 0; i < npcMembers.Length; i++)
            {
                iAssatIDList.Add(npcMembers[i].Model_ID);
                iAssatIDList.AddRange(GetSkillAssetID(npcMembers[i]));
            }
        }
        return iAssatIDList.ToArray();
    }

    /// <summary>
    /// Same collection for every enemy wave, in the wave table's key order.
    /// </summary>
    public string[] GetEnemyAssetID()
    {
        List<string> iAssatIDList = new List<string>();
        foreach (var iKey in WaveToEnemyMembers.Keys)
        {
            for (int j = 0; j < WaveToEnemyMembers[iKey].Length; j++)
            {
                iAssatIDList.Add(WaveToEnemyMembers[iKey][j].Model_ID);
                iAssatIDList.AddRange(GetSkillAssetID(WaveToEnemyMembers[iKey][j]));
            }
        }
        return iAssatIDList.ToArray();
    }

    /// <summary>
    /// Walks exactly nine effect slots in both the normal and phase-two arrays, so any non-null
    /// array must have at least nine entries. A null array or null slot contributes nothing.
    /// </summary>
    private string[] GetSkillAssetID(MemberData iMemberData)
    {
        var _asstIDs = new List<string>();
        if (iMemberData.SkillVfxs != null)
        {
            for (int i = 0; i < 9; i++)
            {
                var _vfxIDs = SkillAssetID(iMemberData.SkillVfxs[i]);
                if (_vfxIDs.Length > 0)
                {
                    _asstIDs.AddRange(_vfxIDs);
                }
            }
        }
        if (iMemberData.AwakeSkillVfxs != null)
        {
            for (int i = 0; i < 9; i++)
            {
                var _vfxIDs = SkillAssetID(iMemberData.AwakeSkillVfxs[i]);
                if (_vfxIDs.Length > 0)
                {
                    _asstIDs.AddRange(_vfxIDs);
                }
            }
        }
        return _asstIDs.ToArray();
    }

    /// <summary>
    /// The string "-1" marks an unused effect slot, so only other IDs are returned, in a fixed
    /// order from spell to skill hurt.
    /// </summary>
    private string[] SkillAssetID(SkillVFXData iVfx)
    {
        var _vfxIDs = new List<string>();
        if (iVfx != null)
        {
            if (iVfx.vfxSpell != "-1")
            {
                _vfxIDs.Add(iVfx.vfxSpell);
            }
            if (iVfx.vfxBeforeSkill != "-1")
            {
                _vfxIDs.Add(iVfx.vfxBeforeSkill);
            }
            if (iVfx.vfxMyself != "-1")
            {
                _vfxIDs.Add(iVfx.vfxMyself);
            }
            if (iVfx.vfxTarget1 != "-1")
            {
                _vfxIDs.Add(iVfx.vfxTarget1);
            }
            if (iVfx.vfxTarget2 != "-1")
            {
                _vfxIDs.Add(iVfx.vfxTarget2);
            }
            if (iVfx.vfxTarget3 != "-1")
            {
                _vfxIDs.Add(iVfx.vfxTarget3);
            }
            if (iVfx.vfxFlying != "-1")
            {
                _vfxIDs.Add(iVfx.vfxFlying);
            }
            if (iVfx.vfxSkillHurt != "-1")
            {
                _vfxIDs.Add(iVfx.vfxSkillHurt);
            }
        }
        return _vfxIDs.ToArray();
    }

    /// <summary>
    /// Starts loading one battle, after SetBattleMembers has run and both formations are assigned.
    /// The completion target rises by two for the player coroutine, which reports once for players
    /// and once for NPCs. It rises by one for the enemy coroutine, and in YiMo battles
    /// DisplayNpcObjInit adds its own share. iCallBack runs from SetLoadActorFinish when the
    /// completion count reaches that target.
    /// </summary>
    public void InitActors(PathObj[] path, int iRewardCount, System.Action iCallBack)
    {
        Singleton<SkillEffectManager>.Ins.InitAllActorEffect();

        mRewardCount = iRewardCount;
        // The hidden NPC is created synchronously here, before either loader coroutine starts.
        CheckIsNeedGlobalNpc();
        mNeedFinishCount += 2;

        StartCoroutine(Delay_PlayerActorInit(() =>
        {
            SetLoadActorFinish(iCallBack);
        }));

        mNeedFinishCount++;
        StartCoroutine(Delay_EnemyActorInit(path, () =>
        {
            SetLoadActorFinish(iCallBack);
        }));

        if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
        {
            List<YimoNpcData> _displaynpdDatas = Singleton<YimoBattleModule>.Ins.DisplayNpcData;

            DisplayNpcObjInit(_displaynpdDatas, () =>
            {
                SetLoadActorFinish(iCallBack);
            });
        }
    }

    /// <summary>
    /// 檢查是否創出假NPC，如果需要則產生假NPC
    /// </summary>
    private void CheckIsNeedGlobalNpc()
    {
        // Any hidden NPC from the previous run is destroyed first, so at most one exists. A new
        // one is made only in global fights and Experiment battles. It sits at NPC point 0 in
        // Global_Attack and at change-area point 0 otherwise, and takes the next time group ID. It
        // gets a nine-slot skill array whose only skill is an active one, from BattleCenter in
        // global fights or from the Experiment module's current monster skill when one is set.
        if (mActor_GlobalNpc != null)
        {
            Destroy(mActor_GlobalNpc.gameObject);
            mActor_GlobalNpc = null;
        }

        if (Singleton<BattleCenter>.Ins.IsGlobalFight || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Experiment)
        {
            var _go = new GameObject();
            _go.name = "HidenNpc";
            if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Global_Attack)
            {
                _go.transform.parent = NPCFormation.Points[0];
                _go.transform.position = NPCFormation.Points[0].position;
                _go.transform.rotation = NPCFormation.Points[0].rotation;
            }
            else
            {
                _go.transform.parent = ChangeAreaFormation.Points[0];
                _go.transform.position = ChangeAreaFormation.Points[0].position;
                _go.transform.rotation = ChangeAreaFormation.Points[0].rotation;
            }
            // Post-increment: this actor uses the current group ID, and the shared counter moves
            // on for the next object.
            var _int = Singleton<BattleCenter>.Ins.BattleTimeGroupID++;
            var _actor = AddActorToGO(_go, eBattleTeam.T_HidenNpc, 0, _int);
            AddTimeGroupToGO(_go, _actor, true);

            //Battle Data
            if (Singleton<BattleCenter>.Ins.IsGlobalFight)
            {
                eSkillType _type = SkillEnum.eSkillType.active;
                _actor.memberData.ActorDefSkills = new Skill[9];
                Skill _skill = new Skill(Singleton<BattleCenter>.Ins.Global_UseSkill, 1, 0, _type);
                _actor.memberData.ActorDefSkills[(int)_type] = _skill;

                _actor.memberData.SkillVfxs = new SkillVFXData[9];
                _actor.memberData.SkillVfxs[(int)_type] = Singleton<BattleCenter>.Ins.Global_UseSkillVfx;
            }
            else
            {
                _actor.memberData.ActorDefSkills = new Skill[9];
                if (Singleton<ExperimentModule>.Ins.GetNowMonsterSkillData() != null)
                {
                    Skill _skill = new Skill(Singleton<ExperimentModule>.Ins.GetNowMonsterSkillData(), 1, 0, eSkillType.active);
                    _actor.memberData.ActorDefSkills[2] = _skill;
                }

                _actor.memberData.SkillVfxs = new SkillVFXData[9];
                if (Singleton<ExperimentModule>.Ins.GetNowMonsterSkillVFXData() != null)
                {
                    _actor.memberData.SkillVfxs[2] = Singleton<ExperimentModule>.Ins.GetNowMonsterSkillVFXData();
                }
            }
            _actor.memberData.SetUseP2Skill(false, null);

            // The hidden NPC has no model, so every root points at its own transform. Effects
            // aimed at any root still have a valid anchor.
            ActorRoots _root = _actor.gameObject.AddComponent<ActorRoots>();
            _root.Target_Root = _actor.gameObject.transform;
            _root.Main_Root = _actor.gameObject.transform;
            _root.Head_Root = _actor.gameObject.transform;
            _root.Bullet_Root = _actor.gameObject.transform;
            _root.UI_Root = _actor.gameObject.transform;

            mActor_GlobalNpc = _actor;
        }
    }

    /// <summary>
    /// Called once per finished loader. When the count reaches the target, it marks init done,
    /// hands every actor counted so far to SkillEffectManager and runs the callback.
    /// </summary>
    private void SetLoadActorFinish(System.Action iCallBack)
    {
        mFinishCount++;
        if (mFinishCount >= mNeedFinishCount)
        {
            mIsInitFinish = true;
            Singleton<SkillEffectManager>.Ins.SetActors(GetAllActor());
            iCallBack();
        }
    }

    /// <summary>
    /// Names, places and parents a new model, using iCount both as the member index and as the
    /// formation point index, so a formation needs at least as many points as members. In global
    /// and YiMo battles the model hangs under its point; otherwise players and NPCs alike go under
    /// the Players root. Other team values are returned unchanged.
    /// </summary>
    private GameObject InstantiateActorObj(GameObject iActorGo, eBattleTeam iType, int iCount)
    {
        if (iActorGo != null)
        {
            if (iType == eBattleTeam.T_Player)
            {
                iActorGo.name += "_Player_" + iCount.ToString();
                iActorGo.name = iActorGo.name.Replace("(Clone)", string.Empty);
                // Position and rotation are copied before parenting, and SetParent keeps world
                // pose by default, so the model stays on its point either way.
                iActorGo.transform.position = ChangeAreaFormation.Points[iCount].position;
                iActorGo.transform.rotation = ChangeAreaFormation.Points[iCount].rotation;
                if (Singleton<BattleCenter>.Ins.IsGlobalFight || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
                {
                    iActorGo.transform.SetParent(ChangeAreaFormation.Points[iCount]);
                }
                else
                {
                    iActorGo.transform.SetParent(m_PlayersParent.transform);
                }
            }
            else if (iType == eBattleTeam.T_NPC)
            {
                iActorGo.name += "_NPC_" + iCount.ToString();
                iActorGo.name = iActorGo.name.Replace("(Clone)", string.Empty);
                iActorGo.transform.position = NPCFormation.Points[iCount].position;
                iActorGo.transform.rotation = NPCFormation.Points[iCount].rotation;
                if (Singleton<BattleCenter>.Ins.IsGlobalFight || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
                {
                    iActorGo.transform.SetParent(NPCFormation.Points[iCount]);
                }
                else
                {
                    iActorGo.transform.SetParent(m_PlayersParent.transform);
                }
            }
            
        }
        return iActorGo;
    }

    /// <summary>
    /// Adds the Actor component and links it to the member at iCount. In Experiment battles,
    /// players start with an HP rate taken from BattleCenter by serial ID. The hidden NPC gets an
    /// empty member with TotalHP 1; in global fights its level is the world boss level, or 1 when
    /// no boss data is loaded. Other team values get an Actor with no data.
    /// </summary>
    public Actor AddActorToGO(GameObject iGO, eBattleTeam iType, int iCount, int iTimeGroup)
    {
        Actor _actor = iGO.AddComponent<Actor>();
        if (iType == eBattleTeam.T_Player)
        {
            _actor.memberData = playerMembers[iCount];
            _actor.actorData = new ActorData(iCount, iTimeGroup, eBattleTeam.T_Player, 0, _actor);
            if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Experiment)
            {
                float _rate = Singleton<BattleCenter>.Ins.GetExpHpRate(eBattleTeam.T_Player, _actor.memberData.RoleMain.serialID);
                _actor.actorData.InitActorData(_rate);
            }
            else
            {
                _actor.actorData.InitActorData();
            }
        }
        else if (iType == eBattleTeam.T_NPC)
        {
            _actor.memberData = npcMembers[iCount];
            _actor.actorData = new ActorData(iCount, iTimeGroup, eBattleTeam.T_NPC, 0, _actor);
            _actor.actorData.InitActorData();
        }
        else if (iType == eBattleTeam.T_HidenNpc)
        {
            _actor.memberData = new MemberData();
            _actor.actorData = new ActorData(iCount, iTimeGroup, eBattleTeam.T_HidenNpc, 0, _actor);
            _actor.memberData.TotalHP = 1;
            if (Singleton<BattleCenter>.Ins.IsGlobalFight)
            {
                if (Singleton<WorldBossModule>.Ins.WorldBossData != null)
                {
                    _actor.memberData.Level = Singleton<WorldBossModule>.Ins.WorldBossData.boss1_Lv;
                }
                else
                {
                    _actor.memberData.Level = 1;
                }
            }
            _actor.actorData.InitActorData();
        }
        return _actor;
    }

    /// <summary>
    /// Ties a game object to the actor's time group and registers it in BattleCenter's pool under
    /// that ID, so the object follows the same time controller as the actor.
    /// </summary>
    public SWP_TimedGameObject AddTimeGroupToGO(GameObject iGO, Actor iActor, bool iIsActor = false)
    {
        SWP_TimedGameObject _SWP = iGO.AddComponent<SWP_TimedGameObject>();
        _SWP.ControllerGroupID = iActor.actorData.TimeGroupID;
        _SWP.TimeGroupController = Singleton<BattleCenter>.Ins.TimeGroupController;
        _SWP.IsActor = iIsActor;
        Singleton<BattleCenter>.Ins.AddSWPToPool(iActor.actorData.TimeGroupID, _SWP);
        return _SWP;
    }
    /// <summary>
    /// Each non-null object gets a new time group of its own; a null array does nothing.
    /// </summary>
    public void AddTimeGroupToGOs(GameObject[] iGO)
    {
        if (iGO == null)
        {
            return;
        }

        for (int i = 0; i < iGO.Length; i++)
        {
            if (iGO[i] != null)
            {
                AddTimeGroupToGO(iGO[i]);
            }
        }
    }

    /// <summary>
    /// Takes the current shared group ID and then advances the counter, so objects added one after
    /// another never share a group.
    /// </summary>
    public SWP_TimedGameObject AddTimeGroupToGO(GameObject iGO)
    {
        SWP_TimedGameObject _SWP = iGO.AddComponent<SWP_TimedGameObject>();
        _SWP.ControllerGroupID = Singleton<BattleCenter>.Ins.BattleTimeGroupID;
        _SWP.TimeGroupController = Singleton<BattleCenter>.Ins.TimeGroupController;
        Singleton<BattleCenter>.Ins.AddSWPToPool(_SWP.ControllerGroupID, _SWP);
        Singleton<BattleCenter>.Ins.BattleTimeGroupID++;
        return _SWP;
    }

    /// <summary>
    /// 延遲戰鬥角色的讀取
    /// </summary>
    /// <returns></returns>
    private IEnumerator Delay_PlayerActorInit(System.Action iCallBack)
    {
        // Waits one frame, then loads players; waits another frame, then loads NPCs. Each half
        // calls iCallBack once, whether it loads actors or finds none. That is why InitActors
        // counts two completions for this coroutine.
        List<Actor> actors = new List<Actor>();

        //Player Loader
        if (playerMembers != null)
        {
            List<MemberData> _myMember = new List<MemberData>();
            yield return null;
            _myMember.Clear();
            // The loaders consume the list they are given, so a copy is passed and playerMembers
            // stays intact.
            _myMember.AddRange(playerMembers);
            LoadActorCheck(_myMember, 0, eBattleTeam.T_Player, iCallBack);
        }
        else
        {
            iCallBack();
        }

        // NPC Loader
        if (npcMembers != null)
        {
            List<MemberData> _npcMember = new List<MemberData>();
            yield return null;
            if (NPCFormation == null)
            {
                Debug.LogError("為何使用了NPC卻沒有給予NPC角色出場位置~!! 請找阿明");
            }
            _npcMember.Clear();
            _npcMember.AddRange(npcMembers);
            LoadActorCheck(_npcMember, 0, eBattleTeam.T_NPC, iCallBack);
        }
        else
        {
            iCallBack();
        }
    }

    /// <summary>
    /// 讀取角色
    /// </summary>
    /// <param name="iMember">成員資料</param>
    /// <param name="iCount">要讀取的角色index</param>
    /// <param name="iType">是要讀取甚麼隊伍</param>
    /// <param name="iCallBack">完成後的Callback</param>
    /// <param name="iActors"></param>
    public void LoadActorCheck(List<MemberData> iMember, int iCount, eBattleTeam iType, System.Action iCallBack, List<Actor> iActors = null)
    {
        // Loads one member per step and recurses from the model callback, so members load strictly
        // one after another in list order. The head of iMember is removed each step, and iCount
        // advances even when a model fails, so iCount always equals the member's original index.
        // When the list runs out, the collected actors become the player or NPC array and
        // iCallBack runs once. A null callback loads nothing.
        if (iCallBack == null)
        {
            return;
        }

        if (iActors == null)
        {
            iActors = new List<Actor>();
        }

        if (iMember == null)
        {
            iCallBack();
            return;
        }
        if (iMember.Count > 0)
        {
            Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(iMember[0].Model_ID, (_Go) =>
            {
                if (_Go == null)
                {
                    Debug.LogError("角色讀取錯誤 ID : " + iMember[0].RoleName);
                }
                else
                {
                    InstantiateActorObj(_Go, iType, iCount);

                    if (_Go != null)
                    {
                        // The group ID is taken once, so AddActorToGO and AddTimeGroupToGO tie the
                        // actor and its object to the same group.
                        var _time = Singleton<BattleCenter>.Ins.BattleTimeGroupID++;
                        var _actor = AddActorToGO(_Go, iType, iCount, _time);
                        AddTimeGroupToGO(_Go, _actor, true);
                        iActors.Add(_actor);
                        //BattleCountData
                        if (!ActorBattleCount.ContainsKey(_actor))
                        {
                            ActorBattleCount.Add(_actor, new BattleCountData());
                        }
                    }
                }
                iMember.RemoveAt(0);
                iCount++;
                if (iMember.Count > 0)
                {
                    //下位開始計算
                    LoadActorCheck(iMember, iCount, iType, iCallBack, iActors);
                }
                else
                {
                    //計算完畢
                    if (iType == eBattleTeam.T_Player)
                    {
                        mActor_Player = iActors.ToArray();
                        // In CoBattle this also records which loaded players the RoleMainModule
                        // reports as owned.
                        SetCoFight_Actors(iActors);
                    }
                    else if (iType == eBattleTeam.T_NPC)
                    {
                        mActor_Npc = iActors.ToArray();
                    }

                    iCallBack();
                }
            }, true);
        }
        else
        {
            //計算完畢
            if (iType == eBattleTeam.T_Player)
            {
                mActor_Player = iActors.ToArray();
                SetCoFight_Actors(iActors);
            }
            else if (iType == eBattleTeam.T_NPC)
            {
                mActor_Npc = iActors.ToArray();
            }
            iCallBack();
        }
    }

    /// <summary>
    /// Picks the models to show for each YiMo display group with a non-negative position. The
    /// completion target rises by one per group before that group's loader starts. When there is no
    /// data at all, the target rises by one and completes immediately, so the count stays balanced.
    /// If every entry is null or has a negative position, nothing is added and nothing is reported.
    /// </summary>
    private void DisplayNpcObjInit(List<YimoNpcData> iDisplayNpc, System.Action iCallBack)
    {
        if (iDisplayNpc != null && iDisplayNpc.Count > 0)
        {
            foreach (var _yimoData in iDisplayNpc)
            {
                if (_yimoData != null)
                {
                    if (_yimoData.needNpcPos >= 0)
                    {
                        int _needPos = _yimoData.needNpcPos;
                        List<string> _displayNpcIDs = new List<string>();
                        // A count of 0 or less, or one that reaches the number of IDs, shows every
                        // ID in its given order.
                        if (_yimoData.needNpcCount <= 0 || _yimoData.needNpcCount >= _yimoData.needShowNpcID.Length)
                        {
                            _displayNpcIDs.AddRange(_yimoData.needShowNpcID);
                        }
                        else
                        {
                            List<string> _indexList = new List<string>();
                            _indexList.AddRange(_yimoData.needShowNpcID);
                            // Ten swaps, each between slot i modulo the count and a random slot.
                            // The first needNpcCount IDs are then taken, so with four IDs and a
                            // count of 2, two of the four are shown.
                            for (int i = 0; i < 10; i++)
                            {
                                int _index0 = i % _indexList.Count;
                                int _index1 = UnityEngine.Random.Range(0, _indexList.Count);
                                if (_index0 == _index1)
                                {
                                    continue;
                                }
                                string _temp = _indexList[_index0];
                                string _temp1 = _indexList[_index1];
                                _indexList[_index0] = _temp1;
                                _indexList[_index1] = _temp;
                            }
                            for (int i = 0; i < _yimoData.needNpcCount; i++)
                            {
                                _displayNpcIDs.Add(_indexList[i]);
                            }
                        }
                        mNeedFinishCount++;
                        DisplayNpcCheck(_needPos, _displayNpcIDs, iCallBack);
                    }
                }
            }
        }
        else
        {
            Debug.Log("該場異魔戰沒有展演NPC : " + Singleton<BattleCenter>.Ins.NowYiMoPart);
            mNeedFinishCount++;
            iCallBack();
        }
    }

    /// <summary>
    /// Places display models on the points of the path's display formation at iNpcPos. Point i is
    /// paired with ID i, and placement stops at whichever list is shorter; null points and "-1" IDs
    /// are skipped. iCallBack runs once after the model requests are issued, without waiting on
    /// their callbacks. It also runs when the path, position or formation is missing, so the
    /// completion count is not left short.
    /// </summary>
    private void DisplayNpcCheck(int iNpcPos, List<string> iNpcID, System.Action iCallBack)
    {
        if (iCallBack == null)
        {
            return;
        }

        var _path = Singleton<BattleMapSystem>.Ins.GetNowDisplayNpcPath();

        if (_path != null && iNpcPos < _path.NpcDisplayPos.Length)
        {
            BattleFormation _formation = _path.NpcDisplayPos[iNpcPos];
            if (_formation == null)
            {
                if (iCallBack != null)
                {
                    iCallBack();
                }
                return;
            }
            for (int i = 0; i < _formation.Points.Length; i++)
            {
                if (i >= iNpcID.Count)
                {
                    break;
                }

                if (_formation.Points[i] == null || iNpcID[i] == "-1")
                {
                    continue;
                }

                string _yimoID = iNpcID[i];
                Transform _npcPos = _formation.Points[i];
                Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(_yimoID, (_Go) =>
                {
                    if (_Go != null)
                    {
                        var _yimoGo = _Go;
                        if (_yimoGo != null && _npcPos != null)
                        {
                            // Parent, position, rotation and local angles all come from the point,
                            // so the model takes the point's pose and moves with it.
                            _yimoGo.transform.SetParent(_npcPos);
                            _yimoGo.transform.position = _npcPos.transform.position;
                            _yimoGo.transform.rotation = _npcPos.transform.rotation;
                            _yimoGo.transform.localEulerAngles = _npcPos.transform.localEulerAngles;
                            _yimoGo.transform.SetParent(_npcPos);
                        }
                        mDisplayNpcGo.Add(_yimoGo);
                    }

                }, false);
            }

            if (iCallBack != null)
            {
                iCallBack();
            }
        }
        else
        {
            Debug.LogError("沒有NPC佔位請檢察 : " + iNpcPos + "或是 NPC 站位物件為空~!!");
            if (iCallBack != null)
            {
                iCallBack();
            }
        }
    }

    /// <summary>
    /// Rebuilds the co-fight list only in CoBattle; other battle types leave the list as it was.
    /// </summary>
    private void SetCoFight_Actors(List<Actor> iActors)
    {
        if (Singleton<BattleCenter>.Ins.thisBattleType != eBattleType.CoBattle)
        {
            return;
        }
        mCoFight_actor = new List<Actor>();

        for (int i = 0; i < iActors.Count; i++)
        {
            if (iActors[i] != null)
            {
                if (Singleton<RoleMainModule>.Ins.IsOwnedRolebySID(iActors[i].memberData.RoleMain.serialID))
                {
                    mCoFight_actor.Add(iActors[i]);
                }
            }
        }
    }
    /// <summary>
    /// Adds the actor unless one with the same RoleMain serial ID is already listed. A null actor
    /// is ignored, and a null list is created first.
    /// </summary>
    public void AddCoFight_Actors(Actor iActor)
    {
        if(iActor == null)
        {
            return;
        }
        if(mCoFight_actor == null)
        {
            mCoFight_actor = new List<Actor>();
        }
        bool _isFind = false;
        for (int i = 0; i < mCoFight_actor.Count; i++)
        {
            if (mCoFight_actor[i] != null)
            {
                if (mCoFight_actor[i].memberData.RoleMain.serialID == iActor.memberData.RoleMain.serialID)
                {
                    _isFind = true;
                    break;
                }
            }
        }

        if (!_isFind)
        {
            mCoFight_actor.Add(iActor);
        }
    }
    /// <summary>
    /// Removes the first entry whose RoleMain serial ID matches; that entry may be a different
    /// Actor instance for the same role. No match leaves the list unchanged.
    /// </summary>
    private void RemoveCoFight_Actors(Actor iActor)
    {
        if (iActor == null)
        {
            return;
        }
        if (mCoFight_actor == null)
        {
            mCoFight_actor = new List<Actor>();
            return;
        }
        int _index = -1;
        for (int i = 0; i < mCoFight_actor.Count; i++)
        {
            if (mCoFight_actor[i] != null)
            {
                if (mCoFight_actor[i].memberData.RoleMain.serialID == iActor.memberData.RoleMain.serialID)
                {
                    _index = i;
                    break;
                }
            }
        }
        if(_index >= 0)
        {
            mCoFight_actor.RemoveAt(_index);
        }
    }

    private IEnumerator Delay_EnemyActorInit(PathObj[] iPath, System.Action iCallBack)
    {
        // Waits one frame and then starts the chain at wave 1. When the table has no wave 1,
        // nothing loads and iCallBack runs once. That single call is the one completion InitActors
        // counts for enemies.
        byte _waveCount = 1;
        GameObject waveObj = null;
        List<MemberData> members = new List<MemberData>();
        if (WaveToEnemyMembers != null)
        {
            yield return null;
            if (WaveToEnemyMembers.ContainsKey(_waveCount))
            {
                // Each wave gets its own parent under the Enemys root, which CreatRoleRoot must
                // already have made.
                waveObj = new GameObject("Wave_" + _waveCount);
                waveObj.transform.parent = m_EnemysParent.transform;

                members.Clear();
                members.AddRange(WaveToEnemyMembers[_waveCount]);
                LoadEnemyActorCheck(members, waveObj, iPath, _waveCount, 0, iCallBack);
            }
            else
            {
                iCallBack();
            }
        }
        else
        {
            iCallBack();
        }
    }

    /// <summary>
    /// 加載敵人
    /// </summary>
    /// <param name="iMember">成員資料</param>
    /// <param name="iWaveObj">波次的物件</param>
    /// <param name="iPath">路徑</param>
    /// <param name="iWave">波次</param>
    /// <param name="iCount">數量</param>
    /// <param name="iCallBack">CallBack</param>
    /// <param name="iActors"></param>
    private void LoadEnemyActorCheck(List<MemberData> iMember, GameObject iWaveObj, PathObj[] iPath, byte iWave, int iCount, System.Action iCallBack, List<Actor> iActors = null)
    {
        // Loads a wave member by member, as LoadActorCheck does, then moves to the next wave
        // number. It stops at the first number missing from the table, so waves 1, 2 and 4 would
        // stop after wave 2. iCallBack runs once, after the last wave, and a null callback loads
        // nothing.
        if (iCallBack == null)
        {
            return;
        }
        if (iActors == null)
        {
            iActors = new List<Actor>();
        }
        if (iMember == null)
        {
            iCallBack();
        }
        else
        {
            if (iMember.Count > 0)
            {
                Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(iMember[0].Model_ID, (_Go) =>
                {
                    if (_Go == null)
                    {
                        Debug.LogError("角色讀取錯誤 ID : " + iMember[0].RoleName);
                    }
                    else
                    {
                        _Go.name += "_W" + iWave + "_" + iCount;
                        _Go.name = _Go.name.Replace("(Clone)", string.Empty);
                        // Spawn points come from iPath indexed by wave number, so slot 0 of iPath
                        // is never used and a wave needs iPath to be longer than its number.
                        // Otherwise the model keeps the pose it was created with.
                        if (iPath != null && iPath.Length > iWave)
                        {
                            _Go.transform.position = iPath[iWave].CreatPoints.Points[iCount].position;
                            _Go.transform.eulerAngles = iPath[iWave].CreatPoints.Points[iCount].eulerAngles;
                        }

                        if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
                        {
                            // In YiMo battles the model hangs under its spawn point and gets its
                            // broken-part state from the least part recorded by BattleCenter.
                            _Go.transform.SetParent(iPath[iWave].CreatPoints.Points[iCount]);
                            Singleton<YimoBattleModule>.Ins.SetYimoGoBrokenPart(_Go, Singleton<BattleCenter>.Ins.YiMoLeastPart);
                        }
                        else
                        {
                            _Go.transform.SetParent(iWaveObj.transform);
                        }

                        Actor _actor = _Go.AddComponent<Actor>();
                        var _int = Singleton<BattleCenter>.Ins.BattleTimeGroupID++;
                        // iCount still equals the member's index within the wave, even after
                        // failed models, so the data comes straight from the wave table.
                        _actor.memberData = WaveToEnemyMembers[iWave][iCount];
                        _actor.actorData = new ActorData(iCount, _int, eBattleTeam.T_Enemy, iWave, _actor);
                        if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Experiment)
                        {
                            float _rate = Singleton<BattleCenter>.Ins.GetExpHpRate(eBattleTeam.T_Enemy, _actor.memberData.RoleMain.serialID);
                            _actor.actorData.InitActorData(_rate);
                        }
                        else if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
                        {
                            // YiMo enemies start at the HP rate of the current boss part;
                            // Experiment enemies take a per-serial rate from BattleCenter instead.
                            float _rate = Singleton<YimoBattleModule>.Ins.NowBossPartData.YimoHpRate;
                            _actor.actorData.InitActorData(_rate);
                        }
                        else
                        {
                            _actor.actorData.InitActorData();
                        }

                        AddTimeGroupToGO(_Go, _actor, true);
                        iActors.Add(_actor);
                        //BattleCountData
                        if (!ActorBattleCount.ContainsKey(_actor))
                        {
                            ActorBattleCount.Add(_actor, new BattleCountData());
                        }
                    }

                    iMember.RemoveAt(0);
                    iCount++;
                    if (iMember.Count > 0)
                    {
                        LoadEnemyActorCheck(iMember, iWaveObj, iPath, iWave, iCount, iCallBack, iActors);
                    }
                    else
                    {
                        // actor_Enemy is cleared in BeforInit, so each wave key is added once per
                        // battle. Members whose model failed are missing from the array.
                        actor_Enemy.Add(iWave, iActors.ToArray());
                        //Next Wave
                        iWave++;
                        if (!WaveToEnemyMembers.ContainsKey(iWave))
                        {
                            iCallBack();
                        }
                        else
                        {
                            iCount = 0;
                            GameObject _NextObj = new GameObject("Wave_" + iWave);
                            iMember.Clear();
                            iMember.AddRange(WaveToEnemyMembers[iWave]);
                            _NextObj.transform.parent = m_EnemysParent.transform;
                            // The next wave starts with a new actor list, because none is passed
                            // on.
                            LoadEnemyActorCheck(iMember, _NextObj, iPath, iWave, iCount, iCallBack);
                        }
                    }
                }, true);
            }
            else
            {
                actor_Enemy.Add(iWave, iActors.ToArray());
                //Next Wave
                iWave++;
                if (!WaveToEnemyMembers.ContainsKey(iWave))
                {
                    iCallBack();
                }
                else
                {
                    iCount = 0;
                    GameObject _NextObj = new GameObject("Wave_" + iWave);
                    iMember.Clear();
                    iMember.AddRange(WaveToEnemyMembers[iWave]);
                    _NextObj.transform.parent = m_EnemysParent.transform;
                    LoadEnemyActorCheck(iMember, _NextObj, iPath, iWave, iCount, iCallBack);
                }
            }
        }
    }

    /// <summary>
    /// Deactivates every loaded enemy in waves 1 through the number of waves, except the wave
    /// given. The default -1 matches no wave, so every wave is hidden.
    /// </summary>
    public void HideAllEnemy(int iExWave = -1)
    {
        for (byte i = 1; i <= WaveToEnemyMembers.Count; i++)
        {
            if (iExWave == i)
            {
                continue;
            }

            if (actor_Enemy.ContainsKey(i))
            {
                Actor[] _actors = actor_Enemy[i];
                for (int j = 0; j < _actors.Length; j++)
                {
                    if (_actors[j] != null && _actors[j].gameObject != null)
                    {
                        _actors[j].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks up to mRewardCount enemies as chest carriers. Each actor is encoded as wave times 100
    /// plus index: wave 2, slot 3 gives 203, and integer division and remainder decode it. This
    /// expects fewer than 100 actors per wave. Elite-display enemies are shuffled and filled first,
    /// then normal ones, so with 3 chests and 2 elites both elites get one and a random normal
    /// enemy gets the third. Enemies without EliteData are never chosen.
    /// </summary>
    private void SetChestToEnemy(ref Dictionary<int, Actor[]> ref_Actor)
    {
        if (mRewardCount <= 0)
        {
            return;
        }
        int _count = 0;
        List<int> _chestList_Page = new List<int>();
        List<int> _chestList_Normal = new List<int>();
        foreach (var _key in ref_Actor.Keys)
        {
            for (int j = 0; j < ref_Actor[_key].Length; j++)
            {
                if (ref_Actor[_key][j].memberData.EliteData == null)
                {
                    continue;
                }

                if (ref_Actor[_key][j].memberData.EliteData.eliteDisplay >= 1)
                {
                    _chestList_Page.Add(_key * 100 + j);
                }
                else
                {
                    _chestList_Normal.Add(_key * 100 + j);
                }
            }
        }
        RandomEnemyReward(ref _chestList_Page);
        foreach (var _chestPage in _chestList_Page)
        {
            if (_count >= mRewardCount)
            {
                break;
            }
            int _page = Mathf.CeilToInt(_chestPage / 100);
            int _pos = _chestPage % 100;
            ref_Actor[_page][_pos].actorData.HaveChest = true;
            _count++;
        }
        if (_count >= mRewardCount)
        {
            return;
        }
        RandomEnemyReward(ref _chestList_Normal);
        foreach (var _chestNormal in _chestList_Normal)
        {
            if (_count >= mRewardCount)
            {
                break;
            }
            int _page = Mathf.CeilToInt(_chestNormal / 100);
            int _pos = _chestNormal % 100;
            ref_Actor[_page][_pos].actorData.HaveChest = true;
            _count++;
        }
    }

    /// <summary>
    /// Shuffles the list in place by swapping each position with a random one. Lists of zero or one
    /// item are left as they are.
    /// </summary>
    private void RandomEnemyReward(ref List<int> ref_rewardList)
    {
        if (ref_rewardList.Count <= 1)
        {
            return;
        }
        for (int i = 0; i < ref_rewardList.Count; i++)
        {
            int j = UnityEngine.Random.Range(0, ref_rewardList.Count);
            if (j == i)
            {
                continue;
            }
            int _temp = ref_rewardList[j];
            ref_rewardList[j] = ref_rewardList[i];
            ref_rewardList[i] = _temp;
        }
    }

    /// <summary>
    /// Player spawn points, also used for the hidden NPC outside Global_Attack. Must be assigned
    /// before InitActors.
    /// </summary>
    public BattleFormation ChangeAreaFormation
    {
        get { return m_ChangeAreaFormation; }
        set { m_ChangeAreaFormation = value; }
    }

    /// <summary>
    /// NPC spawn points, which also hold the hidden NPC in Global_Attack. Must be assigned before
    /// InitActors whenever NPCs are loaded.
    /// </summary>
    private BattleFormation mNPCFormation = null;
    public BattleFormation NPCFormation
    {
        get { return mNPCFormation; }
        set { mNPCFormation = value; }
    }

    /// <summary>
    /// Returns the actors a team sees as allies (Our) or opponents (Them) for one wave, using the
    /// current wave when iWave is negative. Player, NPC and hidden NPC share one side, and every
    /// other team value falls back to the Both result. Enemy lists can be null when the wave is not
    /// loaded. Several branches return the stored array itself rather than a copy.
    /// </summary>
    public Actor[] GetActorsByTeamType(eBattleTeam myTeam, eTargetTeam targetTeam, int iWave = -1)
    {
        int _wave = 1;
        bool _isGlobalOrYimo = Singleton<BattleCenter>.Ins.IsGlobalFight || (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle);
        if (iWave < 0)
        {
            _wave = Singleton<BattleCenter>.Ins.GetCurrentWave();
        }
        else
        {
            _wave = iWave;
        }
        if (targetTeam == eTargetTeam.Both)
        {
            // Both gives players followed by that wave's enemies, or only the players when the
            // wave is not loaded.
            if (actor_Enemy.ContainsKey(_wave))
            {
                Actor[] _Array = new Actor[mActor_Player.Length + actor_Enemy[_wave].Length];
                for (int i = 0; i < _Array.Length; i++)
                {
                    if (i < mActor_Player.Length)
                    {
                        _Array[i] = mActor_Player[i];
                    }
                    else
                    {
                        _Array[i] = actor_Enemy[_wave][i - mActor_Player.Length];
                    }
                }
                return _Array;
            }
            else
            {
                return mActor_Player;
            }
        }

        if (myTeam == eBattleTeam.T_Player || myTeam == eBattleTeam.T_NPC || myTeam == eBattleTeam.T_HidenNpc)
        {
            if (targetTeam == eTargetTeam.Our)
            {
                // In CoBattle, allies are only the owned players collected by SetCoFight_Actors,
                // returned as a new array.
                if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.CoBattle)
                {
                    return mCoFight_actor.ToArray();
                }
                else if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Global_Attack)
                {
                    if (myTeam == eBattleTeam.T_HidenNpc)
                    {
                        // Union removes repeats and lists NPCs before players, so the hidden NPC
                        // sees both groups as its allies.
                        return Enumerable.ToArray(Enumerable.Union(mActor_Npc, mActor_Player));
                    }
                    else if (myTeam == eBattleTeam.T_Player)
                    {
                        return mActor_Player;
                    }
                    else
                    {
                        return mActor_Npc;
                    }
                }
                else if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
                {
                    return mActor_Player;
                }
                else if (myTeam == eBattleTeam.T_Player || myTeam == eBattleTeam.T_HidenNpc)
                {
                    return mActor_Player;
                }
                else
                {
                    return mActor_Npc;
                }
            }
            else
            {
                if (actor_Enemy.ContainsKey(_wave))
                {
                    return actor_Enemy[_wave];
                }
                else
                {
                    return null;
                }
            }
        }
        else if (myTeam == eBattleTeam.T_Enemy)
        {
            if (targetTeam == eTargetTeam.Our)
            {
                if (actor_Enemy.ContainsKey(_wave))
                {
                    return actor_Enemy[_wave];
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // Enemies face NPCs and players together only in global and YiMo battles, and only
                // when NPCs were loaded. In every other case they face the players alone.
                if (_isGlobalOrYimo)
                {
                    if (mActor_Npc != null)
                    {
                        Actor[] _Array = new Actor[mActor_Npc.Length + mActor_Player.Length];
                        for (int i = 0; i < _Array.Length; i++)
                        {
                            if (i < mActor_Npc.Length)
                            {
                                _Array[i] = mActor_Npc[i];
                            }
                            else
                            {
                                _Array[i] = mActor_Player[i - mActor_Npc.Length];
                            }
                        }
                        return _Array;
                    }
                    else
                    {
                        return mActor_Player;
                    }
                }
                else
                {
                    return mActor_Player;
                }
            }
        }
        else
        {
            if (actor_Enemy.ContainsKey(_wave))
            {
                Actor[] _Array = new Actor[mActor_Player.Length + actor_Enemy[_wave].Length];
                for (int i = 0; i < _Array.Length; i++)
                {
                    if (i < mActor_Player.Length)
                    {
                        _Array[i] = mActor_Player[i];
                    }
                    else
                    {
                        _Array[i] = actor_Enemy[_wave][i - mActor_Player.Length];
                    }

                }
                return _Array;
            }
            else
            {
                return mActor_Player;
            }
        }
    }

    /// <summary>
    /// Dead actors are ignored, so an empty array or an all-dead team counts as standing by. The
    /// first living actor that is not in the stanby state ends the check with false.
    /// </summary>
    public bool CheckActorAllStandby(Actor[] iTargets)
    {
        bool _IsSurvive = true;
        for (int i = 0; i < iTargets.Length; i++)
        {
            if (iTargets[i].IsDead)
            {
                continue;
            }
            if (iTargets[i].GetActorState() != eActorState.stanby)
            {
                _IsSurvive = false;
                break;
            }
        }
        return _IsSurvive;
    }

    /// <summary>
    /// 取得當前場上的角色
    /// </summary>
    public Actor[] GetAllActor()
    {
        if (ActorBattleCount == null)
        {
            return new Actor[0];
        }
        return ActorBattleCount.Keys.ToArray();
    }

    /// <summary>
    /// 取得當前角色的隊友位置
    /// </summary>
    public Vector3[] GetTeamMatePosition(Actor iRequester)
    {
        // Collects the positions of living allies other than the requester, grouped the way
        // GetActorsByTeamType groups the current wave.
        List<Vector3> _returnObj = new List<Vector3>();
        var _targets = GetActorsByTeamType(iRequester.actorData.TeamType, eTargetTeam.Our);
        for (int i = 0; i < _targets.Length; i++)
        {
            if (_targets[i].IsDead)
            {
                continue;
            }
            if (_targets[i] == iRequester)
            {
                continue;
            }
            Vector3 _temp;
            _temp = new Vector3();
            _temp = _targets[i].GetPos();
            _returnObj.Add(_temp);
        }
        return _returnObj.ToArray();
    }

    /// <summary>
    /// 產生傷害數字，數值與顏色
    /// </summary>
    public void DmgToActor(TimeToEffect iEffect, bool iIsReferenceOp = false)
    {
        //是否能求位於死亡狀態
        bool _canResurrection = RPSUtility.Logic.IsChaseComboEffect(iEffect.skillEffect);
        // Applies one damage effect from start to finish: gates, the crit and block roll, triggers
        // on the caster's and target's effects, thorn reflection and combo bonuses, then ShowDmg,
        // which writes HP and statistics. Dead targets are skipped unless the effect is a
        // chase-combo effect. A rolled result of zero or less stops after the roll, so no triggers
        // fire and no number is shown.
        if (iEffect.TargetActor.IsDead && !_canResurrection)
        {
            return;
        }

        // In global and YiMo battles, any hit from or to an NPC is dropped, so NPCs neither deal
        // nor take damage through this path.
        if (Singleton<BattleCenter>.Ins.IsGlobalFight || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
        {
            if (iEffect.FromActor.actorData.TeamType == eBattleTeam.T_NPC || iEffect.TargetActor.actorData.TeamType == eBattleTeam.T_NPC)
            {
                return;
            }
        }

        // 反擊，如Hito的功能
        bool _isThorn = iEffect.TargetActor.CheckThornsSkill(iEffect.FromActor);
        // A thorn skill on the target forces a block for this hit by setting SureBlk before the
        // roll below.
        if (_isThorn)
        {
            Debug.Log("反擊格擋~!!");
            iEffect.SureBlk = true;
        }

        // 處於不死狀態
        if (iEffect.TargetActor.actorData.IsInvincible)
        {
            return;
        }

        float _overFlowHit = 0;
        float _actorHit = iEffect.FromActor.actorData.TotalHit;
        float _target_ddg = iEffect.TargetActor.actorData.TotalDodge;
        bool _isShowCrit = false;
        bool _isBlock = false;

        // 取得傷害值
        int _dmg = GetBaseDmgWith_CritAndBlk(iEffect, iIsReferenceOp, _overFlowHit, out _isShowCrit, out _isBlock);

        if (_dmg < 0)
        {
            _dmg = 0;
        }

        if (_dmg > 0)
        {
            // Hit and crit triggers fire only for effects with effectTime 0. Every effect on the
            // caster is checked against this hit first, then the hitting effect itself.
            if (iEffect.skillEffect.effectTime == 0)
            {
                List<TimeToEffect> _efs = Singleton<SkillEffectManager>.Ins.GetActorEffectList(iEffect.FromActor);
                if (_efs != null)
                {
                    // The effect list is copied with ToArray, because casting extra effects can
                    // change it during the loop.
                    foreach (var _item in _efs.ToArray())
                    {
                        if (_item != null)
                        {
                            CheckHasHitOrCriEffect(_dmg, _item, _isShowCrit, iEffect.TargetActor);
                        }
                    }
                }
                CheckHasHitOrCriEffect(_dmg, iEffect, _isShowCrit, iEffect.TargetActor);
            }

            // Hurt and block triggers on the target are checked with the damage value from before
            // thorn scaling.
            CheckHasBlockEffect(_dmg, iEffect, _isBlock);
            //Thorn 效果需優先
            bool _isThornHappend = false;
            // Thorn percentages on the target's effects are summed in units of 10000 and then
            // scale the damage. For example, 3000 and 2000 give 0.5, so a 400 hit reflects 200.
            if (iEffect.TargetActor != null)
            {
                List<TimeToEffect> _efs = Singleton<SkillEffectManager>.Ins.GetActorEffectList(iEffect.TargetActor);
                if (_efs == null || _efs.Count == 0)
                {
                    _isThornHappend = false;
                }
                else
                {
                    float _thornValue = 0;
                    foreach (var _item in _efs.ToArray())
                    {
                        if (_item == null)
                        {
                            continue;
                        }
                        if (_item.skillEffect.effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Thorn)
                        {
                            _thornValue += _item.skillEffect.effectValuePercent / 10000f;
                        }
                    }

                    if (_thornValue != 0)
                    {
                        _isThornHappend = true;
                        _dmg = BattleFormula.FloatToInt(_dmg * _thornValue);
                        if (_dmg < 0)
                        {
                            _dmg = 0;
                        }
                    }
                }
            }
            bool _isComboEffect = RPSUtility.Logic.IsChaseComboEffect(iEffect.skillEffect);

            // Chase-combo damage is multiplied by one plus the caster's general awake bonus plus
            // the bonus for the skill's element. For example, 1000 with 0.2 and a fire bonus of
            // 0.1 becomes 1300, and unlisted elements add no element bonus. This runs after thorn
            // scaling, so a reflected combo hit carries the bonus too.
            if (_isComboEffect && iEffect.FromActor != null)
            {
                var _skillValue = iEffect.FromActor.actorData.AwakeAddDmg_All;

                float _elementDamageValue = 0;

                eAttributes _skillWithElement = (eAttributes)iEffect.skillEffect.eleAttributes;

                if (_skillWithElement == eAttributes.Dark)
                {
                    _elementDamageValue = iEffect.FromActor.actorData.AwakeAddDmg_Dark;
                }
                else if (_skillWithElement == eAttributes.Earth)
                {
                    _elementDamageValue = iEffect.FromActor.actorData.AwakeAddDmg_Earth;
                }
                else if (_skillWithElement == eAttributes.Fire)
                {
                    _elementDamageValue = iEffect.FromActor.actorData.AwakeAddDmg_Fire;
                }
                else if (_skillWithElement == eAttributes.Light)
                {
                    _elementDamageValue = iEffect.FromActor.actorData.AwakeAddDmg_Light;
                }
                else if (_skillWithElement == eAttributes.None)
                {
                    _elementDamageValue = iEffect.FromActor.actorData.AwakeAddDmg_None;
                }
                else if (_skillWithElement == eAttributes.Water)
                {
                    _elementDamageValue = iEffect.FromActor.actorData.AwakeAddDmg_Water;
                }
                else if (_skillWithElement == eAttributes.Wind)
                {
                    _elementDamageValue = iEffect.FromActor.actorData.AwakeAddDmg_Wind;
                }
                else
                {
                    _elementDamageValue = 0;
                }

                _dmg = BattleFormula.FloatToInt(_dmg * (1 + _skillValue + _elementDamageValue));
                if (_dmg <= 0)
                {
                    _dmg = 0;
                }
            }

            // Without thorns, the target takes the damage. With thorns, a zero is shown on the
            // target and the scaled damage is dealt back to the caster with the roles swapped in
            // ShowDmg, so mana, HP and statistics follow the reflected hit.
            if (!_isThornHappend)
            {
                ShowDmg(iEffect, iEffect.FromActor, iEffect.TargetActor, _dmg, _isShowCrit, _isBlock, _isComboEffect, iEffect.skillType, (eSkillDmgTypeData)iEffect.skillEffect.effectAttributes, (eAttributes)iEffect.skillEffect.eleAttributes);
            }
            else
            {
                ShowDmg(iEffect, iEffect.FromActor, iEffect.TargetActor, 0, false, false, _isComboEffect, iEffect.skillType, (eSkillDmgTypeData)iEffect.skillEffect.effectAttributes, (eAttributes)iEffect.skillEffect.eleAttributes);
                ShowDmg(iEffect, iEffect.TargetActor, iEffect.FromActor, _dmg, _isShowCrit, _isBlock, _isComboEffect, iEffect.skillType, (eSkillDmgTypeData)iEffect.skillEffect.effectAttributes, (eAttributes)iEffect.skillEffect.eleAttributes);
            }
            // Only player combos notify the combo UI, but combos from every team are counted in
            // the statistics.
            if (_isComboEffect)
            {
                if (iEffect.FromActor.actorData.TeamType == eBattleTeam.T_Player)
                {
                    Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.ShowComboUIEffect, iEffect, _dmg);
                }
                AddBattleCount_Combo(iEffect, iEffect.FromActor);
            }

        }
    }

    /// <summary>
    /// Scans the effect's trigger list for the first HitCast entry, or a CriCast entry when the hit
    /// was critical, and casts its extra effect with the damage as the value. The cast goes onto
    /// the caster for Our, onto iForceActor for Them, and onto both otherwise. The break limits
    /// each call to one cast.
    /// </summary>
    public void CheckHasHitOrCriEffect(int iValue, TimeToEffect iEffect, bool iIsCri, Actor iForceActor)
    {
        if (iEffect.skillEffect.targetHasEffect != null)
        {
            for (int i = 0; i < iEffect.skillEffect.targetHasEffect.Length; i++)
            {
                if (iEffect.skillEffect.targetHasEffect[i] == (int)eSkillEffectTypeData.HitCast
                    || (iIsCri && iEffect.skillEffect.targetHasEffect[i] == (int)eSkillEffectTypeData.CriCast))
                {
                    if (iEffect.skillEffect.GetTargetTeam() == eTargetTeam.Our)
                    {
                        Singleton<SkillEffectManager>.Ins.CastExtraEffect(
                            iEffect, iEffect.FromActor, iEffect.FromActor,
                            iEffect.skillType, false, false, false, false,
                            iEffect.TriggerID, iValue);
                    }
                    else if (iEffect.skillEffect.GetTargetTeam() == eTargetTeam.Them)
                    {
                        Singleton<SkillEffectManager>.Ins.CastExtraEffect(
                            iEffect, iEffect.FromActor, iForceActor,
                            iEffect.skillType, false, false, false, false,
                            iEffect.TriggerID, iValue);
                    }
                    else
                    {
                        Singleton<SkillEffectManager>.Ins.CastExtraEffect(
                            iEffect, iEffect.FromActor, iEffect.FromActor,
                            iEffect.skillType, false, false, false, false,
                            iEffect.TriggerID, iValue);
                        Singleton<SkillEffectManager>.Ins.CastExtraEffect(
                            iEffect, iEffect.FromActor, iForceActor,
                            iEffect.skillType, false, false, false, false,
                            iEffect.TriggerID, iValue);
                    }
                    break;
                }
            }
        }
    }
    /// <summary>
    /// The first HealCast entry casts onto the effect's own target, while HealToOtherCast casts
    /// onto iTarget, the actor just healed. Only the first match of either kind fires.
    /// </summary>
    public void CheckHasHealCastEffect(int iValue, TimeToEffect iEffect, Actor iTarget)
    {
        if (iEffect.skillEffect.targetHasEffect != null)
        {
            for (int i = 0; i < iEffect.skillEffect.targetHasEffect.Length; i++)
            {
                if (iEffect.skillEffect.targetHasEffect[i] == (int)eSkillEffectTypeData.HealCast)
                {
                    Singleton<SkillEffectManager>.Ins.CastExtraEffect(
                        iEffect, iEffect.FromActor, iEffect.TargetActor,
                        iEffect.skillType, false, false, false, false,
                        iEffect.TriggerID, iValue);
                    break;
                }
                else if (iEffect.skillEffect.targetHasEffect[i] == (int)eSkillEffectTypeData.HealToOtherCast)
                {
                    Singleton<SkillEffectManager>.Ins.CastExtraEffect(
                        iEffect, iEffect.FromActor, iTarget,
                        iEffect.skillType, false, false, false, false,
                        iEffect.TriggerID, iValue);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Fires the first KillEnemyBuff trigger of a caster's effect onto that effect's own target,
    /// passing the killing damage as the value. SetNewHp calls this when a player scores a kill.
    /// </summary>
    public void CheckHasSkillCastEffect(int iValue, TimeToEffect iEffect, Actor iTarget)
    {
        if (iEffect.skillEffect.targetHasEffect != null)
        {
            for (int i = 0; i < iEffect.skillEffect.targetHasEffect.Length; i++)
            {
                if (iEffect.skillEffect.targetHasEffect[i] == (int)eSkillEffectTypeData.KillEnemyBuff)
                {
                    Singleton<SkillEffectManager>.Ins.CastExtraEffect(
                       iEffect, iEffect.FromActor, iEffect.TargetActor,
                       iEffect.skillType, false, false, false, false,
                       iEffect.TriggerID, iValue);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Picks the trigger type that matches the battle type, with PVE as the fallback for any type
    /// not listed. It then casts the first matching entry the way CheckHasHitOrCriEffect does, but
    /// with a value of 0.
    /// </summary>
    public void CheckHasSpecialCastEffect(TimeToEffect iEffect, Actor iForceActor)
    {
        if (iEffect.skillEffect.targetHasEffect != null)
        {
            eSkillEffectTypeData _needType = eSkillEffectTypeData.PVECast;
            if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.PVP)
            {
                _needType = eSkillEffectTypeData.PVPCast;
            }
            else if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.WuDouPVP)
            {
                _needType = eSkillEffectTypeData.WuDouCast;
            }
            else if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Global_Attack || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Global_Defense)
            {
                _needType = eSkillEffectTypeData.GlobalFightCast;
            }
            else if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
            {
                _needType = eSkillEffectTypeData.YIMOCast;
            }
            else
            {
                _needType = eSkillEffectTypeData.PVECast;
            }

            for (int i = 0; i < iEffect.skillEffect.targetHasEffect.Length; i++)
            {
                if (iEffect.skillEffect.targetHasEffect[i] == (int)_needType)
                {
                    if (iEffect.skillEffect.GetTargetTeam() == eTargetTeam.Our)
                    {
                        Singleton<SkillEffectManager>.Ins.CastExtraEffect(
                          iEffect, iEffect.FromActor, iEffect.FromActor,
                          iEffect.skillType, false, false, false, false,
                          iEffect.TriggerID, 0);
                    }
                    else if (iEffect.skillEffect.GetTargetTeam() == eTargetTeam.Them)
                    {
                        Singleton<SkillEffectManager>.Ins.CastExtraEffect(
                          iEffect, iEffect.FromActor, iForceActor,
                          iEffect.skillType, false, false, false, false,
                          iEffect.TriggerID, 0);
                    }
                    else
                    {
                        Singleton<SkillEffectManager>.Ins.CastExtraEffect(
                         iEffect, iEffect.FromActor, iEffect.FromActor,
                         iEffect.skillType, false, false, false, false,
                         iEffect.TriggerID, 0);
                        Singleton<SkillEffectManager>.Ins.CastExtraEffect(
                           iEffect, iEffect.FromActor, iForceActor,
                           iEffect.skillType, false, false, false, false,
                           iEffect.TriggerID, 0);
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// 判斷技能效果，效果是否有包含迴避、格擋
    /// </summary>
    /// <param name="iEffect"></param>
    /// <param name="iIsBlock"></param>
    public void CheckHasBlockEffect(int iValue, TimeToEffect iEffect, bool iIsBlock)
    {
        // HurtCast triggers on the target take precedence: if any of them fires, block triggers
        // are skipped for this hit. Otherwise BlockCast triggers fire only when the hit was
        // blocked.
        if (iEffect == null)
        {
            return;
        }

        bool _dodgeHappend = CheckHasMissOrBlockEffect(eSkillEffectTypeData.HurtCast, iEffect.FromActor, iEffect.TargetActor, iValue);
        if (_dodgeHappend)
        {
            return;
        }

        if (!iIsBlock)
        {
            return;
        }
        CheckHasMissOrBlockEffect(eSkillEffectTypeData.BlockCast, iEffect.FromActor, iEffect.TargetActor, iValue);
    }

    /// <summary>
    /// Lets the target's DodgeCast triggers answer a missed attack, with no damage value.
    /// </summary>
    public void CheckHasMissEffect(Actor iFrom, Actor iTarget)
    {
        CheckHasMissOrBlockEffect(eSkillEffectTypeData.DodgeCast, iFrom, iTarget);      
    }

    /// <summary>
    /// 皆為非該方被擊中時成效的技能，所以可以用FromActor調查效果
    /// </summary>
    /// <param name="iType"></param>
    /// <param name="iFrom"></param>
    /// <param name="iTarget"></param>
    /// <returns></returns>
    private bool CheckHasMissOrBlockEffect(eSkillEffectTypeData iType, Actor iFrom, Actor iTarget, int iValue = 0)
    {
        // Scans a copy of the target's effect list, so extra effects cast here cannot disturb the
        // loop. Every effect whose trigger list holds the type casts once, as an active-type cast
        // from the target back onto the attacker. Returns true when at least one fired.
        bool _result = false;
        if (iTarget != null)
        {
            List<TimeToEffect> _efs = new List<TimeToEffect>();
            _efs.AddRange(Singleton<SkillEffectManager>.Ins.GetActorEffectList(iTarget));
            if (_efs == null)
            {
                return _result;
            }

            foreach (var _item in _efs)
            {
                if (_item != null)
                {
                    for (int i = 0; i < _item.skillEffect.targetHasEffect.Length; i++)
                    {
                        if (_item.skillEffect.targetHasEffect[i] == (int)iType)
                        {
                            Singleton<SkillEffectManager>.Ins.CastExtraEffect(
                                 _item, iTarget, iFrom,
                                 SkillEnum.eSkillType.active, false, false, false, false,
                                 _item.TriggerID, iValue);
                            _result = true;
                            break;
                        }
                    }
                }
            }
        }
        return _result;
    }

    public bool GetBase_HitAndDDdg(TimeToEffect iEffect)
    {
        return GetBase_HitAndDDdg(iEffect.FromActor, iEffect.TargetActor);
    }

    /// <summary>
    /// A hit succeeds on BattleFormula's range roll against the attacker's final hit minus the
    /// target's final dodge. A missing attacker or target always counts as a miss.
    /// </summary>
    public bool GetBase_HitAndDDdg(Actor iFrom, Actor iTarget)
    {

        if (iFrom == null || iTarget == null)
        {
            return false;
        }

        var _final_hit = BattleFormula.Get_Final_hit(iFrom);
        var _target_ddg = BattleFormula.Get_Final_ddg(iTarget);

        var _result_hit = _final_hit - _target_ddg;
        return BattleFormula.GetRandomIsOnRange(_result_hit, iFrom);
    }

    /// <summary>
    /// Rolls crit and block and returns the scaled damage. Crit is forced by SureCrit or a
    /// CriticalAtk skill, never happens for a caster using no skill, and is rolled otherwise; block
    /// is forced by SureBlk or rolled. For the tutorial's special actor, the reported block flag is
    /// cleared, but the damage still uses the rolled block.
    /// </summary>
    private int GetBaseDmgWith_CritAndBlk(TimeToEffect iEffect, bool iIsReferenceOp, float iOverflowHit, out bool out_IsShowCrit, out bool out_IsBlock)
    {
        if (iEffect == null)
        {
            Debug.LogError("TimeToEffect == NULL~!!!");
            out_IsShowCrit = false;
            out_IsBlock = false;
            return 0;
        }

        //暴擊率越高越容易暴擊。暴擊率最高 64%
        //* 攻擊力越高，暴擊率就越高
        //* 體力越高，暴擊率就越低
        bool _isCritical = iEffect.SureCrit;
        float _target_crit_res = 0;
        //如果沒有絕對暴擊
        if (!_isCritical)
        {
            if (iEffect.FromActor != null)
            {
                if (iEffect.FromActor.GetNowUseSkillType() == eSkillType.CriticalAtk)
                {
                    _isCritical = true;
                    // Called only for its crit resistance output, which the amplification below
                    // needs.
                    BattleFormula.Get_Final_crit(iEffect.FromActor, iOverflowHit, out _target_crit_res);
                }
                else if (iEffect.FromActor.GetNowUseSkillType() == eSkillType.none)
                {
                    _isCritical = false;
                }
                else
                {
                    var _final_crit = BattleFormula.Get_Final_crit(iEffect.FromActor, iOverflowHit, out _target_crit_res);
                    _isCritical = BattleFormula.GetRandomIsOnRange(_final_crit, iEffect.FromActor);
                }
            }
            else
            {
                //不來自角色
                var _final_crit = BattleFormula.Get_Final_crit(iEffect.FromActor, iOverflowHit, out _target_crit_res);
                _isCritical = BattleFormula.GetRandomIsOnRange(_final_crit, iEffect.FromActor);
            }
        }
        else    //直接取得BUFF的暴擊值
        {
            BattleFormula.Get_Final_crit(iEffect.FromActor, iOverflowHit, out _target_crit_res);
        }

        //格擋
        bool _isBlock = iEffect.SureBlk;
        float _target_blk_res = 0;
        //如果沒有絕對不能格擋
        if (!_isBlock)
        {
            var _final_blk = BattleFormula.Get_Final_blk(iEffect.TargetActor, out _target_blk_res);
            _isBlock = BattleFormula.GetRandomIsOnRange(_final_blk, iEffect.TargetActor);
        }
        else  //直接取得BUFF的格擋值
        {
            BattleFormula.Get_Final_blk(iEffect.TargetActor, out _target_blk_res);
        }

        //傷害取得
        int _originalDmg = BattleFormula.Get_Final_Dmg(iEffect, iIsReferenceOp);
        out_IsShowCrit = _isCritical;
        out_IsBlock = _isBlock;

        if (Singleton<BattleCenter>.Ins.IsSpecialActorForTutorial(iEffect.FromActor))
        {
            out_IsBlock = false;
        }


        int _finalDmg = 0;

        // A crit that is also blocked gives true XOR false, which is true, so base damage applies.
        // A hit that is neither gives false XOR true, also base damage. Only a crit alone or a
        // block alone reaches the else branch.
        if (_isCritical ^ !_isBlock)
        {
            _finalDmg = _originalDmg;
        }
        else
        {
            if (_isCritical)
            {
                float _final_criAmp = BattleFormula.Get_Final_critAmp(iEffect.FromActor, _target_crit_res);
                // For example, 1000 base damage with a final crit amplification of 0.5 becomes
                // 1500.
                _finalDmg = BattleFormula.FloatToInt(_originalDmg * (1 + _final_criAmp));
            }
            else if (_isBlock)
            {
                float _final_WeakRate = BattleFormula.Get_Final_blkRdc(iEffect.TargetActor, _target_blk_res);
                // Block divides rather than subtracts: 1000 with a reduction rate of 0.25 gives
                // 1000 / 1.25 = 800.
                _finalDmg = BattleFormula.FloatToInt(_originalDmg / (1 + _final_WeakRate));
            }
            else
            {
                _finalDmg = 0;
            }
        }

        // The log shows the final and base damage side by side only when they differ.
        if (Singleton<BattleCenter>.Ins.IsNeedSendLog && iEffect.GetIsNeedSetLog())
        {
            string _isCritStr = _isCritical ? " 造成暴擊傷害 " : " 造成一般傷害 ";
            string _isBlockStr = _isBlock ? " (格擋) " : string.Empty;
            string _hurtStr = _originalDmg == _finalDmg ? _finalDmg.ToString() : _finalDmg + " " + _originalDmg;
            string _bString = iEffect.FromActor.memberData.RoleName + _isCritStr + " 對 " + iEffect.TargetActor.memberData.RoleName + _isBlockStr + "造成 : " + _hurtStr + " 點傷害";
            Singleton<BattleCenter>.Ins.AddBattleLog(_bString);
        }
        return _finalDmg;
    }

    /// <summary>
    /// Applies a resolved hit in this order: camera shake, mana gain on the target, the floating
    /// number, then HP through SetNewHp, and finally the damage and tank statistics. On a kill, the
    /// attacker gains kill mana and the tank count records only the HP the target had left: 300 HP
    /// left against a 1000 hit counts 300. Otherwise the full damage counts, even when barriers
    /// absorbed it.
    /// </summary>
    private void ShowDmg(TimeToEffect iTimeEffect, Actor iFrom, Actor iTarget, int iDmg, bool iCritical, bool iBlk, bool iCombo, SkillEnum.eSkillType iSkillType, eSkillDmgTypeData iDmgType, eAttributes iEleType = eAttributes.None)
    {
        // In global fights, the other camera shakes for enemy hits and for player active skills or
        // crits. In other battles only player hits shake the battle camera, either on crits or on
        // damage-type effects of active or awake skills.
        if (Singleton<BattleCenter>.Ins.IsGlobalFight)
        {
            if (iFrom.actorData.TeamType == eBattleTeam.T_Enemy || ((iSkillType == eSkillType.active || iCritical) && iFrom.actorData.TeamType == eBattleTeam.T_Player))
            {
                if (Singleton<BattleCenter>.Ins.OtherBattleCamera != null)
                {
                    Singleton<BattleCenter>.Ins.OtherBattleCamera.ShakeCamera();
                }
            }
        }
        else if (iFrom.actorData.TeamType == eBattleTeam.T_Player)
        {
            if (iCritical)
            {
                if (Singleton<BattleCenter>.Ins.BattleCamera != null)
                {
                    Singleton<BattleCenter>.Ins.BattleCamera.ShakeCamera();
                }
            }
            else if (iSkillType == eSkillType.active || iSkillType == eSkillType.awake || iSkillType == eSkillType.awakeSub)
            {
                if (Singleton<BattleCenter>.Ins.BattleCamera != null && iTimeEffect != null && iTimeEffect.skillEffect != null && iTimeEffect.skillEffect.effectType != null)
                {
                    eSkillEffectTypeData _RealType = iTimeEffect.skillEffect.effectType.GetSkillEffectByEnum();
                    if (_RealType == eSkillEffectTypeData.Dmg
                        || _RealType == eSkillEffectTypeData.ComboDmg
                        || _RealType == eSkillEffectTypeData.Dmg_Op
                        || _RealType == eSkillEffectTypeData.ShareDmg
                        || _RealType == eSkillEffectTypeData.Special_Dmg)
                    {
                        Singleton<BattleCenter>.Ins.BattleCamera.ShakeCamera();
                    }
                }
            }
        }

        // MP回復 取扣血百分比
        float _mpOffset = (float)iDmg / iTarget.actorData.MaxHP;

        // The target's mana gain is the hit as a share of its max HP; 250 against 1000 gives 0.25.
        // In global and YiMo battles enemies gain it only from player hits, while every other
        // target always gains it.
        if (Singleton<BattleCenter>.Ins.IsGlobalFight || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
        {
            if (iTarget.actorData.TeamType == eBattleTeam.T_Enemy)
            {
                if (iFrom.actorData.TeamType == eBattleTeam.T_Player)
                {
                    iTarget.AddMp(eAddMpType.BuckleBlood, _mpOffset);
                }
            }
            else
            {
                iTarget.AddMp(eAddMpType.BuckleBlood, _mpOffset);
            }
        }
        else
        {
            iTarget.AddMp(eAddMpType.BuckleBlood, _mpOffset);
        }

        string _numStr = string.Empty;
        _numStr = iDmg.ToString();

        // Flags the number when the target's defence setting for the hit's element is negative.
        // Missing element data or the None element leaves the flag false.
        bool _haveElementDef = false;
        if (iTarget.memberData.RoleMain.RoleDataSetting.element != null)
        {
            if (iEleType == eAttributes.Dark)
            {
                _haveElementDef = iTarget.memberData.RoleMain.RoleDataSetting.element.darkDef_per < 0;
            }
            else if (iEleType == eAttributes.Earth)
            {
                _haveElementDef = iTarget.memberData.RoleMain.RoleDataSetting.element.earthDef_per < 0;
            }
            else if (iEleType == eAttributes.Fire)
            {
                _haveElementDef = iTarget.memberData.RoleMain.RoleDataSetting.element.fireDef_per < 0;
            }
            else if (iEleType == eAttributes.Light)
            {
                _haveElementDef = iTarget.memberData.RoleMain.RoleDataSetting.element.lightDef_per < 0;
            }
            else if (iEleType == eAttributes.Water)
            {
                _haveElementDef = iTarget.memberData.RoleMain.RoleDataSetting.element.waterDef_per < 0;
            }
            else if (iEleType == eAttributes.Wind)
            {
                _haveElementDef = iTarget.memberData.RoleMain.RoleDataSetting.element.windDef_per < 0;
            }
            else if (iEleType == eAttributes.None)
            {
                _haveElementDef = false;
            }
        }


        // 魔專＆普攻類型＝暴擊格擋(藍字)//ex 82
        // 魔專＆普攻類型＝格擋(藍字)//ex 82
        // 魔專＆普攻類型＝暴擊(橘字)
        // 魔專＆普攻類型＝一般(紅字)

        // 魔專類型＝暴擊格擋(藍字)//ex 82
        // 魔專類型＝格擋(藍字)//ex 82
        // 魔專類型＝暴擊(黃字)
        // 魔專類型＝一般(黑字)

        if (Singleton<BattleCenter>.Ins.IsLoadBattleUI)
        {
            // Plain and critical attacks use the basic number styles, and combo hits switch to the
            // combo styles, though a plain combo that is neither crit nor blocked still shows as
            // Normal. Skill hits use the skill styles, and a blocked crit that is also a combo
            // shows as Combo_Critical.
            if (iSkillType == eSkillType.none || iSkillType == eSkillType.CriticalAtk)
            {
                if (iCritical)
                {
                    if (iBlk)
                    {
                        if (iCombo)
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Combo_Critical_Block, _numStr, iEleType, _haveElementDef);
                        }
                        else
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Critical_Block, _numStr, iEleType, _haveElementDef);
                        }
                    }
                    else
                    {
                        if (iCombo)
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Combo_Critical, _numStr, iEleType, _haveElementDef);
                        }
                        else
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Critical, _numStr, iEleType, _haveElementDef);
                        }
                    }
                }
                else
                {
                    if (iBlk)
                    {
                        if (iCombo)
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Combo_Block, _numStr, iEleType, _haveElementDef);
                        }
                        else
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Block, _numStr, iEleType, _haveElementDef);
                        }
                    }
                    else
                    {
                        if (iCombo)
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Normal, _numStr, iEleType, _haveElementDef);
                        }
                        else
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Normal, _numStr, iEleType, _haveElementDef);
                        }
                    }
                }
            }
            else
            {
                if (iCritical)
                {
                    if (iBlk)
                    {
                        if (iCombo)
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Combo_Critical, _numStr, iEleType, _haveElementDef);
                        }
                        else
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Critical_Block, _numStr, iEleType, _haveElementDef);
                        }
                    }
                    else
                    {
                        if (iCombo)
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Combo_Critical, _numStr, iEleType, _haveElementDef);
                        }
                        else
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.SkillCritical, _numStr, iEleType, _haveElementDef);
                        }
                    }
                }
                else
                {
                    if (iBlk)
                    {
                        if (iCombo)
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Combo_Block, _numStr, iEleType, _haveElementDef);
                        }
                        else
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Block, _numStr, iEleType, _haveElementDef);
                        }
                    }
                    else
                    {
                        if (iCombo)
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Combo, _numStr, iEleType, _haveElementDef);
                        }
                        else
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.SkillNormal, _numStr, iEleType, _haveElementDef);
                        }
                    }
                }
            }
        }
        // Recorded before HP changes, so the hurt time is set even when barriers absorb the whole
        // hit.
        iTarget.actorData.LastHurtTime = Singleton<BattleCenter>.Ins.GetBattleTime();

        // HP is read before SetNewHp so a kill can be counted as the HP actually lost.
        int _oldHp = iTarget.actorData.Hp;
        if (SetNewHp(iFrom, iTarget, -iDmg, iDmgType, iCombo))
        {
            if (iFrom != null)
            {
                iFrom.AddMp(eAddMpType.Killed, 0);
            }
            AddBattleCount_Tank(iTarget, _oldHp);
        }
        else
        {
            AddBattleCount_Tank(iTarget, iDmg);
        }

        if (iFrom != null)
        {
            AddBattleCount_Dmg(iFrom, iDmg);
        }
    }

    /// <summary>
    /// 回復傷害
    /// </summary>
    public void HealToActor(TimeToEffect iEffect, bool iIsReferenceOp = false)
    {
        //不是引用的時候需要有來源
        if (iEffect.TargetActor == null || iEffect.TargetActor.IsDead)
        {
            return;
        }

        //不是引用的時候需要有來源
        if (!iIsReferenceOp && iEffect.FromActor == null)
        {
            return;
        }

        if (iIsReferenceOp && iEffect.TargetActor == null)
        {
            return;
        }

        // The heal amount comes from BattleFormula, is floored at 0 and may crit. A positive heal
        // shows a number, fires the caster's HealCast triggers, raises HP up to max and counts
        // toward the caster's heal total. Dead or missing targets get nothing, and a heal that is
        // not a reference needs a caster.
        int _dmg;
        _dmg = BattleFormula.Get_Final_heal(iEffect, iIsReferenceOp);
        if (_dmg < 0)
        {
            _dmg = 0;
        }
        bool _isCrit = false;
        if (_dmg > 0)
        {
            _dmg = GetBaseHealWith_Crit(iEffect, _dmg, out _isCrit);
            if (Singleton<BattleCenter>.Ins.IsLoadBattleUI)
            {
                Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iEffect.TargetActor, BattleNumberType.Heal, _dmg.ToString());
            }
            //Check on Hurt Cast
            List<TimeToEffect> _efs = Singleton<SkillEffectManager>.Ins.GetActorEffectList(iEffect.FromActor);
            if (_efs != null)
            {
                foreach (var _item in _efs.ToArray())
                {
                    if (_item != null)
                    {
                        CheckHasHealCastEffect(_dmg, _item, iEffect.TargetActor);
                    }
                }
            }

            // Heals pass through SetNewHp as positive true damage, so barriers are skipped and HP
            // is capped at max.
            SetNewHp(iEffect.FromActor, iEffect.TargetActor, _dmg, eSkillDmgTypeData.TrueDmg);
            AddBattleCount_Heal(iEffect.FromActor, _dmg);
        }
    }

    /// <summary>
    /// Heals can crit but are never blocked. A heal with no caster is not rolled and is never
    /// amplified. On a crit, 800 with an amplification of 0.5 becomes 1200.
    /// </summary>
    private int GetBaseHealWith_Crit(TimeToEffect iEffect, int iHeal, out bool iIsCrit)
    {
        iIsCrit = false;
        if (iEffect == null)
        {
            Debug.LogError("TimeToEffect == NULL~!!!");
            return 0;
        }

        //暴擊率越高越容易暴擊。暴擊率最高 64%
        //* 攻擊力越高，暴擊率就越高
        //* 體力越高，暴擊率就越低
        bool _isCritical = iEffect.SureCrit;
        float _target_crit_res = 0;
        //如果沒有絕對暴擊
        if (!_isCritical)
        {
            if (iEffect.FromActor != null)
            {
                var _final_crit = BattleFormula.Get_Final_crit(iEffect.FromActor, 0, out _target_crit_res);
                _isCritical = BattleFormula.GetRandomIsOnRange(_final_crit, iEffect.FromActor);
            }
        }

        int _finalHeal = 0;
        if (_isCritical)
        {
            if (iEffect.FromActor != null)
            {
                float _final_criAmp = BattleFormula.Get_Final_critAmp(iEffect.FromActor, _target_crit_res);
                _finalHeal = BattleFormula.FloatToInt(iHeal * (1 + _final_criAmp));
            }
            else
            {
                _finalHeal = iHeal;
            }
        }
        else
        {
            _finalHeal = iHeal;
        }

        //Send Msg
        if (Singleton<BattleCenter>.Ins.IsNeedSendLog && iEffect.GetIsNeedSetLog())
        {
            string _isCritStr = _isCritical ? " 造成暴擊治療 " : "造成一般治療";
            string _hurtStr = iHeal == _finalHeal ? _finalHeal.ToString() : _finalHeal + " " + iHeal;
            string _bString = iEffect.FromActor.memberData.RoleName + _isCritStr + " 對 " + iEffect.TargetActor.memberData.RoleName + "造成 : " + _hurtStr + " 點治癒";
            Singleton<BattleCenter>.Ins.AddBattleLog(_bString);
        }
        iIsCrit = _isCritical;
        return _finalHeal;
    }

    /// <summary>
    /// Direct heal with no caster: it shows the number and raises HP, but fires no triggers and
    /// adds nothing to the statistics.
    /// </summary>
    public void HealToActor(Actor iActor, int iHeal)
    {
        if (iActor == null)
        {
            return;
        }
        if (Singleton<BattleCenter>.Ins.IsLoadBattleUI)
        {
            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iActor, BattleNumberType.Heal, iHeal.ToString());
        }

        SetNewHp(null, iActor, iHeal);
    }
    /// <summary>
    /// Lets barriers soak a negative damage value before HP is touched, in a fixed order. True
    /// damage meets the general HP barrier and then the general barrier. Physical and magic damage
    /// first meet their own HP barrier and barrier, then the general pair. Each stage passes on
    /// only what it could not absorb, and other damage types pass through unchanged.
    /// </summary>
    private int SetAbsort(Actor iActor, int iDmg, eSkillDmgTypeData iDmgType)
    {
        int _newDmg = 0;
        if (iDmgType == eSkillDmgTypeData.TrueDmg)
        {
            if (iActor.actorData.HpBarrier > 0)
            {
                iActor.actorData.HpBarrier = SetHpAbsort(iActor, iActor.actorData.HpBarrier, iDmg, out _newDmg);
                iDmg = _newDmg;
            }
            if (iActor.actorData.Barrier > 0)
            {
                iActor.actorData.Barrier = SetAbsort(iActor.actorData.Barrier, iDmg, out _newDmg);
                iDmg = _newDmg;
            }
        }
        else if (iDmgType == eSkillDmgTypeData.PhyDmg)
        {
            if (iActor.actorData.PhyHpBarrier > 0)
            {
                iActor.actorData.PhyHpBarrier = SetHpAbsort(iActor, iActor.actorData.PhyHpBarrier, iDmg, out _newDmg);
                iDmg = _newDmg;
            }
            if (iActor.actorData.PhyBarrier > 0)
            {
                iActor.actorData.PhyBarrier = SetAbsort(iActor.actorData.PhyBarrier, iDmg, out _newDmg);
                iDmg = _newDmg;
            }
            if (iActor.actorData.HpBarrier > 0)
            {
                iActor.actorData.HpBarrier = SetHpAbsort(iActor, iActor.actorData.HpBarrier, iDmg, out _newDmg);
                iDmg = _newDmg;
            }
            if (iActor.actorData.Barrier > 0)
            {
                iActor.actorData.Barrier = SetAbsort(iActor.actorData.Barrier, iDmg, out _newDmg);
                iDmg = _newDmg;
            }
        }
        else if (iDmgType == eSkillDmgTypeData.MagicDmg)
        {
            if (iActor.actorData.MagicHpBarrier > 0)
            {
                iActor.actorData.MagicHpBarrier = SetHpAbsort(iActor, iActor.actorData.MagicHpBarrier, iDmg, out _newDmg);
                iDmg = _newDmg;
            }
            if (iActor.actorData.MagicBarrier > 0)
            {
                iActor.actorData.MagicBarrier = SetAbsort(iActor.actorData.MagicBarrier, iDmg, out _newDmg);
                iDmg = _newDmg;
            }
            if (iActor.actorData.HpBarrier > 0)
            {
                iActor.actorData.HpBarrier = SetHpAbsort(iActor, iActor.actorData.HpBarrier, iDmg, out _newDmg);
                iDmg = _newDmg;
            }
            if (iActor.actorData.Barrier > 0)
            {
                iActor.actorData.Barrier = SetAbsort(iActor.actorData.Barrier, iDmg, out _newDmg);
                iDmg = _newDmg;
            }
        }
        return iDmg;
    }

    /// <summary>
    /// 設定回血護盾
    /// </summary>
    /// <param name="iBarrier"></param>
    /// <param name="iDmg"></param>
    /// <param name="iNewDmg"></param>
    /// <returns></returns>
    private int SetHpAbsort(Actor iActor, int iBarrier, int iDmg, out int iNewDmg)
    {
        // Absorbs damage into a barrier that turns what it soaks into healing. A barrier of 300
        // hit by -500 empties, heals 300 and passes on -200; hit by -100, it keeps 200, heals 100
        // and passes on 0. The heal goes through SetNewHp before the rest of the damage reaches
        // HP.
        int _val = 0;
        int _addHeal = 0;

        _val = iBarrier + iDmg;
        if (_val <= 0)
        {
            _addHeal = iBarrier;
            iNewDmg = _val;
            _val = 0;
        }
        else
        {
            _addHeal = (int)(Mathf.Abs(iDmg));
            iNewDmg = 0;
        }

        if (_addHeal > 0)
        {
            if (Singleton<BattleCenter>.Ins.IsLoadBattleUI)
            {
                Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iActor, BattleNumberType.Heal, _addHeal.ToString());
            }

            SetNewHp(null, iActor, _addHeal);
            AddBattleCount_Heal(iActor, _addHeal);
        }
        return _val;
    }

    /// <summary>
    /// Plain barrier with no healing: 300 against -500 leaves 0 and passes on -200, while 300
    /// against -100 leaves 200 and passes on 0.
    /// </summary>
    private int SetAbsort(int iBarrier, int iDmg, out int iNewDmg)
    {
        int _val = 0;

        _val = iBarrier + iDmg;
        if (_val <= 0)
        {
            iNewDmg = _val;
            _val = 0;
        }
        else
        {
            iNewDmg = 0;
        }

        return _val;
    }

    /// <summary>
    /// Applies a signed HP change: negative values are damage, positive values are healing capped
    /// at max HP, and 0 does nothing. Returns true only when damage takes HP to 0 or below, which
    /// callers treat as a kill. Damage fully absorbed by barriers returns false without touching
    /// HP.
    /// </summary>
    private bool SetNewHp(Actor iFromActor, Actor iTargetActor, int iDmg, eSkillDmgTypeData iDmgType = eSkillDmgTypeData.TrueDmg, bool iIsCombo = false)
    {
        if (iDmg < 0)
        {
            //判斷是否有護盾
            iDmg = SetAbsort(iTargetActor, iDmg, iDmgType);
            // Zero left after the barriers means nothing reaches HP, so this is not a kill.
            if (iDmg >= 0)
            {
                return false;
            }
            int _val = iTargetActor.actorData.Hp + iDmg;
            if (_val <= 0)
            {
                // Kill side effects run only for a target that was still alive and a player
                // killer: KillEnemyBuff triggers, the last-shot and last-dead records, and a combo
                // boss kill count for elite targets.
                if (iFromActor != null)
                {
                    if (iTargetActor.IsDead == false)
                    {
                        if (iFromActor.actorData.TeamType == eBattleTeam.T_Player)
                        {
                            List<TimeToEffect> _efs = Singleton<SkillEffectManager>.Ins.GetActorEffectList(iFromActor);
                            if (_efs != null)
                            {
                                foreach (var _item in _efs.ToArray())
                                {
                                    if (_item != null)
                                    {
                                        CheckHasSkillCastEffect(Mathf.Abs(iDmg), _item, iTargetActor);
                                    }
                                }
                            }

                            Singleton<BattleCenter>.Ins.LastShotActor = iFromActor;
                            Singleton<BattleCenter>.Ins.LastDeadActor = iTargetActor;

                            if (iIsCombo)
                            {
                                if (iTargetActor.memberData.EliteData.eliteDisplay > 0)
                                {
                                    AddBattleCount_ComboKillBoss(iFromActor);
                                }
                            }
                        }
                    }
                }

                // Every enemy death in YiMo battles adds boss-kill score, whatever the source,
                // including a null caster.
                if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle && iTargetActor.actorData.TeamType == eBattleTeam.T_Enemy)
                {
                    Singleton<BattleCenter>.Ins.AddYimoScore_FromKillBoss(iFromActor);
                }

                // HP is floored at 0 rather than going negative.
                iTargetActor.actorData.Hp = 0;
                return true;
            }
            else
            {
                iTargetActor.actorData.Hp = _val;
                return false;
            }
        }
        else if (iDmg > 0)
        {
            int _val = iTargetActor.actorData.Hp + iDmg;
            if (_val >= iTargetActor.actorData.MaxHP)
            {
                iTargetActor.actorData.Hp = iTargetActor.actorData.MaxHP;
            }
            else
            {
                iTargetActor.actorData.Hp = _val;
            }
            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Sets HP to a share of max HP, or of current HP when iIsMaxHp is false, with the share in
    /// units of 10000; 5000 on 2000 max HP gives 1000. Negative values become 0, and dead targets
    /// are left alone.
    /// </summary>
    public void SetHPToActor(TimeToEffect iEffect, bool iIsMaxHp = true)
    {
        if (iEffect == null)
        {
            return;
        }

        if (iEffect.TargetActor == null)
        {
            return;
        }

        if (iEffect.TargetActor.IsDead)
        {
            return;
        }

        float _val = iEffect.skillEffect.effectValuePercent / 10000.0f;
        if (_val < 0)
        {
            _val = 0;
        }

        if (iIsMaxHp)
        {
            iEffect.TargetActor.actorData.Hp = BattleFormula.FloatToInt(iEffect.TargetActor.actorData.MaxHP * _val);
        }
        else
        {
            iEffect.TargetActor.actorData.Hp = BattleFormula.FloatToInt(iEffect.TargetActor.actorData.Hp * _val);
        }
    }

    /// <summary>
    /// Changes the team pool, not the actor: players, NPCs and the hidden NPC write the player
    /// pool, and everyone else writes the enemy pool. The share is in units of 10000, so 2500 of a
    /// 400 max gives 100. The value is written directly, without the clamp or gate reset that
    /// AddMana applies.
    /// </summary>
    public void SetMPToActor(TimeToEffect iEffect, bool iIsMaxMp = true)
    {
        if (iEffect == null)
        {
            return;
        }

        if (iEffect.TargetActor == null)
        {
            return;
        }

        if (iEffect.TargetActor.IsDead)
        {
            return;
        }

        float _val = iEffect.skillEffect.effectValuePercent / 10000.0f;
        if (_val < 0)
        {
            _val = 0;
        }

        if (iIsMaxMp)
        {
            if (iEffect.TargetActor.actorData.TeamType == eBattleTeam.T_Player || iEffect.TargetActor.actorData.TeamType == eBattleTeam.T_NPC || iEffect.TargetActor.actorData.TeamType == eBattleTeam.T_HidenNpc)
            {
                mMyNowMana = BattleFormula.FloatToInt(mMyManaPool_Max * _val);
            }
            else
            {
                mEnemyNowMana = BattleFormula.FloatToInt(mEnemyManaPool_Max * _val);
            }
        }
        else
        {
            if (iEffect.TargetActor.actorData.TeamType == eBattleTeam.T_Player || iEffect.TargetActor.actorData.TeamType == eBattleTeam.T_NPC || iEffect.TargetActor.actorData.TeamType == eBattleTeam.T_HidenNpc)
            {
                mMyNowMana = BattleFormula.FloatToInt(mMyNowMana * _val);
            }
            else
            {
                mEnemyNowMana = BattleFormula.FloatToInt(mEnemyNowMana * _val);
            }
        }
    }

    #region Function for Tool

    /// <summary>
    /// 產生傷害數字，數值與顏色
    /// </summary>
    public void DmgToActor_ForTool(Actor iFrom, Actor iTarget, int iDmg, bool iCritical, SkillEnum.eSkillType iSkillType)
    {
        // Tool path: shows a plain number and applies true damage through SetNewHp. It skips the
        // crit roll, triggers, mana and statistics. Nothing happens in review mode or on a dead
        // target.
        if (iTarget.IsDead)
        {
            return;
        }
        if (Singleton<BattleCenter>.Ins.ReviewMode)
        {
            return;
        }
        if (Singleton<BattleCenter>.Ins.IsLoadBattleUI)
        {
            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Normal, iDmg.ToString());
        }
        iTarget.actorData.LastHurtTime = Singleton<BattleCenter>.Ins.GetBattleTime();
        SetNewHp(iFrom, iTarget, -iDmg);
    }

    /// <summary>
    /// 回復傷害
    /// </summary>
    public void HealToActor(Actor iFrom, Actor iTarget, int iHeal)
    {
        // Tool heal with the same gates as the tool damage path; unlike that path, the heal is
        // added to the caster's statistics.
        if (iTarget.IsDead)
        {
            return;
        }
        if (Singleton<BattleCenter>.Ins.ReviewMode)
        {
            return;
        }
        if (Singleton<BattleCenter>.Ins.IsLoadBattleUI)
        {
            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.Number, iTarget, BattleNumberType.Heal, iHeal.ToString());
        }
        SetNewHp(iFrom, iTarget, iHeal);
        AddBattleCount_Heal(iFrom, iHeal);
    }

    #endregion

    /// <summary>
    /// Returns true when no player-side ally is alive, including when there are none. In that case
    /// every actor in the current enemy wave is flagged as ending the battle, and BattleCenter runs
    /// its after-battle flow with false when iNeedToRun is set.
    /// </summary>
    public bool CheckPlayerAllDead(bool iNeedToRun = true)
    {
        bool _IsDead = true;
        var _targets = GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
        for (int i = 0; i < _targets.Length; i++)
        {
            if (_targets[i].IsDead == false)
            {
                _IsDead = false;
                break;
            }
        }
        if (_IsDead == true)
        {
            var _targetActors = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them);
            for (int i = 0; i < _targetActors.Length; i++)
            {
                if (_targetActors[i] != null && _targetActors[i].actorData != null)
                {
                    _targetActors[i].actorData.IsEndBattle = true;
                }
            }

            if (iNeedToRun)
            {
                Singleton<BattleCenter>.Ins.CallAfterBattle(false, 1);
            }
        }
        return _IsDead;
    }

    /// <summary>
    /// When every enemy of the current wave is dead, or the wave is empty, BattleCenter is asked to
    /// change wave.
    /// </summary>
    public void CheckEnemyAllDead()
    {
        bool _IsDead = true;
        var _targets = GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them);
        for (int i = 0; i < _targets.Length; i++)
        {
            if (_targets[i].IsDead == false)
            {
                _IsDead = false;
                break;
            }
        }
        if (_IsDead == true)
        {
            Singleton<BattleCenter>.Ins.CallChangeWave();
        }
    }

    /// <summary>
    /// 催動技能使用
    /// </summary>
    /// <param name="iActor">使用者</param>
    /// <param name="type">技能類型</param>
    public bool callActorUseActiveSkill(Actor iActor, eSkillType type)
    {
        // Returns whatever the actor's own UseActiveOrAwakeSkill reports; no checks are made here.
        var _result = iActor.UseActiveOrAwakeSkill(type);
        return _result;
    }

    #region BattleCount

    /// <summary>
    /// 戰鬥統計除去角色以外戰鬥數據
    /// </summary>
    public Dictionary<RoleMain, BattleCountData> GetBattleCountDatas(eBattleTeam iTeamType)
    {
        // Regroups statistics by RoleMain for one team, or for all teams with T_Both. Each tracked
        // actor must carry a distinct RoleMain, since Dictionary.Add throws on a repeated key.
        // Null keys are skipped.
        if (ActorBattleCount == null)
        {
            ActorBattleCount = new Dictionary<Actor, BattleCountData>();
        }

        Dictionary<RoleMain, BattleCountData> _returnData = new Dictionary<RoleMain, BattleCountData>();

        foreach (var _key in ActorBattleCount.Keys)
        {
            if (_key != null)
            {
                if (iTeamType == eBattleTeam.T_Both || _key.actorData.TeamType == iTeamType)
                {
                    _returnData.Add(_key.memberData.RoleMain, ActorBattleCount[_key]);
                }
            }
        }

        return _returnData;
    }

    /// <summary>
    /// Creates the statistics entry on first use, so actors not registered during loading, such as
    /// the hidden NPC, are still counted and from then on appear in GetAllActor.
    /// </summary>
    private void CheckBattleCountState(Actor iActor)
    {
        if (ActorBattleCount == null)
        {
            ActorBattleCount = new Dictionary<Actor, BattleCountData>();
        }

        if (!ActorBattleCount.ContainsKey(iActor))
        {
            ActorBattleCount.Add(iActor, new BattleCountData());
        }
    }

    /// <summary>
    /// Player damage is also reported to BattleCenter's global score in the first value slot. The
    /// heal, tank and interrupt adders use the second, third and fourth slots.
    /// </summary>
    public void AddBattleCount_Dmg(Actor iActor, int iValue)
    {
        if (iActor == null)
        {
            return;
        }

        CheckBattleCountState(iActor);
        ActorBattleCount[iActor].TotalDmg += iValue;

        if (iActor.actorData.TeamType == eBattleTeam.T_Player)
        {
            Singleton<BattleCenter>.Ins.AddGlobalSocre_ByNormal(iActor, iValue, 0, 0, 0);
        }
    }

    /// <summary>
    /// Receives the HP lost, or the full damage when there was no kill, as decided in ShowDmg.
    /// </summary>
    public void AddBattleCount_Tank(Actor iActor, int iValue)
    {
        if (iActor == null)
        {
            return;
        }

        CheckBattleCountState(iActor);
        ActorBattleCount[iActor].TotalTank += iValue;

        if (iActor.actorData.TeamType == eBattleTeam.T_Player)
        {
            Singleton<BattleCenter>.Ins.AddGlobalSocre_ByNormal(iActor, 0, 0, iValue, 0);
        }
    }

    /// <summary>
    /// Fed by effect heals, tool heals and HP barriers that turn absorbed damage into healing.
    /// </summary>
    public void AddBattleCount_Heal(Actor iActor, int iValue)
    {
        if (iActor == null)
        {
            return;
        }

        CheckBattleCountState(iActor);
        ActorBattleCount[iActor].TotalHeal += iValue;

        if (iActor.actorData.TeamType == eBattleTeam.T_Player)
        {
            Singleton<BattleCenter>.Ins.AddGlobalSocre_ByNormal(iActor, 0, iValue, 0, 0);
        }
    }

    /// <summary>
    /// The interrupt total rises even without an effect. With an effect, a count per effect type,
    /// keyed by the effect ID, is kept too. The global score is told only in global fights.
    /// </summary>
    public void AddBattleCount_Interup(TimeToEffect iEffect, Actor iActor)
    {
        if (iActor == null)
        {
            return;
        }

        CheckBattleCountState(iActor);
        ActorBattleCount[iActor].TotalInterupCount++;

        if (iEffect == null)
        {
            return;
        }
        if (ActorBattleCount[iActor].InterupSkillType == null)
        {
            ActorBattleCount[iActor].InterupSkillType = new Dictionary<int, int>();
        }

        if (ActorBattleCount[iActor].InterupSkillType.ContainsKey(iEffect.skillEffect.effectType.effect))
        {
            ActorBattleCount[iActor].InterupSkillType[iEffect.skillEffect.effectType.effect]++;
        }
        else
        {
            ActorBattleCount[iActor].InterupSkillType.Add(iEffect.skillEffect.effectType.effect, 1);
        }

        if (iActor.actorData.TeamType == eBattleTeam.T_Player && Singleton<BattleCenter>.Ins.IsGlobalFight)
        {
            Singleton<BattleCenter>.Ins.AddGlobalSocre_ByNormal(iActor, 0, 0, 0, 1);
        }
    }

    /// <summary>
    /// Counts combos by effect ID and in total. The per-type dictionary is expected to exist
    /// already in BattleCountData.
    /// </summary>
    public void AddBattleCount_Combo(TimeToEffect iEffect, Actor iActor)
    {
        if (iActor == null)
        {
            return;
        }

        CheckBattleCountState(iActor);
        if (ActorBattleCount[iActor].ComboSkillType.ContainsKey(iEffect.skillEffect.effectType.effect))
        {
            ActorBattleCount[iActor].ComboSkillType[iEffect.skillEffect.effectType.effect]++;
        }
        else
        {
            ActorBattleCount[iActor].ComboSkillType.Add(iEffect.skillEffect.effectType.effect, 1);
        }

        ActorBattleCount[iActor].TotalComboCount++;
    }

    /// <summary>
    /// Only the per-actor total is kept; no score is reported.
    /// </summary>
    public void AddBattleCount_Counter(Actor iActor)
    {
        if (iActor == null)
        {
            return;
        }

        CheckBattleCountState(iActor);
        ActorBattleCount[iActor].TotalCounterCount++;
    }

    public void AddBattleCount_Awake(Actor iActor)
    {
        if (iActor == null)
        {
            return;
        }

        CheckBattleCountState(iActor);
        ActorBattleCount[iActor].TotalAwakeCount++;
    }

    /// <summary>
    /// Called from SetNewHp when a player's combo kills an elite-display enemy.
    /// </summary>
    public void AddBattleCount_ComboKillBoss(Actor iActor)
    {
        if (iActor == null)
        {
            return;
        }

        CheckBattleCountState(iActor);
        ActorBattleCount[iActor].ComboKillBossCount++;
    }

    /// <summary>
    /// Returns true when any loaded enemy in any wave has an eliteDisplay of exactly 1.
    /// SetChestToEnemy, by contrast, treats any value of 1 or more as elite.
    /// </summary>
    public bool CheckIsBossSection()
    {
        bool _isBossSection = false;
        foreach (var _key in actor_Enemy.Keys)
        {
            if (actor_Enemy[_key] != null)
            {
                for (int i = 0; i < actor_Enemy[_key].Length; i++)
                {
                    if (actor_Enemy[_key][i] != null && actor_Enemy[_key][i].memberData.EliteData.eliteDisplay == 1)
                    {
                        _isBossSection = true;
                        break;
                    }
                }
            }
            if (_isBossSection)
            {
                break;
            }
        }
        return _isBossSection;
    }

    /// <summary>
    /// Creates a record the first time an actor uses a skill, stamped with its role ID and the
    /// current section. Active and awake uses are counted; other skill types only create the
    /// record.
    /// </summary>
    public void AddUseSkillRecord(Actor iActor, eSkillType iUseType)
    {
        if (mActorSkillUseLog == null)
        {
            mActorSkillUseLog = new Dictionary<Actor, PVE_SkillUsage_ByRole>();
        }
        if (!mActorSkillUseLog.ContainsKey(iActor))
        {
            PVE_SkillUsage_ByRole _newData = new PVE_SkillUsage_ByRole();
            _newData.ActiveSkillsCount = 0;
            _newData.UltraSkillCount = 0;
            _newData.RoleId = iActor.memberData.RoleMainID;
            _newData.SectionId = Singleton<BattleMapSystem>.Ins.GetSectionID();
            mActorSkillUseLog.Add(iActor, _newData);
        }
        if(iUseType == eSkillType.active)
        {
            mActorSkillUseLog[iActor].ActiveSkillsCount++;
        }
        else if(iUseType == eSkillType.awake)
        {
            mActorSkillUseLog[iActor].UltraSkillCount++;
        }
    }

    /// <summary>
    /// Returns the live dictionary, so callers see later updates and can change the stored records.
    /// </summary>
    public Dictionary<Actor, PVE_SkillUsage_ByRole> GetAllUseSkillRecord()
    {
        return mActorSkillUseLog;
    }

    #endregion
}
