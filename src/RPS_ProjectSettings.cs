/*
 * Project-wide constants and settings live in one static class: channel, platform and payment
 * enums, server hosts and ports, update node IDs and URLs, and feature switches. Three version
 * flags drive most choices; as written only isVersion_TwOnlyR is true, so getters that branch on
 * them take the TwOnlyR path. ChannelType() picks the distribution channel and feeds the download
 * URL, site name and asset node lookups. SoftUpdateArtNodeID_FromServer and
 * SoftUpdateSettingsNodeID_FromServer start at -1, and once set to anything else they override the
 * channel-based node IDs.
 */
using UnityEngine;

//─────────────────────────
// 工程設定
//═════════════════════════
public static class RPS_ProjectSettings
{
	// 遊戲編號
	public const int TeldatiaGameId = 2						;
	/// <summary>
	/// With None fixed at 0, the rest count up implicitly: AppleStore 1, GooglePlay 2, Unity_Editor
	/// 3, GameRoom 4, so inserting a member shifts every later value.
	/// </summary>
	public enum eChannelType
	{
		None		= 0					,
		AppleStore							,
		GooglePlay							,
		Unity_Editor						,
		GameRoom							,
	}

	/// <summary>
	/// Values are explicit, so ClientOS_Platform()'s return of 2 lines up with Android.
	/// </summary>
	public enum eClientOS_PlatformType
	{
		None		= 0					,
		IOS			= 1					,
		Android		= 2					,
		Unity_Editor	= 3					,
		Windows		= 4					,
	}

	/// <summary>
	/// Starts at 1 with no zero member, so default(eIAP_CashActionType) is not one of the named
	/// values.
	/// </summary>
	public enum eIAP_CashActionType
	{
		Normal				= 1		,
		JuniorMonthCard		= 2		,
		HighLevelMonthCard	= 3		,
	}

	public enum eIAP_CashType
	{
		None				= 0		,
		Apple				= 1		,
		Google				= 2		,
		MyCard				= 3		,
		FacebookPayments	= 4		,
	}

	// 版本區分
	public static bool isVersion_TwOnlyR	{ get { return true	; }}
	/// <summary>
	/// These getters return constants; changing one return value reroutes every getter below that
	/// branches on them.
	/// </summary>
	public static bool isVersion_JpOnlyJ	{ get { return false	; }}
	public static bool isVersion_TwOnly		{ get { return false	; }}

	// 記錄上次登入的ServerIndex，切換Server登入後
	public const string Const_LastLoginIndex_Key = "Const_LastLoginIndex_Key_Jp3";

	/// <summary>
	/// Unlike the const members, these are mutable public statics that any code can reassign at
	/// runtime.
	/// </summary>
	public static int		RosourcesUnLoadCount	= 5;
	public static string	HAMI_ExchangeURL		= "https://api.game.example/payment/hami_order.jsp?account={0}&gs_id={1}&redeem_code={2}";
	public static string	LineAt_AddURL			= "https://lineat.game.example/";
	public static eLanguageCode defaultLanguageCode	= eLanguageCode.zhtw;
	public static string	settingsEndOfLineSymbol			= "┤";
	public static string	settingsSplitterOfArraySymbol	= ",$";
	public static string	settingsSplitterOfFieldSymbol	= "|";
	public static string	GameRoom_StandAlone_Winsows_ClientVersion = "1.5.5";
	public static string	UDP_LogServer_ip		= "203.0.113.10";
	public static int		UDP_LogServer_PORT		= 8001;
	public static string	softUpdateUrl			= "https://softupdate.game.example";
	public static string	announcementFileName	= "tw_zhtw_Announcement.txt";
	/// <summary>
	/// -1 means unset: the node ID getters below fall back to channel defaults while their field
	/// still holds -1.
	/// </summary>
	public static int		SoftUpdateSettingsNodeID_FromServer		= -1;
	public static int		SoftUpdateArtNodeID_FromServer			= -1;
	public static int		SoftUpdateTranslationNodeID_FromServer	= -1;
	public static bool		isNotifyNewVersion_FromServer			= false;
	public static string	UrlDeeplinkScheme		= "t12kdeeplinkscheme";

	// 圖檔伺服器節點
	private static int m_BackEndPic_Node_id	{	get { return isVersion_TwOnlyR == true ? 300 : 135; }}

	/// <summary> 圖檔伺服器url </summary>
	public static string BackEndPic_URL		{	get { return string.Format("https://softupdate.game.example/node{0}/" , m_BackEndPic_Node_id); }}

	public const string GOOGLE_PUSH_REGISTER 	= "http://notify.game.example/google_push_register.jsp"	;
	public const string APPLE_PUSH_REGISTER  	= "http://notify.game.example/apple_push_register.jsp"	;

	public const string WebLoginHost = "https://login.game.example/";

	/// <summary> 當initServer沒反應時啟動的預設IP，指向一台備援的伺服器 </summary>
	public static IP_PortClass DefaultHost = new IP_PortClass(){Name="None",
																IP = "192.168.110.221",
																PORT = 1689, };

	#region 首次連線排程器Server IP
	/// <summary> 設定時，首次連線排程器改連這個Host(例：本機的 Virtual Server)，不用下方的固定位址 </summary>
	public static IP_PortClass FirstConnect_SchedulerServer_Host = null;

	/// <summary>
	/// Returns the override host's IP when FirstConnect_SchedulerServer_Host is set; otherwise
	/// JpOnlyJ is checked before TwOnlyR, and with the current flags the TwOnlyR literal is
	/// returned, which equals the final fallback.
	/// </summary>
	public static string FirstConnect_SchedulerServer_IP
	{
		get
		{
			if( FirstConnect_SchedulerServer_Host != null ) { return FirstConnect_SchedulerServer_Host.IP; }
			if( isVersion_JpOnlyJ == true )
			{
				return @"203.0.113.1";
			}
			else if( isVersion_TwOnlyR == true )
			{
				return @"203.0.113.2";
			}

			return @"203.0.113.2";
		}
	}
	#endregion

#region 首次連線排程器Server PORT
	/// <summary>
	/// Mirrors the IP getter: the override host's PORT first, then JpOnlyJ, then TwOnlyR; unlike
	/// the IP getter, the final fallback port differs from the TwOnlyR one.
	/// </summary>
	public static int FirstConnect_SchedulerServer_PORT
	{
		get
		{
			if( FirstConnect_SchedulerServer_Host != null ) { return FirstConnect_SchedulerServer_Host.PORT; }
			if( isVersion_JpOnlyJ == true )
			{
				return 1695;
			}
			else if( isVersion_TwOnlyR == true )
			{
				return 6690;
			}

			return 1690;
		}
	}
#endregion

	#region Get下載URL
	// Get下載URL
	public static string GetDownloadURL()
	{
		// ChannelType() returns GooglePlay, so this yields the Play store link built from
		// Utility_SDK.GetAppPackageName(). GameRoom and None reach the default, which logs an
		// error and returns an empty string.
		switch( ChannelType() )
		{
			case eChannelType.Unity_Editor:
				return "https://unity3d.com/";

			case eChannelType.GooglePlay:
				return "https://play.google.com/store/apps/details?id=" + Utility_SDK.GetAppPackageName();

			case eChannelType.AppleStore:
				return "https://itunes.apple.com/app/idAPP_STORE_ID";

			default:
				Debug.LogError( "渠道對應的下載URL 尚未定義，渠道：" + ChannelType() );
				break;
		}

		return string.Empty;	
	}
	#endregion

	#region Get下載的Site名稱
	// Get下載的Site名稱
	public static string GetDownloadSitName()
	{
		// Unlike GetDownloadURL, this has a GameRoom case, so only None reaches the default that
		// logs and returns empty.
		switch( ChannelType() )
		{
			case eChannelType.Unity_Editor:
				return "   電腦Editor運行時，Build檔設定的版號，應該設定為1.0   ";

			case eChannelType.GooglePlay:
				return "Google Play";

			case eChannelType.AppleStore:
				return "Apple Store";

			case eChannelType.GameRoom:
				return "Gameroom";

			default:
				Debug.LogError( "渠道下載位置名稱尚未定義" );
				break;
		}

		return string.Empty;
	}
	#endregion

	#region 渠道，預設值，為了不影響版控
	// 渠道，預設值，為了不影響版控
	public static eChannelType ChannelType()
	{

		// A fixed return, so every channel switch in this class takes its GooglePlay case.
		return eChannelType.GooglePlay;
	}
	#endregion

	// 玩家下載渠道（Google Play、 iTunes）
	public static int PurchaseChannelType	{ 	get { return 0; }}
	/// <summary>
	/// TwOnlyR short-circuits the chain to its own node; the language tests run only when it is
	/// false, and enus and every other language share one node.
	/// </summary>
	public static string terms_NodeID	{ 	get	{ return isVersion_TwOnlyR == true ? "301" :
														  LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ? @"98" :		// 繁體中文
														  LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.enus ? @"129" :		// 英文
														  @"129"	;		// 預設
	}}
	/// <summary>
	/// Prefixes the current language code string, so the file name follows LanguageModule even
	/// while TwOnlyR pins the node.
	/// </summary>
	public static string termsFileName	{	get { return LanguageModule.CurrentLanguageCodeString + "_terms.txt"; }}
	public static bool IsResetToDefaultServer()	{	return false;	}
	/// <summary>
	/// The announcement node follows TwOnlyR only, not the language.
	/// </summary>
	public static string SoftUpdateLoginAnnouncementNodeID_FromServer { get { return (isVersion_TwOnlyR == true) ? "299":"99"; }}
	/// <summary>
	/// Terms_MD5_Url and Terms_Url both take terms_NodeID, so changing the node logic moves both
	/// the list and the content URL.
	/// </summary>
	public static string Terms_MD5_Url 		{	get { return string.Format("https://softupdate.game.example/list/{0}.txt" ,terms_NodeID); }}			// 條款清單
	public static string Terms_Url 			{	get	{		return string.Format("https://softupdate.game.example/node{0}/{1}" ,terms_NodeID ,termsFileName ); }}		// 條款內容
	/// <summary>
	/// Combines the TwOnlyR-chosen announcement node with the announcementFileName field.
	/// </summary>
	public static string announcement_Url	{	get	{		return string.Format("https://softupdate.game.example/node{0}/{1}" ,SoftUpdateLoginAnnouncementNodeID_FromServer ,announcementFileName ); }}		// 公告
	// 討論版
	public static string HomeActivityWebViewURL =	"https://login.game.example/"	;

	// 美術素材
	public static int GetArtAsset_SoftUpdateNodeID()
	{
		// 為了可以透過中控路由
		if( SoftUpdateArtNodeID_FromServer != -1 ) { return SoftUpdateArtNodeID_FromServer; }

		// Reached only while SoftUpdateArtNodeID_FromServer is -1; channels without a case (None,
		// GameRoom) return 0.
		switch( ChannelType() )
		{
			case eChannelType.GooglePlay:	{ return 131; }
			case eChannelType.AppleStore:	{ return 115; }
			case eChannelType.Unity_Editor:	{ return 123; }

			default:
				break;
		}

		return 0;
	}
	public static int GetSettings_SoftUpdateNodeID()
	{
		// 為了可以透過中控路由
		if( SoftUpdateSettingsNodeID_FromServer != -1 ) { return SoftUpdateSettingsNodeID_FromServer; }

		// All three listed channels map to the same node, so only the server override or an
		// unlisted channel, which returns 0, changes the result.
		switch( ChannelType() )
		{
			case eChannelType.GooglePlay:	{ return 130; }
			case eChannelType.AppleStore:	{ return 130; }
			case eChannelType.Unity_Editor:	{ return 130; }

			default:
				break;
		}

		return 0;
	}

	/// <summary>
	/// Hard-coded to 2, equal to eClientOS_PlatformType.Android, whatever ChannelType() returns.
	/// </summary>
	public static int ClientOS_Platform()	{	return 2;	}	// 2 : [Const_ChannelType.ChannelID_GooglePlay] 「Android」 ;	1 : [Const_ChannelType.ChannelID_AppleStore] 「iOS」 ; 0: 獨立連線，或是下載序號(RedeemCode)

	// 2021/03/30 Add 購買訂閱停用者不顯示，TW小雞寶典歸零
	#region 訂購停用者(2021/03/30)	// TW小雞寶典歸零
	public static bool	Get_SubscriptionState	{ get {
		// Every Get_ flag below tests TwOnly first, then TwOnlyR, then JpOnlyJ, so the earliest
		// true flag decides; with only TwOnlyR true, each of them currently returns false.
		if		( isVersion_TwOnly	== true ) { return true ; }
		else if	( isVersion_TwOnlyR	== true ) { return false	;	}
		else if	( isVersion_JpOnlyJ	== true ) { return false	;	}
		// With all three version flags false, each of these getters also returns false.
		return	false	;
	}}

	public static bool	Get_VipState			{ get	{
		if		( isVersion_TwOnly 	== true ) { return true	; }
		else if	( isVersion_TwOnlyR	== true ) { return false	;	}
		else if	( isVersion_JpOnlyJ	== true ) { return false	; }
		return	false	;
	}}
	public static bool	Get_BuyCoinState		{ get	{
		if		( isVersion_TwOnly 	== true ) { return true	; }
		else if	( isVersion_TwOnlyR	== true ) { return false	;	}
		else if	( isVersion_JpOnlyJ	== true ) { return false	; }
		return	false	;
	}}
	public static bool	Get_BuyDiamondState		{ get	{
		// JpOnlyJ returns true here and in the IAP, deposit, new-player deposit, GroupUp, gift and
		// LINE getters, but false for subscription, VIP, coin and old month card.
		if		( isVersion_TwOnly 	== true ) { return true	; }
		else if	( isVersion_TwOnlyR	== true ) { return false	;	}
		else if	( isVersion_JpOnlyJ	== true ) { return true	; }
		return	false	;
	}}
	public static bool	Get_OldMonthCardState	{ get	{
		if		( isVersion_TwOnly 	== true ) { return true	; }
		else if	( isVersion_TwOnlyR	== true ) { return false	;	}
		else if	( isVersion_JpOnlyJ	== true ) { return false	; }
		return	false	;
	}}
	public static bool	Get_IAPState			{ get	{
		if		( isVersion_TwOnly 	== true ) { return true	; }
		else if	( isVersion_TwOnlyR	== true ) { return false	;	}
		else if	( isVersion_JpOnlyJ	== true ) { return true	; }
		return	false	;
	}}

	// 2021/03/30 Add 台灣新玩家特惠一天半(將 IAP 打包)
	public static bool	Get_NewPlayerDeposit	{ get	{
		if		( isVersion_TwOnly 	== true ) { return true	; }
		else if	( isVersion_TwOnlyR	== true ) { return false	;	}
		else if	( isVersion_JpOnlyJ	== true ) { return true	; }
		return	false	;
	}}
	public static bool	Get_DepositState		{ get	{
		if		( isVersion_TwOnly 	== true ) { return true	; }
		else if	( isVersion_TwOnlyR	== true ) { return false	;	}
		else if	( isVersion_JpOnlyJ	== true ) { return true	; }
		return	false	;
	}}

	// 2021/03/30 Add 台灣要求關閉公會(所有公會功能)
	public static bool	Get_GroupUpState		{ get	{
		if		( isVersion_TwOnly 	== true ) { return true	; }
		else if	( isVersion_TwOnlyR	== true ) { return false ;	}
		else if	( isVersion_JpOnlyJ	== true ) { return true	; }
		return	false	;
	}}

	// 2021/03/30 Add 台灣要求關閉禮包贈送功能
	public static bool	Get_GiftPackageState	{ get	{
		if		( isVersion_TwOnly 	== true ) { return true ; }
		else if	( isVersion_TwOnlyR	== true ) { return false ;	}
		else if	( isVersion_JpOnlyJ	== true ) { return true	; }
		return	false	;
	}}

	// 2021/11/08 Add 台灣要求關閉加入 LINE 好友功能
	public static bool	Get_LineState	{ get	{
		if		( isVersion_TwOnly 	== true ) { return true ; }
		else if	( isVersion_TwOnlyR	== true ) { return false ;	}
		else if	( isVersion_JpOnlyJ	== true ) { return true	; }
		return	false	;
	}}

	#endregion

}
