/*
 * Holds the game's shared constants in one class with only static members: item, role, tutorial,
 * NPC and store IDs, asset, icon and sound names, string.Format templates such as VIP_LV_PREFAB
 * (where string.Format(VIP_LV_PREFAB, 3) gives "Gift_Hv3"), stored-preference keys and scaling
 * divisors. Most values are compile-time consts or static fields fixed in code. The Setting region
 * instead exposes properties that read an integer from the OtherSettingsData table through the
 * private GetValue helper every time they are accessed. Those properties are live values rather
 * than cached copies, and only work once SettingsModule.Ins can answer lookups. UnityEngine is
 * imported only for the Vector2 default resolution.
 */
using UnityEngine;

/// <summary>
/// Every member is const or static, so callers reach values as RPS_Const.NAME; the class itself is
/// not marked static, so the compiler still allows creating instances.
/// </summary>
public class RPS_Const
{
    //资源路径
    public const string UI_Screen_iPadBackGround_GameName = "BackGround_FullScreen"; // 游戏背景GameName
    
    /// <summary>
    /// These IDs are compile-time constants, so the number is copied into each caller when it is
    /// built; changing a value here only reaches code that is rebuilt against this class.
    /// </summary>
    public const int COINS_ID = 200000050;//金币
    public const int DIAMOND_ID = 200000001;//钻石
    public const int ENERGY_ID = 200000002;//体力
    public const int SKILLPOINT_ID = 200000014;//技能点
    public const int IMPROVE_DUST_ID = 200200049;//强化粉尘
    public const int SWEEPTICKET_ID = 200000016;//扫荡券
    public const int EXPERIMENT_COIN_ID = 200000033;//研究经验道具id
    public const int DRAGON_NOW_CONTRIBUTEPOINT_ID = 200000018;//龙王现有的贡献点
    public const int DRAGON_TOTAL_CONTRIBUTEPOINT_ID = 200000020;//龙王已领取的贡献点
    public const int PLAYER_EXP_ID = 200000017;//玩家角色经验值
    public const int PLAYER_HV_EXP_ID = 200000048; //HV本使用的经验

    /// <summary>
    /// ROLEIDRANGE sits directly below the role IDs further down; Teach1_ZaxID, for example, is
    /// 130000001, exactly one above it.
    /// </summary>
    public const int ROLEIDRANGE = 130000000;//角色识别码
    public const int MAXCOUNT_MYFRIEND = 690000001;//好友上限
    public const int MAXCOUNT_PERPAGE = 690000002;//列表每页显示的数量上限
    public const int MAXCOUNT_GAINGIFT = 690000003;//每日领取赠送体力的上限
    public const int MAXCOUNT_SEARCH = 690000004;//搜索结果数量上限
    public const int MAXCOUNT_APPLYPLAYERTOFRIEND = 690000006;//申请列表的数量上限
    public const int GAINENERGY_BYGIFT = 690000008;//赠送体力的数量
    public const int INVITATIONGIFT = 690000009;//邀请赠送的体力值

    public const int COIN_DRAWCARD = 200000021; //抽召唤卷

    public const int COIN_ALLIANCE = 200000019; //群贡献

    //@ TucaoBegin
    public const int ColorID_Red = 401000001;//红
    /// <summary>
    /// The seven color IDs form one consecutive run, from 401000001 for Red to 401000007 for
    /// Colorful.
    /// </summary>
    public const int ColorID_Yellow = 401000002;//黄
    public const int ColorID_Blue = 401000003;//蓝
    public const int ColorID_Orange = 401000004;//橙
    public const int ColorID_Green = 401000005;//绿
    public const int ColorID_Purple = 401000006;//紫
    public const int ColorID_Colorful = 401000007;//百变
    /// <summary>
    /// Some icon paths end in _new and others do not; they are separate strings, so
    /// ITEMDATA_ICON_PATH_NEW and ITEM_ICON_PATH name different resources and cannot replace each
    /// other.
    /// </summary>
    public const string ITEMDATA_ICON_PATH_NEW = "ItemDataIcon_new";
    public const string GEMSTONEDATA_ICON_PATH = "GemstoneDataIcon_new";
    public const string GODDESSDATA_ICON_PATH = "GoddessDataIcon_new";
    public const string SKILLDATA_ICON_PATH = "SkillIcon";
    public const string COSTUMESDATA_ICON_PATH = "CostumeIcon";
    public const string ROLEMAIN_ICON_PATH = "RoleMainIcon";
    public const string EQUIP_ICON_PATH = "EquipIcon";
    public const string ITEM_ICON_PATH = "ItemIcon";
    public const string PLAYER_ICON_PATH = "PlayerIcon";
    public const string ROLEINFO_ICON_PATH = "RoleInfoIcon";

    public const string STORE_IODO_PATH = "b003_03";//图样
    public const string GODDESS_ICON_PATH = "Goddess01_root";//神的小图标
    public const string GODDESS_SPRITSTONE_PATH = "Item_assit_07_magicrock";//神的石头
    /// <summary>
    /// This template is only a placeholder, so string.Format(ROLE_3DMODEL_PATH, name) returns the
    /// name unchanged; a prefix or suffix would have to be added to this string.
    /// </summary>
    public const string ROLE_3DMODEL_PATH = "{0}";
    //@ TucaoEnd

    public const string VIP_LV_PREFAB = "Gift_Hv{0}";

    public const string CONGRATULATIONS_UIVIEW = "Global_Congratulation_Frame";
    //角色信息界面，增加排名图标
    public const string RANKICON_1 = "Rank1";
    /// <summary>
    /// Rank icon names follow the pattern Rank1 to Rank5 but are stored as five separate constants,
    /// and no constant exists beyond Rank5.
    /// </summary>
    public const string RANKICON_2 = "Rank2";
    public const string RANKICON_3 = "Rank3";
    public const string RANKICON_4 = "Rank4";
    public const string RANKICON_5 = "Rank5";

    //引导用的规则型关卡讲解页签DLG索引
    public const string STAGESECTION_SETTING_TITLE = "102";//关卡章节
    /// <summary>
    /// These guide tab indexes are digit strings, not ints, so "129" compares equal only to the
    /// string "129", never to the number 129.
    /// </summary>
    public const string SPECIALSECTION_SETTING_TITLE = "129";//特殊玩法
    public const string ROLEMAIN_SETTING_TITLE = "130";//角色
    public const string ROLEINFO_SETTING_TITLE = "133";//角色信息
    public const string SKILL_SETTING_TITLE = "150";//学习技能-增强技能
    public const string COSTUMES_SETTING_TITLE = "189";//换装
    public const string ITEM_SETTING_TITLE = "200";//碎片召唤
    public const string DRAWMACHINE_SETTING_TITLE = "252";//抽卡机
    public const string EQUIP_SETTING_TITLE = "300";//装备
    public const string GEM_SETTING_TITLE = "400";//宝石

    // Role-Train 訓練場
    public const int TRAINING_ELEMENTARY = 110000001;
    /// <summary>
    /// The three training levels are consecutive IDs, from 110000001 for elementary to 110000003
    /// for senior.
    /// </summary>
    public const int TRAINING_JUNIOR = 110000002;
    public const int TRAINING_SENIOR = 110000003;

    public const int SEARCH_NAME_LENGTH = 2;//搜索的角色名字
    public const int SEARCH_PID_LENGTH = 4;//搜索的角色ID

    // Tutorial ID
    public const int TeachingID_System = 890000001;
    /// <summary>
    /// The tutorial IDs fall into two blocks: the system and feature tutorials start at 890000001,
    /// while the in-battle group starting with TeachingID_Show_Fighting begins at 890000101.
    /// </summary>
    public const int TeachingID_EndBattle = 890000002;
    public const int TeachingID_Dragon_NoOnTime = 890000003;
    public const int TeachingID_Dragon = 890000004;
    public const int TeachingID_SpecialDaily = 890000005;
    public const int TeachingID_WorldBoss = 890000006;
    public const int TeachingID_PvP = 890000007;
    public const int TeachingID_Experiment = 890000008;
    public const int TeachingID_ActivitySection = 890000009;
    public const int TeachingID_EndBattleForMix = 890000010;
    public const int TeachingID_EndBattleForBreak = 890000011;
    public const int TeachingID_EndBattleForInterup = 890000013;
    public const int TeachingID_EndFirstStageTeachFinish = 890000014;   // 第一章關卡教學完成
    public const int TeachingID_Mail = 890000015;                       // 進入郵件教學  
    public const int TeachingID_DrawCard = 890000016;                   // 進入抽卡機教學
    public const int TeachingID_WuDouPvP = 890000017;                   // 進入無雙教學
    public const int TeachingID_AllianceOpen = 890000018;               // 開啟聯盟教學
    public const int TeachingID_Alliance = 890000019;                   // 進入聯盟教學
    public const int TeachingID_Show_Fighting = 890000101;
    public const int TeachingID_Interup = 890000102;
    public const int TeachingID_Interup_After = 890000103;
    public const int TeachingID_Combo = 890000104;
    public const int TeachingID_Combo_Mid = 890000105;
    public const int TeachingID_Combo_After = 890000106;
    public const int TeachingID_Awake = 890000107;
    public const int TeachingID_Awake_After = 890000108;
    public const int TeachingID_Awake_Final = 890000109;

    //Continue教學追蹤
    public const int TeachingContinueID_Stage_1 = 891000001;
    /// <summary>
    /// The continue-tracking IDs run from 891000001 to 891000012 in one sequence, with Stage,
    /// DrawCard, Role and Backpack steps interleaved, so the order of the numbers, not the feature
    /// name, gives their order.
    /// </summary>
    public const int TeachingContinueID_DrawCard_1 = 891000002;
    public const int TeachingContinueID_Role_1 = 891000003;
    public const int TeachingContinueID_Stage_2 = 891000004;
    public const int TeachingContinueID_Stage_3 = 891000005;
    public const int TeachingContinueID_Role_2 = 891000006;
    public const int TeachingContinueID_Role_3 = 891000007;
    public const int TeachingContinueID_Backpack_1 = 891000008;
    public const int TeachingContinueID_Role_4 = 891000009;
    public const int TeachingContinueID_Role_5 = 891000010;
    public const int TeachingContinueID_Role_6 = 891000011;
    public const int TeachingContinueID_Role_7 = 891000012;

    // Tutorial Action ID
    public const int TeachingID_ActionID_System_Reward = 892000001;


    public const int BattleTeach_SectionID = 102000001;
    public const int BattleTeach2_SectionID = 102000002;
    public const int Teach1_ZaxID = 130000001;
    public const int Teach1_AjilisID = 130000002;
    public const int Teach1_ZoeID = 130000003;

    public const int Teach2_Selia = 130000010;
    public const int Teach2_Mamie = 130000011;
    public const int BattleTeach_ForMix_SectionID = 102000012;
    public const int BattleTeach_ForBreak_SectionID = 102000052;
    public const int Teach2_FireStarDragon = 130000012;
    public const int Teach2_HaBi = 130000013;
    public const int Teach2_Zax = 130000014;
    public const int Teach2_Aji = 130000015;
    /// <summary>
    /// Teach2_Zoe (130000200) breaks the consecutive run 130000010 to 130000015 of the other Teach2
    /// roles, so none of these IDs can be computed as an offset from a base value.
    /// </summary>
    public const int Teach2_Zoe = 130000200;

    /// <summary>
    /// The default input ID is the string "-1", not the int -1, so any comparison with it has to be
    /// a string comparison.
    /// </summary>
    public const string CLICKBTN_INPUTDEFAULTID = "-1";
    public const int COUNTDOWN_TIME = 0;
    /// <summary>
    /// This is the same text, "g026_01", as NPC_Goddess_Wish_Pool_ID further down; the two are
    /// independent constants, so editing one leaves the other unchanged.
    /// </summary>
    public const string TUTORIAL_GODDESS = "g026_01";  //邮件介绍神的替身
    
    public const string STORYROLEMODEL = "_s";
    public const string ALMIGHTYINPUT = "1";   //会话系统

    //抽卡动画
    public const string NewRole_Background = "Goddess_GetChar";
    public const string NewRole_Foreground = "Gacha";

    /// <summary>
    /// SKILL_HIDE and SKILL_DISPLAY are char values, so they match single characters such as one
    /// element of a string; the char '1' is not equal to the string "1".
    /// </summary>
    public const char SKILL_HIDE = '1';
    public const char SKILL_DISPLAY = '2';

    //整理界面，排序
    public const string SORTTYPE = "CharacterGrowth.eSortType";
    //训练界面，排序
    public const string SORTTYPE_TRAIN = "Training.eSortType";
    //托管界面，排序
    public const string SORTTYPE_BEHALF = "AccountInfo.eSortType";

    //英雄技能升级，VFX字段
    public const string VFX_HERO_USE_EXPBOOK_AND_IMPROVE_SKILL = "vfx_Heroupgrade_skill";
    public const string VFX_HERO_PROMOTE_QUALITY = "vfx_Heroupgrade_hero";

    //角色品质值，资源名请参考ResourceIndex/ui/Qualitybox
    public const int AbQuality_Black = 101;
    /// <summary>
    /// The five quality values step by 100 (101, 201, 301, 401, 501) and each pairs by name with
    /// one Score_* resource below, so Green (201) goes with Score_C; a new quality needs both a
    /// number and a resource constant.
    /// </summary>
    public const int AbQuality_Green = 201;
    public const int AbQuality_Blue = 301;
    public const int AbQuality_Purple = 401;
    public const int AbQuality_Golden = 501;
    public const string AbQuality_Black_Resource = "Score_D";
    public const string AbQuality_Green_Resource = "Score_C";
    public const string AbQuality_Blue_Resource = "Score_B";
    public const string AbQuality_Purple_Resource = "Score_A";
    public const string AbQuality_Golden_Resource = "Score_S";

    //转生特效，灵魂转换进出门VFX字段
    public const string ROLE_TRANSFER_ROOM_IN = "HeroSoul_in_Anima";
    public const string ROLE_TRANSFER_ROOM_OUT = "HeroSoul_out_Anima";

    //装备强化/转生特效，过场动态图资源字段
    public const string EQ_IMPROVE_EFFECT = "Global_Strengthen";
    public const string EQ_PROMOTE_EFFECT = "Global_StarUP";

    //角色专精属性资源字段
    public const string Unattributed = "fighters_s";
    public const string FireAttributed = "battleelement_1-s";
    public const string EarthAttributed = "battleelement_2-s";
    public const string WindAttributed = "battleelement_3-s";
    public const string WaterAttributed = "battleelement_4-s";
    public const string HolyAttributed = "battleelement_5-s";
    public const string DarkAttributed = "battleelement_6-s";

    public const string GuardJob = "guard_s";             //职业原图
    /// <summary>
    /// FighterJob holds the same text, "fighters_s", as Unattributed above, so both constants name
    /// the same string even though they belong to different groups.
    /// </summary>
    public const string FighterJob = "fighters_s";
    public const string ArcherJob = "archer_s";
    public const string PriestJob = "priest_s";
    public const string MasterJob = "master_s";

    /// <summary>
    /// PhysicsATK and MagicATK are not one apart (141000001 and 142000002), so neither can be
    /// derived from the other by adding one.
    /// </summary>
    public const int PhysicsATK = 141000001;//物理輸出
    public const int MagicATK = 142000002;//魔法輸出

    public const float RATE_ONE = 1.0f;
    /// <summary>
    /// PERCENT, PERMILL and PERTENMILL are float divisors for scaled integers; the equipment refund
    /// rates at the end of the class divide by PERTENMILL, turning a stored 2500 into 0.25.
    /// </summary>
    public const float PERCENT = 100.0f;
    public const float PERMILL = 1000.0f;
    public const float PERTENMILL = 10000.0f;

    public const string Default_pic_Name = "default_pic";
    public const string Default_Qualitybox_Name = "Qualitybox_default";

    //@ Ceremony
    public const int CeremonyBonusReceiveDay = 1;   // 任務完成禮每日只能領一次
    public const int CeremonyMissionCompleteCount = 100;   // 任務完成次數100次即將完成
    public const int CeremonyBonusExtraReceiveHours = 24; // 任務完成禮多給領取的時間

    //@ Tutorial
    public const int TeachingCeremonyQuestID = 598000001;

    //非SDK字段
    public const int PvP_LastBonusRank = 5000;

    //PvP的步阶高价购买表
    public const int PvP_StepTollStoreID = 570000001;

    //PvP的币与购买次数的道具ID
    public const int PvP_Coin_ItemID = 200000023;
    public const int PvP_ChallengeCountItemID = 200000024;

    //PvP假资料
    public const string PVPFakeData = "PVPFakeData";
    public const string PVPLastEnterDay = "PVPLastEnterDay";

    //无双勇者预选赛 相关
    public const int WuDou_StepTollStoreID = 570000009;
    /// <summary>
    /// The WuDou store and item IDs parallel the PvP store and item constants above but with
    /// different numbers, so swapping a PvP constant for its WuDou counterpart changes which store
    /// or item is addressed.
    /// </summary>
    public const int WuDou_CoinItemID = 200000042;
    public const int WuDou_ChallengeItemID = 200000043;

    //音效部分
    //所有音效的字符串
    public const string SE_ClickInto = "01_ClickInto";
    /// <summary>
    /// Sound effect names start with a two-digit number and then a name; the numbers do not form
    /// one continuous run, and in the Home group 28 is listed before 21, so none can be built from
    /// an index.
    /// </summary>
    public const string SE_ClickBack = "02_ClickBack";
    public const string SE_SwitchPage = "03_SwitchPage";
    public const string SE_ClickToUse1 = "04_ClickToUse1";
    public const string SE_ClickToUse2 = "05_ClickToUse2";
    public const string SE_Celebration = "07_Celebration";
    //Home界面用的
    public const string SE_HomeRight = "28_EnterRightSide";
    public const string SE_HomeRole = "21_EnterRole";
    public const string SE_HomeBag = "22_EnterBag";
    public const string SE_HomeQuest = "23_EnterQuest";
    public const string SE_HomeGacha = "24_EnterGacha";
    public const string SE_HomeTraining = "25_EnterTraining";
    public const string SE_HomeRoleLibrary = "26_EnterRoleLibrary";
    public const string SE_HomeCostumes = "27_EnterCostumes";
    //音效部分结束

    public const int NPC_SETTING_ID = 397000007;
    public const int SPECIAL_STAGEID = 129000000;//特殊玩法
    //角色狀態列圖示
    public const string MATK_ICON = "Attributes_mAtk";
    public const string PATK_ICON = "Attributes_pAtk";
    public const string GENERAL_ICON = "Attributes_No";

    public const int ATTRIBUTE_ATKDefindID = 140000001;    //---角色屬性攻擊類別
    public const int ATTRIBUTE_MIGDefindID = 140000002;    //---角色屬性護盾類別
    public const int ATTRIBUTE_GENDefindID = 140000003;    //---角色屬性輔助(通用)類別


    //角色性別圖示
    public const string SEX_MALE = "Sex_male";
    /// <summary>
    /// The three sex icon names differ only after "Sex_", one each for male, female and none.
    /// </summary>
    public const string SEX_FEMALE = "Sex_female";
    public const string SEX_NONE = "Sex_none";

    /// <summary>
    /// Each element's start and combo icons share one numeric suffix, for example starter_3 and
    /// chase_3 for Fire, but the numbering differs from the *Attributed names above, where Fire is
    /// battleelement_1-s.
    /// </summary>
    public const string Ex_InterupIcon = "interruption_0";
    public const string Ex_FireStart = "starter_3";
    public const string Ex_FireCombo = "chase_3";
    public const string Ex_WaterStart = "starter_2";
    public const string Ex_WaterCombo = "chase_2";
    public const string Ex_WindStart = "starter_4";
    public const string Ex_WindCombo = "chase_4";
    public const string Ex_EarthStart = "starter_1";
    public const string Ex_EarthCombo = "chase_1";
    public const string Ex_LightStart = "starter_5";
    public const string Ex_LightCombo = "chase_5";
    public const string Ex_DarkStart = "starter_6";
    public const string Ex_DarkCombo = "chase_6";

    /// <summary>
    /// The NPC setting IDs are spread through the class but form one consecutive run: 397000007 and
    /// 397000008 here, then 397000009 and 397000010 further down.
    /// </summary>
    public const int NPC_IAPSTORE_SETTING_ID = 397000008;

    /// <summary>
    /// The five global NPC IDs run from 130000005 to 130000009, between Teach1_ZoeID (130000003)
    /// and Teach2_Selia (130000010).
    /// </summary>
    public const int GLOBAL_NPC1_ID = 130000005;
    public const int GLOBAL_NPC2_ID = 130000006;
    public const int GLOBAL_NPC3_ID = 130000007;
    public const int GLOBAL_NPC4_ID = 130000008;
    public const int GLOBAL_NPC5_ID = 130000009;

    //PlayerPrefs Keys
    public const string GiveFiveStar_PlayerPrefsKey = "GiveFiveStar_PlayerPrefsKey_x";  //熄灭5星引导
    /// <summary>
    /// These key strings carry extra trailing characters beyond their field names; a value already
    /// saved under a key can only be read back while the string stays exactly as it is.
    /// </summary>
    public const string ScreenQuality_PlayerPrefsKey = "ScreenQuality_PlayerPrefsKeyss";//解析度設定
    public const string ScreenSaveEnergy_PlayerPrefsKey = "ScreenSaveEnergy_PlayerPrefsKeyeew";//耗電模式
    public const string Encrytion_RoleLV = "RoleLV";  //加密解密角色等级
    public const string Encrytion_RoleStar = "RoleStar"; //加密解密角色星级

    //挑战剧情计时
    public const string EnterActivityStageTimeKey = "EnterActivityStageTimeKey";

    //NPC：：礼包特惠
    public const int NPC_GIFTPACKAGE_SETTING_ID = 397000009;

    //NPC：：养女神
    public const int NPC_GROWNUP_SETTING_ID = 397000010;

    //NPC：：祈愿
    public const string NPC_Goddess_Wish_Pool_ID = "g026_01";

    //第二档礼包相关
    public const int SECOND_GIFTPACKAGE_TYPE_ID = 797010000;
    public const string SECOND_GIFTPACKAGE_RECOMMEND_NAME = "ReceiveFirstIAPGift";


    #region Setting
    /// <summary>
    /// Finds the OtherSettingsData row whose otherSettingsID column equals the integer value of the
    /// enum member and returns that row's value field. Nothing is cached, so every property below
    /// repeats this lookup on each read and reflects whatever table SettingsModule.Ins holds at
    /// that moment.
    /// </summary>
    private static int GetValue(eOtherSettings iType)
    {
        return SettingsModule.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, (int)iType).value;
    }

    /// <summary>
    /// Each property of this kind passes one eOtherSettings member to GetValue. The property name
    /// and the enum member do not always match; AmountLimit_Equip, for example, reads
    /// EquipBpUpperbound, so check the enum member rather than the property name.
    /// </summary>
    public static int ROLE_COUNT_IN_PVE_TEAM { get { return GetValue(eOtherSettings.ROLE_COUNT_IN_PVE_TEAM); } }
    public static int ROLE_STAR_COUNT { get { return GetValue(eOtherSettings.ROLE_STAR_COUNT); } }
    public static int ROLE_DESTINY_COUNT { get { return GetValue(eOtherSettings.ROLE_DESTINY_COUNT); } }
    public static int MAIL_ANNEX_COUNT { get { return GetValue(eOtherSettings.MAIL_ANNEX_COUNT); } }
    public static int MAIL_GETALLANNEX_COUNT { get { return GetValue(eOtherSettings.MAIL_GETALLANNEX_COUNT); } }
    public static int MAIL_COUNT { get { return GetValue(eOtherSettings.MAIL_COUNT); } }
    public static int EQUIPBROKEN_AMOUNT { get { return GetValue(eOtherSettings.EQUIPBROKEN_AMOUNT); } }

    /// <summary>
    /// The int setting is narrowed to byte; in the default unchecked context a value above 255
    /// wraps around, so 300 would come back as 44.
    /// </summary>
    public static byte OthersettingID_MaxGemstoneLv { get { return ((byte)GetValue(eOtherSettings.OthersettingID_MaxGemstoneLv)); } }
    public static int MaxAstrolableLv { get { return GetValue(eOtherSettings.MaxAstrolableLv); } }//自动打开Dialog的等级/数量最大限制
    /// <summary>
    /// COS_PROPERTY_LENGTH, RANK_SPECIAL_MARK_NUM, ROLE_STAR_HIEGH_FUNC_VALUE and the two draw
    /// machine IDs are plain static fields, not const or readonly, so any code can reassign them at
    /// runtime and every later reader sees the new value.
    /// </summary>
    public static int COS_PROPERTY_LENGTH = 4;//时装属性圖片的前缀长度
    public static int MAXBBQNUMBER { get { return GetValue(eOtherSettings.MAXBBQNUMBER); } }

    public static int RANK_SPECIAL_MARK_NUM = 9999;
    public static int CHATROOM_PRIVATE_NUM { get { return GetValue(eOtherSettings.CHATROOM_PRIVATE_NUM); } }
    public static int CHATROOM_MESSAGEWORD_NUM { get { return GetValue(eOtherSettings.CHATROOM_MESSAGEWORD_NUM); } }
    /// <summary>
    /// The type is float even though the value assigned is the whole number 120, so arithmetic with
    /// it gives float results.
    /// </summary>
    public static float ROLE_STAR_HIEGH_FUNC_VALUE = 120;
    public static int GODDESS_MOOD_REFRESH_COST { get { return GetValue(eOtherSettings.GODDESS_MOOD_REFRESH_COST); } }

    /// <summary>
    /// PvP角色数量
    /// </summary>
    public static int PvP_RankInTen { get { return GetValue(eOtherSettings.PvP_RankInTen); } }

    /// <summary>
    /// strIDOnExcel表taBbleClient0523项下，iD: 498  nullDataOnSetting
    /// </summary>
    public static int NullDataOnSetting { get { return GetValue(eOtherSettings.NullDataOnSetting); } }

    public static int GeneralDrawMachineID = 252000002;//普通招募
    public static int HeroDrawMachineID = 252000003;//英雄招募

    //角色技能顯示 user not force into common.gemstone.Lv10
    public static int SkillDisplayMask { get { return GetValue(eOtherSettings.SkillDisplayMask); } }

    /// <summary>
    /// The default resolution is 1136 by 640, an aspect ratio of 1.775. Being static readonly on a
    /// struct, neither the field nor its x and y can be assigned from outside the class.
    /// </summary>
    public static readonly Vector2 defaulResolution = new Vector2(1136f, 640f);

    /// <summary>
    /// Unlike the const keys above, these setting keys are mutable static strings, so reassigning
    /// one changes which key all later reads and writes use.
    /// </summary>
    public static string PlayerBGM_Settings_Key = "GameBGM";
    public static string PlayerSE_AndVoice_Settings_Key = "GameSE_AndVoice";
    public static string SDK_Notify_Settings_Key = "SDK_Notify_Settings_Key_kse";
    public static int AmountLimit_Equip { get { return GetValue(eOtherSettings.EquipBpUpperbound); } }

    public static int ALLIANCE_LETTER_CONTENT_LENGTH { get { return GetValue(eOtherSettings.AllianceLetter_WordsLimit); } }

    //ItemSettings
    public static int PACKBATCHITEM_AMOUNT { get { return GetValue(eOtherSettings.BACKPACK_MULTISALE_NUM); } }
    public static int PACKLIMIT_AMOUNT { get { return GetValue(eOtherSettings.ItemBpUpperbound); } }

    ///<summary>
    /// 角色最高等級
    ///</summary>
    public static int LimitRoleLvByOtherSetting { get { return GetValue(eOtherSettings.RoleLvUpperbound); } }
    //---QUSET用
    public static int LimitEquipLvByOtherSetting { get { return GetValue(eOtherSettings.Equip_MaxLevel); } }

    ///<summary>
    /// 最高SP
    ///</summary>
    public static int MAX_SKILLPOINT { get { return GetValue(eOtherSettings.SkillPointAmount); } }
    ///<summary>
    /// 玩家最高等級
    ///</summary>
    public static int MAX_PlAYER_LEVEL { get { return GetValue(eOtherSettings.PlayerLvUpperbound); } }


    //PvP相关设定，冷却决定是否仍在冷却中，CD是对请求的收入，Timer是还有多少时间，CD/DT/Button.cs使用
    public static int WUDOU_BATTLE_CD_TIME { get { return GetValue(eOtherSettings.WuDou_BattleCD_Time); } }
    public static int WUDOU_REFRESH_CD_TIME { get { return GetValue(eOtherSettings.WuDou_RankRefresh_Time); } }
    public static int WUDOU_CHALLENGE_COUNT { get { return GetValue(eOtherSettings.WuDou_BattleCount); } }
    /// <summary>
    /// The flag is true only when the stored value is exactly 1; 0, 2 or -1 all give false.
    /// </summary>
    public static bool WUDOU_ISBETA { get { return GetValue(eOtherSettings.WuDou_BETA_Open) == 1 ? true : false; } }

    //Yimo battle count
    public static int YIMO_CHALLENGE_COUNT { get { return GetValue(eOtherSettings.YimoDailyCountMax); } }

    //开启最大体力值
    public static int ENERGYMAXVALUE { get { return GetValue(eOtherSettings.EnergyMaxValue); } }

    //单次购买体力值
    public static int EACHBUYENERGY { get { return GetValue(eOtherSettings.StaminaBuyAmount); } }

    //加，除符号
    public static string PLUS { get { return SettingsModule.Ins.GetGameText(eGameText.UIPhrase.Global.plus_text); } }
    /// <summary>
    /// PLUS and DIVIDE return localized game text rather than literal symbols, fetched again
    /// through SettingsModule.Ins.GetGameText on every read.
    /// </summary>
    public static string DIVIDE { get { return SettingsModule.Ins.GetGameText(eGameText.UIPhrase.Global.fraction); } }

    //Teach IDs
    public static int Teach_EquipImprove { get { return GetValue(eOtherSettings.Tutorial_Use_Equip); } }
    public static int Teach_EquipBreakdown { get { return GetValue(eOtherSettings.Tutorial_Use_Equip_Break); } }
    public static int Teach_EquipPromote { get { return GetValue(eOtherSettings.Tutorial_Use_Equip_StarUp); } }



    //---60_EQUIP SYNTHESIS
    public static int PhyFrgmtItemID { get { return GetValue(eOtherSettings.EquipStarUp_Common_Physical); } }
    public static int MagFrgmtItemID { get { return GetValue(eOtherSettings.EquipStarUp_Common_Magic); } }
    public static int RareFrgmtItemID { get { return GetValue(eOtherSettings.EquipStarUp_Rare); } }
    public static int UltFrgmtItemID { get { return GetValue(eOtherSettings.EquipStarUp_Ultra); } }
    /// <summary>
    /// The int setting is divided by PERTENMILL cast to float, so the quotient is a float that is
    /// then widened to double: a stored 2500 returns 0.25, while 3333 returns the float nearest
    /// 0.3333, not the exact double.
    /// </summary>
    public static double RateOfImproveDustForBackdown { get { return GetValue(eOtherSettings.EquipSalvage_PowderRefundRate) / (float)RPS_Const.PERTENMILL; } }
    public static double RateOfFragmentForBackdown { get { return GetValue(eOtherSettings.EquipStarUp_RefundRate) / (float)RPS_Const.PERTENMILL; } }
    public static double RateOfUltFragForBackdown { get { return GetValue(eOtherSettings.EquipSalvage_UltraGainRefundRate) / (float)RPS_Const.PERTENMILL; } }

    #endregion setting

    #region 暫時放在此 有空看是不是字首有撞
    //--------------------------------IsShowIngame
    public static string isShowSocialPic_Key = "isShowSocialPic_Keysdfsdf";
    /// <summary>
    /// The stored key text begins "isisShow", unlike the field name; saved values are found by the
    /// string, not the field name, so the text must stay as it is.
    /// </summary>
    public static string isShowStory_Key = "isisShowStory_Key_Keysdfsdf"; 
    #endregion
}
