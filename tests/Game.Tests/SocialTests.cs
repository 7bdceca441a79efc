// Tests of the social systems: alliance, chat, PvP, friends, ranking and the goddess, driven the way
// the game drives them: from the view or module the program starts the job with, the request going
// through NetWorkModule on the Virtual Server, and the server's reply (where the Virtual Server has
// none) handed back through NetWorkModule's own receive path.
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SocialTests
{
	const int const_MyPlayerID = 7;

	static SocialTests()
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
	/// Starts the game, loads the settings, logs in with a small login reply (player 7, level 30,
	/// one role) and connects to the Virtual Server.
	/// </summary>
	public SocialTests()
	{
		EngineRunner.Reset();
		SceneManager.LoadScene(SceneModule.const_FirstSceneName);
		Assert.True(EngineRunner.RunUntil(() => Singleton<DataModuleManager>.isSingletonExist() && DataModuleManager.Ins.isAllModuleReady, 30f));
		float _progress = 0f;
		DataModuleManager.Ins.CreateSettingsModule_and_LoadSettings(iProgress => _progress = iProgress);
		Assert.True(EngineRunner.RunUntil(() => _progress == 1f, 30f));

		RoleClass _leader = new RoleClass() { roleSid = 1001, roleID = 130000001, roleStar = 1, skillsLV = new SkillClass() };
		LoginRes _login = new LoginRes()
		{
			playerInitClass = new PlayerInitClass() { playerID = const_MyPlayerID },
			myIconInfo = new IconClass() { accNickName = "Me", leaderRole = _leader },
			goddessInitClass = new GoddessClass(),
		};
		_login.roleInitClass.Add(_leader);
		Singleton<LoginModule>.Ins.InitPlayerProperty(new RootPacket() { LoginRes = _login });

		bool _isConnected = false;
		Singleton<NetWorkModule>.Ins.Connect(NetWorkModule.VirtualServer_IP, NetWorkModule.VirtualServer_Port, false, (iIsSuccess, iMessage) => _isConnected = iIsSuccess);
		Assert.True(_isConnected);
	}

	/// <summary>
	/// The game server answers the request that is waiting (or broadcasts): the packet goes through
	/// NetWorkModule's receive path.
	/// </summary>
	static void ServerAnswers(RootPacket iReply)
	{
		Singleton<NetWorkModule>.Ins.OnReceive_Virtual_RootPacket(iReply);
		EngineRunner.RunFor(0.2f);
	}

	static void WaitFor(Func<bool> iDone)
	{
		Assert.True(EngineRunner.RunUntil(iDone, 5f));
	}

	/// <summary>
	/// Opens the resident global view (chat bubble, currencies) and takes broadcasts, as the home
	/// view does.
	/// </summary>
	static Global_NoneStackUI_All_UIView OpenGlobalUI()
	{
		Global_NoneStackUI_All_UIView _global = null;
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_NoneStackUI_All_UIView>("Global_NoneStackUI_All", iView => _global = iView);
		WaitFor(() => _global != null);
		Singleton<Global_NoneStackUI_All_UIView>.InsertSingletonFromHierarchy<Global_NoneStackUI_All_UIView>();
		Singleton<BroadcastResNetWorkModule>.Ins.isEnableBroadcast = true;
		return _global;
	}

	static void Click(GameObject iButton)
	{
		iButton.GetComponent<Button>().onClick.Invoke();
	}

	static T FindView<T>() where T : MonoBehaviour
	{
		T _view = null;
		WaitFor(() => (_view = UnityEngine.Object.FindObjectOfType<T>()) != null);
		return _view;
	}

	static GameObject Child(Component iRoot, string iName)
	{
		return iRoot.GetComponentsInChildren<Transform>(true).First(x => x.name == iName).gameObject;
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
		ServerAnswers(new RootPacket { packetID = (int)ePacketFormat_RPS.BC_Chat, ChatBC = new ChatBC { chatChannel = (int)iChannel, message = iMessage } });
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
		Global_NoneStackUI_All_UIView _global = OpenGlobalUI();
		// A world message before the chat is open shows in the bubble.
		Broadcast(ChatroomModule.eChatChannelType.World, Message(8, "hello"));
		Assert.Equal("hello", Child(_global, "ChatMsg_Text").GetComponent<Text>().text);

		Click(Child(_global, "Chat"));
		Chatroom_UIView _chat = FindView<Chatroom_UIView>();
		// The world channel asks for its history, newest first, and shows it oldest first.
		ServerAnswers(new RootPacket { packetID = (int)ePacketFormat_RPS.ChatHistoryRes, ChatHistoryRes = History(Message(8, "second"), Message(9, "first")) });
		Assert.Equal(new[] { "first", "second" }, ShownMessages(_chat));

		Broadcast(ChatroomModule.eChatChannelType.World, Message(9, "third"));
		Assert.Equal(new[] { "first", "second", "third" }, ShownMessages(_chat));

		Child(_chat, "InputField").GetComponent<InputField>().text = "mine";
		Click(Child(_chat, "Btn_Send"));
		ServerAnswers(new RootPacket { packetID = (int)ePacketFormat_RPS.ChatRes, ChatRes = new ChatRes { errorCode = 0, message = "mine" } });
		Assert.Equal(string.Empty, Child(_chat, "InputField").GetComponent<InputField>().text);
		// A world message comes back to its sender by the broadcast, not by the reply.
		Assert.Equal(new[] { "first", "second", "third" }, ShownMessages(_chat));
	}
	#endregion
}
