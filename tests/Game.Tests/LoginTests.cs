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
		Assert.True(EngineRunner.RunUntil(() => IsOnTop(typeof(AccountInfo_UIView)), 5f));
		AccountInfo_UIView _account = UnityEngine.Object.FindObjectOfType<AccountInfo_UIView>();
		Assert.Equal("Mika", Child(_account, "Text_PlayerName").GetComponent<Text>().text);
		GameObject _music = Child(_account, "Btn_GameMusic");
		Assert.False(_music.GetComponent<Toggle>().isOn);

		Click(_music);
		Assert.True(_music.GetComponent<Toggle>().isOn);
		Assert.True(Singleton<SoundModule>.Ins.BGM_State);
		Assert.Equal(new[] { true }, PlayerPrefsX.GetBoolArray(RPS_Const.PlayerBGM_Settings_Key));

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
	public void Tutorial_TheServersRecordIsKept_AndRepliesMoveItOn_UntilTheLastMainStepCompletesIt()
	{
		// first naming (890000001): main steps 891000001, 891000002 and the last, 891000003
		TeachingRecordRes _record = new TeachingRecordRes();
		_record.currentTeachingActionIDList.Add(891000001);
		LogInFromTheLoginPage(_record);
		TeachingModule _teaching = Singleton<TeachingModule>.Ins;
		Assert.Equal(891000001, _teaching.GetNowTeachingActionID());

		// any reply can carry the step the server recorded
		ServerSends(new RootPacket() { packetID = (int)ePacketFormat_RPS.KeepAliveRequestRes, teachingCheckID = 890000001, teachingActionID = 891000002 });
		Assert.Equal(891000002, _teaching.GetNowTeachingActionID());
		ServerSends(new RootPacket() { packetID = (int)ePacketFormat_RPS.KeepAliveRequestRes, teachingCheckID = 890000001, teachingActionID = 891000003 });
		Assert.Equal(0, _teaching.GetNowTeachingActionID());

		// a record whose step is already the last main one counts as completed at the login
		_record = new TeachingRecordRes();
		_record.currentTeachingActionIDList.Add(891000003);
		_teaching.SetServerTeachingRecord(new RootPacket() { TeachingRecordRes = _record });
		Assert.Equal(0, _teaching.GetNowTeachingActionID());
	}

	[Fact]
	public void Story_ATakeIsPlayedOnce_UnlessReplayIsOn_AndATakeWithoutItsArtEndsAtOnce()
	{
		// the player switched the replay off in the account page
		LogInFromTheLoginPage(null, () => PlayerPrefsX.SetBoolArray(RPS_Const.isShowStory_Key, new bool[] { false }));
		// the battle of the first section is about to start (Battle sets it before its story)
		Singleton<UIPreferecneModule>.Ins.StageToFight_SectionID = 101000001;
		StoryPlayModule _story = Singleton<StoryPlayModule>.Ins;
		int _ended = 0;

		// the first time the take is loaded; its art is not in the project, so it is not played
		_story.PlayStoryBeforeBattle("take_s001_01_a", () => _ended++);
		Assert.Equal(0, _ended);
		Assert.True(EngineRunner.RunUntil(() => _ended == 1, 2f));
		Assert.False(_story.IsStoryPlaying());

		// seen before: the battle goes on at once
		_story.PlayStoryBeforeBattle("take_s001_01_a", () => _ended++);
		Assert.Equal(2, _ended);

		// the account page's replay setting plays it again
		StoryPlayModule.IsReplayStory = true;
		_story.PlayStoryBeforeBattle("take_s001_01_a", () => _ended++);
		Assert.Equal(2, _ended);
		Assert.True(EngineRunner.RunUntil(() => _ended == 3, 2f));
	}
	#endregion
}

