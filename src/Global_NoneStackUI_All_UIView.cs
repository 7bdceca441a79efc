/*
 * Holds the upper bar, the chat bubble and the button templates, and changes them on request.
 * OnUIMessage takes the message from its first argument and hands the rest to SingletonUIMessage
 * through SubArray. Awake caches the parts, wires the player info and chat clicks, and hides both
 * templates so only their clones appear. The bounce flag carries between messages: HomeChatMsg
 * shows the bounce only while the flag is set.
 */
using System;
using UnityEngine;

/// <summary>
/// 全域UI(無堆疊，首頁開啟後常駐)：上方的玩家資訊與貨幣列、聊天泡泡、系統名稱，
/// 以及各畫面複製使用的「回到上一頁」與「回到首頁」按鈕樣板。
/// 其他程式以 SingletonUIMessage(訊息, 參數) 操作它。
/// </summary>
public class Global_NoneStackUI_All_UIView : MainUIBase
{
	public enum eRoleGlobalUIMessage
	{
		/// <summary>上方顯示哪些貨幣，參數：eCurrencyType...</summary>
		SetCurrency,
		/// <summary>重新顯示玩家資訊(名稱、等級)</summary>
		ResetPlayerInfo,
		/// <summary>開啟上方玩家資訊與貨幣</summary>
		OpenCurrencyInfo,
		SetUpperAllOpen,
		SetUpperAllClose,
		SetPlayerInfoActiveTrue,
		SetPlayerInfoActiveFalse,
		SetMenuActiveTrue,
		/// <summary>上方的系統名稱，參數：string</summary>
		ChangeSystemName,
		CloseChat,
		CloseInfoAndChat,
		/// <summary>首頁聊天泡泡的訊息，參數：string</summary>
		HomeChatMsg,
		/// <summary>私聊紅點</summary>
		PrivateChat_RedDot,
		SetChatBounceTrue,
		SetChatBounceFalse,
		ResetChatBounce,
	}

	GameObject m_Upper;
	GameObject m_PlayerInfo;
	GameObject m_Menu;
	GameObject m_Chat;
	GameObject m_ChatRedDot;
	GameObject m_SystemName;
	GameObject m_ReturnBtnTemplate;
	GameObject m_HomeBtnTemplate;
	Global_Currency_Content m_Currency;

	/// <summary>
	/// Whether the chat bubble's "Bounce" effect shows for a new message; SetChatBounceFalse hides
	/// it until it is turned on again.
	/// </summary>
	bool m_IsChatBounce = true;

	public override void OnCreateUISend(params object[] iObject)
	{
	}

	public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
	{
	}

	public override void OnEscKeyCalled()
	{
	}

	public override void OnUIMessage(params object[] iObject)
	{
		// The first argument must be an eRoleGlobalUIMessage; the remaining ones become that
		// message's arguments.
		SingletonUIMessage((eRoleGlobalUIMessage)iObject[0], SubArray(iObject));
	}

	public override void OnDirectlyCloseThisUI()
	{
		Destroy(gameObject);
	}

	void Awake()
	{
		m_Upper = GetGO("Upper_Root");
		m_PlayerInfo = GetGO("PlayerInfo");
		m_PlayerInfo.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OpenAccountInfo;
		m_Menu = GetGO("Menu");
		m_Chat = GetGO("Chat");
		m_ChatRedDot = GetGO(m_Chat.transform, "RedDot");
		m_Chat.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OpenChatroom;
		m_SystemName = GetGO("SystemName_Text");
		m_ReturnBtnTemplate = GetGO("ReturnBtn");
		m_HomeBtnTemplate = GetGO("HomeBtn");
		m_ReturnBtnTemplate.SetActive(false);
		m_HomeBtnTemplate.SetActive(false);
		m_Currency = GetGO("Currency_Content").GetorAddComponent<Global_Currency_Content>();
	}

	void Start()
	{
		UIInitEnd();
	}

	/// <summary>
	/// 操作全域UI：iMessage 為操作種類，iObjects 為其參數
	/// </summary>
	public void SingletonUIMessage(eRoleGlobalUIMessage iMessage, params object[] iObjects)
	{
		switch (iMessage)
		{
			case eRoleGlobalUIMessage.SetCurrency:
				{
					// Each argument must be a boxed eCurrencyType or the cast throws.
					eCurrencyType[] _types = new eCurrencyType[iObjects.Length];
					for (int i = 0; i < iObjects.Length; i++)
					{
						_types[i] = (eCurrencyType)iObjects[i];
					}
					// The upper root is opened too, so the currency list shows even after
					// SetUpperAllClose.
					m_Upper.SetActive(true);
					m_Currency.gameObject.SetActive(true);
					m_Currency.SetCurrency(_types);
				}
				break;
			case eRoleGlobalUIMessage.ResetPlayerInfo:
				{
					PlayerModule _player = Singleton<PlayerModule>.Ins;
					GetGO(m_PlayerInfo.transform, "Name_Text").SetText(_player.Name);
					GetGO(m_PlayerInfo.transform, "Lv_Text").SetText("Lv." + _player.lv);
				}
				break;
			// Both messages open the upper root, the player info and the currency list alike.
			case eRoleGlobalUIMessage.OpenCurrencyInfo:
			case eRoleGlobalUIMessage.SetUpperAllOpen:
				m_Upper.SetActive(true);
				m_PlayerInfo.SetActive(true);
				m_Currency.gameObject.SetActive(true);
				break;
			case eRoleGlobalUIMessage.SetUpperAllClose:
				m_Upper.SetActive(false);
				break;
			case eRoleGlobalUIMessage.SetPlayerInfoActiveTrue:
				m_PlayerInfo.SetActive(true);
				break;
			case eRoleGlobalUIMessage.SetPlayerInfoActiveFalse:
				m_PlayerInfo.SetActive(false);
				break;
			case eRoleGlobalUIMessage.SetMenuActiveTrue:
				m_Menu.SetActive(true);
				break;
			case eRoleGlobalUIMessage.ChangeSystemName:
				// The first argument must be a string; the cast throws otherwise.
				m_SystemName.SetText((string)iObjects[0]);
				break;
			case eRoleGlobalUIMessage.CloseChat:
				m_Chat.SetActive(false);
				break;
			case eRoleGlobalUIMessage.CloseInfoAndChat:
				m_PlayerInfo.SetActive(false);
				m_Chat.SetActive(false);
				break;
			case eRoleGlobalUIMessage.HomeChatMsg:
				m_Chat.SetActive(true);
				GetGO(m_Chat.transform, "ChatMsg_Text").SetText((string)iObjects[0]);
				// The bounce is set again for each new message, so while the flag is off it stays
				// hidden.
				GetGO(m_Chat.transform, "Bounce").SetActive(m_IsChatBounce);
				break;
			case eRoleGlobalUIMessage.PrivateChat_RedDot:
				m_ChatRedDot.SetActive(true);
				break;
			case eRoleGlobalUIMessage.SetChatBounceTrue:
				m_IsChatBounce = true;
				break;
			case eRoleGlobalUIMessage.SetChatBounceFalse:
				m_IsChatBounce = false;
				// Turning bounce off hides it at once, while turning it on waits for the next
				// HomeChatMsg to show it.
				GetGO(m_Chat.transform, "Bounce").SetActive(false);
				break;
			case eRoleGlobalUIMessage.ResetChatBounce:
				m_IsChatBounce = true;
				break;
		}
	}

	/// <summary>
	/// 點聊天泡泡(或好友的私聊)開啟聊天室；看過了就關掉泡泡的紅點。讀取畫面由聊天列表同步完訊息後關閉。
	/// </summary>
	public void OpenChatroom()
	{
		PlaySE("01_ClickInto");
		m_ChatRedDot.SetActive(false);
		Singleton<LoadingViewModule>.Ins.Loading(true);
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Chatroom_UIView>("Chatroom_Main", (Chatroom_UIView iChatroom) => { });
	}

	/// <summary>
	/// 點頭貼：開啟帳號資訊
	/// </summary>
	public void OpenAccountInfo()
	{
		PlaySE("01_ClickInto");
		// Here the loading view is closed as soon as the account view is created.
		Singleton<LoadingViewModule>.Ins.Loading(true, false);
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<AccountInfo_UIView>("Account_Main", (AccountInfo_UIView iAccountInfo) => { Singleton<LoadingViewModule>.Ins.Loading(false, false); });
	}

	/// <summary>
	/// 複製一個「回到上一頁」按鈕(含 Return_Btn、SysTitle_Text、Info_Btn)
	/// </summary>
	public GameObject CloneNewReturnBtn()
	{
		// The clone has no parent and copies the inactive template, so it is turned on here; the
		// caller must place it.
		GameObject _clone = Instantiate(m_ReturnBtnTemplate);
		_clone.SetActive(true);
		return _clone;
	}

	/// <summary>
	/// 複製一個「回到首頁」按鈕(含 Home_Btn)
	/// </summary>
	public GameObject CloneNewHomeBtn()
	{
		GameObject _clone = Instantiate(m_HomeBtnTemplate);
		_clone.SetActive(true);
		return _clone;
	}

	static object[] SubArray(object[] iObjects)
	{
		// Drops the first element, so four arguments give a three-element array and a single
		// argument gives an empty one.
		object[] _result = new object[Math.Max(0, iObjects.Length - 1)];
		Array.Copy(iObjects, 1, _result, 0, _result.Length);
		return _result;
	}
}
