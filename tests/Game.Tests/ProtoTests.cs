// Tests of the protocol and network part: NetWorkModule with the Virtual Server and with a real
// socket on loopback, TeldatiaTcpClient's framing, and NetWorkModule's packet rules.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using com.teldatia.game.protobuf;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using static GameStart;

public class ProtoTests
{
	/// <summary>
	/// The test's side of a loopback connection: accepts one client and reads and writes frames of a
	/// 4-byte big-endian length and UTF-8 JSON, as the game server does.
	/// </summary>
	class LoopbackServer : IDisposable
	{
		readonly TcpListener m_Listener;
		TcpClient m_Client;
		NetworkStream m_Stream;

		public LoopbackServer()
		{
			m_Listener = new TcpListener(IPAddress.Loopback, 0);
			m_Listener.Start();
		}

		public int Port { get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

		public void Accept()
		{
			m_Client = m_Listener.AcceptTcpClient();
			m_Stream = m_Client.GetStream();
			m_Stream.ReadTimeout = 5000;
		}

		public byte[] ReadFrame()
		{
			byte[] _length = ReadExactly(4);
			byte[] _body = ReadExactly(IPAddress.NetworkToHostOrder(BitConverter.ToInt32(_length, 0)));
			byte[] _frame = new byte[4 + _body.Length];
			Buffer.BlockCopy(_length, 0, _frame, 0, 4);
			Buffer.BlockCopy(_body, 0, _frame, 4, _body.Length);
			return _frame;
		}

		public RootPacket ReadPacket()
		{
			byte[] _frame = ReadFrame();
			return JsonConvert.DeserializeObject<RootPacket>(Encoding.UTF8.GetString(_frame, 4, _frame.Length - 4));
		}

		/// <summary>
		/// True when no frame arrives within the time given.
		/// </summary>
		public bool IsSilent(int iMilliseconds)
		{
			m_Stream.ReadTimeout = iMilliseconds;
			try
			{
				ReadFrame();
				return false;
			}
			catch (IOException)
			{
				return true;
			}
			finally
			{
				m_Stream.ReadTimeout = 5000;
			}
		}

		public void WriteFrame(byte[] iFrame)
		{
			m_Stream.Write(iFrame, 0, iFrame.Length);
		}

		public void WritePacket(RootPacket iRootPacket)
		{
			byte[] _body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(iRootPacket));
			WriteFrame(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(_body.Length)));
			WriteFrame(_body);
		}

		byte[] ReadExactly(int iCount)
		{
			byte[] _buffer = new byte[iCount];
			int _read = 0;
			while (_read < iCount)
			{
				int _n = m_Stream.Read(_buffer, _read, iCount - _read);
				if (_n <= 0)
				{
					throw new IOException("closed");
				}

				_read += _n;
			}

			return _buffer;
		}

		public void Dispose()
		{
			if (m_Client != null)
			{
				m_Client.Close();
			}

			m_Listener.Stop();
		}
	}

	/// <summary>
	/// Runs frames until iDone holds, giving the socket threads real time between frames.
	/// </summary>
	static bool RunFramesUntil(Func<bool> iDone)
	{
		Stopwatch _watch = Stopwatch.StartNew();
		while (_watch.ElapsedMilliseconds < 5000)
		{
			EngineRunner.RunFrame();
			if (iDone())
			{
				return true;
			}

			Thread.Sleep(2);
		}

		return false;
	}

	static NetWorkModule ConnectToVirtualServer()
	{
		EngineRunner.Reset();
		GameStart.ConnectToVirtualServer();
		return Singleton<NetWorkModule>.Ins;
	}

	static NetWorkModule ConnectToLoopback(LoopbackServer iServer)
	{
		EngineRunner.Reset();
		NetWorkModule _net = Singleton<NetWorkModule>.Ins;
		bool? _isConnected = null;
		_net.Connect("127.0.0.1", iServer.Port, false, (iIsSuccess, iMessage) => _isConnected = iIsSuccess);
		iServer.Accept();
		Assert.True(RunFramesUntil(() => _isConnected != null));
		Assert.True(_isConnected.Value);
		return _net;
	}

	[Fact]
	public void VirtualServer_AnswersGetAllItem_ThroughTheReceivePath()
	{
		NetWorkModule _net = ConnectToVirtualServer();

		GetAllItemPacket _request = new GetAllItemPacket();
		RootPacket _reply = null;
		_net.SendPacket(_request, iRootPacket => _reply = iRootPacket);

		Assert.True(EngineRunner.RunUntil(() => _reply != null, 5f));
		Assert.Equal((int)ePacketFormat_RPS.GetAllItemRes, _reply.packetID);
		Assert.NotNull(_reply.GetAllItemRes);
		// The request is put back on the reply, on the property named after its class.
		Assert.Same(_request, _reply.GetAllItemPacket);
	}

	[Fact]
	public void TcpClient_SendsARootPacketWhole_AndHandsTheEchoToItsCallbackOnAFrame()
	{
		using (LoopbackServer _server = new LoopbackServer())
		{
			EngineRunner.Reset();
			TeldatiaTcpClient _client = new TeldatiaTcpClient(false);
			bool? _isConnected = null;
			RootPacket _received = null;
			_client.Connect("127.0.0.1", _server.Port, (iIsSuccess, iMessage) => _isConnected = iIsSuccess, iRootPacket => _received = iRootPacket, () => { });
			_server.Accept();
			Assert.True(RunFramesUntil(() => _isConnected == true));

			RootPacket _sent = new RootPacket { packetID = 1003, token = "tk-1", teachingActionID = 5, teachingCheckID = 6 };
			_sent.LoginPacket = new LoginPacket { accountID = 42, serverID = 3, clientVersion = "1.0.7" };
			_sent.SetTeamPacket = new SetTeamPacket { teamID = 2 };
			_sent.SetTeamPacket.roleSid.AddRange(new[] { 11, 12, 13 });
			_client.SendPacket(_sent);

			byte[] _frame = _server.ReadFrame();
			RootPacket _read = JsonConvert.DeserializeObject<RootPacket>(Encoding.UTF8.GetString(_frame, 4, _frame.Length - 4));
			Assert.Equal(1003, _read.packetID);
			Assert.Equal("tk-1", _read.token);
			Assert.Equal(5, _read.teachingActionID);
			Assert.Equal(6, _read.teachingCheckID);
			Assert.Equal(42, _read.LoginPacket.accountID);
			Assert.Equal(3, _read.LoginPacket.serverID);
			Assert.Equal("1.0.7", _read.LoginPacket.clientVersion);
			Assert.Equal(new[] { 11, 12, 13 }, _read.SetTeamPacket.roleSid);
			Assert.Null(_read.LoginRes);

			// The echo comes back through the receive thread and reaches the callback on a frame.
			_server.WriteFrame(_frame);
			Assert.Null(_received);
			Assert.True(RunFramesUntil(() => _received != null));
			Assert.Equal(42, _received.LoginPacket.accountID);
			Assert.Equal(new[] { 11, 12, 13 }, _received.SetTeamPacket.roleSid);
			Assert.Same(_sent, _client.LastedSendPacketObj);

			_client.CloseSocket(false);
		}
	}

	[Fact]
	public void Send_RefusesReplyIDs_AndOneWayOrMissingCallbackBreaches()
	{
		using (LoopbackServer _server = new LoopbackServer())
		{
			NetWorkModule _net = ConnectToLoopback(_server);

			// A reply class (even ID) is never sent.
			_net.SendPacket(new GetAllItemRes(), iRootPacket => { });
			// A request/reply packet needs a callback; a one-way packet must not have one.
			_net.SendPacket(new GetAllItemPacket(), null);
			_net.SendPacket(new KeepAlivePacket(), iRootPacket => { });
			Assert.True(_server.IsSilent(300));

			// 99021 is one-way with a null callback even though it is answered by 99022.
			_net.SendPacket(new KeepAliveRequestPacket(), null);
			Assert.Equal(99021, _server.ReadPacket().packetID);
			_net.SendPacket(new KeepAlivePacket(), null);
			Assert.Equal(97003, _server.ReadPacket().packetID);

			_net.CloseSocket();
		}
	}

	[Fact]
	public void LoginToken_FromThe1004Reply_GoesOnTheNextRequestOnly_AndNeverOnKeepAlive()
	{
		using (LoopbackServer _server = new LoopbackServer())
		{
			NetWorkModule _net = ConnectToLoopback(_server);

			RootPacket _loginReply = null;
			_net.SendPacket(new LoginPacket { accountID = 7 }, iRootPacket => _loginReply = iRootPacket);
			RootPacket _loginSent = _server.ReadPacket();
			Assert.Equal(1003, _loginSent.packetID);
			Assert.Null(_loginSent.token);

			RootPacket _reply = new RootPacket { packetID = 1004, LoginRes = new LoginRes { playerInitClass = new PlayerInitClass { token = "login-token" } } };
			_server.WritePacket(_reply);
			Assert.True(RunFramesUntil(() => _loginReply != null));
			Assert.Equal("login-token", _net.Login_Token);
			// The callback sees the request it sent next to the reply.
			Assert.Equal(7, _loginReply.LoginPacket.accountID);

			_net.SendPacket(new KeepAlivePacket(), null);
			Assert.Null(_server.ReadPacket().token);

			RootPacket _itemReply = null;
			_net.SendPacket(new GetAllItemPacket(), iRootPacket => _itemReply = iRootPacket);
			Assert.Equal("login-token", _server.ReadPacket().token);

			_server.WritePacket(new RootPacket { packetID = (int)ePacketFormat_RPS.GetAllItemRes });
			Assert.True(RunFramesUntil(() => _itemReply != null));
			_net.SendPacket(new GetAllItemPacket(), iRootPacket => { });
			Assert.Null(_server.ReadPacket().token);

			_net.CloseSocket();
		}
	}

	[Fact]
	public void Receive_OnlyTheWaitingRequestsReplyReachesTheCallback_AndBroadcastsGoToTheBroadcastModule()
	{
		NetWorkModule _net = ConnectToVirtualServer();
		Singleton<BroadcastResNetWorkModule>.Ins.isEnableBroadcast = true;
		Singleton<LoginReWardModule>.Ins.isNewDay = false;

		// LoginPacket has no fake answer, so the request stays waiting for 1004.
		int _calls = 0;
		_net.SendPacket(new LoginPacket(), iRootPacket => _calls++);
		EngineRunner.RunFor(0.5f);
		Assert.Equal(0, _calls);

		// A reply to another request, an odd ID and a send-only group ID are dropped.
		ServerSends(new RootPacket { packetID = (int)ePacketFormat_RPS.GetAllItemRes });
		ServerSends(new RootPacket { packetID = 1005 });
		ServerSends(new RootPacket { packetID = 97004 });
		Assert.Equal(0, _calls);

		// A broadcast goes to the broadcast module and leaves the request waiting.
		ServerSends(new RootPacket { packetID = (int)ePacketFormat_RPS.BC_twoMidnightUpdateActivity });
		Assert.True(Singleton<LoginReWardModule>.Ins.isNewDay);
		Assert.Equal(0, _calls);

		ServerSends(new RootPacket { packetID = 1004, LoginRes = new LoginRes() });
		Assert.Equal(1, _calls);

		// The request is answered; a second 1004 finds nothing waiting.
		ServerSends(new RootPacket { packetID = 1004, LoginRes = new LoginRes() });
		Assert.Equal(1, _calls);
	}

	[Fact]
	public void ServerException99004_ClosesTheConnection_AndSkipsTheCallback()
	{
		NetWorkModule _net = ConnectToVirtualServer();

		int _calls = 0;
		_net.SendPacket(new LoginPacket(), iRootPacket => _calls++);
		ServerSends(new RootPacket { packetID = 99004 });

		Assert.Equal(0, _calls);
		Assert.False(_net.isConnect);
	}
}
