// Tests of the start, the login, the home page, the account page, the tutorial and the story, driven
// as the player drives them: the first scene starts the game, the login page runs from behind its
// app-signature check, and the game server's replies go through NetWorkModule's own receive path.
using System;
using System.Collections.Generic;
using System.Reflection;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameStart;

public class LoginTests
{
	#region login
	[Fact]
	public void Login_FromBehindTheSignatureCheck_ToHomeWithThePlayersData()
	{
		Login_Main_serverlist_UIView _serverList = OpenTheServerList(AccountWithOneServer(0));
		// the scheduler named the game server; the account login's reply is kept
		Assert.Equal(NetWorkModule.VirtualServer_IP, RPS_ProjectSettings.DefaultHost.IP);
		Assert.Equal(const_AccountID, Singleton<AccountModule>.Ins.LastRes_AccountClientInfoLoginRes.accountID);
		Assert.Equal("S2 north", Child(_serverList, "ServerText").GetComponent<Text>().text);

		Click(Child(_serverList, "Btn_EnterGame"));
		Assert.True(EngineRunner.RunUntil(() => Sent() is LoginPacket, 5f));
		RootPacket _login = ServerAnswers(GameStart.NewPlayer());
		Assert.Equal(const_AccountID, _login.LoginPacket.accountID);
		Assert.Equal(const_ServerID, _login.LoginPacket.serverID);
		// the player's data is in the modules; the login page is gone
		Assert.Equal(7, Singleton<PlayerModule>.Ins.playerID);
		Assert.Equal("token", Singleton<NetWorkModule>.Ins.Login_Token);
		Assert.Equal(const_ServerID, Singleton<GameProgressModule>.Ins.LastLoginGameServerID);
		Assert.False(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Login_Main_UIView), typeof(Login_Main_BG_UIView)));

		Assert.IsType<TeachingRecordPacket>(Sent());
		ServerAnswers(new TeachingRecordRes());
		HomeRequestsAnswered();
		Assert.True(EngineRunner.RunUntil(() => Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Home_UIView)), 5f));
		// the team's first member stands on the home page with her name
		RoleMain _aria = Singleton<RoleMainModule>.Ins.GetRoleBySerialID(const_AriaSid);
		Home_UIView _home = UnityEngine.Object.FindObjectOfType<Home_UIView>();
		Assert.Equal(_aria.Name, _home.GetGO(Child(_home, "Role1").transform, "Name_Text").GetComponent<Text>().text);

		// a team in use that still names a role the player doesn't own: the home comes up all the
		// same, with the member the player has
		_home = LogInFromTheLoginPage(null, null, iLogin => iLogin.teamInitClass[0].rolesSid[2] = 999);
		Assert.Equal(_aria.Name, _home.GetGO(Child(_home, "Role1").transform, "Name_Text").GetComponent<Text>().text);
	}

	[Fact]
	public void Login_TheAppSignatureCheck_StaysInForce_WhateverTheServerAnswers()
	{
		OpenTheLoginPage();
		ServerAnswers(new AndroidSignCheckRes() { keyStr = 0 });
		EngineRunner.RunFor(1f);

		// the app's own keystore number can't be read here: the page goes no further
		Assert.IsType<AndroidSignCheckPacket>(Sent());
		Assert.False(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Login_Contract_Page_UIView)));
	}

	[Fact]
	public void Login_AGuestRefusedByTheWebSignIn_SendsNoAccountLogin_AndSeesTheLoginError()
	{
		OpenTheLoginPage_BehindTheSignatureCheck(new AccountRecordInfo() { AccountType = eAccountType.Guest, TeldatiaWebLoginAccountName = "guest_1" });
		VersionCheckPasses();
		TermsAgreed();
		EngineRunner.RunFor(1f);

		Assert.IsNotType<AccountClientInfoLoginPacket>(Sent());
		Assert.True(ADialogSays(GameText_BeforeLoadSettings.login_message_login_error));
	}

	[Fact]
	public void ServerList_AServerUnderMaintenanceIsNotEntered_AHiddenOneShowsItsNoteAfterItsDelay()
	{
		Login_Main_serverlist_UIView _serverList = OpenTheServerList(AccountWithOneServer((int)ServerListClass.Types.ServerStatusType.ServerMAINTAINSSTATUS));
		Click(Child(_serverList, "Btn_EnterGame"));
		EngineRunner.RunFor(1f);
		Assert.IsType<AccountClientInfoLoginPacket>(Sent());

		_serverList = OpenTheServerList(AccountWithOneServer((int)ServerListClass.Types.ServerStatusType.ServerHIDDENSTATUS, "Closed tonight;2"));
		Click(Child(_serverList, "Btn_EnterGame"));
		EngineRunner.RunFor(1f);
		Assert.False(ADialogSays("Closed tonight"));
		EngineRunner.RunFor(1.5f);
		Assert.True(ADialogSays("Closed tonight"));
		Assert.IsType<AccountClientInfoLoginPacket>(Sent());
	}

	[Fact]
	public void Login_TheSchedulersMaintenance_ShowsItsNote_EvenWithoutTheAnnouncement()
	{
		OpenTheLoginPage_BehindTheSignatureCheck(Tester);
		// the scheduler answers "maintenance" (2) with its note; the announcement can't be
		// downloaded here (no web)
		ServerAnswers(new VersionControlServerRes() { errorCode = 2, customMsg = "Back at noon" });
		WaitFor(() => ADialogSays("Back at noon"));
		Assert.True(IsOnTop(typeof(Login_Main_WebAnnounce_UIView)));
	}

	[Fact]
	public void Login_ACustomErrorInTheLoginReply_IsShown_AndNoPlayerDataIsSet()
	{
		Click(Child(OpenTheServerList(AccountWithOneServer(0)), "Btn_EnterGame"));
		Assert.True(EngineRunner.RunUntil(() => Sent() is LoginPacket, 5f));
		ServerSends(new RootPacket() { packetID = (int)ePacketFormat_RPS.LoginRes, LoginRes = GameStart.NewPlayer(), CustomErrorStringRes = new CustomErrorStringRes() { CustomErrorMsg = "Server full" } });

		Assert.True(ADialogSays("Server full"));
		Assert.Equal(0, Singleton<PlayerModule>.Ins.playerID);
		Assert.True(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Login_Main_UIView)));
	}
	#endregion

	#region home
	[Fact]
	public void Home_EachSystemsButton_OpensItsView_ALevelLockedOneShowsItsHint()
	{
		Home_UIView _home = LogInFromTheLoginPage();
		OpenTrainingRes _oneRoom = new OpenTrainingRes();
		_oneRoom.stakeData.Add(new StakeClass() { stakeID = 1, stakeLV = 1 });
		long _inTwoDays = Utility.DateTimeToServerLong(Singleton<TimeModule>.Ins.ServerTime.AddDays(2));
		// each button, its view and the replies of the server it waits for
		foreach ((string _button, Type _view, object[] _replies) in new (string, Type, object[])[]
		{
			("Goddess_Btn", typeof(Goddess_UIView), new object[] { new GetGoddessExpRes() }),
			("Gift_Btn", typeof(IAPStore_UIView), new object[0]),
			("Honor_Btn", typeof(Vip_UIView), new object[0]),
			("Activity_Btn", typeof(ActivityMain_UIView), new object[0]),
			("Ranking_Btn", typeof(Ranking_UIView), new object[] { new GetRankingRes() }),
			("Mail_Btn", typeof(Mail_UIView), new object[] { new MailGetListRes() }),
			("Friend_Btn", typeof(Friend_MainUI), new object[] { new FriendListRes() }),
			("FB_Btn", typeof(WebPlacard_MainUI), new object[0]),
			("Role_Btn", typeof(RoleGrowth_UIView), new object[0]),
			("Egg_Btn", typeof(DrawCard_New2UIView), new object[] { new GetDrawMachineDataNewRes() }),
			("Store_Btn", typeof(Store_UIView), new object[] { new GetStoreListRes() }),
			("Task_Btn", typeof(DailyMission_UIView), new object[] { new DailyMissionListRes() }),
			("Achievement_Btn", typeof(Achievment_UIView), new object[] { new AchievementRes() }),
			("backpack_Btn", typeof(Backpack_MainUI), new object[0]),
			("Fight_Btn", typeof(Coliseum_UIView), new object[] { new ColiseumCountRes() }),
			("Adventure_Btn", typeof(AdventureSystem_UIView), new object[] { new ExperimentVersionRes() { systemStatic = true }, new ExperimentSectionListRes(), new ExperimentInfoRes() { enemyTeamHp = new ExperimentTeamHpClass(), myTeamHp = new ExperimentTeamHpClass() }, new GetAreaByDifficultyRes() }),
			("NewbieCarnival_Btn", typeof(Ceremony_MainUI), new object[0]),
			("Carnival_Btn", typeof(Ceremony_MainUI), new object[0]),
			("Train_Btn", typeof(TrainingMain_UIView), new object[] { _oneRoom }),
			("Dragon_Btn", typeof(DragonMain_UIView), new object[] { new TreasureWholeServerCPRes(), new TreasureExchangeListRes() }),
			("HeroBook_Btn", typeof(RoleLibrary_Main), new object[0]),
			("GoddessWish_Btn", typeof(Global_MainUI_Goddess_Pool), new object[] { new SyncGoddessWishRes() { poolId = 698000001, count = 1, endTime = _inTwoDays } }),
			("Combine_Btn", typeof(Compose_MainUI), new object[0]),
		})
		{
			// back to the home page with the return key (the login's pop-ups first)
			for (int i = 0; i < 3 && !IsOnTop(typeof(Home_UIView)); i++) { PressTheReturnKey(); }
			Assert.True(IsOnTop(typeof(Home_UIView)), _button);
			Click(Child(_home, _button));
			foreach (object _reply in _replies)
			{
				Assert.True(EngineRunner.RunUntil(IsWaiting, 5f), _button);
				ServerAnswers(_reply);
			}
			Assert.True(EngineRunner.RunUntil(() => IsOnTop(_view), 5f), _button);
		}

		// the alliance opens at level 2: its button tells so and opens nothing
		PressTheReturnKey();
		Click(Child(_home, "Alliance_Btn"));
		Assert.True(IsOnTop(typeof(Home_UIView)));
		Assert.Equal("Alliance Lv.2", Child(UnityEngine.Object.FindObjectOfType<Global_MainUI_Simple_Hint_New>(), "Text").GetComponent<Text>().text);
	}

	[Fact]
	public void HomeBanner_OnlyABannerInsideItsWindow_MakesAPage()
	{
		Home_UIView _home = LogInFromTheLoginPage();
		// once the login's pop-ups are closed, the carousel asks for the banners again, as the home's
		// list is empty: one of the two the server gives (the dragon's, HomeBannerData type 2, value
		// 35) ended yesterday
		for (int i = 0; i < 3 && !IsOnTop(typeof(Home_UIView)); i++) { PressTheReturnKey(); }
		string _tomorrow = Singleton<TimeModule>.Ins.ServerTime.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
		string _yesterday = Singleton<TimeModule>.Ins.ServerTime.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
		HomepageBannerRes _banners = new HomepageBannerRes();
		_banners.bannerList.Add(new HomeBannerClass() { bannerType = 2, value = 35, bannerEndDate = _tomorrow });
		_banners.bannerList.Add(new HomeBannerClass() { bannerType = 2, value = 35, bannerEndDate = _yesterday });
		ServerAnswers<HomepageBannerPacket>(_banners);
		Assert.Equal(1, Child(Child(_home, "Scroller").transform, "content").transform.childCount);
	}
	#endregion

	#region account
	[Fact]
	public void Account_MusicSwitchedOnInTheAccountPage_IsSaved_AndPlaysAtTheNextStart()
	{
		LogInFromTheLoginPage(null, () => PlayerPrefsX.SetBoolArray(RPS_Const.PlayerBGM_Settings_Key, new bool[] { false }));
		Assert.False(Singleton<SoundModule>.Ins.BGM_State);

		// the avatar on the top bar opens the account page, which asks for the account's data
		Click(Child(Singleton<Global_NoneStackUI_All_UIView>.Ins, "PlayerInfo"));
		Assert.IsType<GetAccountDataPacket>(Sent());
		ServerAnswers(new GetAccountDataRes() { nickname = "Mika", invitationCode = "K7" });
		AccountInfo_UIView _account = View<AccountInfo_UIView>();
		Assert.Equal("Mika", Child(_account, "Text_PlayerName").GetComponent<Text>().text);
		GameObject _music = Child(_account, "Btn_GameMusic");
		Assert.False(_music.GetComponent<Toggle>().isOn);

		Click(_music);
		Assert.True(_music.GetComponent<Toggle>().isOn);
		Assert.True(Singleton<SoundModule>.Ins.BGM_State);
		Assert.Equal(new[] { true }, PlayerPrefsX.GetBoolArray(RPS_Const.PlayerBGM_Settings_Key));

		// the leader button opens the role picker under the account page's title
		Click(Child(_account, "Btn_Changehero"));
		Assert.Equal("選擇代表角色", Child(View<Global_MainUI_SelectRole>(), "Tilte_Text").GetComponent<Text>().text);

		// the game restarts in a frame, as from a button of the game
		Singleton<GameProgressModule>.Ins.Invoke("ReStartGame", 0f);
		Assert.True(EngineRunner.RunUntil(() => IsOnTop(typeof(Login_Main_UIView)), 30f));
		Assert.True(Singleton<SoundModule>.Ins.BGM_State);
	}

	[Fact]
	public void Account_ResettingTheGuestAccount_ForgetsTheGuestsLastLogin_ButNotAnotherAccounts()
	{
		EngineRunner.Reset();
		AccountModule _account = Singleton<AccountModule>.Ins;
		PlayerPrefs.SetString("PlayerPrefsGetVisitorAccountKey", "guest_1");

		_account.SetLastSuccess_AccLogin_AccountInfo(new AccountRecordInfo() { AccountType = eAccountType.Guest, TeldatiaWebLoginAccountName = "guest_1" });
		_account.DeleteVisitorAccount();
		Assert.Equal(eAccountType.None, _account.GetLastSuccess_AccLogin_AccountInfo().AccountType);
		Assert.False(PlayerPrefs.HasKey("PlayerPrefsGetVisitorAccountKey"));

		_account.SetLastSuccess_AccLogin_AccountInfo(Tester);
		_account.DeleteVisitorAccount();
		Assert.Equal(eAccountType.TestAccount, _account.GetLastSuccess_AccLogin_AccountInfo().AccountType);
	}
	#endregion

	#region tutorial and story
	[Fact]
	public void Tutorial_ANewPlayer_IsNamed_TalkedTo_AndGuidedToTheAdventure_UntilTheServersReplyEndsIt()
	{
		// a new player (empty record): the home asks for a name first, the first series follows it
		Home_UIView _home = LogInFromTheLoginPage(new TeachingRecordRes());
		TeachingModule _teaching = Singleton<TeachingModule>.Ins;
		StoryPlayModule _story = Singleton<StoryPlayModule>.Ins;
		Assert.True(EngineRunner.RunUntil(() => IsOnTop(typeof(Global_MainUI_ChangeName)), 5f));
		Assert.False(_teaching.GetTeachingStatus());
		Global_MainUI_ChangeName _naming = UnityEngine.Object.FindObjectOfType<Global_MainUI_ChangeName>();
		InputField _name = Child(_naming, "Bg_blackcontent").GetComponent<InputField>();
		// it offers a random name, a first and a second part of NickNameData
		Assert.NotEmpty(_name.text);
		_name.text = "Kay";
		Click(Child(_naming, "Btn_confirm"));
		ServerAnswers<SetNicknamePacket>(new SetNicknameRes());

		// its talk plays, and only a tap on the talk (its dialog's button, InputID storybtn) goes on
		Assert.True(EngineRunner.RunUntil(() => _story.IsStoryPlaying(), 5f));
		Assert.True(_story.IsOnTutorial());
		Assert.Equal("storybtn", _teaching.GetCurrentEnableTeachingInputID());
		Assert.True(TeachingModule.InputID_Occur_GetTeachingInputResult_static("storybtn"));
		_story.OnStoryUIClick();
		Assert.False(_story.IsStoryPlaying());

		// then it guides the adventure button: another home button opens nothing but the hint
		Assert.Equal("25_01", _teaching.GetCurrentEnableTeachingInputID());
		Click(Child(_home, "Combine_Btn"));
		Assert.False(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Compose_MainUI)));
		Assert.Equal("請依照教學操作", Child(UnityEngine.Object.FindObjectOfType<Global_MainUI_Simple_Hint_New>(), "Text").GetComponent<Text>().text);
		Click(Child(_home, "Adventure_Btn"));
		Assert.IsType<ExperimentVersionPacket>(Sent());
		Assert.False(_teaching.GetTeachingStatus());

		// the reply to the request that carried the step records it: the last main step ends the series
		Assert.True(_teaching.isTeachingID_CanBeTrigger(890000001));
		ServerSends(new RootPacket() { packetID = (int)ePacketFormat_RPS.ExperimentVersionRes, ExperimentVersionRes = new ExperimentVersionRes(), teachingCheckID = 890000001, teachingActionID = 892000302 });
		Assert.False(_teaching.isTeachingID_CanBeTrigger(890000001));

		// a player whose record is complete gets no naming and no tutorial
		LogInFromTheLoginPage();
		EngineRunner.RunFor(1f);
		Assert.False(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Global_MainUI_ChangeName)));
		Assert.False(Singleton<TeachingModule>.Ins.GetTeachingStatus());
	}

	[Fact]
	public void Story_TheFirstSectionsTakePlaysBeforeItsBattle_OnceUnlessReplayIsOn()
	{
		// the player switched the replay off in the account page
		LogInFromTheLoginPage(null, () => PlayerPrefsX.SetBoolArray(RPS_Const.isShowStory_Key, new bool[] { false }));
		StoryPlayModule _story = Singleton<StoryPlayModule>.Ins;
		BattleCenter _bc = Singleton<BattleCenter>.Ins;
		int _ended = 0;

		// the first section's battle plays its take first (StageSectionData.beforeMovieID): its art
		// loads and it plays while the battle waits, and the battle follows it
		BattleTests.StartStageBattle(101000001);
		Assert.Equal(101000001, Singleton<UIPreferecneModule>.Ins.StageToFight_SectionID);
		Assert.True(EngineRunner.RunUntil(() => _story.IsStoryPlaying(), 10f));
		Assert.Equal(BattleState.BeforeBattle, _bc.GetBattleState());
		Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.Fighting, 30f));
		Assert.False(_story.IsStoryPlaying());

		// seen before: the battle goes on at once
		_story.PlayStoryBeforeBattle("take_s001_01_a", () => _ended++);
		Assert.Equal(1, _ended);

		// the account page's replay setting plays it again
		StoryPlayModule.IsReplayStory = true;
		_story.PlayStoryBeforeBattle("take_s001_01_a", () => _ended++);
		Assert.Equal(1, _ended);
		Assert.True(EngineRunner.RunUntil(() => _ended == 2, 5f));
	}
	#endregion
}

