/*
 * A role joins its RoleMainData row, found by roleMainID in SettingsModule, with its own state:
 * serial ID, exp, star, nine skill levels and six equipment slots. Derived values are worked out
 * on demand. Level walks the exp table against the exp and is cached until the exp or the setting
 * changes. Skills are rebuilt by ReSetSkillData when the levels, the destiny skills or the setting
 * change. RolePower is a cache that the star, exp, skill and equipment setters reset to -1, and
 * CheckRolePower fills it again through BattleValueFormula. Clone and the preview methods make
 * copies that share the equipment objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.teldatia.game.protobuf;

/// <summary>
/// 一個角色 (玩家擁有的、預覽用的或敵人): its settings rows (RoleMainData, RoleInfoData, the
/// qualification), its serial ID, star, exp, skill levels, worn equipment and battle numbers.
/// The level follows the exp through RoleExpData; the growth values, skills and power follow the
/// settings tables at the current level, star and quality.
/// </summary>
public class RoleMain
{
    /// <summary>技能欄位數 (SkillEnum.eSkillType 0 到 8)</summary>
    public const int SKILL_SLOT_COUNT = 9;
    /// <summary>裝備欄位數 (eEquipParts.Head 到 Gauntlet)</summary>
    public const int EQUIP_SLOT_COUNT = 6;

    private RoleMainData m_roleDataSetting;
    private int m_exp;
    private int m_starLv;
    /// <summary>
    /// Levels per slot, indexed by (int)SkillEnum.eSkillType. SetSkillData fills any missing entry
    /// with 1.
    /// </summary>
    private int[] m_skillLv = new int[SKILL_SLOT_COUNT];
    private Skill[] m_skills = new Skill[SKILL_SLOT_COUNT];
    private Skill[] m_awakeSkills = new Skill[SKILL_SLOT_COUNT];
    /// <summary>
    /// Destiny skills that replace the setting's skill in their slot. ReSetSkillData prefers these
    /// over RoleMainData.skillData.
    /// </summary>
    private Dictionary<SkillEnum.eSkillType, SkillData> m_dic_DestinySkill = new Dictionary<SkillEnum.eSkillType, SkillData>();
    /// <summary>
    /// The destiny list and the InfoSetting it was built from. GetAllRoleDestiny rebuilds the list
    /// when InfoSetting is a different object, for example after a transfer.
    /// </summary>
    private List<RoleDestiny> m_lzt_RoleDestiny;
    private RoleInfoData m_cache_DestinyInfo;
    /// <summary>
    /// This is the same instance for the role's whole life. IsBattleBaseBeCalculate treats TotalHP
    /// above 0 as filled.
    /// </summary>
    private RoleDataBase m_battleNumber = new RoleDataBase();
    /// <summary>
    /// Made on first use by InGrowth. OnTransferRoleMainID drops it so that it is rebuilt for the
    /// new setting.
    /// </summary>
    private RoleMainInGrowth m_inGrowth;

    #region 建構
    /// <summary>伺服器的角色資料 (等級由經驗換算)</summary>
    public RoleMain(RoleClass iRoleClz)
        : this(iRoleClz.roleSid, iRoleClz.roleID, iRoleClz.roleStar, RPSUtility.Convert.ToSkillLvArray(iRoleClz.skillsLV))
    {
        // The server exp is set after the chained constructor has built the skills. From this
        // point Level is derived from it.
        m_exp = iRoleClz.roleExp;
    }

    /// <summary>設定檔中的角色 (初始星數、等級 1、技能等級 1)，用於預覽</summary>
    public RoleMain(int iRoleMainID)
        : this(GetDefault_Sid(), iRoleMainID, -1, null)
    {
    }

    /// <summary>指定等級的角色 (敵人、NPC 或他人的角色)</summary>
    public RoleMain(int iSerialID, int iRoleMainID, int iStar, int iLv, int[] iSkillLv, List<EnemyTypeData> iEliteData)
        : this(iSerialID, iRoleMainID, iStar, iSkillLv)
    {
        // The exp is set to the smallest total for iLv. So Level reads back as iLv when the table
        // has that level and it is within the role level limit; iLv 1 gives exp 0.
        m_exp = GetExpSum_ToReachLv(iLv);
        EliteData = iEliteData ?? GetDefault_Elite();
    }

    /// <summary>
    /// SetRoleDataSetting runs first because the star fallback and SetSkillData both read the
    /// setting. A star of 0 or below is kept as it is when there is no setting.
    /// </summary>
    private RoleMain(int iSerialID, int iRoleMainID, int iStar, int[] iSkillLv)
    {
        serialID = iSerialID;
        SetRoleDataSetting(iRoleMainID);
        // A star below 1 means "the role's initial star".
        m_starLv = (iStar > 0 || InfoSetting == null) ? iStar : InfoSetting.initialStar;
        WearedEquips = new Equip[EQUIP_SLOT_COUNT];
        EliteData = GetDefault_Elite();
        ExtraPowerRate = -1;
        RolePower = -1;
        DestinySkillPart = new List<SkillEnum.eSkillType>();
        SetSkillData(iSkillLv ?? GetDefault_SkillLv());
    }

    private void SetRoleDataSetting(int iRoleMainID)
    {
        // A missing row is logged and leaves the setting null. RoleMainID then reads -1 and
        // InfoSetting reads null.
        m_roleDataSetting = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleMainData>(ExcelEnum.RoleMainData.roleMainID, iRoleMainID);
        if (m_roleDataSetting == null)
        {
            Debug.LogError("RoleMain物件的欄位RoleDataSetting是null,  roleMainID = " + iRoleMainID);
        }
    }

    public static int GetDefault_Sid() { return -1; }

    public static List<EnemyTypeData> GetDefault_Elite() { return new List<EnemyTypeData>(); }

    private static int[] GetDefault_SkillLv()
    {
        int[] _lv = new int[SKILL_SLOT_COUNT];
        // Every one of the nine slots starts at level 1. This is used when no levels are given.
        for (int i = 0; i < _lv.Length; i++) { _lv[i] = 1; }
        return _lv;
    }

    /// <summary>角色資訊的初始角色 (initialRoleMainID)</summary>
    public static RoleMain GetInitialRole(RoleInfoData iRoleInfo)
    {
        return new RoleMain(iRoleInfo.initialRoleMainID);
    }

    /// <summary>同一個角色資訊的初始角色</summary>
    public static RoleMain GetInitialRole(RoleMain iRole)
    {
        return GetInitialRole(iRole.InfoSetting);
    }

    public static RoleMain GetInitialRole(Enum iExcelField, object iValue)
    {
        return GetInitialRole(Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleInfoData>(iExcelField, iValue));
    }

    /// <summary>同一個角色 (序號相同) 的複本，裝備共用</summary>
    public RoleMain Clone()
    {
        // The skills are rebuilt from the levels, and the copy starts with an empty destiny skill
        // map. So destiny replacements and SetSkill overrides of the original are not carried
        // over.
        RoleMain _clone = new RoleMain(serialID, RoleMainID, StarLv, (int[])m_skillLv.Clone());
        _clone.m_exp = m_exp;
        // Only the slot array is copied; the Equip objects are the same ones. Wearing or unloading
        // on the copy changes roleSid on equipment the original also holds.
        _clone.WearedEquips = (Equip[])WearedEquips.Clone();
        _clone.EliteData = new List<EnemyTypeData>(EliteData);
        _clone.ExtraPowerRate = ExtraPowerRate;
        _clone.BackupAllCostumes = BackupAllCostumes;
        _clone.RolePower = RolePower;
        return _clone;
    }
    #endregion

    #region 基本資料
    public int serialID { get; private set; }

    public int RoleMainID { get { return m_roleDataSetting != null ? m_roleDataSetting.roleMainID : -1; } }

    public RoleMainData RoleDataSetting { get { return m_roleDataSetting; } }

    public RoleInfoData InfoSetting { get { return m_roleDataSetting != null ? m_roleDataSetting.info : null; } }

    public int RoleInfoID { get { return InfoSetting.roleID; } }

    public RoleQualificationData QualificationSetting { get { return m_roleDataSetting.roleQualification; } }

    public int QulificationId { get { return QualificationSetting.roleQualificationID; } }

    public eRear eRear { get { return QualificationSetting.eRear; } }

    /// <summary>潛力值</summary>
    public float GetQualification() { return QualificationSetting.qualificationPrint; }

    public bool IsSameRoleInfo(int iRoleInfoID) { return RoleInfoID == iRoleInfoID; }

    public string Name { get { return InfoSetting.name; } }

    public string Title { get { return m_roleDataSetting.qualityTitle; } }

    public string Name_byQuality { get { return RPSUtility.Logic.ToQualityColorText(eQuality, Name); } }

    public string Name3D_byQuality { get { return Name_byQuality; } }

    public string SpecialBattleType { get { return InfoSetting.trainingAction; } }

    /// <summary>進化階段 (RoleMainData.quality)</summary>
    public int GetCurrentQuality() { return m_roleDataSetting.quality; }

    /// <summary>進化階段的顏色，初始階段為 White</summary>
    public eQualityTypeData eQuality
    {
        // Quality 1 maps to enum value 0 and quality 3 to value 2. Quality 0 or below is clamped
        // to 0.
        get { return (eQualityTypeData)Mathf.Max(0, GetCurrentQuality() - 1); }
    }

    /// <summary>敵人的戰力係數 (萬分比)，-1 為不調整</summary>
    public int ExtraPowerRate { get; set; }

    /// <summary>菁英(敵人類型)設定</summary>
    public List<EnemyTypeData> EliteData { get; private set; }

    public void AddEliteData(EnemyTypeData iEliteData)
    {
        EliteData.Add(iEliteData);
    }
    #endregion

    #region 模型
    public string ModelID_Origin { get { return m_roleDataSetting.roleModelID; } }

    /// <summary>穿著時裝時為時裝的模型</summary>
    public string RoleModelID
    {
        get
        {
            Costume _costume = GetWearCostume();
            return _costume != null ? _costume.CostumesDataSetting.assetID : ModelID_Origin;
        }
    }

    public string BattleModelID
    {
        get
        {
            Costume _costume = GetWearCostume();
            return _costume != null ? _costume.CostumesDataSetting.battleAssetID : m_roleDataSetting.roleModelID_Battle;
        }
    }

    /// <summary>備份的時裝 (他人的角色)；null 時使用時裝模塊中自己的時裝</summary>
    public List<int> BackupAllCostumes { get; set; }

    private Costume GetWearCostume()
    {
        // Costumes count only for a role whose serialID RoleMainModule reports as owned. Any other
        // role uses the models from its setting.
        if (!Singleton<RoleMainModule>.Ins.IsOwnedRolebySID(serialID)) { return null; }
        return Singleton<CostumeModule>.Ins.GetUsedCostume(this);
    }

    public bool IsWearCostume() { return GetWearCostume() != null; }
    #endregion

    #region 星數
    public int StarLv
    {
        get { return m_starLv; }
        set
        {
            m_starLv = value;
            // Changing the star clears the cached power; the next CheckRolePower computes it
            // again.
            RolePower = -1;
        }
    }

    private RoleStarUpData GetStarUpSetting()
    {
        // Scans the star-up table for the row with this qualification and the current star. It
        // returns null when there is no such row.
        return Singleton<SettingsModule>.Ins.GetSettingsData<RoleStarUpData>().FirstOrDefault(iRow => iRow.roleQualification == QualificationSetting && iRow.starLV == StarLv);
    }

    /// <summary>此星數沒有升星設定，或升星需求為負數 (滿星)</summary>
    public bool IsFullStar()
    {
        RoleStarUpData _setting = GetStarUpSetting();
        return _setting == null || _setting.costItemAmount < 0;
    }
    #endregion

    #region 等級 / 經驗
    public int Exp
    {
        get { return m_exp; }
        set
        {
            m_exp = value;
            RolePower = -1;
        }
    }

    /// <summary>
    /// 升到指定等級需要的總經驗: the previous level's expSum (the total that ends that level)
    /// times the qualification's exp demand rate, rounded up; int.MaxValue when the table has no
    /// such level.
    /// </summary>
    private int GetExpSum_ToReachLv(int iLv)
    {
        // Level 1 needs no exp. For iLv 3, a row LV 2 with expSum 100 and a rate of 1.5 gives
        // ceil(150) = 150.
        if (iLv <= 1) { return 0; }
        RoleExpData _row = Singleton<SettingsModule>.Ins.GetSettingsData<RoleExpData>().Find(iRow => iRow.LV == iLv - 1);
        if (_row == null) { return int.MaxValue; }
        // The rate falls back to 1 when there is no setting or no qualification.
        double _rate = (m_roleDataSetting != null && QualificationSetting != null) ? QualificationSetting.ReviseFactorRate_RoleExp : 1;
        return (int)Math.Ceiling(_row.expSum * _rate);
    }

    /// <summary>
    /// The cache key is both the exp and the setting, because a transfer changes the
    /// qualification's exp rate without changing the exp. The key starts at -1, so the first read
    /// computes for any non-negative exp.
    /// </summary>
    private int m_cache_LvExp = -1;
    private RoleMainData m_cache_LvSetting;
    private int m_cache_Lv;

    /// <summary>目前經驗換算的等級 (不超過角色等級上限)</summary>
    public int Level
    {
        get
        {
            if (m_cache_LvExp != m_exp || m_cache_LvSetting != m_roleDataSetting)
            {
                int _limit = RPS_Const.LimitRoleLvByOtherSetting;
                int _lv = 1;
                // Counts up from 1 while the total for the next level is reached, and stops at the
                // limit. With totals of 100 for level 2 and 250 for level 3, an exp of 180 gives
                // level 2. A level missing from the table returns int.MaxValue, which ends the
                // walk.
                while (_lv < _limit && GetExpSum_ToReachLv(_lv + 1) <= m_exp)
                {
                    _lv++;
                }
                m_cache_LvExp = m_exp;
                m_cache_LvSetting = m_roleDataSetting;
                m_cache_Lv = _lv;
            }
            return m_cache_Lv;
        }
    }

    /// <summary>目前可以升到的最高等級: 角色等級上限與玩家等級允許的上限中較小者</summary>
    public int MaxLv
    {
        get
        {
            int _limit = RPS_Const.LimitRoleLvByOtherSetting;
            // Looks up the row for the player's level. Without a row, only the role level limit
            // applies.
            PlayerLevelData _playerLv = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<PlayerLevelData>(ExcelEnum.PlayerLevelData.playerLV, Singleton<PlayerModule>.Ins.lv);
            if (_playerLv != null && _playerLv.roleLVMax < _limit)
            {
                _limit = _playerLv.roleLVMax;
            }
            return _limit;
        }
    }

    /// <summary>
    /// MaxLv can be below the role level limit while the player's level is low, so this can be true
    /// early.
    /// </summary>
    public bool IsExpFull() { return Level >= MaxLv; }

    /// <summary>超過最高等級所需總經驗的經驗</summary>
    public int OverflowExp
    {
        // With MaxLv 30 needing 5000 exp, an exp of 5300 gives 300, and any exp below 5000 gives
        // 0.
        get { return Mathf.Max(0, m_exp - GetExpSum_ToReachLv(MaxLv)); }
    }

    /// <summary>目前等級內的經驗進度</summary>
    public RoleExp RoleExpWhitPercentage
    {
        get
        {
            int _lv = Level;
            int _start = GetExpSum_ToReachLv(_lv);
            int _next = GetExpSum_ToReachLv(_lv + 1);
            // At the last level in the table the next total is int.MaxValue, so progress is
            // returned as 0 of 0 rather than measured against that value.
            if (_next == int.MaxValue)
            {
                return new RoleExp(0, 0);
            }
            return new RoleExp(m_exp - _start, _next - _start);
        }
    }

    /// <summary>獲得經驗後的角色 (預覽用的複本)</summary>
    public RoleMain PresumeRoleByExp(int iGainExp)
    {
        RoleMain _presume = Clone();
        // Going through the Exp property also clears the copy's RolePower. The original role is
        // not changed.
        _presume.Exp = m_exp + iGainExp;
        return _presume;
    }
    #endregion

    #region 進化 (轉職)
    public bool IsExistNextStepModel() { return m_roleDataSetting.qualityUpRoleSubID > 0; }

    /// <summary>進化後的角色 (預覽用的複本)</summary>
    public RoleMain GetNextStepRoleMain()
    {
        RoleMain _next = Clone();
        // Only the copy is transferred; this role keeps its current setting.
        _next.OnTransferRoleMainID(m_roleDataSetting.qualityUpRoleSubID);
        return _next;
    }

    public bool IsProcureToTransform_Lv() { return Level >= m_roleDataSetting.miniLvQualityUp; }

    public bool IsProcureToTransform_Star() { return StarLv >= m_roleDataSetting.miniStarQualityUp; }

    /// <summary>進化: 換成新的 RoleMainID，保留星數、經驗、技能等級與裝備</summary>
    public void OnTransferRoleMainID(int iNewRoleMainID)
    {
        // The new row also changes the Level cache key, so Level is worked out again under the new
        // qualification's exp rate. ReSetSkillData clears RolePower.
        SetRoleDataSetting(iNewRoleMainID);
        m_inGrowth = null;
        ReSetSkillData();
    }

    public bool IsSame_FullStarBonus(int iObjID, int iAmount)
    {
        return QualificationSetting.IsSame_FullStarBonus(iObjID, iAmount);
    }
    #endregion

    #region 成長數值 / 戰力
    /// <summary>
    /// 成長資質: (base + star growth per level × (level - 1)) × the qualification's power rate.
    /// </summary>
    public int GetGrowValue(eGrowAbility iGrowAbility)
    {
        RoleAbilityData _ability = m_roleDataSetting.roleAbility;
        if (_ability == null) { return 0; }
        int _base = _ability.GetBaseVelue(iGrowAbility);
        RoleStarGrowData _grow = _ability.GetGrowVelue(iGrowAbility);
        // A star below 1 reads the growth for star 1. For example, a base of 100, a growth of 20
        // per level, level 11 and a rate of 1.2 give (100 + 200) × 1.2 = 360.
        int _growPerLv = _grow != null ? _grow.GetStarGrow(Mathf.Max(1, StarLv)) : 0;
        double _rate = QualificationSetting != null ? QualificationSetting.ReviseFactorRate_Power : 1;
        return (int)Math.Floor((_base + _growPerLv * (Level - 1)) * _rate);
    }

    /// <summary>戰鬥數值 (BattleValueFormula.InitRoleInfo 寫入)</summary>
    public RoleDataBase GetBattleNumber() { return m_battleNumber; }

    /// <summary>
    /// RoleGrowth_AbilityDetail checks this to decide whether InitRoleInfo must run before it reads
    /// the numbers.
    /// </summary>
    public bool IsBattleBaseBeCalculate() { return m_battleNumber.TotalHP > 0; }

    /// <summary>快取的戰力，-1 代表需要重新計算</summary>
    public int RolePower { get; set; }

    /// <summary>重新計算戰力，iIsShowChange 時顯示戰力變化</summary>
    public void CheckRolePower(bool iIsShowChange)
    {
        // The change is shown only when there was an earlier computed value (0 or more) that
        // differs from the new one, as in 1200 going to 1350.
        int _before = RolePower;
        RolePower = -1;
        BattleValueFormula.Ins.InitRoleInfo(this, ExtraPowerRate);
        int _after = BattleValueInterFace.GetRolesPower(this);
        if (iIsShowChange && _before >= 0 && _before != _after)
        {
            Singleton<HintForceViewModule>.Ins.ShowFightingForce(_before, _after);
        }
    }

    /// <summary>血量、攻擊(物理或魔法)、物防、魔防</summary>
    public List<PropertyType> GetRoleValueList()
    {
        BattleValueFormula _formula = BattleValueFormula.Ins;
        // The attack row is physical or magic, depending on the info setting. The list always
        // holds four entries, in the order HP, attack, physical defence, magic defence.
        bool _isPhysical = InfoSetting.IsPhysicalType();
        return new List<PropertyType>()
        {
            CreateProperty(ePropertyTypeData.hpMax, _formula.GetTotalRoleHP(this)),
            _isPhysical ? CreateProperty(ePropertyTypeData.pAtk, _formula.GetTotalPhysicalAtk(this)) : CreateProperty(ePropertyTypeData.mAtk, _formula.GetTotalMagicAtk(this)),
            CreateProperty(ePropertyTypeData.pDef, _formula.GetTotalPhyDef(this)),
            CreateProperty(ePropertyTypeData.mDef, _formula.GetTotalMagDef(this)),
        };
    }

    private static PropertyType CreateProperty(ePropertyTypeData iType, int iValue)
    {
        return new PropertyType(Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<PropertyTypeData>(ExcelEnum.PropertyTypeData.propertyTypeId, (int)iType), iValue);
    }

    /// <summary>能力雷達: 職業的五項能力評分 (血量、傷害、物防、魔防、攻擊)</summary>
    public RadarProperty GetRadarValue()
    {
        return new RadarProperty(m_roleDataSetting, StarLv);
    }

    public class RadarProperty
    {
        /// <summary>評分的最大值</summary>
        public const float MAX_VALUE = 100f;

        public RadarProperty(RoleMainData iSetting, int iStar)
        {
            AbQuality_1 = iSetting.radarHP;
            AbQuality_2 = GetRadarDMG(iSetting, iStar);
            AbQuality_3 = iSetting.radarPDEF;
            AbQuality_4 = iSetting.radarMDEF;
            AbQuality_5 = iSetting.radarPATK;
        }

        private static int GetRadarDMG(RoleMainData iSetting, int iStar)
        {
            int[] _byStar = new int[] { iSetting.radarDMG_star1, iSetting.radarDMG_star2, iSetting.radarDMG_star3,
                                        iSetting.radarDMG_star4, iSetting.radarDMG_star5, iSetting.radarDMG_star6 };
            // The star is clamped to 1..6 before indexing, so star 0 uses radarDMG_star1 and star
            // 8 uses radarDMG_star6.
            return _byStar[Mathf.Clamp(iStar, 1, _byStar.Length) - 1];
        }

        public int AbQuality_1 { get; private set; }
        public int AbQuality_2 { get; private set; }
        public int AbQuality_3 { get; private set; }
        public int AbQuality_4 { get; private set; }
        public int AbQuality_5 { get; private set; }

        /// <summary>
        /// Each score is divided by MAX_VALUE, so 75 gives 0.75. The corners are HP at Top, damage
        /// at RightUp, physical defence at RightDown, magic defence at LeftDown and physical attack
        /// at LeftUp.
        /// </summary>
        public float Top { get { return AbQuality_1 / MAX_VALUE; } }
        public float RightUp { get { return AbQuality_2 / MAX_VALUE; } }
        public float RightDown { get { return AbQuality_3 / MAX_VALUE; } }
        public float LeftDown { get { return AbQuality_4 / MAX_VALUE; } }
        public float LeftUp { get { return AbQuality_5 / MAX_VALUE; } }
    }
    #endregion

    #region 技能
    /// <summary>設定 9 個技能欄位的等級，並重建技能</summary>
    public void SetSkillData(int[] iSkillLv)
    {
        for (int i = 0; i < SKILL_SLOT_COUNT; i++)
        {
            // The values are copied into the role's own array. A null input, or one that is too
            // short, leaves the remaining slots at 1; a 5-entry array leaves slots 5 to 8 at level
            // 1.
            m_skillLv[i] = (iSkillLv != null && i < iSkillLv.Length) ? iSkillLv[i] : 1;
        }
        ReSetSkillData();
    }

    /// <summary>依技能等級、宿命技能重建技能</summary>
    public void ReSetSkillData()
    {
        RolePower = -1;
        // Without a setting or info row, the previous skills are left as they are; only RolePower
        // is cleared.
        if (m_roleDataSetting == null || InfoSetting == null) { return; }

        SkillData[] _skillData = m_roleDataSetting.skillData;
        SkillData[] _awakeData = m_roleDataSetting.skillData_Awake;
        // Without a skill-open row, every slot gets open state 0.
        sbyte[] _openState = InfoSetting.skillOpenID != null ? InfoSetting.skillOpenID.skillOpenState : new sbyte[SKILL_SLOT_COUNT];
        for (int i = 0; i < SKILL_SLOT_COUNT; i++)
        {
            SkillEnum.eSkillType _type = (SkillEnum.eSkillType)i;
            SkillData _data = (_skillData != null) ? _skillData[i] : null;
            SkillData _destinyData;
            // A destiny skill replaces the setting's skill in its slot, even when the setting has
            // none there. Awake skills are never replaced.
            if (m_dic_DestinySkill.TryGetValue(_type, out _destinyData))
            {
                _data = _destinyData;
            }
            // A slot stays null when neither the setting nor a destiny supplies data for it.
            m_skills[i] = _data != null ? new Skill(_data, m_skillLv[i], _openState[i], _type) : null;

            SkillData _awake = (_awakeData != null) ? _awakeData[i] : null;
            m_awakeSkills[i] = _awake != null ? new Skill(_awake, m_skillLv[i], _openState[i], _type) : null;
        }
    }

    /// <summary>
    /// The returned array is a copy, so the caller cannot change the role's levels through it.
    /// </summary>
    public int[] GetSkillLvArray() { return (int[])m_skillLv.Clone(); }

    public Skill GetSkill(SkillEnum.eSkillType ieSkillType) { return m_skills[(int)ieSkillType]; }

    public Skill GetAwakeSkill(SkillEnum.eSkillType ieSkillType) { return m_awakeSkills[(int)ieSkillType]; }

    /// <summary>9 個技能欄位 (新陣列)</summary>
    public Skill[] GetAllSkill() { return (Skill[])m_skills.Clone(); }

    public Skill[] GetAllAwakeSkill() { return (Skill[])m_awakeSkills.Clone(); }

    public SkillVFXData[] GetSkillVfxs() { return CloneOrEmpty(m_roleDataSetting.skill_Vfx); }

    public SkillVFXData[] GetAwakeVfxs() { return CloneOrEmpty(m_roleDataSetting.skill_Awake_Vfx); }

    private static SkillVFXData[] CloneOrEmpty(SkillVFXData[] iVfxs)
    {
        // Missing effect data gives nine null entries rather than a null array.
        return iVfxs != null ? (SkillVFXData[])iVfxs.Clone() : new SkillVFXData[SKILL_SLOT_COUNT];
    }

    /// <summary>可以升級的技能 (主動、固有、被動1、被動2、覺醒)</summary>
    public Skill[] GetUpgardeSkills()
    {
        SkillEnum.eSkillType[] _types = new SkillEnum.eSkillType[] {
            SkillEnum.eSkillType.active, SkillEnum.eSkillType.loop, SkillEnum.eSkillType.passive1,
            SkillEnum.eSkillType.passive2, SkillEnum.eSkillType.awake };
        // Slots without a skill are dropped, so the result can hold fewer than five skills.
        return _types.Select(iType => GetSkill(iType)).Where(iSkill => iSkill != null).ToArray();
    }

    public Skill GetSkillByID(int iSkillID)
    {
        // Returns the first match in slot order, or null when there is none.
        return m_skills.FirstOrDefault(iSkill => iSkill != null && iSkill.SkillData.skillID == iSkillID);
    }

    public Skill GetAwakeSkillByID(int iSkillID)
    {
        return m_awakeSkills.FirstOrDefault(iSkill => iSkill != null && iSkill.SkillData.skillID == iSkillID);
    }

    /// <summary>技能升一級</summary>
    public void Skill_ImproveLv(SkillEnum.eSkillType ieSkillType)
    {
        // Raises the slot's level by one, then rebuilds all nine skills, which also clears
        // RolePower.
        m_skillLv[(int)ieSkillType]++;
        ReSetSkillData();
    }

    /// <summary>以指定的技能取代同類型欄位的技能 (等級跟著此技能)</summary>
    public void SetSkill(Skill iSkill)
    {
        // The slot is replaced directly, with no rebuild. A later ReSetSkillData rebuilds this
        // slot from the setting or destiny data at the stored level.
        m_skillLv[(int)iSkill.SkillType] = iSkill.Level;
        m_skills[(int)iSkill.SkillType] = iSkill;
        RolePower = -1;
    }

    /// <summary>宿命啟動而被替換的技能欄位</summary>
    public List<SkillEnum.eSkillType> DestinySkillPart { get; private set; }

    public void ClearDestinySkill()
    {
        // A new list, so a caller holding the old one can compare the two.
        DestinySkillPart = new List<SkillEnum.eSkillType>();
        // The skills built with destiny replacements stay in place until ReSetSkillData runs.
        m_dic_DestinySkill.Clear();
    }

    public void AddDestinySkill(SkillEnum.eSkillType ieSkillPart, SkillData iSkillData)
    {
        // A slot is listed only once even when it is set again; the latest skill data for the slot
        // wins.
        if (!DestinySkillPart.Contains(ieSkillPart))
        {
            DestinySkillPart.Add(ieSkillPart);
        }
        m_dic_DestinySkill[ieSkillPart] = iSkillData;
    }

    /// <summary>身上裝備的被動技能</summary>
    public List<Skill> EquipPassiveSkill
    {
        get
        {
            List<Skill> _skills = new List<Skill>();
            foreach (Equip _equip in WearedEquips)
            {
                if (_equip != null && _equip.IsExistPassiveSkill())
                {
                    // Each worn passive becomes a level-1 skill of type passive1 with open state
                    // 0. Every read builds a new list.
                    _skills.Add(new Skill(_equip.EquipDataSetting.equipSkill, 1, 0, SkillEnum.eSkillType.passive1));
                }
            }
            return _skills;
        }
    }
    #endregion

    #region 宿命
    /// <summary>角色資訊的六個宿命 (沒有設定的欄位不列入)</summary>
    public List<RoleDestiny> GetAllRoleDestiny()
    {
        if (InfoSetting == null) { return null; }
        // The list is built again only when it is missing or InfoSetting is a different object.
        // Otherwise the same RoleDestiny objects are returned.
        if (m_lzt_RoleDestiny == null || m_cache_DestinyInfo != InfoSetting)
        {
            m_cache_DestinyInfo = InfoSetting;
            m_lzt_RoleDestiny = new List<RoleDestiny>();
            foreach (RoleDestinyData _data in InfoSetting.Ary_RoleDestiny)
            {
                if (_data != null)
                {
                    m_lzt_RoleDestiny.Add(new RoleDestiny(this, _data));
                }
            }
        }
        return m_lzt_RoleDestiny;
    }

    /// <summary>傳入的角色是此角色某個角色型宿命的成員</summary>
    public bool IsFateRoleBy(RoleInfoData iRoleInfo)
    {
        return GetAllRoleDestiny().Any(iDes => iDes.IsFateType_Role() && iDes.DestinySetting.Roles.Contains(iRoleInfo));
    }

    /// <summary>裝備與此角色某個裝備型宿命的裝備同群</summary>
    public bool IsFateGroupEquip(EquipData iEquipData)
    {
        return GetAllRoleDestiny().Any(iDes => iDes.DestinySetting.IsOneOfFateEqGroup(iEquipData));
    }

    public bool IsFateGroupEquip(Equip iEquip)
    {
        return IsFateGroupEquip(iEquip.EquipDataSetting);
    }
    #endregion

    #region 裝備
    /// <summary>身上的裝備，索引為部位 - 1 (Head 為 0)，沒有穿的欄位為 null</summary>
    public Equip[] WearedEquips { get; set; }

    public Equip GetRoleEquip(eEquipParts ieEquipPart)
    {
        // A part maps to index part - 1, so Head is 0. Parts outside the six slots give null.
        int _idx = (int)ieEquipPart - 1;
        return (_idx >= 0 && _idx < WearedEquips.Length) ? WearedEquips[_idx] : null;
    }

    /// <summary>穿上裝備 (取代同部位的裝備)，回傳被換下的裝備</summary>
    public Equip WearEquip(Equip iEquip)
    {
        int _idx = (int)iEquip.eEquipPart - 1;
        Equip _old = WearedEquips[_idx];
        // The piece that was in the slot is released with roleSid 0. Swapping helmet A for helmet
        // B returns A, while wearing the same piece again returns null.
        if (_old != null && _old != iEquip)
        {
            _old.roleSid = 0;
        }
        WearedEquips[_idx] = iEquip;
        iEquip.roleSid = serialID;
        RolePower = -1;
        return _old == iEquip ? null : _old;
    }

    /// <summary>脫下裝備</summary>
    public void UnloadEquip(Equip iEquip)
    {
        for (int i = 0; i < WearedEquips.Length; i++)
        {
            // Every slot is checked, so the piece is removed wherever it sits. A piece that is not
            // worn changes nothing.
            if (WearedEquips[i] == iEquip)
            {
                WearedEquips[i] = null;
                iEquip.roleSid = 0;
                RolePower = -1;
            }
        }
    }

    /// <summary>身上有與此裝備同群的裝備</summary>
    public bool IsWearGroupEquip(EquipData iEquipData)
    {
        return WearedEquips.Any(iEquip => iEquip != null && iEquip.EquipDataSetting.IsSameGroup(iEquipData));
    }

    /// <summary>裝備的攻擊屬性是此角色可以穿的，且角色等級足夠</summary>
    public bool IsCanWear(Equip iEquip)
    {
        int _attribute = iEquip.EquipDataSetting.AttributeID;
        // The equipment's attribute must match one of the role's two wear types, and the role's
        // level must reach the equipment's required level.
        bool _isAllow = _attribute == m_roleDataSetting.WearEquipType1 || _attribute == m_roleDataSetting.WearEquipType2;
        return _isAllow && Level >= iEquip.EquipDataSetting.RequireLv();
    }
    #endregion

    #region 成長 (紅點、新角色)
    public RoleMainInGrowth InGrowth
    {
        get
        {
            // Created on the first read and kept until a transfer clears it.
            if (m_inGrowth == null)
            {
                m_inGrowth = new RoleMainInGrowth(this);
            }
            return m_inGrowth;
        }
    }

    public bool IsRedDot() { return InGrowth.IsShowRedDot(); }

    public void OffNewState() { InGrowth.OffNewState(); }
    #endregion
}
