using System;
using System.Collections.Generic;
using System.Reflection;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The battle as the stage flow starts it: two teams made from settings rows fight frame by frame
/// through BattleCenter to a result, which the battle reports to the server; and the battle's
/// numbers as the battle reckons them: an attack's damage through BattleFormula on the effect the
/// battle hands it, and the HP conditions of skill effects.
/// </summary>
public class BattleTests
{
    /// <summary>Stage sections (StageSectionData): one Bern, a Bern that hits ten times harder, a Bern that neither falls nor hurts.</summary>
    public const int const_WinSection = 101000001;
    const int const_FallSection = 101000002;
    const int const_TimeOutSection = 101000003;
    public const int const_AriaSid = 1001;

    /// <summary>The map of the sections (StageSectionData.mapAssetID), also the home's scene.</summary>
    const string const_MapScene = "s001_01";

    /// <summary>
    /// The first scene's root holds the start component, as the player makes it; the root of a
    /// battle map holds its StartBattle, as the map's scene does (the views look for it with
    /// FindObjectOfType before any battle has asked the map for it).
    /// </summary>
    static BattleTests()
    {
        SceneManager.sceneLoaded += (Scene iScene, LoadSceneMode iMode) =>
        {
            if (iScene.name == SceneModule.const_FirstSceneName && UnityEngine.Object.FindObjectOfType<DataModuleManager>() == null)
            {
                iScene.GetRootGameObjects()[0].AddComponent<DataModuleManager>();
            }
            if (iScene.name == const_MapScene)
            {
                iScene.GetRootGameObjects()[0].AddComponent<StartBattle>();
            }
        };
    }

    public BattleTests()
    {
        EngineRunner.Reset();
    }

    /// <summary>
    /// Where the stage flow starts: the game started, the settings loaded, the login reply handed
    /// to LoginModule (Aria alone in the PVE team in use), on the Virtual Server, with the parts of
    /// the home that the flow leans on as Home_UIView makes them (the global bar, the home scene).
    /// </summary>
    public static void StartAtHome(Action<LoginRes> iMore = null)
    {
        EngineRunner.Reset();
        SceneManager.LoadScene(SceneModule.const_FirstSceneName);
        Assert.True(EngineRunner.RunUntil(() => Singleton<DataModuleManager>.isSingletonExist() && DataModuleManager.Ins.isAllModuleReady, 30f));
        float _progress = 0f;
        DataModuleManager.Ins.CreateSettingsModule_and_LoadSettings(iProgress => _progress = iProgress);
        Assert.True(EngineRunner.RunUntil(() => _progress == 1f, 30f));

        RoleClass _aria = new RoleClass() { roleSid = const_AriaSid, roleID = 130000001, roleStar = 1, roleExp = 0, skillsLV = new SkillClass() };
        LoginRes _login = new LoginRes()
        {
            playerInitClass = new PlayerInitClass() { playerID = 7, loginDays = 1, isTodayFristLogin = 1 },
            myIconInfo = new IconClass() { leaderRole = _aria },
            goddessInitClass = new GoddessClass(),
        };
        _login.roleInitClass.Add(_aria);
        _login.itemInitClass.Add(new ItemClass() { itemSid = 1, itemID = RPS_Const.COINS_ID, itemAmount = 5000 });
        _login.teamInitClass.Add(new TeamClass() { teamID = (int)TeamType.PVE1, teamUse = 1, rolesSid = new List<int>() { -1, const_AriaSid, -1, -1, -1 } });
        if (iMore != null)
        {
            iMore(_login);
        }
        Singleton<LoginModule>.Ins.InitPlayerProperty(new RootPacket() { LoginRes = _login });

        bool _isConnected = false;
        Singleton<NetWorkModule>.Ins.Connect(NetWorkModule.VirtualServer_IP, NetWorkModule.VirtualServer_Port, false, (iIsSuccess, iMessage) => _isConnected = iIsSuccess);
        Assert.True(_isConnected);

        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_NoneStackUI_All_UIView>("Global_NoneStackUI_All",
            iView => Singleton<Global_NoneStackUI_All_UIView>.InsertSingletonFromHierarchy<Global_NoneStackUI_All_UIView>());
        Singleton<SceneModule>.Ins.LoadLevel(const_MapScene, iScene => Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene = iScene);
        Assert.True(EngineRunner.RunUntil(() => Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null, 10f));
    }

    /// <summary>
    /// Runs frames until NetWorkModule waits for the reply to a request of type T, and answers
    /// it: the reply goes through NetWorkModule's own receive path to the request's callback.
    /// Returns the request as it was sent.
    /// </summary>
    public static T ServerAnswers<T>(RootPacket iReply, float iMaxSeconds = 10f) where T : class
    {
        Assert.True(EngineRunner.RunUntil(() => Asked<T>() != null, iMaxSeconds), "no " + typeof(T).Name + " was sent");
        T _sent = Asked<T>();
        iReply.packetID = (int)Enum.Parse(typeof(ePacketFormat_RPS), typeof(T).Name) + 1;
        Singleton<NetWorkModule>.Ins.OnReceive_Virtual_RootPacket(iReply);
        EngineRunner.RunFrame();
        return _sent;
    }

    /// <summary>The request of type T whose reply NetWorkModule waits for; null when there is none.</summary>
    public static T Asked<T>() where T : class
    {
        NetWorkModule _net = Singleton<NetWorkModule>.Ins;
        object _request = typeof(NetWorkModule).GetField("m_lastSendSubPacket_WitchWaittingForRes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_net);
        object _callBack = typeof(NetWorkModule).GetField("m_Server_CallBack", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_net);
        return _callBack != null ? _request as T : null;
    }

    /// <summary>The stage flow's start of a battle (the team editor's start button): the server gives the token, the battle of the team in use starts.</summary>
    static void StartStageBattle(int iSectionID)
    {
        Singleton<StageModule>.Ins.nowStageDifficulty = eStageDifficulty.Normal;
        Singleton<StageModule>.Ins.nowSection = Singleton<StageModule>.Ins.GetSectionBySectionID(iSectionID);
        Singleton<StageModule>.Ins.SyncFightingRequest(iSectionID, null);
        FightingPacket _sent = ServerAnswers<FightingPacket>(new RootPacket() { FightingRes = new FightingRes() { errorCode = 0, token = 77 } });
        Assert.Equal(iSectionID, _sent.sectionID);
    }

    static Actor OnlyActor(eTargetTeam iTeam)
    {
        Actor[] _actors = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, iTeam);
        Assert.Single(_actors);
        return _actors[0];
    }

    [Fact]
    public void StageBattle_TwoTeamsFromSettings_FightFrameByFrame_ToAWin_ThatIsReported()
    {
        StartAtHome();
        StartStageBattle(const_WinSection);
        BattleCenter _bc = Singleton<BattleCenter>.Ins;

        // The map loads, the actors are made from the team and the section's enemy group, the
        // opening shot plays and the fight begins.
        Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.Fighting, 30f));
        Actor _aria = OnlyActor(eTargetTeam.Our);
        Actor _bern = OnlyActor(eTargetTeam.Them);
        Assert.Equal(const_AriaSid, _aria.memberData.RoleMain.serialID);
        Assert.Equal(130000011, _bern.memberData.RoleMain.RoleMainID);
        Assert.True(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Battle_PVEUIView)));

        // Blow by blow (the hits land on the skill effects' check points) until Bern falls.
        Assert.True(EngineRunner.RunUntil(() => _bern.actorData.Hp < _bern.actorData.MaxHP, 10f));
        Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.AfterBattle, 60f));
        Assert.True(_bern.IsDead);
        Assert.Equal(0, _bern.actorData.Hp);
        Assert.False(_aria.IsDead);
        Assert.InRange(_aria.actorData.Hp, 1, _aria.actorData.MaxHP - 1);
        Assert.True(_bc.WinTheBattle);
        Assert.Same(_aria, _bc.LastShotActor);

        // The result goes to the server: a win (1) with the three stars met (Aria lived, no one
        // fell, well within 60 s), under the token of the fight.
        FightingResultPacket _result = ServerAnswers<FightingResultPacket>(new RootPacket() { FightingResultRes = new FightingResultRes() { errorCode = 0 } }, 15f);
        Assert.Equal(77, _result.fightToken);
        Assert.Equal(1, _result.winLose);
        Assert.Equal(new List<int>() { 1, 1, 1 }, _result.starCount);
        Assert.InRange(_result.timeCostSec, 1, 60);
    }

    [Fact]
    public void StageBattle_Lost_WhenTheTeamFalls_OrWhenTheTimeRunsOut_IsReportedAsSuch()
    {
        StartAtHome();
        StartStageBattle(const_FallSection);
        BattleCenter _bc = Singleton<BattleCenter>.Ins;
        Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.AfterBattle, 60f));
        Assert.True(OnlyActor(eTargetTeam.Our).IsDead);
        Assert.False(_bc.WinTheBattle);
        // The team fell (fail type 1): reported as -2, and the stars of survival not met.
        FightingResultPacket _fell = ServerAnswers<FightingResultPacket>(new RootPacket() { FightingResultRes = new FightingResultRes() { errorCode = 0 } }, 15f);
        Assert.Equal(-2, _fell.winLose);
        Assert.Equal(new List<int>() { 0, 0, 1 }, _fell.starCount);

        StartAtHome();
        StartStageBattle(const_TimeOutSection);
        _bc = Singleton<BattleCenter>.Ins;
        Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.Fighting, 30f));
        // Nobody falls: the battle ends when its time (BattleLimitTime, 180 s) is up (fail type 2).
        Assert.False(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.AfterBattle, 170f));
        Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.AfterBattle, 20f));
        Assert.False(OnlyActor(eTargetTeam.Our).IsDead);
        Assert.False(OnlyActor(eTargetTeam.Them).IsDead);
        FightingResultPacket _timeOut = ServerAnswers<FightingResultPacket>(new RootPacket() { FightingResultRes = new FightingResultRes() { errorCode = 0 } }, 15f);
        Assert.Equal(-3, _timeOut.winLose);
        Assert.Equal(180, _timeOut.timeCostSec);
    }

    /// <summary>
    /// A fighter as ActorController sets one up: its member totals (defence already turned into
    /// its damage reduction, as BattleValueFormula does before the battle) and its ActorData.
    /// </summary>
    private static Actor MakeActor(string iName, eBattleTeam iTeam, int iAtk, int iDef, float iFireAtk, float iFireRes)
    {
        GameObject _go = new GameObject(iName);
        Actor _actor = _go.AddComponent<Actor>();
        MemberData _member = new MemberData();
        _member.RoleName = iName;
        _member.Level = 1;
        _member.TotalHP = 10000;
        _member.TotalAtkSpeed = 1f;
        _member.TotalPhysicalAtk = iAtk;
        _member.TotalPhyDef = iDef;
        _member.TotalPhyDmgRdc = BattleFormula.Diminishing_Return_Formula(iDef, _member.Level);
        _member.TotalFireElemAtk = iFireAtk;
        _member.TotalFireElemRes = iFireRes;
        _member.EliteData = new EnemyType(null);
        _actor.memberData = _member;
        _actor.actorData = new ActorData(0, 0, iTeam, 0, _actor);
        _actor.actorData.InitActorData();
        Singleton<SkillEffectManager>.Ins.ActorEffects[_actor] = new List<TimeToEffect>();
        return _actor;
    }

    /// <summary>
    /// A physical fire hit of 100% of the attacker's physical attack, the way SkillCheck hands a
    /// skill's effect to the battle.
    /// </summary>
    private static int Hit(Actor iFrom, Actor iTarget, eAttributes iElement)
    {
        SkillEffectTypeData _type = new SkillEffectTypeData();
        _type.effect = (int)eSkillEffectTypeData.Dmg;
        SkillEffect _effect = new SkillEffect(0);
        _effect.effectType = _type;
        _effect.effectReference = (int)ePropertyTypeData.pAtk;
        _effect.effectValuePercent = 10000;
        _effect.effectAttributes = (int)eSkillDmgTypeData.PhyDmg;
        _effect.eleAttributes = (int)iElement;
        TimeToEffect _time = new TimeToEffect();
        _time.FromActor = iFrom;
        _time.TargetActor = iTarget;
        _time.skillEffect = _effect;
        return BattleFormula.Get_Final_Dmg(_time, false);
    }

    [Fact]
    public void DamageFollowsAttackDefenceAndElement()
    {
        Actor _target = MakeActor("target", eBattleTeam.T_Enemy, 0, 0, 0f, 0f);
        int _base = Hit(MakeActor("a", eBattleTeam.T_Player, 1000, 0, 0f, 0f), _target, eAttributes.None);
        Assert.Equal(1000, _base);

        // More attack, more damage.
        Assert.Equal(2000, Hit(MakeActor("b", eBattleTeam.T_Player, 2000, 0, 0f, 0f), _target, eAttributes.None));

        // Defence takes a share off, never all of it.
        Actor _armoured = MakeActor("armoured", eBattleTeam.T_Enemy, 0, 900, 0f, 0f);
        int _vsArmour = Hit(MakeActor("c", eBattleTeam.T_Player, 1000, 0, 0f, 0f), _armoured, eAttributes.None);
        Assert.InRange(_vsArmour, 1, _base - 1);

        // Element: the attacker's fire attack adds, the target's fire resistance takes off, a
        // weakness (below 0) adds; another element is not touched by fire numbers.
        Actor _fireAttacker = MakeActor("d", eBattleTeam.T_Player, 1000, 0, 0.2f, 0f);
        Assert.Equal(1200, Hit(_fireAttacker, _target, eAttributes.Fire));
        Assert.Equal(700, Hit(_fireAttacker, MakeActor("resist", eBattleTeam.T_Enemy, 0, 0, 0f, 0.5f), eAttributes.Fire));
        Assert.Equal(1700, Hit(_fireAttacker, MakeActor("weak", eBattleTeam.T_Enemy, 0, 0, 0f, -0.5f), eAttributes.Fire));
        Assert.Equal(1000, Hit(_fireAttacker, MakeActor("resist2", eBattleTeam.T_Enemy, 0, 0, 0f, 0.5f), eAttributes.Water));
    }

    [Fact]
    public void HpConditionsCountTheShareOfHpLeft()
    {
        Actor _actor = MakeActor("hurt", eBattleTeam.T_Enemy, 0, 0, 0f, 0f);
        int[] _under50 = new int[] { (int)eSkillEffectTypeData.Health50_Per };
        int[] _under10 = new int[] { (int)eSkillEffectTypeData.Health10_Per };

        _actor.actorData.Hp = 6000;
        Assert.False(Singleton<SkillEffectManager>.Ins.CheckActorHasEffect(_actor, _under50));

        _actor.actorData.Hp = 4000;
        Assert.True(Singleton<SkillEffectManager>.Ins.CheckActorHasEffect(_actor, _under50));
        Assert.False(Singleton<SkillEffectManager>.Ins.CheckActorHasEffect(_actor, _under10));
    }
}
