using System.Collections.Generic;
using com.teldatia.game.protobuf;
using UnityEngine;
using Xunit;
using static GameStart;

/// <summary>
/// The battle as the stage flow starts it: two teams made from settings rows fight frame by frame
/// through BattleCenter to a loss, which the battle reports to the server (the win is in the stage
/// flow's test, StageTests), its view's auto and speed switches kept for the next battle; and the
/// battle's numbers as the battle reckons them: an attack's damage through BattleFormula on the
/// effect the battle hands it, and the HP conditions of skill effects.
/// </summary>
public class BattleTests
{
    /// <summary>Stage sections (StageSectionData): one Bern, a Bern that hits ten times harder, a Bern that neither falls nor hurts.</summary>
    public const int const_WinSection = 101000001;
    const int const_FallSection = 101000002;
    const int const_TimeOutSection = 101000003;

    /// <summary>
    /// Where the stage flow starts: logged in from the login page with 5000 coins and 30 energy on
    /// the Virtual Server, at the home page (its bar, its scene, broadcasts on).
    /// </summary>
    public static void StartAtHome()
    {
        LogInFromTheLoginPage(null, null, iLogin => iLogin.itemInitClass.AddRange(Items(RPS_Const.COINS_ID, 5000, RPS_Const.ENERGY_ID, 30).itemList));
    }

    /// <summary>The stage flow's start of a battle (the team editor's start button): the server gives the token, the battle of the team in use starts.</summary>
    public static void StartStageBattle(int iSectionID)
    {
        Singleton<StageModule>.Ins.nowStageDifficulty = eStageDifficulty.Normal;
        Singleton<StageModule>.Ins.nowSection = Singleton<StageModule>.Ins.GetSectionBySectionID(iSectionID);
        Singleton<StageModule>.Ins.SyncFightingRequest(iSectionID, null);
        FightingPacket _sent = ServerAnswers<FightingPacket>(new FightingRes() { errorCode = 0, token = 77 });
        Assert.Equal(iSectionID, _sent.sectionID);
    }

    public static Actor OnlyActor(eTargetTeam iTeam)
    {
        Actor[] _actors = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, iTeam);
        Assert.Single(_actors);
        return _actors[0];
    }

    [Fact]
    public void StageBattle_Lost_WhenTheTimeRunsOut_OrWhenTheTeamFalls_IsReportedAsSuch_AutoAndSpeedAreKept()
    {
        StartAtHome();
        StartStageBattle(const_TimeOutSection);
        BattleCenter _bc = Singleton<BattleCenter>.Ins;
        Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.Fighting, 30f));
        // The battle view's switches: auto goes on; X2 needs VIP 1 (OtherSettingsData 139), so at
        // VIP 0 the speed stays at X1 (BattleRunSpeedX1, 1) and at VIP 2 it steps to X2 (2).
        Battle_PVEUIView _view = Object.FindObjectOfType<Battle_PVEUIView>();
        Click(_view.GetGO(_view.transform, "Btn_AutoFight"));
        Assert.True(_bc.AutoFight);
        Click(_view.GetGO(_view.transform, "Btn_X1Speed"));
        Assert.Equal(1f, Time.timeScale);
        RPSUtility.Logic.SetToDataModule_ReturnDiff(Items(RPS_Const.PLAYER_HV_EXP_ID, 600));
        Click(_view.GetGO(_view.transform, "Btn_X1Speed"));
        Assert.Equal(2f, Time.timeScale);
        // Nobody falls: the battle ends when its time (BattleLimitTime, 180 s) is up (fail type 2),
        // at X2 in some 90 s.
        Assert.False(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.AfterBattle, 85f));
        Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.AfterBattle, 10f));
        Assert.False(OnlyActor(eTargetTeam.Our).IsDead);
        Assert.False(OnlyActor(eTargetTeam.Them).IsDead);
        FightingResultPacket _timeOut = ServerAnswers<FightingResultPacket>(new FightingResultRes() { errorCode = 0 }, 15f);
        Assert.Equal(-3, _timeOut.winLose);
        Assert.Equal(180, _timeOut.timeCostSec);
        BattleResult_Fail_UIView _lost = Object.FindObjectOfType<BattleResult_Fail_UIView>();
        Click(_lost.GetGO(_lost.transform, "Btn_Back"));
        EngineRunner.RunFor(3f);

        // The next stage battle keeps auto and X2.
        StartStageBattle(const_FallSection);
        Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.Fighting, 30f));
        Assert.True(_bc.AutoFight);
        Assert.Equal(2f, Time.timeScale);
        Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.AfterBattle, 60f));
        Assert.True(OnlyActor(eTargetTeam.Our).IsDead);
        Assert.False(_bc.WinTheBattle);
        // The team fell (fail type 1): reported as -2, and the stars of survival not met.
        FightingResultPacket _fell = ServerAnswers<FightingResultPacket>(new FightingResultRes() { errorCode = 0 }, 15f);
        Assert.Equal(-2, _fell.winLose);
        Assert.Equal(new List<int>() { 0, 0, 1 }, _fell.starCount);
    }

    [Fact]
    public void StageBattle_Won_WithANewRoleAmongTheRewards_TheRoleJoins_AndTheOwnedRolesExpGainIsCounted()
    {
        StartAtHome();
        StartStageBattle(const_WinSection);
        BattleCenter _bc = Singleton<BattleCenter>.Ins;
        Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.AfterBattle, 90f));
        Assert.True(_bc.WinTheBattle);
        // The server gives Aria 300 exp (400 to 700) and Bern, a role the player doesn't own yet.
        GetObjClass _roles = new GetObjClass();
        _roles.roleList.Add(new RoleClass() { roleSid = const_AriaSid, roleID = 130000001, roleStar = 2, roleExp = 700, skillsLV = new SkillClass() });
        _roles.roleList.Add(new RoleClass() { roleSid = 1002, roleID = 130000011, roleStar = 1, roleExp = 0, skillsLV = new SkillClass() });
        FightingResultRes _reply = new FightingResultRes() { errorCode = 0 };
        _reply.rewardList.Add(_roles);
        ServerAnswers<FightingResultPacket>(_reply, 15f);
        View<BattleResult_UIView>();
        Assert.NotNull(Singleton<RoleMainModule>.Ins.GetRoleBySerialID(1002));
        Assert.Equal(300, Singleton<BattleResultModule>.Ins.RoleExp[const_AriaSid]);
        Assert.False(Singleton<BattleResultModule>.Ins.RoleExp.ContainsKey(1002));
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
        EngineRunner.Reset();
        Actor _target = MakeActor("target", eBattleTeam.T_Enemy, 0, 0, 0f, 0f);
        int _base = Hit(MakeActor("a", eBattleTeam.T_Player, 1000, 0, 0f, 0f), _target, eAttributes.None);
        Assert.Equal(1000, _base);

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
        EngineRunner.Reset();
        Actor _actor = MakeActor("hurt", eBattleTeam.T_Enemy, 0, 0, 0f, 0f);
        int[] _under50 = new int[] { (int)eSkillEffectTypeData.Health50_Per };
        int[] _under10 = new int[] { (int)eSkillEffectTypeData.Health10_Per };

        _actor.actorData.Hp = 6000;
        Assert.False(Singleton<SkillEffectManager>.Ins.CheckActorHasEffect(_actor, _under50));

        _actor.actorData.Hp = 4000;
        Assert.True(Singleton<SkillEffectManager>.Ins.CheckActorHasEffect(_actor, _under50));
        Assert.False(Singleton<SkillEffectManager>.Ins.CheckActorHasEffect(_actor, _under10));
    }

    /// <summary>
    /// A hit whose extra effect is a 2 s stun on both teams, as SkillCheck hands it to the battle:
    /// our side takes it once (the target if ours, else the holder), the enemy target its own, each
    /// shortened by its own control time reduction; a full reduction keeps it off.
    /// </summary>
    [Fact]
    public void AStunOnBothTeams_LandsOncePerActor_ShortenedByItsOwnReduction()
    {
        GameStart.Start();
        GameStart.LoadSettings();
        Actor _holder = MakeActor("holder", eBattleTeam.T_Player, 0, 0, 0f, 0f);
        _holder.memberData.TotalccTimeRes = 0.5f;
        SkillEffect _stun = new SkillEffect(151000001);
        _stun.effectType = new SkillEffectTypeData() { effect = (int)eSkillEffectTypeData.Stun, effectVfx = "-1" };
        _stun.effectTargetTeam = (int)eTargetTeam.Both;
        _stun.effectTime = 2000;
        SkillEffect _hit = new SkillEffect(151000001);
        _hit.extraEffect = new SkillEffect[] { _stun };
        _hit.targetHasEffect = new int[] { (int)eSkillEffectTypeData.Stealth };
        System.Func<Actor, List<int>> _stunTimes = iActor => Singleton<SkillEffectManager>.Ins.GetActorEffectList(iActor)
            .FindAll(x => x.skillEffect.effectType.effect == (int)eSkillEffectTypeData.Stun).ConvertAll(x => x.skillEffect.effectTime);

        Actor _friend = MakeActor("friend", eBattleTeam.T_Player, 0, 0, 0f, 0f);
        Singleton<SkillEffectManager>.Ins.SetEffect(_holder, _friend, _hit, SkillEnum.eSkillType.active, iNeedCheckExtraEffect: true);
        Assert.Equal(new List<int>() { 2000 }, _stunTimes(_friend));

        Actor _enemy = MakeActor("enemy", eBattleTeam.T_Enemy, 0, 0, 0f, 0f);
        Singleton<SkillEffectManager>.Ins.SetEffect(_holder, _enemy, _hit, SkillEnum.eSkillType.active, iNeedCheckExtraEffect: true);
        Assert.Equal(new List<int>() { 1000 }, _stunTimes(_holder));
        Assert.Equal(new List<int>() { 2000 }, _stunTimes(_enemy));

        Actor _immune = MakeActor("immune", eBattleTeam.T_Player, 0, 0, 0f, 0f);
        _immune.memberData.TotalccTimeRes = 1f;
        Singleton<SkillEffectManager>.Ins.SetEffect(_holder, _immune, _hit, SkillEnum.eSkillType.active, iNeedCheckExtraEffect: true);
        Assert.Empty(_stunTimes(_immune));
    }
}
