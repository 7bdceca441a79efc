// Tests of the stage job: choosing an area and a section, the section's ready view, the team's
// start, the battle, and the result the battle hands out (stars, rewards), driven as the game
// drives them: the views' own buttons, requests through NetWorkModule on the Virtual Server, and
// the server's replies handed back through NetWorkModule's own receive path (GameStart.ServerAnswers).
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using UnityEngine;
using Xunit;
using static GameStart;

public class StageTests
{
	const int const_AreaID = 101000;

	/// <summary>
	/// From the home page's adventure button (with 5000 coins and iEnergy energy): the stage page asks
	/// for the lab's week and today's daily area (iDaily: the server's answer).
	/// </summary>
	static AdventureSystem_UIView OpenTheStagePage(int iEnergy, GetAreaByDifficultyRes iDaily)
	{
		Home_UIView _home = LogInFromTheLoginPage(null, null, iLogin => iLogin.itemInitClass.AddRange(Items(RPS_Const.COINS_ID, 5000, RPS_Const.ENERGY_ID, iEnergy).itemList));
		Click(Child(_home, "Adventure_Btn"));
		foreach (object _reply in new object[] { new ExperimentVersionRes() { systemStatic = true }, new ExperimentSectionListRes(), new ExperimentInfoRes(), iDaily })
		{
			ServerAnswers(_reply);
		}
		return View<AdventureSystem_UIView>();
	}

	/// <summary>The stage page (no daily area this week) and its adventure tile: the area map.</summary>
	static Area_UIView_OB OpenTheMap(int iEnergy, params SectionStateClass[] iSections)
	{
		Click(Child(OpenTheStagePage(iEnergy, new GetAreaByDifficultyRes()), "Level"));
		return MapAnswered(new int[0], iSections);
	}

	/// <summary>The area map asks the server for the areas of the region (iChests: the area's star chests' states) and the state of their sections.</summary>
	static Area_UIView_OB MapAnswered(int[] iChests, params SectionStateClass[] iSections)
	{
		GetAreaByDifficultyRes _areas = new GetAreaByDifficultyRes();
		_areas.areaStateList.Add(new AreaStateClass() { areaID = const_AreaID, areaState = (int)StageModule.eAreaStateType.NewOpen });
		_areas.areaStateList[0].receiveStarReward.AddRange(iChests);
		ServerAnswers<GetAreaByDifficultyPacket>(_areas);
		GetSectionByAreaRes _sections = new GetSectionByAreaRes();
		_sections.sectionStateList.AddRange(iSections);
		ServerAnswers<GetSectionByAreaPacket>(_sections);
		return View<Area_UIView_OB>();
	}

	static SectionStateClass Section(int iSectionID, StageModule.eSectionStateType iState, params int[] iStars)
	{
		SectionStateClass _state = new SectionStateClass() { sectionID = iSectionID, sectionState = (int)iState };
		_state.starCount.AddRange(iStars);
		return _state;
	}

	[Fact]
	public void Stage_ChooseASection_GetReady_Fight_AndTheResultHandsOutStarsAndRewards()
	{
		Area_UIView_OB _map = OpenTheMap(30, Section(BattleTests.const_WinSection, StageModule.eSectionStateType.NotClear, 0, 0, 0),
			Section(101000002, StageModule.eSectionStateType.Lock), Section(101000003, StageModule.eSectionStateType.Lock));
		StageModule _stage = Singleton<StageModule>.Ins;
		Assert.Equal(eStageDifficulty.Normal, _stage.nowStageDifficulty);
		Assert.Equal(const_AreaID, _stage.nowArea.areaID);
		Assert.Equal(new[] { BattleTests.const_WinSection }, _stage.GetOpenSectionListByAreaID(const_AreaID).ConvertAll(iSection => iSection.sectionID));
		Assert.False(_map.GetGO(_map.transform, "Section/Level_01/Star_3_Light").activeSelf);

		// The first section of the map, ready, and the team's start button.
		Click(_map.GetGO(_map.transform, "Section/Level_01/Touch"));
		SectionReady_OB _ready = View<SectionReady_OB>();
		Assert.Equal(BattleTests.const_WinSection, _stage.nowSection.sectionID);
		Click(_ready.GetGO(_ready.transform, "Ready_Btn"));
		CharacterGrowth_Steam_UIView _team = View<CharacterGrowth_Steam_UIView>();
		EngineRunner.RunFor(1f);
		Click(_team.GetGO(_team.transform, "PVE_Btn"));
		FightingPacket _fight = ServerAnswers<FightingPacket>(new FightingRes() { errorCode = 0, token = 77 });
		Assert.Equal(BattleTests.const_WinSection, _fight.sectionID);

		// The map loads, the actors are made from the team and the section's enemy group, the
		// opening shot plays and the fight begins.
		BattleCenter _bc = Singleton<BattleCenter>.Ins;
		Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.Fighting, 30f));
		Actor _aria = BattleTests.OnlyActor(eTargetTeam.Our);
		Actor _bern = BattleTests.OnlyActor(eTargetTeam.Them);
		Assert.Equal(GameStart.const_AriaSid, _aria.memberData.RoleMain.serialID);
		Assert.Equal(130000011, _bern.memberData.RoleMain.RoleMainID);
		Assert.True(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Battle_PVEUIView)));

		// Blow by blow (the hits land on the skill effects' check points) until Bern falls.
		Assert.True(EngineRunner.RunUntil(() => _bern.actorData.Hp < _bern.actorData.MaxHP, 10f));
		Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.AfterBattle, 60f));
		Assert.True(_bern.IsDead);
		Assert.Equal(0, _bern.actorData.Hp);
		Assert.InRange(_aria.actorData.Hp, 1, _aria.actorData.MaxHP - 1);
		Assert.True(_bc.WinTheBattle);
		Assert.Same(_aria, _bc.LastShotActor);

		// The result goes to the server under the token of the fight: a win (1) with the three
		// stars met (Aria lived, no one fell, well within 60 s). The server gives the rewards and
		// the next section.
		FightingResultRes _reply = new FightingResultRes() { errorCode = 0 };
		_reply.newSections.Add(101000002);
		_reply.rewardList.Add(Items(RPS_Const.COINS_ID, 5300));
		FightingResultPacket _result = ServerAnswers<FightingResultPacket>(_reply, 15f);
		Assert.Equal(77, _result.fightToken);
		Assert.Equal(1, _result.winLose);
		Assert.Equal(new List<int>() { 1, 1, 1 }, _result.starCount);
		Assert.InRange(_result.timeCostSec, 1, 60);

		BattleResult_UIView _resultView = View<BattleResult_UIView>();
		EngineRunner.RunFor(1f);
		BattleResultModule _module = Singleton<BattleResultModule>.Ins;
		Assert.Equal(new List<int>() { 1, 1, 1 }, _module.Stars);
		Assert.Equal(300, _module.PlayerCoin);
		Assert.Equal(5300, Singleton<PlayerModule>.Ins.coins.amount);
		Assert.True(_resultView.GetGO(_resultView.transform, "Star_3").activeSelf);
		Assert.Equal("300", _resultView.GetGO(_resultView.transform, "Text_Coin").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(101000002, _stage.lastSection.sectionID);
		Assert.Equal(101000002, _stage.NeedShowNewID);

		// Back to the map: the battle is cleared, the team editor and the ready view close, and the
		// map asks for the progress again: the section shows its three stars at once, and the area's
		// first star chest (3 stars) can be opened.
		Click(_resultView.GetGO(_resultView.transform, "Btn_Back"));
		ServerAnswers<GetLastSectionPacket>(new GetLastSectionRes() { lastSectionID = 101000002 });
		MapAnswered(new[] { (int)StageModule.eMapRewardType.CanReceive, -1, -1 }, Section(BattleTests.const_WinSection, StageModule.eSectionStateType.Clear, 1, 1, 1),
			Section(101000002, StageModule.eSectionStateType.NotClear), Section(101000003, StageModule.eSectionStateType.Lock));
		Assert.True(_map.GetGO(_map.transform, "Section/Level_01/Star_3_Light").activeSelf);
		Assert.Equal(BattleState.BeforeBattle, Singleton<BattleCenter>.Ins.GetBattleState());
		Assert.False(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(BattleResult_UIView), typeof(CharacterGrowth_Steam_UIView), typeof(SectionReady_OB)));
		Assert.True(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Area_UIView_OB)));

		// A tap on that chest shows its rewards (StageRewardData 101000201) to open.
		Click(_map.GetGO(_map.transform, "Info/Step1_Chest/Chest_open_all"));
		Assert.True(ADialogSays(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_box_open)));
	}

	[Fact]
	public void Stage_TheDayTile_OnItsWeekday_ASectionLeadsToItsReadyView()
	{
		// A Monday: daily area 701 (weekDay 1) is open, its section 701201 not yet played.
		GetAreaByDifficultyRes _daily = new GetAreaByDifficultyRes();
		_daily.areaStateList.Add(new AreaStateClass() { areaID = 701, areaState = (int)StageModule.eAreaStateType.NewOpen });
		AdventureSystem_UIView _page = OpenTheStagePage(30, _daily);
		System.DateTime _now = Singleton<TimeModule>.Ins.ServerTime;
		Singleton<TimeModule>.Ins.SetServerTime(Utility.DateTimeToServerLong(_now.AddDays((8 - (int)_now.DayOfWeek) % 7)));

		Click(Child(_page, "Day"));
		ServerAnswers<GetAreaByDifficultyPacket>(_daily);
		ServerAnswers<GetSectionByAreaPacket>(new GetSectionByAreaRes() { sectionStateList = { Section(701201, StageModule.eSectionStateType.NotClear) } });
		DailyMissionArea_OB _day = View<DailyMissionArea_OB>();
		Click(_day.GetGO(_day.transform, "Main_Level/Level_01/Level"));
		View<SectionReady_OB>();
		Assert.Equal(701201, Singleton<StageModule>.Ins.nowSection.sectionID);
	}

	static SectionReady_OB OpenReady(int iSectionID)
	{
		StageModule _stage = Singleton<StageModule>.Ins;
		_stage.OpenSectionReadyUI(_stage.GetSectionBySectionID(iSectionID));
		SectionReady_OB _ready = View<SectionReady_OB>();
		EngineRunner.RunFor(0.5f);
		return _ready;
	}

	static void CloseReady(SectionReady_OB iReady)
	{
		Click(iReady.GetGO(iReady.transform, "Close_btn"));
		Assert.True(EngineRunner.RunUntil(() => !Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(SectionReady_OB)), 5f));
	}

	[Fact]
	public void Stage_ALockedSection_ShowsNoWayIn_AnOpenOneDoes()
	{
		OpenTheMap(30, Section(BattleTests.const_WinSection, StageModule.eSectionStateType.NotClear),
			Section(101000002, StageModule.eSectionStateType.Lock), Section(101000003, StageModule.eSectionStateType.CanNotPlay));

		foreach (int _locked in new[] { 101000002, 101000003 })
		{
			SectionReady_OB _ready = OpenReady(_locked);
			Assert.False(_ready.GetGO(_ready.transform, "Ready_Btn").activeSelf);
			Assert.False(_ready.GetGO(_ready.transform, "OneSweep_Btn_Lock").activeSelf);
			Assert.False(_ready.GetGO(_ready.transform, "TenSweep_Btn_Lock").activeSelf);
			CloseReady(_ready);
		}

		SectionReady_OB _open = OpenReady(BattleTests.const_WinSection);
		Assert.True(_open.GetGO(_open.transform, "Ready_Btn").activeSelf);
		CloseReady(_open);

		// From the locked section, the arrow back to the open one shows its way in and its sweeps again.
		_open = OpenReady(101000002);
		Click(_open.GetGO(_open.transform, "PreArea_btn"));
		EngineRunner.RunFor(0.5f);
		Assert.True(_open.GetGO(_open.transform, "Ready_Btn").activeSelf);
		Assert.True(_open.GetGO(_open.transform, "OneSweep_Btn_Lock").activeSelf);
		Assert.True(_open.GetGO(_open.transform, "TenSweep_Btn_Lock").activeSelf);
	}

	[Fact]
	public void Stage_Sweep_NeedsEveryStar_TenNeedsTheVipLevel_RunsAreCutToTheEnergy_AndTheLimitedDropsCount()
	{
		// 25 energy, its next recovery a full gap away.
		OpenTheMap(25, Section(BattleTests.const_WinSection, StageModule.eSectionStateType.Clear, 1, 1, 1),
			Section(101000002, StageModule.eSectionStateType.Clear, 1, 1, 0), Section(101000003, StageModule.eSectionStateType.NotClear));
		StageModule _stage = Singleton<StageModule>.Ins;

		// Two stars of three: the section cannot be swept (a dialog says so), nothing is asked.
		SectionReady_OB _ready = OpenReady(101000002);
		Click(_ready.GetGO(_ready.transform, "OneSweep_Btn_Lock"));
		EngineRunner.RunFor(0.5f);
		NothingSent();
		Assert.NotNull(Object.FindObjectOfType<Global_TextDialog_UIView>());
		CloseReady(_ready);

		// Every star, but ten runs need VIP 2 (OtherSettingsData 7): a hint, nothing asked.
		_ready = OpenReady(BattleTests.const_WinSection);
		Assert.True(_ready.GetGO(_ready.transform, "TenSweep_Btn_Lock/Image").activeSelf);
		Click(_ready.GetGO(_ready.transform, "TenSweep_Btn_Lock"));
		EngineRunner.RunFor(0.5f);
		NothingSent();
		CloseReady(_ready);

		// At VIP 2 ten runs are asked for, cut to what 25 energy pays at 6 each: 4. Two of the
		// runs drop one of the section's limited item (Bern's shard): 2 of its 10 are taken.
		RPSUtility.Logic.SetToDataModule_ReturnDiff(Items(RPS_Const.PLAYER_HV_EXP_ID, 600));
		Assert.Equal(2, Singleton<PlayerModule>.Ins.vip);
		_ready = OpenReady(BattleTests.const_WinSection);
		Click(_ready.GetGO(_ready.transform, "TenSweep_Btn_Lock"));
		SweepSectionRes _runs = new SweepSectionRes() { errorCode = 0 };
		_runs.costList.Add(Items(RPS_Const.ENERGY_ID, 1));
		_runs.rewardList.Add(Items(200100011, 1));
		_runs.rewardList.Add(Items(RPS_Const.COINS_ID, 5100));
		_runs.rewardList.Add(Items(200100011, 1));
		_runs.rewardList.Add(Items(RPS_Const.COINS_ID, 5200));
		SweepSectionPacket _sweep = ServerAnswers<SweepSectionPacket>(_runs);
		Assert.Equal(BattleTests.const_WinSection, _sweep.sectionID);
		Assert.Equal(4, _sweep.times);
		Assert.Equal(1, Singleton<PlayerModule>.Ins.energy.amount);
		Assert.True(EngineRunner.RunUntil(() => _stage.GetSectionBySectionID(BattleTests.const_WinSection).limitItemCount > 0, 10f));
		EngineRunner.RunFor(1f);
		Assert.Equal(2, _stage.GetSectionBySectionID(BattleTests.const_WinSection).limitItemCount);
	}

	[Fact]
	public void Stage_ThePage_WithNoDailyAreaThisWeek_StillFillsTheTilesAfterTheDayTile()
	{
		// the day tile shows no progress; the adventure tile after it shows its title
		AdventureSystem_UIView _page = OpenTheStagePage(30, new GetAreaByDifficultyRes());
		Assert.Equal(string.Empty, Child(_page, "DayInfoText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("Adventure", Child(_page, "LevelTilteText").GetComponent<UnityEngine.UI.Text>().text);
	}
}
