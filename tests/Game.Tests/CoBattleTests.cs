// The co-battle as its own calls start it (no view of the game opens it): a room opened (host) or
// joined (guest), WaitToStart, the team sent to the party, the fight on the co-battle's map with
// its view, and the end. The party's relay is the game server's part: here it listens on loopback
// and sends each co-battle packet the client sends back to the party as a CobattleDataBC
// broadcast, which NetWorkModule takes in on its own receive path.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Assets.Scripts.Battle.CoBattle.Controller;
using Assets.Scripts.Battle.CoBattle.Controller.Flow;
using Assets.Scripts.Battle.CoBattle.Model;
using com.teldatia.game.protobuf;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using static GameStart;

public class CoBattleTests
{
	/// <summary>The co-battle's map (BattleCenter.MapInit).</summary>
	const string const_Map = "s010_01";

	/// <summary>
	/// The map's scene as it holds the co-battle: its StartBattle, its CoBattleView with the seats'
	/// paths (Path_1 to Path_3 under BattlePaths_CoBattle) and the boss's point that the loader
	/// looks up.
	/// </summary>
	[ModuleInitializer]
	internal static void SetUpTheMap()
	{
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += (iScene, iMode) =>
		{
			if (iScene.name == const_Map)
			{
				GameObject _root = iScene.GetRootGameObjects()[0];
				_root.AddComponent<StartBattle>();
				_root.AddComponent<CoBattleView>().paths = Array.ConvertAll(new[] { 1, 2, 3 }, i => _root.transform.Find("BattlePaths_CoBattle/Path_" + i).GetComponent<PathObj>());
				_root.transform.Find("BattlePaths_Def/Path_1/Part_1/BattleFormationObj/Point_1");
			}
		};
	}

	/// <summary>
	/// Logged in at home, and the game connected to the relay on loopback, which answers each
	/// CobattleDataPacket with the broadcast of its data.
	/// </summary>
	static TcpListener StartAtHomeWithTheRelay()
	{
		BattleTests.StartAtHome();
		TcpListener _relay = new TcpListener(IPAddress.Loopback, 0);
		_relay.Start();
		new Thread(() =>
		{
			try
			{
				using (TcpClient _client = _relay.AcceptTcpClient())
				{
					NetworkStream _stream = _client.GetStream();
					BinaryReader _in = new BinaryReader(_stream);
					while (true)
					{
						RootPacket _sent = JsonConvert.DeserializeObject<RootPacket>(Encoding.UTF8.GetString(_in.ReadBytes(IPAddress.NetworkToHostOrder(_in.ReadInt32()))));
						if (_sent.CobattleDataPacket == null) { continue; }
						byte[] _body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new RootPacket() { packetID = (int)ePacketFormat_RPS.CobattleDataBC, CobattleDataBC = new CobattleDataBC() { data = _sent.CobattleDataPacket.data } }));
						_stream.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(_body.Length)), 0, 4);
						_stream.Write(_body, 0, _body.Length);
					}
				}
			}
			catch (Exception) { } // the test is over: the relay stopped or the game closed its socket
		}) { IsBackground = true }.Start();
		bool _isConnected = false;
		Singleton<NetWorkModule>.Ins.CloseSocket();
		Singleton<NetWorkModule>.Ins.Connect("127.0.0.1", ((IPEndPoint)_relay.LocalEndpoint).Port, false, (iIsSuccess, iMessage) => _isConnected = iIsSuccess);
		Assert.True(RunUntil(() => _isConnected, 5f));
		return _relay;
	}

	/// <summary>Runs frames until iDone holds, giving the relay's thread real time between frames.</summary>
	static bool RunUntil(Func<bool> iDone, float iMaxSeconds)
	{
		return EngineRunner.RunUntil(() => { Thread.Sleep(1); return iDone(); }, iMaxSeconds);
	}

	static bool IsIn<T>()
	{
		return CoBattleController.Ins.fsm != null && CoBattleController.Ins.fsm.currentState is T;
	}

	/// <summary>
	/// From the fight's start to the boss's fall: the boss loses what the formulas give for each hit
	/// of this client's hero, and the state machine ends the co-battle won.
	/// </summary>
	static void FightTheBossDown()
	{
		Assert.True(RunUntil(() => IsIn<FightingState>(), 30f));
		Assert.Equal(eBattleType.CoBattle, Singleton<BattleCenter>.Ins.thisBattleType);
		Actor _hero = BattleTests.OnlyActor(eTargetTeam.Our);
		Actor _boss = BattleTests.OnlyActor(eTargetTeam.Them);
		TimeToEffect _hit = new TimeToEffect() { FromActor = _hero, TargetActor = _boss, skillEffect = _hero.memberData.ActorSkills[(int)SkillEnum.eSkillType.normalAtk].GetSkillEffectData()[0] };
		int _damage = BattleFormula.Get_Final_Dmg(_hit, false);
		Assert.True(_damage > 0);
		Assert.True(RunUntil(() => _boss.actorData.Hp < _boss.actorData.MaxHP, 30f));
		Assert.Equal(_boss.actorData.MaxHP - _damage, _boss.actorData.Hp);
		Assert.True(RunUntil(() => IsIn<OverState>(), 60f));
		Assert.True(_boss.IsDead);
		Assert.False(_hero.IsDead);
		// The battle ends won, and the co-battle's view closes with it.
		Assert.True(RunUntil(() => Singleton<BattleCenter>.Ins.GetBattleState() == BattleState.AfterBattle, 10f));
		Assert.True(Singleton<BattleCenter>.Ins.WinTheBattle);
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<Battle_CoBattleUIView>() == null, 10f));
	}

	[Fact]
	public void CoBattle_FromOpenRoomAndFromJoinRoom_TheTeamsGoToTheParty_AndTheBossFalls()
	{
		// The host opens room 4711 (seat 0) and waits: its team (role 130000609) goes to the party
		// and comes back from the relay, and with the party complete the fight loads on its map.
		TcpListener _relay = StartAtHomeWithTheRelay();
		CoBattleModel.Ins.OpenRoom(new CoCreateRoomRes() { roomID = 4711 });
		CoBattleController.WaitToStart();
		Assert.True(RunUntil(() => IsIn<FightLoadingState>(), 10f));
		Assert.Equal(130000609, CoBattleModel.Ins.playerList[0].team[0].RoleMainID);

		// The co-battle's view: auto fight, the speed steps (X2 from VIP 1: 600 VIP exp is VIP 2) and
		// the chat faces.
		Assert.True(RunUntil(() => IsIn<FightingState>(), 30f));
		RPSUtility.Logic.SetToDataModule_ReturnDiff(Items(RPS_Const.PLAYER_HV_EXP_ID, 600));
		Battle_CoBattleUIView _view = UnityEngine.Object.FindObjectOfType<Battle_CoBattleUIView>();
		Assert.True(RunUntil(() => Array.Exists(_view.GetComponentsInChildren<BtnClickEvent>(true), iButton => iButton.name == "Btn_AutoFight"), 5f));
		Click(Child(_view, "Btn_AutoFight"));
		Assert.True(Singleton<BattleCenter>.Ins.AutoFight);
		Click(Child(_view, "Btn_X1Speed"));
		Assert.Equal(Battle_BaseUIView.eBattleSpeed.X2, Singleton<BattleCenter>.Ins.UI_Speed);
		Click(Child(_view, "FaceBtn"));
		Assert.True(Child(_view, "FaceList").activeSelf);
		FightTheBossDown();
		_relay.Stop();

		// A guest joins room 4711 at seat 1 of three: its own team (role 130000209) comes back from
		// the relay, and the host's (role 130000609) comes from the server as the host sent it, with
		// the team of seat 2 (role 130000309) that the host passes on under its own seat.
		_relay = StartAtHomeWithTheRelay();
		CoBattleModel.Ins.JoinRoom(new CoEnterRoomRes() { position = 1, roomInfo = new RoomInfoClass() { roomID = 4711 } });
		CoBattleModel.Ins.partyPlayerCount = 3;
		CoBattleController.WaitToStart();
		Assert.True(RunUntil(() => CoBattleModel.Ins.playerList.Count == 1, 10f));
		Assert.True(IsIn<WaitToStartState>());
		CobattleDataClass _hostTeam = new CobattleDataClass();
		_hostTeam.intData.AddRange(new long[] { 0, 0, 0, 130000609, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0 });
		_hostTeam.boolData.AddRange(new[] { true, false, false, false, false, false, false, false, false, false, false });
		ServerSends(new RootPacket() { packetID = (int)ePacketFormat_RPS.CobattleDataBC, CobattleDataBC = new CobattleDataBC() { data = _hostTeam } });
		CobattleDataClass _thirdTeam = new CobattleDataClass();
		_thirdTeam.intData.AddRange(new long[] { 0, 0, 2, 130000309, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0 });
		_thirdTeam.boolData.AddRange(_hostTeam.boolData);
		ServerSends(new RootPacket() { packetID = (int)ePacketFormat_RPS.CobattleDataBC, CobattleDataBC = new CobattleDataBC() { data = _thirdTeam } });
		Assert.Equal(130000209, CoBattleModel.Ins.playerList.Find(iPlayer => iPlayer.partyIndex == 1).team[0].RoleMainID);
		Assert.Equal(130000609, CoBattleModel.Ins.playerList.Find(iPlayer => iPlayer.partyIndex == 0).team[0].RoleMainID);
		Assert.Equal(130000309, CoBattleModel.Ins.playerList.Find(iPlayer => iPlayer.partyIndex == 2)?.team[0].RoleMainID);
		FightTheBossDown();
		_relay.Stop();
	}
}
