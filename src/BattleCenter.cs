/*
 * Runs one battle from setup to teardown. A Load* entry point for each battle type records the
 * type and its mode data, then CommandSettingForBattle hands the teams to ActorController, resets
 * per-battle values and preloads assets. Loading continues through a chain of callbacks: scene
 * load, camera, actor creation, passive skills, fade and intro camera. ChangeBattleState then
 * drives the StartBattle, ChangeArea, Fighting and AfterBattle phases while Update advances the
 * battle clock. The end path runs CallAfterBattle, PlayAfterBattle, then a result-module call or
 * ClearAsset, which finishes by invoking the caller's completion callback. Score and timer values
 * live in string-keyed SimpleEncryption maps behind wrapper properties.
 */
using Debug = UnityEngine.Debug;
using EnemyID = System.Int32;

using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using ExcelEnum;
using SkillEnum;

using Random = UnityEngine.Random;

/// <summary>
/// 戰鬥中心負責呼叫管理各管理 所有關於『戰鬥』的動作都要經過這個Class
/// </summary>
public class BattleCenter : DataModuleBase
{
    /// <summary>
    /// Shared instance taken from Singleton&lt;BattleCenter&gt;; the class itself calls this same
    /// instance when it touches BattleTimeGroup and OtherBattleCamera.
    /// </summary>
    public static BattleCenter Ins { get { return Singleton<BattleCenter>.Ins; } }
    /// <summary>
    /// 戰鬥UI的類型
    /// </summary>
    public const string PVE_UI = "Battle_Main";
    /// <summary>
    /// These UI asset IDs are added to the preload list by GetBaseAsset, one per battle type, so
    /// each battle preloads only its own main view.
    /// </summary>
    public const string PVP_UI = "Battle_PVP_Main";
    public const string Global_Battle_UI = "Battle_Global_Fight";
    public const string Experiment_UI = "Battle_Experiment";
    public const string CoBattle_UI = "CoBattle_Main";
    public const string YimoBattle_UI = "Battle_Yimo_Fight";

    /// <summary>
    /// Completion callback passed to every Load* method; End invokes it with the battle scene, the
    /// win flag and the result back-type.
    /// </summary>
    private System.Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> mBatttle_Complete_CallBack;
    /// <summary>
    /// Current phase. It starts as BeforeBattle in Awake and is changed only through
    /// ChangeBattleState; UpdateBattleTime counts time only while it is Fighting.
    /// </summary>
    private BattleState mNowBattleState;
    /// <summary>
    /// Gates SendMsgToUI: while false, every UI message is dropped, so messages sent before the
    /// battle view finishes loading are lost rather than queued.
    /// </summary>
    private bool mIsLoadBattleUI = false;
    private RenderTexture mAwakeTipTexture;
    private RenderTexture mAwakeTipTexture_Enemy;
    
    /// <summary>
    /// 戰鬥地圖控制
    /// </summary>
    private BattleMapSystem mBattleMapSys;
    /// <summary>
    /// 戰鬥角色控制(角色創建/角色AI控制/角色數值運算)
    /// </summary>
    private ActorController Actor_Ctrl;
    /// <summary>
    /// Cached in Awake and used for LoadForBattle lookups, which read from the preloaded battle
    /// asset set built by LoadAsset.
    /// </summary>
    private AssetCreatorModule Asset_Creator;

    /// <summary>
    /// 用於在戰鬥開始結束顯示OP畫面
    /// </summary>
    public BattleFadeCtrl Battle_Fade;
    /// <summary>
    /// 戰鬥攝影機控制 目前包含視角跟 攝影機移動
    /// </summary>
    public BattleCameraCtrl BattleCamera;
    /// <summary>
    /// Camera used outside the main battle camera; ClearAsset disables its Camera component and
    /// then destroys this component.
    /// </summary>
    public GlobalCameraCtrl OtherBattleCamera;
    /// <summary>
    /// 時間停止管理器 此Class存放 時間群組的管理
    /// </summary>
    public SWP_TimeGroupController TimeGroupController;
    /// <summary>
    /// Intro camera created by RoomInCameraInit; SkipMapCamera ends its fly-through early when any
    /// key is pressed before the battle starts.
    /// </summary>
    private RoomInCameraCtrl mRoomInCameraCtrl;

    /// <summary>
    /// 用於存放所有戰鬥資源的根基
    /// </summary>
    public Transform BattleResRoot;
    /// <summary>
    /// 戰鬥場景
    /// </summary>
    public GameObject BattleScene;
    /// <summary>
    /// 自動戰鬥開關
    /// </summary>
    bool mAutoFight = false;
    /// <summary>
    /// 開啟彈幕顯示 (此選項為給Debug用 所以不放在 mBattleSettings)
    /// </summary>
    public bool OpenBattleBarrage = false;
    /// <summary>
    /// 用於戰鬥UI時間倍率控制
    /// </summary>
    private int mBattleTimeGroupID;
    /// <summary>
    /// Counter exposed through battleRewardCount; it is reset to 0 both in InitBattleValue and when
    /// the StartBattle phase begins.
    /// </summary>
    private int mBattleRewardCount;
    /// <summary>
    /// Reward count from LoadPVE, passed to ActorController.InitActors in BattleMemberInit. Other
    /// battle types do not set it, so they reuse the last PVE value.
    /// </summary>
    private int mTotalRewardCount;
    /// <summary>
    /// 是否為新手教學戰鬥
    /// </summary>
    private bool mIsTorturial;
    /// <summary>
    /// Tutorial texture component found on the prefab loaded in CreatBattleResRoot; SetTurtoiseTex
    /// does nothing while it is null.
    /// </summary>
    private BattleTurtoise_Tex mBattleTurtoiseTex;
    /// <summary>
    /// Tutorial driver created under BattleResRoot for tutorial battles;
    /// ChangeBattleState(Fighting) starts it, and so does PlayAfterBattle in the tutorial section
    /// check.
    /// </summary>
    private BattleTurtoise mTurtoise;
    /// <summary>
    /// Awake-state flag for the UI, cleared at StartBattle and ChangeArea and read back through
    /// GetIsUseAwake.
    /// </summary>
    private bool mIsUseAwake = false;
    /// <summary>
    /// Battle mode chosen by the Load* method. It selects the preload UI assets, the scene and BGM,
    /// the UI message target, the result handler and the score rules.
    /// </summary>
    private eBattleType mThisBattleType = eBattleType.None;
    private bool mIsWatchMode = false;

    /// <summary>
    /// Built once in InitBattleSettingValue from battle-setting IDs, each with a second argument of
    /// 1; callers read them through AwakeSkillEffect and Step2SkillEffect.
    /// </summary>
    private SkillEffect mAwakeSkillEffect;
    private SkillEffect mStep2SkillEffect;
    /// <summary>
    /// 角色動畫暫停(技能動作)
    /// </summary>
    public bool ActorPasueTime = false;
    /// <summary>
    /// 暫停戰鬥
    /// </summary>
    public bool GamePause = false;
    /// <summary>
    /// 檢視模式
    /// </summary>
    public bool ReviewMode = false;
    /// <summary>
    /// 角色無限血模式
    /// </summary>
    public bool InfinityHP = false;
    /// <summary>
    /// Cheat-style toggles, read by code outside this class; InitBattleValue turns both off at the
    /// start of every battle.
    /// </summary>
    public bool InfinitySP = false;
    private bool mInfinityTime;
    /// <summary>
    /// 地圖功能使用
    /// </summary>
    private bool mIsTool;
    /// <summary>
    /// World boss row looked up by battle ID in LoadGlobal_Battle and LoadCo_Battle.
    /// RoomInCameraInit picks its intro camera asset when present; when null, the defaults are
    /// used.
    /// </summary>
    private WorldBossData mBossData;
    /// <summary>
    /// Set to false at the start of a world-boss battle through SetCastWorldBossEvent, so the boss
    /// event skill can be cast again in each new fight.
    /// </summary>
    private bool mIsCastWorldBossEvent;

    /// <summary>
    /// Makes AddYimoScore_FromKillBoss award its bonus once per battle; InitBattleValue clears it.
    /// </summary>
    private bool mIsAddKillBossScore;

    /// <summary>
    /// Boss-fight skill and its VFX copied from WorldBossModule in LoadGlobal_Battle. A null value
    /// is logged there but not replaced.
    /// </summary>
    public SkillData Global_UseSkill;
    public SkillVFXData Global_UseSkillVfx;
    /// <summary>
    /// Skill ID read from the battle settings once, in InitBattleSettingValue.
    /// </summary>
    public int Global_Step2SkillID;

    #region Dictionary
    /// <summary>
    /// 戰鬥數值表
    /// Key : eBattleSettingsData
    /// Value : 數值
    /// </summary>
    private Dictionary<eBattleSettingsData, int> BattleSettingPool;
    #endregion

    /// <summary>
    /// 需要在戰鬥開始時 註冊SWP_TimedGameObject 的物件
    /// </summary>
    private GameObject[] mNeedAddTimeCtrObj;

    /// <summary>
    /// HP and energy snapshots for Experiment battles, fetched in LoadExperiment.
    /// CommandSettingForBattle passes their TeamEnergy on, and GetExpHpRate reads their
    /// TeamBloodList.
    /// </summary>
    private ExperimentTeamData mMyExperimentHpData;
    private ExperimentTeamData mEnemyExperimentHpData;

    /// <summary>
    /// 取得目前戰鬥場景的Animator
    /// </summary>
    private Animator mSceneAnimator;
    /// <summary>
    /// StartBattle component found on the loaded scene; it supplies the scene UI colour and the
    /// objects that need time control, and starts the scene sequence.
    /// </summary>
    private StartBattle mStartBattle;
    
    /// <summary>
    /// 音效 ID
    /// </summary>
    private const string mSE_FightStart = "se_battle_game_start";
    /// <summary>
    /// Statistics references, cleared in CommandSettingForBattle. A non-null LastShotActor becomes
    /// the centre hero on the victory screen.
    /// </summary>
    public Actor LastShotActor;
    public Actor LastDeadActor;
    /// <summary>
    /// Camera found on the win/lose result prefab in PlayAfterBattle; it stays null for world-boss
    /// and Yimo battles, which skip that prefab.
    /// </summary>
    public Camera WinCameraRoot;
    /// <summary>
    /// When true, a global fight skips SetGlobalBattleResulData at the end of PlayAfterBattle;
    /// nothing in this class sets it.
    /// </summary>
    public bool isCobattle = false;

    #region AssetID
    /// <summary>
    /// Asset IDs used with the battle preload; all of them are added in GetBaseAsset so
    /// LoadForBattle can find them later.
    /// </summary>
    private const string BattleScreenFaderAID = "BattleScreenFader";
    private const string BattleCameraAID = "BattleCamera";
    private const string BattleRoomInCameraAID = "BattleRoomInCamera";
    private const string BatlleResultWin_RootAID = "BatlleResultWin_Root";
    private const string BatlleResultLose_RootAID = "BatlleResultLose_Root";
    private const string SE_Vitory = "se_battle_mission_complete";
    private const string SE_Fail = "se_battle_,mission_failed";
    #endregion

    /// <summary>
    /// 戰鬥結束後等待的時間
    /// </summary>
    private float mAfterBattleWaitTime = 4.5f;
    /// <summary>
    /// 戰鬥結束動畫顯示的時間
    /// </summary>
    private float mEndBattleAnimaShowTime = 4f;
    /// <summary>
    /// 戰鬥開始動畫的時間
    /// </summary>
    private float mStartBattleAnimaTime = 1f;

    /// <summary>
    /// 結算時已使用的英雄站位
    /// </summary>
    private List<int> mHeroPositions = new List<int>();

    /// <summary>
    /// 各角色的得分紀錄
    /// </summary>
    private Dictionary<Actor, int> mBattke_SingleRecord = new Dictionary<Actor, int>();


    /// <summary>
    /// No module messages or restart preparation are handled; both overrides are empty.
    /// </summary>
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    public RenderTexture AwakeTipTexture
    {
        get { return mAwakeTipTexture; }
        set { mAwakeTipTexture = value; }
    }

    public RenderTexture AwakeTipTexture_Enemy
    {
        get { return mAwakeTipTexture_Enemy; }
        set { mAwakeTipTexture_Enemy = value; }
    }

    /// <summary>
    /// Setting true also sends UI_Standby through SetBattleUIState, which is possible because the
    /// flag is stored first and the UI gate then passes.
    /// </summary>
    public bool IsLoadBattleUI
    {
        get { return mIsLoadBattleUI; }
        // InitBattleValue sets this to false at every battle start, so the battle view must set it
        // true again once it has loaded.
        set 
        { 
            mIsLoadBattleUI = value;
            if (mIsLoadBattleUI) SetBattleUIState(eControlBattleUI.UI_Standby);
        }
    }

    /// <summary>
    /// 是否為自動戰鬥模式
    /// </summary>
    public bool AutoFight
    {
        get { return mAutoFight; }
        // Turning auto fight on also calls SetCheckUseSkillState(false) for the player team;
        // turning it off leaves that state alone. Either way the choice is saved to
        // UIPreferecneModule.
        set 
        {
            mAutoFight = value;
            if (mAutoFight)
            {
                Singleton<ActorController>.Ins.SetCheckUseSkillState(false, eBattleTeam.T_Player);
            }
            Singleton<UIPreferecneModule>.Ins.AutoFighting = mAutoFight;
        }
    }

    /// <summary>
    /// Stored only in UIPreferecneModule, not in this class, so the value carries across battles.
    /// </summary>
    public bool AutoSkillTip
    {
        get { return Singleton<UIPreferecneModule>.Ins.ShowAutoSkillTip; }
        set { Singleton<UIPreferecneModule>.Ins.ShowAutoSkillTip = value; }
    }
    

    /// <summary>
    /// 目前UI的播放倍率
    /// </summary>
    private Battle_BaseUIView.eBattleSpeed mUI_Speed = Battle_BaseUIView.eBattleSpeed.None;
    /// <summary>
    /// 獲得目前戰鬥給予UI的播放倍率
    /// </summary>
    /// <returns></returns>
    public Battle_BaseUIView.eBattleSpeed UI_Speed
    {
        
        get 
        {
            
            // Any cached speed other than None, X2 or X4 is replaced by the saved preference on
            // read. For example, an X1 cache is reloaded from preferences, while X2 is returned as
            // is.
            if (mUI_Speed != Battle_BaseUIView.eBattleSpeed.None && mUI_Speed != Battle_BaseUIView.eBattleSpeed.X2 && mUI_Speed != Battle_BaseUIView.eBattleSpeed.X4)
            {
                mUI_Speed = Singleton<UIPreferecneModule>.Ins.BattleSpeed;
                return mUI_Speed;
            }
            return mUI_Speed; 
        }
        // Writing the speed also saves it to preferences; InitBattleValue relies on this to copy
        // the saved speed back in each battle.
        set { mUI_Speed = value; Singleton<UIPreferecneModule>.Ins.BattleSpeed = mUI_Speed; }
    }

    /// <summary>
    /// [BattleResult]取得當次戰鬥是否勝利
    /// </summary>
    public bool WinTheBattle = true;

    /// <summary>
    /// Default that InitBattleSettingValue overwrites with the ShowBattleBarageChance setting.
    /// </summary>
    private float mShowBattleBarageChance = 100;
    /// <summary>
    /// [Settings]取得戰鬥彈幕顯示機率
    /// </summary>
    public float ShowBattleBarageChance { get { return mShowBattleBarageChance; } set { mShowBattleBarageChance = value; } }

    /// <summary>
    /// [戰鬥時間群組]儲存TimeGroup
    /// </summary>
    public Dictionary<int, List<SWP_InternalTimedGameObject>> BattleTimeGroup = new Dictionary<int, List<SWP_InternalTimedGameObject>>();

    /// <summary>
    /// Time-group ID used to control the battle UI's time rate; InitBattleValue resets it to 0.
    /// </summary>
    public int BattleTimeGroupID { get { return mBattleTimeGroupID; } set { mBattleTimeGroupID = value; } }

    /// <summary>
    /// 獲得戰鬥動畫的倍率
    /// </summary>
    /// <returns></returns>
    private float mBattleRunSpeed = 1;
    public float BattleRunSpeed { get { return mBattleRunSpeed; } set { mBattleRunSpeed = value; } }

    /// <summary>
    /// -1 means no failure reason. CallAfterBattle stores its argument here, forcing -1 on a win;
    /// time-outs pass 2.
    /// </summary>
    public int FailType = -1;

    private float mBattleUIRunSpeed = 1;
    /// <summary>
    /// 獲得戰鬥UI的倍率
    /// </summary>
    /// <returns></returns>
    public float BattleUIRunSpeed { get { return mBattleUIRunSpeed; } set { mBattleUIRunSpeed = value; } }

    /// <summary>
    /// The battle clock is kept in the float SimpleEncryption map under its own key, so every read
    /// and write goes through GetFloatFromAES or SetValueToAES. It reads 0 until first written.
    /// </summary>
    private float mBattleTime { get { return GetFloatFromAES("mBattleTime"); } set { SetValueToAES("mBattleTime", value); } }

    public int battleRewardCount
    {
        get { return mBattleRewardCount; }
        set { mBattleRewardCount = value; }
    }

    //戰鬥時間上限 || 秒
    private float mBattleLimitTime = 180;
    /// <summary>
    /// Seconds allowed before UpdateBattleTime declares time up. Each Load* method passes it
    /// through CommandSettingForBattle into InitBattleValue.
    /// </summary>
    public float battleLimitTime { get { return mBattleLimitTime; } set { mBattleLimitTime = value; } }

    /// <summary>
    /// 是否需要傳戰鬥Log :
    /// [UDP_Log][NewWorldLogSwitch][是否戰鬥Log]
    /// </summary>
    public bool IsNeedSendLog
    {
        get
        {
            bool isWorld = true;
            // isWorld is fixed at true, so this is true when either the PVE log switch or the
            // non-PVE log switch is on.
            return FunctionStatusForReview.isUDP_log_PVE_enable || (FunctionStatusForReview.isUDP_log_notPVE_enable == isWorld);
        }
    }

    /// <summary>
    /// 戰鬥log
    /// </summary>
    public string BattleLog = string.Empty;
    /// <summary>
    /// 添加戰鬥Log
    /// </summary>
    /// <param name="iLog"></param>
    public void AddBattleLog(string iLog)
    {
        // Each entry goes on a new line, prefixed with the battle time floored to whole seconds.
        // At 12.7 s, "hit" becomes "12 => hit".
        BattleLog += "\n";
        BattleLog += Mathf.FloorToInt(GetBattleTime()) + " => " + iLog;
    }

#region Color
    /// <summary>
    /// 普通文字顏色
    /// </summary>
    public Color Color_Normal = Color.black;
    /// <summary>
    /// 傷害文字顏色
    /// </summary>
    public Color Color_Hurt = Color.black;
    /// <summary>
    /// 冰凍文字顏色
    /// </summary>
    public Color Color_Froze = Color.black;
    /// <summary>
    /// 燃燒文字顏色
    /// </summary>
    public Color Color_Burn = Color.black;
    /// <summary>
    /// 石化文字顏色
    /// </summary>
    public Color Color_Stone = Color.black;
    /// <summary>
    /// 感電文字顏色
    /// </summary>
    public Color Color_Shock = Color.black;
    /// <summary>
    /// 光文字顏色
    /// </summary>
    public Color Color_Light = Color.black;
    /// <summary>
    /// 暗文字顏色
    /// </summary>
    public Color Color_Dark = Color.black;
    #endregion

    /// <summary>
    /// True for both world-boss modes; CoBattle and Yimo are not included, so they take their own
    /// branches wherever this is tested.
    /// </summary>
    public bool IsGlobalFight { get { return (mThisBattleType == eBattleType.Global_Attack || mThisBattleType == eBattleType.Global_Defense); } }

    public eBattleType thisBattleType { get { return mThisBattleType; } }

    public bool IsWatchMode
    {
        get { return mIsWatchMode; }
        set { mIsWatchMode = value; }
    }

    public SkillEffect AwakeSkillEffect { get { return mAwakeSkillEffect; } }

    public SkillEffect Step2SkillEffect { get { return mStep2SkillEffect; } }

    public bool InfinityTime { get { return mInfinityTime; } set { mInfinityTime = value; } }

    /// <summary>
    /// 是否已經施放BOSS世界事件技能
    /// </summary>
    /// <param name="iStatus"></param>
    public void SetCastWorldBossEvent(bool iStatus) { mIsCastWorldBossEvent = iStatus; }
    /// <summary>
    /// Read-only view of the flag set through SetCastWorldBossEvent.
    /// </summary>
    public bool IsCastWorldBossEvent { get { return mIsCastWorldBossEvent; } }

    //全局戰鬥數值 【最高分數】
    private int mGlobal_HighScore { get { return GetIntFromAES("mGlobal_HighScore"); } set { SetValueToAES("mGlobal_HighScore", value); } }
    /// <summary>
    /// 全局戰鬥數值[最高分數]
    /// </summary>
    public int Global_HighScore { get { return mGlobal_HighScore; } }

    //全局戰鬥數值 【BOSS的基礎得點】
    private int mGlobal_BasePoint { get { return GetIntFromAES("mGlobal_BasePoint"); } set { SetValueToAES("mGlobal_BasePoint", value); } }
    /// <summary>
    /// 全局戰鬥數值[BOSS的基礎得點]
    /// </summary>
    public int Global_BasePoint { get { return mGlobal_BasePoint; } }


    //全局戰鬥數值 【當前 淨分數】
    private int mGlobal_NowScore { get { return GetIntFromAES("mGlobal_NowScore"); } set { SetValueToAES("mGlobal_NowScore", value); } }
    
    //全局戰鬥數值 【球員 上次計算時 的遊戲時間】
    private float mGlobal_TimeScoreLastTime { get { return GetFloatFromAES("mGlobal_TimeScoreLastTime"); } set { SetValueToAES("mGlobal_TimeScoreLastTime", value); } }

    //全局戰鬥數值 【球員 時間得分】 
    private float mGlobal_TimeScore { get { return GetFloatFromAES("mGlobal_TimeScore"); } set { SetValueToAES("mGlobal_TimeScore", value); } }
    
    //全局戰鬥數值 【球員 額外獎勵分】 (Log用)
    private int mGlobal_ExtraScore { get { return GetIntFromAES("mGlobal_ExtraScore"); } set { SetValueToAES("mGlobal_ExtraScore", value); } }

    //全局戰鬥數值 【球員 額外獎勵分】
    public float mGlobal_ExtraBonusRate { get { return GetFloatFromAES("mGlobal_ExtraBonusRate"); } set { SetValueToAES("mGlobal_ExtraBonusRate", value); } }

    //全局戰鬥數值【攻方得點比例】
    private float mGlobal_AtkPointRate { get { return GetFloatFromAES("mGlobal_AtkPointRate"); } set { SetValueToAES("mGlobal_AtkPointRate", value); } }

    //全局戰鬥數值【攻方 打斷獎勵資料】
    private int mGlobal_AtkInterupExtraPoint { get { return GetIntFromAES("mGlobal_AtkInterupExtraPoint"); } set { SetValueToAES("mGlobal_AtkInterupExtraPoint", value); } }


    //全局戰鬥數值【守方得點比例】
    private float mGlobal_DefPointRate { get { return GetFloatFromAES("mGlobal_DefPointRate"); } set { SetValueToAES("mGlobal_DefPointRate", value); } }

    //全局戰鬥數值【守方治療得點比例】
    private float mGlobal_DefHealPointRate { get { return GetFloatFromAES("mGlobal_DefHealPointRate"); } set { SetValueToAES("mGlobal_DefHealPointRate", value); } }

    //全局戰鬥數值【守方抗傷得點比例】
    private float mGlobal_DefTankPointRate { get { return GetFloatFromAES("mGlobal_DefTankPointRate"); } set { SetValueToAES("mGlobal_DefTankPointRate", value); } }

    //全局戰鬥數值【守方打斷得點比例】
    private int mGlobal_DefInterupExtraPoint { get { return GetIntFromAES("mGlobal_DefInterupExtraPoint"); } set { SetValueToAES("mGlobal_DefInterupExtraPoint", value); } }

    /// <summary>
    /// 英魔積分
    /// </summary>
    public int Yimo_NowScore
    {
        get { return mYimo_NowScore; }
    }
    /// <summary>
    /// Reads and writes the same "mGlobal_NowScore" key as mGlobal_NowScore, so Yimo and world-boss
    /// scores share one stored value, and resetting either resets both.
    /// </summary>
    private int mYimo_NowScore { get { return GetIntFromAES("mGlobal_NowScore"); } set { SetValueToAES("mGlobal_NowScore", value); } }

    /// <summary>
    /// PlayAfterBattle waits on a Yimo win until this becomes true through SetYimoDieEndStatue; it
    /// starts true and InitBattleValue sets it true again.
    /// </summary>
    bool mIsEndYimoDieAnima = true;
    public void SetYimoDieEndStatue(bool iStatus) { mIsEndYimoDieAnima = iStatus; }
    

    /// <summary>
    /// 取得戰鬥設定值
    /// </summary>
    /// <param name="iEnum"></param>
    /// <returns></returns>
    public int GetBattleSettingValue(eBattleSettingsData iEnum)
    {
        // Lookups are cached in BattleSettingPool on first use: a missing key is read from the
        // BattleSettingsData table, stored and returned, and later calls read the cache.
        if(BattleSettingPool == null)
            BattleSettingPool = new Dictionary<eBattleSettingsData, int>();
        // Without the settings module, 0 is returned and nothing is cached, so a later call after
        // the module exists will still read the table.
        if (Singleton<SettingsModule>.Ins == null)
        {
            return 0;
        }

        if (BattleSettingPool == null || !BattleSettingPool.ContainsKey(iEnum))
        {
            int _value = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<BattleSettingsData>(ExcelEnum.BattleSettingsData.battleSettingsID, (int)iEnum).value;
            BattleSettingPool.Add(iEnum, _value);
            return _value;
        }
        else
        {
            return BattleSettingPool[iEnum];
        }
    }

    public Color GetColorByBattleSetting(int _color)
    {
        // Decodes a 9-digit RGB integer into three 3-digit channels. For example, 255128064 gives
        // r = 255/255 = 1, g = 128/255 ≈ 0.50 and b = 64/255 ≈ 0.25, with alpha fixed at 1.
        float r = ((_color % 1000000000) / 1000000) / 255f; //紅 三碼
        float g = ((_color % 1000000) / 1000) / 255f; //綠 三碼
        float b = (_color % 1000) / 255f; //藍 三碼
        return new Color(r, g, b, 1);
    }

    /// <summary>
    /// 戰鬥場景的顏色數值
    /// </summary>
    private Color mSceneColor = Color.white;
    /// <summary>
    /// Scene tint taken from StartBattle.SceneForUIColor in LoadMapFinish; it stays white when the
    /// scene has no StartBattle.
    /// </summary>
    public Color SceneColor { get { return mSceneColor; } }

    public ExperimentTeamData MyExperimentHpData { get { return mMyExperimentHpData; } }
    public ExperimentTeamData EnemyExperimentHpData { get { return mEnemyExperimentHpData; } }

    /// <summary>
    /// 取得目前戰鬥場景的Animator
    /// </summary>
    public Animator SceneAnimator { get { return mSceneAnimator; } }

    /// <summary>
    /// StartBattle component of the current scene, set in LoadMapFinish, or null if the scene lacks
    /// one.
    /// </summary>
    public StartBattle StartBattle { get { return mStartBattle; } }

    
    /// <summary>
    /// Set by LoadYIMO_Battle from its parts list and reset to an empty list by
    /// InitBattleSettingValue; NowYiMoPart holds the battle ID of the Yimo fight.
    /// </summary>
    public List<int> YiMoLeastPart = new List<int>();
    public int NowYiMoPart = -1;
    /// <summary>
    /// Caches the singleton helpers used throughout, starts in BeforeBattle and reads the
    /// settings-driven timings and colours once.
    /// </summary>
    private void Awake()
    {
        mIsTool = false;
        mIsLoadBattleUI = false;
        mBattleMapSys = Singleton<BattleMapSystem>.Ins;
        Actor_Ctrl = Singleton<ActorController>.Ins;
        Asset_Creator = Singleton<AssetCreatorModule>.Ins;
        mNowBattleState = BattleState.BeforeBattle;
        InitBattleSettingValue();
    }

    /// <summary>
    /// Most timing settings are stored in milliseconds and divided by 1000 into seconds. For
    /// example, a ChangeWaveWaitMax of 2000 becomes 2 s.
    /// </summary>
    private void InitBattleSettingValue()
    {
        mShowBattleBarageChance = GetBattleSettingValue(eBattleSettingsData.ShowBattleBarageChance);
        // These four timings replace the field defaults, so changing the defaults has no effect
        // once the settings table supplies values.
        mAfterBattleWaitTime = GetBattleSettingValue(eBattleSettingsData.AfterBattleWaitTime) / 1000f;
        mChangeWaveWaitMax = GetBattleSettingValue(eBattleSettingsData.ChangeWaveWaitMax) / 1000f;
        mEndBattleAnimaShowTime = GetBattleSettingValue(eBattleSettingsData.EndBattleAnimaShowTime) / 1000f;
        mStartBattleAnimaTime = GetBattleSettingValue(eBattleSettingsData.GameStartShowTime) / 1000f;
        Color_Normal = GetColorByBattleSetting(GetBattleSettingValue(eBattleSettingsData.BattleNormalColor));
        Color_Hurt = GetColorByBattleSetting(GetBattleSettingValue(eBattleSettingsData.HurtColor));
        Color_Froze = GetColorByBattleSetting(GetBattleSettingValue(eBattleSettingsData.BattleFrozeColor));
        Color_Burn = GetColorByBattleSetting(GetBattleSettingValue(eBattleSettingsData.BattleBurnColor));
        Color_Stone = GetColorByBattleSetting(GetBattleSettingValue(eBattleSettingsData.BattleStoneColor));
        Color_Shock = GetColorByBattleSetting(GetBattleSettingValue(eBattleSettingsData.BattleShockColor));
        Color_Light = GetColorByBattleSetting(GetBattleSettingValue(eBattleSettingsData.BattleLightColor));
        Color_Dark = GetColorByBattleSetting(GetBattleSettingValue(eBattleSettingsData.BattleDarkColor));

        int _awakeSkillEffect = GetBattleSettingValue(eBattleSettingsData.AwakeSkillEffect);
        int _step2SkillEffect = GetBattleSettingValue(eBattleSettingsData.Step2SkillEffect);
        // Both effects are built with a second argument of 1 and kept for the whole session.
        mAwakeSkillEffect = new SkillEffect(_awakeSkillEffect, 1);
        mStep2SkillEffect = new SkillEffect(_step2SkillEffect, 1);

        Global_Step2SkillID = GetBattleSettingValue(eBattleSettingsData.GlobalFight_Step2SkillID);

        #region Yimo_Demo
        YiMoLeastPart = new List<int>();
        #endregion
    }

    /// <summary>
    /// Resets per-battle state. It runs inside CommandSettingForBattle after the teams are handed
    /// over and before assets load, so values set earlier in a Load* method that are not reset
    /// here, such as base points and rates, survive.
    /// </summary>
    private void InitBattleValue(float iBattleTime)
    {
        if (mIsTorturial) AutoFight = false;
        else  AutoFight = Singleton<UIPreferecneModule>.Ins.AutoFighting;
        // Goes through the UI_Speed setter, which writes the same value back to preferences.
        UI_Speed = Singleton<UIPreferecneModule>.Ins.BattleSpeed;

        // A new dictionary, so time-group entries registered in the previous battle are discarded.
        BattleTimeGroup = new Dictionary<int, List<SWP_InternalTimedGameObject>>();
        IsLoadBattleUI = false;
        mCurrentWave = 1;
        GamePause = false;
        ActorPasueTime = false;
        WinTheBattle = false;
        FailType = -1;
        OpenBattleBarrage = false;
        mIsWatchMode = false;
        // Wave and end-battle event lists and the asset list are emptied, so registrations must be
        // made again for each battle.
        mChangeWaveNeedToDo.Clear();
        mEndBattleNeedToDo.Clear();
        mAssetList.Clear();

        ActorPasueTime = false;

        ReviewMode = false;
        InfinitySP = false;
        InfinityHP = false;
        InfinityTime = false;
        mIsUseAwake = false;

        //全局戰鬥清空數據
        mGlobal_NowScore = 0;

        // Zeroing the global score also zeroes the Yimo score, because both use the same storage
        // key.
        mBattleTimeGroupID = 0;
        mBattleRewardCount = 0;
        // The battle clock starts at 0 here, and the StartBattle phase zeroes it again.
        mBattleTime = 0f;
        mBattleLimitTime = iBattleTime;
        // The BattleRunSpeedX1 setting is in ten-thousandths; 10000 gives a speed of 1.0.
        mBattleRunSpeed = GetBattleSettingValue(eBattleSettingsData.BattleRunSpeedX1) / 10000f;

        //英魔戰鬥初始化
        mYimo_NowScore = 0;
        // Re-arms the once-only kill bonus, and marks the Yimo death animation as finished until a
        // caller clears it.
        mIsAddKillBossScore = false;
        mIsEndYimoDieAnima = true;
    }

    /// <summary>
    /// 戰鬥時間開始計數器
    /// </summary>
    void Update() 
    {
        // Skill-animation pauses freeze both the intro skip and the battle clock.
        if (ActorPasueTime) return;

        SkipMapCamera();
        UpdateBattleTime();
    }

    void CheckIsUseWatchMode()
    {
        Input.GetKeyUp(KeyCode.A);
    }

    /// <summary>
    /// Only while still BeforeBattle and the intro camera object is active in the hierarchy: any
    /// key press ends the intro camera sequence.
    /// </summary>
    void SkipMapCamera()
    {
        if (mNowBattleState != BattleState.BeforeBattle) return;

        if(mRoomInCameraCtrl != null && mRoomInCameraCtrl.gameObject != null && mRoomInCameraCtrl.gameObject.activeInHierarchy && Input.anyKeyDown)
        {
            mRoomInCameraCtrl.CameraRoomInOver();
        }
    }

    /// <summary>
    /// 開始計算戰鬥時間
    /// </summary>
    private void UpdateBattleTime()
    {
        // The clock runs only while Fighting and not paused. Reaching the limit clamps the time to
        // the limit and ends the battle in the same frame.
        if (!GamePause && mNowBattleState == BattleState.Fighting)
        {
            // Time-up fires once: CallAfterBattle starts PlayAfterBattle, which switches to
            // AfterBattle before its first yield, so the next Update no longer sees Fighting.
            if (mBattleTime >= battleLimitTime)
            {
                //倒數結束
                if (mIsLoadBattleUI) SendMsgToUI(eBattleShowEventType.ShowFlowTip, BattleFlowTipType.TimesUp);
                mBattleTime = battleLimitTime;
                // PVP time-up compares HP rates first. Example: ours 300/1000 = 0.3, theirs
                // 150/500 = 0.3 is a tie, so total HP decides: 300 beats 150 and we win.
                if (thisBattleType == eBattleType.PVP)
                {
                    Actor[] _our = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
                    Actor[] _enemy = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them);

                    float _ourHp = GetHpRate(_our);
                    float _enemyHp = GetHpRate(_enemy);
                    // An exact tie on rate and on total HP counts as a loss with fail type 2,
                    // because a win needs a strictly greater total.
                    if (_ourHp == _enemyHp)
                    {
                        int _ourHp1 = GetTeamNowTotalHp(_our);
                        int _enemyHp1 = GetTeamNowTotalHp(_enemy);
                        if (_ourHp1 > _enemyHp1)
                        {
                            CallAfterBattle(true);
                        }
                        else
                        {
                            CallAfterBattle(false, 2);
                        }
                    }
                    else if (_ourHp > _enemyHp)
                    {
                        CallAfterBattle(true);
                    }
                    else
                    {
                        CallAfterBattle(false, 2);
                    }
                }
                else
                {
                    
                    // Outside PVP, running out of time is always a loss with fail type 2.
                    CallAfterBattle(false, 2);
                }
            }
            else
            {
                // Each frame adds scaled deltaTime, so higher Time.timeScale speeds the clock, and
                // the world-boss time score is updated from the new total.
                if (!ActorPasueTime)
                {
                    mBattleTime += Time.deltaTime;
                    AddGlobalScore_ByTime(mBattleTime);
                }
            }
        }
    }

    /// <summary>
    /// The co-op host keeps its own clock; other clients overwrite theirs with the host's time.
    /// </summary>
    public void CoFight_SetBattleTime(float iTime)
    {
        if (Singleton<Co_BattleCenter>.Ins.IsHost)
            return;

        mBattleTime = iTime;
    }



    /// <summary>
    /// 取得傳入dummy 陣營的縮放過後血量百分比(百分比最大為100)
    /// </summary>
    /// <param name="iTarget">指定陣營</param>
    /// <returns>傳回縮放過後血量百分比(百分比最大為100)</returns>
    public float GetHpRate(Actor[] iTarget)
    {
        // Returns a 0–1 fraction, the sum of Hp over the sum of MaxHP for non-null actors with
        // data. For example, 300/1000 gives 0.3, not 30.
        float _nowTotalHp = 0;
        float _totalMaxHp = 0;

        for (int i = 0; i < iTarget.Length; i++)
        {
            if (iTarget[i] != null && iTarget[i].actorData != null)
            {
                _nowTotalHp += iTarget[i].actorData.Hp;
                _totalMaxHp += iTarget[i].actorData.MaxHP;
            }
        }

        // An empty team or one with no usable actors returns 0 instead of dividing by zero.
        if (_totalMaxHp == 0) return 0;

        return _nowTotalHp / _totalMaxHp;
    }

    /// <summary>
    /// 取得傳入dummy 陣營的總和血量
    /// </summary>
    /// <param name="iTarget">指定陣營</param>
    /// <returns>傳回總和血量</returns>
    public int GetTeamNowTotalHp(Actor[] iTarget)
    {
        // Sums current Hp of actors that are not null and have data; an empty array gives 0. Used
        // as the PVP tie-breaker.
        int _totalHp = 0;

        for (int i = 0; i < iTarget.Length; i++)
        {
            if (iTarget[i] != null && iTarget[i].actorData != null)
            {
                _totalHp += iTarget[i].actorData.Hp;
            }
        }

        return _totalHp;
    }

    /// <summary>
    /// 共通的初始化指令
    /// </summary>
    void CommandSettingForBattle(float iBattleTime, int _battleID, int _token, RoleMain[] PlayerTeamData, Dictionary<byte, RoleMain[]> EnemyTeamData, RoleMain[] NpcTeamData, System.Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback)
    {
        // Common setup for every mode. The calling Load* method must already have set
        // mThisBattleType, because map data, member setup and asset selection all read it.
        BattleLog = string.Empty;

        Singleton<BroadcastResNetWorkModule>.Ins.IsShowBroadcast = false;
        Singleton<SkillEffectManager>.Ins.ResetSkillSid();

        //統計用資料
        LastShotActor = null;
        LastDeadActor = null;

        // Entering BeforeBattle here also replaces the friend-buff list with a new empty one.
        ChangeBattleState(BattleState.BeforeBattle);

        Singleton<BattleResultModule>.Ins.FightToken = _token;
        mBatttle_Complete_CallBack = iCallback;

        // Map data must be set before LoadAsset, because MapInit later reads it for the scene and
        // BGM.
        mBattleMapSys.SetMapData(_battleID, mThisBattleType);

        // Only Experiment battles pass stored team energy, and only when both snapshots exist; all
        // other cases pass -1 for both teams.
        if (mThisBattleType == eBattleType.Experiment)
        {
            if (mMyExperimentHpData != null && mEnemyExperimentHpData != null)
                Actor_Ctrl.SetBattleMembers(PlayerTeamData, EnemyTeamData, NpcTeamData, mMyExperimentHpData.TeamEnergy, mEnemyExperimentHpData.TeamEnergy);
            else
                Actor_Ctrl.SetBattleMembers(PlayerTeamData, EnemyTeamData, NpcTeamData, -1, -1);
        }
        else
        {
            Actor_Ctrl.SetBattleMembers(PlayerTeamData, EnemyTeamData, NpcTeamData, -1, -1);
        }

        // Reset comes after SetBattleMembers and before loading, so the asset lists gathered from
        // ActorController reflect the new members.
        InitBattleValue(iBattleTime);

        // Starts the asynchronous load chain; nothing after this point in the Load* methods waits
        // for it to finish.
        LoadAsset();
    }

    /// <summary>
    /// 準備所有PVE戰鬥相關的Asset
    /// </summary>
    /// <param name="_battleID">戰鬥ID</param>
    /// <param name="_token">Token</param>
    public void LoadPVE
        (
        int _battleID, 
        int _token, 
        int iRewardCount,
        RoleMain[] PlayerTeamData, 
        Dictionary<byte, RoleMain[]> EnemyTeamData,
        System.Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback,
        bool iIsTorturial = false
        )
    {
        // The tutorial flag set here makes InitBattleValue force auto fight off and makes
        // CreatBattleResRoot build the tutorial objects.
        mThisBattleType = eBattleType.PVE;

        mIsTorturial = iIsTorturial;

        mTotalRewardCount = iRewardCount;
        
        // BattleLimitTime is in milliseconds; 180000 would give a 180-second battle.
        float _battleMaxTime = GetBattleSettingValue(eBattleSettingsData.BattleLimitTime) / 1000f;

        CommandSettingForBattle(_battleMaxTime, _battleID, _token, PlayerTeamData, EnemyTeamData, null, iCallback);
    }

    /// <summary>
    /// 準備所有PVP戰鬥相關的Asset
    /// </summary>
    /// <param name="_token">Token</param>
    public void LoadPVP
        (
        int _token,
        RoleMain[] PlayerTeamData,
        Dictionary<byte, RoleMain[]> EnemyTeamData,
        System.Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback, 
        bool iIsWuDou = false
        )
    {
        // WuDou and normal PVP differ only in their map ID and in the two enemy-type rows used as
        // elite modifiers.
        mIsTorturial = false;

        int _battleID = -1;
        int _enemyID = -1;
        int _npcID = -1;

        // The map ID comes from OtherSettingsData, while the enemy-type IDs come from the battle
        // settings.
        if (iIsWuDou)
        {
            mThisBattleType = eBattleType.WuDouPVP;
            _battleID = (int)Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, (int)eOtherSettings.WuDouPVP_MAPID).value;
            
            _enemyID = GetBattleSettingValue(eBattleSettingsData.Battle_WuDuoPVP_player_enemyTypeID);
            _npcID = GetBattleSettingValue(eBattleSettingsData.Battle_WuDuoPVP_npc_enemyTypeID);
        }
        else
        {
            mThisBattleType = eBattleType.PVP;
            _battleID = (int)Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, (int)eOtherSettings.PVP_MAPID).value;

            _enemyID = GetBattleSettingValue(eBattleSettingsData.Battle_PVP_player_enemyTypeID);
            _npcID = GetBattleSettingValue(eBattleSettingsData.Battle_PVP_npc_enemyTypeID);
        }

        float _battleMaxTime = GetBattleSettingValue(eBattleSettingsData.BattleLimitTime) / 1000f;

        EnemyTypeData _enemyData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<EnemyTypeData>(ExcelEnum.EnemyTypeData.enemyTypeID, _enemyID);
        EnemyTypeData _npcData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<EnemyTypeData>(ExcelEnum.EnemyTypeData.enemyTypeID, _npcID);

        // The player-side enemy-type row is applied as elite data to every non-null member of our
        // team.
        if (_enemyData != null)
        {
            for (int i = 0; i < PlayerTeamData.Length; i++)
            {
                if (PlayerTeamData[i] != null)
                    PlayerTeamData[i].AddEliteData(_enemyData);
            }
        }

        // The NPC-side row is applied to every member of every enemy group in the dictionary.
        if (_npcData !=  null)
        {
            foreach(RoleMain[] _mains in EnemyTeamData.Values)
            {
                for(int i = 0;i < _mains.Length;i++)
                {
                    _mains[i].AddEliteData(_npcData);
                }
            }
        }

        CommandSettingForBattle(_battleMaxTime, _battleID, _token, PlayerTeamData, EnemyTeamData, null, iCallback);
    }

    /// <summary>
    /// 準備所有世界共鬥戰鬥相關的Asset
    /// </summary>
    /// <param name="iTopScore">當次戰鬥ㄉ最高分</param>
    /// <param name="_battleID">戰鬥ID</param>
    /// <param name="_token">Token</param>
    /// <param name="PlayerTeamData">玩家隊伍</param>
    /// <param name="EnemyTeamData">對手隊伍</param>
    public void LoadGlobal_Battle
        (
        int iTopScore, 
        WorldBossGroupData iBattleGroup, 
        int _battleID,
        int _token, 
        RoleMain[] PlayerTeamData, 
        Dictionary<byte, RoleMain[]> EnemyTeamData,
        RoleMain[] NpcData,
        System.Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback
        )
    {
        // Reads the boss row, the score rates and the activity buffs before
        // CommandSettingForBattle, so these values survive the reset in InitBattleValue.
        mIsTorturial = false;
        
        mBossData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<WorldBossData>(ExcelEnum.WorldBossData.bossID, _battleID);
        
        #region 抓取得點比例

        // Rate settings are in ten-thousandths, so 5000 becomes 0.5. The two interrupt values are
        // flat points per interrupt and are not divided.
        mGlobal_AtkPointRate = GetBattleSettingValue(eBattleSettingsData.WB_AtkPointRate) / 10000f;
        mGlobal_DefPointRate = GetBattleSettingValue(eBattleSettingsData.WB_DefPointRate) / 10000f;
        mGlobal_DefHealPointRate = GetBattleSettingValue(eBattleSettingsData.WB_Def_HealPointRate) / 10000f;
        mGlobal_DefTankPointRate = GetBattleSettingValue(eBattleSettingsData.WB_Def_TankPointRate) / 10000f;
        mGlobal_AtkInterupExtraPoint = GetBattleSettingValue(eBattleSettingsData.WB_Atk_InterupPointRate);
        mGlobal_DefInterupExtraPoint = GetBattleSettingValue(eBattleSettingsData.WB_Def_InterupPointRate);

        #endregion
        
        float _battleMaxTime = 0;
        // A known boss resets the time and extra-score counters and sets the base points that
        // AddGlobalScore_ByTime multiplies by elapsed seconds.
        if (mBossData != null)
        {
            //BOSS為攻方
            mGlobal_BasePoint = mBossData.baseScore;
            mGlobal_TimeScoreLastTime = 0;
            mGlobal_TimeScore = 0;
            mGlobal_ExtraScore = 0;
            mGlobal_ExtraBonusRate = 0;

            // An attacking boss means the player defends (Global_Defense); any other boss type
            // makes the player the attacker.
            mThisBattleType = mBossData.GetBossBattleType() == WorldBossData.eWorldBossType.Atk ? eBattleType.Global_Defense : eBattleType.Global_Attack;

            // The boss time limit is in milliseconds, divided into seconds.
            _battleMaxTime = mBossData.timeLimit / 1000f;
        }
        else
        {
            //BOSS為守方
            mThisBattleType = eBattleType.Global_Defense;
            // Without boss data the mode falls back to Global_Defense with the default limit, and
            // the score counters are left as they were.
            _battleMaxTime = GetBattleSettingValue(eBattleSettingsData.BattleLimitTime) / 1000f;

            Debug.LogError("世界共鬥資料錯誤~!! 請檢查");
        }

        if (iBattleGroup == null)
        {
            Debug.LogError("共鬥群組資料錯誤請檢察~!!");
        }

        //英雄特殊抗性
        EnemyTypeData _eliteData = null;
        // The activity's enemy type, when an activity exists, is the elite data that qualifying
        // heroes receive.
        WorldBossModule.WorldBoss_WorldBossActivityMember _activity = Singleton<WorldBossModule>.Ins.WB_Activity;
        if (_activity != null)
        {
            _eliteData = _activity.EnemyType;
        }

        for (int i = 0; i < PlayerTeamData.Length; i++)
        {
            //經典名榜欲加強的對象
            if (_eliteData != null)
            {
                //特定職業加強資料
                if (_activity.SexType > 0 
                    || _activity.AttributeType > 0 
                    || (_activity.RoleInfo_Restrain.Count > 0 && _activity.RoleInfo_Restrain[0] != -1))
                {
                    // The activity buff applies only when at least one filter is set: sex,
                    // attribute, or a restrain list whose first entry is not -1. A hero must then
                    // match every set filter.
                    if (PlayerTeamData[i] != null)
                    {
                        if (_activity.SexType > 0 && PlayerTeamData[i].RoleDataSetting.info.sex != _activity.SexType)
                            continue;

                        if (_activity.AttributeType > 0 && (int)PlayerTeamData[i].RoleDataSetting.info.roleAttributeType.roleAttributeTypeID != _activity.AttributeType)
                            continue;

                        // A -1 anywhere in the restrain list lets any role through; otherwise the
                        // hero's roleID must be listed. For example, [1001, 1002] admits only
                        // those two roles.
                        bool _isCanBuff = false;
                        for (int k = 0; k < _activity.RoleInfo_Restrain.Count; k++) 
                        {
                            if (_activity.RoleInfo_Restrain[k] == -1) 
                            {
                                _isCanBuff = true;
                                break;
                            }

                            if (_activity.RoleInfo_Restrain[k] == PlayerTeamData[i].RoleDataSetting.info.roleID) 
                            {
                                _isCanBuff = true;
                                break;
                            }
                        }

                        if (!_isCanBuff) continue;

                        PlayerTeamData[i].AddEliteData(_eliteData);
                    }
                }
            }

            //社群排行榜範圍內
            WorldBossRankData _rankData = (PlayerTeamData[i] != null) ? Singleton<WorldBossModule>.Ins.GetActorRankData(PlayerTeamData[i].serialID) : null;
            // Heroes with a world-boss rank entry also get that entry's friend buff as elite data.
            if (_rankData != null)
            {
                PlayerTeamData[i].AddEliteData(_rankData.worldBossFriBuff);
            }
        }

        #region BOSS資訊 / 歷史最高分

        // Negative top scores are stored as 0; PlayAfterBattle reports the higher of this and the
        // new score.
        mGlobal_HighScore = (iTopScore >= 0) ? iTopScore : 0;
        
        //取得BOSS戰技能
        Global_UseSkill = Singleton<WorldBossModule>.Ins.GlobalFight_Skill;
        Global_UseSkillVfx = Singleton<WorldBossModule>.Ins.GlobalFight_SkillVfx;
        
        if(Global_UseSkill == null)
            Debug.LogError("Server 提供了一組不存在的技能組 請檢察~!!");
        if(Global_UseSkillVfx == null)
            Debug.LogError("Server 提供了一組不存在的技能組特效 請檢察~!!");
        #endregion

        // Clears the boss-event flag so the event can fire in this fight.
        SetCastWorldBossEvent(false);

        CommandSettingForBattle(_battleMaxTime, _battleID, _token, PlayerTeamData, EnemyTeamData, NpcData, iCallback);
    }

    /// <summary>
    /// 準備所有英魔戰鬥相關的Asset
    /// </summary>
    /// <param name="iBattleID"></param>
    /// <param name="iToken"></param>
    /// <param name="iPlayerTeamData"></param>
    /// <param name="iEnemyTeamData"></param>
    public void LoadYIMO_Battle
        (
        int iBattleID,
        int iToken,
        RoleMain[] iPlayerTeamData,
        Dictionary<byte, RoleMain[]> iEnemyTeamData,
        RoleMain[] iNpcData,
        List<int> iLeastDmgPart,
        System.Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback
        )
    {
        // The enemy HP override below runs before CommandSettingForBattle, so the members are
        // created with the boss part's HP.
        mThisBattleType = eBattleType.YiMoBattle;
        mIsTorturial = false;

        // The list is kept by reference, not copied.
        YiMoLeastPart = iLeastDmgPart;

        //英魔戰區創怪愈方便顯示血條
        NowYiMoPart = iBattleID;
        // Every enemy's TotalHP is set to the current boss part's base HP, so each creature in the
        // group starts with the part's HP.
        foreach (RoleMain[] _enemys in iEnemyTeamData.Values)
        {
            if (_enemys != null)
            {
                for (int i = 0; i < _enemys.Length; i++)
                {
                    _enemys[i].GetBattleNumber().TotalHP = Singleton<YimoBattleModule>.Ins.NowBossPartData.PartData.basePartHp;
                }
            }
        }

        #region 英魔加強資料
        // Same filter rules as the world-boss activity: at least one filter must be set, each set
        // filter must match, and -1 in RestrainRoleIDs admits any role.
        YimoActivityMember _activity = Singleton<YimoBattleModule>.Ins.YimoActivity;
        if (_activity != null)
        {
            EnemyTypeData _eliteData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<EnemyTypeData>(ExcelEnum.EnemyTypeData.enemyTypeID, _activity.EnemyTypeID);

            // The elite row is looked up once per battle from the activity's EnemyTypeID and
            // reused for every qualifying hero.
            for (int i = 0; i < iPlayerTeamData.Length; i++)
            {
                //經典名榜欲加強的對象
                //特定職業加強資料
                if (_activity.Sex > 0 || _activity.AttributeType > 0 || (_activity.RestrainRoleIDs.Count > 0 && _activity.RestrainRoleIDs[0] != -1))
                {
                    if (iPlayerTeamData[i] != null)
                    {
                        if (_activity.Sex > 0 && iPlayerTeamData[i].RoleDataSetting.info.sex != _activity.Sex)
                            continue;

                        if (_activity.AttributeType > 0 && (int)iPlayerTeamData[i].RoleDataSetting.info.roleAttributeType.roleAttributeTypeID != _activity.AttributeType)
                            continue;

                        bool _isCanBuff = false;
                        for (int k = 0; k < _activity.RestrainRoleIDs.Count; k++)
                        {
                            if (_activity.RestrainRoleIDs[k] == -1)
                            {
                                _isCanBuff = true;
                                break;
                            }

                            if (_activity.RestrainRoleIDs[k] == iPlayerTeamData[i].RoleDataSetting.info.roleID)
                            {
                                _isCanBuff = true;
                                break;
                            }
                        }

                        if (!_isCanBuff) continue;

                        iPlayerTeamData[i].AddEliteData(_eliteData);
                    }
                }
            }
        }
        #endregion

        // Yimo battles use the generic limit from the battle settings, not a boss-specific one.
        float _battleMaxTime = GetBattleSettingValue(eBattleSettingsData.BattleLimitTime) / 1000f;
        CommandSettingForBattle
            (
            _battleMaxTime,
            iBattleID,
            iToken, 
            iPlayerTeamData, 
            iEnemyTeamData, 
            iNpcData, 
            iCallback
            );
    }

    /// <summary>
    /// 準備所有世界共鬥戰鬥相關的Asset
    /// </summary>
    /// <param name="_battleID">戰鬥ID</param>
    /// <param name="_token">Token</param>
    public void LoadCo_Battle
        (
        WorldBossGroupData iBattleGroup, 
        int _battleID, 
        int _token, 
        RoleMain[] PlayerTeamData, 
        Dictionary<byte, RoleMain[]> EnemyTeamData, 
        RoleMain[] NpcData,
        System.Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback
        )
    {
        // Co-op boss battles are typed CoBattle whether or not boss data exists; only the time
        // limit and score counters depend on it.
        mIsTorturial = false;
        
        mBossData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<WorldBossData>(ExcelEnum.WorldBossData.bossID, _battleID);
        
        float _battleMaxTime = 0;
        if (mBossData != null)
        {
            mGlobal_BasePoint = mBossData.baseScore;
            mGlobal_TimeScoreLastTime = 0;
            mGlobal_TimeScore = 0;
            mGlobal_ExtraScore = 0;
            mGlobal_ExtraBonusRate = 0;

            // CoBattle is not an IsGlobalFight type, so MapInit, SendMsgToUI and PlayAfterBattle
            // each handle it in their own branch.
            mThisBattleType = eBattleType.CoBattle;

            _battleMaxTime = mBossData.timeLimit / 1000f;
        }
        else
        {
            mThisBattleType = eBattleType.CoBattle;
            _battleMaxTime = GetBattleSettingValue(eBattleSettingsData.BattleLimitTime) / 1000f;

            Debug.LogError("世界共鬥資料錯誤~!! 請檢查");
        }

        if (iBattleGroup == null)
        {
            Debug.LogError("共鬥群組資料錯誤請檢察~!!");
        }

        //英雄特殊抗性
        EnemyTypeData _eliteData = null;
        WorldBossModule.WorldBoss_WorldBossActivityMember _activity = Singleton<WorldBossModule>.Ins.WB_Activity;
        if (_activity != null)
        {
            _eliteData = _activity.EnemyType;
        }
        

        CommandSettingForBattle(_battleMaxTime, _battleID, _token, PlayerTeamData, EnemyTeamData, NpcData, iCallback);
    }

    /// <summary>
    /// 準備所有實驗戰場戰鬥相關的Asset
    /// </summary>
    /// <param name="_battleID">戰鬥ID</param>
    /// <param name="_token">Token</param>
    public void LoadExperiment
        (
        int _battleID, 
        int _token, 
        RoleMain[] PlayerTeamData, 
        Dictionary<byte, RoleMain[]> EnemyTeamData, 
        System.Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback
        )
    {
        // The HP snapshots must be fetched before CommandSettingForBattle, which reads their
        // TeamEnergy when setting up members.
        mIsTorturial = false;
        
        mThisBattleType = eBattleType.Experiment;

        // A null snapshot makes GetExpHpRate return -1 for that team and makes member setup fall
        // back to -1 energy.
        mMyExperimentHpData = Singleton<ExperimentModule>.Ins.GetMyTeamHpRate();
        mEnemyExperimentHpData = Singleton<ExperimentModule>.Ins.GetEnemyTeamHpRate();

        float _battleMaxTime = GetBattleSettingValue(eBattleSettingsData.BattleLimitTime) / 1000f;
        CommandSettingForBattle(_battleMaxTime, _battleID, _token, PlayerTeamData, EnemyTeamData, null, iCallback);
    }

    /// <summary>
    /// 此戰鬥中需要創建的Asset(ID)
    /// </summary>
    private List<string> mAssetList = new List<string>();

    /// <summary>
    /// 加壓戰鬥所有資源
    /// </summary>
    void LoadAsset()
    {
        // The order only builds the ID list. Everything is preloaded in a single PreLoadForBattle
        // call, which invokes MapInit when done.
        GetBaseAsset();
        GetBuffVfx();
        GetMapAsset();
        GetPlayerAsset();
        GetEnemyAsset();

        // Shared HUD, tip and combo-effect assets every battle needs, whatever its mode.
        mAssetList.Add("CharacterBar_Main");
        mAssetList.Add("BattleNumber_Root");
        mAssetList.Add("BattleBuff_Root");
        mAssetList.Add("AwakeTip"); // 覺醒時顯示文字
        mAssetList.Add("AwakeTipEnemy"); // 覺醒時顯示文字
        mAssetList.Add("BattleHeroBtn_Root"); // 英雄遺物
        mAssetList.Add("AutoSkillTip"); // 自動切換技能
        

        mAssetList.Add("Buff_Skill"); // Mark-技能無法發動
        mAssetList.Add("Buff_Burn"); //燃燒buff 波次刷怪時的特效

        mAssetList.Add("interruption_0"); // Mark-打斷核頸 最大堆疊數
        mAssetList.Add("starter_3");
        mAssetList.Add("chase_3");
        mAssetList.Add("starter_2");
        mAssetList.Add("chase_2");
        mAssetList.Add("starter_4");
        mAssetList.Add("chase_4");
        mAssetList.Add("starter_1");
        mAssetList.Add("chase_1");
        mAssetList.Add("starter_5");
        mAssetList.Add("chase_5");
        mAssetList.Add("starter_6");
        mAssetList.Add("chase_6");

        Debug.Log("AssetList : " + mAssetList.Count);

        // MapInit continues the setup chain once all listed assets are loaded.
        Singleton<AssetCreatorModule>.Ins.PreLoadForBattle(mAssetList, MapInit);
    }

    /// <summary>
    /// 此戰鬥中的好友加成
    /// </summary>
    private List<FriendsBuffMember> mFriendBuffList = new List<FriendsBuffMember>();

    /// <summary>
    /// 請輸入此戰鬥中所需基本資源
    /// </summary>
    private void GetBaseAsset()
    {
        // Cameras, fader and both result roots are always listed; the mode-specific UI and result
        // screens follow.
        mAssetList.Add(BattleCameraAID);
        mAssetList.Add(BattleRoomInCameraAID);
        mAssetList.Add(BattleScreenFaderAID);
        mAssetList.Add("CameraFollowObj");
        mAssetList.Add("ChangeAreaFormation");
        mAssetList.Add(BatlleResultWin_RootAID);
        mAssetList.Add(BatlleResultLose_RootAID);

        // CoBattle matches none of these branches and adds no mode UI here.
        if (thisBattleType == eBattleType.PVE)
        {
            mAssetList.Add(PVE_UI);
            mAssetList.Add("BattleResult_Main");
            mAssetList.Add("BattleFail_Main");
        }
        else if (thisBattleType == eBattleType.PVP || thisBattleType == eBattleType.WuDouPVP)
        {
            mAssetList.Add(PVP_UI);
            mAssetList.Add("Battle_PVP_Result_Main");
        }
        else if (IsGlobalFight)
        {
            mAssetList.Add(Global_Battle_UI);
            mAssetList.Add("Battle_Global_Result_Main");
            mAssetList.Add("Battle_Global_Result_Share");
        }
        else if (thisBattleType == eBattleType.Experiment)
        {
            mAssetList.Add(Experiment_UI);
            mAssetList.Add("BattleExp_Result_Main");
            mAssetList.Add("BattleExp_Fail");
        }
        else if (thisBattleType == eBattleType.YiMoBattle)
        {
            mAssetList.Add(YimoBattle_UI);
            mAssetList.Add("Battle_Yimo_Result_Main");
        }
    }

    /// <summary>
    /// 請輸入特殊狀態的特效
    /// </summary>
    void GetBuffVfx()
    {
        // Collects each distinct effectVfx from the SkillEffectTypeData table, skipping "-1",
        // which marks no effect.
        List<SkillEffectTypeData> _effectList = Singleton<SettingsModule>.Ins.GetSettingsData<SkillEffectTypeData>();
        List<string> _vfxList = new List<string>();
        for (int i = 0; i < _effectList.Count; i++)
        {
            // The local list removes duplicates within this table only; the same ID can still
            // appear twice in mAssetList if another source lists it.
            if (_effectList[i].effectVfx != "-1" && !_vfxList.Contains(_effectList[i].effectVfx))
                _vfxList.Add(_effectList[i].effectVfx);
        }
        // Added after the table entries, without a duplicate check.
        _vfxList.Add("Buff_Awake_clear");
        mAssetList.AddRange(_vfxList);
    }

    /// <summary>
    /// 請輸入此戰鬥中所需地圖資源
    /// </summary>
    void GetMapAsset()
    {
    }

    /// <summary>
    /// 請輸入此戰鬥中所需主角資源
    /// </summary>
    void GetPlayerAsset()
    {
        // Asset IDs come from ActorController, so SetBattleMembers must already have run.
        string[] _heroAssetList = Actor_Ctrl.GetPlayerAssetID();
        mAssetList.AddRange( _heroAssetList);
    }

    /// <summary>
    /// 請輸入此戰鬥中所需敵人資源
    /// </summary>
    void GetEnemyAsset()
    {
        // Enemy asset IDs, also read from the members handed over in CommandSettingForBattle.
        string[] _enemyAssetList = Actor_Ctrl.GetEnemyAssetID();
        mAssetList.AddRange(_enemyAssetList);
    }

    /// <summary>
    /// 地圖初始化 流程 (請勿更動流程順序) !!!!
    /// </summary>
    private void MapInit()
    {
        // CoBattle loads a fixed scene and BGM; global fights load the map asset with BGM chosen
        // by attack or defense; other modes let SceneModule pick both from the map data.
        if (thisBattleType == eBattleType.CoBattle)
        {
            Singleton<SceneModule>.Ins.LoadLevel("s010_01", LoadMapFinish);
            Singleton<SoundModule>.Ins.PlayBGM("Boss-Fight2");
        }
        else if (IsGlobalFight)
        {
            Singleton<SceneModule>.Ins.LoadLevel(mBattleMapSys.GetMapData().mapAssetID, LoadMapFinish);
            if(mThisBattleType == eBattleType.Global_Attack)
                Singleton<SoundModule>.Ins.PlayBGM("Boss-Fight2");
            else 
                Singleton<SoundModule>.Ins.PlayBGM("Boss-Fight3");
        }
        else
        {
            // Every branch ends in LoadMapFinish once the scene object exists.
            Singleton<SceneModule>.Ins.LoadLevel_AndPlayBGM(mBattleMapSys.GetMapData(), LoadMapFinish);
        }
    }

    void LoadMapFinish(GameObject iSceneGameObject)
    {
        // A missing scene is logged and the chain stops here, so the battle never continues.
        if(iSceneGameObject == null)
        {
            Debug.LogError(mBattleMapSys.GetMapAssetID() + "此場景不存在~!! 請找掰掰~!!");
            return;
        }
        // StartBattle is searched in the scene's children; the Animator must be on the scene root
        // itself.
        mStartBattle = iSceneGameObject.gameObject.GetComponentInChildren<StartBattle>();
        mSceneAnimator = iSceneGameObject.gameObject.GetComponent<Animator>();

        //取得場景顏色
        if (mStartBattle != null)
        {
            mSceneColor = mStartBattle.SceneForUIColor;
            // The time-controlled objects must be captured here, before CreatBattleResRoot
            // registers them with ActorController.
            mNeedAddTimeCtrObj = mStartBattle.SpecialObjNeedStop;

            // From here the scene's StartBattle takes over the sequence; the chain resumes in this
            // class when CreatBattleResRoot and MapInitComplete are called.
            mStartBattle.SceneStartBattle();
        }
        else
        {
            Debug.LogError("戰鬥場景上找不到 [StartBattle] 請找掰掰~!!");
        }
    }

    /// <summary>
    /// 創建戰鬥根目錄
    /// </summary>
    public void CreatBattleResRoot(GameObject iScene)
    {
        // Creates a fresh BattleResRoot. Later steps parent cameras, fader, result roots and
        // tutorial objects under it, so ClearAsset can destroy them all at once.
        BattleScene = iScene;

        BattleResRoot = new GameObject("BattleResRoot").transform;
        // Tutorial battles add a BattleTurtoise object and asynchronously load the tutorial info
        // prefab, whose BattleTurtoise_Tex is kept for SetTurtoiseTex.
        if (mIsTorturial)
        {
            GameObject _torGo = new GameObject("BattleTurtoise");
            mTurtoise = _torGo.AddComponent<BattleTurtoise>();
            _torGo.transform.SetParent(BattleResRoot);
            Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab("Battle_Turtoise_CharacterInfo", _Go =>
            {
                if (_Go != null)
                {
                    mBattleTurtoiseTex = _Go.GetComponent<BattleTurtoise_Tex>();
                    if (mBattleTurtoiseTex == null)
                    {
                        Debug.LogError("載入的教學物件為空請檢察~!! ID : Battle_Turtoise_CharacterInfo");
                    }
                    _Go.transform.SetParent(BattleResRoot);
                    _Go.transform.localScale = Vector3.one;
                }
            }, false);
        }
        
        // Both time controllers live on the root; TimeGroupController is what SetIsPause and the
        // state changes use to pause and resume time groups.
        BattleResRoot.gameObject.AddComponent<SWP_TimeGlobalController>();

        TimeGroupController = BattleResRoot.gameObject.AddComponent<SWP_TimeGroupController>();

        // Passes the scene objects gathered in LoadMapFinish; those objects must therefore be read
        // before this runs.
        Singleton<ActorController>.Ins.AddTimeGroupToGOs(mNeedAddTimeCtrObj);

        // Only one of the two scene NPC roots stays active: the ground root in defense, the air
        // root in attack.
        if (IsGlobalFight)
        {
            for (int i = 0; i < BattleScene.transform.childCount; i++)
            {
                if (BattleScene.transform.GetChild(i).transform.name == "NPC_AllRoot")
                {
                    BattleScene.transform.GetChild(i).gameObject.SetActive(thisBattleType == eBattleType.Global_Defense);
                }

                if (BattleScene.transform.GetChild(i).transform.name == "NPC_AllRoot_Air")
                {
                    BattleScene.transform.GetChild(i).gameObject.SetActive(thisBattleType == eBattleType.Global_Attack);
                }
            }
        }
    }

    /// <summary>
    /// 地圖初始化完成 開始初始化攝影機
    /// </summary>
    public void MapInitComplete()
    {
        // Hides the loading tip and starts the camera, actor, passive skill, fade and intro camera
        // chain.
        Singleton<LoadingViewModule>.Ins.TipLoading(false);
        CameraInit();
    }

    /// <summary>
    /// 攝影機初始化
    /// </summary>
    void CameraInit()
    {
        // The camera prefab comes from the battle preload, so the preload must have finished;
        // BattleMemberInit runs once the camera reports ready.
        System.Object _object = Asset_Creator.LoadForBattle(BattleCameraAID);
        GameObject _cameraGo = GameObject.Instantiate(_object as GameObject);
        _cameraGo.name = BattleCameraAID;

        _cameraGo.transform.SetParent(BattleResRoot);
        BattleCamera = _cameraGo.AddComponent<BattleCameraCtrl>();
        // Actor creation waits on the camera's Init callback.
        BattleCamera.Init(BattleMemberInit);
    }

    /// <summary>
    /// 角色初始化
    /// </summary>
    void BattleMemberInit()
    {
        // Actors are placed on the map's current path; SetAllPlayerPassiveSkill runs once creation
        // completes.
        PathObj[] Path = mBattleMapSys.GetNowUsePath();
        Actor_Ctrl.InitActors(Path, mTotalRewardCount, SetAllPlayerPassiveSkill);
    }

    #region 戰鬥開始前的中置控制

    void SetAllPlayerPassiveSkill()
    {
        // Started by name, so DelaySetAllPlayerPassiveSkill can stop it by the same name.
        StartCoroutine("DelaySetAllPlayerPassiveSkill");
    }

    IEnumerator DelaySetAllPlayerPassiveSkill()
    {
        // Waits one frame after actor creation before casting passives.
        yield return null;
        Actor[] _allActor = Singleton<ActorController>.Ins.GetAllActor();

        for (int i = 0; i < _allActor.Length; i++)
        {
            // NPC and hidden-NPC actors get no passives; both player and enemy combatants do.
            if (_allActor[i] == null 
                || _allActor[i].actorData.TeamType == eBattleTeam.T_NPC
                || _allActor[i].actorData.TeamType == eBattleTeam.T_HidenNpc)
                continue;
            //角色的被動
            bool _isHasPassive = false;
            // Skill slots 4 and 5 hold the two passives, cast as passive1 and passive2.
            if (_allActor[i].memberData.ActorSkills[4] != null)
            {
                SimpleSkillCast(_allActor[i], SkillEnum.eSkillType.passive1);
                _isHasPassive = true;
            }
            if (_allActor[i].memberData.ActorSkills[5] != null)
            {
                SimpleSkillCast(_allActor[i], SkillEnum.eSkillType.passive2);
                _isHasPassive = true;
            }

            //存在秘寶
            if (_allActor[i].memberData != null && _allActor[i].memberData.RoleMain != null && _allActor[i].memberData.RoleMain.EquipPassiveSkill != null)
            {
                // Each equipped passive skill is cast as passive1 with no VFX; null skills and
                // skills without data are skipped.
                foreach (Skill _skill in _allActor[i].memberData.RoleMain.EquipPassiveSkill)
                {
                    if (_skill == null)
                        continue;
                    SkillData_Catch _passiveData = _skill.SkillData;
                    SkillEffect[] _effectDatas = _skill.GetSkillEffectData();
                    if (_passiveData == null)
                        continue;

                    // Equipment passives still go through target selection and SetEffect like
                    // skill-slot passives.
                    SimpleCastSkill(_allActor[i], SkillEnum.eSkillType.passive1, _passiveData, _effectDatas, null);
                    _isHasPassive = true;
                }
            }

            // Actors without any passive move on to the next actor without waiting.
            if (!_isHasPassive)
                continue;
            
            // Two frames pass so the new effects register before the effect list is checked.
            yield return null;
            yield return null;

            //短暫的時間判定
            List<TimeToEffect> _NeedCheckEffects = Singleton<SkillEffectManager>.Ins.GetActorEffectList(_allActor[i]);
            if (_NeedCheckEffects != null)
            {
                // The list is copied with ToArray, so the check can add or remove effects without
                // breaking the loop.
                foreach (TimeToEffect tEffect in _NeedCheckEffects.ToArray())
                {
                    if (tEffect != null)
                    {
                        Singleton<ActorController>.Ins.CheckHasSpecialCastEffect(tEffect, _allActor[i]);
                    }
                }
            }
        }

        yield return null;
        // The fade starts only after every actor's passives are handled.
        BattleFadeInit();

        StopCoroutine("DelaySetAllPlayerPassiveSkill");
    }

    /// <summary>
    /// Casts the skill in the actor's slot at (int)iType with that skill's effects and VFX; an
    /// empty slot or missing data does nothing.
    /// </summary>
    public void SimpleSkillCast(Actor iActor, SkillEnum.eSkillType iType)
    {
        if (iActor == null)
        {
            Debug.LogError("Actor == NULL~!!");
            return;
        }

        SkillData_Catch _skill = null;
        // Indexing memberData.ActorSkills assumes the actor has member data; only a null actor is
        // guarded.
        if (iActor.memberData.ActorSkills[(int)iType] != null)
        {
            _skill = iActor.memberData.ActorSkills[(int)iType].SkillData;
        }
        
        if (_skill == null)
            return;

        SkillEffect[] _skillEffects = iActor.memberData.ActorSkills[(int)iType].GetSkillEffectData();
        // The VFX is looked up through the actor by skill type rather than from the slot.
        SkillVFXData _vfxData = iActor.GetSkillVfx(iType);

        SimpleCastSkill(iActor, iType, _skill, _skillEffects, _vfxData);
    }


    /// <summary>
    /// For each effect, targets are selected again from the skill's team, main target and count,
    /// then the VFX is spawned on each target before the effect is applied.
    /// </summary>
    private void SimpleCastSkill
        (
        Actor iActor,
        SkillEnum.eSkillType iType,
        SkillData_Catch iSkillData,
        SkillEffect[] iSkillEffect,
        SkillVFXData iSkillVfx
        )
    {
        if (iSkillData == null)
            return;

        UnityEngine.Object _myVfx = null;
        if (iSkillVfx != null)
        {
            // A vfxMyself of "-1" means no self VFX; the warning is logged and the effects still
            // apply without a visual.
            if (iSkillVfx.vfxMyself == "-1")
            {
                Debug.LogWarning("我方特效 vfxMyself 為空請檢察 : " + iSkillVfx.vfxID);
            }
            else
            {
                _myVfx = Singleton<AssetCreatorModule>.Ins.LoadForBattle(iSkillVfx.vfxMyself);
            }
        }

        // Without effects nothing is applied, although the VFX asset may already have been loaded.
        if (iSkillEffect == null)
        {
            return;
        }

        for (int i = 0; i < iSkillEffect.Length; i++)
        {
            // Selection runs once per effect, so a skill with three effects makes three target
            // selections.
            Actor[] _targets = Singleton<SkillTargetSelectManager>.Ins.SelectTargets(iActor, iSkillData.GetTargetTeam(), iSkillData.GetMainTarget(), iSkillData.mainCount);

            if (_targets == null)
                continue;

            for (int _targetCount = 0; _targetCount < _targets.Length; _targetCount++)
            {
                //要先顯示 Buff VFX再顯示 魔法VFX 否則可能會造成 Buff VFX 掩蓋掉本來應該是hp值 的actor陰影 (ex:哈特蜉蝣 鋼鐵 1)
                if (_myVfx != null)
                {
                    GameObject _go = InstantiateObj((UnityEngine.Object)_myVfx, _targets[_targetCount].myRoots.Main_Root.position, _targets[_targetCount].myRoots.Main_Root.rotation);
                    _go.transform.SetParent(_targets[_targetCount].myRoots.Main_Root);

                    // The VFX joins the target's time group, so pausing that actor's time also
                    // pauses its visual.
                    Singleton<ActorController>.Ins.AddTimeGroupToGO(_go, _targets[_targetCount], false);
                }

                // Applied with every optional flag off and -1/0 defaults, the same way for every
                // passive cast through here.
                Singleton<SkillEffectManager>.Ins.SetEffect
                    (
                    iActor,
                    _targets[_targetCount],
                    iSkillEffect[i],
                    iType,
                    false,
                    false,
                    false,
                    false,
                    -1,
                    0,
                    false
                    );
            }
        }
    }

    /// <summary>
    /// 『戰鬥Fade』初始化
    /// </summary>
    void BattleFadeInit()
    {
        string assetName;
        // Yimo battles use the fade UI named by the current boss part; all others use the shared
        // fader preloaded in GetBaseAsset.
        if (thisBattleType == eBattleType.YiMoBattle)
        {
            assetName = Singleton<YimoBattleModule>.Ins.NowBossPartData.PartData.fadeInUIName;
        } else
        {
            assetName = BattleScreenFaderAID;
        }

        
        // The fade controller is added to the loaded object, and the intro camera starts only
        // after this load returns.
        Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab(assetName, _Go =>
        {
            Battle_Fade = _Go.AddComponent<BattleFadeCtrl>();

            _Go.transform.SetParent(BattleResRoot);

            // The intro camera is the last step of the loading chain.
            RoomInCameraInit();
        }, false);
    }
    
    /// <summary>
    /// 入場攝影機初始化
    /// </summary>
    void RoomInCameraInit()
    {
        // Chooses the intro camera asset: the boss's camera in global fights, the part's camera in
        // Yimo battles, and the default when that data is missing.
        Singleton<LoadingViewModule>.Ins.TipLoading(false);

        System.Object _object = null;

        // For global fights the boss row decides; for Yimo, YimoBattleModule's current part
        // decides.
        if (IsGlobalFight)
        {
            if (mBossData != null)
            {
                _object = Asset_Creator.LoadForBattle(mBossData.battleRoomInCamera);
            }
            else
            {
                _object = Asset_Creator.LoadForBattle(BattleRoomInCameraAID);
            }
        }
        else if (thisBattleType == eBattleType.YiMoBattle)
        {
            if (Singleton<YimoBattleModule>.Ins.NowBossPartData != null)
            {
                _object = Asset_Creator.LoadForBattle(Singleton<YimoBattleModule>.Ins.NowBossPartData.PartData.battleRoomInCamera);
            } else
            {
                _object = Asset_Creator.LoadForBattle(BattleRoomInCameraAID);
            }
        }
        else
        {
            _object = Asset_Creator.LoadForBattle(BattleRoomInCameraAID);
        }

        // A missing or non-GameObject asset leaves this null, which is logged and stops the intro.
        GameObject _cameraGo = GameObject.Instantiate(_object as GameObject) as GameObject;

        if (_cameraGo == null)
        {
            Debug.LogError("BattleRoomInCamera攝影機運鏡為空~!!找掰掰");
            return;
        }

        _cameraGo.transform.SetParent(BattleResRoot);
        mRoomInCameraCtrl = _cameraGo.AddComponent<RoomInCameraCtrl>();

        // Boss modes play the first enemy's Intro animation instead of a camera clip.
        if (IsGlobalFight || thisBattleType == eBattleType.YiMoBattle)
        {
            Actor _playRoomInAction = null;
            Actor[] _enemy = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Enemy, eTargetTeam.Our);
            if (_enemy != null && _enemy.Length > 0 && _enemy[0] != null)
            {
                _playRoomInAction = _enemy[0];
            }

            if (_playRoomInAction != null)
            {
                _playRoomInAction.PlayAnimatorAndChangeState(eActorState.Intro, true);
            }
        }
        else
        {
            // Other modes cross-fade the intro camera's Animator to the state named by the map
            // camera setting over 0.1; an empty name leaves the default state.
            Animator _roomIn = _cameraGo.GetComponent<Animator>();

            if (_roomIn != null)
            {
                string _name = Singleton<BattleMapSystem>.Ins.GetCameraSetting();

                if (!string.IsNullOrEmpty(_name))
                {
                    _roomIn.CrossFade(_name, 0.1f);
                }
            }
        }
    }

    /// <summary>
    /// 將下波怪物隱藏
    /// </summary>
    public void HideEnemyInit()
    {
        // Hides enemies through ActorController with argument 1.
        Singleton<ActorController>.Ins.HideAllEnemy(1);
    }

    #endregion

    #region 波次過場計算

    /// <summary>
    /// 計算當前波次
    /// </summary>
    private int mCurrentWave = 1;
    /// <summary>
    /// 總波次數 基本為1並由地圖判斷
    /// </summary>
    private int mTotalWave = 1;
    /// <summary>
    /// 等待至下波開始的時間 2秒
    /// </summary>
    private float mChangeWaveWaitMax = 2f;

    /// <summary>
    /// Registers a callback for every later wave change. A duplicate is logged and not added, so
    /// each delegate runs at most once per change.
    /// </summary>
    public void AddChangeWaveEvent(Action iWhatToDo)
    {
        if (mChangeWaveNeedToDo.Contains(iWhatToDo))
        {
            Debug.LogError("已經註冊過的Event : " + iWhatToDo.Method);
        }
        else
        {
            mChangeWaveNeedToDo.Add(iWhatToDo);
        }
    }

    /// <summary>
    /// Same duplicate rule for callbacks run after battle; InitBattleValue clears both lists at
    /// each battle start.
    /// </summary>
    public void AddEndBattleEvent(Action iWhatToDo)
    {
        if (mEndBattleNeedToDo.Contains(iWhatToDo))
        {
            Debug.LogError("已經註冊過的Event : " + iWhatToDo.Method);
        }
        else
        {
            mEndBattleNeedToDo.Add(iWhatToDo);
        }
    }

    /// <summary>
    /// 波次等待 會等待 全體角色移動至定點
    /// </summary>
    private List<Action> mChangeWaveNeedToDo = new List<Action>();
    /// <summary>
    /// End-of-battle callbacks, run in registration order from PlayAfterBattle after the
    /// post-battle wait.
    /// </summary>
    private List<Action> mEndBattleNeedToDo = new List<Action>();

    /// <summary>
    /// 移除註冊的波次切換事件
    /// </summary>
    /// <param name="iWhatToRemove"></param>
    public void RemoveChangeWaveEvent(Action iWhatToRemove)
    {
        // Removing an unregistered callback only logs an error.
        if (mChangeWaveNeedToDo.Contains(iWhatToRemove))
        {
            mChangeWaveNeedToDo.Remove(iWhatToRemove);
        }
        else
        {
            Debug.LogError("不存在的Event : " + iWhatToRemove.Method);
        }
    }

    /// <summary>
    /// 獲得目前波數
    /// </summary>
    /// <returns></returns>
    public int GetCurrentWave()
    { return mCurrentWave; }

    /// <summary>
    /// 在地圖初始化就回報總波數
    /// </summary>
    public int TotalWave { get { return mTotalWave; } set { mTotalWave = value; } }

    /// <summary>
    /// 波次判斷
    /// </summary>
    public void CallChangeWave()
    {
        // Marks surviving players as finished before deciding whether another wave follows.
        Actor[] _players = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
        //清楚尚未死亡的角色狀態
        for (int i = 0; i < _players.Length; i++)
        {
            if (_players[i] != null && _players[i].actorData != null)
            {
                _players[i].actorData.IsEndBattle = true;
            }
        }

        // With TotalWave 3, calls in waves 1 and 2 move to the next wave, and the call in wave 3
        // ends the battle.
        if (mCurrentWave < TotalWave)
        {
            StartCoroutine(ChangeWave());
        }
        else
        {
            // The final-blow slow motion runs on TeldatiaThread instead of a coroutine on this
            // object.
            TeldatiaThread.Start(DelyaShowLastShot());
        }
    }

    public IEnumerator DelyaShowLastShot()
    {
        // Slows time to half for one scaled second, about two real seconds at 0.5, then ends the
        // battle as a win.
        if (LastShotActor != null)
            Debug.LogWarning("終結者 : " + LastShotActor.memberData.RoleName);

        // SetTimeScale stores 0.5 as BattleRunSpeed too, because any non-zero speed is stored.
        SetTimeScale(0.5f);
        yield return new WaitForSeconds(1f);

        //重置時間速率並設置UI倍率
        SetTimeScale(BattleRunSpeed);
        //結算UI 準備
        if (mIsLoadBattleUI) SendMsgToUI(eBattleShowEventType.ShowFlowTip, BattleFlowTipType.GameEnd);
        // Wave completion is always reported as a win.
        CallAfterBattle(true);
    }

    /// <summary>
    /// 進行戰後初始化
    /// </summary>
    public void CallAfterBattle(bool iIsWinBattle, int iFailType = -1)
    {
        // Fail type is forced to -1 on a win, so a caller cannot pass both a win and a failure
        // reason.
        if (iIsWinBattle) iFailType = -1;

        // Nav agents are disabled first, so actors stop path-moving before the end sequence.
        Actor[] _allActors = Singleton<ActorController>.Ins.GetAllActor();
        if (_allActors != null)
        {
            for (int i = 0; i < _allActors.Length; i++)
            {
                if (_allActors[i] != null && _allActors[i].GetActorMoveController() != null)
                {
                    _allActors[i].GetActorMoveController().DisableNavAgent();
                }
            }
        }

        WinTheBattle = iIsWinBattle;
        FailType = iFailType;
        // Results are stored before the coroutine starts, so code it triggers can read
        // WinTheBattle and FailType.
        StartCoroutine(PlayAfterBattle(iIsWinBattle));
    }

    /// <summary>
    /// 等待全體角色與攝影機就位後 切換至下一波
    /// </summary>
    IEnumerator ChangeWave()
    {
        // Polls every step until the readiness check passes, or until mChangeWaveWaitMax seconds
        // have passed while actors are not paused.
        bool _canChange = false;
        float _waitToChangeTime = 0f;
        while (!_canChange)
        {
            Actor[] _players = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
            _canChange = Singleton<ActorController>.Ins.CheckActorAllStandby(_players);
            _canChange = BattleCamera.CheckCameraPosition();

            _waitToChangeTime += Time.deltaTime;
            // The timeout does not fire while ActorPasueTime is set, so a skill pause extends the
            // wait.
            if (_waitToChangeTime > mChangeWaveWaitMax && !ActorPasueTime)
            {
                _canChange = true;
                break;
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // The UI goes to standby and the phase to ChangeArea, which narrows player nav colliders
        // during the move.
        SetBattleUIState(eControlBattleUI.UI_Standby);
        ChangeBattleState(BattleState.ChangeArea);

        PathObj[] _path = mBattleMapSys.GetNowUsePath();
        if (_path != null)
        {
            // The current wave's fighting range is hidden before mCurrentWave advances, so the
            // index still points at the wave just cleared.
            _path[mCurrentWave].FightingRange.SetActive(false);
        }

        //移除上一波的敵人
        Actor[] _lastEnemys = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them);
        for (int i = 0; i < _lastEnemys.Length; i++)
        {
            if (_lastEnemys[i] != null && _lastEnemys[i].gameObject != null)
            {
                SendMsgToUI(eBattleShowEventType.RemoveActorHUD, _lastEnemys[i]);
                // Defeated enemies lose their HUD at once; their objects are destroyed after
                // ActorDieDisableTime, converted from milliseconds.
                Destroy(_lastEnemys[i].gameObject, GetBattleSettingValue(eBattleSettingsData.ActorDieDisableTime) / 1000f);
            }
        }

        // The wave number advances before the change callbacks run, so callbacks see the new wave.
        mCurrentWave++;
        for (int i = 0; i < mChangeWaveNeedToDo.Count; i++)
        {
            mChangeWaveNeedToDo[i]();
        }

        Actor[] _enemys = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them);
        if (_enemys != null)
        {
            for (int i = 0; i < _enemys.Length; i++)
            {
                if (_enemys[i].memberData.EliteData == null)
                    continue;

                // In PVE and Experiment, only the first elite with eliteDisplay of at least 1 gets
                // boss colouring and the boss tip.
                if (thisBattleType == eBattleType.PVE || thisBattleType == eBattleType.Experiment)
                {
                    if (_enemys[i].memberData.EliteData.eliteDisplay >= 1)
                    {
                        _enemys[i].SetBossColor();
                        if (mIsLoadBattleUI) SendMsgToUI(eBattleShowEventType.ShowFlowTip, BattleFlowTipType.BossCome);
                        // Stops at the first boss found, so one tip shows per wave.
                        break;
                    }
                }
            }

            //波次刷怪時的燃燒特效
            UnityEngine.Object _buffBurn = Singleton<AssetCreatorModule>.Ins.LoadForBattle("Buff_Burn");
            for (int i = 0; i < _enemys.Length; i++)
            {
                if (_enemys[i] != null && _enemys[i].gameObject != null)
                {
                    if (_enemys[i].myRoots != null && _enemys[i].myRoots.Main_Root != null)
                    {
                        GameObject _burnGo = UnityEngine.Object.Instantiate(_buffBurn) as GameObject;
                        Utility.AddChild(_burnGo, _enemys[i].myRoots.Main_Root.gameObject, false);
                        TeldatiaThread.Start(DelayShowEnemy(_enemys[i].gameObject));
                    }
                    // Enemies appear in a 0.2 s stagger, one after another.
                    yield return new WaitForSeconds(0.2f);
                }
            }
        }
        else
        {
            Debug.LogError("第 " + mCurrentWave + " 波怪物 資料為空~!!");
        }
    }

    /// <summary>
    /// 延遲顯示敵人
    /// </summary>
    /// <param name="iGo"></param>
    IEnumerator DelayShowEnemy(GameObject iGo)
    {
        // A null object waits one frame and activates nothing.
        if (iGo == null)
        {
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            iGo.SetActive(true);
        }
    }
        
    #endregion

    #region 戰鬥結束後 包含 (戰鬥過場 獎勵結算)

    /// <summary>
    /// 戰鬥結束過場 並進行結算
    /// </summary>
    /// <param name="iIsWinBattle"></param>
    IEnumerator PlayAfterBattle(bool iIsWinBattle)
    {
        // In tutorial battles, reaching the end in a specific section restarts the tutorial
        // driver.
        if (GetIsTurtorial() && GetTurtorial() != null && Singleton<StageModule>.Ins.nowSection != null && Singleton<StageModule>.Ins.nowSection.sectionID == 102000001)
        {
            GetTurtorial().StartTurtoise();
        }

        // Music pauses during the result sequence and resumes at the end of this coroutine.
        Singleton<SoundModule>.Ins.PauseBGM();
        mChangeWaveNeedToDo.Clear();
        // Restores normal time and resumes all time groups before switching to AfterBattle. That
        // switch happens before the first yield, which stops UpdateBattleTime at once.
        Time.timeScale = 1f;
        SetIsPause(false);
        ChangeBattleState(BattleState.AfterBattle);
        SendMsgToUI(eBattleShowEventType.CloseSkillName, null, true);

        // Clears states, freeze and stone on every actor returned, so frozen or petrified poses do
        // not carry into the result scene.
        Actor[] _allMembers = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Enemy, eTargetTeam.Both);
        for (int i = 0; i < _allMembers.Length; i++)
        {
            if (_allMembers[i] != null)
            {
                _allMembers[i].ClearActorStateToDef();
                _allMembers[i].actorData.IsFreeze = false;
                _allMembers[i].actorData.IsStone = false;
            }
        }

        // A Yimo win waits for the boss death animation flag; every other case waits the fixed
        // post-battle time.
        if (thisBattleType == eBattleType.YiMoBattle && iIsWinBattle)
        {
            while (!mIsEndYimoDieAnima)
            {
                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(mAfterBattleWaitTime);
        }

        // Actors return to the "Actor" layer, dropping any skill-layer changes.
        Actor[] _allActors = Singleton<ActorController>.Ins.GetAllActor();
        if (_allActors != null)
        {
            for (int i = 0; i < _allActors.Length; i++)
            {
                if (_allActors[i] != null)
                {
                    _allActors[i].ChangeGameObjToLayer(SkillEnum.eSkillType.none, "Actor", null, false);
                }
            }
        }

        // End-of-battle callbacks run after the wait, in the order they were added.
        for (int i = 0; i < mEndBattleNeedToDo.Count; i++)
        {
            if (mEndBattleNeedToDo != null && mEndBattleNeedToDo[i] != null)
            {
                mEndBattleNeedToDo[i]();
            }
        }

        Actor[] _players = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
        // One result slot per player, filled from the result prefab's Hero_Root_0, Hero_Root_1 and
        // so on.
        Transform[] _heroPositionRoot = new Transform[_players.Length];

        // World-boss and Yimo battles play the victory sound only; they skip the win/lose prefab
        // and hero posing.
        if (IsGlobalFight || thisBattleType == eBattleType.YiMoBattle)
        {
            Singleton<SoundModule>.Ins.PlaySE(SE_Vitory);
        }
        else
        {
            GameObject _afterBattle = null;
            if (iIsWinBattle)
            {
                _afterBattle = UnityEngine.Object.Instantiate(Singleton<AssetCreatorModule>.Ins.LoadForBattle(BatlleResultWin_RootAID)) as GameObject;
                Singleton<SoundModule>.Ins.PlaySE(SE_Vitory);
            }
            else
            {
                _afterBattle = UnityEngine.Object.Instantiate(Singleton<AssetCreatorModule>.Ins.LoadForBattle(BatlleResultLose_RootAID)) as GameObject;
                Singleton<SoundModule>.Ins.PlaySE(SE_Fail);
            }
            _afterBattle.transform.SetParent(BattleResRoot);

            // The first object named "Camera" under the result prefab becomes WinCameraRoot.
            GameObject[] _winCameraGo = Utility.GetGOs(new Hashtable(), _afterBattle.transform, new string[] { "Camera" });
            Camera _winCamera = null;
            if (_winCameraGo != null && _winCameraGo[0] != null)
            {
                _winCamera = _winCameraGo[0].GetComponent<Camera>();
            }
            WinCameraRoot = _winCamera;

            if (BattleCamera != null)
            {
                BattleCamera.gameObject.SetActive(false);
            }

            for (int i = 0; i < _players.Length; i++)
            {
                _heroPositionRoot[i] = _afterBattle.transform.Find(string.Format("Hero_Root_{0}", i));
            }

            //勝利時站在中間展示的角色
            Actor _needShowOffActor = null;
            // Seat 0 is the centre seat. On a win, the final-blow actor, else a random player,
            // takes seat 0 and the rest fill seats from 1; on a loss, seats start from 0.
            int _defSeatNum = 1;
            if (iIsWinBattle)
            {
                if (LastShotActor == null)
                {
                    _needShowOffActor = _players[Random.Range(0, _players.Length)];
                }
                else
                {
                    _needShowOffActor = LastShotActor;
                }

                if (_needShowOffActor == null)
                {
                    _needShowOffActor = _players[0];
                }

                // Example with three players, a win and LastShotActor = players[1]: players[0]
                // gets seat 1, players[1] seat 0, players[2] seat 2.
                _defSeatNum = (_needShowOffActor == null) ? 0 : 1;
            }
            else
            {
                _defSeatNum = 0;
            }

            for (int i = 0; i < _players.Length; i++)
            {
                // Seats are counted in player order, skipping the centre actor.
                int _seat = 0;
                if (_needShowOffActor == null)
                {
                    _seat = _defSeatNum;
                    _defSeatNum++;
                }
                else if (_needShowOffActor == _players[i])
                {
                    _seat = 0;
                }
                else
                {
                    _seat = _defSeatNum;
                    _defSeatNum++;
                }

                // A null player gives its seat back. On a loss [A, null, B], A gets seat 0 and B
                // gets seat 1.
                if (_players[i] == null)
                {
                    if (_defSeatNum != 0) _defSeatNum--;
                }
                else if (_seat >= _heroPositionRoot.Length)
                {
                    Debug.LogError("超出範圍索引 : " + _seat);
                }
                else
                {
                    Transform _root = _heroPositionRoot[_seat];
                    _players[i].ChangeBaseColor(eActorBodyColorType.normal);
                    _players[i].transform.position = _root.position;
                    _players[i].transform.rotation = _root.rotation;
                    _players[i].transform.SetParent(_root);

                    // Death and survival counts are tallied here. IsDead is cleared so the hero
                    // can be posed in the result scene.
                    if (_players[i].IsDead)
                    {
                        Singleton<ActorController>.Ins.PlayerDeadCount++;
                        _players[i].IsDead = false;
                    }
                    else
                    {
                        Singleton<ActorController>.Ins.PlayerSurviveCount++;
                    }

                    // The centre hero plays Victory and the others stand ready; on a loss every
                    // seated hero plays Die.
                    if (iIsWinBattle)
                    {
                        if (_seat == 0)
                            _players[i].PlayAnimatorAndChangeState(eActorState.Victory, true);
                        else
                            _players[i].PlayAnimatorAndChangeState(eActorState.StandbyFight, true);
                    }
                    else
                    {
                        _players[i].PlayAnimatorAndChangeState(eActorState.Die, true);
                    }
                }
            }

            // Clears the seats getHeroPosition tracks, then holds for the end-animation time.
            mHeroPositions.Clear();
            yield return new WaitForSeconds(mEndBattleAnimaShowTime);
        }

        mIsTool = false;

        // Logs and role data go to the server before the mode-specific result handler runs.
        Singleton<BattleResultModule>.Ins.CheckIsNeedSendLog();
        Singleton<BattleResultModule>.Ins.SendCheckRoleDataToServer();
        Singleton<BroadcastResNetWorkModule>.Ins.IsShowBroadcast = false;

        // Each mode hands its result to BattleResultModule. Modes without a handler, CoBattle
        // included, go straight to ClearAsset.
        if (thisBattleType == eBattleType.PVE)
        {
            Singleton<BattleResultModule>.Ins.SetBattleResulData(mIsTorturial);
        }
        else if (mThisBattleType == eBattleType.PVP)
        {
            Singleton<BattleResultModule>.Ins.SetBattleResulData_PVP(iIsWinBattle);
        }
        else if (mThisBattleType == eBattleType.WuDouPVP)
        {
            Singleton<BattleResultModule>.Ins.SetBattleResulData_WuDouPVP(iIsWinBattle);
        }
        else if (IsGlobalFight)
        {
            // The reported high score is the larger of the stored top score and this battle's
            // score.
            int _score = GetGlobleSocre();
            if (!isCobattle)
            {
                Singleton<BattleResultModule>.Ins.SetGlobalBattleResulData(_score > mGlobal_HighScore ? _score : mGlobal_HighScore, _score);
            }
        }
        else if (mThisBattleType == eBattleType.Experiment)
        {
            Singleton<BattleResultModule>.Ins.SetExperimentBattleResulData(iIsWinBattle);
        }
        else if (mThisBattleType == eBattleType.YiMoBattle)
        {
            Singleton<BattleResultModule>.Ins.SetYimoBattleResult();
        }
        else
        {
            ClearAsset();
        }

        Singleton<SoundModule>.Ins.ResumeBGM();
    }

    /// <summary>
    /// 隨機取得尚未使用的英雄站位
    /// </summary>
    /// <param name="iSeatCount"></param>
    /// <returns></returns>
    private int getHeroPosition(int iSeatCount)
    {
        // Picks random seats until it finds one not in mHeroPositions and records it. If every
        // seat below iSeatCount is taken, it keeps recursing without returning.
        int _seat = Random.Range(0, iSeatCount);
        if (mHeroPositions.Contains(_seat))
        {
            return getHeroPosition(iSeatCount);
        }

        mHeroPositions.Add(_seat);
        return _seat;
    }

    /// <summary>
    /// 戰後結束 拉到戰前的UI
    /// </summary>
    /// <param name="iBackType"></param>
    void End(BattleResult_UIView.eBattleResultBackType iBackType = BattleResult_UIView.eBattleResultBackType.None)
    {
        // Hides the scene and reports scene, win flag and back-type to the caller; with no
        // callback nothing happens.
        if (mBatttle_Complete_CallBack != null)
        {
            if (BattleScene != null)
                BattleScene.SetActive(false);

            mBatttle_Complete_CallBack(BattleScene, WinTheBattle, iBackType);
        }
    }

    public void PreBattleEnd()
    {
        // Destroys the PVE battle view before tearing the battle down.
        Singleton<UIViewStackModule>.Ins.Call_DirectlyDestroyUI(new List<System.Type>() { typeof(Battle_PVEUIView) });
        ClearAsset();
    }

    /// <summary>
    /// 關閉所有戰鬥相關資源
    /// </summary>
    /// <param name="iBackType"></param>
    public void ClearAsset(BattleResult_UIView.eBattleResultBackType iBackType = BattleResult_UIView.eBattleResultBackType.None, string iSceneName = "" )
    {
        // Shows the loading tip, returns to BeforeBattle, which resets friend buffs, and destroys
        // everything under BattleResRoot.
        Singleton<LoadingViewModule>.Ins.TipLoading(true);
        
        // GetIsInBattle returns false from here on.
        ChangeBattleState(BattleState.BeforeBattle);

        Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast();

        if (Singleton<BattleCenter>.Ins.OtherBattleCamera != null && Singleton<BattleCenter>.Ins.OtherBattleCamera.ThisCamera != null)
        {
            Singleton<BattleCenter>.Ins.OtherBattleCamera.ThisCamera.enabled = false;
        }
        
        // Destroying the root removes the cameras, fader, result prefab and tutorial objects
        // parented under it.
        if (BattleResRoot != null)
            Destroy(BattleResRoot.gameObject);
        
        // Boss modes also destroy every actor and hide both NPC roots; the scene's global objects
        // are closed through StartBattle.
        if (IsGlobalFight)
        {
            if (mStartBattle != null)
            {
                mStartBattle.CloseAllGlobalObj();
            }

            Actor[] _actors = Singleton<ActorController>.Ins.GetAllActor();
            for(int i = 0;i < _actors.Length;i++)
            {
                if (_actors[i] != null && _actors[i].gameObject != null)
                {
                    Destroy(_actors[i].gameObject);
                }
            }

            // Both scene NPC roots are disabled, whichever was active during the fight.
            for (int i = 0; i < BattleScene.transform.childCount; i++)
            {
                if (BattleScene.transform.GetChild(i).transform.name == "NPC_AllRoot")
                    BattleScene.transform.GetChild(i).gameObject.SetActive(false);

                if (BattleScene.transform.GetChild(i).transform.name == "NPC_AllRoot_Air")
                    BattleScene.transform.GetChild(i).gameObject.SetActive(false);
            }

        } else if (thisBattleType == eBattleType.YiMoBattle)
        {

            Actor[] _actors = Singleton<ActorController>.Ins.GetAllActor();
            for (int i = 0; i < _actors.Length; i++)
            {
                if (_actors[i] != null && _actors[i].gameObject != null)
                {
                    Destroy(_actors[i].gameObject);
                }
            }
        }

        // These destroy the controller components and clear the references.
        if (BattleCamera != null) Destroy(BattleCamera);
        BattleCamera = null;
        if (OtherBattleCamera != null) Destroy(OtherBattleCamera);
        OtherBattleCamera = null;

        Singleton<ActorController>.Ins.ClearDisplayNpcGo();
        
        // Time scale returns to 1, which also clears GamePause and stores 1 as BattleRunSpeed.
        SetTimeScale(1);

        // With a scene name, End is deferred until that scene loads; without one, End runs at
        // once.
        if (!string.IsNullOrEmpty(iSceneName) && iSceneName.Length > 0)
        {
            // A loaded scene whose "camera_root" child has a BattleTurtoise_SceneControl gets End
            // as that component's end callback.
            Singleton<SceneModule>.Ins.LoadLevel(iSceneName, iGo =>
            {
                if (iGo != null)
                {
                    for (int i = 0; i < iGo.transform.childCount; i++)
                    {
                        if (iGo.transform.GetChild(i).transform.name == "camera_root"
                            && iGo.transform.GetChild(i).GetComponent<BattleTurtoise_SceneControl>() != null)
                        {
                            iGo.transform.GetChild(i).GetComponent<BattleTurtoise_SceneControl>().SetEndCallBack(() =>
                            {
                                End(iBackType);
                            }, iSceneName);
                            break;
                        }
                    }
                }
                else
                {
                    // If the scene fails to load, End runs immediately.
                    End(iBackType);
                }
            });
        }
        else
        {
            End(iBackType);
        }
    }

    #endregion

    #region 狀態管理器

    /// <summary>
    /// 是否為此戰鬥
    /// </summary>
    /// <returns></returns>
    public bool GetIsInBattle()
    {
        // Every phase except BeforeBattle counts as in battle.
        return (mNowBattleState != BattleState.BeforeBattle);
    }

    /// <summary>
    /// 修改戰鬥狀態
    /// </summary>
    /// <param name="state"></param>
    public void ChangeBattleState(BattleState state)
    {
        // The phase-entry steps below run on every call, even if the state did not change.
        if (mNowBattleState != state)
        {
            mNowBattleState = state;
        }

        // Battle start: resume time groups, set the camera angle, initialise co-op as host, play
        // the start sound, put our side into StandbyFight, zero the clock, open the camera and
        // start the delayed move to ChangeArea.
        if (state == BattleState.StartBattle)
        {
            if (TimeGroupController != null)
            {
                TimeGroupController.ResumeAllGroupTimeForRPS();
            }

            // Uses BattleCamera without a null check, so the camera must exist before StartBattle
            // is entered.
            BattleCamera.AutoSetCameraAngle(BattleCamera.GetCameraAngleNum());

            if (thisBattleType == eBattleType.CoBattle)
            {
                // Co-op battles start their session here with Init(true).
                Singleton<Co_BattleCenter>.Ins.Init(true);
            }

            Singleton<SoundModule>.Ins.PlaySE(mSE_FightStart);

            SetIsOnAwakeForUI(false);

            // T_Both with Our selects the side acting as our team for the standby pose.
            Actor[] _ourTeam = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Both, eTargetTeam.Our);

            for (int i = 0; i < _ourTeam.Length; i++)
            {
                if (_ourTeam[i] != null)
                {
                    _ourTeam[i].PlayAnimatorAndChangeState(eActorState.StandbyFight, true);
                }
            }

            if (BattleScene != null)
            {
                Animator _anima = BattleScene.GetComponent<Animator>();

                if (_anima != null)
                {
                    _anima.CrossFadeInFixedTime("FadeOut", 0.1f);
                }
            }

            // The clock is zeroed again here, because loading time may pass between
            // InitBattleValue and the actual start.
            mBattleTime = 0;
            battleRewardCount = 0;

            if (BattleCamera != null)
            {
                BattleCamera.OpenBattleCamera();
            }

            SendMsgToUI(eBattleShowEventType.ShowFlowTip, BattleFlowTipType.GameStart);

            // Started by name so DelayToChangeArea can stop itself by the same name.
            StartCoroutine("DelayToChangeArea");
        }
        else if (state == BattleState.ChangeArea)
        {
            // Between areas, skill masks and camera follow are cleared, and player nav colliders
            // are narrowed so heroes do not snag on enemies or walls while moving.
            if (TimeGroupController != null)
            {
                TimeGroupController.ResumeAllGroupTimeForRPS();
            }

            SetIsOnAwakeForUI(false);
            SendMsgToUI(eBattleShowEventType.CloseSkillName, null, true);
            BattleCamera.SkillMaskCtrl(false);
            BattleCamera.NeedTopFollow(null);
            Actor[] _ourTeam = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);

            //嘗試改換 副本>途中 消除敵人以及我方會撞牆現象

            if (_ourTeam != null)
            {
                for (int i = 0; i < _ourTeam.Length; i++)
                {
                    if (_ourTeam[i] != null && _ourTeam[i].GetActorMoveController() != null)
                    {
                        // Fighting restores the collider size with SetBackNavAgentCollider.
                        _ourTeam[i].GetActorMoveController().NarrowNavAgentCollider();
                    }
                }
            }
        }
        else if (state == BattleState.Fighting)
        {
            // Fighting starts the tutorial when present, restores player colliders, clears
            // IsEndBattle, smooths PVP camera targeting, shows the world-boss tip and applies the
            // UI speed as time scale.
            if (mTurtoise != null)
            {
                mTurtoise.StartTurtoise();
            }

            Actor[] _ourTeam = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
            if (_ourTeam != null)
            {
                for (int i = 0; i < _ourTeam.Length; i++)
                {
                    if (_ourTeam[i] != null)
                    {
                        if (_ourTeam[i].GetActorMoveController() != null)
                        {
                            _ourTeam[i].GetActorMoveController().SetBackNavAgentCollider();
                        }
                        
                        // Reverses the IsEndBattle flag that CallChangeWave sets when a wave ends.
                        if (_ourTeam[i] != null && _ourTeam[i].actorData != null)
                        {
                            _ourTeam[i].actorData.IsEndBattle = false;
                        }
                    }
                }
            }
            
            if (thisBattleType == eBattleType.PVP || thisBattleType == eBattleType.WuDouPVP)
            {
                BattleCamera.SetTargetOnSmooth();
            }
            
            if (IsGlobalFight)
            {
                SendMsgToUI(eBattleShowEventType.WB_StartTip);
            }

            // Applies the stored UI speed, so a speed chosen in the UI carries into each fight
            // phase.
            SetTimeScale(mBattleUIRunSpeed);
        }
        else if (state == BattleState.BeforeBattle)
        {
            // Entering BeforeBattle starts a new friend-buff list.
            mFriendBuffList = new List<FriendsBuffMember>();
        }
        else if (state == BattleState.AfterBattle)
        {
            // After battle, time groups resume and skill masks and camera follow are cleared.
            if (TimeGroupController != null)
            {
                TimeGroupController.ResumeAllGroupTimeForRPS();
            }

            if (BattleCamera != null)
            {
                BattleCamera.SkillMaskCtrl(false);
                BattleCamera.NeedTopFollow(null);
            }
            Singleton<BroadcastResNetWorkModule>.Ins.IsShowBroadcast = false;
        }
    }

    /// <summary>
    /// 等待過場完成
    /// </summary>
    /// <returns></returns>
    private IEnumerator DelayToChangeArea()
    {
        // Waits for the start animation, converted from milliseconds, before moving to the area
        // phase.
        yield return new WaitForSeconds(mStartBattleAnimaTime);

        // Experiment battles let the global NPC use its active skill and wait two more seconds
        // before moving.
        if (thisBattleType == eBattleType.Experiment)
        {

            if (Singleton<ActorController>.Ins.Actor_GlobalNpc != null)
            {
                Singleton<ActorController>.Ins.Actor_GlobalNpc.UseActiveOrAwakeSkill(SkillEnum.eSkillType.active, true, true, false);
            }
            yield return new WaitForSeconds(2f);
        }

        // The area-change phase leads into the first fight.
        ChangeBattleState(BattleState.ChangeArea);

        StopCoroutine("DelayToChangeArea");
    }
    /// <summary>
    /// 取出戰鬥狀態
    /// </summary>
    /// <returns></returns>
    public BattleState GetBattleState()
    {
        return mNowBattleState;
    }

    #endregion

    #region 全局參數設定

    /// <summary>
    /// [獲得目前戰鬥時間]SetTimeScale
    /// </summary>
    /// <returns></returns>
    public float GetBattleTime()
    {
        return mBattleTime;
    }

    /// <summary>
    /// 取得擊殺怪物數量厚結算數據傳輸
    /// </summary>
    /// <returns></returns>
    public int GetBattleRewardCount()
    {
        return battleRewardCount;
    }

    /// <summary>
    /// [設置目前戰鬥系統時間]重置播放速度。
    /// ##1.iIsUI 是否為UI的時間流動。
    /// ##2.iSpeed 速率參數設定。
    /// </summary>
    public void SetTimeScale(float iSpeed, bool iIsUI = false)
    {
        // A speed of 0 pauses the battle clock through GamePause, and any other speed unpauses it.
        if (iSpeed == 0)
        {
            GamePause = true;
        }
        else
        {
            GamePause = false;
        }

        if (!iIsUI)
        {
            Time.timeScale = iSpeed;
        }
        else
        {
            Time.timeScale = iSpeed;
        }
        
        // Speed 0 is not stored, so ResumeTimeScale returns to the last non-zero speed. Example:
        // SetTimeScale(2, true), then SetTimeScale(0), then ResumeTimeScale gives 2 again.
        if (iSpeed != 0)
        {
            BattleRunSpeed = iSpeed;
            if (iIsUI) mBattleUIRunSpeed = iSpeed;
        }
    }

    /// <summary>
    /// [設置目前戰鬥系統速度]Update:BattleRunSpeed.
    /// </summary>
    public void ResumeTimeScale()
    {
        // Reapplies the last stored non-zero speed.
        SetTimeScale(BattleRunSpeed);
    }

    /// <summary>
    /// [開啟Battle系統時間速度狀態管理暫停全域]建立時間暫停戳記:BattleResRoot,TimeGroupController系統名稱辨識
    /// </summary>
    /// <param name="iStatue">true : 暫停目前世界遊戲系統的時間 false : 取消暫停目前世界遊戲系統的時間</param>
    public void SetIsPause(bool iStatue)
    {
        // Pauses or resumes time groups only; Time.timeScale and GamePause are left unchanged.
        if (TimeGroupController != null)
        {
            if (iStatue)
            {
                TimeGroupController.PauseAllGroupForRPS();
            }
            else
            {
                TimeGroupController.ResumeAllGroupTimeForRPS();
            }
        }
    }

    /// <summary>
    /// 設定戰鬥UI功能狀態
    /// </summary>
    /// <param name="iType">UI功能類別</param>
    public void SetBattleUIState(eControlBattleUI iType, bool iWatchMode = false)
    {
        // Both this check and SendMsgToUI drop the message until the battle UI is marked loaded.
        if (IsLoadBattleUI)
        {
            SendMsgToUI(eBattleShowEventType.ControlUI, iType, iWatchMode);
        }
    }

    //------------------戰鬥時間階層群組的控制系統
    #region 戰鬥時間群組(TimeGroup)

    /// <summary>
    /// [添加到戰鬥時間群組池中]
    /// </summary>
    /// <param name="iGroup">取得TimeGroup</param>
    /// <param name="iSwp">需要戳的SWP</param>
    public void AddSWPToPool(int iGroup, SWP_InternalTimedGameObject iSwp)
    {
        // Groups are created on first add. The same object may be added twice, since List.Add does
        // not check.
        if (iSwp == null)
        {
            Debug.LogError("此物件不包含 SWP_TimedGameObject~!!");
            return;
        }
        if (BattleTimeGroup == null)
        {
            Singleton<BattleCenter>.Ins.BattleTimeGroup = new Dictionary<int, List<SWP_InternalTimedGameObject>>();
        }

        // Works on the shared instance's dictionary, which InitBattleValue replaces at each battle
        // start.
        if (!Singleton<BattleCenter>.Ins.BattleTimeGroup.ContainsKey(iGroup))
        {
            Singleton<BattleCenter>.Ins.BattleTimeGroup.Add(iGroup, new List<SWP_InternalTimedGameObject>() { iSwp });
        }
        else
        {
            Singleton<BattleCenter>.Ins.BattleTimeGroup[iGroup].Add(iSwp);
        }
    }

    /// <summary>
    /// [從戰鬥時間群組池中移除]
    /// </summary>
    /// <param name="iGroup">取得TimeGroup</param>
    /// <param name="iSwp">需要戳的SWP</param>
    public void RemoveSWPFromPool(int iGroup, SWP_InternalTimedGameObject iSwp)
    {
        // Missing groups or objects are ignored. List.Remove removes one occurrence, so an object
        // added twice must be removed twice.
        if (iSwp == null)
        {
            Debug.LogError("此物件不包含 SWP_TimedGameObject~!!");
            return;
        }
        if (BattleTimeGroup == null)
        {
            return;
        }

        if (Singleton<BattleCenter>.Ins.BattleTimeGroup.ContainsKey(iGroup)
            && Singleton<BattleCenter>.Ins.BattleTimeGroup[iGroup] != null
            && Singleton<BattleCenter>.Ins.BattleTimeGroup[iGroup].Contains(iSwp))
            Singleton<BattleCenter>.Ins.BattleTimeGroup[iGroup].Remove(iSwp);
    }

    #endregion

    #endregion

    /// <summary>
    /// 是否為覺醒狀態
    /// </summary>
    public void SetIsOnAwakeForUI(bool iState)
    {
        // Awake state for the UI; StartBattle and ChangeArea reset it to false.
        mIsUseAwake = iState;
    }

    public bool GetIsUseAwake()
    {
        return mIsUseAwake;
    }

    public bool GetIsTurtorial()
    {
        return mIsTorturial;
    }

    public BattleTurtoise GetTurtorial()
    {
        return mTurtoise;
    }

    public void SendMsgToUI(params object[] _Object)
    {
        // Messages before the UI is loaded are dropped, not queued.
        if (!mIsLoadBattleUI)
            return;

        // Routes to the view class of the current battle type; an unhandled type only logs an
        // error.
        if (mThisBattleType == eBattleType.PVE)
        {
            Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Battle_PVEUIView>(_Object);
        }
        else if (mThisBattleType == eBattleType.PVP || mThisBattleType == eBattleType.WuDouPVP)
        {
            Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Battle_PVPUIView>(_Object);
        }
        else if (IsGlobalFight)
        {
            Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Battle_Global_UIVIew_CBT2>(_Object);
        }
        else if (mThisBattleType == eBattleType.Experiment)
        {
            Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Battle_ExperimentUIView>(_Object);
        }
        else if (mThisBattleType == eBattleType.CoBattle)
        {
            Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Battle_CoBattleUIView>(_Object);
        }
        else if (mThisBattleType == eBattleType.YiMoBattle)
        {
            Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Battle_YimoUIView>(_Object);
        }
        else
        {
            Debug.LogError("尚未處理的戰鬥UI類型 請檢察 : " + Singleton<BattleCenter>.Ins.thisBattleType);
        }
    }

    public GameObject InstantiateObj(UnityEngine.Object iObj)
    {
        return InstantiateObj(iObj, Vector3.zero, Quaternion.identity);
    }

    public GameObject InstantiateObj(UnityEngine.Object iObj, Vector3 iPos)
    {
        return InstantiateObj(iObj, iPos, Quaternion.identity);
    }

    public GameObject InstantiateObj(UnityEngine.Object iObj, Vector3 iPos, Quaternion iQuat)
    {
        // A null source returns null; otherwise the clone's shaders are re-inserted and it is
        // activated.
        if (iObj == null) return null;

        UnityEngine.Object _go = UnityEngine.GameObject.Instantiate(iObj, iPos, iQuat);

        if (_go != null)
        {
            GameObject _tGo = _go as GameObject;

            // The clone is activated even if the source prefab was inactive.
            Utility.ShaderMissing_ReInsert(_tGo);

            _tGo.SetActive(true);
            return _tGo;
        }

        return null;
    }

    /// <summary>
    /// 強制中斷目前戰鬥 並轉換場景 【目標為以前戰鬥】
    /// </summary>
    /// <param name="iSceneName"></param>
    public void ForceEndBattle( string iSceneName)
    {
        // With a scene name, the battle scene is deleted and destroyed and ClearAsset loads the
        // named scene before calling End.
        if (!string.IsNullOrEmpty(iSceneName))
        {
            string _sceneName = BattleScene.name;
            Singleton<SceneModule>.Ins.DeleteSceneObj(_sceneName);
            if (BattleScene != null)
                Destroy(BattleScene);
            ClearAsset(BattleResult_UIView.eBattleResultBackType.None, iSceneName);
        }
        else
            ForceEndBattle();
    }
    
    /// <summary>
    /// 強制中斷目前戰鬥
    /// </summary>
    public void ForceEndBattle()
    {
        // Deletes and destroys the battle scene, then tears down with no follow-up scene.
        string _sceneName = BattleScene.name;
        Singleton<SceneModule>.Ins.DeleteSceneObj(_sceneName);
        if (BattleScene != null)
            Destroy(BattleScene);
        ClearAsset();
    }

    
    #region 戰鬥中促狹鬼發現你動他的東西

    /// <summary>
    /// 用於存放戰鬥中途使用的數值
    /// </summary>
    SimpleEncryption<string, int> mActorIntValue = new SimpleEncryption<string, int>();
    /// <summary>
    /// Int and float values are stored in separate maps, so the same key may hold an int and a
    /// float independently.
    /// </summary>
    SimpleEncryption<string, float> mActorfloatValue = new SimpleEncryption<string, float>();

    /// <summary>
    /// 存進遊戲值
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iValue"></param>
    public void SetValueToAES(string iKey, int iValue)
    {
        // Adds a new key or overwrites an existing one; the map is recreated if null.
        if (mActorIntValue == null)
        {
            mActorIntValue = new SimpleEncryption<string, int>();
        }

        if (mActorIntValue.ContainsKey(iKey))
        {
            mActorIntValue[iKey] = iValue;
        }
        else
        {
            mActorIntValue.Add(iKey, iValue);
        }
    }

    /// <summary>
    /// 存進遊戲值
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iValue"></param>
    public void SetValueToAES(string iKey, float iValue)
    {
        if (mActorfloatValue == null)
        {
            mActorfloatValue = new SimpleEncryption<string, float>();
        }

        if (mActorfloatValue.ContainsKey(iKey))
        {
            mActorfloatValue[iKey] = iValue;
        }
        else
        {
            mActorfloatValue.Add(iKey, iValue);
        }
    }

    /// <summary>
    /// 取得遊戲值
    /// </summary>
    /// <param name="iKey"></param>
    /// <returns></returns>
    public int GetIntFromAES(string iKey)
    {
        if (mActorIntValue == null)
        {
            mActorIntValue = new SimpleEncryption<string, int>();
        }

        // A missing key reads as 0, so every wrapper property returns 0 until first written.
        int _value = 0;

        if (mActorIntValue.ContainsKey(iKey))
        {
            _value = mActorIntValue[iKey];
        }
        else
        {
            _value = 0;
        }

        return _value;
    }

    /// <summary>
    /// 取得遊戲值
    /// </summary>
    /// <param name="iKey"></param>
    /// <returns></returns>
    public float GetFloatFromAES(string iKey)
    {
        if (mActorfloatValue == null)
        {
            mActorfloatValue = new SimpleEncryption<string, float>();
        }

        float _value = 0;

        if (mActorfloatValue.ContainsKey(iKey))
        {
            _value = mActorfloatValue[iKey];
        }
        else
        {
            _value = 0;
        }

        return _value;
    }
    #endregion

    public void SetTurtoiseTex(int iNum, Action iCallBack)
    {
        // Does nothing outside tutorials or before the tutorial prefab has loaded.
        if (mBattleTurtoiseTex == null)
        {
            return;
        }

        mBattleTurtoiseTex.SetTexOn(iNum, iCallBack);
    }

    public void AddFriendBuff(FriendsBuffMember iFriendBuff)
    {
        // Null buffs are ignored.
        if (mFriendBuffList == null)
            mFriendBuffList = new List<FriendsBuffMember>();

        if (iFriendBuff != null)
            mFriendBuffList.Add(iFriendBuff);
    }

    public List<FriendsBuffMember> GetNowFriendBuff()
    {
        return mFriendBuffList;
    }

    public void RemoveFriendBuff()
    {
        // Removes the oldest buff, so buffs are consumed first in, first out.
        if (mFriendBuffList != null && mFriendBuffList.Count > 0)
            mFriendBuffList.RemoveAt(0);
    }

    

    #region 世界共鬥分數計算規則


    /// <summary>
    /// 返回全局得分總結 (給戰鬥結算使用)
    /// </summary>
    /// <returns></returns>
    public int GetGlobleSocre()
    {
        // Final world-boss score is the action score plus extra points plus the time score
        // converted to int. Example: 1200 + 50 + 300.0 gives 1550.
        return mGlobal_NowScore + mGlobal_ExtraScore + BattleFormula.FloatToInt(mGlobal_TimeScore);
    }

    /// <summary>
    /// GM用來使英雄加分
    /// </summary>
    /// <param name="iScore"></param>
    public void AddGlobalScore_Extra(int iScore)
    {
        // Ignored outside world-boss modes. With a bonus rate of 0.2, adding 100 stores 100 + 20 =
        // 120.
        if (!IsGlobalFight) return;

        if (mGlobal_ExtraBonusRate != 0)
        {
            mGlobal_ExtraScore += iScore + BattleFormula.FloatToInt(iScore * mGlobal_ExtraBonusRate);
        }
        else
        {
            mGlobal_ExtraScore += iScore;
        }
    }

    /// <summary>
    /// 依戰鬥時間增加分數
    /// </summary>
    /// <param name="iTime"></param>
    public void AddGlobalScore_ByTime(float iTime)
    {
        // Called with the total battle time each frame; only the time since the last call scores.
        if (!IsGlobalFight) return;

        if (iTime > 0)
        {
            // Example: base 10 points, last time 3.0 s, now 3.5 s gives 5 points before any bonus.
            float _extraScore = (iTime - mGlobal_TimeScoreLastTime) * Global_BasePoint;
            if (mGlobal_ExtraBonusRate != 0)
            {
                mGlobal_TimeScore += _extraScore + BattleFormula.FloatToInt(_extraScore * mGlobal_ExtraBonusRate);
            }
            else
            {
                mGlobal_TimeScore += _extraScore;
            }

            // Records the time so the next call scores only new seconds.
            mGlobal_TimeScoreLastTime = iTime;
        }
    }

    /// <summary>
    /// [世界共鬥：增加分數]
    /// </summary>
    /// <param name="iActor"></param>
    /// <param name="iDmg"></param>
    /// <param name="iHeal"></param>
    /// <param name="iTank"></param>
    /// <param name="iInterup"></param>
    public void AddGlobalSocre_ByNormal(Actor iActor, int iDmg = 0, int iHeal = 0, int iTank = 0, int iInterup = 0)
    {
        // World-boss modes and Yimo each have their own formula; other modes ignore the call.
        if (IsGlobalFight)
        {
            AddGlobalFightScore(iActor, iDmg, iHeal , iTank, iInterup);
        }
        else if (thisBattleType == eBattleType.YiMoBattle)
        {
            AddYimoScore(iActor, iDmg, iHeal, iTank, iInterup);
        }
        else
            return;
    }

    private void AddGlobalFightScore(Actor iActor, int iDmg = 0, int iHeal = 0, int iTank = 0, int iInterup = 0)
    {
        // Adds the computed points both to the actor's record and to the running total.
        if (mBattke_SingleRecord == null)
        {
            mBattke_SingleRecord = new Dictionary<Actor, int>();
        }

        //得出總分
        int _score = 0;

        //守方
        if (thisBattleType == eBattleType.Global_Defense)
        {
            //傷害 DMG Point
            int _dmgScore = 0;
            // Defense scores damage, healing, tanking and interrupts separately, each
            // bonus-adjusted and scaled. Example: damage 1000, bonus 0.2, rate 0.5 gives 1200,
            // then 600.
            if (iDmg > 0)
            {
                //加成
                if (mGlobal_ExtraBonusRate != 0)
                {
                    _dmgScore = BattleFormula.FloatToInt(iDmg + (iDmg * mGlobal_ExtraBonusRate));
                }
                else
                {
                    _dmgScore = iDmg;
                }

                // The defense damage rate comes from WB_DefPointRate in ten-thousandths.
                _dmgScore = BattleFormula.FloatToInt(_dmgScore * mGlobal_DefPointRate);
            }

            //治療 Heal Point
            int _healScore = 0;
            if (iHeal > 0)
            {
                //加成
                if (mGlobal_ExtraBonusRate != 0)
                {
                    _healScore = BattleFormula.FloatToInt(iHeal + (iHeal * mGlobal_ExtraBonusRate));
                }
                else
                {
                    _healScore = iHeal;
                }
                // Healing and tanking use their own defense rates.
                _healScore = BattleFormula.FloatToInt(_healScore * mGlobal_DefHealPointRate);
            }

            //抗傷 Tank Point
            int _tankScore = 0;
            if (iTank > 0)
            {
                //加成
                if (mGlobal_ExtraBonusRate != 0)
                {
                    _tankScore = BattleFormula.FloatToInt(iTank + (iTank * mGlobal_ExtraBonusRate));
                }
                else
                {
                    _tankScore = iTank;
                }
                _tankScore = BattleFormula.FloatToInt(_tankScore * mGlobal_DefTankPointRate);
            }

            //打斷 Interup Point
            int _interupScore = 0;
            //中斷獎勵
            if (iInterup > 0)
            {
                // Interrupts earn flat points per interrupt plus the bonus, with no rate scaling.
                _interupScore = iInterup * mGlobal_DefInterupExtraPoint;

                if (mGlobal_ExtraBonusRate != 0)
                {
                    _interupScore = BattleFormula.FloatToInt(_interupScore + (_interupScore * mGlobal_ExtraBonusRate));
                }
            }

            // The defense total is the sum of the four parts.
            _score = _dmgScore + _healScore + _tankScore + _interupScore;

        }
        else
        {
            //攻方
            //傷害 DMG Point
            int _addScore = iDmg + (iInterup * mGlobal_AtkInterupExtraPoint);

            //加成
            if (mGlobal_ExtraBonusRate != 0)
            {
                // Attack combines damage and interrupt points, adds the bonus, then scales.
                // Example: damage 1000 plus 2 interrupts × 50 is 1100; rate 0.5 gives 550.
                _score = BattleFormula.FloatToInt(_addScore + (_addScore * mGlobal_ExtraBonusRate));
            }
            else
            {
                _score = _addScore;
            }

            // The attack rate comes from WB_AtkPointRate.
            _score = BattleFormula.FloatToInt(_score * mGlobal_AtkPointRate);
        }

        // Actors are keyed by reference, so each actor instance keeps its own running total.
        if (!mBattke_SingleRecord.ContainsKey(iActor))
        {
            mBattke_SingleRecord.Add(iActor, _score);
        }
        else
        {
            mBattke_SingleRecord[iActor] += _score;
        }

        // The total goes to the key shared with the Yimo score.
        mGlobal_NowScore += _score;
    }

    private void AddYimoScore(Actor iActor, int iDmg = 0, int iHeal = 0, int iTank = 0, int iInterup = 0)
    {
        if (mBattke_SingleRecord == null)
        {
            mBattke_SingleRecord = new Dictionary<Actor, int>();
        }

        //傷害 DMG Point
        if (iDmg > 0)
        {
            // The boss part is taken as the first opposing actor; a null entry awards nothing.
            Actor _basePartActor = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them)[0];
            if (_basePartActor == null) return;

            // MaxHP is floored at 1 to avoid dividing by zero.
            int _basePartHp = Mathf.Max(1, _basePartActor.actorData.MaxHP);
            // Points are damage over max HP times (1 + 0.1 × boss level) times 10000. Example: 500
            // damage on 10000 HP at level 2 gives 0.05 × 1.2 × 10000, about 600.
            int _getPoint = BattleFormula.FloatToInt(((float)iDmg / (float)_basePartHp) * (1.0f + 0.1f * Singleton<YimoBattleModule>.Ins.BossNowLv) * 10000f);
            // Every damaging hit earns at least 1 point.
            _getPoint = Mathf.Max(1, _getPoint);

            if (!mBattke_SingleRecord.ContainsKey(iActor))
            {
                mBattke_SingleRecord.Add(iActor, _getPoint);
            }
            else
            {
                mBattke_SingleRecord[iActor] += _getPoint;
            }
            
            
            //相加積分
            mYimo_NowScore += _getPoint;
        }
    }

    /// <summary>
    /// 只有打死Boss單位時才需要呼叫
    /// </summary>
    /// <param name="iActor">打死Boss的單位</param>
    public void AddYimoScore_FromKillBoss(Actor iActor)
    {
        // Only the first kill call in a battle counts; later calls return at once.
        if (mIsAddKillBossScore) return;

        mIsAddKillBossScore = true;
        if (mBattke_SingleRecord == null)
        {
            mBattke_SingleRecord = new Dictionary<Actor, int>();
        }

        //擊殺攻擊提昇
        int _getPoint = BattleFormula.FloatToInt(( 0.05f) * (1.0f + 0.1f * Singleton<YimoBattleModule>.Ins.BossNowLv) * 10000f);
        
        // With no killer, the bonus goes to the team total only. With a killer, it is added to
        // that actor's record and to mYimo_NowScore, as damage points are.
        if (iActor == null)
        {
            mYimo_NowScore += _getPoint;
        }
        else
        {
            if (!mBattke_SingleRecord.ContainsKey(iActor))
            {
                mBattke_SingleRecord.Add(iActor, _getPoint);
            }
            else
            {
                mBattke_SingleRecord[iActor] += _getPoint;
            }
            mYimo_NowScore += _getPoint;
        }
    }


    /// <summary>
    /// 依Actor獲得得分
    /// </summary>
    /// <param name="iActor"></param>
    /// <returns></returns>
    public int GetSingleActorScore(Actor iActor)
    {
        // Null or unrecorded actors score 0.
        if (iActor == null) return 0;

        if (!mBattke_SingleRecord.ContainsKey(iActor)) return 0;

        return mBattke_SingleRecord[iActor];
    }

    public int GetActorTopScore()
    {
        // Highest score on record, never below 0; an empty record gives 0.
        int tScore = 0;

        foreach (int score in mBattke_SingleRecord.Values)
        {
            if (score > tScore) { tScore = score; }
        }
        return tScore;
    }

    /// <summary>
    /// 依陣營與角色數字獲得比例 ex : 取得隊伍1 第2個角色的比例
    /// </summary>
    /// <param name="iType"></param>
    /// <param name="iKey"></param>
    /// <returns></returns>
    public float GetExpHpRate(eBattleTeam iType, int iKey)
    {
        // Returns the stored HP rate for the key, or -1 when the team's data, list or key is
        // missing.
        if (iType == eBattleTeam.T_Player)
        {
            if (mMyExperimentHpData == null) return -1;

            if (mMyExperimentHpData.TeamBloodList == null) return -1;

            if (!mMyExperimentHpData.TeamBloodList.ContainsKey(iKey)) return -1;

            return mMyExperimentHpData.TeamBloodList[iKey];
        }
        else if (iType == eBattleTeam.T_Enemy)
        {
            if (mEnemyExperimentHpData == null) return -1;

            if (mEnemyExperimentHpData.TeamBloodList == null) return -1;

            if (!mEnemyExperimentHpData.TeamBloodList.ContainsKey(iKey)) return -1;

            return mEnemyExperimentHpData.TeamBloodList[iKey];
        }

        // Teams other than player or enemy also give -1.
        return -1;
    }

    public bool IsSpecialActorForTutorial(Actor iActor)
    {
        if (iActor == null) return false;

        // Only player-team actors count, and only in tutorial battles.
        if (Singleton<BattleCenter>.Ins.GetIsTurtorial())
        {
            if (iActor.actorData.TeamType == eBattleTeam.T_Player) return true;

            return false;
        }
        return false;
    }
    #endregion

    #region 戰鬥地圖功能使用

    /// <summary>
    /// 設定為地圖功能標籤變數
    /// </summary>
    public bool IsTool()
    {
        return mIsTool;
    }

    /// <summary>
    /// 程式設定專用DEMO
    /// </summary>
    /// <param name="MapName"></param>
    /// <param name="path"></param>
    /// <param name="partners"></param>
    /// <param name="iEnemys"></param>
    /// <param name="sectionID"></param>
    /// <param name="iReview"></param>
    /// <param name="iInfinitySP"></param>
    public void LoadForMapDemoTool(string MapName, int path, RoleMain[] partners, Dictionary<byte, RoleMain[]> iEnemys, int sectionID, bool iReview, bool iInfinitySP, Action iCallBack = null)
    {
    }

    /// <summary>
    /// 程式設定專用Demo
    /// </summary>
    /// <param name="MapName"></param>
    /// <param name="path"></param>
    /// <param name="partners"></param>
    /// <param name="iEnemys"></param>
    /// <param name="sectionID"></param>
    /// <param name="iReview"></param>
    /// <param name="iInfinitySP"></param>
    /// <param name="iCallBack"></param>
    public void LoadForMap_PVP_DemoTool(string MapName, int path, RoleMain[] partners, Dictionary<byte, RoleMain[]> iEnemys, int sectionID, bool iReview, bool iInfinitySP, Action iCallBack = null)
    {
    }

    /// <summary>
    /// 程式設定專用Demo
    /// </summary>
    public void LoadForMap_WB_DemoTool(int iTopScore, WorldBossGroupData iBattleGroup, int iBattleID, int iToken, RoleMain[] iPlayer, RoleMain[] iOpponent, RoleMain[] iNpc, System.Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback)
    {
    }

    public void LoadForMap_Yimo_DemoTool(int iBattleID, int iToken, RoleMain[] PlayerTeamData,  RoleMain[] EnemyTeamData, RoleMain[] NPCTeamData, List<int> iLeastPart, System.Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallBack)
    {
    }

    public void EndDemoToolBattle()
    {
       

    }

    /// <summary>
    /// 檢視模式
    /// </summary>
    /// <param name="iStatus"></param>
    public void SetReviewMode(bool iStatus)
    {
    }

    /// <summary>
    /// 角色無限血模式
    /// </summary>
    /// <param name="iStatus"></param>
    public void SetInfinityHP(bool iStatus)
    {
        // Sets the flag that InitBattleValue clears at each battle start.
        InfinityHP = iStatus;
    }

    public void SetInfinityMana(bool iStatus)
    {
        InfinitySP = iStatus;
    }

    #endregion
}
