// Tests of the game systems (first half): the world boss, Yimo and experiment modules, driven the way
// the game drives them: from the home page's button and the views it opens, or the module; a request
// through NetWorkModule on the Virtual Server, and the server's reply handed back through
// NetWorkModule's own receive path.
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameStart;

public class SystemsATests
{
	public SystemsATests()
	{
		GameStart.Start();
		GameStart.LoadSettings();
		GameStart.ConnectToVirtualServer();
	}

	/// <summary>
	/// From the login page to the home, whose coliseum button opens the coliseum; it asks for its
	/// counts: Yimo is open from an hour ago to an hour on.
	/// </summary>
	static Coliseum_UIView OpenColiseumFromTheHome()
	{
		Click(Child(LogInFromTheLoginPage(), "Fight_Btn"));
		long _now = Utility.DateTimeToServerLong(Singleton<TimeModule>.Ins.ServerTime);
		ServerAnswers<ColiseumCountPacket>(new ColiseumCountRes { yimo_StartDate = _now - 3600000, yimo_EndDate = _now + 3600000 });
		return UnityEngine.Object.FindObjectOfType<Coliseum_UIView>();
	}

	/// <summary>The battle begins on the view of its kind (TBattleView) and runs to its end.</summary>
	static void FightsToTheEnd<TBattleView>(Action iAtTheStart)
	{
		BattleCenter _bc = Singleton<BattleCenter>.Ins;
		Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.Fighting, 30f));
		Assert.True(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(TBattleView)));
		iAtTheStart();
		Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.AfterBattle, 200f));
	}

	#region World boss
	static bool? SyncWorldBossInfo(GetWorldBossInfoRes iReply)
	{
		bool? _result = null;
		Singleton<WorldBossModule>.Ins.SyncWorldBossInfo(iResult => _result = iResult);
		ServerAnswers(iReply);
		WaitFor(() => _result != null);
		return _result;
	}

	[Fact]
	public void WorldBoss_KeepsTheBossStateFromTheReply_AndAChallengeFromTheColiseumReachesItsResult()
	{
		// The coliseum's world boss button opens the boss's view, which asks for the boss's state.
		Click(Child(OpenColiseumFromTheHome(), "bounce_Btn01"));
		GetWorldBossInfoRes _reply = new GetWorldBossInfoRes { errorCode = 0, isOpen = true, bossGroupID = 684000001, bossIndex = 1, nowTimes = 2, topScore = 900 };
		_reply.rankRoleSid.Add(13);
		_reply.rankID.Add(690000001);
		ServerAnswers<GetWorldBossInfoPacket>(_reply);
		WorldBossModule _worldBoss = Singleton<WorldBossModule>.Ins;

		Assert.True(_worldBoss.IsOpenGlobalFight);
		Assert.Equal(684000001, _worldBoss.WorldBossGroupData.bossGroupID);
		Assert.Equal(688000002, _worldBoss.WorldBossData.bossID);
		Assert.Equal(2, _worldBoss.nowTimes);
		Assert.Equal(5, _worldBoss.maxTimes);
		Assert.Equal(900, _worldBoss.TopScore);
		// No extra item to buy a run with, no strengthening activity.
		Assert.Null(_worldBoss.ExtraBuyNeedItem);
		Assert.Null(_worldBoss.WB_Activity);
		// Only roles in the social ranking get the ranking's strengthening.
		Assert.Equal(690000001, _worldBoss.GetActorRankData(13).rankID);
		Assert.Null(_worldBoss.GetActorRankData(11));

		// The challenge opens the team editor; its start asks for the fight with the team, the
		// leader who joined at login.
		Click(Child(UnityEngine.Object.FindObjectOfType<WorldBoss_UIView_CBT2>(), "Btn_Challenge"));
		Click(Child(View<WorldBoss_EditTeamUIView_CBT2>(), "World_Btn"));
		Assert.Equal(new[] { const_AriaSid }, ServerAnswers<WorldBossChallengePacket>(new WorldBossChallengeRes { errorCode = 0, nowTimes = 3, token = 55 }).roleSid);
		Assert.Equal(3, _worldBoss.nowTimes);
		// The boss of WorldBossData 688000002 is Bern; the score goes with the fight's token and the
		// result view shows the rank.
		FightsToTheEnd<Battle_Global_UIVIew_CBT2>(() => Assert.Equal(130000011, BattleTests.OnlyActor(eTargetTeam.Them).memberData.RoleMain.RoleMainID));
		Assert.Equal(55, ServerAnswers<ChallegneResultPacket>(new ChallegneResultRes { errorCode = 0, rank = 4 }, 15f).token);
		Assert.Equal("4", Child(View<Global_BattleResult_UIVIew_CBT2>(), "Text_Rank").GetComponent<Text>().text);
	}

	[Fact]
	public void WorldBoss_TheTeamLimit_ARefusedReply_ClosesTheFight_AndKeepsTheCounts_AndTheTopScoreOnlyRises()
	{
		WorldBossModule _worldBoss = Singleton<WorldBossModule>.Ins;

		// The team holds WorldBossTeamNum (3) different roles.
		Assert.True(_worldBoss.AddMyTeam(11));
		Assert.False(_worldBoss.AddMyTeam(11));
		Assert.True(_worldBoss.AddMyTeam(12));
		Assert.True(_worldBoss.AddMyTeam(13));
		Assert.False(_worldBoss.AddMyTeam(14));
		_worldBoss.RemoveMyTeam(12);
		Assert.True(_worldBoss.AddMyTeam(14));
		Assert.Equal(new List<int> { 11, 13, 14 }, _worldBoss.MyTeam);

		GetWorldBossInfoRes _reply = new GetWorldBossInfoRes { errorCode = 0, isOpen = true, bossGroupID = 684000001, bossIndex = 0, nowTimes = 3, topScore = 500, extraItemID = 200000001, extraItemAmount = 30 };
		WorldBossInvitedClass _friend = new WorldBossInvitedClass { playerID = 77 };
		_reply.friendList.Add(_friend);
		Assert.True(SyncWorldBossInfo(_reply));
		Assert.Equal(30, _worldBoss.ExtraBuyNeedItem.amount);
		_worldBoss.SupportFriendID = 77;

		// A friend who left the list no longer supports.
		Assert.True(SyncWorldBossInfo(new GetWorldBossInfoRes { errorCode = 0, isOpen = true, bossGroupID = 684000001, nowTimes = 3, topScore = 500 }));
		Assert.Equal(-1, _worldBoss.SupportFriendID);

		Assert.False(SyncWorldBossInfo(new GetWorldBossInfoRes { errorCode = -1, nowTimes = 0 }));
		Assert.False(_worldBoss.IsOpenGlobalFight);
		Assert.Equal(3, _worldBoss.nowTimes);

		// A lower score or a refused result leaves the top score; a higher accepted one raises it.
		foreach (var _case in new[] { new { score = 400, error = 0, top = 500 }, new { score = 800, error = -2, top = 500 }, new { score = 800, error = 0, top = 800 } })
		{
			ChallegneResultRes _res = null;
			_worldBoss.SyncChallegneResult(1, _case.score, iRes => _res = iRes);
			ServerAnswers(new ChallegneResultRes { errorCode = _case.error });
			WaitFor(() => _res != null);
			Assert.Equal(_case.top, _worldBoss.TopScore);
		}
	}
	#endregion

	#region Yimo
	static bool? SendYimoState(GetYimoStateRes iReply)
	{
		bool? _result = null;
		Singleton<YimoBattleModule>.Ins.Send_GetYimoState(iResult => _result = iResult);
		ServerAnswers(iReply);
		WaitFor(() => _result != null);
		return _result;
	}

	static GetYimoStateRes YimoState(int iBossID, int iRemainCount, int[] iPartIDs, int[] iPartHpRates)
	{
		GetYimoStateRes _res = new GetYimoStateRes { errorCode = 0, bossID = iBossID, bossLv = 2, remainCount = iRemainCount, buyCount = 1, nowRank = 7, nowScore = 1234 };
		_res.partID.AddRange(iPartIDs);
		_res.partHpRate.AddRange(iPartHpRates);
		_res.chestState.Add((int)YimoChestMember.eStatus.CanGetNotOpen);
		return _res;
	}

	[Fact]
	public void Yimo_KeepsTheBossStateFromTheReply_AndAPartFromTheColiseumIsFoughtToItsResult()
	{
		// The coliseum's Yimo button opens its view, whose prefab has a slot for each part; the view
		// asks for the boss's state, the ranking and the activity. Part 11 is broken, part 12 has
		// 40% left; part 13 belongs to another boss.
		Click(Child(OpenColiseumFromTheHome(), "bounce_Btn04"));
		Transform _partSlots = UnityEngine.Object.FindObjectOfType<Yimo_MainUI>().transform.Find("Root_BossInfoUI/Root_Part");
		ServerAnswers<GetYimoStatePacket>(YimoState(1, 3, new[] { 11, 12 }, new[] { 0, 4000 }));
		ServerAnswers<GetYimoRankListPacket>(new GetYimoRankListRes());
		ServerAnswers<GetYimoActivityPacket>(new GetYimoActivityRes { bannerUrl = string.Empty });
		YimoBattleModule _yimo = Singleton<YimoBattleModule>.Ins;

		Assert.Equal(3, _yimo.RemainCount);
		Assert.Equal(2, _yimo.BossNowLv);
		Assert.Equal(7, _yimo.NowRank);
		Assert.Equal(new[] { 11, 12 }, _yimo.NowBossData.Parts.Select(x => x.PartData.partID).OrderBy(x => x));
		YimoBossPartMember _part12 = _yimo.NowBossData.Parts.Find(x => x.PartData.partID == 12);
		Assert.True(_yimo.NowBossData.Parts.Find(x => x.PartData.partID == 11).IsBroken);
		Assert.Equal(0.4f, _part12.YimoHpRate, 3);
		Assert.Equal(4000, _part12.DefYimoHpRate);
		Assert.Equal(new List<int> { 12 }, _yimo.GetLeastPartIDs());

		// One chest per daily reward of the boss's group; a chest the server left out is not reached.
		Assert.Equal(new[] { 10, 20 }, _yimo.ChestData.Select(x => x.Reward.killCount));
		Assert.Equal(YimoChestMember.eStatus.CanGetNotOpen, _yimo.ChestData[0].Status);
		Assert.Equal(YimoChestMember.eStatus.None, _yimo.ChestData[1].Status);

		// The second purchase costs the second step of the Yimo price table.
		Assert.Equal(100, _yimo.ExtraCountItem.amount);

		// The broken part is not fought; part 12 opens the team editor, whose start asks for the
		// fight. Its boss is Bern with the part's 40% left; the result goes with the fight's token
		// and, the boss fallen, the whole 40% taken.
		Click(_partSlots.GetChild(0).gameObject);
		Assert.False(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Yimo_EditTeam_MainUI)));
		Click(_partSlots.GetChild(1).gameObject);
		Click(Child(View<Yimo_EditTeam_MainUI>(), "Experiment_Btn"));
		ServerAnswers<StartYimoBattlePacket>(new StartYimoBattleRes { errorCode = 0, remainCount = 2, token = 66 });
		FightsToTheEnd<Battle_YimoUIView>(() =>
		{
			Actor _boss = BattleTests.OnlyActor(eTargetTeam.Them);
			Assert.Equal(130000011, _boss.memberData.RoleMain.RoleMainID);
			Assert.Equal(BattleFormula.FloatToInt(_boss.actorData.MaxHP * 0.4f), _boss.actorData.Hp);
		});
		YimoBattleResultPacket _result = ServerAnswers<YimoBattleResultPacket>(new YimoBattleResultRes { errorCode = 0, rank = 5 }, 15f);
		Assert.Equal(new[] { 66, 4000 }, new[] { _result.token, _result.percent });
		// The score sent is the one fighter's: its damage points and the kill bonus.
		Assert.Equal(Singleton<BattleCenter>.Ins.GetSingleActorScore(BattleTests.OnlyActor(eTargetTeam.Our)), _result.score);
		Assert.Equal("5", Child(View<BattleResult_Yimo>(), "Text_Rank").GetComponent<Text>().text);
	}

	[Fact]
	public void Yimo_BadReplies_KeepTheState_AMissingPartIsWhole_AndThePickedPartFollowsNewState()
	{
		YimoBattleModule _yimo = Singleton<YimoBattleModule>.Ins;
		Assert.True(SendYimoState(YimoState(1, 3, new[] { 11 }, new[] { 2500 })));
		// Part 12 is not in the reply, so it is whole.
		Assert.Equal(10000, _yimo.NowBossData.Parts.Find(x => x.PartData.partID == 12).DefYimoHpRate);

		_yimo.SetNowPartData(11);
		Assert.Equal(0.25f, _yimo.NowBossPartData.YimoHpRate, 3);
		Assert.True(SendYimoState(YimoState(1, 2, new[] { 11 }, new[] { 1000 })));
		Assert.Equal(0.1f, _yimo.NowBossPartData.YimoHpRate, 3);

		// An error or an unknown boss is refused and changes nothing.
		GetYimoStateRes _error = YimoState(1, 0, new int[0], new int[0]);
		_error.errorCode = -1;
		Assert.False(SendYimoState(_error));
		Assert.False(SendYimoState(YimoState(999, 0, new int[0], new int[0])));
		Assert.Equal(2, _yimo.RemainCount);
		Assert.Equal(0.1f, _yimo.NowBossPartData.YimoHpRate, 3);
	}

	[Fact]
	public void Yimo_OpenTime_AndThePriceBeyondTheLastStep()
	{
		YimoBattleModule _yimo = Singleton<YimoBattleModule>.Ins;
		long _now = Utility.DateTimeToServerLong(Singleton<TimeModule>.Ins.ServerTime);

		_yimo.YimoStartDayTime = _now - 60000;
		_yimo.YimoEndDayTime = _now + 60000;
		Assert.True(_yimo.IsOpenTime());
		Assert.NotEqual(string.Empty, _yimo.GetNowCountDownTime());

		// Not yet open: the countdown is to the start.
		_yimo.YimoStartDayTime = _now + 3600000;
		_yimo.YimoEndDayTime = _now + 7200000;
		Assert.False(_yimo.IsOpenTime());
		Assert.StartsWith("00:59:", _yimo.GetNowCountDownTime());

		// Over: closed, and nothing to count down to.
		_yimo.YimoStartDayTime = _now - 7200000;
		_yimo.YimoEndDayTime = _now - 1000;
		Assert.False(_yimo.IsOpenTime());
		Assert.Equal(string.Empty, _yimo.GetNowCountDownTime());

		// More purchases than the table has steps keep the last step's price.
		GetYimoStateRes _state = YimoState(1, 0, new int[0], new int[0]);
		_state.buyCount = 5;
		Assert.True(SendYimoState(_state));
		Assert.Equal(100, _yimo.ExtraCountItem.amount);
	}
	#endregion

	#region Experiment
	static ExperimentTeamHpClass Hp(int iEnergy, params int[] iKeyAndRate)
	{
		ExperimentTeamHpClass _hp = new ExperimentTeamHpClass { energy = iEnergy };
		for (int i = 0; i < iKeyAndRate.Length; i += 2)
		{
			_hp.key.Add(iKeyAndRate[i]);
			_hp.hpRate.Add(iKeyAndRate[i + 1]);
		}
		return _hp;
	}

	static bool SendFightResult(int iWin, ExperimentTeamData iEnemy, ExperimentTeamData iMine, ExperimentFightingResultRes iReply)
	{
		bool? _result = null;
		Singleton<ExperimentModule>.Ins.SendExperimentFightingResultPacket(5, iWin, iEnemy, iMine, (iIsSuccess, iRewards) => _result = iIsSuccess);
		ServerAnswers(iReply);
		WaitFor(() => _result != null);
		return _result.Value;
	}

	[Fact]
	public void Experiment_SectionProgress_FollowsTheFightResults()
	{
		ExperimentModule _experiment = Singleton<ExperimentModule>.Ins;

		bool _isAnswered = false;
		_experiment.SendExperimentInfoPacket(() => _isAnswered = true);
		ExperimentInfoRes _info = new ExperimentInfoRes { errorCode = 0, nowSectionID = 101, resetCount = 2, enemyTeamHp = Hp(30, 2, 5000), myTeamHp = Hp(10, 77, 0) };
		_info.autoRewardList.Add(new GetObjClass());
		ServerAnswers(_info);
		WaitFor(() => _isAnswered);

		Assert.True(_experiment.GetNoewSystemIsOpen());
		Assert.Equal(101, _experiment.GetNowExperimentSection());
		Assert.Equal(2, _experiment.GetAllReset());
		Assert.Equal(1, _experiment.ExperimentAutoReward);
		// HP goes in ten-thousandths; a slot or role without data is whole.
		Assert.Equal(0.5f, _experiment.GetOneEnemyTeamHpRate(2), 3);
		Assert.Equal(1f, _experiment.GetOneEnemyTeamHpRate(1), 3);
		Assert.Equal(30, _experiment.GetEnemyTeamHpRate().TeamEnergy);
		Assert.Equal(0f, _experiment.GetOneMyTeamHpRate(77), 3);

		// A loss keeps the section; my team's HP carries on to the next try.
		ExperimentTeamData _mine = new ExperimentTeamData(new Dictionary<int, float> { { 77, 0f }, { 78, 0.5f } }, 20);
		Assert.True(SendFightResult(0, new ExperimentTeamData(new Dictionary<int, float> { { 2, 0.25f } }), _mine, new ExperimentFightingResultRes { errorCode = 0, nextSectionID = 102 }));
		Assert.Equal(101, _experiment.GetNowExperimentSection());
		Assert.Equal(0.5f, _experiment.GetOneMyTeamHpRate(78), 3);

		// A refused result changes nothing.
		Assert.False(SendFightResult(1, new ExperimentTeamData(), new ExperimentTeamData(), new ExperimentFightingResultRes { errorCode = -1, nextSectionID = 102 }));
		Assert.Equal(101, _experiment.GetNowExperimentSection());
		Assert.Equal(0.5f, _experiment.GetOneEnemyTeamHpRate(2), 3);

		// A win moves on to the next section with a whole enemy team.
		Assert.True(SendFightResult(1, new ExperimentTeamData(), _mine, new ExperimentFightingResultRes { errorCode = 0, nextSectionID = 102 }));
		Assert.Equal(102, _experiment.GetNowExperimentSection());
		Assert.Equal(1f, _experiment.GetOneEnemyTeamHpRate(2), 3);
	}
	#endregion
}
