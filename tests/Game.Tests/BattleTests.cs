using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle's numbers as the battle reckons them: an attack's damage through BattleFormula on the
/// effect the battle hands it, and the HP conditions of skill effects.
/// </summary>
public class BattleTests
{
    public BattleTests()
    {
        EngineRunner.Reset();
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

public class BattleScratch
{
	static BattleScratch()
	{
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += (UnityEngine.SceneManagement.Scene iScene, UnityEngine.SceneManagement.LoadSceneMode iMode) =>
		{
			if (iScene.name == SceneModule.const_FirstSceneName && UnityEngine.Object.FindObjectOfType<DataModuleManager>() == null)
			{
				iScene.GetRootGameObjects()[0].AddComponent<DataModuleManager>();
			}
		};
	}

	[Fact]
	public void Scratch()
	{
		System.IO.StreamWriter _log = new System.IO.StreamWriter("/tmp/battle2.log");
		_log.AutoFlush = true;
		Application.logMessageReceivedThreaded += (a, b, c) => { _log.WriteLine(UnityEngine.Time.time.ToString("F2") + " " + c + ": " + a); if (c != LogType.Log) _log.WriteLine(b); };
		EngineRunner.Reset();
		UnityEngine.SceneManagement.SceneManager.LoadScene(SceneModule.const_FirstSceneName);
		Assert.True(EngineRunner.RunUntil(() => Singleton<DataModuleManager>.isSingletonExist() && DataModuleManager.Ins.isAllModuleReady, 30f));
		float _progress = 0f;
		DataModuleManager.Ins.CreateSettingsModule_and_LoadSettings(iProgress => _progress = iProgress);
		Assert.True(EngineRunner.RunUntil(() => _progress == 1f, 30f));
		_log.WriteLine("==== settings loaded");
		com.teldatia.game.protobuf.RoleClass _aria = new com.teldatia.game.protobuf.RoleClass() { roleSid = 1001, roleID = 130000001, roleStar = 2, roleExp = 400, skillsLV = new com.teldatia.game.protobuf.SkillClass() };
		com.teldatia.game.protobuf.LoginRes _login = new com.teldatia.game.protobuf.LoginRes()
		{
			playerInitClass = new com.teldatia.game.protobuf.PlayerInitClass() { playerID = 7, loginDays = 1, isTodayFristLogin = 1 },
			myIconInfo = new com.teldatia.game.protobuf.IconClass() { leaderRole = _aria },
			goddessInitClass = new com.teldatia.game.protobuf.GoddessClass(),
		};
		_login.roleInitClass.Add(_aria);
		_login.teamInitClass.Add(new com.teldatia.game.protobuf.TeamClass() { teamID = (int)TeamType.PVE1, teamUse = 1, rolesSid = new List<int>() { -1, 1001, -1, -1, -1 } });
		Singleton<LoginModule>.Ins.InitPlayerProperty(new com.teldatia.game.protobuf.RootPacket() { LoginRes = _login });
		_log.WriteLine("==== logged in");
		bool _isConnected = false;
		Singleton<NetWorkModule>.Ins.Connect(NetWorkModule.VirtualServer_IP, NetWorkModule.VirtualServer_Port, false, (iIsSuccess, iMessage) => _isConnected = iIsSuccess);
		Global_NoneStackUI_All_UIView _bar = null;
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_NoneStackUI_All_UIView>("Global_NoneStackUI_All", iView => { _bar = iView; Singleton<Global_NoneStackUI_All_UIView>.InsertSingletonFromHierarchy<Global_NoneStackUI_All_UIView>(); });
		Singleton<SceneModule>.Ins.LoadLevel("s001_01", iScene => Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene = iScene);
		Assert.True(EngineRunner.RunUntil(() => _bar != null && Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null, 10f));
		EngineRunner.RunFor(2f);
		_log.WriteLine("==== home");
		bool? _win = null;
		RoleMain[] _team = Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember();
		Singleton<Battle>.Ins.PVE(101000001, 5, new List<com.teldatia.game.protobuf.GetObjClass>(), _team, (go, win, type) => _win = win);
		for (int i = 0; i < 200 && _win == null; i++)
		{
			EngineRunner.RunFor(1f);
			_log.WriteLine("==== t=" + i + " state=" + Singleton<BattleCenter>.Ins.GetBattleState());
		}
		_log.WriteLine("==== result " + _win);
	}
}
