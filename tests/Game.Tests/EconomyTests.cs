// Tests of the economy: draws, the store, purchases, mail, missions, VIP, month card, login rewards
// and activities, driven the way the game drives them: a request through NetWorkModule on the
// Virtual Server, and the server's reply handed back through NetWorkModule's own receive path.
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;
using Xunit;
using static GameStart;

public class EconomyTests
{
	const int const_DiamondID = 200000001;
	const int const_EnergyID = 200000002;
	const int const_ShardID = 200100011;
	const int const_StoreID = 990501;

	/// <summary>Logs in (GameStart.LogIn) with these items: pairs of item ID and amount.</summary>
	static void LogInWith(params int[] iIDAndAmount)
	{
		GameStart.LogIn(iLogin => iLogin.itemInitClass.AddRange(Items(iIDAndAmount).itemList));
	}

	/// <summary>Logs in from the login page with these items (pairs of item ID and amount) and taps the home's iButton.</summary>
	static Home_UIView TapAtHomeWith(string iButton, params int[] iIDAndAmount)
	{
		return TapAtHome(iButton, iLogin => iLogin.itemInitClass.AddRange(Items(iIDAndAmount).itemList));
	}

	#region Draw
	const int const_DrawMachineID = 990611;	// diamonds: one draw 100, ten draws 900; one free draw a day

	static List<DrawMachine> LoadDrawMachines(DrawMachineNewDataClass iMachine)
	{
		List<DrawMachine> _machines = null;
		Singleton<DrawCardModule>.Ins.RequestDrawMachineData(iLzt => _machines = iLzt);
		GetDrawMachineDataNewRes _res = new GetDrawMachineDataNewRes();
		_res.drawMachineDataClass.Add(iMachine);
		ServerAnswers(_res);
		WaitFor(() => _machines != null);
		return _machines;
	}

	[Fact]
	public void Draw_TenDraw_SpendsTheDiamonds_AndGivesTheRolesAndItems()
	{
		TapAtHomeWith("Egg_Btn", const_DiamondID, 1000);
		DateTime _lastDraw = Singleton<TimeModule>.Ins.ServerTime.AddHours(-1);
		// the machine with its banner and texts, as the server lists it
		GetDrawMachineDataNewRes _machines = new GetDrawMachineDataNewRes();
		_machines.drawMachineDataClass.Add(new DrawMachineNewDataClass() { drawMachineID = const_DrawMachineID, lastDrawTime = Utility.DateTimeToServerLong(_lastDraw), targetCount = -1, samllBanner = "draw.png", oneDrawDesc = "1", oneDrawOtherGift = "+", tenDrawDesc = "10", tenDrawOtherGift = "+" });
		ServerAnswers<GetDrawMachineDataNewPacket>(_machines);
		DrawCard_New2UIView _view = View<DrawCard_New2UIView>();
		// today's free draw waits for its day to pass
		Assert.False(Singleton<DrawCardModule>.Ins.GetDrawMachine(const_DrawMachineID).IsCanFreeDraw());
		Assert.Equal("900", Child(_view, "Txt_TenDrawCost").GetComponent<UnityEngine.UI.Text>().text);

		Click(Child(_view, "Btn_TenDraw"));
		DrawNewRes _res = new DrawNewRes() { drawMachineDataClass = new DrawMachineNewDataClass() { drawMachineID = const_DrawMachineID, drawCount = 0, lastDrawTime = Utility.DateTimeToServerLong(_lastDraw), targetCount = -1 } };
		GetObjClass _get = Items(const_ShardID, 30);
		_get.roleList.Add(new RoleClass() { roleSid = 1011, roleID = 130000011, roleStar = 1, skillsLV = new SkillClass() });
		_res.getList.Add(_get);
		_res.costList.Add(Items(const_DiamondID, 100));
		Assert.Equal((int)eDrawPlane.N_Draw, ServerAnswers<DrawNewPacket>(_res).actionType);
		Assert.Equal(100, Amount(const_DiamondID));
		Assert.Equal(30, Amount(const_ShardID));
		Assert.NotNull(Singleton<RoleMainModule>.Ins.GetRoleBySerialID(1011));

		// the chain pulled down a quarter of the screen and let go: the box opens on the drawn role
		EngineRunner.PointerDown(new Vector2(300f, 600f));
		EngineRunner.RunFrame();
		EngineRunner.PointerMove(new Vector2(300f, 600f - Screen.height / 4f));
		EngineRunner.RunFrame();
		EngineRunner.PointerUp();
		WaitFor(() => IsOnTop(typeof(RoleShow_UIView)));
		// the drawn role is reported to the recommended gifts as a first new role, once; the
		// leader was not drawn
		RecommendModule _recommend = Singleton<RecommendModule>.Ins;
		Assert.False(_recommend.IsFirstGetNewRole(130000001));
		Assert.True(_recommend.IsFirstGetNewRole(130000011));
		Assert.False(_recommend.IsFirstGetNewRole(130000011));
	}
	[Fact]
	public void Draw_FreeDraw_ShowsTheHomeRedDot_WhenLoadedFree_OrOnceItsCooldownEnds()
	{
		LogInWith(const_DiamondID, 0);
		DateTime _now = Singleton<TimeModule>.Ins.ServerTime;
		RedDotModule _redDot = Singleton<RedDotModule>.Ins;

		// drawn 23 hours ago: the free draw comes back in an hour
		DrawMachine _machine = LoadDrawMachines(new DrawMachineNewDataClass() { drawMachineID = const_DrawMachineID, lastDrawTime = Utility.DateTimeToServerLong(_now.AddHours(-23)), targetCount = -1 })[0];
		EngineRunner.RunFrame();
		Assert.False(_redDot.IsNeedRedDot_HomePage(eSystemIDData.DrawCard));
		Singleton<TimeModule>.Ins.SetServerTime(Utility.DateTimeToServerLong(_now.AddHours(1).AddSeconds(1)));
		EngineRunner.RunFrame();
		Assert.True(_machine.IsCanFreeDraw());
		Assert.True(_redDot.IsNeedRedDot_HomePage(eSystemIDData.DrawCard));

		// the free draw used up: no red dot; loaded when the day has passed: at once
		_redDot.RemoveHomePageRedDot(eSystemIDData.DrawCard);
		_machine = LoadDrawMachines(new DrawMachineNewDataClass() { drawMachineID = const_DrawMachineID, drawCount = 1, lastDrawTime = Utility.DateTimeToServerLong(_now), targetCount = -1 })[0];
		EngineRunner.RunFrame();
		Assert.False(_machine.IsCanFreeDraw());
		Assert.False(_redDot.IsNeedRedDot_HomePage(eSystemIDData.DrawCard));
		LoadDrawMachines(new DrawMachineNewDataClass() { drawMachineID = const_DrawMachineID, lastDrawTime = Utility.DateTimeToServerLong(_now.AddDays(-2)), targetCount = -1 });
		Assert.True(_redDot.IsNeedRedDot_HomePage(eSystemIDData.DrawCard));
	}
	#endregion

	#region Mail
	static MailClass Mail(int iMailID, GetObjClass iAttachment)
	{
		MailClass _mail = new MailClass() { mailID = iMailID, sendTime = "2024-05-01", isRead = 0, message = new MailMessageClass() { from = "GM", subject = "S" + iMailID, body = "B" } };
		if (iAttachment != null)
		{
			_mail.message.addList.Add(iAttachment);
		}
		return _mail;
	}

	[Fact]
	public void Mail_ClaimAll_PutsTheAttachmentsInTheBag_AndMarksThoseMailsRead()
	{
		TapAtHomeWith("Mail_Btn", RPS_Const.COINS_ID, 100);
		MailGetListRes _list = new MailGetListRes();
		_list.mailList.Add(Mail(31, Items(RPS_Const.COINS_ID, 500)));
		_list.mailList.Add(Mail(32, null));
		ServerAnswers(_list);
		Mail_UIView _view = View<Mail_UIView>();
		Mail _withCoins = Singleton<MailModule>.Ins.GetMail(31);
		Assert.True(_withCoins.HasAnnex());
		Assert.Equal(500, _withCoins.GetItemListAnnex().Single().amount);

		Click(Child(_view, "OneKey_Btn"));
		MailOpenParcelRes _parcels = new MailOpenParcelRes();
		_parcels.addList.Add(Items(RPS_Const.COINS_ID, 600));
		ServerAnswers(_parcels);
		WaitFor(() => _withCoins.IsRead);

		Assert.Equal(600, Amount(RPS_Const.COINS_ID));
		Assert.False(Singleton<MailModule>.Ins.GetMail(32).IsRead);
		List<Mail> _left;
		Assert.False(Singleton<MailModule>.Ins.GetAllAnnex(out _left));
	}
	#endregion

	#region Missions
	static DailyMissionListClass DailyMission(int iMisID, int iCompletedTimes)
	{
		return new DailyMissionListClass() { misID = iMisID, completedTimes = iCompletedTimes };
	}

	[Fact]
	public void DailyMission_OneKeyClaim_GivesTheRewards_AndMarksTheCompletedOnes()
	{
		TapAtHomeWith("Task_Btn", RPS_Const.COINS_ID, 100);
		DailyMis_AchieveNetWorkModule _missions = Singleton<DailyMis_AchieveNetWorkModule>.Ins;
		DailyMissionListRes _list = new DailyMissionListRes();
		// the lively mission counts the points of the completed ones (20 of 20), not its own times
		_list.dailyMissionList.Add(DailyMission(990213, 0));
		_list.dailyMissionList.Add(DailyMission(990212, 1));
		_list.dailyMissionList.Add(DailyMission(990211, 1));
		ServerAnswers(_list);
		DailyMission_UIView _view = View<DailyMission_UIView>();
		// receivable first, in the table's order, then the rest
		Assert.Equal(new[] { 990211, 990213, 990212 }, _missions.Lzt_DailyMission.Select(x => x.ID));
		Assert.True(DailyMission_UIView.Mission.IsExistCanReceiveReward(DailyMission_UIView.eType.Daily));

		Click(Child(_view, "Btn_Allreceive"));
		DailyMissionRewardRes _rewards = new DailyMissionRewardRes();
		_rewards.getList.Add(Items(RPS_Const.COINS_ID, 300));
		ServerAnswers(_rewards);
		WaitFor(() => !DailyMission_UIView.Mission.IsExistCanReceiveReward(DailyMission_UIView.eType.Daily));

		Assert.Equal(300, Amount(RPS_Const.COINS_ID));
		Assert.Equal(new[] { true, true, false }, _missions.Lzt_DailyMission.Select(x => x.IsReceive()));
	}
	[Fact]
	public void Achievement_ListShowsTheDoneCounts_AndABroadcastDoneOneWaitsWhileBroadcastsArePaused()
	{
		// the home page's achievement button: the records, then the view
		TapAtHome("Achievement_Btn");
		AchievementRes _records = new AchievementRes();
		_records.AchievementList.Add(990921);
		ServerAnswers(_records);
		Achievment_UIView _view = View<Achievment_UIView>();
		// the group hidden until one of its achievements is done is left out
		Transform _list = _view.transform.Find("Achievment_Mask/content");
		Assert.Equal(1, _list.childCount);
		Assert.Equal("1/2", _list.GetChild(0).Find("NumText").GetComponent<UnityEngine.UI.Text>().text);

		// done during a paused broadcast (a draw's reveal): recorded once the broadcasts show again
		ServerSends(new RootPacket() { packetID = (int)ePacketFormat_RPS.BC_AchievementSystemDoneBC, AchievementSysDoneBC = new AchievementSysDoneBC() { subID = 990923 } });
		EngineRunner.RunFor(0.2f);
		Assert.DoesNotContain(990923, Singleton<PlayerModule>.Ins.AchievementRecord);
		Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast();
		Assert.Contains(990923, Singleton<PlayerModule>.Ins.AchievementRecord);
	}
	#endregion

	#region Login reward
	[Fact]
	public void LoginReward_NewDay_ShowsEachPopupOnce_InTurn()
	{
		// the day's first login (0): the popups' once-a-day marks are cleared; the home shows the new player's 7 days
		LogInFromTheLoginPage(null, null, iLogin => iLogin.playerInitClass.isTodayFristLogin = 0);
		LoginReWardModule _loginReward = Singleton<LoginReWardModule>.Ins;
		WaitFor(() => IsOnTop(typeof(LoginReWardNewPlayer_Main_UIview)));

		// midnight passes (the server's broadcast): back at the home, the new day's rewards are asked for
		ServerSends(new RootPacket() { packetID = (int)ePacketFormat_RPS.BC_twoMidnightUpdateActivity });
		PressTheReturnKey();
		GetActivityLoginRewardsRes _activities = new GetActivityLoginRewardsRes();
		_activities.activityData.Add(new ActivityLoginRewardsData() { buttonTitle = "A", getStatus = 1 });
		_activities.activityData.Add(new ActivityLoginRewardsData() { buttonTitle = "B", getStatus = 2 });
		ServerAnswers<GetActivityLoginRewards>(_activities);
		ServerAnswers<GetLoginRewardPacket>(new GetLoginRewardRes() { days = 2 });
		Assert.Equal(2, Singleton<PlayerModule>.Ins.loginDays);

		// the claimable activity, the new player's 7 days (day 2 of 2), the 15-day loop: each when the one before closes
		foreach (Type _view in new[] { typeof(LoginReWardActivity_Main_UIView), typeof(LoginReWardNewPlayer_Main_UIview), typeof(LoginReWardLoop_Main_UIview) })
		{
			WaitFor(() => IsOnTop(_view));
			PressTheReturnKey();
		}
		// then the in-game banner, which comes back on each reply until it is hidden for today
		Click(Child(View<Global_MainUI_InGame_Banner>(), "Display"));
		WaitFor(() => IsOnTop(typeof(Home_UIView)));
		Assert.Equal(1, _loginReward.isTodayFristOpen);
		Assert.Equal(2, _loginReward.m_ActivityLoginRewardsDataList[0].getStatus);

		// asked again the same day: nothing is shown twice
		bool _isLoaded = false;
		_loginReward.RequestGetActivityLoginRewardsPacket(() => _isLoaded = true);
		_activities = new GetActivityLoginRewardsRes();
		_activities.activityData.Add(new ActivityLoginRewardsData() { buttonTitle = "A", getStatus = 2 });
		ServerAnswers(_activities);
		WaitFor(() => _isLoaded);
		Assert.Empty(_loginReward.m_LoginReWardPopUpViewList);
	}
	#endregion

	#region VIP
	[Fact]
	public void Vip_Gift_IsBoughtOnceAtTheReachedLevel_AndNotAboveIt()
	{
		// 150 VIP exp: level 1 (level 2 from 500)
		TapAtHomeWith("Honor_Btn", const_DiamondID, 1000, RPS_Const.PLAYER_HV_EXP_ID, 150);
		Assert.Equal(1, Singleton<PlayerModule>.Ins.vip);
		Vip_UIView _view = View<Vip_UIView>();
		Assert.Equal("VIP1", _view.transform.Find("Title_Text").GetComponent<UnityEngine.UI.Text>().text);

		Click(Child(_view, "Buy_Btn"));
		BuyVipGiftRes _bought = new BuyVipGiftRes();
		_bought.costList.Add(Items(const_DiamondID, 800));
		_bought.getList.Add(Items(const_ShardID, 10));
		ServerAnswers(_bought);
		WaitFor(() => _view.transform.Find("HaveBuy").gameObject.activeSelf);
		Assert.Equal(800, Amount(const_DiamondID));
		Assert.Equal(10, Amount(const_ShardID));
		Assert.False(_view.transform.Find("Buy_Btn").gameObject.activeSelf);

		// the VIP 2 gift: nothing is asked for
		Click(Child(_view, "Right_Btn"));
		Assert.Equal("VIP2", _view.transform.Find("Title_Text").GetComponent<UnityEngine.UI.Text>().text);
		Click(Child(_view, "Buy_Btn"));
		BuyVipGiftRes _notBought = new BuyVipGiftRes();
		_notBought.costList.Add(Items(const_DiamondID, 400));
		ServerAnswers(_notBought);
		EngineRunner.RunFor(0.5f);
		Assert.Equal(800, Amount(const_DiamondID));
		Assert.True(_view.transform.Find("Buy_Btn").gameObject.activeSelf);
	}
	#endregion

	#region Activities
	static SystemActivitiesClass OpenActivity(eActivityType iType, int iHours)
	{
		DateTime _now = Singleton<TimeModule>.Ins.ServerTime;
		return new SystemActivitiesClass() { activityID = (int)iType, startDateTime = 1, endDateTime = Utility.DateTimeToServerLong(_now.AddHours(iHours)) };
	}

	[Fact]
	public void GiftPackage_TheInGameBannersGoTo_OpensTheActivityPageOnItsGiftTab()
	{
		LogInFromTheLoginPage(null, null, iLogin => iLogin.sysActClass.Add(OpenActivity(eActivityType.GiftPackage, 24)));
		// the banner of one gift type, as the login's pop-ups open it (the table's banner has no go-to)
		InGameBannerData _banner = new InGameBannerData() { bannerAssetID = "-1", goToBtnShow = 1, goToBtnName = "-1", goToType = 1, goToInfoID = 797000501 };
		Singleton<LoadingViewModule>.Ins.Loading(true);
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_InGame_Banner>("Global_InGame_Banner", iView => Singleton<LoadingViewModule>.Ins.Loading(false), _banner);

		Click(Child(View<Global_MainUI_InGame_Banner>(), "GoTo_Btn"));
		Assert.Equal(eActivityType.GiftPackage, View<ActivityMain_UIView>().ActivityType);
		WaitFor(() => UnityEngine.Object.FindObjectOfType<GiftPackageMain_UIView>() != null);
	}

	[Fact]
	public void MonthCard_InTheActivityPage_TakesTodaysReward_AndTheRedDotGoes()
	{
		TapAtHome("Activity_Btn", iLogin =>
		{
			iLogin.itemInitClass.AddRange(Items(const_DiamondID, 10).itemList);
			iLogin.sysActClass.Add(OpenActivity(eActivityType.MonthCard, 24));
		});
		// the month card's tab comes after the barbecue's, which the page opens on
		Click(View<ActivityMain_UIView>().transform.Find("Sort_Mask/content").GetChild(1).gameObject);

		// the month card page asks for the cards: the big one is active and not taken today
		GetMonthInfoListRes _cards = new GetMonthInfoListRes();
		_cards.monthInfoList.Add(new MonthInfoClass() { monthInfoID = 990701 });
		_cards.monthInfoList.Add(new MonthInfoClass() { monthInfoID = 990702, isActivity = 1, days = 12 });
		_cards.monthInfoList.Add(new MonthInfoClass() { monthInfoID = 990799, isActivity = 1 });
		ServerAnswers(_cards);
		MonthCardModule _monthCard = Singleton<MonthCardModule>.Ins;
		WaitFor(() => _monthCard.GetMonthInfoClassList().Count > 0);
		EngineRunner.RunFor(0.5f);
		// in the table's list order; a card the table lacks is left out
		Assert.Equal(new[] { 990702, 990701 }, _monthCard.GetMonthInfoClassList().Select(x => x.monthInfoID));
		Assert.Equal(eRedDotState.On, _monthCard.IsCanReceiveStauts());
		Assert.Equal(1, Singleton<ActivityModule>.Ins.GetActivityRedDotValue((int)eActivityType.MonthCard, 1));
		Assert.True(Singleton<RedDotModule>.Ins.IsNeedRedDot_HomePage(eSystemIDData.MonthCard));

		MonthCardMain_UIView _page = UnityEngine.Object.FindObjectOfType<MonthCardMain_UIView>();
		Transform _bigCard = _page.transform.Find("MonthCard_Mask/content").GetChild(0);
		Assert.Equal("大月卡", _bigCard.Find("Title_Text").GetComponent<UnityEngine.UI.Text>().text);
		Click(Child(_bigCard, "Btn_On"));
		GetMonthInfoReceiveRes _taken = new GetMonthInfoReceiveRes();
		_taken.getList.Add(Items(const_DiamondID, 110));
		ServerAnswers(_taken);
		WaitFor(() => _monthCard.GetMonthInfoClassList()[0].isReceive == 1);

		Assert.Equal(110, Amount(const_DiamondID));
		Assert.Equal(eRedDotState.Off, _monthCard.IsCanReceiveStauts());
		Assert.Equal(0, Singleton<ActivityModule>.Ins.GetActivityRedDotValue((int)eActivityType.MonthCard, 1));
	}
	[Fact]
	public void Ceremony_OnTheVirtualServer_ListsTheQuestsByDay_AndATakenRewardIsAddedToTheBag()
	{
		TapAtHomeWith("Carnival_Btn", const_DiamondID, 100);
		Ceremony_MainUI _view = View<Ceremony_MainUI>();
		CeremonyQuestRes _ceremony = Singleton<CeremonyNetWorkModule>.Ins.CeremonyQuestRes;
		Assert.Equal(599000001, _ceremony.ceremonyID);
		Assert.Equal(new[] { 1, 1, 2 }, _ceremony.quests.Select(x => x.day));
		Assert.Equal(2, _view.transform.Find("Quest_Mask/content").childCount);

		// the Virtual Server grants the first quest's reward pack (10 diamonds) on its successes
		UnityEngine.Random.InitState(2);
		bool _isTaken = false;
		Singleton<CeremonyNetWorkModule>.Ins.RequestCeremonyReward(598000001, () => _isTaken = true);
		WaitFor(() => _isTaken);
		Assert.Equal(110, Amount(const_DiamondID));
	}
	static void ServerBroadcasts(SystemActivitiesClass iActivity)
	{
		ServerSends(new RootPacket() { packetID = (int)ePacketFormat_RPS.BC_BuyDragonCoinSucceed2, SystemActivitiesBC = new SystemActivitiesBC() { sysActClass = iActivity } });
	}

	[Fact]
	public void DragonTreasure_FromTheHomesButton_ShowsTheListItAskedFor_AndTheBroadcastClosesIt()
	{
		SystemActivitiesClass _open = null;
		Home_UIView _home = LogInFromTheLoginPage(null, null, iLogin => iLogin.sysActClass.Add(_open = OpenActivity(eActivityType.DragonTreasure, 2)));
		Assert.Equal(_open.endDateTime, Singleton<DragonModule>.Ins.GetDragonActivityEndTime());
		Assert.False(Singleton<DragonModule>.Ins.checkExtendedState());
		// past its end it is in its extended state
		DateTime _now = Singleton<TimeModule>.Ins.ServerTime;
		Singleton<TimeModule>.Ins.SetServerTime(Utility.DateTimeToServerLong(_now.AddHours(2).AddSeconds(1)));
		Assert.True(Singleton<DragonModule>.Ins.checkExtendedState());
		Singleton<TimeModule>.Ins.SetServerTime(Utility.DateTimeToServerLong(_now));

		// the home asks for the exchange list (type 1): its two exchanges are the view's rows
		Click(Child(_home, "Dragon_Btn"));
		ServerAnswers<TreasureWholeServerCPPacket>(new TreasureWholeServerCPRes() { wholeServerCP = 300 });
		TreasureExchangeListRes _list = new TreasureExchangeListRes();
		_list.exchangeList.Add(new DragonExchangeClass() { exchangeID = 1, itemID = const_DiamondID, itemAmount = 10, costItemID = RPS_Const.COINS_ID, costAmount = 5 });
		_list.exchangeList.Add(new DragonExchangeClass() { exchangeID = 2, itemID = const_EnergyID, itemAmount = 5, costItemID = RPS_Const.COINS_ID, costAmount = 5 });
		Assert.Equal(1, ServerAnswers<TreasureExchangeListPacket>(_list).type);
		DragonMain_UIView _view = View<DragonMain_UIView>();
		Assert.Equal(2, _view.transform.Find("Exchange_Mask/content").childCount);
		Assert.Null(UnityEngine.Object.FindObjectOfType<Global_TextDialog_UIView>());

		// closed: the open dragon page tells the player so
		ServerBroadcasts(new SystemActivitiesClass() { activityID = 7 });
		Assert.False(Singleton<ActivityModule>.Ins.getActivityOpenOrClose((int)eActivityType.DragonTreasure));
		WaitFor(() => UnityEngine.Object.FindObjectOfType<Global_TextDialog_UIView>() != null);
	}
	[Fact]
	public void GrownUp_TakeAll_TakesWhatTheLevelReached_AndARefusalLeavesItToTheNextSync()
	{
		TapAtHome("Activity_Btn", iLogin => iLogin.sysActClass.Add(OpenActivity(eActivityType.GrownUp, 24)));
		GrownUpModule _grownUp = Singleton<GrownUpModule>.Ins;
		_grownUp.IsAlreadyBuy = true;
		_grownUp.IsNeedUpdate = false;
		Assert.True(_grownUp.CanReceiveAll());
		// the grown-up tab comes after the barbecue's, which the page opens on
		Click(View<ActivityMain_UIView>().transform.Find("Sort_Mask/content").GetChild(1).gameObject);
		GameObject _takeAll = Child(UnityEngine.Object.FindObjectOfType<VIPGrownUp_UIView>(), "Btn_Allreceive");

		// level 1: the two level-1 rewards, not the level-10 one
		Click(_takeAll);
		Assert.Equal(2, ServerAnswers<ReceiveGrownUpRewardsPacket>(new ReceiveGrownUpRewardsRes() { errorCode = -3 }).rewardIds.Count);
		Assert.True(_grownUp.IsNeedUpdate);
		Assert.Equal(0, Amount(const_DiamondID));
		Assert.True(_grownUp.CanReceiveAll());

		Click(_takeAll);
		ReceiveGrownUpRewardsRes _got = new ReceiveGrownUpRewardsRes();
		_got.gotList.Add(Items(const_DiamondID, 20));
		ServerAnswers(_got);
		WaitFor(() => Amount(const_DiamondID) == 20);
		Assert.Equal(new[] { true, true, false }, _grownUp.grownUpDataList.Select(x => x.IsReceived));
		Assert.False(_grownUp.CanReceiveAll());
	}
	#endregion

	#region Auto recover
	[Fact]
	public void AutoRecover_EnergyAndSkillPoints_CatchUpTheMissedGaps_AndStopAtTheirLimits()
	{
		// skill points one short of their 20 (other setting 5): the login starts their recovery
		LogInWith(const_EnergyID, 10, RPS_Const.SKILLPOINT_ID, 19);
		AutoRecoverModule _recover = Singleton<AutoRecoverModule>.Ins;
		DateTime _now = Singleton<TimeModule>.Ins.ServerTime;
		// the server's last recovery was two and a half gaps (360 s each) ago
		Singleton<TimeModule>.Ins.LastEnergyRecoverTime = Utility.DateTimeToServerLong(_now.AddSeconds(-900));
		_recover.SetLastServerEnergyRecoverTime();
		EngineRunner.RunFor(0.5f);
		Assert.Equal(12, Amount(const_EnergyID));
		Assert.InRange(_recover.EnergyRecoverCountDown.TotalSeconds, 170, 180);

		// one short of level 1's 50: the next gap fills it, and none come after
		Singleton<ItemModule>.Ins.SetItemAmmount(new ItemClass() { itemID = const_EnergyID, itemAmount = 49 });
		Singleton<TimeModule>.Ins.SetServerTime(Utility.DateTimeToServerLong(_now.AddSeconds(181)));
		EngineRunner.RunFor(0.5f);
		Assert.Equal(50, Amount(const_EnergyID));
		Assert.False(_recover.IsExistEnergyRecoverTime());
		Singleton<TimeModule>.Ins.SetServerTime(Utility.DateTimeToServerLong(_now.AddSeconds(3600)));
		EngineRunner.RunFor(0.5f);
		Assert.Equal(50, Amount(const_EnergyID));
		// an hour holds six 10-minute ticks; the first fills the skill points
		Assert.Equal(20, Amount(RPS_Const.SKILLPOINT_ID));
	}
	#endregion

	#region Purchase
	[Fact]
	public void IAP_UnpaidPurchase_IsRefused_AndGrantsNothing()
	{
		TapAtHomeWith("Gift_Btn", const_DiamondID, 100);
		View<IAPStore_UIView>();
		IAPModule _iap = Singleton<IAPModule>.Ins;
		// the diamond pack as the store's list reply gives it, its first purchase doubled
		_iap.SetCashItemClassList(new List<CashItemClass>() { new CashItemClass() { serialID = 5, identifier = "diamond_100", price = "30", price_nt = "30", amount = 100, isDouble = 1 } });
		CashItemClass _pack = _iap.m_cashItemClassList.Single();

		// billing answers unpaid; the store still hands its answer to the server, which checks it
		bool? _isPaid = null;
		string _confirm = null, _billing = null;
		_iap.BuyProduct(_pack.identifier, int.Parse(_pack.price_nt), _pack.amount, (iIsPaid, iConfirm, iBilling) => { _isPaid = iIsPaid; _confirm = iConfirm; _billing = iBilling; });
		WaitFor(() => _isPaid != null);
		Assert.False(_isPaid.Value);

		bool _isUpdated = false, _isClosed = false;
		Singleton<IAPStoreNetWorkModule>.Ins.RequestPurchasePacket(_pack, _confirm, _billing, () => _isUpdated = true, () => _isClosed = true);
		ServerAnswers(new PurchaseRes() { errorCode = -2 });
		WaitFor(() => _isClosed);
		EngineRunner.RunFor(0.5f);

		Assert.False(_isUpdated);
		Assert.Equal(100, Amount(const_DiamondID));
		// the first purchase's double diamonds and gift are still to come
		Assert.True(_iap.OnFirstBuyStates(0));
		Assert.Equal(0, _iap.isReceiveFristGift);
		Assert.True(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Global_TextDialog_UIView)));
	}
	#endregion

	#region Store
	/// <summary>The home's store button with these items (pairs of item ID and amount): the store lists iProducts.</summary>
	static List<Store> OpenTheStore(int[] iIDAndAmount, params ProductClass[] iProducts)
	{
		TapAtHomeWith("Store_Btn", iIDAndAmount);
		GetStoreListRes _res = new GetStoreListRes() { resetCount = 2 };
		_res.productList.AddRange(iProducts);
		Assert.Equal(const_StoreID, ServerAnswers<GetStoreListPacket>(_res).storeType);
		View<Store_UIView>();
		return Singleton<StoreModule>.Ins.GetStoreTypeProductList(const_StoreID);
	}

	[Fact]
	public void Store_Buy_SpendsTheCoins_GivesTheItem_AndTheRowIsRefreshedWithTheNewCount()
	{
		Store _store = OpenTheStore(new[] { RPS_Const.COINS_ID, 1000, const_EnergyID, 10 }, new ProductClass() { productSID = 11, itemID = const_EnergyID, itemSet = 5, maxBuyCount = 1, currencyType = RPS_Const.COINS_ID, price = 300, condition = "-1", productPromo = "-1" })[0];
		Assert.Equal(2, Singleton<StoreModule>.Ins.GetStoreHaveResetCount(const_StoreID));

		int _shownBuyCount = -1;
		bool _isDone = false;
		Singleton<StoreNetWorkModule>.Ins.RequestStoreBuyProductPacket(_store, () => _shownBuyCount = _store.nowBuyCount, null, () => _isDone = true);
		BuyProductRes _bought = new BuyProductRes() { nowBuyCount = 1 };
		_bought.itemList.Add(Items(const_EnergyID, 15));
		_bought.costList.Add(Items(RPS_Const.COINS_ID, 700));
		ServerAnswers(_bought);
		WaitFor(() => _isDone);

		Assert.Equal(700, Amount(RPS_Const.COINS_ID));
		Assert.Equal(15, Amount(const_EnergyID));
		Assert.Equal(1, _store.nowBuyCount);
		// the row's refresh already sees the sold-out count
		Assert.Equal(1, _shownBuyCount);
	}
	[Fact]
	public void Store_Refresh_IsFreeOfferPricedByItsCount_ReplacesTheProducts_ThenIsPaidAsItsRowSays_OnceAtVip0()
	{
		// refreshed twice today: the third of the three offers costs 20 + 2 x 10 diamonds
		OpenTheStore(new[] { const_DiamondID, 100 }, new ProductClass() { productSID = 11, itemID = const_EnergyID, itemSet = 5, maxBuyCount = 1, currencyType = RPS_Const.COINS_ID, price = 300, condition = "-1", productPromo = "-1" });
		Store_UIView _view = View<Store_UIView>();
		StoreModule _storeModule = Singleton<StoreModule>.Ins;
		Assert.Equal("40", Child(_view, "moneyText").GetComponent<UnityEngine.UI.Text>().text);

		Click(Child(_view, "Reset_Btn"));
		StoreResetRes _reset = new StoreResetRes() { resetCount = 3 };
		_reset.productList.Add(new ProductClass() { productSID = 12, itemID = const_ShardID, itemSet = 1, maxBuyCount = 3, currencyType = const_DiamondID, price = 10, condition = "-1", productPromo = "-1" });
		_reset.costList.Add(Items(const_DiamondID, 60));
		ServerAnswers<StoreResetPacket>(_reset);

		Assert.Equal(60, Amount(const_DiamondID));
		Assert.Equal(new[] { 12 }, _storeModule.GetStoreTypeProductList(const_StoreID).Select(x => x.productSID));
		Assert.Equal(3, _storeModule.GetStoreHaveResetCount(const_StoreID));
		// the offers are used up: the next refresh is the first paid one, priced by the store's refresh row
		Assert.Equal("50", Child(_view, "moneyText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.False(Child(_view, "Unavailale").activeSelf);

		// VIP 0 refreshes once a day past the offers
		Click(Child(_view, "Reset_Btn"));
		ServerAnswers<StoreResetPacket>(new StoreResetRes() { resetCount = 4 });
		Assert.True(Child(_view, "Unavailale").activeSelf);
	}
	[Fact]
	public void Store_AdCooldown_IsOffUntilOneIsKept()
	{
		OpenTheStore(new int[0], new ProductClass() { productSID = 21, itemID = const_EnergyID, itemSet = 5, maxBuyCount = 3, shelfType = 1, condition = "-1", productPromo = "-1" });
		StoreModule _store = Singleton<StoreModule>.Ins;
		// nothing kept yet (a player who never watched an ad)
		Assert.False(_store.IsAdCdTimeOn());
		// an ad reward the server refuses counts no click and keeps no cooldown
		bool _isClosed = false;
		Singleton<StoreNetWorkModule>.Ins.RequestGetCFRewardPacket(const_StoreID, 21, null, () => _isClosed = true);
		ServerAnswers<GetCFRewardPacket>(new GetCFRewardRes() { errorCode = 1, nowClickCount = 1 });
		Assert.True(_isClosed);
		Assert.Equal(0, _store.GetStoreTypeProductList(const_StoreID)[0].nowBuyCount);
		Assert.False(_store.IsAdCdTimeOn());

		Singleton<PlayerPrefsModule>.Ins.SetString("isAdCdTime", Utility.DateTimeToServerLong(Singleton<TimeModule>.Ins.ServerTime.AddMinutes(5)).ToString());
		Assert.True(_store.IsAdCdTimeOn());
		// an ad product sold out ends the cooldown
		Singleton<PlayerPrefsModule>.Ins.SetString("isAdCdTime", "0");
		Assert.False(_store.IsAdCdTimeOn());
	}
	#endregion
}
