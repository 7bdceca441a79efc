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
