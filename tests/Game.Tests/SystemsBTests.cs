// Tests of the game systems (second half): the recommended gifts, the deposit activities and the
// notice switch, through their modules as the game calls them, logged in on the Virtual Server; the
// server's replies go through NetWorkModule's own receive path.
using System;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameStart;

public class SystemsBTests
{
	const int const_FailSectionID = 990399;
	const int const_CountdownRecommendID = 990301; // countdown gift, 30 minutes, priority 1
	const int const_ChoiceRecommendID = 990302;    // choose-one gift, priority 5, offered again after 2 hours

	static void SetServerTime(DateTime iServerTime)
	{
		Singleton<TimeModule>.Ins.SetServerTime(Utility.DateTimeToServerLong(iServerTime));
	}

	[Fact]
	public void Recommend_CountdownGift_RunsItsMinutes_AndIsTakenBackAtTheNextLogin()
	{
		LogInFromTheLoginPage();
		DateTime _now = new DateTime(2024, 5, 1, 12, 0, 0);
		SetServerTime(_now);
		RecommendModule _recommend = Singleton<RecommendModule>.Ins;
		_recommend.Initial();
		Assert.False(_recommend.IsNormalCountDownState());

		_recommend.OnCountDownGiftPacket(const_CountdownRecommendID);
		Assert.True(_recommend.IsNormalCountDownState());
		Assert.InRange(_recommend.IsNormalCountDownTimeSpan(), TimeSpan.FromMinutes(30) - TimeSpan.FromSeconds(1), TimeSpan.FromMinutes(30));
		// kept as LoginModule reads it at the next login, with the gift to offer again
		Assert.Equal(_recommend.IsCountDownEndTime.ToString(), Singleton<PlayerPrefsModule>.Ins.GetString("isCountDownEndTime"));
		Assert.Equal(const_CountdownRecommendID, Singleton<PlayerPrefsModule>.Ins.GetInt("isRecommendID", 0));

		SetServerTime(_now.AddMinutes(29));
		Assert.True(_recommend.IsNormalCountDownState());
		SetServerTime(_now.AddMinutes(30).AddSeconds(1));
		Assert.False(_recommend.IsNormalCountDownState());
		Assert.Equal(TimeSpan.Zero, _recommend.IsNormalCountDownTimeSpan());

		_recommend.ReSetCountDownEndTime();
		Assert.Equal(-1, _recommend.IsCountDownEndTime);
	}

	[Fact]
	public void Recommend_FailedSection_OffersTheHighestPriority_OnlyAgainAfterItsWait_AndNotOnceBought()
	{
		GameStart.LogIn();
		DateTime _now = new DateTime(2024, 5, 1, 12, 0, 0);
		SetServerTime(_now);
		RecommendModule _recommend = Singleton<RecommendModule>.Ins;
		_recommend.Initial();
		StageSectionData _section = new StageSectionData() { sectionID = const_FailSectionID };
		RecommendProgram _program;

		// another section triggers nothing
		_recommend.OnFailureSection(new StageSectionData() { sectionID = 990398 });
		Assert.False(_recommend.OnRecommendEvent(out _program));

		_recommend.OnFailureSection(_section);
		Assert.True(_recommend.OnRecommendEvent(out _program));
		Assert.Equal(const_ChoiceRecommendID, _program.ID);
		Assert.Equal(RecommendModule.eFrameType.ChoiceOne, _program.eGiftPackageFrameType);
		Assert.Equal(new int[] { 990312, 990313 }, _program.GiftPackageIDs);
		Assert.False(_recommend.OnRecommendEvent(out _program));

		// the countdown gift was offered never and checks no wait; the choose-one gift waits 2 hours
		_recommend.OnFailureSection(_section);
		Assert.True(_recommend.OnRecommendEvent(out _program));
		Assert.Equal(const_CountdownRecommendID, _program.ID);
		_recommend.OnFailureSection(_section);
		Assert.False(_recommend.OnRecommendEvent(out _program));

		SetServerTime(_now.AddHours(2).AddMinutes(1));
		_recommend.OnFailureSection(_section);
		Assert.True(_recommend.OnRecommendEvent(out _program));
		Assert.Equal(const_ChoiceRecommendID, _program.ID);

		// bought: never offered again, also after a new login
		_recommend.SetBuyState(const_ChoiceRecommendID, true);
		SetServerTime(_now.AddHours(5));
		_recommend.Initial();
		_recommend.OnFailureSection(_section);
		Assert.False(_recommend.OnRecommendEvent(out _program));
	}

	[Fact]
	public void Recommend_SecondPromote_StartsWhenShown_ForTheSetHours()
	{
		LogInFromTheLoginPage();
		DateTime _now = new DateTime(2024, 5, 1, 12, 0, 0);
		SetServerTime(_now);
		RecommendModule _recommend = Singleton<RecommendModule>.Ins;
		_recommend.Initial();
		_recommend.IsSecondPromoteEndTime = -1;

		// the first purchase's broadcast offers the second gift
		_recommend.OnReceiveFirstIAPGiftCheck();
		RecommendProgram _program;
		Assert.True(_recommend.OnRecommendEvent(out _program));
		Assert.Equal(RecommendModule.eFrameType.ReceiveFirstIAPGift, _program.eGiftPackageFrameType);
		Assert.False(_recommend.IsSecondPromoteState());

		_recommend.OnSendClientFirstIAPGiftPacket();
		Assert.True(_recommend.IsSecondPromoteState());
		Assert.InRange(_recommend.IsSecondPromoteTimeSpan(), TimeSpan.FromHours(24) - TimeSpan.FromSeconds(1), TimeSpan.FromHours(24));

		// shown again later: the end time stays
		SetServerTime(_now.AddHours(23));
		_recommend.OnSendClientFirstIAPGiftPacket();
		Assert.InRange(_recommend.IsSecondPromoteTimeSpan(), TimeSpan.FromHours(1) - TimeSpan.FromSeconds(1), TimeSpan.FromHours(1) + TimeSpan.FromSeconds(1));
		SetServerTime(_now.AddHours(24).AddSeconds(1));
		Assert.False(_recommend.IsSecondPromoteState());
	}

	[Fact]
	public void NewIAP_GoalsFromTheServer_AreClaimable_UntilReceived()
	{
		// the activity page's new-player deposit tab, after the barbecue's
		TapAtHome("Activity_Btn", iLogin => iLogin.sysActClass.Add(new SystemActivitiesClass() { activityID = (int)eActivityType.NewIAP, startDateTime = 1, endDateTime = Utility.DateTimeToServerLong(Singleton<TimeModule>.Ins.ServerTime.AddDays(1)) }));
		Click(View<ActivityMain_UIView>().transform.Find("Sort_Mask/content").GetChild(1).gameObject);
		NewIAP_UIView _view = UnityEngine.Object.FindObjectOfType<NewIAP_UIView>();
		NewIAPModule _newIAP = Singleton<NewIAPModule>.Ins;
		bool _isLoaded = false;
		_view.StartCoroutine(_newIAP.GetNewIAPDepositDataList(() => _isLoaded = true));

		// one request per deposit type, answered in turn
		for (int i = 0; i < 2; i++)
		{
			WaitFor(() => IsWaiting() && Sent() is GetDepositMissionPacket);
			bool _isDeposit = Sent<GetDepositMissionPacket>().depositType == (int)eDepositType.NewIAPAccumulateDeposit;
			GetDepositMissionRes _res = new GetDepositMissionRes() { nowAmount = _isDeposit ? 500 : 0 };
			_res.receivedID.Add(11);
			_res.missionList.Add(new DepositMissionClass() { dc_id = 12, goalValue = 600 });
			_res.missionList.Add(new DepositMissionClass() { dc_id = 11, goalValue = 100 });
			_res.missionList.Add(new DepositMissionClass() { dc_id = 13, goalValue = 300 });
			ServerAnswers(_res);
			Assert.Equal(i + 1, _newIAP.NewIAPDepositDataList.Count);
		}
		WaitFor(() => _isLoaded);

		NewIAPDepositData _deposit = _newIAP.GetNewIAPDepositDataByType(eDepositType.NewIAPAccumulateDeposit);
		Assert.Equal(500, _deposit.nowAmount);
		// goals in goal order; 300 is reached and not taken yet, 100 was taken, 600 is not reached
		Assert.Equal(new int[] { 11, 13, 12 }, _newIAP.GetNewIAPSettingsData(eDepositType.NewIAPAccumulateDeposit).ConvertAll(x => x.dc_id).ToArray());
		Assert.True(_newIAP.GetNewIAPDepositBtnState(_deposit, 11));
		Assert.True(_newIAP.CheckNewIAPCanReceiveByType(eDepositType.NewIAPAccumulateDeposit));
		Assert.False(_newIAP.CheckNewIAPCanReceiveByType(eDepositType.NewIAPAccumulateConsume));

		_newIAP.RequestNewIAPReceiveGiftPacket(eDepositType.NewIAPAccumulateDeposit, 13, () => { }, () => { });
		Assert.Equal(13, ServerAnswers<ReceiveDepositRewardPacket>(new ReceiveDepositRewardRes()).dc_id);
		Assert.True(_newIAP.GetNewIAPDepositBtnState(_deposit, 13));
		Assert.False(_newIAP.CheckNewIAPAllListCanReceive());
	}

	[Fact]
	public void Notification_SwitchedOffInTheAccountPage_StaysOffAtTheNextStart()
	{
		// a player who switched the notices off in the account page before: off from the start, and
		// so the account page shows them
		LogInFromTheLoginPage(null, () => PlayerPrefsX.SetBoolArray(RPS_Const.SDK_Notify_Settings_Key, new bool[] { false }));
		Click(Child(Singleton<Global_NoneStackUI_All_UIView>.Ins, "PlayerInfo"));
		ServerAnswers<GetAccountDataPacket>(new GetAccountDataRes() { nickname = "Me", invitationCode = "K7" });
		Assert.False(Child(View<AccountInfo_UIView>(), "Btn_Notification").GetComponent<Toggle>().isOn);
		Assert.False(Singleton<NotificationModule>.Ins.Notifcation_State);
	}
}
