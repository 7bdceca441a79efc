// The tests' one start of the game. It does Unity's part as the player (player/Program.cs) does it:
// the code's fixed server addresses point at this machine (the game's own Virtual Server, loopback
// for the UDP log), and each load of the first scene ("Login", also the one after a game restart)
// gets a DataModuleManager on its root; a battle map's root holds its StartBattle, as the map's
// scene does. Then what the tests share: the login reply handed to LoginModule, the server's
// replies handed to NetWorkModule's own receive path, and taps on the views.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public static class GameStart
{
	/// <summary>The map of the stage's sections (StageSectionData.mapAssetID), also the home's scene.</summary>
	public const string const_MapScene = "s001_01";
	public const int const_PlayerID = 7;
	public const int const_AriaSid = 1001;
	public const int const_AccountID = 31;
	public const int const_ServerID = 2;

	[ModuleInitializer]
	internal static void SetUpThePlayersPart()
	{
		RPS_ProjectSettings.FirstConnect_SchedulerServer_Host = RPS_ProjectSettings.DefaultHost = ProjectSettings.IP_Port_HostList.Find(iHost => iHost.Name == "Virtual Server");
		RPS_ProjectSettings.UDP_LogServer_ip = "127.0.0.1";

		SceneManager.sceneLoaded += (Scene iScene, LoadSceneMode iMode) =>
		{
			if (iScene.name == SceneModule.const_FirstSceneName)
			{
				iScene.GetRootGameObjects()[0].AddComponent<DataModuleManager>();
			}
			if (iScene.name == const_MapScene)
			{
				iScene.GetRootGameObjects()[0].AddComponent<StartBattle>();
			}
		};
	}

	/// <summary>
	/// A fresh engine, the first scene loaded and its modules up (iSavedBeforeTheStart: what the
	/// device kept from earlier starts).
	/// </summary>
	public static void Start(Action iSavedBeforeTheStart = null)
	{
		EngineRunner.Reset();
		if (iSavedBeforeTheStart != null)
		{
			iSavedBeforeTheStart();
		}
		SceneManager.LoadScene(SceneModule.const_FirstSceneName);
		// the modules are up when the game opens its first view
		Assert.True(EngineRunner.RunUntil(() => Singleton<UIViewStackModule>.isSingletonExist() && Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Login_Main_LanguageChoose_UIView)), 30f));
	}

	public static void LoadSettings()
	{
		float _progress = 0f;
		DataModuleManager.Ins.CreateSettingsModule_and_LoadSettings(iProgress => _progress = iProgress);
		Assert.True(EngineRunner.RunUntil(() => _progress == 1f, 30f));
	}

	public static void ConnectToVirtualServer()
	{
		bool _isConnected = false;
		Singleton<NetWorkModule>.Ins.Connect(NetWorkModule.VirtualServer_IP, NetWorkModule.VirtualServer_Port, false, (iIsSuccess, iMessage) => _isConnected = iIsSuccess);
		Assert.True(_isConnected);
	}

	/// <summary>
	/// A new player's login reply: player 7 ("Me") at level 1 with the token, the energy's last
	/// recovery now; Aria (star 2, 400 exp) leads and stands alone in the PVE team in use.
	/// </summary>
	public static LoginRes NewPlayer()
	{
		RoleClass _aria = new RoleClass() { roleSid = const_AriaSid, roleID = 130000001, roleStar = 2, roleExp = 400, skillsLV = new SkillClass() };
		LoginRes _login = new LoginRes()
		{
			playerInitClass = new PlayerInitClass() { playerID = const_PlayerID, loginDays = 1, isTodayFristLogin = 1, token = "token" },
			myIconInfo = new IconClass() { accNickName = "Me", leaderRole = _aria },
			goddessInitClass = new GoddessClass(),
			energyRecoverTime = Utility.DateTimeToServerLong(Singleton<TimeModule>.Ins.ServerTime),
		};
		_login.roleInitClass.Add(_aria);
		_login.teamInitClass.Add(new TeamClass() { teamID = (int)TeamType.PVE1, teamUse = 1, rolesSid = new List<int>() { -1, const_AriaSid, -1, -1, -1 } });
		return _login;
	}

	/// <summary>
	/// Starts the game, loads the settings and logs in on the Virtual Server: the login reply
	/// (NewPlayer, then iMore) comes back through NetWorkModule with the token, and LoginModule fills
	/// the modules from it. The game counts as logged in from its third second on, so the player's
	/// local records (PlayerPrefsModule) are kept from the login on.
	/// </summary>
	public static void LogIn(Action<LoginRes> iMore = null)
	{
		Start();
		LoadSettings();
		ConnectToVirtualServer();
		LoginRes _login = NewPlayer();
		if (iMore != null)
		{
			iMore(_login);
		}
		Assert.True(EngineRunner.RunUntil(() => Time.time >= 3f, 5f));
		bool _isLogin = false;
		Singleton<NetWorkModule>.Ins.SendPacket(new LoginPacket(), iRootPacket =>
		{
			Singleton<LoginModule>.Ins.InitPlayerProperty(iRootPacket);
			_isLogin = true;
		});
		ServerAnswers(_login);
		WaitFor(() => _isLogin && GameProgressModule.IsLogin());
	}

	/// <summary>The bar above the views (currencies, chat bubble, return button), as Home_UIView opens it.</summary>
	public static Global_NoneStackUI_All_UIView OpenHomeBar()
	{
		Global_NoneStackUI_All_UIView _bar = null;
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_NoneStackUI_All_UIView>("Global_NoneStackUI_All", iView => _bar = iView);
		WaitFor(() => _bar != null);
		Singleton<Global_NoneStackUI_All_UIView>.InsertSingletonFromHierarchy<Global_NoneStackUI_All_UIView>();
		return _bar;
	}

	/// <summary>The server sends iPacket: it goes through NetWorkModule's own receive path.</summary>
	public static void ServerSends(RootPacket iPacket)
	{
		Singleton<NetWorkModule>.Ins.OnReceive_Virtual_RootPacket(iPacket);
		EngineRunner.RunFor(0.5f);
	}

	/// <summary>
	/// The server answers the waiting request with iReply, on the RootPacket property named after its
	/// class and under its packet ID. After the callback the RootPacket also carries the request.
	/// </summary>
	public static RootPacket ServerAnswers(object iReply)
	{
		RootPacket _root = new RootPacket() { packetID = (int)Enum.Parse(typeof(ePacketFormat_RPS), iReply.GetType().Name) };
		typeof(RootPacket).GetProperty(iReply.GetType().Name).SetValue(_root, iReply);
		ServerSends(_root);
		return _root;
	}

	/// <summary>Runs frames until a request of type T waits for its reply, answers it with iReply and returns the request.</summary>
	public static T ServerAnswers<T>(object iReply, float iMaxSeconds = 10f) where T : class
	{
		Assert.True(EngineRunner.RunUntil(() => IsWaiting() && Sent() is T, iMaxSeconds), "no " + typeof(T).Name + " was sent");
		T _sent = (T)Sent();
		ServerAnswers(iReply);
		return _sent;
	}

	/// <summary>The last request sent, answered or not.</summary>
	public static object Sent()
	{
		return typeof(NetWorkModule).GetField("m_lastSendSubPacket_WitchWaittingForRes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Singleton<NetWorkModule>.Ins);
	}

	public static T Sent<T>() where T : class
	{
		return Assert.IsType<T>(Sent());
	}

	/// <summary>True while a request waits for the server's reply.</summary>
	public static bool IsWaiting()
	{
		return (int)typeof(NetWorkModule).GetField("m_LastSendRequestID_waittingReturn", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Singleton<NetWorkModule>.Ins) != -1;
	}

	public static void NothingSent()
	{
		Assert.False(IsWaiting());
	}

	public static void WaitFor(Func<bool> iDone)
	{
		Assert.True(EngineRunner.RunUntil(iDone, 5f));
	}

	/// <summary>A tap: a toggle that the button's click event listens to turns on, a button is clicked.</summary>
	public static void Click(GameObject iButton)
	{
		BtnClickEvent _click = iButton.GetComponents<BtnClickEvent>().FirstOrDefault();
		if (_click != null && _click.toggle != null)
		{
			_click.toggle.isOn = true;
		}
		else
		{
			iButton.GetComponent<Button>().onClick.Invoke();
		}
		EngineRunner.RunFor(0.5f);
	}

	/// <summary>The child (at any depth, active or not) named iName.</summary>
	public static GameObject Child(Component iRoot, string iName)
	{
		return iRoot.GetComponentsInChildren<Transform>(true).First(iChild => iChild.name == iName).gameObject;
	}

	/// <summary>Items as the server gives them: pairs of item ID and the new amount in the bag.</summary>
	public static GetObjClass Items(params int[] iIDAndAmount)
	{
		GetObjClass _obj = new GetObjClass();
		for (int i = 0; i < iIDAndAmount.Length; i += 2)
		{
			_obj.itemList.Add(new ItemClass() { itemSid = iIDAndAmount[i], itemID = iIDAndAmount[i], itemAmount = iIDAndAmount[i + 1] });
		}
		return _obj;
	}

	public static int Amount(int iItemID)
	{
		return Singleton<ItemModule>.Ins.GetItem(iItemID).amount;
	}

	#region from the login page to the home
	public static bool IsOnTop(Type iView)
	{
		return Singleton<UIViewStackModule>.isSingletonExist() && Singleton<UIViewStackModule>.Ins.GetStackToppestMainUI() == iView;
	}

	public static bool ADialogSays(string iText)
	{
		foreach (Global_TextDialog_UIView _dialog in UnityEngine.Object.FindObjectsOfType<Global_TextDialog_UIView>())
		{
			foreach (Text _text in _dialog.GetComponentsInChildren<Text>(true))
			{
				if (_text.text == iText) { return true; }
			}
		}
		return false;
	}

	/// <summary>
	/// Starts the game with the language chosen at an earlier start (iSavedBeforeTheStart: what else
	/// the device kept): the login page comes up and sends the app-signature check.
	/// </summary>
	public static Login_Main_UIView OpenTheLoginPage(Action iSavedBeforeTheStart = null)
	{
		GameStart.Start(() =>
		{
			LanguageModule.CurrentLanguageCodeEnum = eLanguageCode.zhtw;
			if (iSavedBeforeTheStart != null) { iSavedBeforeTheStart(); }
		});
		Assert.True(EngineRunner.RunUntil(() => IsOnTop(typeof(Login_Main_UIView)), 30f));
		Assert.True(EngineRunner.RunUntil(() => Sent() is AndroidSignCheckPacket, 1f));
		return UnityEngine.Object.FindObjectOfType<Login_Main_UIView>();
	}

	/// <summary>
	/// The app-signature check never passes here (no app signature): the login page goes on from
	/// behind it, with iAccount as the last account that logged in on this device.
	/// </summary>
	public static Login_Main_UIView OpenTheLoginPage_BehindTheSignatureCheck(AccountRecordInfo iAccount, Action iSavedBeforeTheStart = null)
	{
		Login_Main_UIView _loginView = OpenTheLoginPage(iSavedBeforeTheStart);
		Singleton<AccountModule>.Ins.SetLastSuccess_AccLogin_AccountInfo(iAccount);
		typeof(Login_Main_UIView).GetMethod("Progress_VersionCheckServer_SetDefaultIP_Port", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_loginView, null);
		EngineRunner.RunFor(0.5f);
		return _loginView;
	}

	public static AccountRecordInfo Tester { get { return new AccountRecordInfo() { AccountType = eAccountType.TestAccount, TeldatiaWebLoginAccountName = "tester" }; } }

	/// <summary>
	/// The scheduler's version check: the game server is the Virtual Server; every function is on.
	/// </summary>
	public static void VersionCheckPasses()
	{
		RootPacket _version = new RootPacket() { packetID = (int)ePacketFormat_RPS.VersionControlServerRes };
		_version.VersionControlServerRes = new VersionControlServerRes() { serverIP = NetWorkModule.VirtualServer_IP, serverPort = NetWorkModule.VirtualServer_Port, jsonInfo = "{}", settingsNodeId = -1, artNodeId = -1, translationNodeId = -1 };
		_version.CheckFunctionStateRes = new CheckFunctionStateRes() { functionStateList = new List<int>() { 0, 1, 1, 1, 1, 1, 1, 1, 1 } };
		ServerSends(_version);
	}

	/// <summary>
	/// The terms can't be downloaded here (no web): the player agrees, and the terms page closes as
	/// its agree toggle closes it.
	/// </summary>
	public static void TermsAgreed()
	{
		Singleton<UIViewStackModule>.Ins.DesrtoyUI(UnityEngine.Object.FindObjectOfType<Login_Contract_Page_UIView>().gameObject);
		EngineRunner.RunFor(0.5f);
	}

	public static AccountClientInfoLoginRes AccountWithOneServer(int iServerState, string iServerNote = null)
	{
		AccountClientInfoLoginRes _account = new AccountClientInfoLoginRes() { accountID = const_AccountID, suggestedServer = new ServerListClass() { serverID = const_ServerID, serverName = "S2 north", serverState = iServerState, serverNote = iServerNote } };
		_account.allServerList.Add(_account.suggestedServer);
		return _account;
	}

	/// <summary>
	/// From the login page to the server list: the version check, the terms, the account login and a
	/// touch on the start page (no soft update to download).
	/// </summary>
	public static Login_Main_serverlist_UIView OpenTheServerList(AccountClientInfoLoginRes iAccount, Action iSavedBeforeTheStart = null)
	{
		Login_Main_UIView _loginView = OpenTheLoginPage_BehindTheSignatureCheck(Tester, iSavedBeforeTheStart);
		VersionCheckPasses();
		TermsAgreed();
		Assert.IsType<AccountClientInfoLoginPacket>(Sent());
		ServerAnswers(iAccount);
		Click(Child(_loginView, "AlphaCoverBG"));
		Assert.True(EngineRunner.RunUntil(() => Child(UnityEngine.Object.FindObjectOfType<Login_Main_serverlist_UIView>(), "EnterGamePage").activeSelf, 5f));
		return UnityEngine.Object.FindObjectOfType<Login_Main_serverlist_UIView>();
	}

	/// <summary>
	/// The home page's requests in the order it sends them, answered with nothing new; the home map
	/// is the first section's.
	/// </summary>
	public static void HomeRequestsAnswered()
	{
		foreach (object _reply in new object[] { new HomepageBannerRes(), new GetActivityAreaRes(), new GetDrawMachineDataNewRes(), new GetHomePageRedDotRes(), new SyncGoddessWishRes(), new GetActivityLoginRewardsRes(), new GetLastSectionRes() { lastSectionID = 101000001 } })
		{
			ServerAnswers(_reply);
		}
	}

	/// <summary>
	/// Logs in from the login page to the home page with iTeaching as the player's tutorial record, by
	/// default one that has finished the tutorial (iSavedBeforeTheStart: what the device kept from
	/// earlier starts; iMore: more in the login reply).
	/// </summary>
	public static Home_UIView LogInFromTheLoginPage(TeachingRecordRes iTeaching = null, Action iSavedBeforeTheStart = null, Action<LoginRes> iMore = null)
	{
		Click(Child(OpenTheServerList(AccountWithOneServer(0), iSavedBeforeTheStart), "Btn_EnterGame"));
		Assert.True(EngineRunner.RunUntil(() => Sent() is LoginPacket, 5f));
		LoginRes _login = NewPlayer();
		if (iMore != null)
		{
			iMore(_login);
		}
		ServerAnswers(_login);
		ServerAnswers(iTeaching ?? new TeachingRecordRes() { finishTriggerTeachingCheckIDList = { 890000001 } });
		HomeRequestsAnswered();
		Assert.True(EngineRunner.RunUntil(() => Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Home_UIView)), 5f));
		return UnityEngine.Object.FindObjectOfType<Home_UIView>();
	}
	#endregion

	/// <summary>Logs in from the login page (iMore: more in the login reply) and taps the home page's iButton.</summary>
	public static Home_UIView TapAtHome(string iButton, Action<LoginRes> iMore = null)
	{
		Home_UIView _home = LogInFromTheLoginPage(null, null, iMore);
		Click(Child(_home, iButton));
		return _home;
	}

	/// <summary>The view of type T once it is on top.</summary>
	public static T View<T>() where T : MainUIBase
	{
		Assert.True(EngineRunner.RunUntil(() => IsOnTop(typeof(T)), 5f), typeof(T).Name + " did not open");
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>The device's return key, pressed and let go.</summary>
	public static void PressTheReturnKey()
	{
		EngineRunner.KeyDown(KeyCode.Escape);
		EngineRunner.RunFrame();
		EngineRunner.KeyUp(KeyCode.Escape);
		EngineRunner.RunFor(0.5f);
	}
}
