// Tests of the social systems: alliance, chat, PvP, friends, ranking and the goddess, driven the way
// the game drives them: from the view or module the program starts the job with, the request going
// through NetWorkModule on the Virtual Server, and the server's reply (where the Virtual Server has
// none) handed back through NetWorkModule's own receive path.
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameStart;

public class SocialTests
{
	/// <summary>The arena's defence team (PVE6) and Wu Dou's in the login reply.</summary>
	static void ArenaTeams(LoginRes iLogin)
	{
		foreach (TeamType _team in new[] { TeamType.PVE6, TeamType.WuDouPVP })
		{
			iLogin.teamInitClass.Add(new TeamClass() { teamID = (int)_team, teamUse = 0, rolesSid = new List<int>() { const_AriaSid, -1, -1, -1, -1 } });
		}
	}

	/// <summary>
	/// Logs in (GameStart.LogIn) with the arena's teams, after the account login that answered the
	/// server list.
	/// </summary>
	public SocialTests()
	{
		GameStart.LogIn(ArenaTeams);
		AccountClientInfoLoginRes _account = new AccountClientInfoLoginRes();
		_account.allServerList.Add(new ServerListClass { serverID = 1, serverName = "S1" });
		Singleton<AccountModule>.Ins.Set_LastRes_AccountClientInfoLoginRes(_account);
	}

	/// <summary>Logs in from the login page: the home page opens the bar with its chat bubble.</summary>
	static Global_NoneStackUI_All_UIView AtHome()
	{
		LogInFromTheLoginPage();
		return Singleton<Global_NoneStackUI_All_UIView>.Ins;
	}

	/// <summary>Any T, then 0.2 s: the alliance's sub-views and the none-stack text dialog are never GameStart.View's stack top.</summary>
	static T FindView<T>() where T : MonoBehaviour
	{
		T _view = null;
		WaitFor(() => (_view = UnityEngine.Object.FindObjectOfType<T>()) != null);
		EngineRunner.RunFor(0.2f);
		return _view;
	}

	#region Chat
	static ChatMessageClass Message(int iPlayerID, string iText)
	{
		return new ChatMessageClass { playerID = iPlayerID, message = iText, iconClass = new IconClass { accNickName = "P" + iPlayerID }, allianceName = string.Empty };
	}

	static ChatHistoryRes History(params ChatMessageClass[] iNewestFirst)
	{
		ChatHistoryRes _res = new ChatHistoryRes { errorCode = 0 };
		_res.chatMessage.AddRange(iNewestFirst);
		return _res;
	}

	static void Broadcast(ChatroomModule.eChatChannelType iChannel, ChatMessageClass iMessage)
	{
		ServerSends(new RootPacket { packetID = (int)ePacketFormat_RPS.BC_Chat, ChatBC = new ChatBC { chatChannel = (int)iChannel, message = iMessage } });
	}

	/// <summary>The texts the chat list shows, top to bottom.</summary>
	static string[] ShownMessages(Chatroom_UIView iChat)
	{
		EngineRunner.RunFrame();
		return Child(iChat, "content").GetComponentsInChildren<Transform>(false)
			.Where(x => x.name == "Text_Player" || x.name == "Text_System")
			.Select(x => x.GetComponent<Text>().text).ToArray();
	}

	[Fact]
	public void Chat_OpenedFromTheHomeBubble_ShowsTheChannel_AndSendsAMessage()
	{
		Global_NoneStackUI_All_UIView _global = AtHome();
		// A world message before the chat is open shows in the bubble.
		Broadcast(ChatroomModule.eChatChannelType.World, Message(8, "hello"));
		Assert.Equal("hello", Child(_global, "ChatMsg_Text").GetComponent<Text>().text);

		Click(Child(_global, "Chat"));
		Chatroom_UIView _chat = View<Chatroom_UIView>();
		// The world channel asks for its history, newest first, and shows it oldest first.
		Assert.Equal(-1, Sent<ChatHistoryPacket>().targetID);
		ServerAnswers(History(Message(8, "second"), Message(9, "first")));
		Assert.Equal(new[] { "first", "second" }, ShownMessages(_chat));

		Broadcast(ChatroomModule.eChatChannelType.World, Message(9, "third"));
		Assert.Equal(new[] { "first", "second", "third" }, ShownMessages(_chat));

		Child(_chat, "InputField").GetComponent<InputField>().text = "mine";
		Click(Child(_chat, "Btn_Send"));
		ServerAnswers(new ChatRes { errorCode = 0, message = "mine" });
		Assert.Equal(string.Empty, Child(_chat, "InputField").GetComponent<InputField>().text);
		// A world message comes back to its sender by the broadcast, not by the reply.
		Assert.Equal(new[] { "first", "second", "third" }, ShownMessages(_chat));
	}

	[Fact]
	public void Chat_PrivateMessage_RaisesTheRedDots_AndTheReplyGoesToThatPlayer()
	{
		Global_NoneStackUI_All_UIView _global = AtHome();
		ChatroomModule _module = Singleton<ChatroomModule>.Ins;

		// With the chat closed, a private message raises the bubble's dot and makes its sender the
		// partner.
		Broadcast(ChatroomModule.eChatChannelType.Private, Message(8, "psst"));
		Assert.True(Child(_global, "RedDot").activeSelf);
		Assert.True(_module.Private_RedMode_Status);
		Assert.Equal(8, _module.m_nowPrivatePlayerID);
		Assert.Equal(new[] { 8 }, _module.privatePlayers.Select(x => x.m_playerID));

		Click(Child(_global, "Chat"));
		Chatroom_UIView _chat = View<Chatroom_UIView>();
		Assert.False(Child(_global, "RedDot").activeSelf);
		ServerAnswers(History());

		Click(Child(_chat, "Btn_Private"));
		Assert.Equal(ChatroomModule.eChatChannelType.Private, _module.m_nowChannelType);
		Assert.False(_module.Private_RedMode_Status);
		// The private history is asked for with the partner's ID.
		Assert.Equal(8, Sent<ChatHistoryPacket>().targetID);
		ServerAnswers(History(Message(8, "psst"), Message(const_PlayerID, "hi")));
		Assert.Equal(new[] { "hi", "psst" }, ShownMessages(_chat));

		Child(_chat, "InputField").GetComponent<InputField>().text = "ok";
		Click(Child(_chat, "Btn_Send"));
		Assert.Equal((int)ChatroomModule.eChatChannelType.Private, Sent<ChatPacket>().chatChannel);
		Assert.Equal(8, Sent<ChatPacket>().targetID);
		ServerAnswers(new ChatRes { errorCode = 0, message = "ok" });
		// My own private message is shown at once, in the conversation with the partner.
		Assert.Equal(new[] { "hi", "psst", "ok" }, ShownMessages(_chat));
	}
	[Fact]
	public void Chat_ChannelRules_TheNewestMessagesOnly_AndAnAllianceChatOutOfTheAlliance()
	{
		Global_NoneStackUI_All_UIView _global = AtHome();
		Click(Child(_global, "Chat"));
		Chatroom_UIView _chat = View<Chatroom_UIView>();
		// Only the newest 20 (the settings' limit) of 22 messages are shown.
		ChatMessageClass[] _history = Enumerable.Range(1, 22).Reverse().Select(x => Message(8, "m" + x)).ToArray();
		ServerAnswers(History(_history));
		Assert.Equal(Enumerable.Range(3, 20).Select(x => "m" + x), ShownMessages(_chat));

		// Nothing is said in the system channel, and the alliance channel needs an alliance.
		Click(Child(_chat, "Btn_System"));
		ServerAnswers(History());
		Child(_chat, "InputField").GetComponent<InputField>().text = "hi";
		Click(Child(_chat, "Btn_Send"));
		NothingSent();
		Click(Child(_chat, "Btn_Alliance"));
		Assert.Equal(ChatroomModule.eChatChannelType.System, Singleton<ChatroomModule>.Ins.m_nowChannelType);

		// In an alliance the server may still answer that I am in none: my alliance is forgotten.
		Singleton<AllianceModule>.Ins.SetAllianceState(1);
		Singleton<AllianceModule>.Ins.AllianceSID = 21;
		Click(Child(_chat, "Btn_Alliance"));
		ServerAnswers(History());
		Click(Child(_chat, "Btn_Send"));
		Assert.Equal((int)ChatroomModule.eChatChannelType.Alliance, Sent<ChatPacket>().chatChannel);
		ServerAnswers(new ChatRes { errorCode = -4 });
		Assert.Equal(-1, Singleton<AllianceModule>.Ins.AllianceSID);
		Assert.Equal("hi", Child(_chat, "InputField").GetComponent<InputField>().text);
	}
	#endregion

	#region Alliance
	/// <summary>
	/// Taps the home's alliance button as a level 2 player (100 exp: the alliance opens at level 2),
	/// one of an alliance when iIsJoined is 1.
	/// </summary>
	static Alliance_MainUI OpenAlliance(int iIsJoined = 0)
	{
		TapAtHome("Alliance_Btn", iLogin =>
		{
			iLogin.isJoined = iIsJoined;
			iLogin.itemInitClass.AddRange(Items(RPS_Const.PLAYER_EXP_ID, 100).itemList);
		});
		return UnityEngine.Object.FindObjectOfType<Alliance_MainUI>();
	}

	static AllianceClass AllianceRow(int iSid, string iName, int iMembers, int iRecruitLv)
	{
		return new AllianceClass { sid = iSid, name = iName, leaderName = "L" + iSid, lv = 1, members = iMembers, maxMembers = 20, recruitLv = iRecruitLv, recruitMessage = string.Empty, badgeID = 694000004 };
	}

	static AllianceListRes AllianceList(params AllianceClass[] iAlliances)
	{
		AllianceListRes _res = new AllianceListRes();
		_res.allianceList.AddRange(iAlliances);
		return _res;
	}

	/// <summary>The alliances the list shows, by name.</summary>
	static string[] ShownAlliances()
	{
		EngineRunner.RunFrame();
		return UnityEngine.Object.FindObjectsOfType<AllianceInfoHandler_UIComp>().Where(x => x.gameObject.activeInHierarchy)
			.Select(x => Child(x, "Text_AllianceName").GetComponent<Text>().text).OrderBy(x => x).ToArray();
	}

	static void AddItem(int iItemID, int iAmount)
	{
		RPSUtility.Logic.SetToDataModule_ReturnDiff(Items(iItemID, iAmount));
	}

	[Fact]
	public void Alliance_NotJoined_ListsAndAppliesAndSearches_ThenCreatesOne()
	{
		Alliance_MainUI _main = OpenAlliance();
		// Not in an alliance: the recommended list is asked for.
		Assert.Equal(string.Empty, Sent<AllianceListPacket>().keyword);
		ServerAnswers(AllianceList(AllianceRow(11, "Open", 12, 1), AllianceRow(12, "Full", 20, 1), AllianceRow(13, "High", 5, 99)));
		Assert.Equal(new[] { "Full", "High", "Open" }, ShownAlliances());

		// Only an alliance that is not full and whose level limit I reach can be applied to.
		AllianceInfoHandler_UIComp _open = UnityEngine.Object.FindObjectsOfType<AllianceInfoHandler_UIComp>().First(x => x.gameObject.activeInHierarchy && Child(x, "Text_AllianceName").GetComponent<Text>().text == "Open");
		Assert.True(Child(_open, "Btn_apply").activeSelf);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<AllianceInfoHandler_UIComp>(), x => x.gameObject.activeInHierarchy && Child(x, "Btn_apply").activeSelf);
		Click(Child(_open, "Btn_apply"));
		Assert.Equal(11, Sent<AllianceApplyPacket>().allianceSid);
		ServerAnswers(new AllianceApplyRes { errorCode = 0 });
		Assert.False(Child(_open, "Btn_apply").activeSelf);
		Assert.True(Child(_open, "Btn_cancel").activeSelf);

		// The filter hides full alliances without asking again.
		Child(_main, "Toggle_NoneFull").GetComponent<Toggle>().isOn = true;
		Click(Child(_main, "Toggle_NoneFull"));
		Assert.Equal(new[] { "High", "Open" }, ShownAlliances());

		// A search by name.
		Click(Child(_main, "Btn_Search"));
		GameObject _searchRoot = Child(_main, "Search_parent");
		Child(_searchRoot.transform, "Bg_text").GetComponent<InputField>().text = "Op";
		Click(Child(_searchRoot.transform, "Btn_Confirm"));
		Assert.Equal("Op", Sent<AllianceListPacket>().keyword);
		ServerAnswers(AllianceList(AllianceRow(11, "Open", 12, 1)));
		Assert.Equal(new[] { "Open" }, ShownAlliances());

		// Creating one: level 3 and 100 diamonds are needed.
		AddItem(RPS_Const.PLAYER_EXP_ID, 600);
		AddItem(RPS_Const.DIAMOND_ID, 150);
		Click(Child(Child(_main, "Join_parent").transform, "Btn_Create"));
		GameObject _createRoot = Child(_main, "Create_parent");
		Child(_createRoot.transform, "InputField_Name").GetComponent<InputField>().text = "Mine";
		Click(Child(_createRoot.transform, "Btn_Create"));
		Assert.Equal("Mine", Sent<AllianceCreatePacket>().name);
		Assert.Equal(694000001, Sent<AllianceCreatePacket>().badgeID);
		AllianceCreateRes _created = new AllianceCreateRes { errorCode = 0, allianceSid = 21 };
		_created.costList.Add(Items(RPS_Const.DIAMOND_ID, 50));
		ServerAnswers(_created);

		AllianceModule _alliance = Singleton<AllianceModule>.Ins;
		Assert.True(_alliance.IsJoinAlliance);
		Assert.Equal(21, _alliance.AllianceSID);
		Assert.Equal("Mine", _alliance.AllianceName);
		Assert.Equal(50, Amount(RPS_Const.DIAMOND_ID));
		// The domain opens and asks for my alliance.
		Assert.IsType<AllianceDomainPacket>(Sent<AllianceDomainPacket>());
	}

	/// <summary>
	/// In alliance 21 ("Mine", level 2, 150 exp): opens the alliance system and answers the domain
	/// (2 donations, 1 box and 1 mining left, pit 2 being mined) and the lobby (me and one member).
	/// </summary>
	static Alliance_SubUI_Domain OpenMyAlliance()
	{
		OpenAlliance(1);
		Assert.True(Sent<AllianceDomainPacket>().isEnterFromHomepage);
		AllianceClass _mine = AllianceRow(21, "Mine", 12, 1);
		_mine.lv = 2;
		_mine.maxMembers = 25;
		AllianceDomainRes _domain = new AllianceDomainRes { myAlliance = _mine, exp = 150, rank = 3, boardContent = "hello", remainDonateCount = 2, remainSendBoxCount = 1, remainMiningCount = 1, isCanEditBoard = true };
		_domain.miningPitList.Add(2);
		ServerAnswers(_domain);

		Assert.IsType<AllianceLobbyPacket>(Sent<AllianceLobbyPacket>());
		AllianceLobbyRes _lobby = new AllianceLobbyRes { myAlliance = _mine };
		_lobby.memberList.Add(new AllianceMemberClass { playerID = const_PlayerID, vocation = 1, vocationName = "Leader", donateValue = 50, rank = 1, iconClass = new IconClass { accNickName = "Me" } });
		_lobby.memberList.Add(new AllianceMemberClass { playerID = 8, vocation = 3, vocationName = "Member", donateValue = 20, rank = 2, iconClass = new IconClass { accNickName = "P8" } });
		ServerAnswers(_lobby);
		return UnityEngine.Object.FindObjectOfType<Alliance_SubUI_Domain>();
	}

	[Fact]
	public void Alliance_Domain_ShowsMyAlliance_AndADonationClearsItsRedDot()
	{
		Alliance_SubUI_Domain _domain = OpenMyAlliance();
		Assert.Equal("hello", Child(Child(_domain, "Bg_Board").transform, "Text_content").GetComponent<Text>().text);
		Assert.Equal("Mine", Child(Child(_domain, "Bg_Board").transform, "Text_Name").GetComponent<Text>().text);
		Assert.Equal("12/25", Child(Child(_domain, "Bg_Board").transform, "Text_Num").GetComponent<Text>().text);
		// The board's editor counts the characters typed: none yet, then four.
		Click(Child(_domain, "Bg_Board"));
		Global_MainUI_Boardframe _board = View<Global_MainUI_Boardframe>();
		string _maxCount = "最多" + Singleton<AllianceModule>.Ins.MaxLength_BoardText() + "字";
		Assert.Equal(_maxCount + "（目前0字）", Child(_board, "Text_tip").GetComponent<Text>().text);
		Child(_board, "Bg_content_post").GetComponent<InputField>().text = "news";
		Assert.Equal(_maxCount + "（目前4字）", Child(_board, "Text_tip").GetComponent<Text>().text);
		Click(Child(_board, "Btn_back"));
		// Donations and mining are left, so their buttons show a dot.
		Assert.True(Child(Child(_domain, "Btn_donate").transform, "NewTip").activeSelf);
		Assert.True(Child(Child(_domain, "Btn_pit").transform, "NewTip").activeSelf);
		Assert.False(Child(Child(_domain, "Btn_Box").transform, "NewTip").activeSelf);

		// The lobby lists the members with their vocation.
		Click(Child(_domain, "Btn_lobby"));
		Alliance_SubUI_Lobby _lobby = FindView<Alliance_SubUI_Lobby>();
		Assert.Equal(new[] { "Leader", "Member" }, _lobby.GetComponentsInChildren<Transform>().Where(x => x.name == "Text_Vocation").Select(x => x.GetComponent<Text>().text));
		Assert.Equal("hello", Child(_lobby, "Text_Board").GetComponent<Text>().text);
		Click(Child(UnityEngine.Object.FindObjectOfType<Alliance_MainUI>(), "Return_Btn"));

		AddItem(RPS_Const.COINS_ID, 5000);
		Click(Child(_domain, "Btn_donate"));
		Alliance_SubUI_Donate _donate = FindView<Alliance_SubUI_Donate>();
		Click(Child(Child(_donate, "Donate_List").transform, "Btn_Donate"));
		Assert.Equal(692000001, Sent<AllianceDonatePacket>().donateID);
		AllianceDonateRes _res = new AllianceDonateRes { errorCode = 0, remainDonateCount = 0, exp = 320 };
		_res.costList.Add(Items(RPS_Const.COINS_ID, 4000));
		_res.getList.Add(Items(RPS_Const.DIAMOND_ID, 5));
		ServerAnswers(_res);

		Assert.Equal(4000, Amount(RPS_Const.COINS_ID));
		Assert.Equal(5, Amount(RPS_Const.DIAMOND_ID));
		Assert.Equal(0, _domain.GetRemainCount_Donate());
		// 320 exp reaches level 3 (300).
		Assert.Equal(3, _domain.AllianceLV);
		Assert.False(Child(Child(_domain, "Btn_donate").transform, "NewTip").activeSelf);

		// With none left, another donation is not sent.
		Click(Child(Child(_donate, "Donate_List").transform, "Btn_Donate"));
		NothingSent();
	}

	static bool[] PitsBeingMined(Alliance_SubUI_Pit iPit)
	{
		return Child(iPit, "Pit_List").GetComponentsInChildren<Transform>(true).Where(x => x.name == "Mining").Select(x => x.gameObject.activeSelf).ToArray();
	}

	[Fact]
	public void Alliance_MinePit_AndBonusBox_FollowTheRemainingCounts()
	{
		Alliance_SubUI_Domain _domain = OpenMyAlliance();

		Click(Child(_domain, "Btn_pit"));
		AlliancePitRes _pitState = new AlliancePitRes { remainMiningCount = 1 };
		_pitState.miningPitList.Add(2);
		ServerAnswers(_pitState);
		Alliance_SubUI_Pit _pit = FindView<Alliance_SubUI_Pit>();
		Assert.Equal(new[] { false, true, false }, PitsBeingMined(_pit));
		Assert.False(Child(Child(_domain, "Btn_pit").transform, "NewTip").activeSelf);

		Click(Child(_pit, "Pit_List").GetComponentsInChildren<Transform>(true).Where(x => x.name == "Btn_Mining").First().gameObject);
		Assert.Equal(1, Sent<AllianceMiningPacket>().pitNumber);
		AllianceMiningRes _mined = new AllianceMiningRes { errorCode = 0, remainMiningCount = 0 };
		_mined.miningPitList.AddRange(new[] { 1, 2 });
		_mined.getList.Add(Items(RPS_Const.COINS_ID, 10));
		ServerAnswers(_mined);
		Assert.Equal(new[] { true, true, false }, PitsBeingMined(_pit));
		Assert.Equal(10, Amount(RPS_Const.COINS_ID));
		// No mining left: a click sends nothing.
		Click(Child(_pit, "Pit_List").GetComponentsInChildren<Transform>(true).Where(x => x.name == "Btn_Mining").Last().gameObject);
		NothingSent();
		// Back on the domain, my alliance is asked for again.
		Click(Child(UnityEngine.Object.FindObjectOfType<Alliance_MainUI>(), "Return_Btn"));
		Assert.IsType<AllianceDomainPacket>(Sent<AllianceDomainPacket>());
		ServerAnswers(new AllianceDomainRes { myAlliance = AllianceRow(21, "Mine", 12, 1), remainSendBoxCount = 1 });
		ServerAnswers(new AllianceLobbyRes { myAlliance = AllianceRow(21, "Mine", 12, 1) });

		// A member sent a box: its button shows a dot until the boxes are seen.
		ServerSends(new RootPacket { packetID = (int)ePacketFormat_RPS.BC_Alliance, AllianceBC = new AllianceBC { type = (int)AllianceModule.eState.HaveBox } });
		Assert.True(Child(Child(_domain, "Btn_Box").transform, "NewTip").activeSelf);
		Click(Child(_domain, "Btn_Box"));
		AllianceBoxListRes _boxes = new AllianceBoxListRes();
		_boxes.boxList.Add(new AllianceBoxClass { boxSid = 31, boxDataID = 693000001, senderName = "P8", isOpened = false });
		_boxes.boxList.Add(new AllianceBoxClass { boxSid = 32, boxDataID = 693000001, senderName = "P9", isOpened = true });
		ServerAnswers(_boxes);
		Alliance_SubUI_Box _box = FindView<Alliance_SubUI_Box>();
		Assert.False(Child(Child(_domain, "Btn_Box").transform, "NewTip").activeSelf);
		GameObject[] _open = Child(_box, "Box_List").GetComponentsInChildren<Transform>(true).Where(x => x.name == "Btn_Open").Select(x => x.gameObject).ToArray();
		Assert.Equal(new[] { true, false }, _open.Select(x => x.activeSelf));

		Click(_open[0]);
		Assert.Equal(31, Sent<AllianceBoxOpenPacket>().boxSid);
		AllianceBoxOpenRes _opened = new AllianceBoxOpenRes { errorCode = 0 };
		_opened.getList.Add(Items(RPS_Const.DIAMOND_ID, 20));
		ServerAnswers(_opened);
		Assert.False(_open[0].activeSelf);
		Assert.Equal(20, Amount(RPS_Const.DIAMOND_ID));

		// One box may be sent today; after sending the domain and the list are asked for again.
		Assert.True(Child(_box, "Btn_Send").activeSelf);
		Click(Child(_box, "Btn_Send"));
		ServerAnswers(new AllianceBoxSendRes { errorCode = 0 });
		Assert.False(Sent<AllianceDomainPacket>().isEnterFromHomepage);
		ServerAnswers(new AllianceDomainRes { myAlliance = AllianceRow(21, "Mine", 12, 1), remainSendBoxCount = 0 });
		ServerAnswers(_boxes);
		Assert.False(Child(_box, "Btn_Send").activeSelf);
	}

	static string[] ShownRankNames(Alliance_SubUI_Rank iRank)
	{
		EngineRunner.RunFrame();
		return Child(iRank, "Rank_List").GetComponentsInChildren<Transform>(false).Where(x => x.name == "Text_PlayerName").Select(x => x.GetComponent<Text>().text).ToArray();
	}

	[Fact]
	public void Alliance_RankBoards_AndTheRecruitSetting()
	{
		Alliance_SubUI_Domain _domain = OpenMyAlliance();

		// The rank opens on my alliance's contributions, with my own row from the member list.
		Click(Child(_domain, "Btn_rank"));
		Alliance_SubUI_Rank _rank = FindView<Alliance_SubUI_Rank>();
		Assert.Equal((int)AllianceNetWorkModule.RankBoardReq.eRank.Member, Sent<AllianceRankPacket>().rankType);
		AllianceRankRes _members = new AllianceRankRes();
		_members.memberList.Add(new AllianceMemberClass { playerID = const_PlayerID, donateValue = 50, rank = 1, iconClass = new IconClass { accNickName = "Me" } });
		ServerAnswers(_members);
		Assert.Equal(new[] { "Me" }, ShownRankNames(_rank));
		Assert.Equal("50", Child(Child(_rank, "Rank_box_MyRankInfo").transform, "Text_Value").GetComponent<Text>().text);

		Click(Child(_rank, "Btn_Toggle2"));
		Assert.Equal((int)AllianceNetWorkModule.RankBoardReq.eRank.Alliance, Sent<AllianceRankPacket>().rankType);
		AllianceRankRes _alliances = new AllianceRankRes { myAlliance = new AllianceRankClass { name = "Mine", exp = 150, rank = 2, badgeID = 694000004 } };
		_alliances.rankList.Add(new AllianceRankClass { name = "Top", exp = 900, rank = 1, badgeID = 694000001 });
		_alliances.rankList.Add(new AllianceRankClass { name = "Mine", exp = 150, rank = 2, badgeID = 694000004 });
		ServerAnswers(_alliances);
		Assert.Equal(new[] { "Top", "Mine" }, ShownRankNames(_rank));
		Assert.Equal("150", Child(Child(_rank, "Rank_box_MyRankInfo").transform, "Text_Value").GetComponent<Text>().text);
		// The contributions were kept: going back asks nothing.
		Click(Child(_rank, "Btn_Toggle1"));
		NothingSent();
		Assert.Equal(new[] { "Me" }, ShownRankNames(_rank));
		Click(Child(UnityEngine.Object.FindObjectOfType<Alliance_MainUI>(), "Return_Btn"));
		ServerAnswers(new AllianceDomainRes { myAlliance = AllianceRow(21, "Mine", 12, 1) });
		ServerAnswers(new AllianceLobbyRes { myAlliance = AllianceRow(21, "Mine", 12, 1) });

		// Recruiting: the level is kept between the join limit (2) and the level cap (3).
		Click(Child(_domain, "Btn_lobby"));
		Alliance_SubUI_Lobby _lobby = FindView<Alliance_SubUI_Lobby>();
		Click(Child(_lobby, "Btn_Recruit"));
		Alliance_SubUI_Recruit _recruit = FindView<Alliance_SubUI_Recruit>();
		Click(Child(_recruit, "Less_btn"));
		Assert.Equal("2", Child(_recruit, "Text_number").GetComponent<Text>().text);
		Click(Child(_recruit, "plus_btn"));
		Click(Child(_recruit, "plus_btn"));
		Assert.Equal("3", Child(_recruit, "Text_number").GetComponent<Text>().text);
		Click(Child(Child(_recruit, "prohibit").transform, "Btn"));
		Click(Child(_recruit, "Confirm_btn"));
		Assert.Equal((int)AllianceNetWorkModule.RecruitReq.eType.BanRecruit, Sent<AllianceRecruitPacket>().recruitCondition);
		Assert.Equal(3, Sent<AllianceRecruitPacket>().recruitLv);
		ServerAnswers(new AllianceRecruitRes { errorCode = 0 });
		Assert.False(_recruit.gameObject.activeSelf);
		Assert.Equal(AllianceNetWorkModule.RecruitReq.eType.BanRecruit, _lobby.RecruitReq.euType);
		Assert.Equal(3, _lobby.RecruitReq.LimitLv);
		// A closed alliance takes no applications.
		Assert.False(_domain.MyAlliance.IsCanApply());
	}

	[Fact]
	public void Alliance_KickedOut_LeavesTheSystem_AndTheOtherSystemsAskForMyAlliance()
	{
		OpenMyAlliance();
		ServerSends(new RootPacket { packetID = (int)ePacketFormat_RPS.BC_Alliance, AllianceBC = new AllianceBC { type = (int)AllianceModule.eState.BeKickOut } });
		Assert.False(Singleton<AllianceModule>.Ins.IsJoinAlliance);
		Assert.Empty(Singleton<AllianceNetWorkModule>.Ins.GetLzt_Member());
		// The alliance view tells the player and closes on OK.
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Global_TextDialog_UIView>());

		// The account page asks the (virtual) server for my alliance: badge 694000004.
		bool _isAnswered = false;
		Singleton<AllianceNetWorkModule>.Ins.RequestAllianceDataToOtherSysPacket(() => _isAnswered = true);
		WaitFor(() => _isAnswered);
		Assert.True(Singleton<AllianceModule>.Ins.IsJoinAlliance);
		Assert.Equal(50001, Singleton<AllianceModule>.Ins.AllianceSID);
		Assert.Equal("Badge_04", Singleton<AllianceModule>.Ins.Badge.Resource);
	}
	#endregion

	#region PvP
	/// <summary>
	/// The home page's coliseum button (logged in from the login page with the arena's teams, unless
	/// the home is up) opens the coliseum, which asks for its counts.
	/// </summary>
	static Coliseum_UIView OpenColiseum()
	{
		Home_UIView _home = UnityEngine.Object.FindObjectOfType<Home_UIView>() ?? LogInFromTheLoginPage(null, null, ArenaTeams);
		Click(Child(_home, "Fight_Btn"));
		ServerAnswers<ColiseumCountPacket>(new ColiseumCountRes());
		return View<Coliseum_UIView>();
	}

	/// <summary>Bern, who falls to Aria.</summary>
	static RoleClass Opponent()
	{
		return new RoleClass { roleSid = 9001, roleID = 130000011, roleStar = 1, skillsLV = new SkillClass() };
	}

	/// <summary>
	/// The team screen of a challenge: its start (paid, no free challenge left) asks for the fight,
	/// the server answers iChallenge, and the battle with the opponent's team runs until Bern falls.
	/// Returns the challenge sent.
	/// </summary>
	static TPacket FightFromTheTeamScreen<TPacket>(object iChallenge) where TPacket : class
	{
		CharacterGrowth_Steam_UIView _team = View<CharacterGrowth_Steam_UIView>();
		EngineRunner.RunFor(1f);
		Click(Child(_team, "PVP_Money_Btn"));
		TPacket _sent = ServerAnswers<TPacket>(iChallenge);
		BattleCenter _bc = Singleton<BattleCenter>.Ins;
		Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.Fighting, 30f));
		Assert.True(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Battle_PVPUIView)));
		Assert.Equal(130000011, BattleTests.OnlyActor(eTargetTeam.Them).memberData.RoleMain.RoleMainID);
		Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.AfterBattle, 60f));
		Assert.True(_bc.WinTheBattle);
		return _sent;
	}

	static string[] Texts(GameObject iRoot, string iName)
	{
		EngineRunner.RunFrame();
		return iRoot.GetComponentsInChildren<Transform>(false).Where(x => x.name == iName).Select(x => x.GetComponent<Text>().text).ToArray();
	}

	[Fact]
	public void PvP_Homepage_Reports_AndAChallengeWithItsScore()
	{
		Coliseum_UIView _coliseum = OpenColiseum();
		Click(Child(_coliseum, "bounce_Btn02"));
		Assert.IsType<PvPHomepagePacket>(Sent<PvPHomepagePacket>());
		ServerAnswers(new PvPHomepageRes { rank = 12, score = 340, remainCount = 0 });
		PvP_MainUI _pvp = View<PvP_MainUI>();
		Assert.Equal("340", Child(_pvp, "Text_Score").GetComponent<Text>().text);
		Assert.Equal("12", Child(_pvp, "Text_Rank").GetComponent<Text>().text);
		// No free challenge left: a fight costs the arena's price.
		int _cost;
		Assert.True(Singleton<PvPNetWorkModule>.Ins.IsNeedBuyCountToStartFight(out _cost));
		Assert.Equal(50, _cost);

		Click(Child(_pvp, "Btn_Report"));
		PvPBattleReportRes _reports = new PvPBattleReportRes();
		_reports.reportList.Add(new PvPReportClass { isWin = true, fightingPower = 900, iconClass = new IconClass { accNickName = "P8" } });
		_reports.reportList.Add(new PvPReportClass { isWin = false, fightingPower = 1200, iconClass = new IconClass { accNickName = "P9" } });
		ServerAnswers(_reports);
		Global_MainUI_BattleReport _reportView = View<Global_MainUI_BattleReport>();
		Assert.Equal(new[] { "P8", "P9" }, Texts(_reportView.gameObject, "ReportName_Text"));

		// The challenge from the team screen pays with diamonds, gets the opponent's team and the
		// fight's token, and fights.
		AddItem(RPS_Const.DIAMOND_ID, 100);
		Click(Child(_pvp, "Btn_Challenge"));
		PvPChallengeRes _challenge = new PvPChallengeRes { errorCode = 0, remainCount = 0, token = 77 };
		_challenge.costList.Add(Items(RPS_Const.DIAMOND_ID, 50));
		_challenge.opponentTeam.Add(Opponent());
		FightFromTheTeamScreen<PvPChallengePacket>(_challenge);
		Assert.Equal(50, Amount(RPS_Const.DIAMOND_ID));

		// The won fight's result goes with that token, and the result shows the win's score.
		PvPChallengeScorePacket _score = ServerAnswers<PvPChallengeScorePacket>(new PvPChallengeScoreRes { errorCode = 0 }, 15f);
		Assert.Equal(77, _score.fightToken);
		Assert.Equal(1, _score.winLose);
		PVP_BattleResult_UIView _result = View<PVP_BattleResult_UIView>();
		Assert.Equal("30", Child(_result, "Text_Score").GetComponent<Text>().text);
	}

	static WuDouPlayerClass WuDouPlayer(int iPlayerID, int iRank)
	{
		return new WuDouPlayerClass { playerID = iPlayerID, rank = iRank, fightingPower = 1000 - iRank, iconClass = new IconClass { accNickName = "P" + iPlayerID }, serverName = "S1" };
	}

	/// <summary>From the coliseum into Wu Dou: the homepage, then the challenge list with my rank.</summary>
	static WuDouPvP_MainUI EnterWuDouStage(int iMyRank)
	{
		Coliseum_UIView _coliseum = OpenColiseum();
		// last week's board as the prefab holds it (prefabs are not written): three rows
		Transform _lastWeekRows = ((GameObject)Resources.Load("UI/WuDouPVP_MainUI")).transform.Find("content_copy");
		for (int i = 0; i < 3; i++) { _lastWeekRows.GetChild(i); }
		Click(Child(_coliseum, "bounce_Btn03"));
		WuDouHomepageRes _home = new WuDouHomepageRes { myRank = iMyRank, remainCount = 0, buyCount = 1, buyCost = 20 };
		_home.topPlayerList.Add(WuDouPlayer(31, 1));
		_home.topPlayerList.Add(WuDouPlayer(32, 2));
		_home.lastWeekRankList.Add(WuDouPlayer(31, 1));
		_home.lastWeekRankList.Add(WuDouPlayer(32, 2));
		ServerAnswers(_home);
		WuDouPvP_MainUI _wuDou = View<WuDouPvP_MainUI>();

		Click(Child(_wuDou, "Btn_PVP"));
		WuDouPlayerListRes _list = new WuDouPlayerListRes { myRank = iMyRank };
		_list.challengeList.Add(WuDouPlayer(41, iMyRank - 1));
		_list.challengeList.Add(WuDouPlayer(42, iMyRank - 2));
		ServerAnswers(_list);
		return _wuDou;
	}

	static void LeaveWuDou()
	{
		Singleton<UIViewStackModule>.Ins.Call_DirectlyDestroyUI(new List<Type> { typeof(WuDouPvP_MainUI), typeof(Coliseum_UIView) });
		EngineRunner.RunFor(0.2f);
	}

	[Fact]
	public void WuDou_ChallengeList_RankRewards_AndAChallengeWithItsRank()
	{
		WuDouPvP_MainUI _wuDou = EnterWuDouStage(8);
		// Last week's two players fill the first two rows; the third row is hidden.
		GameObject _lastWeek = Child(_wuDou, "content_copy");
		Assert.Equal(new[] { "P31", "P32" }, Texts(_lastWeek, "PlayerName_Text"));
		Assert.False(_lastWeek.transform.GetChild(2).gameObject.activeSelf);
		GameObject _stage = Child(_wuDou, "PVP_SubUI_Home");
		Assert.Equal(new[] { "P41", "P42" }, Texts(_stage, "PlayerName_Text"));
		Assert.Equal("8", Child(_stage.transform, "Text_MyRank").GetComponent<Text>().text);
		// The first visit shows no rank drop.
		Assert.False(Child(_wuDou, "Rank_down").activeSelf);
		int _cost;
		Assert.True(Singleton<WuDouPvPNetWorkModule>.Ins.IsNeedBuyCountToStartFight(out _cost));
		Assert.Equal(20, _cost);

		// The rank rewards: the top players and one row per rank range.
		Click(Child(_wuDou, "Btn_Rank"));
		WuDouPVP_MainUI_RankBonus _bonus = View<WuDouPVP_MainUI_RankBonus>();
		Assert.Equal(new[] { "P31", "P32" }, Texts(_bonus.gameObject, "PlayerName_Text"));
		Assert.Equal(new[] { "1", "2~10" }, Texts(_bonus.gameObject, "Text_Rank"));

		// A challenge of the player ranked 7 from the team screen, won: the result shows the new
		// rank and the climb.
		Click(Child(_stage.transform, "Btn_Challenge"));
		WuDouChallengeRes _challenge = new WuDouChallengeRes { errorCode = 0, token = 88 };
		_challenge.opponentTeam.Add(Opponent());
		Assert.Equal(41, FightFromTheTeamScreen<WuDouChallengePacket>(_challenge).targetPlayerID);
		Assert.Equal(88, ServerAnswers<WuDouResultPacket>(new WuDouResultRes { errorCode = 0, myRank = 7 }, 15f).fightToken);
		PVP_BattleResult_UIView _result = View<PVP_BattleResult_UIView>();
		Assert.Equal("7", Child(_result, "Text_Rank").GetComponent<Text>().text);
		Assert.Equal("+1", Child(_result, "Text_RankDiff").GetComponent<Text>().text);
	}

	[Fact]
	public void WuDou_BeatenWhileAway_ShowsTheRankDrop_OnTheNextVisit()
	{
		EnterWuDouStage(8);
		LeaveWuDou();
		// Another player took my place; I come back from the coliseum.
		ServerSends(new RootPacket { packetID = (int)ePacketFormat_RPS.BC_PVPWD_MarQuee });
		WuDouPvP_MainUI _wuDou = EnterWuDouStage(12);
		GameObject _rankDown = Child(_wuDou, "Rank_down");
		Assert.True(_rankDown.activeSelf);
		Assert.Equal("8", Child(_rankDown.transform, "RankNumberOld_Text").GetComponent<Text>().text);
		Assert.Equal("12", Child(_rankDown.transform, "RankNumberNew_Text").GetComponent<Text>().text);
	}
	#endregion

	#region Friends
	static FriendClass Friend(int iPlayerID, string iName, long iLastLogin, int iLv)
	{
		return new FriendClass { playerID = iPlayerID, name = iName, last_login_time = iLastLogin, player_lv = iLv, icon = new IconClass { accNickName = iName } };
	}

	[Fact]
	public void Friends_ListedLastSeenFirst_DeletedOrChattedWith()
	{
		TapAtHome("Friend_Btn");
		FriendListRes _list = new FriendListRes();
		_list.friendList.Add(Friend(8, "Old", 1000, 9));
		_list.friendList.Add(Friend(9, "New", 5000, 1));
		_list.friendList.Add(Friend(10, "SameTimeHigherLv", 1000, 20));
		ServerAnswers(_list);
		Friend_MainUI _friends = View<Friend_MainUI>();
		Assert.Equal(new[] { "New", "SameTimeHigherLv", "Old" }, Texts(_friends.gameObject, "name_Text"));

		// Deleting asks the server, then the list again.
		GameObject _oldRow = _friends.GetComponentsInChildren<Transform>().First(x => x.name == "name_Text" && x.GetComponent<Text>().text == "Old").parent.gameObject;
		Click(Child(_oldRow.transform, "Btn_Delete"));
		Click(Child(FindView<Global_TextDialog_UIView>(), "Btn_ok"));
		Assert.Equal(8, Sent<DeleteFriendPacket>().playerID);
		ServerAnswers(new DeleteFriendRes { errorCode = 0 });
		Assert.IsType<FriendListPacket>(Sent<FriendListPacket>());

		// Chatting opens the private channel with that friend.
		GameObject _newRow = _friends.GetComponentsInChildren<Transform>().First(x => x.name == "name_Text" && x.GetComponent<Text>().text == "New").parent.gameObject;
		Click(Child(_newRow.transform, "Btn_Chat"));
		View<Chatroom_UIView>();
		Assert.Equal(ChatroomModule.eChatChannelType.Private, Singleton<ChatroomModule>.Ins.m_nowChannelType);
		Assert.Equal(9, Singleton<ChatroomModule>.Ins.m_nowPrivatePlayerID);
	}

	[Fact]
	public void Friends_InvitedToEat_GiveTheMealsReward_AndTheMealTimeIsUsedUp()
	{
		Home_UIView _home = LogInFromTheLoginPage(null, null, iLogin => iLogin.itemInitClass.AddRange(Items(RPS_Const.DIAMOND_ID, 100).itemList));
		// Login put the player in the first meal time (eventDeadlineID 1).
		Singleton<UIPreferecneModule>.Ins.BBQStatic = 1;
		Singleton<UIPreferecneModule>.Ins.SetNowIsEatBBQTime();
		Click(Child(_home, "Activity_Btn"));
		// The Virtual Server answers the friend list (ten friends).
		BBQSystemMain_UIView _bbq = FindView<BBQSystemMain_UIView>();
		EngineRunner.RunFor(0.5f);

		// Invite all fills the four friend seats.
		Click(Child(_bbq, "Btn_invitation_on"));
		EngineRunner.RunFor(0.5f);
		Click(Child(_bbq, "Btn_Eat"));
		BBQFriendsPacket _eat = Sent<BBQFriendsPacket>();
		Assert.Equal(4, _eat.bbqFriendList.Distinct().Count());
		// The menu for a table of five.
		Assert.Equal(696000005, _eat.menuID);
		EngineRunner.RunFor(0.5f);

		// Eaten: the next meal time is the second, and this one is used up.
		Assert.Equal(-2, Singleton<UIPreferecneModule>.Ins.BBQStatic);
		Assert.False(Child(_bbq, "Btn_Eat").activeSelf);
		// The Virtual Server's meal gives 5000 coins.
		Assert.Equal(5000, Amount(RPS_Const.COINS_ID));
	}
	#endregion

	#region Ranking
	static GetRankingRes Ranking(RankingClass iMine, params RankingClass[] iRows)
	{
		GetRankingRes _res = new GetRankingRes { myRank = iMine };
		_res.rankList.AddRange(iRows);
		return _res;
	}

	[Fact]
	public void Ranking_OpensOnTeamPower_AndThePagesAskTheirOwnBoard()
	{
		TapAtHome("Ranking_Btn");
		Assert.Equal((int)eRankType.TeamPower, Sent<GetRankingPacket>().rankType);
		ServerAnswers(Ranking(
			new RankingClass { ranking = 30, value = 100, iconClass = new IconClass { accNickName = "Me" } },
			new RankingClass { ranking = 1, value = 900, iconClass = new IconClass { accNickName = "P8" } },
			new RankingClass { ranking = 2, value = 800, iconClass = new IconClass { accNickName = "P9" } }));
		Ranking_UIView _rank = View<Ranking_UIView>();
		Assert.Equal(new[] { "P8", "P9" }, Texts(Child(_rank, "Rank_List"), "Text_PlayerName"));
		Assert.Equal("Me", Child(Child(_rank, "Rank_box_MyRankInfo").transform, "Text_PlayerName").GetComponent<Text>().text);

		// The alliance page lists alliances by name; I am in none.
		Click(Child(_rank, "Btn_Alliance"));
		Assert.Equal((int)eRankType.Alliance, Sent<GetRankingPacket>().rankType);
		ServerAnswers(Ranking(null,
			new RankingClass { ranking = 1, value = 25, allianceName = "Top", allianceBadgeID = 694000001 }));
		Assert.Equal(new[] { "Top" }, Texts(Child(_rank, "Rank_List"), "Text_PlayerName"));
		Assert.False(Child(_rank, "Rank_box_MyRankInfo").activeSelf);
	}
	#endregion

	#region Goddess
	[Fact]
	public void Goddess_ExpAndMood_RaiseTheLevelAndTheBuff()
	{
		Click(Child(LogInFromTheLoginPage(), "Goddess_Btn"));
		ServerAnswers<GetGoddessExpPacket>(new GetGoddessExpRes { goddessExp = 150 });
		Goddess_UIView _goddess = View<Goddess_UIView>();
		GoddessModule _module = Singleton<GoddessModule>.Ins;
		// 150 exp: past level 1's 100, so level 2 with 50 of its 200.
		Assert.Equal(2, _module.GoddessLV);
		Assert.Equal(50, _module.expCurrent);
		Assert.Equal(200, _module.expRequire);

		Click(Child(_goddess, "Btn_Exp"));
		Assert.Equal((int)eGoddessExpType.one, Sent<UpGoddessExpPacket>().actionType);
		UpGoddessExpRes _exp = new UpGoddessExpRes { errorCode = 0, goddessExp = 320 };
		ServerAnswers(_exp);
		// level 3 of the cap's 4: 20 of its 300
		Assert.Equal(3, _module.GoddessLV);
		Assert.Equal(20, _module.expCurrent);
		Assert.Equal(300, _module.expRequire);
		// A refused raise keeps the experience.
		Click(Child(_goddess, "Btn_AutoExp"));
		Assert.Equal((int)eGoddessExpType.auto, Sent<UpGoddessExpPacket>().actionType);
		ServerAnswers(new UpGoddessExpRes { errorCode = -1, goddessExp = 999 });
		Assert.Equal(320, _module.GoddessExpSum);

		Assert.Equal(0, _module.GetGoddessMood().buffPercent);
		Click(Child(_goddess, "Btn_Mood"));
		ServerAnswers(new UpGoddessMoodRes { errorCode = 0, moodBuffCount = 2 });
		Assert.Equal(20, _module.GetGoddessMood().buffPercent);
		Assert.True(_module.isGetGoddessMoodMaximun());
		// At the top mood nothing more is asked.
		Click(Child(_goddess, "Btn_Mood"));
		NothingSent();
	}

	[Fact]
	public void Goddess_SummonsALockedForm_ThenChangesToIt()
	{
		// At login Aurora is in use; Luna was never summoned.
		Click(Child(LogInFromTheLoginPage(null, null, iLogin => iLogin.goddessInitClass.goddessStateClass.Add(new GoddessStateClass { goddessID = 697000001, goddessSid = 51, useState = (int)eGoddessState.useing })), "Goddess_Btn"));
		ServerAnswers<GetGoddessExpPacket>(new GetGoddessExpRes());
		Goddess_UIView _view = View<Goddess_UIView>();
		Goddess _aurora = Singleton<GoddessModule>.Ins.GetGoddess(697000001);
		Goddess _luna = Singleton<GoddessModule>.Ins.GetGoddess(697000002);

		// The form in use needs no summon.
		Assert.False(Child(_view, "Btn_Summon").activeSelf);
		Click(_view.GetComponentsInChildren<GoddessDataIcon>().First(x => x.GetGoddessData() == _luna).gameObject);
		Assert.True(Child(_view, "Btn_Summon").activeSelf);

		// A summon sends the table ID; the server gives the serial.
		Click(Child(_view, "Btn_Summon"));
		Assert.Equal((int)eGoddessActionType.summon, Sent<SummonGoddessPacket>().actionType);
		Assert.Equal(697000002, Sent<SummonGoddessPacket>().goddessSid);
		ServerAnswers(new SummonGoddessRes { errorCode = 0, goddessSid = 52 });
		Assert.Equal(eGoddessState.unlock, _luna.goddessState);

		// A change sends the serial; the old form is released.
		Click(Child(_view, "Btn_Summon"));
		Assert.Equal((int)eGoddessActionType.change, Sent<SummonGoddessPacket>().actionType);
		Assert.Equal(52, Sent<SummonGoddessPacket>().goddessSid);
		ServerAnswers(new SummonGoddessRes { errorCode = 1 });
		Assert.Equal(eGoddessState.useing, _luna.goddessState);
		Assert.Equal(eGoddessState.unlock, _aurora.goddessState);
		Assert.False(Child(_view, "Btn_Summon").activeSelf);
	}

	[Fact]
	public void GoddessWishPool_BuysStepByStep_UntilTheStepsRunOut()
	{
		TapAtHome("GoddessWish_Btn", iLogin => iLogin.itemInitClass.AddRange(Items(RPS_Const.DIAMOND_ID, 120).itemList));
		Assert.IsType<SyncGoddessWishPacket>(Sent<SyncGoddessWishPacket>());
		// The server counts the next purchase from 1.
		long _end = Utility.DateTimeToServerLong(Singleton<TimeModule>.Ins.ServerTime.AddDays(2));
		ServerAnswers(new SyncGoddessWishRes { poolId = 698000001, count = 1, endTime = _end });
		Global_MainUI_Goddess_Pool _pool = View<Global_MainUI_Goddess_Pool>();
		Assert.Equal("50", Child(_pool, "Text_Cost").GetComponent<Text>().text);
		Assert.Equal("2", Child(_pool, "Text_LastAmount").GetComponent<Text>().text);

		Click(Child(_pool, "Btn_Wish"));
		Assert.Equal(698000001, Sent<BuyGoddessWishRewardPacket>().poolId);
		BuyGoddessWishRewardRes _bought = new BuyGoddessWishRewardRes { errorCode = 0 };
		_bought.costList.Add(Items(RPS_Const.DIAMOND_ID, 70));
		ServerAnswers(_bought);
		Assert.Equal(70, Amount(RPS_Const.DIAMOND_ID));
		// The second step costs 100: not enough diamonds, nothing is asked.
		Assert.Equal("100", Child(_pool, "Text_Cost").GetComponent<Text>().text);
		Click(Child(_pool, "Btn_Wish"));
		NothingSent();
	}
	#endregion

	#region Experiment
	/// <summary>The lab's progress: section 701 with one try left, iMine my team's kept HP, no enemy HP kept.</summary>
	static ExperimentInfoRes ExperimentState(ExperimentTeamHpClass iMine)
	{
		return new ExperimentInfoRes { errorCode = 0, nowSectionID = 701, resetCount = 1, enemyTeamHp = new ExperimentTeamHpClass(), myTeamHp = iMine };
	}

	/// <summary>The lab view's challenge opens the team editor.</summary>
	static Experiment_Editor_UIView OpenExperimentEditor(Experiment_Main_UIView iMain)
	{
		Click(Child(iMain, "Btn_Challenge"));
		return View<Experiment_Editor_UIView>();
	}

	[Fact]
	public void Experiment_FromTheStagePage_TheTeamLeavesOutTheFallen_AndTheFightReachesItsResult()
	{
		// The home's adventure button asks for the lab's version, the week's sections, the progress
		// (my only role, Aria in her promoted form, fell in the last fight) and the day's area, and
		// opens the stage page; its lab opens the lab's view, which names the section.
		ExperimentTeamHpClass _fallen = new ExperimentTeamHpClass();
		_fallen.key.Add(const_AriaSid);
		_fallen.hpRate.Add(0);
		Click(Child(LogInFromTheLoginPage(null, null, _login => _login.roleInitClass[0].roleID = 130000002), "Adventure_Btn"));
		ServerAnswers<ExperimentVersionPacket>(new ExperimentVersionRes { systemStatic = true });
		ExperimentSectionListRes _week = new ExperimentSectionListRes();
		_week.sectionList.Add(new ExperimentSectionClass { sectionID = 701, lineupID = 701, buffID = 701 });
		ServerAnswers<ExperimentSectionListPacket>(_week);
		ServerAnswers<ExperimentInfoPacket>(ExperimentState(_fallen));
		GetAreaByDifficultyRes _today = new GetAreaByDifficultyRes();
		_today.areaStateList.Add(new AreaStateClass { areaID = 701 });
		ServerAnswers<GetAreaByDifficultyPacket>(_today);
		Click(Child(View<AdventureSystem_UIView>(), "Experiment"));
		ServerAnswers<ExperimentInfoPacket>(ExperimentState(_fallen));
		Experiment_Main_UIView _main = View<Experiment_Main_UIView>();
		Assert.Equal("進度：第1關", Child(_main, "Text_Section").GetComponent<Text>().text);

		// The fallen role is left out: the team starts empty and cannot fight.
		Experiment_Editor_UIView _editor = OpenExperimentEditor(_main);
		Click(Child(_editor, "Experiment_Btn"));
		NothingSent();

		// Back on the lab's view the progress is asked again: a new try keeps no HP, so the role is
		// in the team that is sent.
		Singleton<UIViewStackModule>.Ins.DesrtoyUI(_editor.gameObject);
		ServerAnswers<ExperimentInfoPacket>(ExperimentState(new ExperimentTeamHpClass()));
		Click(Child(OpenExperimentEditor(_main), "Experiment_Btn"));
		Assert.Equal(new[] { const_AriaSid }, Sent<ExperimentFightPacket>().roleSid);
		Assert.Equal(701, Sent<ExperimentFightPacket>().sectionID);
		ServerAnswers(new ExperimentFightRes { errorCode = 0, token = 44 });

		// Aria and the lineup's Bern, with no HP kept, fight whole until Bern falls.
		BattleCenter _bc = Singleton<BattleCenter>.Ins;
		Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.Fighting, 30f));
		Assert.True(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Battle_ExperimentUIView)));
		Actor _aria = BattleTests.OnlyActor(eTargetTeam.Our);
		Actor _bern = BattleTests.OnlyActor(eTargetTeam.Them);
		Assert.Equal(new[] { _aria.actorData.MaxHP, _bern.actorData.MaxHP }, new[] { _aria.actorData.Hp, _bern.actorData.Hp });
		Assert.True(EngineRunner.RunUntil(() => _bc.GetBattleState() == BattleState.AfterBattle, 60f));
		Assert.True(_bc.WinTheBattle);

		// The win goes with the fight's token; the result view shows the coins it gave.
		ExperimentFightingResultRes _won = new ExperimentFightingResultRes { errorCode = 0, nextSectionID = -1 };
		_won.rewardList.Add(Items(RPS_Const.COINS_ID, 100));
		ExperimentFightingResultPacket _result = ServerAnswers<ExperimentFightingResultPacket>(_won, 15f);
		Assert.Equal(new[] { 44, 1 }, new[] { _result.token, _result.win });
		Assert.Equal("100", Child(View<BattleResult_ExperimentUIView>(), "Text_Coin").GetComponent<Text>().text);
	}
	#endregion
}
