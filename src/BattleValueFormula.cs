/*
 * Turns role records into battle-ready stat blocks and combat-power scores for each kind of battle
 * setup. Each InitBattleValueFor* entry point prepares the player roles, builds or receives the
 * enemy side as a dictionary keyed by wave or group number, runs InitRoleInfo on the roles that
 * need it, and reports both sides to the callback with a success flag. InitRoleInfo fills a role's
 * BattleNumber from the GetTotal* formulas. Those formulas pool property values from equipment,
 * gems, costumes, destinies, astrolabe, goddess buffs and the role's own table data, held as
 * ten-thousandths until divided by ValuePercent. FormulaRolePower separately scores a role from
 * quality, star, level, skills, equipment and destiny or costume bonuses. One shared instance is
 * reached through Ins, and it caches the star-plus table after its first lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static RoleDestinyData;
using ExcelEnum;

public class BattleValueFormula
{
    #region Main Property
    //基礎成長率
    public const float k = 0.00536f;
    //伺服器值平移量
    public const float c = 900f;
    //經驗值係數
    public const float E = 2f;
    /// <summary>
    /// Divisor for percentage-style table values in FormulaRolePower, so a bonusCPPercent of 150
    /// becomes a factor of 1.5. The Actor-based power formula also divides the summed hit, dodge
    /// and block by it.
    /// </summary>
    public const float f = 100f;
    //數值單位
    public const float ValuePercent = 10000f;

    /// <summary>
    /// Upper bound named for overflowing rate values; none of the formulas in this class reads it.
    /// </summary>
    public const float OverFlowValueMax = 1f;
    #endregion

    #region  耗時的公式Power參數
    /// <summary>
    /// Bases that FormulaRolePower raises to (step - 1): Quality_Power_Rate per quality step,
    /// Star_Power_Rate per star, Level_Power_Rate per level, and Skill_Star_Power_Rate per star
    /// inside the skill term. For a role at quality 3 the quality factor is 1.429969^2 ≈ 2.045, and
    /// at level 10 the level factor is 1.01639^9 ≈ 1.158.
    /// </summary>
    public const float Quality_Power_Rate = 1.429969f;
    public const float Star_Power_Rate = 1.584893f;
    public const float Level_Power_Rate = 1.016390f;
    public const float Skill_Star_Power_Rate = 1.349282f;
    public const float Skill_Level_Power_Rate = 1.016390f;
    public const float EquipQuality_Power_Rate = 1.566976f;
    public const float EquipStar_Power_Rate = 1.851702f;
    public const float EquipLevel_Power_Rate = 1.025206f;
    #endregion

    #region Formula Instance
    /// <summary>
    /// Backing field for Ins; it stays null until the first Ins access creates the instance.
    /// </summary>
    private static BattleValueFormula m_BattleValueFormula = null;
    /// <summary>
    /// Star-plus table rows, fetched from SettingsModule on the first roleStarPlus lookup in
    /// GetRoleForTypeValue and then reused by every later lookup on this instance.
    /// </summary>
    private List<RoleStarPlusData> mStarPlusData;
    /// <summary>
    /// Lazy single instance: every caller shares one object, and with it the cached star-plus rows
    /// in mStarPlusData.
    /// </summary>
    public static BattleValueFormula Ins
    {
        get
        {
            if (m_BattleValueFormula == null)
                m_BattleValueFormula = new BattleValueFormula();
            return m_BattleValueFormula;
        }
    }
    #endregion

    #region 體驗關卡
    /// <summary>
    /// 體驗關卡
    /// </summary>
    ///<param name="iBattleID">BattleID</param>
    ///<param name="iPlayer">玩家數值資料</param>
    ///<param name="iCallback">計算完數值後回傳的callback</param>
    public void InitBattleValueForExperiment(int iBattleID, RoleMain[] iPlayer, Action<bool, RoleMain[], Dictionary<byte, RoleMain[]>> iCallback)
    {
        #region prepare
        // The array returned by Get_CloneNewRoleMain, not iPlayer itself, is what gets initialised
        // here and handed to the callback.
        RoleMain[] _Player = Singleton<RoleMainModule>.Ins.Get_CloneNewRoleMain(iPlayer);
        foreach (var _player in _Player)
        {
            // Null slots are skipped for initialisation but stay in the array, and they still
            // count toward _Player.Length in the success check.
            if (_player != null)
            {
                InitRoleInfo(_player);
            }
        }

        var _RoleMain = new List<RoleMain>();
        var _RoleMainFinal = new List<RoleMain>();
        // The lineup list has one entry per lineup position, with null where no monster was set.
        // Index i here therefore lines up with enemy team i + 1 in ExperimentModule.
        _RoleMain.AddRange(GetExperimentSectionMonsterInfoList(iBattleID));

        for (int i = 0; i < _RoleMain.Count; i++)
        {
            // Only positions whose team HP rate from ExperimentModule is above zero are kept. The
            // kept list can be shorter than five, and it can still hold a null entry whose rate
            // was positive.
            bool _Continue = Singleton<ExperimentModule>.Ins.GetOneEnemyTeamHpRate(i + 1) > 0 ? true : false;
            if (_Continue)
            {
                _RoleMainFinal.Add(_RoleMain[i]);
            }
        }

        // All experiment enemies go into one wave keyed 1, so this dictionary's count is 1 and
        // success below depends only on having a callback and at least one player slot.
        Dictionary<byte, RoleMain[]> _Enemy = new Dictionary<byte, RoleMain[]>(); ;
        _Enemy.Add(1, _RoleMainFinal.ToArray());
        #endregion

        // With no callback nothing is reported at all; otherwise the flag is false only when the
        // player array is empty.
        if (iCallback != null && _Player.Length != 0 && _Enemy.Count != 0)
        {
            iCallback(true, _Player, _Enemy);
        }
        else if (iCallback != null)
        {
            iCallback(false, _Player, _Enemy);
        }
    }
    #endregion

    #region PVP
    /// <summary>
    /// 計算PVP數值
    /// </summary>
    ///<param name="iPlayer">玩家數值資料</param>
    ///<param name="iOpponent">對手數值資料</param>
    ///<param name="iCallback">計算完數值後回傳的callback</param>
    public void InitBattleValueForPVP(RoleMain[] iPlayer, RoleMain[] iOpponent, Action<bool, RoleMain[], Dictionary<byte, RoleMain[]>> iCallback,bool iNeedCal=false)
    {
        #region prepare
        // As in the other entry points, the array returned by Get_CloneNewRoleMain, not iPlayer,
        // is initialised and passed on.
        RoleMain[] _Player = Singleton<RoleMainModule>.Ins.Get_CloneNewRoleMain(iPlayer);
        foreach (var _player in _Player)
        {
            if (_player != null)
            {
                InitRoleInfo(_player);
           
            }
        }

        Dictionary<byte, RoleMain[]> _Enemy = new Dictionary<byte, RoleMain[]>();

        // Opponents are recalculated only when iNeedCal is true; otherwise their stored battle
        // numbers are used as given. They are not cloned, so with iNeedCal the caller's opponent
        // objects get their BattleNumber fields rewritten in place.
        if (iNeedCal) {
            foreach (var item in iOpponent)
            {
                if (item != null)
                {
                    InitRoleInfo(item);
                }
            }
        }

        // The opponent array goes in as wave 1 without copying, so the callback receives the same
        // array the caller passed.
        _Enemy.Add(1, iOpponent);
        #endregion

        // The enemy dictionary here has one entry, so the flag turns on whether any player slot
        // exists.
        if (iCallback != null && _Player.Length != 0 && _Enemy.Count != 0)
        {
            iCallback(true, _Player, _Enemy);
        }
        else if (iCallback != null)
        {
            iCallback(false, _Player, _Enemy);
        }
    }
    #endregion

    #region PVE
    /// <summary>
    /// 計算所有PVE的戰力數值
    /// </summary>
    ///<param name="iPlayer">玩家數值資料</param>
    ///<param name="iSectionID">SectionID</param>
    ///<param name="iCallback">計算完數值後回傳的callback</param>
    public void InitBattleValueForPVE(RoleMain[] iPlayer, int iSectionID, Action<bool, RoleMain[], Dictionary<byte, RoleMain[]>> iCallback)
    {
        StageSectionData _Section = null;

        // Section IDs at or above 129000000 are read from the SpecialSectionData table and wrapped
        // in a StageSectionData with the flag true, whatever the current stage difficulty is.
        if(iSectionID >= 129000000)
        {
            _Section = new StageSectionData(Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SpecialSectionData>(ExcelEnum.SpecialSectionData.sectionID, iSectionID), true);
        }
        else {
            // Below that threshold the current difficulty picks the table: Daily and Activity also
            // use SpecialSectionData, and every other difficulty reads StageSectionData directly.
            // If the lookup yields null, GetEnemyDataForWave returns an empty dictionary and the
            // callback gets false.
            if (Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Daily || Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Activity)
            {
                _Section = new StageSectionData(Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SpecialSectionData>(ExcelEnum.SpecialSectionData.sectionID, iSectionID), true);
            }
            else
            {
                _Section = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<StageSectionData>(ExcelEnum.StageSectionData.sectionID, iSectionID);
            }
        }

        // Hands off to the private overload, which clones and initialises the players and builds
        // the enemy waves from this section.
        InitBattleValueForPVE(iPlayer, _Section, iCallback);

    }

    /// <summary>
    /// 戰鬥前所有數值計算(PVE or Tool)
    /// </summary>
    ///<param name="iPlayer">玩家數值資料</param>
    ///<param name="iSectionData">SectionValue</param>
    ///<param name="iCallback">計算完數值後回傳的callback</param>
    private void InitBattleValueForPVE(RoleMain[] iPlayer, StageSectionData iSectionData, Action<bool, RoleMain[], Dictionary<byte, RoleMain[]>> iCallback)
    {
        #region prepare
        // Player roles are cloned and initialised without a power rate, so their stats are
        // unscaled.
        RoleMain[] _Player = Singleton<RoleMainModule>.Ins.Get_CloneNewRoleMain(iPlayer);
        foreach (var _player in _Player)
        {
            if (_player != null)
            {
                InitRoleInfo(_player);
            }
        }

        // Enemies are built wave by wave from the section; an empty result, such as from a null
        // section, makes the callback report false.
        Dictionary<byte, RoleMain[]> _EnemyInfoList = GetEnemyDataForWave(iSectionData);
        #endregion

        if (iCallback != null && _Player.Length != 0 && _EnemyInfoList.Count != 0)
        {
            iCallback(true, _Player, _EnemyInfoList);
        }
        else if (iCallback != null)
        {
            iCallback(false, _Player, _EnemyInfoList);
        }
    }

    /// <summary>
    /// 計算StageSection上Enemy的Data
    /// </summary>
    ///<param name="iSectionData">SectionValue</param>
    public Dictionary<byte, RoleMain[]> GetEnemyDataForWave(StageSectionData iSectionData)
    {            
        // A null section is logged and answered with an empty dictionary rather than an exception,
        // which the PVE caller turns into a failed callback.
        if (iSectionData == null)
        {
            Debug.LogError("Section Data 為空請檢察 ~!!!");
            return new Dictionary<byte, RoleMain[]>();
        }
        List<EnemyGroupData> _EnemyGroups = new List<EnemyGroupData>();

        if (iSectionData != null)
        {
            // Exactly three group slots are read. A group's position in this list fixes its wave
            // key (j + 1), so group 3 stays key 3 even when group 2 is missing.
            _EnemyGroups.Add(iSectionData.enemyGroup1);
            _EnemyGroups.Add(iSectionData.enemyGroup2);
            _EnemyGroups.Add(iSectionData.enemyGroup3);
        }

        EnemyGroupData[] _EnemyGroupBuff = _EnemyGroups.ToArray();

        Dictionary<byte, RoleMain[]> _EnemyInfoList = new Dictionary<byte,RoleMain[]>();

        //取得 怪物的站位數(5)
        int _EnemyPosCount = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 90).value;

        // j runs 0 to 2, so the byte keys written below are 1 to 3 and cannot overflow.
        for (int j = 0; j < _EnemyGroupBuff.Length; j++)
        {
            List<RoleMain> _EnemyInfo = new List<RoleMain>();
            //依照怪物的站位

            EnemyGroupData _EnemyGroup = _EnemyGroupBuff[j];

            //Log用
            if (_EnemyGroup == null)
            {
                Debug.LogWarning("enemyGroups 第" + (j + 1) + "筆   是空的");
                // A null group is logged and skipped without adding its key, so the dictionary can
                // have gaps, for example keys 1 and 3 only.
                continue;
            }

            for (int i = 0; i < _EnemyPosCount; i++)
            {
                // Null means this position has no monster: the ID was 0 or below, or the position
                // is outside 0 to 4.
                var _EnemyData = GetEnemyDataByPos(i, _EnemyGroup);
                if (_EnemyData == null) continue;

                // Nine skill levels, each set to the enemy's level, so an enemy at level 40 gets
                // all nine skills at level 40.
                int[] _MemberSkillLv = new int[9];
                for (int s = 0; s < _MemberSkillLv.Length; s++)
                {
                    _MemberSkillLv[s] = _EnemyData.enemyLV;
                }

                List<EnemyTypeData> _EliminateTypeData = new List<EnemyTypeData>();
                // The elite type goes in as a one-entry list, matching the constructor's list
                // parameter.
                _EliminateTypeData.Add(_EnemyData.EliteData);

                // Stage enemies all get the default serial ID from RoleMain.GetDefault_Sid, while
                // experiment enemies get their 1-based position as serial ID.
                RoleMain _RoleMain = new RoleMain(
                    RoleMain.GetDefault_Sid(), _EnemyData.enemyID, _EnemyData.enemyStar, _EnemyData.enemyLV, _MemberSkillLv,_EliminateTypeData);
				
				// enemyPowerRate is in ten-thousandths: 12000 makes InitRoleInfo scale HP, both
				// attacks, both defences and base damage by 1.2, and a value of 0 or below leaves
				// them unscaled.
				_RoleMain.ExtraPowerRate = _EnemyData.enemyPowerRate;

                // A missing info block is only logged with the role ID; the role is still
                // initialised and added below.
                if (_RoleMain.RoleDataSetting.info == null)
                {
                    Debug.LogError(_RoleMain.RoleMainID);
                }

                // The stored ExtraPowerRate is passed explicitly, which is how the per-position
                // coefficient reaches the stat totals.
                InitRoleInfo(_RoleMain, _RoleMain.ExtraPowerRate);
                _EnemyInfo.Add(_RoleMain);
            }
            // Every non-null group gets an entry, even one whose positions all came back null, in
            // which case the array is empty.
            _EnemyInfoList.Add((byte)(j + 1), _EnemyInfo.ToArray());
        }

        return _EnemyInfoList;
    }
    #endregion

    #region 圖鑑戰力公式
    /// <summary>
    /// 圖鑑戰力公式需要特別的怪物列表
    /// </summary>
    public List<RoleMain> GetExperimentSectionMonsterInfoList(int iSectionID)
    {
        //解析enemyLineupID
        ExperimentSectionData _ExperimentSectionData = Singleton<ExperimentModule>.Ins.GetExperimentSectionData(iSectionID);
        // The lineup is reached through the all-section record's ExPerimentLineUpID, while level,
        // star and quality for every monster come from the section record.
        ExperimentAllSectionData _ExperimentAllSectionData = Singleton<ExperimentModule>.Ins.GetOneExperimentAllSectionData(iSectionID);
        ExperimentLineupData _ExperimentLineupData = Singleton<ExperimentModule>.Ins.GetExperimentLineupData(_ExperimentAllSectionData.ExPerimentLineUpID);

        #region Economic enemy
        // Every skill slot gets the section's enemy level, shared by all five monsters.
        int[] _MemberSkillLv = new int[9];
        for (int i = 0; i < _MemberSkillLv.Length; i++)
        {
            _MemberSkillLv[i] = _ExperimentSectionData.enemyLV;
        }
        #endregion

        //解析 怪物 身上的菁英類型 ex:{轉職,強化}
        List<int> mEnemyIDs = new List<int>();
        List<EnemyTypeData> mEnemyTypeDatas = new List<EnemyTypeData>();
        List<int> mEnemyCoef = new List<int>();
        //怪物 1
        mEnemyIDs.Add(GetRealMainID(_ExperimentLineupData.enemyLineupID.enemyID_1, _ExperimentLineupData.enemyLineupID.enemyQuality_1, _ExperimentSectionData.enemyQuality));
        // Each ID runs through GetRealMainID: a lineup quality above 0 wins over the section's
        // enemyQuality, and a missing ID becomes -1.
        mEnemyIDs.Add(GetRealMainID(_ExperimentLineupData.enemyLineupID.enemyID_2, _ExperimentLineupData.enemyLineupID.enemyQuality_2, _ExperimentSectionData.enemyQuality));
        mEnemyIDs.Add(GetRealMainID(_ExperimentLineupData.enemyLineupID.enemyID_3, _ExperimentLineupData.enemyLineupID.enemyQuality_3, _ExperimentSectionData.enemyQuality));
        mEnemyIDs.Add(GetRealMainID(_ExperimentLineupData.enemyLineupID.enemyID_4, _ExperimentLineupData.enemyLineupID.enemyQuality_4, _ExperimentSectionData.enemyQuality));
        mEnemyIDs.Add(GetRealMainID(_ExperimentLineupData.enemyLineupID.enemyID_5, _ExperimentLineupData.enemyLineupID.enemyQuality_5, _ExperimentSectionData.enemyQuality));

        //菁英類型
        mEnemyTypeDatas.Add(_ExperimentLineupData.enemyLineupID.enemyType_1);
        // Elite types are kept in a list parallel to mEnemyIDs, so index n of each list describes
        // the same monster.
        mEnemyTypeDatas.Add(_ExperimentLineupData.enemyLineupID.enemyType_2);
        mEnemyTypeDatas.Add(_ExperimentLineupData.enemyLineupID.enemyType_3);
        mEnemyTypeDatas.Add(_ExperimentLineupData.enemyLineupID.enemyType_4);
        mEnemyTypeDatas.Add(_ExperimentLineupData.enemyLineupID.enemyType_5);

        //戰力加成參數，補助用
        mEnemyCoef.Add(_ExperimentLineupData.enemy1PowerCoef);
        // Power coefficients in ten-thousandths, parallel to the ID list; each becomes that
        // monster's ExtraPowerRate.
        mEnemyCoef.Add(_ExperimentLineupData.enemy2PowerCoef);
        mEnemyCoef.Add(_ExperimentLineupData.enemy3PowerCoef);
        mEnemyCoef.Add(_ExperimentLineupData.enemy4PowerCoef);
        mEnemyCoef.Add(_ExperimentLineupData.enemy5PowerCoef);

        
        // One slot per lineup position, so the array has five entries. Positions with an ID of 0
        // or below stay null and reach the returned list as null.
        RoleMain[] _Enemy = new RoleMain[mEnemyIDs.Count];

        int _EnemyIndex = 0;
        foreach (int item in mEnemyIDs)
        {
            // Empty positions are only logged; the slot keeps its null value.
            if (item <= 0)
            {
                Debug.Log("第" + (_EnemyIndex + 1) + "隻怪物是空的");
            }
            else
            {
                List<EnemyTypeData> _EliminateTypeData = new List<EnemyTypeData>();
                _EliminateTypeData.Add(mEnemyTypeDatas[_EnemyIndex]);
                // The serial ID is the 1-based position, and star and level come from the section,
                // so all monsters in one experiment share them.
                _Enemy[_EnemyIndex] = new RoleMain( _EnemyIndex + 1, item, _ExperimentSectionData.enemyStar, _ExperimentSectionData.enemyLV, _MemberSkillLv, _EliminateTypeData);
                // The coefficient is stored on the role first, then read back for InitRoleInfo, so
                // a later recalculation through the ieGetType overload reapplies the same scaling.
                _Enemy[_EnemyIndex].ExtraPowerRate = mEnemyCoef[_EnemyIndex];
                InitRoleInfo(_Enemy[_EnemyIndex], _Enemy[_EnemyIndex].ExtraPowerRate);
            }

            // The index advances for empty slots too, which keeps the array and the three parallel
            // lists aligned.
            _EnemyIndex++;
        }


        // The returned list has five entries, nulls included, so callers can map index i to enemy
        // team i + 1.
        List<RoleMain> _RoleMain = new List<RoleMain>();
        _RoleMain.AddRange(_Enemy);

        return _RoleMain;
    }
    #endregion

    #region GetEnemyDataByPos
    /// <summary>
    /// Stage section 上的 enemy parser
    /// </summary>
    /// <param name="iPos">Enemy 的站位</param>
    /// <param name="iEnemyGroups">section 上 定義的enemyGroup* </param>
    public EnemyGroupMember GetEnemyDataByPos(int iPos, EnemyGroupData iEnemyGroups)
    {
        // Without a group there is nothing to read, so the position is reported as empty.
        if (iEnemyGroups == null) return null;

        EnemyGroupMember _EnemyGroup = new EnemyGroupMember();

        // Positions 0 to 4 map to lineup slots 1 to 5. Level, star and quality are taken from the
        // group as a whole, while the ID, elite type and power coefficient come from each slot.
        switch (iPos)
        {
            case 0:
                _EnemyGroup.enemyID = GetRealMainID(iEnemyGroups.lineupID.enemyID_1, iEnemyGroups.lineupID.enemyQuality_1, iEnemyGroups.enemyQuality);
                _EnemyGroup.enemyLV = iEnemyGroups.enemyLV;
                _EnemyGroup.enemyStar = iEnemyGroups.enemyStar;
                //怪物 8 大 強化類型資料
                _EnemyGroup.EliteData = iEnemyGroups.lineupID.enemyType_1;
                _EnemyGroup.enemyPowerRate = iEnemyGroups.enemy1PowerCoef;
                break;
            case 1:
                _EnemyGroup.enemyID = GetRealMainID(iEnemyGroups.lineupID.enemyID_2, iEnemyGroups.lineupID.enemyQuality_2, iEnemyGroups.enemyQuality);
                _EnemyGroup.enemyLV = iEnemyGroups.enemyLV;
                _EnemyGroup.enemyStar = iEnemyGroups.enemyStar;
                //怪物 8 大 強化類型資料
                _EnemyGroup.EliteData = iEnemyGroups.lineupID.enemyType_2;
                _EnemyGroup.enemyPowerRate = iEnemyGroups.enemy2PowerCoef;
                break;
            case 2:
                _EnemyGroup.enemyID = GetRealMainID(iEnemyGroups.lineupID.enemyID_3, iEnemyGroups.lineupID.enemyQuality_3, iEnemyGroups.enemyQuality);
                _EnemyGroup.enemyLV = iEnemyGroups.enemyLV;
                _EnemyGroup.enemyStar = iEnemyGroups.enemyStar;
                //怪物 8 大 強化類型資料
                _EnemyGroup.EliteData = iEnemyGroups.lineupID.enemyType_3;
                _EnemyGroup.enemyPowerRate = iEnemyGroups.enemy3PowerCoef;
                break;
            case 3:
                _EnemyGroup.enemyID = GetRealMainID(iEnemyGroups.lineupID.enemyID_4, iEnemyGroups.lineupID.enemyQuality_4, iEnemyGroups.enemyQuality);
                _EnemyGroup.enemyLV = iEnemyGroups.enemyLV;
                _EnemyGroup.enemyStar = iEnemyGroups.enemyStar;
                //怪物 8 大 強化類型資料
                _EnemyGroup.EliteData = iEnemyGroups.lineupID.enemyType_4;
                _EnemyGroup.enemyPowerRate = iEnemyGroups.enemy4PowerCoef;
                break;
            case 4:
                _EnemyGroup.enemyID = GetRealMainID(iEnemyGroups.lineupID.enemyID_5, iEnemyGroups.lineupID.enemyQuality_5, iEnemyGroups.enemyQuality);
                _EnemyGroup.enemyLV = iEnemyGroups.enemyLV;
                _EnemyGroup.enemyStar = iEnemyGroups.enemyStar;
                //怪物 8 大 強化類型資料
                _EnemyGroup.EliteData = iEnemyGroups.lineupID.enemyType_5;
                _EnemyGroup.enemyPowerRate = iEnemyGroups.enemy5PowerCoef;
                break;
            // Any other position leaves enemyID at its default 0, so the check below returns null.
            default:
                break;
        }
        // An ID of 0 or below, whether unset or -1 from GetRealMainID, means no monster stands at
        // this position.
        if (_EnemyGroup != null && _EnemyGroup.enemyID > 0)
        {
            return _EnemyGroup;
        }

        return null;
    }

    /// <summary>
    /// Adds the lineup quality to the base ID, or else the group quality, or else keeps the base ID
    /// unchanged. Examples: (1000, 3, 2) gives 1003, (1000, 0, 2) gives 1002, (1000, 0, 0) gives
    /// 1000, and a base of 0 or below gives -1.
    /// </summary>
    public int GetRealMainID(int iDefMainId, int iLineUpQ, int iGroupQ)
    {
        int _ret = -1;

        // A missing base ID short-circuits to -1, so no quality offset can turn an empty slot into
        // a valid ID.
        if (iDefMainId <= 0) return _ret;

        if (iLineUpQ > 0)
        {
            _ret = iDefMainId + iLineUpQ;
        }
        else if (iGroupQ > 0)
        {
            _ret = iDefMainId + iGroupQ;
        }
        else
        {
            _ret = iDefMainId;
        }
        return _ret;
    }
    #endregion

    #region 工具戰力計算
    /// <summary>
    /// 工具戰力計算用
    /// </summary>
    ///<param name="iPlayer">玩家RoleMain</param>
    ///<param name="iEnemy">敵方RoleMain</param>
    ///<param name="iCallback">Callback</param>
    public void InitBattleValueForTool(RoleMain[] iPlayer, Dictionary<byte, RoleMain[]> iEnemy, Action<bool, RoleMain[], Dictionary<byte, RoleMain[]>> iCallback)
    {
        // The tool path works on the caller's objects directly: players are not cloned, and the
        // same arrays are handed to the callback after being rewritten.
        foreach (var _player in iPlayer)
        {
            if (_player != null)
            {
                // Players get no power rate (the default -1), so their stats are unscaled.
                InitRoleInfo(_player);
            }
        }

        Dictionary<byte, RoleMain[]> _Enemy = iEnemy;

        // Every enemy in every wave is recalculated with its own stored ExtraPowerRate, so scaling
        // set when the enemy was built is applied again.
        foreach (var key in _Enemy.Keys)
        {
            foreach (var item in _Enemy[key])
            {
                InitRoleInfo(item, item.ExtraPowerRate);
            }
        }


        // Success needs a callback, a non-empty player array and at least one wave key; an empty
        // wave array still counts as a key.
        if (iCallback != null && iPlayer.Length != 0 && _Enemy.Count != 0)
        {
            iCallback(true, iPlayer, _Enemy);
        }
        else if (iCallback != null)
        {
            iCallback(false, iPlayer, _Enemy);
        }
    }
    #endregion

    #region 初始化RoleMain相關參數 各場景計算戰力的前置作業
    /// <summary>
    /// 角色介面重新計算: the battle numbers and the cached power are worked out again.
    /// </summary>
    public void InitRoleInfo(RoleMain iRoleMain, Global_CalculateBV_FromGetController.eGetType_ForLeaderCalculate ieGetType)
    {
        if (iRoleMain == null) { return; }
        // The cached power is set to -1 before the stats are rebuilt, and GetRolesPower runs only
        // after InitRoleInfo, so it reads the fresh battle numbers.
        iRoleMain.RolePower = -1;
        // Uses the role's own ExtraPowerRate, so enemy scaling set when the role was built is kept
        // on recalculation.
        InitRoleInfo(iRoleMain, iRoleMain.ExtraPowerRate);
        BattleValueInterFace.GetRolesPower(iRoleMain);
    }

    /// <summary>
    /// Recomputes every BattleNumber total of a role in place. iPowerRate is in ten-thousandths;
    /// the default -1, or any value of 0 or below, means no scaling. A null role is ignored.
    /// </summary>
    public void InitRoleInfo(RoleMain iRoleMain, int iPowerRate = -1)
    {
        if (iRoleMain != null)
        {
            float power_rate = 1;
            // Example: 15000 gives a power_rate of 1.5, so a 4000 HP total becomes
            // FloatToInt(6000). Only HP, the two attacks, the two defences and base damage are
            // multiplied; rates, resistances and reductions are not.
            if (iPowerRate > 0)
            {
                power_rate = (float)(iPowerRate) / BattleValueFormula.ValuePercent;
                if (power_rate <= 0)
                {
                    power_rate = 1;
                }
            }
            // Runs before any stat is read, so whatever it updates on the role is seen by every
            // destiny lookup in the formulas below.
            Singleton<RoleMainModule>.Ins.CheckRoleDestinyForSkill(iRoleMain, true);

            //總血量
            iRoleMain.GetBattleNumber().TotalHP = BattleFormula.FloatToInt( GetTotalRoleHP(iRoleMain) * power_rate);
            //總物攻
            iRoleMain.GetBattleNumber().TotalPhysicalAtk = BattleFormula.FloatToInt(GetTotalPhysicalAtk(iRoleMain) * power_rate);
            //總法攻
            iRoleMain.GetBattleNumber().TotalMagicAtk = BattleFormula.FloatToInt(GetTotalMagicAtk(iRoleMain) * power_rate);
            //總物防
            iRoleMain.GetBattleNumber().TotalPhyDef = BattleFormula.FloatToInt(GetTotalPhyDef(iRoleMain) * power_rate);
            //總法防
            iRoleMain.GetBattleNumber().TotalMagDef = BattleFormula.FloatToInt(GetTotalMagDef(iRoleMain) * power_rate);

            //總傷害加成
            iRoleMain.GetBattleNumber().TotalDmgAmp = GetTotalDmgAmp(iRoleMain);
            //總傷害減免
            iRoleMain.GetBattleNumber().TotalDmgRdc = GetTotalDmgRdc(iRoleMain);
            //總物理傷害減免
            iRoleMain.GetBattleNumber().TotalPhyDmgRdc = GetTotalPhyDmgRdc(iRoleMain);
            //總魔法傷害減免
            iRoleMain.GetBattleNumber().TotalMagDmgRdc = GetTotalMagDmgRdc(iRoleMain);

            //總元素攻擊
            iRoleMain.GetBattleNumber().TotalWaterElemAtk = GetTotalElemAtk(iRoleMain, ePropertyTypeData.waterAtk_per);
            // Each element total is a plain sum of role, equipment, destiny and goddess values
            // over ValuePercent; role 500 plus equipment 300 gives 0.08.
            iRoleMain.GetBattleNumber().TotalEarthElemAtk = GetTotalElemAtk(iRoleMain, ePropertyTypeData.earthAtk_per);
            iRoleMain.GetBattleNumber().TotalWindElemAtk = GetTotalElemAtk(iRoleMain, ePropertyTypeData.windAtk_per);
            iRoleMain.GetBattleNumber().TotalFireElemAtk = GetTotalElemAtk(iRoleMain, ePropertyTypeData.fireAtk_per);
            iRoleMain.GetBattleNumber().TotalLightElemAtk = GetTotalElemAtk(iRoleMain, ePropertyTypeData.lightAtk_per);
            iRoleMain.GetBattleNumber().TotalDarkElemAtk = GetTotalElemAtk(iRoleMain, ePropertyTypeData.darkAtk_per);
            //總元素抗性
            iRoleMain.GetBattleNumber().TotalWaterElemRes = GetTotalElemRes(iRoleMain, ePropertyTypeData.waterRes_per);
            // Resistances follow the same sum, with the role's share read from the element's
            // Def_per fields.
            iRoleMain.GetBattleNumber().TotalEarthElemRes = GetTotalElemRes(iRoleMain, ePropertyTypeData.earthRes_per);
            iRoleMain.GetBattleNumber().TotalWindElemRes = GetTotalElemRes(iRoleMain, ePropertyTypeData.windRes_per);
            iRoleMain.GetBattleNumber().TotalFireElemRes = GetTotalElemRes(iRoleMain, ePropertyTypeData.fireRes_per);
            iRoleMain.GetBattleNumber().TotalLightElemRes = GetTotalElemRes(iRoleMain, ePropertyTypeData.lightRes_per);
            iRoleMain.GetBattleNumber().TotalDarkElemRes = GetTotalElemRes(iRoleMain, ePropertyTypeData.darkRes_per);

            //總命中能力
            iRoleMain.GetBattleNumber().TotalHit = GetTotalHit(iRoleMain);
            //總回避能力
            iRoleMain.GetBattleNumber().TotalDDg = GetTotalDDg(iRoleMain);
            //總暴擊能力
            iRoleMain.GetBattleNumber().TotalCrit = GetTotalCrit(iRoleMain);
            //總暴擊傷害能力
            iRoleMain.GetBattleNumber().TotalCritAmp = GetTotalCritAmp(iRoleMain);

            //總屬防
            iRoleMain.GetBattleNumber().TotalPhyDefPen = GetTotalDefPen(iRoleMain, ePropertyTypeData.pDefPen_per);
            // Magic penetration uses the mDefPen_per property through the same GetTotalDefPen path
            // as physical.
            iRoleMain.GetBattleNumber().TotalMagDefPen = GetTotalDefPen(iRoleMain, ePropertyTypeData.mDefPen_per);

            //總格擋機率
            iRoleMain.GetBattleNumber().TotalBlk = GetTotalBlk(iRoleMain);
            //總格擋降低率
            iRoleMain.GetBattleNumber().TotalBlkRdc = GetTotalBlkRdc(iRoleMain);

            //總治療能力
            iRoleMain.GetBattleNumber().TotalHealAmp = GetTotalHealAmp(iRoleMain);
            //總魔力能力
            iRoleMain.GetBattleNumber().TotalManaAmp = GetTotalManaAmp(iRoleMain);
            //總行動速度
            iRoleMain.GetBattleNumber().TotalAtkSpeed = GetTotalAtkSpeed(iRoleMain);
            //總行動和速度
            iRoleMain.GetBattleNumber().TotalAtkAddSpeed = GetTotalAtkAddSpeed(iRoleMain);
            //總體力回復
            iRoleMain.GetBattleNumber().TotalHPRcv = GetTotalHPRcv(iRoleMain);
            //總魔力回復
            iRoleMain.GetBattleNumber().TotalMPRcv = GetTotalMPRcv(iRoleMain);
            //總控場減免 ( ccRes ) --> 改技能ccRes減免
            iRoleMain.GetBattleNumber().TotalCCRdc = GetTotalCCRdc(iRoleMain);
            //總CD時間 ( cdHaste ) --> 改技能cooldownHas
            iRoleMain.GetBattleNumber().TotalCDHaste = GetTotalCDHaste(iRoleMain);
            //總基礎傷害(baseDmg) 魔神系統藥水本領
            iRoleMain.GetBattleNumber().TotalBaseDmg = BattleFormula.FloatToInt(GetTotalBaseDmg(iRoleMain) * power_rate);

            //總德魯傷通抗性
            //改抓總體數值，不然裡面有乘上 power rates
            iRoleMain.GetBattleNumber().TotalccTimeRes = GetTotalCCTimeRdc(iRoleMain);

            //精靈附加數值計算
            iRoleMain.GetBattleNumber().TotalStarPlus = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.roleStarPlus) / BattleValueFormula.ValuePercent;


        }

    }
    #endregion

    #region 總血量
    /// <summary>
    /// 總血量 =( 成長係數 1 + 裝備係數 1 + 宿命係數 1 + 宿命系統係數 +魔神係數 1 ) * 成長資質 + 固定值
    /// </summary>
    public int GetTotalRoleHP(RoleMain iRoleMain)
    {
        // A null role yields 0 HP rather than an exception.
        int result = 0;
        if (iRoleMain == null) return result;
        //成長資質
        int _GrowthAptitude = iRoleMain.GetGrowValue(eGrowAbility.HP);
        //裝備係數
        int _EquipCoefficient = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.hpMax_per);
        //宿命係數
        int _DestinyCoefficient = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.hpMax_per);
        //造型係數
        int _ModelingCoefficient = GetCostomsForTypeValue(iRoleMain, ePropertyTypeData.hpMax_per);
        //星盤係數
        int _StarPlateCoefficient = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.hpMax_per);
        //魔神係數
        int _GodCoefficient = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.hpMax_per);
        //宿命系統係數 (目前沒有作用)
        int _DestinyHallCoefficient = 0;


        // Fixed values come from equipment, gems, costumes and destinies; astrolabe and goddess
        // buffs only feed the percentage part.
        int _EquipFixedValue = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.hpMax);
        int _GemFixedValue = GetGemForTypeValue(iRoleMain, ePropertyTypeData.hpMax);
        int _ModelingFixedValue = GetCostomsForTypeValue(iRoleMain, ePropertyTypeData.hpMax);
        int _DestinyFixedValue = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.hpMax);
        //相加係數
        float _AddCoefficient = BattleFormula.Add_Formula(new List<int>() { _EquipCoefficient, _DestinyCoefficient, _ModelingCoefficient, _StarPlateCoefficient, _GodCoefficient, _DestinyHallCoefficient }) / BattleValueFormula.ValuePercent;

        // Example: with growth 5000, percentage sources that Add_Formula combines to 2000 (0.2),
        // and fixed values totalling 300, the result is floor(5000 × 1.2 + 300) = 6300.
        result = Mathf.FloorToInt(_GrowthAptitude * (1 + _AddCoefficient) + _EquipFixedValue + _GemFixedValue + _ModelingFixedValue + _DestinyFixedValue);

        return result;
    }
    #endregion

    #region 總物攻
    /// <summary>
    /// 總物攻 =( 成長係數 2 + 裝備係數 2 + 宿命系統係數 2 + 宿命係數 2 + 魔神系數 2 ) * 成長資質 + 固定值
    /// </summary>
    public int GetTotalPhysicalAtk(RoleMain iRoleMain)
    {
        // Callers must pass a non-null role, since GetGrowValue is called on it directly. Unlike
        // HP, the goddess buff is not part of this percentage list.
        int result = 0;
        //成長資質
        int _GrowthAptitude = iRoleMain.GetGrowValue(eGrowAbility.physicalAtk);
        //裝備係數
        int _EquipCoefficient = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.pAtk_per);
        //造型係數
        int _ModelingCoefficient = GetCostomsForTypeValue(iRoleMain, ePropertyTypeData.pAtk_per);
        //星盤係數
        int _StarPlateCoefficient = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.pAtk_per);
        //宿命系統係數
        int _DestinyHallCoefficient = 0;
        //宿命係數
        int _DestinyCoefficient = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.pAtk_per);


        // Flat physical attack from equipment, gems, costumes and destinies is added after the
        // percentage multiplier, so it is never scaled by it.
        int _EquipFixedValue = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.pAtk);
        int _GemFixedValue = GetGemForTypeValue(iRoleMain, ePropertyTypeData.pAtk);
        int _ModelingFixedValue = GetCostomsForTypeValue(iRoleMain, ePropertyTypeData.pAtk);
        int _DestinyFixedValue = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.pAtk);
        //相加係數
        float _AddCoefficient = BattleFormula.Add_Formula(new List<int>() { _EquipCoefficient, _ModelingCoefficient, _StarPlateCoefficient, _DestinyHallCoefficient, _DestinyCoefficient }) / BattleValueFormula.ValuePercent;

        // Mathf.FloorToInt drops the fraction, so 1234.9 becomes 1234; any power rate is applied
        // afterwards in InitRoleInfo.
        result = Mathf.FloorToInt(_GrowthAptitude * (1 + _AddCoefficient) + _EquipFixedValue + _GemFixedValue + _ModelingFixedValue + _DestinyFixedValue);

        return result;
    }
    #endregion

    #region 總法攻
    /// <summary>
    /// 總法攻 =( 成長係數 3 + 裝備係數 3 + 宿命系統係數 3 + 宿命係數 3 + 魔神係數 3 ) * 法攻成長值 + 固定值
    /// </summary>
    public int GetTotalMagicAtk(RoleMain iRoleMain)
    {
        // Same shape as physical attack, with the magic-attack growth value and mAtk properties;
        // callers must pass a non-null role.
        int result = 0;
        //成長資質
        int _GrowthAptitude = iRoleMain.GetGrowValue(eGrowAbility.magicAtkGrow);
        //裝備係數
        int _EquipCoefficient = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.mAtk_per);
        //造型係數
        int _ModelingCoefficient = GetCostomsForTypeValue(iRoleMain, ePropertyTypeData.mAtk_per);
        //星盤係數
        int _StarPlateCoefficient = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.mAtk_per);
        //宿命系統係數
        int _DestinyHallCoefficient = 0;
        //宿命係數
        int _DestinyCoefficient = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.mAtk_per);


        // Fixed magic attack from the four flat sources, added after the percentage multiplier.
        int _EquipFixedValue = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.mAtk);
        int _GemFixedValue = GetGemForTypeValue(iRoleMain, ePropertyTypeData.mAtk);
        int _ModelingFixedValue = GetCostomsForTypeValue(iRoleMain, ePropertyTypeData.mAtk);
        int _DestinyFixedValue = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.mAtk);
        //相加係數
        float _AddCoefficient = BattleFormula.Add_Formula(new List<int>() { _EquipCoefficient, _ModelingCoefficient, _StarPlateCoefficient, _DestinyHallCoefficient, _DestinyCoefficient }) / BattleValueFormula.ValuePercent;

        // Growth 3000 with percentages worth 0.1 and flat 150 gives floor(3000 × 1.1 + 150) =
        // 3450.
        result = Mathf.FloorToInt(_GrowthAptitude * (1 + _AddCoefficient) + _EquipFixedValue + _GemFixedValue + _ModelingFixedValue + _DestinyFixedValue);
        return result;
    }
    #endregion

    #region 總物防
    /// <summary>
    /// 總物防 =( 成長係數 4 + 裝備係數 4 + 宿命系統係數 4 + 宿命係數 4 + 魔神系數 4 ) * 物防成長值 + 固定值
    /// </summary>
    public int GetTotalPhyDef(RoleMain iRoleMain)
    {
        // Same shape as the attack formulas, using pDef properties. GetStatPhyDmgRdc calls this
        // again, so the reduction follows the unscaled total.
        int result = 0;
        //成長資質
        int _GrowthAptitude = iRoleMain.GetGrowValue(eGrowAbility.physicalDefGrow);
        //裝備係數
        int _EquipCoefficient = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.pDef_per);
        //造型係數
        int _ModelingCoefficient = GetCostomsForTypeValue(iRoleMain, ePropertyTypeData.pDef_per);
        //星盤係數
        int _StarPlateCoefficient = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.pDef_per);
        //宿命系統係數
        int _DestinyHallCoefficient = 0;
        //宿命係數
        int _DestinyCoefficient = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.pDef_per);


        // Fixed physical defence from equipment, gems, costumes and destinies.
        int _EquipFixedValue = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.pDef);
        int _GemFixedValue = GetGemForTypeValue(iRoleMain, ePropertyTypeData.pDef);
        int _ModelingFixedValue = GetCostomsForTypeValue(iRoleMain, ePropertyTypeData.pDef);
        int _DestinyFixedValue = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.pDef);
        //相加係數
        float _AddCoefficient = BattleFormula.Add_Formula(new List<int>() { _EquipCoefficient, _ModelingCoefficient, _StarPlateCoefficient, _DestinyHallCoefficient, _DestinyCoefficient }) / BattleValueFormula.ValuePercent;

        // Floors growth × (1 + percentage) plus the flat values.
        result = Mathf.FloorToInt(_GrowthAptitude * (1 + _AddCoefficient) + _EquipFixedValue + _GemFixedValue + _ModelingFixedValue + _DestinyFixedValue);
        return result;
    }
    #endregion

    #region 總法防
    /// <summary>
    /// 總法防 =( 成長係數 5 + 裝備係數 5 + 宿命系統係數 5 + 宿命係數 5 + 魔神系數 5 ) * 法防成長值 + 固定值
    /// </summary>
    public int GetTotalMagDef(RoleMain iRoleMain)
    {
        // Same shape as physical defence, using mDef properties; GetStatMagDmgRdc reuses this
        // unscaled total.
        int result = 0;
        //成長資質
        int _GrowthAptitude = iRoleMain.GetGrowValue(eGrowAbility.magicDefGrow);
        //裝備係數
        int _EquipCoefficient = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.mDef_per);
        //造型係數
        int _ModelingCoefficient = GetCostomsForTypeValue(iRoleMain, ePropertyTypeData.mDef_per);
        //星盤係數
        int _StarPlateCoefficient = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.mDef_per);
        //宿命系統係數
        int _DestinyHallCoefficient = 0;
        //宿命係數
        int _DestinyCoefficient = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.mDef_per);


        // Fixed magic defence from the four flat sources.
        int _EquipFixedValue = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.mDef);
        int _GemFixedValue = GetGemForTypeValue(iRoleMain, ePropertyTypeData.mDef);
        int _ModelingFixedValue = GetCostomsForTypeValue(iRoleMain, ePropertyTypeData.mDef);
        int _DestinyFixedValue = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.mDef);
        //相加係數
        float _AddCoefficient = BattleFormula.Add_Formula(new List<int>() { _EquipCoefficient, _ModelingCoefficient, _StarPlateCoefficient, _DestinyHallCoefficient, _DestinyCoefficient }) / BattleValueFormula.ValuePercent;

        // Floors growth × (1 + percentage) plus the flat values.
        result = Mathf.FloorToInt(_GrowthAptitude * (1 + _AddCoefficient) + _EquipFixedValue + _GemFixedValue + _ModelingFixedValue + _DestinyFixedValue);
        return result;
    }
    #endregion

    #region Special - dmgAmp
    /// <summary>
    /// dmgAmp ( 運算流程不一樣 )
    /// </summary>
    public float GetTotalDmgAmp(RoleMain iRoleMain)
    {
        //宿命
        float sum_destiny_dmgAmp = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.dmgAmp) / BattleValueFormula.ValuePercent;
        //裝備
        float sum_equip_dmgAmp = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.dmgAmp) / BattleValueFormula.ValuePercent;
        //魔神 
        float sum_god_dmgAmp = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.dmgAmp) / BattleValueFormula.ValuePercent;
        //宿命系統
        float sum_destiny_sys_dmgAmp = 0;

        // Destiny, equipment and goddess values are each divided by ValuePercent before
        // Mulit_Add_Formula combines them; role data and astrolabe play no part, and there is no
        // null guard, so the role must be non-null.
        float sum_all = BattleFormula.Mulit_Add_Formula(new List<float>() { sum_destiny_dmgAmp, sum_equip_dmgAmp, sum_god_dmgAmp, sum_destiny_sys_dmgAmp });

        return sum_all;
    }
    #endregion

    #region 傷害減免
    /// <summary>
    /// Special - dmgRdc，總傷害減免
    /// </summary>
    public float GetTotalDmgRdc(RoleMain iRoleMain)
    {
        float result = 0;
        // A null role gives 0 reduction.
        if (iRoleMain == null) return result;
        //系統提供
        result = GetSysDmgRdc(iRoleMain);
        return result;
    }

    /// <summary>
    /// 物理，總傷害減免
    /// </summary>
    public float GetTotalPhyDmgRdc(RoleMain iRoleMain)
    {
        float result = 0;
        // Physical reduction comes only from the defence-based part; no flat system reduction is
        // added.
        if (iRoleMain == null) return result;
        //系統提供
        result = GetStatPhyDmgRdc(iRoleMain);
        return result;
    }

    /// <summary>
    /// 系統提供 Special - dmgRdc ( 運算流程不一樣 )
    /// </summary>
    private float GetSysDmgRdc(RoleMain iRoleMain)
    {
        // Same sources and combination as GetTotalDmgAmp, but reading the dmgRdc property.
        float result = 0;
        //宿命
        float sum_destiny_dmgRdc = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.dmgRdc) / BattleValueFormula.ValuePercent;
        //裝備
        float sum_equip_dmgRdc = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.dmgRdc) / BattleValueFormula.ValuePercent;
        //魔神
        float sum_god_dmgRdc = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.dmgRdc) / BattleValueFormula.ValuePercent;
        //宿命系統
        float sum_destiny_sys_dmgRdc = 0;

        // The destiny-system term is 0, so only destiny, equipment and goddess values take part.
        float sum_all = BattleFormula.Mulit_Add_Formula(new List<float>() { sum_destiny_dmgRdc, sum_equip_dmgRdc, sum_god_dmgRdc, sum_destiny_sys_dmgRdc });

        result = sum_all;
        return result;
    }

    /// <summary>
    /// 物理狀態(屬防)傷害減免
    /// </summary>
    private float GetStatPhyDmgRdc(RoleMain iRoleMain)
    {
        float result = 0;
        if (iRoleMain == null) return result;
        // Uses the unscaled physical defence total, so an enemy power rate that raised TotalPhyDef
        // does not change this reduction.
        float sum_total_PhyDef = GetTotalPhyDef(iRoleMain);
        // The defence is scaled against the role level by Diminishing_Return_Formula, so the same
        // defence gives a different reduction at a different level.
        result = BattleFormula.Diminishing_Return_Formula(sum_total_PhyDef, iRoleMain.Level);
        return result;

    }
    #endregion

    #region 魔法傷害減免
    /// <summary>
    /// 魔法，總傷害減免
    /// </summary>
    public float GetTotalMagDmgRdc(RoleMain iRoleMain)
    {
        float result = 0;
        // A null role gives 0 reduction.
        if (iRoleMain == null) return result;
        //系統提供
        result = GetStatMagDmgRdc(iRoleMain);
        return result;
    }

    /// <summary>
    /// 魔法狀態(法防)傷害減免
    /// </summary>
    private float GetStatMagDmgRdc(RoleMain iRoleMain)
    {
        float result = 0;
        if (iRoleMain == null) return result;
        // Uses the unscaled magic defence total, as the physical counterpart does.
        float sum_total_MagDef = GetTotalMagDef(iRoleMain);
        // Scaled against the role level, mirroring the physical reduction.
        result = BattleFormula.Diminishing_Return_Formula(sum_total_MagDef, iRoleMain.Level);
        return result;

    }
    #endregion

    #region GetTotalElemAtk
    /// <summary>
    /// 總元素攻擊
    /// </summary>
    public float GetTotalElemAtk(RoleMain iRoleMain, ePropertyTypeData iPropertyType)
    {
        float result = 0;
        // Only the system part counts for elements; the existing comment notes there is no state
        // part.
        if (iRoleMain == null) return result;
        //系統提供
        float sys_Atk = GetSysElemAtk(iRoleMain, iPropertyType);
        //元素不被遊戲系統化，所以沒有狀態提供

        result = sys_Atk;
        return result;
    }

    /// <summary>
    /// 系統提供 ( 運算流程不一樣 )
    /// </summary>
    private float GetSysElemAtk(RoleMain iRoleMain, ePropertyTypeData iPropertyType)
    {
        float result = 0;
        // Each source is divided by ValuePercent separately and the parts are simply added, with
        // no Add_Formula step.
        if (iRoleMain == null) return result;
        //角色提供
        float RoleDataSetting = GetRoleForTypeValue(iRoleMain, iPropertyType) / BattleValueFormula.ValuePercent;
        //裝備
        float sum_equip_data = GetEquipForTypeValue(iRoleMain, iPropertyType) / BattleValueFormula.ValuePercent;
        //宿命
        float sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), iPropertyType) / BattleValueFormula.ValuePercent;
        //魔神
        float sum_god_data = GetGoddessForTypeValue(iRoleMain, iPropertyType) / BattleValueFormula.ValuePercent;
        //宿命系統
        float sum_destiny_sys_data = 0;

        // Role 1000, equipment 500 and destiny 0 give 0.1 + 0.05 = 0.15.
        result = RoleDataSetting + sum_equip_data + sum_destiny_data + sum_god_data + sum_destiny_sys_data;
        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatElemAtk(RoleMain iRoleMain, ePropertyTypeData iPropertyType)
    {
        // The raw equipment value, not divided by ValuePercent, goes through the level-based
        // diminishing formula.
        float result = 0;
        if (iRoleMain == null) return result;
        //裝備
        float sum_equip_data = GetEquipForTypeValue(iRoleMain, iPropertyType);
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);

        return result;

    }
    #endregion

    #region GetTotalElemRes
    /// <summary>
    /// 總元素抗性
    /// </summary>
    public float GetTotalElemRes(RoleMain iRoleMain, ePropertyTypeData iPropertyType)
    {
        float result = 0;
        // A null role gives 0 resistance.
        if (iRoleMain == null) return result;
        //系統提供
        float sys_res = GetSysElemRes(iRoleMain, iPropertyType);
        //元素不被遊戲系統化，所以沒有狀態提供

        result = sys_res;
        return result;
    }

    /// <summary>
    /// 系統提供 ( 運算流程不一樣 )
    /// </summary>
    private float GetSysElemRes(RoleMain iRoleMain, ePropertyTypeData iPropertyType)
    {
        float result = 0;
        // Same four-source sum as element attack, with the role's part read from the matching
        // Def_per field.
        if (iRoleMain == null) return result;
        //角色提供
        float RoleDataSetting = GetRoleForTypeValue(iRoleMain, iPropertyType) / BattleValueFormula.ValuePercent;
        //裝備
        float sum_equip_data = GetEquipForTypeValue(iRoleMain, iPropertyType) / BattleValueFormula.ValuePercent;
        //宿命
        float sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), iPropertyType) / BattleValueFormula.ValuePercent;
        //魔神
        float sum_god_data = GetGoddessForTypeValue(iRoleMain, iPropertyType) / BattleValueFormula.ValuePercent;
        //宿命系統
        float sum_destiny_sys_data = 0;

        // Role 800 plus goddess 200 gives 0.08 + 0.02 = 0.1.
        result = RoleDataSetting + sum_equip_data + sum_destiny_data + sum_god_data + sum_destiny_sys_data;

        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatElemRes(RoleMain iRoleMain, ePropertyTypeData iPropertyType)
    {
        // Equipment-only resistance scaled against the role level, without dividing by
        // ValuePercent first.
        float result = 0;
        if (iRoleMain == null) return result;
        //裝備
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, iPropertyType);
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);

        return result;
    }
    #endregion

    #region GetTotalHit
    /// <summary>
    /// 總命中能力 
    /// </summary>
    public float GetTotalHit(RoleMain iRoleMain)
    {
        float result = 0;
        // A null role gives 0 hit.
        if (iRoleMain == null) return result;
        //系統提供
        float sys_hit = GetSysHit(iRoleMain);
        //狀態提供
        float stat_hit = GetStatHit(iRoleMain);

        // The system and state parts are simply added here, unlike dodge, which uses
        // Mulit_Add_Formula.
        result = sys_hit + stat_hit;
        return result;
    }

    /// <summary>
    /// 系統提供
    /// </summary>
    private float GetSysHit(RoleMain iRoleMain)
    {
        // Hit percentages come from role data, destiny, astrolabe and goddess; equipment hit_per
        // is not read here.
        float result = 0;
        //角色提供
        int sum_roleData_equipDmg = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.hit_per);
        //宿命系統
        int sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.hit_per);
        //星盤
        int sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.hit_per);
        //魔神
        int sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.hit_per);

        // The four integer values are combined and then divided by ValuePercent, so a combined
        // 1500 becomes 0.15.
        result = BattleFormula.Add_Formula(new List<int>() { sum_roleData_equipDmg, sum_destiny_data, sum_whole_data, sum_god_data }) / BattleValueFormula.ValuePercent;

        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatHit(RoleMain iRoleMain)
    {
        // Flat hit from equipment and gems feeds the level-based diminishing formula; it is not
        // divided by ValuePercent.
        float result = 0;
        //裝備 
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.hit) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.hit);

        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);

        return result;
    }
    #endregion

    #region GetTotalDDg
    /// <summary>
    /// 總回避能力
    /// </summary>
    public float GetTotalDDg(RoleMain iRoleMain)
    {
        float result = 0;
        // A null role gives 0 dodge.
        if (iRoleMain == null) return result;
        //系統提供
        float sys_ddg = GetSysDDg(iRoleMain);
        //狀態提供
        float stat_ddg = GetStatDDg(iRoleMain);

        // Dodge combines its two parts with Mulit_Add_Formula, where hit, crit and block add
        // theirs.
        result = BattleFormula.Mulit_Add_Formula(new List<float>() { sys_ddg, stat_ddg });
        return result;
    }

    /// <summary>
    /// 系統提供  ( 運算流程不一樣 )
    /// </summary>
    private float GetSysDDg(RoleMain iRoleMain)
    {
        // Each of the four sources is divided by ValuePercent before being combined, so the
        // combiner receives fractions such as 0.05.
        float result = 0;
        //角色提供
        float sum_roleData_equipDmg = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.ddg_per) / BattleValueFormula.ValuePercent;
        //宿命
        float sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.ddg_per) / BattleValueFormula.ValuePercent;
        //星盤
        float sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.ddg_per) / BattleValueFormula.ValuePercent;
        //魔神
        float sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.ddg_per) / BattleValueFormula.ValuePercent;

        // Role, destiny, astrolabe and goddess fractions are combined by Mulit_Add_Formula;
        // equipment ddg_per is not read.
        result = BattleFormula.Mulit_Add_Formula(new List<float>() { sum_roleData_equipDmg, sum_destiny_data, sum_whole_data, sum_god_data });

        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatDDg(RoleMain iRoleMain)
    {
        float result = 0;
        //裝備 
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.ddg) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.ddg);
        // Flat dodge from equipment and gems is scaled against the role level.
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);

        return result;

    }
    #endregion

    #region GetTotalCrit
    /// <summary>
    /// 總暴擊能力
    /// </summary>
    public float GetTotalCrit( RoleMain iRoleMain )
    {
        float result = 0;
        // A null role gives 0 crit.
        if ( iRoleMain == null ) return result;
        //系統提供
        float sys_crit = GetSysCrit( iRoleMain );
        //狀態提供
        float stat_crit = GetStatCrit( iRoleMain );

        result = sys_crit + stat_crit;
        return result;
    }

    /// <summary>
    /// 系統提供
    /// </summary>
    private float GetSysCrit( RoleMain iRoleMain )
    {
        // Unlike hit, the system part of crit includes the equipment crit_per value as well as
        // role, destiny, astrolabe and goddess.
        float result = 0;
        //角色提供
        int sum_roleData_equipDmg = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.crit_per);
        //裝備
        int sum_equip = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.crit_per);
        //宿命系統
        int sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.crit_per);
        //星盤
        int sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.crit_per);
        //魔神
        int sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.crit_per);

        // Five integers are combined and then divided, so a combined 2500 becomes 0.25.
        result = BattleFormula.Add_Formula(new List<int>() { sum_roleData_equipDmg, sum_equip, sum_destiny_data, sum_whole_data, sum_god_data }) / BattleValueFormula.ValuePercent;

        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatCrit(RoleMain iRoleMain)
    {
        float result = 0;
        //裝備 
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.crit) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.crit);

        // Flat crit from equipment and gems is scaled against the role level.
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);

        return result;
    }
    #endregion

    #region GetTotalCritAmp
    /// <summary>
    /// 總暴擊傷害能力
    /// </summary>
    public float GetTotalCritAmp( RoleMain iRoleMain )
    {
        float result = 0;
        // A null role gives 0 crit damage.
        if ( iRoleMain == null ) return result;
        //系統提供
        float sys_critAmp = GetSysCritAmp( iRoleMain );
        //狀態提供
        float stat_critAmp = GetStatCritAmp( iRoleMain );

        result = sys_critAmp + stat_critAmp;
        return result;
    }

    /// <summary>
    /// 系統提供
    /// </summary>
    private float GetSysCritAmp( RoleMain iRoleMain )
    {
        float result = 0;
        //角色提供
        int sum_roleData_equipDmg = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.critDmg_per);
        //裝備
        int sum_equip = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.critDmg_per);
        //宿命系統
        int sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.critDmg_per);
        //星盤
        int sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.critDmg_per);
        //魔神
        int sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.critDmg_per);

        // Role, equipment, destiny, astrolabe and goddess critDmg_per values, combined and divided
        // by ValuePercent.
        result = BattleFormula.Add_Formula(new List<int>() { sum_roleData_equipDmg, sum_equip, sum_destiny_data, sum_whole_data, sum_god_data }) / BattleValueFormula.ValuePercent;
        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatCritAmp(RoleMain iRoleMain)
    {
        float result = 0;
        //裝備 
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.critAmp) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.critAmp);

        // Flat critAmp from equipment and gems is scaled against the role level.
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);
        return result;
    }
    #endregion

    #region GetTotalDefPen
    /// <summary>
    /// 總屬防
    /// </summary>
    public float GetTotalDefPen(RoleMain iRoleMain, ePropertyTypeData iPropertyType)
    {
        float result = 0;
        // A null role gives 0 penetration.
        if (iRoleMain == null) return result;
        // The flat part adds gems to equipment, both read with the same property type passed in.
        int equip_fix_value = GetEquipForTypeValue(iRoleMain, iPropertyType) + GetGemForTypeValue(iRoleMain, iPropertyType);
        // The same equipment property is read again and divided by ValuePercent for the directly
        // added part; with equipment 200 and no gems, that part is 0.02.
        float equip_per_value = GetEquipForTypeValue(iRoleMain, iPropertyType) / BattleValueFormula.ValuePercent;
        //ep: 3600(白板+ equip_fix_value 200) + 800 牌子 (stat)
        result = BattleFormula.Diminishing_Return_Formula(equip_fix_value, iRoleMain.Level) + equip_per_value;
        // The result is the level-scaled flat value plus the ValuePercent share of the equipment
        // value.
        return result;
    }
    #endregion

    #region GetTotalBlk
    /// <summary>
    /// 總格擋機率
    /// </summary>
    public float GetTotalBlk( RoleMain iRoleMain )
    {
        float result = 0;
        // A null role gives 0 block.
        if ( iRoleMain == null ) return result;
        //系統提供
        float sys_blk = GetSysBlk( iRoleMain );
        //狀態提供
        float stat_blk = GetStatBlk( iRoleMain );

        result = sys_blk + stat_blk;
        return result;
    }

    /// <summary>
    /// 系統提供
    /// </summary>
    private float GetSysBlk( RoleMain iRoleMain )
    {
        float result = 0;
        //角色提供
        int sum_roleData_equipDmg = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.blk_per);
        //宿命系統
        int sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.blk_per);
        //星盤
        int sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.blk_per);
        //魔神
        int sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.blk_per);
        //裝備
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.blk_per);

        // Block percentages add the equipment blk_per value to role, destiny, astrolabe and
        // goddess; a combined 1000 becomes 0.1.
        result = BattleFormula.Add_Formula(new List<int>() { sum_roleData_equipDmg, sum_destiny_data, sum_whole_data, sum_god_data, sum_equip_data }) / BattleValueFormula.ValuePercent;
        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatBlk( RoleMain iRoleMain )
    {
        float result = 0;
        //裝備 
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.blk) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.blk);

        // Flat block from equipment and gems is scaled against the role level.
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);
        return result;
    }


    #endregion

    #region 總格擋降低率
    /// <summary>
    /// 總格擋降低率
    /// </summary>
    public float GetTotalBlkRdc(RoleMain iRoleMain)
    {
        float result = 0;
        // A null role gives 0.
        if (iRoleMain == null) return result;
        //系統提供
        float sys_blk = GetSysBlkRdc(iRoleMain);
        //狀態提供
        float stat_blk = GetStatBlkRdc(iRoleMain);

        result = sys_blk + stat_blk;
        return result;
    }

    /// <summary>
    /// 系統提供
    /// </summary>
    private float GetSysBlkRdc(RoleMain iRoleMain)
    {
        float result = 0;
        //角色提供
        int sum_roleData_equipDmg = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.blkRdc_per);
        //宿命系統
        int sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.blkRdc_per);
        //星盤
        int sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.blkRdc_per);
        //魔神
        int sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.blkRdc_per);
        //裝備
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.blkRdc_per);

        // Same five sources as block, reading blkRdc_per.
        result = BattleFormula.Add_Formula(new List<int>() { sum_roleData_equipDmg, sum_destiny_data, sum_whole_data, sum_god_data, sum_equip_data }) / BattleValueFormula.ValuePercent;
        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatBlkRdc(RoleMain iRoleMain)
    {
        float result = 0;
        //裝備 
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.blkRdc) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.blkRdc);

        // Flat blkRdc from equipment and gems is scaled against the role level.
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);
        return result;
    }
    #endregion

    #region GetTotalHealAmp
    /// <summary>
    /// 總治療能力
    /// </summary>
    public float GetTotalHealAmp( RoleMain iRoleMain )
    {
        float result = 0;
        // A null role gives 0 heal amplification.
        if ( iRoleMain == null ) return result;
        //系統提供
        float sys_critAmp = GetSysHealAmp( iRoleMain );
        //狀態提供
        float stat_critAmp = GetStatHealAmp( iRoleMain );

        result = sys_critAmp + stat_critAmp;
        return result;
    }

    /// <summary>
    /// 系統提供
    /// </summary>
    private float GetSysHealAmp( RoleMain iRoleMain )
    {
        float result = 0;
        //角色提供
        int sum_roleData_equipDmg = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.healAmp_per);
        //裝備
        int sum_equip = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.healAmp_per);
        //宿命系統
        int sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.healAmp_per);
        //星盤
        int sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.healAmp_per);
        //魔神
        int sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.healAmp_per);

        // Role, equipment, destiny, astrolabe and goddess healAmp_per values, combined and divided
        // by ValuePercent.
        result = BattleFormula.Add_Formula(new List<int>() { sum_roleData_equipDmg, sum_equip, sum_destiny_data, sum_whole_data, sum_god_data }) / BattleValueFormula.ValuePercent;
        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatHealAmp(RoleMain iRoleMain)
    {
        float result = 0;
        //裝備 
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.healAmp) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.healAmp);

        // Flat healAmp from equipment and gems is scaled against the role level.
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);
        return result;
    }
    #endregion

    #region GetTotalManaAmp
    /// <summary>
    /// 總魔力能力
    /// </summary>
    public float GetTotalManaAmp( RoleMain iRoleMain )
    {
        float result = 0;
        // A null role gives 0 mana amplification.
        if ( iRoleMain == null ) return result;
        //系統提供
        float sys_hit = GetSysManaAmp( iRoleMain );
        //狀態提供
        float stat_hit = GetStatManaAmp( iRoleMain );

        result = sys_hit + stat_hit;
        return result;
    }

    /// <summary>
    /// 系統提供
    /// </summary>
    private float GetSysManaAmp( RoleMain iRoleMain )
    {
        float result = 0;
        //角色提供
        int sum_roleData_equipDmg = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.manaAmp_per);
        //裝備
        int sum_equip = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.manaAmp_per);
        //宿命系統
        int sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.manaAmp_per);
        //星盤
        int sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.manaAmp_per);
        //魔神
        int sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.manaAmp_per);

        // Same five sources as heal amplification, reading manaAmp_per.
        result = BattleFormula.Add_Formula(new List<int>() { sum_roleData_equipDmg, sum_equip, sum_destiny_data, sum_whole_data, sum_god_data }) / BattleValueFormula.ValuePercent;
        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatManaAmp(RoleMain iRoleMain)
    {
        float result = 0;
        //裝備 
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.manaAmp) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.manaAmp);

        // Flat manaAmp from equipment and gems is scaled against the role level.
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);
        return result;
    }
    #endregion

    #region GetTotalHPRcv
    /// <summary>
    /// 總生命回復
    /// </summary>
    public float GetTotalHPRcv(RoleMain iRoleMain)
    {
        float result = 0;
        // A null role gives 0 HP regeneration.
        if (iRoleMain == null) return result;
        //系統提供
        float sys_hit = GetSysHpRcv(iRoleMain);
        //狀態提供
        float stat_hit = GetStatHPRcv(iRoleMain);

        result = sys_hit + stat_hit;
        return result;
    }

    /// <summary>
    /// 系統提供
    /// </summary>
    private float GetSysHpRcv(RoleMain iRoleMain)
    {
        float result = 0;
        if (iRoleMain == null) return result;
        //角色提供
        int sum_roleData_equipDmg = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.hprcv_per);
        //宿命系統
        int sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.hprcv_per);
        //星盤
        int sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.hprcv_per);
        //魔神
        int sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.hprcv_per);

        // Role, destiny, astrolabe and goddess hprcv_per values; equipment percentages are not
        // read here.
        result = BattleFormula.Add_Formula(new List<int>() { sum_roleData_equipDmg, sum_destiny_data, sum_whole_data, sum_god_data }) / BattleValueFormula.ValuePercent;

        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatHPRcv(RoleMain iRoleMain)
    {
        float result = 0;
        if (iRoleMain == null) return result;
        //裝備 
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.hpRcv) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.hpRcv);

        // Flat hpRcv from equipment and gems is scaled against the role level.
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);

        return result;
    }
    #endregion

    #region GetTotalMPRcv
    /// <summary>
    /// 總魔力回復
    /// </summary>
    public float GetTotalMPRcv(RoleMain iRoleMain)
    {
        float result = 0;
        // A null role gives 0 MP regeneration.
        if (iRoleMain == null) return result;
        //系統提供
        float sys_mpRcv = GetSysMPRcv(iRoleMain);
        //狀態提供
        float stat_mpRcv = GetStatMPRcv(iRoleMain);

        result = sys_mpRcv + stat_mpRcv;
        return result;
    }

    /// <summary>
    /// 系統提供
    /// </summary>
    private float GetSysMPRcv(RoleMain iRoleMain)
    {
        float result = 0;
        if (iRoleMain == null) return result;
        //角色提供
        int sum_roleData_equipDmg = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.mprcv_per);
        //宿命系統
        int sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.mprcv_per);
        //星盤
        int sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.mprcv_per);
        //魔神
        int sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.mprcv_per);

        // Role, destiny, astrolabe and goddess mprcv_per values, combined and divided by
        // ValuePercent.
        result = BattleFormula.Add_Formula(new List<int>() { sum_roleData_equipDmg, sum_destiny_data, sum_whole_data, sum_god_data }) / BattleValueFormula.ValuePercent;

        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatMPRcv(RoleMain iRoleMain)
    {
        float result = 0;
        if (iRoleMain == null) return result;
        //裝備 
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.mpRcv) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.mpRcv);

        // Flat mpRcv from equipment and gems is scaled against the role level.
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);

        return result;
    }
    #endregion

    #region GetTotalManaRdc
    /// <summary>
    /// 總回復降低率
    /// </summary>
    ///<param name="iRoleMain">RoleMain</param>
    public float GetTotalManaRdc(RoleMain iRoleMain)
    {
        // Reads the same mprcv_per and mpRcv properties through the same steps as GetTotalMPRcv,
        // so for a non-null role both return the same number.
        float result = 0;
        if (iRoleMain == null) return result;
        //系統提供
        float sys_manaRdc = GetSysManaRdc(iRoleMain);
        //狀態提供
        float stat_manaRdc = GetStatManaRdc(iRoleMain);

        result = sys_manaRdc + stat_manaRdc;
        return result;
    }

    /// <summary>
    /// 系統提供  -- mprcv_per
    /// </summary>
    private float GetSysManaRdc(RoleMain iRoleMain)
    {
        float result = 0;
        //角色提供
        int sum_roleData_equipDmg = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.mprcv_per);
        //宿命系統
        int sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.mprcv_per);
        //星盤
        int sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.mprcv_per);
        //魔神
        int sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.mprcv_per);

        // Same four-source combination as GetSysMPRcv.
        result = BattleFormula.Add_Formula(new List<int>() { sum_roleData_equipDmg, sum_destiny_data, sum_whole_data, sum_god_data }) / BattleValueFormula.ValuePercent;
        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatManaRdc(RoleMain iRoleMain)
    {
        float result = 0;
        //裝備 
        int sum_equip_data = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.mpRcv) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.mpRcv);

        // Same level-scaled flat value as GetStatMPRcv.
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);
        return result;
    }
    #endregion

    #region GetTotalCCTimeRdc
    /// <summary>
    /// 控場時間減免
    /// </summary>
    public float GetTotalCCTimeRdc(RoleMain iRoleMain)
    {
        float result = 0;
        // A null role gives 0; only the system part exists for this stat.
        if (iRoleMain == null) return result;
        //暫時沒有狀態提供
        float sys_CCTimeRdc = GetSysCCTimeRdc(iRoleMain);

        result = sys_CCTimeRdc;
        return result;
    }

    /// <summary>
    /// 系統提供
    /// </summary>
    private float GetSysCCTimeRdc(RoleMain iRoleMain)
    {
        float result = 0;
        //角色提供
        int data_role = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.ccTimeRes);
        //裝備
        int data_equip = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.ccTimeRes);
        //宿命系統
        int sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.ccTimeRes);
        //星盤
        int sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.ccTimeRes);
        //魔神
        int sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.ccTimeRes);

        // ccTimeRes is read as a percentage-style value from role, equipment, destiny, astrolabe
        // and goddess; a combined 3000 becomes 0.3.
        result = BattleFormula.Add_Formula(new List<int>() { data_role, data_equip, sum_destiny_data, sum_whole_data, sum_god_data }) / BattleValueFormula.ValuePercent;
        return result;
    }
    #endregion

    #region GetTotalCCRdc
    /// <summary>
    /// 總控場減免
    /// </summary>
    public float GetTotalCCRdc(RoleMain iRoleMain)
    {
        float result = 0;
        // A null role gives 0 crowd-control reduction.
        if (iRoleMain == null) return result;
        //系統提供
        float sys_CCRdc = GetSysCCRdc(iRoleMain);
        //狀態提供
        float stat_CCRdc = GetStatCCRdc(iRoleMain);

        result = sys_CCRdc + stat_CCRdc;
        return result;
    }

    /// <summary>
    /// 系統提供
    /// </summary>
    private float GetSysCCRdc(RoleMain iRoleMain)
    {
        float result = 0;
        //角色提供
        int sum_roleData_equipDmg = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.ccRes_per);
        //裝備
        int sum_equip = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.ccRes_per);
        //宿命系統
        int sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.ccRes_per);
        //星盤
        int sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.ccRes_per);
        //魔神
        int sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.ccRes_per);

        // Role, equipment, destiny, astrolabe and goddess ccRes_per values, combined and divided
        // by ValuePercent.
        result = BattleFormula.Add_Formula(new List<int>() { sum_roleData_equipDmg, sum_equip, sum_destiny_data, sum_whole_data, sum_god_data }) / BattleValueFormula.ValuePercent;
        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatCCRdc(RoleMain iRoleMain)
    {
        float result = 0;
        //裝備
        int equip = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.ccRes) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.ccRes);
        //總和
        int sum_equip_data = equip;

        // Flat ccRes from equipment and gems is scaled against the role level.
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);
        return result;
    }
    #endregion

    #region GetTotalCDHaste
    /// <summary>
    /// 總行動速度
    /// </summary>
    public float GetTotalAtkSpeed(RoleMain iRoleMain)
    {
        float result = 0;
        // A null role gives 0; the role's table info must be present, since atkSpeed is read from
        // it directly.
        if (iRoleMain == null) return result;
        int role_data = iRoleMain.RoleDataSetting.info.atkSpeed;
        // The table value is in ten-thousandths, so an atkSpeed of 12000 gives 1.2; no other
        // source adds to it.
        result = role_data / BattleValueFormula.ValuePercent;
        return result;
    }
    #endregion

    #region GetTotalCDHaste
    /// <summary>
    /// 總攻速增加
    /// </summary>
    ///<param name="iRoleMain">RoleMain</param>
    public float GetTotalAtkAddSpeed(RoleMain iRoleMain)
    {
        // A null role gives 0 attack haste.
        if (iRoleMain == null) return 0;
        return GetAtkHaste(iRoleMain);
    }

    /// <summary>
    /// 攻速
    /// </summary>
    private float GetAtkHaste(RoleMain iRoleMain)
    {
        float result = 0;
        //系統提供
        float sys_AtkHaste = GetSysAtkHaste(iRoleMain);
        //狀態提供
        float stat_AtkHaste = GetStatAtkHaste(iRoleMain);

        // The two parts stack multiplicatively on their complements: system 0.2 and state 0.1 give
        // 1 - 0.8 × 0.9 = 0.28, not 0.3.
        result = 1f - (1f - sys_AtkHaste) * (1f - stat_AtkHaste);
        return result;
    }

    /// <summary>
    /// 系統提供
    /// </summary>
    private float GetSysAtkHaste(RoleMain iRoleMain)
    {
        float result = 0;
        //角色提供
        int sum_roleData_equipDmg = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.atkHaste_per);
        //裝備
        int sum_equip = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.atkHaste_per);
        //宿命系統
        int sum_destiny_data = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.atkHaste_per);
        //星盤
        int sum_whole_data = GetAstrolabeForTypeValue(iRoleMain, ePropertyTypeData.atkHaste_per);
        //魔神
        int sum_god_data = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.atkHaste_per);

        // Role, equipment, destiny, astrolabe and goddess atkHaste_per values, combined and
        // divided by ValuePercent.
        result = BattleFormula.Add_Formula(new List<int>() { sum_roleData_equipDmg, sum_equip, sum_destiny_data, sum_whole_data, sum_god_data }) / BattleValueFormula.ValuePercent;
        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatAtkHaste(RoleMain iRoleMain)
    {
        float result = 0;
        //裝備
        int equip = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.atkHaste) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.atkHaste);
        //總和
        int sum_equip_data = equip;

        // Flat atkHaste from equipment and gems is scaled against the role level.
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);
        return result;
    }
    #endregion 

    #region BaseDmg
    /// <summary>
    /// 總基礎傷害
    /// </summary>
    public int GetTotalBaseDmg(RoleMain iRoleMain)
    {
        int result = 0;
        // A null role gives 0 base damage.
        if (iRoleMain == null) return result;
        //角色提供
        int data_role = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.baseDmg);
        //裝備
        int data_equip = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.baseDmg);
        //造型
        int data_destiny = GetCostomsForTypeValue(iRoleMain, ePropertyTypeData.baseDmg);
        //宿命系統
        int data_modeling = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.baseDmg);

        // A plain integer sum of role growth, equipment, costume and destiny baseDmg values, with
        // no ValuePercent division; InitRoleInfo applies the power rate to it afterwards.
        result = data_role + data_equip + data_destiny + data_modeling;
        return result;
    }

    #endregion

    #region CDHaste
    /// <summary>
    /// 總CD時間
    /// </summary>
    public float GetTotalCDHaste(RoleMain iRoleMain)
    {
        float result = 0;
        // A null role gives 0 cooldown haste.
        if (iRoleMain == null) return result;

        //系統提供
        float sys_CDHaste = GetSysCdHaste(iRoleMain);
        //狀態提供
        float stat_CDHaste = GetStatCdHaste(iRoleMain);

        // The system and state parts are simply added.
        result = sys_CDHaste + stat_CDHaste;
        return result;
    }

    /// <summary>
    /// 系統提供
    /// </summary>
    private float GetSysCdHaste(RoleMain iRoleMain)
    {
        float result = 0;
        // A null role gives 0 here as well.
        if (iRoleMain == null) return result;
        //角色提供
        int data_role = GetRoleForTypeValue(iRoleMain, ePropertyTypeData.cdHaste_per);
        //宿命系統
        int data_destiny = GetDestinyForTypeValue(iRoleMain.GetAllRoleDestiny(), ePropertyTypeData.cdHaste_per);
        //魂石
        int data_gem = GetGemForTypeValue(iRoleMain, ePropertyTypeData.cdHaste_per);
        //魔神
        int data_god = GetGoddessForTypeValue(iRoleMain, ePropertyTypeData.cdHaste_per);

        // A plain integer sum over ValuePercent with no Add_Formula step, and gems contribute to
        // the percentage part: role 300 plus gem 200 gives 0.05.
        result = (data_role + data_destiny + data_gem + data_god) / BattleValueFormula.ValuePercent;
        return result;
    }

    /// <summary>
    /// 狀態提供
    /// </summary>
    private float GetStatCdHaste(RoleMain iRoleMain)
    {
        float result = 0;
        if (iRoleMain == null) return result;
        //裝備
        int equip = GetEquipForTypeValue(iRoleMain, ePropertyTypeData.cdHaste) + GetGemForTypeValue(iRoleMain, ePropertyTypeData.cdHaste);
        //總和
        int sum_equip_data = equip;

        // Flat cdHaste from equipment and gems is scaled against the role level.
        result = BattleFormula.Diminishing_Return_Formula(sum_equip_data, iRoleMain.Level);
        return result;
    }
    #endregion

    #region 取值工具
    /// <summary>
    /// 取得裝備特定類型的數值
    /// </summary>
    /// <param name="iRoleMain">指定角色</param>
    /// <param name="iPropertyType">特定類型列表(ePropertyTypeData)</param>
    /// <returns>類型的總合值</returns>
    private int GetEquipForTypeValue(RoleMain iRoleMain, ePropertyTypeData iPropertyType)
    {
        // Sums one property across all worn equipment. The role and its WearedEquips array must be
        // non-null, though null equipment slots are skipped.
        int result = 0;
        foreach (var _equip in iRoleMain.WearedEquips)
        {
            if (_equip != null)
            {
                // The property, base and strengthen arrays are parallel: index j in each describes
                // the same property line.
                PropertyTypeData[] _type = _equip.EquipDataSetting.GetProperties();
                int[] _base = _equip.EquipDataSetting.GetBaseValues();
                int[] _streng = _equip.EquipDataSetting.GetStrenValues();

                for (int j = 0; j < _type.Length; j++)
                {
                    if (_type[j] == null) continue;
                    // An item can carry the same property on several lines, and every matching
                    // line is added.
                    if (_type[j].propertyTypeId == (int)iPropertyType)
                    {
                        // The strengthen value is in ten-thousandths per equipment level and is
                        // floored: strengthen 500 at level 10 adds floor(0.5) = 0, at level 20
                        // adds 1, so base 100 becomes 101.
                        result += _base[j] + Mathf.FloorToInt(_streng[j] / BattleValueFormula.ValuePercent * _equip.equipLV);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 取得角色特定屬性(ePropertyTypeData)數值
    /// </summary>
    /// <param name="iRoleMain">角色</param>
    /// <param name="iPropertyType">特定屬性數值(ePropertyTypeData)</param>
    /// <returns>總和數值</returns>
    private int GetRoleForTypeValue(RoleMain iRoleMain, ePropertyTypeData iPropertyType)
    {
        // Returns the role's own contribution for one property; unlisted properties give 0, and a
        // null role gives 0.
        int result = 0;       
        if (iRoleMain == null)
        {
            return result;
        }

        switch (iPropertyType)
        {
            // Flat attack haste maps to the table's atkSpeed, and the flat main stats map to the
            // role's growth values, which the GetTotal* main-stat formulas also read as their
            // growth base.
            case ePropertyTypeData.atkHaste:
                result += iRoleMain.RoleDataSetting.info.atkSpeed;
                break;
            case ePropertyTypeData.hpMax:
                result += iRoleMain.GetGrowValue(eGrowAbility.HP);
                break;
            case ePropertyTypeData.pAtk:
                result += iRoleMain.GetGrowValue(eGrowAbility.physicalAtk);
                break;
            case ePropertyTypeData.mAtk:
                result += iRoleMain.GetGrowValue(eGrowAbility.magicAtkGrow);
                break;
            case ePropertyTypeData.pDef:
                result += iRoleMain.GetGrowValue(eGrowAbility.physicalDefGrow);
                break;
            case ePropertyTypeData.mDef:
                result += iRoleMain.GetGrowValue(eGrowAbility.magicDefGrow);
                break;
            case ePropertyTypeData.hit_per:
                result += iRoleMain.RoleDataSetting.info.hit_per;
                break;
            case ePropertyTypeData.ddg_per:
                result += iRoleMain.RoleDataSetting.info.ddg_per;
                break;
            case ePropertyTypeData.crit_per:
                result += iRoleMain.RoleDataSetting.info.crit_per;
                break;
            case ePropertyTypeData.critDmg_per:
                result += iRoleMain.RoleDataSetting.info.critDmg_per;
                break;
            case ePropertyTypeData.blk_per:
                result += iRoleMain.RoleDataSetting.info.blk_per;
                break;
            case ePropertyTypeData.blkRdc_per:
                result += iRoleMain.RoleDataSetting.info.blkRdc_per;
                break;
            case ePropertyTypeData.hprcv_per:
                result += iRoleMain.RoleDataSetting.info.hpRcv_per;
                break;
            case ePropertyTypeData.mprcv_per:
                result += iRoleMain.RoleDataSetting.info.mpRcv_per;
                break;
            case ePropertyTypeData.healAmp_per:
                result += iRoleMain.RoleDataSetting.info.healAmp_per;
                break;
            case ePropertyTypeData.manaAmp_per:
                result += iRoleMain.RoleDataSetting.info.manaAmp_per;
                break;
            case ePropertyTypeData.ccRes_per:
                result += iRoleMain.RoleDataSetting.info.ccRes_per;
                break;
            // Element attack and resistance come from the role table's element block; resistances
            // are stored there under the Def_per names.
            case ePropertyTypeData.waterAtk_per:
                result += iRoleMain.RoleDataSetting.element.waterAtk_per;
                break;
            case ePropertyTypeData.earthAtk_per:
                result += iRoleMain.RoleDataSetting.element.earthAtk_per;
                break;
            case ePropertyTypeData.windAtk_per:
                result += iRoleMain.RoleDataSetting.element.windAtk_per;
                break;
            case ePropertyTypeData.fireAtk_per:
                result += iRoleMain.RoleDataSetting.element.fireAtk_per;
                break;
            case ePropertyTypeData.lightAtk_per:
                result += iRoleMain.RoleDataSetting.element.lightAtk_per;
                break;
            case ePropertyTypeData.darkAtk_per:
                result += iRoleMain.RoleDataSetting.element.darkAtk_per;
                break;
            case ePropertyTypeData.waterRes_per:
                result += iRoleMain.RoleDataSetting.element.waterDef_per; ;
                break;
            case ePropertyTypeData.earthRes_per:
                result += iRoleMain.RoleDataSetting.element.earthDef_per;
                break;
            case ePropertyTypeData.windRes_per:
                result += iRoleMain.RoleDataSetting.element.windDef_per;
                break;
            case ePropertyTypeData.fireRes_per:
                result += iRoleMain.RoleDataSetting.element.fireDef_per;
                break;
            case ePropertyTypeData.lightRes_per:
                result += iRoleMain.RoleDataSetting.element.lightDef_per;
                break;
            case ePropertyTypeData.darkRes_per:
                result += iRoleMain.RoleDataSetting.element.darkDef_per;
                break;
            case ePropertyTypeData.baseDmg:
                result += iRoleMain.GetGrowValue(eGrowAbility.baseDmg);
                break;
            // Both cooldown-haste properties give 0 from role data.
            case ePropertyTypeData.cdHaste:
                break;
            case ePropertyTypeData.cdHaste_per:
                break;            
            case ePropertyTypeData.ccTimeRes:
                result += iRoleMain.RoleDataSetting.info.ccTimeRes_per;
                break;
            //精靈變身
            case ePropertyTypeData.roleStarPlus:
                // Loaded on first use and kept in the field, so later star-plus lookups skip the
                // settings query.
                if (mStarPlusData == null)
                {
                    mStarPlusData = Singleton<SettingsModule>.Ins.GetSettingsData<RoleStarPlusData>();
                }

                // Matches on the role's star group and current star level; no matching row adds
                // nothing. InitRoleInfo divides the result by ValuePercent for TotalStarPlus.
                RoleStarPlusData temp =mStarPlusData.Find(x => x.roleStarGroup == iRoleMain.InfoSetting.starPlusGroup.roleStarGroup && x.roleNowStar ==iRoleMain.StarLv);
                if (temp != null)
                {
                    result += temp.roleStarPlus_per;
                }              
                break;
            default:
                // Any property not listed gives 0 role contribution.
                result = 0;
                break;
        }

        return result;
    }

    /// <summary>
    /// 已知角色和特定屬性(ePropertyTypeData)，就可以列出 造型 buff 的效果數值
    /// </summary>
    /// <param name="iRole">角色</param>
    /// <param name="iType">特定屬性(ePropertyTypeData)</param>
    /// <returns>效果數值</returns>
    private int GetCostomsForTypeValue(RoleMain iRole, ePropertyTypeData iType)
    {
        // A null role gets no costume bonus.
        if (iRole == null)
        {
            return 0;
        }

        List<PropertyTypeWithValue> _WardrobeBuff = new List<PropertyTypeWithValue>();

        // An owned role with no costume backup passes null to wardrobeBuffValue; any other role,
        // including one not owned, passes its BackupAllCostumes.
        if (Singleton<RoleMainModule>.Ins.IsOwnedRolebySID(iRole.serialID) && iRole.BackupAllCostumes == null)
        {
            _WardrobeBuff = Singleton<CostumeModule>.Ins.wardrobeBuffValue(iRole, null);
        }
        else
        {
            _WardrobeBuff = Singleton<CostumeModule>.Ins.wardrobeBuffValue(iRole, iRole.BackupAllCostumes);
        }


        // A null or empty buff list means no costume contribution.
        if (_WardrobeBuff == null || _WardrobeBuff.Count == 0)
        {
            return 0;
        }

        int result = 0;
        foreach (PropertyTypeWithValue item in _WardrobeBuff)
        {
            // Every buff entry whose id matches the requested property adds its value, so
            // duplicate entries stack.
            if (item.id == iType.GetHashCode())
            {
                result += item.value;
            }
        }

        return result;
    }

    /// <summary>
    /// 取得角色指定宿命數值
    /// </summary>
    /// <param name="iRoleDestiny">角色</param>
    /// <param name="iPropertyType">指定宿命數值</param>
    /// <returns>數值</returns>
    private int GetDestinyForTypeValue(List<RoleDestiny> iRoleDestiny, ePropertyTypeData iPropertyType)
    {
        // Sums one property over a role's destinies; a null or empty list gives 0.
        int result = 0;
        if (iRoleDestiny == null || iRoleDestiny.Count == 0)
        {
            return result;
        }

        foreach (RoleDestiny item in iRoleDestiny)
        {
            // Only active destinies count; every property of the requested type is summed.
            if (item.IsActive())
            {
                // A destiny with no property list contributes nothing.
                if (item.DestinySetting.FatePropertys == null || item.DestinySetting.FatePropertys.Count == 0) continue;

                foreach (FateProperty itemProperty in item.DestinySetting.FatePropertys)
                {
                    if (itemProperty.IsSameProperty(iPropertyType))
                    {
                        result += itemProperty.Value;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// 取得星盤特定數值
    /// </summary>
    /// <param name="iRoleMain">角色</param>
    /// <param name="iPropertyType">指定的數值類型</param>
    /// <returns>數值</returns>
    private int GetAstrolabeForTypeValue(RoleMain iRoleMain, ePropertyTypeData iPropertyType)
    {
        // A null role gets no astrolabe bonus.
        int result = 0;
        if (iRoleMain == null)
        {
            return result;
        }

        // The astrolabe properties are fetched again on every call, once per property type asked
        // for.
        PropertyTypeWithValue[] _Properties = Singleton<AstrolabeModule>.Ins.GetAstrPropertyBy(iRoleMain);

        if (_Properties == null || _Properties.Length == 0)
        {
            return result;
        }

        foreach (PropertyTypeWithValue item in _Properties)
        {
            // Matching is by the property's numeric ID, and duplicate entries stack.
            if (item.id == (int)iPropertyType)
            {
                result += item.value;
            }
        }

        return result;
    }

    /// <summary>
    /// 取得魂石特定數值
    /// </summary>
    /// <param name="iRoleMain">角色</param>
    /// <param name="iPropertyType">指定的數值類型</param>
    /// <returns>數值</returns>
    private int GetGemForTypeValue(RoleMain iRoleMain, ePropertyTypeData iPropertyType)
    {
        // A null role gets no gem bonus.
        int result = 0;
        if (iRoleMain == null)
        {
            return result;
        }

        // Gem properties come from AstrolabeModule through GetGemPropertyBy, a separate list from
        // the astrolabe's own properties.
        PropertyTypeWithValue[] _Properties = Singleton<AstrolabeModule>.Ins.GetGemPropertyBy(iRoleMain);

        if (_Properties == null || _Properties.Length == 0)
        {
            return result;
        }

        foreach (PropertyTypeWithValue item in _Properties)
        {
            if (item.id == (int)iPropertyType)
            {
                result += item.value;
            }
        }

        return result;
    }

    /// <summary>
    /// 已知角色和特定屬性(ePropertyTypeData)，就可以列出 魔神 buff 的效果數值
    /// </summary>
    /// <param name="iRoleMain">角色</param>
    /// <param name="iPropertyType">指定的數值類型</param>
    /// <returns>數值</returns>
    private int GetGoddessForTypeValue(RoleMain iRoleMain, ePropertyTypeData iPropertyType)
    {
        // The goddess buff list is global: iRoleMain is never read, so every role gets the same
        // goddess values.
        int result = 0;
        //魔神技改 , 戰鬥前是取正常值

        List<PropertyTypeWithValue> _Properties = Singleton<GoddessModule>.Ins.GoddessBuffValue();

        // A null or empty buff list gives 0.
        if (_Properties == null || _Properties.Count == 0)
        {
            return result;
        }

        foreach (PropertyTypeWithValue item in _Properties)
        {
            // Matching is by the property's numeric ID, and duplicate entries stack.
            if (item.id == (int)iPropertyType)
            {
                result += item.value;
            }
        }

        return result;
    }
    #endregion

    #region 戰力運算
    /// <summary>
    /// 角色總戰力
    /// </summary>
    /// <returns>總戰力</returns>
    public int FormulaRolePower(RoleMain iRoleMain)
    {
        float qualification_value = 0;
        float equip_value = 0;
        //宿命系統戰力
        float destiny_system = 0;


        // A null role scores 0.
        if (iRoleMain == null)
        {
            return 0;
        }

        // The qualification value drives both the level term and every skill term below.
        float qualification = iRoleMain.GetQualification();


        /// 角色等級戰力 = 戰力係數 /100 * ( 潛力值 * 5 ) * 1.429969 ^ (進化階段 - 1 ) * 1.584893 ^ (星星數 -1) * 1.01639 ^ (等級 -1)
        /// 進化階段需要-1：因為角色的第二次進化的階段是 “1”
        /// 星等也需要-1：角色的第零星是這個數字是 1，所以要 -1
        /// 等級也需要-1：角色的第一等這個數字是 1，所以要 -1
        qualification_value = iRoleMain.RoleDataSetting.bonusCPPercent / BattleValueFormula.f * (qualification * 5)
                            * Mathf.Pow(BattleValueFormula.Quality_Power_Rate, iRoleMain.GetCurrentQuality() > 0 ? (iRoleMain.GetCurrentQuality() - 1) : 0)
                            * Mathf.Pow(BattleValueFormula.Star_Power_Rate, iRoleMain.StarLv > 0 ? (iRoleMain.StarLv - 1) : 0)
                            * Mathf.Pow(BattleValueFormula.Level_Power_Rate, iRoleMain.Level > 0 ? (iRoleMain.Level - 1) : 0);

        /// 技能戰力  = 戰力係數 / 100 * ( 潛力值 * 5 ) * ( ( 5 * 技能進化次數 ) / ( 5 ^ 0.5 ) ) ^ ( 1 / 9 ) ^ ( 進化階段 - 1 ) * ( 1.349282 ^ ( 星星數 - 1 ) ) * ( 1.01639 ^ ( 技能等級 - 1 ) )
        /// 技能進化階段的等級是“1”
        /// 技能的潛力值問題： 
        ///     1. 被動技能：戰力提升
        ///     2. 主動技能：受制於升等技能 ( 看 Role 過了第幾個 Destiny )
        Skill[] skills = iRoleMain.GetUpgardeSkills();
        // Counts the skills whose required quality is at or below the role's quality minus one;
        // for a role at quality 3, skills needing 2 or less count.
        int level_up = 0;
        for (int i = 0; i < skills.Length; i++)
        {
            if (skills[i] != null)
            {
                // A quality of 0 or below is treated as step 0 here, as in the exponents above.
                if (skills[i].ReqRoleQuality <= (iRoleMain.GetCurrentQuality() > 0 ? (iRoleMain.GetCurrentQuality() - 1) : 0))
                {
                    level_up++;
                }
            }
        }

        for (int i = 0; i < skills.Length; i++)
        {
            if (skills[i] != null)
            {
                if (skills[i].ReqRoleQuality <= (iRoleMain.GetCurrentQuality() > 0 ? (iRoleMain.GetCurrentQuality() - 1) : 0))
                {
                    // Each qualifying skill adds bonusCPPercent / 100 × qualification × 5 × ((5 ×
                    // level_up) / √5)^(1/9) raised to (quality - 1), then star and skill-level
                    // factors. With bonus 100, qualification 10 and level_up 1 at quality 2, this
                    // is 50 × 1.0935 ≈ 54.7; at quality 1 the middle factor is 1, giving 50.
                    destiny_system += (skills[i].SkillData.defSkillData.bonusCPPercent) / BattleValueFormula.f * qualification * 5
                                   * Mathf.Pow(
                                                Mathf.Pow( (5f * level_up) / Mathf.Pow(5f, 0.5f), 1f / 9f)
                                                , (float)( iRoleMain.GetCurrentQuality() > 0 ? ( iRoleMain.GetCurrentQuality() - 1 ) : 0 )
                                              )
                                   * Mathf.Pow(BattleValueFormula.Skill_Star_Power_Rate, (float)(iRoleMain.StarLv > 0 ? (iRoleMain.StarLv - 1) : 0))
                                   * Mathf.Pow(BattleValueFormula.Level_Power_Rate, (float)(skills[i].Level > 0 ? (skills[i].Level - 1) : 0));
                }
 
            }
        }
        // Equipment power is each worn item's own GetFightingPower, summed over non-null slots.
        for (int i = 0; i < iRoleMain.WearedEquips.Length; i++)
        {
            if (iRoleMain.WearedEquips[i] != null)
            {
                equip_value += iRoleMain.WearedEquips[i].GetFightingPower();
            }
        }

        // 0.99 is added to the summed level, skill and equipment power before FloatToInt converts
        // it.
        int result = BattleFormula.FloatToInt(qualification_value + equip_value + destiny_system + 0.99f);

        //宿命,造型戰力


        int _destinyCPBonus = 0;
        int _destinyCPBonusPecentage = 0;
        List<RoleDestiny> allDestinyList = iRoleMain.GetAllRoleDestiny();
        // The destiny list must be non-null; only active destinies add costume power bonuses.
        foreach (RoleDestiny des in allDestinyList)
        {
            if (des != null && des.IsActive())
            {
                _destinyCPBonus += des.DestinySetting.costumesCPBonus;
                _destinyCPBonusPecentage += des.DestinySetting.costumesCPBonusPercent;
            }
        }

        int _costumesCPBonus = 0;
        int _costumesCPBonusPecentage = 0;
        // Every owned costume adds its flat and percentage power bonus; null entries are skipped.
        List<Costume> allCostumeList = Singleton<CostumeModule>.Ins.GetAllHaveCostumes(iRoleMain);
        foreach (Costume costume in allCostumeList)
        {
            if (costume != null)
            {
                _costumesCPBonus += costume.CostumesDataSetting.costumesCPBonus;
                _costumesCPBonusPecentage += costume.CostumesDataSetting.costumesCPBonusPercent;
            }           
        }

        // The percentages from destinies and costumes are summed and divided by ValuePercent, then
        // the flat bonuses are added: 1000 with 500 + 500 and flat 50 gives 1000 × 1.1 + 50 =
        // 1150.
        result = BattleFormula.FloatToInt( result * (1 + (_destinyCPBonusPecentage + _costumesCPBonusPecentage) / BattleValueFormula.ValuePercent) + (_destinyCPBonus + _costumesCPBonus));


        // A non-positive score is logged with the role name before being returned.
        if (result <= 0)
        {
            Debug.LogError("總戰力 <= 0 : " + iRoleMain.Name);
        }

        // Negative scores are clamped to 0; a zero score passes through unchanged.
        return result < 0 ? 0 : result;
    }

    #region Log
    /// <summary>
    /// Log 開關
    /// </summary>
    private static bool LogOpenOfClose = false;
    /// <summary>
    /// Base power is (base damage × 20 + HP) / 8: damage 100 and HP 2000 give (2000 + 2000) / 8 =
    /// 500. The formula is written to the log only when LogOpenOfClose is true.
    /// </summary>
    private float GetTotalbasePowerNumber(RoleMain iRoleMain)
    {
        float result = 0;
        //sum_dmg
        int sum_dmg = GetTotalBaseDmg(iRoleMain);
        //sum_HP
        int sum_HP = GetTotalRoleHP(iRoleMain);

        result = (sum_dmg * 20f + sum_HP) / 8f;

        if (LogOpenOfClose)
        {
            Debug.Log("基本戰力 = ( sum_dmg * 20 + sum_hp ) / 8");
            Debug.Log(string.Format("{0} = ( {1} * 20 + {2} ) / 8", result, sum_dmg, sum_HP));
        }
        return result;
    }

    /// <summary>
    /// Main-stat power is the four unscaled attack and defence totals averaged over 5, not 4: 1000,
    /// 800, 600 and 600 give 600.
    /// </summary>
    private float GetTotalMainPropertyNumber(RoleMain iRoleMain)
    {
        float result = 0;
        int sum_pAtk = GetTotalPhysicalAtk(iRoleMain);
        int sum_mAtk = GetTotalMagicAtk(iRoleMain);
        int sum_pDef = GetTotalPhyDef(iRoleMain);
        int sum_mDef = GetTotalMagDef(iRoleMain);

        result = (sum_pAtk + sum_mAtk + sum_pDef + sum_mDef) / 5f;

        if (LogOpenOfClose)
        {
            Debug.Log("主屬性加成戰力 =  ( sum_pAtk + sum_mAtk + sum_pDef + sum_mDef ) / 5");
            Debug.Log(string.Format("{0} = ({1} + {2} + {3} + {4}) / 5", result, sum_pAtk, sum_mAtk, sum_pDef, sum_mDef));
        }
        return result;
    }

    /// <summary>
    /// Sub-stat power subtracts 1 from the summed rates and multiplies by 2500, so rates of 0.3,
    /// 0.2, 0.4 and 0.1 give 0, and a lower sum gives a negative value.
    /// </summary>
    private float GetTotalDeputyPropertyNumber(RoleMain iRoleMain)
    {
        float result = 0;
        float sum_hit = GetTotalHit(iRoleMain);
        float sum_ddg = GetTotalDDg(iRoleMain);
        float sum_crit = GetTotalCrit(iRoleMain);
        float sum_blk = GetTotalBlk(iRoleMain);

        result = (sum_hit + sum_ddg + sum_crit + sum_blk - 1) * 2500;
        if (LogOpenOfClose)
        {
            Debug.Log("副屬性加成係數 = ( sum_hit% + sum_ddg% + sum_crit% + sum_blk% - 1) * 2500");
            Debug.Log(string.Format("{0} = ({1} + {2} + {3} + {4} - 1) * 2500", result, sum_hit, sum_ddg, sum_crit, sum_blk));
        }
        return result;
    }

    /// <summary>
    /// Every skill from GetUpgardeSkills must be non-null, because each item's Level is read
    /// directly.
    /// </summary>
    private float GetTotalSkillPlusLvNumber(RoleMain iRoleMain)
    {
        float result = 0;
        int all_skills_lv = 0;
        foreach (Skill item in iRoleMain.GetUpgardeSkills())
        {
            all_skills_lv += item.Level;
        }

        // Each skill level is worth 6: three skills at levels 5, 5 and 10 give 120.
        result = all_skills_lv * 6;

        if (LogOpenOfClose)
        {
            Debug.Log("技能等級加成係數 = 技能等級加總 * 6");
            Debug.Log(string.Format("{0} = {1} * 6", result, all_skills_lv));
        }

        return result;
    }
    #endregion
    /// <summary>
    /// (過時的公式，副本用的戰力計算是這個) 角色總戰力
    /// </summary>
    /// <returns>總戰力</returns>
    public int FormulaRolePower(Actor iActor)
    {
        // A null actor scores 0; otherwise the score is read from the actor's runtime data rather
        // than from a RoleMain.
        int result = 0;
        if (iActor == null)
        {
            return result;
        }

        int iMaxHP = iActor.actorData.MaxHP;
        int iPAtk = iActor.actorData.pAtk;
        int iMAtk = iActor.actorData.mAtk;
        int iPDef = iActor.actorData.pDef;
        int iMDef = iActor.actorData.mDef;
        float iHit = iActor.actorData.TotalHit;
        float iDodge = iActor.actorData.TotalDodge;
        float iBlk = iActor.actorData.TotalBlk;
        float iWaterRes = iActor.actorData.WaterElemRes;
        float iEarthRes = iActor.actorData.EarthElemRes;
        float iWindRes = iActor.actorData.WindElemRes;
        float iFireRes = iActor.actorData.FireElemRes;
        float iLightRes = iActor.actorData.LightElemRes;
        float iDarkRes = iActor.actorData.DarkElemRes;

        // HP plus twice the attack and defence sum, hit, dodge and block over 100, and resistances
        // over 200. HP 10000 with four stats of 500 and rates of 1.5 gives 14000.015, which
        // Convert.ToInt32 rounds to the nearest integer, ties to even, giving 14000.
        result = Convert.ToInt32(iMaxHP + (iPAtk + iMAtk + iPDef + iMDef) * 2 + (iHit + iDodge + iBlk) / f + (iWaterRes + iEarthRes + iWindRes + iFireRes + iLightRes + iDarkRes) / 200);

        return result;
    }
    #endregion

    #region 體驗 EnemyGroupMember
    /// <summary>
    /// 每隻怪物固定身上會有的屬性資料
    /// </summary>
    public class EnemyGroupMember
    {
        /// <summary>
        /// Final monster ID after GetRealMainID; 0 or below marks an empty position, and
        /// GetEnemyDataByPos then returns null.
        /// </summary>
        public int enemyID;
        /// <summary>
        /// Group level as an sbyte, also copied into all nine skill levels when the enemy role is
        /// built.
        /// </summary>
        public sbyte enemyLV;
        public sbyte enemyStar;
        public EnemyTypeData EliteData;
        /// <summary>
        /// Power coefficient in ten-thousandths, stored as the role's ExtraPowerRate and used by
        /// InitRoleInfo to scale HP, attacks, defences and base damage.
        /// </summary>
        public int enemyPowerRate;
    }
    #endregion
}
