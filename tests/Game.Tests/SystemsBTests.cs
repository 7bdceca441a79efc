// Tests of the game systems (second half): the recommended gifts, the deposit activities, the dragon
// treasure, the soft update, the notice switch and the story takes, through their modules as the
// game calls them. Server replies come from the test's own listener on loopback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using com.teldatia.game.protobuf;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SystemsBTests
{
	const int const_FailSectionID = 990399;
	const int const_CountdownRecommendID = 990301; // countdown gift, 30 minutes, priority 1
	const int const_ChoiceRecommendID = 990302;    // choose-one gift, priority 5, offered again after 2 hours

	/// <summary>
	/// The test's side of a loopback connection: frames of a 4-byte big-endian length and the
	/// RootPacket as UTF-8 JSON, as the game server sends them.
	/// </summary>
	class LoopbackServer : IDisposable
	{
		readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
		TcpClient m_Client;
		NetworkStream m_Stream;

		public LoopbackServer() { m_Listener.Start(); }

		public int Port { get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

		public void Accept()
		{
			m_Client = m_Listener.AcceptTcpClient();
			m_Stream = m_Client.GetStream();
			m_Stream.ReadTimeout = 5000;
		}

		public RootPacket Read()
		{
			int _length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(ReadExactly(4), 0));
			return JsonConvert.DeserializeObject<RootPacket>(Encoding.UTF8.GetString(ReadExactly(_length)));
		}

		/// <summary>Answers iRequest with iReply under the request's ID + 1.</summary>
		public void Reply(RootPacket iRequest, RootPacket iReply)
		{
			iReply.packetID = iRequest.packetID + 1;
			byte[] _body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(iReply));
			m_Stream.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(_body.Length)), 0, 4);
			m_Stream.Write(_body, 0, _body.Length);
		}

		byte[] ReadExactly(int iCount)
		{
			byte[] _buffer = new byte[iCount];
			for (int _read = 0; _read < iCount;)
			{
				int _n = m_Stream.Read(_buffer, _read, iCount - _read);
				if (_n <= 0) throw new IOException("closed");
				_read += _n;
			}
			return _buffer;
		}

		public void Dispose()
		{
			if (m_Client != null) m_Client.Close();
			m_Listener.Stop();
		}
	}

	/// <summary>
	/// The first scene's root holds the start component, as the player makes it.
	/// </summary>
	static SystemsBTests()
	{
		SceneManager.sceneLoaded += (Scene iScene, LoadSceneMode iMode) =>
		{
			if (iScene.name == SceneModule.const_FirstSceneName && UnityEngine.Object.FindObjectOfType<DataModuleManager>() == null)
			{
				iScene.GetRootGameObjects()[0].AddComponent<DataModuleManager>();
			}
		};
	}

	/// <summary>
	/// Loads the settings tables as the game does after its start.
	/// </summary>
	static void LoadSettings()
	{
		float _progress = 0f;
		Singleton<SettingsModule>.Ins.StartCoroutine(Singleton<SettingsModule>.Ins.LoadAllSettings(iProgress => _progress = iProgress));
		Assert.True(EngineRunner.RunUntil(() => _progress == 1f, 30f));
	}

	/// <summary>
	/// Starts the game and logs in on the loopback server: its reply to the login carries the token,
	/// so the player's local records (PlayerPrefsModule) are kept from then on.
	/// </summary>
	static LoopbackServer StartAndLogin()
	{
		EngineRunner.Reset();
		LoadSettings();
		LoopbackServer _server = new LoopbackServer();
		bool? _isConnected = null;
		Singleton<NetWorkModule>.Ins.Connect("127.0.0.1", _server.Port, false, (iIsSuccess, iMessage) => _isConnected = iIsSuccess);
		_server.Accept();
		Assert.True(RunUntilReply(() => _isConnected != null));

		bool _isLogin = false;
		Singleton<NetWorkModule>.Ins.SendPacket(new LoginPacket(), iRes => _isLogin = true);
		RootPacket _login = _server.Read();
		_server.Reply(_login, new RootPacket() { LoginRes = new LoginRes() { playerInitClass = new PlayerInitClass() { playerID = 7, token = "token" } } });
		Assert.True(RunUntilReply(() => _isLogin));
		// the game counts as logged in from its third second on
		Assert.True(EngineRunner.RunUntil(() => GameProgressModule.IsLogin(), 5f));
		return _server;
	}

	/// <summary>
	/// Runs frames until iDone holds, for up to iSeconds of real time: replies on the socket come in
	/// on their own thread, so they need the time to arrive.
	/// </summary>
	static bool RunUntilReply(Func<bool> iDone, double iSeconds = 5)
	{
		System.Diagnostics.Stopwatch _watch = System.Diagnostics.Stopwatch.StartNew();
		while (!iDone())
		{
			if (_watch.Elapsed.TotalSeconds > iSeconds) return false;
			EngineRunner.RunFrame();
			System.Threading.Thread.Sleep(2);
		}
		return true;
	}

	static void SetServerTime(DateTime iServerTime)
	{
		Singleton<TimeModule>.Ins.SetServerTime(Utility.DateTimeToServerLong(iServerTime));
	}

	[Fact]
	public void Recommend_CountdownGift_RunsItsMinutes_AndIsTakenBackAtTheNextLogin()
	{
		using (StartAndLogin())
		{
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
	}

	[Fact]
	public void Recommend_FailedSection_OffersTheHighestPriority_OnlyAgainAfterItsWait_AndNotOnceBought()
	{
		using (StartAndLogin())
		{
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
	}

	[Fact]
	public void Recommend_SecondPromote_StartsWhenShown_ForTheSetHours()
	{
		using (StartAndLogin())
		{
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
	}

	[Fact]
	public void Recommend_RoleFromADraw_IsAFirstNewRoleOnlyOnce()
	{
		using (StartAndLogin())
		{
			RecommendModule _recommend = Singleton<RecommendModule>.Ins;
			_recommend.Initial();
			Assert.False(_recommend.IsFirstGetNewRole(130000001));

			_recommend.OnUseDrawMachine(eDrawPlane.SingleDraw, null, new List<RoleMain>() { new RoleMain(130000001) });
			Assert.False(_recommend.IsFirstGetNewRole(130000011));
			Assert.True(_recommend.IsFirstGetNewRole(130000001));
			Assert.False(_recommend.IsFirstGetNewRole(130000001));
		}
	}

	[Fact]
	public void NewIAP_GoalsFromTheServer_AreClaimable_UntilReceived()
	{
		using (LoopbackServer _server = StartAndLogin())
		{
			NewIAPModule _newIAP = Singleton<NewIAPModule>.Ins;
			bool _isLoaded = false;
			Singleton<NetWorkModule>.Ins.StartCoroutine(_newIAP.GetNewIAPDepositDataList(() => _isLoaded = true));

			// one request per deposit type, answered in turn
			for (int i = 0; i < 2; i++)
			{
				RootPacket _request = _server.Read();
				bool _isDeposit = _request.GetDepositMissionPacket.depositType == (int)eDepositType.NewIAPAccumulateDeposit;
				GetDepositMissionRes _res = new GetDepositMissionRes() { nowAmount = _isDeposit ? 500 : 0 };
				_res.receivedID.Add(11);
				_res.missionList.Add(new DepositMissionClass() { dc_id = 12, goalValue = 600 });
				_res.missionList.Add(new DepositMissionClass() { dc_id = 11, goalValue = 100 });
				_res.missionList.Add(new DepositMissionClass() { dc_id = 13, goalValue = 300 });
				_server.Reply(_request, new RootPacket() { GetDepositMissionRes = _res });
				int _count = i + 1;
				Assert.True(RunUntilReply(() => _newIAP.NewIAPDepositDataList.Count == _count));
				// the next type is asked for once this reply is in
				EngineRunner.RunFor(0.2f);
			}
			Assert.True(RunUntilReply(() => _isLoaded));

			NewIAPDepositData _deposit = _newIAP.GetNewIAPDepositDataByType(eDepositType.NewIAPAccumulateDeposit);
			Assert.Equal(500, _deposit.nowAmount);
			// goals in goal order; 300 is reached and not taken yet, 100 was taken, 600 is not reached
			Assert.Equal(new int[] { 11, 13, 12 }, _newIAP.GetNewIAPSettingsData(eDepositType.NewIAPAccumulateDeposit).ConvertAll(x => x.dc_id).ToArray());
			Assert.True(_newIAP.GetNewIAPDepositBtnState(_deposit, 11));
			Assert.True(_newIAP.CheckNewIAPCanReceiveByType(eDepositType.NewIAPAccumulateDeposit));
			Assert.False(_newIAP.CheckNewIAPCanReceiveByType(eDepositType.NewIAPAccumulateConsume));

			bool _isReceived = false;
			_newIAP.RequestNewIAPReceiveGiftPacket(eDepositType.NewIAPAccumulateDeposit, 13, () => _isReceived = true, () => { });
			RootPacket _receive = _server.Read();
			Assert.Equal(13, _receive.ReceiveDepositRewardPacket.dc_id);
			_server.Reply(_receive, new RootPacket() { ReceiveDepositRewardRes = new ReceiveDepositRewardRes() });
			Assert.True(RunUntilReply(() => _isReceived || _newIAP.GetNewIAPDepositBtnState(_deposit, 13)));

			Assert.True(_newIAP.GetNewIAPDepositBtnState(_deposit, 13));
			Assert.False(_newIAP.CheckNewIAPAllListCanReceive());

			// the deposit broadcast clears the data, so the activity fetches it again
			_newIAP.SetNewIAPDepositDataListClear();
			Assert.Null(_newIAP.GetNewIAPDepositDataByType(eDepositType.NewIAPAccumulateDeposit));
			Assert.Empty(_newIAP.GetNewIAPSettingsData(eDepositType.NewIAPAccumulateDeposit));
		}
	}

	[Fact]
	public void Dragon_ExtendedState_FollowsTheActivityEnd_AndTheNormalListIsReset()
	{
		EngineRunner.Reset();
		LoadSettings();
		DateTime _now = new DateTime(2024, 5, 1, 12, 0, 0);
		SetServerTime(_now);
		DragonModule _dragon = Singleton<DragonModule>.Ins;
		Assert.False(_dragon.checkExtendedState());

		Singleton<ActivityModule>.Ins.setSystemActivitiesList(new List<SystemActivitiesClass>()
		{
			new SystemActivitiesClass() { activityID = (int)eActivityType.DragonTreasure, endDateTime = Utility.DateTimeToServerLong(_now.AddHours(1)) },
		});
		Assert.Equal(Utility.DateTimeToServerLong(_now.AddHours(1)), _dragon.GetDragonActivityEndTime());
		Assert.False(_dragon.checkExtendedState());
		SetServerTime(_now.AddHours(1).AddSeconds(1));
		Assert.True(_dragon.checkExtendedState());

		_dragon.SetExchangeItemList(eDragonExchangeType.normal, new List<DragonExchangeClass>() { new DragonExchangeClass() { exchangeID = 1 } });
		_dragon.SetExchangeItemList(eDragonExchangeType.contribution, new List<DragonExchangeClass>() { new DragonExchangeClass() { exchangeID = 2 } });
		_dragon.SetExchangeStatus(eDragonExchangeType.normal, 1, eDragonExchangeStatus.haveExchange);
		Assert.Equal((int)eDragonExchangeStatus.haveExchange, _dragon.GetExchangeItemList(eDragonExchangeType.normal)[0].exchangeStatus);

		_dragon.RestNormalExchangeItemList();
		Assert.Empty(_dragon.GetExchangeItemList(eDragonExchangeType.normal));
		Assert.Single(_dragon.GetExchangeItemList(eDragonExchangeType.contribution));
	}

	[Fact]
	public void SoftUpdate_WithoutTheUpdateServer_NeedsNothing_AndTheLoginGoesOn()
	{
		EngineRunner.Reset();
		SoftUpdateModule _softUpdate = Singleton<SoftUpdateModule>.Ins;
		bool? _isNeedUpdate = null;
		long _size = -1;
		_softUpdate.IsNeedUpdate(RPS_ProjectSettings.GetSettings_SoftUpdateNodeID(), (iIsNeed, iSize) => { _isNeedUpdate = iIsNeed; _size = iSize; });
		Assert.True(EngineRunner.RunUntil(() => _isNeedUpdate != null, 5f));
		Assert.False(_isNeedUpdate.Value);
		Assert.Equal(0, _size);

		bool? _isCompleted = null;
		_softUpdate.DownloadAll(iIsCompleted => _isCompleted = iIsCompleted, iError => { }, iProgress => { });
		Assert.True(EngineRunner.RunUntil(() => _isCompleted != null, 5f));
		Assert.True(_isCompleted.Value);
		Assert.Equal(string.Empty, _softUpdate.CurrentVersion);
	}

	[Fact]
	public void Notification_SwitchedOffInTheAccountPage_StaysOffAtTheNextStart()
	{
		EngineRunner.Reset();
		// a player who chose the language before and switched the notices off in the account page
		LanguageModule.CurrentLanguageCodeEnum = eLanguageCode.zhtw;
		PlayerPrefsX.SetBoolArray(RPS_Const.SDK_Notify_Settings_Key, new bool[] { false });
		SceneManager.LoadScene(SceneModule.const_FirstSceneName);
		Assert.True(EngineRunner.RunUntil(() => Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Login_Main_UIView)), 30f));

		Assert.False(Singleton<NotificationModule>.Ins.Notifcation_State);
	}

	[Fact]
	public void Store_AdCooldown_IsOffUntilOneIsKept()
	{
		using (StartAndLogin())
		{
			StoreModule _store = Singleton<StoreModule>.Ins;
			// nothing kept yet (a player who never watched an ad)
			Assert.False(_store.IsAdCdTimeOn());

			Singleton<PlayerPrefsModule>.Ins.SetString("isAdCdTime", Utility.DateTimeToServerLong(Singleton<TimeModule>.Ins.ServerTime.AddMinutes(5)).ToString());
			Assert.True(_store.IsAdCdTimeOn());
			// an ad product sold out ends the cooldown
			Singleton<PlayerPrefsModule>.Ins.SetString("isAdCdTime", "0");
			Assert.False(_store.IsAdCdTimeOn());
		}
	}
}
