/*
 * Drives the home screen: it caches its child objects by name, builds the right-hand system
 * buttons, places the current team's 3D models, and keeps red dots and countdown labels in step
 * with the game modules. Awake looks up every object. Start creates the shared global UI, then
 * SetHomeSendPacket runs a chain of server syncs before SetAllBtn, SetHomeScene, SetRedDot and
 * SetRightAllBtnStatic build the screen. Afterwards OnUpdateUI and OnUIMessage re-run parts of
 * that setup when other views close or send messages, and Update refreshes countdown texts every
 * frame. Positions in str_allBtn are shared by m_allBtn, by hardcoded indices throughout, and by
 * the eHomeSystemBtn casts in SetAllBtn, so that list's order carries meaning. Right-side buttons
 * are sorted into pages of four and paged by reparenting button groups between two root slots, and
 * the left side cycles three background images by reparenting them too.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主場景UI View層
/// </summary>
public sealed class Home_UIView : MainUIBase
{
	/// <summary>
	/// 主場景群組枚舉
	/// </summary>
	private enum eHomeGroup { None = -1, Role_InfoRoot, Home_Top_Btn, Home_Right_Btn, Home_Left_Btn, Home_Bottom_Right_Btn, MAX };

	/// <summary>
	/// Filled in Awake from str_homeGroup and read through eHomeGroup casts in SetActiveBtnGroup.
	/// Index 0 ("Home_Role") is Role_InfoRoot, 1 is Home_Top_Btn, and so on up to 4 ("Bottom_2")
	/// for Home_Bottom_Right_Btn. Reordering either list on its own would toggle the wrong group.
	/// </summary>
	private GameObject[] m_homeGroup;

    /// <summary>
    /// 主場景左側背景圖物件
    /// </summary>
    private GameObject[] m_LeftImgRoot = new GameObject[3];

    /// <summary>
    /// 主場景左側背景圖父物件
    /// </summary>
    private GameObject m_BgRoot01;

    /// <summary>
    /// 主場景左側背景圖父物件
    /// </summary>
    private GameObject m_BgRoot02;

    /// <summary>
    /// 主場景左側背景轉換列表 - 現在是哪一頁
    /// </summary>
    private int LeftPageNumber = 1;

    /// <summary>
    /// 主場景右側轉跳按鈕列表
    /// </summary>
    private string[] m_RightLocationText = new string[] {
        "IconRoot1",
        "IconRoot2",
        "IconRoot3",
        "IconRoot4",
    };

    /// <summary>
    /// 顯示右側各頁按鈕的List
    /// </summary>
    private List<HomeRightIconGroup> m_RightBtnList = new List<HomeRightIconGroup>();

    /// <summary>
    /// 顯示右側當前是哪一頁
    /// </summary>
    private int RightPageNumber = 1;

    /// <summary>
    /// 舊場景名稱
    /// </summary>
    private string m_Last_SceneName = string.Empty;

    /// <summary>
    /// 每頁按鈕數量
    /// </summary>
    private const int OnePageCount = 4;

    /// <summary>
    /// Names looked up in Awake. Their order must stay aligned with the eHomeGroup values, which
    /// start at zero after None.
    /// </summary>
    private string[] str_homeGroup = new string[] {
        "Home_Role",
        "Top",
        "Right",
        "Left",
        "Bottom_2",
    };

	/// <summary>
	/// Slot i here pairs with the i-th root of hero_01 to hero_05 in m_role3DModleRoots and with
	/// team member i in SetAllRole. Together they map the team order onto the five on-screen
	/// positions.
	/// </summary>
	private string[] str_roleInfos = new string[] {
		"Role1","Role2","Role3","Role4","Role5",
	};

	/// <summary>
	/// Twenty-nine names, indexed 0 to 28. Each name's index is its m_allBtn index, and in
	/// SetAllBtn it is cast straight to eHomeSystemBtn to pick the click handler and label. Other
	/// code also reaches buttons by raw index, such as 3, 10, 19, 21, 25, 26 and 28. Inserting or
	/// moving an entry therefore changes which button all of those lines touch.
	/// </summary>
	private string[] str_allBtn = new string[] {
		"Goddess_Btn","Gift_Btn","Honor_Btn","Activity_Btn","Ranking_Btn",
		"Mail_Btn","Friend_Btn","FB_Btn","Role_Btn","Egg_Btn",
		"Store_Btn","Fashion_Btn", "Task_Btn","Achievement_Btn","backpack_Btn",
		"Alliance_Btn","Fight_Btn","Adventure_Btn","NewbieCarnival_Btn","Carnival_Btn",
		"Train_Btn", "Dragon_Btn", "GiftPackage_Btn","HeroBook_Btn", "Baha_Btn", 
        "GiftPackageNew_Btn", "GoddessWish_Btn_Switch", "Combine_Btn","Other_Btn"
	};

	/// <summary>
	/// 新手禮包UI按鈕剩餘時間TEXT物件
	/// </summary>
    private GameObject m_NewIap_TimeText;

    /// <summary>
    /// Found by name outside m_allBtn. With IAP enabled, SetRightAllBtnStatic shows exactly one of
    /// this button, m_allBtn[25] and m_allBtn[1]. OnBtnClick reads this button's activeSelf to
    /// decide which purchase view Btn_IAPStore opens.
    /// </summary>
    private GameObject m_FirstIAPBtn;

	/// <summary>
	/// 限時禮包UI按鈕剩餘時間TEXT物件
	/// </summary>
    private GameObject m_Gift_TimeText;

    /// <summary>
    /// 龍珠活動UI按鈕剩餘時間TEXT物件
    /// </summary>
    private GameObject m_Dragon_TimeText;

    /// <summary>
    /// 龍珠活動UI領獎TEXT物件
    /// </summary>
    private GameObject m_Dragon_ReceiveText;

    /// <summary>
    /// 大富翁活動UI按鈕剩餘時間TEXT物件
    /// </summary>
    private GameObject m_Ceremony_TimeText;

    /// <summary>
    /// 大富翁活動UI領獎TEXT物件
    /// </summary>
    private GameObject m_Ceremony_ReceiveText;

    /// <summary>
    /// 豐收活動UI按鈕剩餘時間TEXT物件
    /// </summary>
    private GameObject m_NewCeremony_TimeText;

    /// <summary>
    /// 豐收活動UI領獎TEXT物件
    /// </summary>
    private GameObject m_NewCeremony_ReceiveText;

    /// <summary>
    /// 女神許願池剩餘時間
    /// </summary>
    private GameObject m_GoddessWish_FinishedText;

    /// <summary>
    /// 女神許願池按鈕
    /// </summary>
    private GameObject m_GoddessWish_Btn;

	/// <summary>
	/// 主場景角色InfoView
	/// </summary>
	private GameObject[] m_roleInfos;

	/// <summary>
	/// 主場景Right所有按鈕物件
	/// </summary>
	private GameObject[] m_allBtn;

    /// <summary>
    /// 左側換頁按鈕
    /// </summary>
    private GameObject m_LeftGroupBtn;

    /// <summary>
    /// 左側換頁動畫物件
    /// </summary>
    private Animator m_LeftAnimator;

	/// <summary>
	/// 主場景role3D模組Root
	/// </summary>
	private GameObject[] m_role3DModleRoots;

	/// <summary>
	/// Module singletons cached in Awake. Later code also reaches several of the same modules
	/// directly through Singleton&lt;...&gt;.Ins.
	/// </summary>
	private RoleMainModule m_roleMainModule;
	private TeamModule m_teamMoule;
	private StageModule m_stageModule;
	private HomeModule m_homeModule;
	private DragonModule m_dragonModule;
    private ActivityModule m_activityModule;
    /// <summary>
    /// Assigned only in the CreateSimplePrefab callback inside SetAllBtn. LoadSence's scene-ready
    /// step searches under it for the five hero roots, and SetRole3DModel searches under it for the
    /// main camera, so both depend on that prefab having been created first.
    /// </summary>
    private GameObject m_homeHeroRoot;

	/// <summary>
	/// Completion callback stored by SetAllRole. The m_HomeViewRoleCurrentLeftCount setter fires it
	/// when the pending model count reaches zero, then clears it, so it runs once per stored
	/// callback.
	/// </summary>
	private System.Action mSetAllRoleFinishCallBack;
	/// <summary>
	/// Backing field for m_HomeViewRoleCurrentLeftCount. SetAllRole writes it directly to reset the
	/// count to zero. Going through the setter would instead fire whatever callback was still
	/// stored.
	/// </summary>
	private int m_HomeViewRoleCurrentLeftCount_GetSetValue;

    /// <summary>
    /// 紀錄當前是哪個場景
    /// </summary>
    public static string TestUse_SceneName = string.Empty;

    /// <summary>
    /// 右側換頁按鈕
    /// </summary>
    private GameObject m_RightGroupBtn;

    /// <summary>
    /// 右側換頁動畫物件
    /// </summary>
    private Animator m_RightAnimator;

    /// <summary>
    /// 右側換頁按鈕組GameObject
    /// </summary>
    private GameObject m_RightRootGO01;

    /// <summary>
    /// 右側換頁按鈕組GameObject
    /// </summary>
    private GameObject m_RightRootGO02;

    /// <summary>
    /// 右側換頁按鈕組GameObject
    /// </summary>
    private GameObject m_RightBtnGroup01;

    /// <summary>
    /// 右側換頁按鈕組GameObject
    /// </summary>
    private GameObject m_RightBtnGroup02;

    /// <summary>
    /// 右側換頁按鈕組GameObject
    /// </summary>
    private GameObject m_RightBtnGroup03;

    /// <summary>
    /// 右側換頁按鈕組GameObject
    /// </summary>
    private GameObject m_RightBtnGroup04;

    /// <summary>
    /// 右側換頁按鈕放置按鈕定位點物件
    /// </summary>
    private GameObject[] m_RightLocationGO01;

    /// <summary>
    /// 右側換頁按鈕放置按鈕定位點物件
    /// </summary>
    private GameObject[] m_RightLocationGO02;

    /// <summary>
    /// 右側換頁按鈕放置按鈕定位點物件
    /// </summary>
    private GameObject[] m_RightLocationGO03;

    /// <summary>
    /// 右側換頁按鈕放置按鈕定位點物件
    /// </summary>
    private GameObject[] m_RightLocationGO04;

    /// <summary>
    /// UI訊息列舉
    /// </summary>
    public enum eHomeUIMessage
    {
        /// <summary>
        /// 進入主介面
        /// </summary>
        OpenHomeInfo,

        /// <summary>
        /// 進入其他介面
        /// </summary>
        CloseHomeInfoObjs,

        /// <summary>
        /// 設置紅點訊息
        /// </summary>
        SetRedDot,

        /// <summary>
        /// 重繪器右按鈕
        /// </summary>
        OnRefreshRightBtn,

        /// <summary>
        /// 把Home Hero關掉
        /// </summary>
        OnCloseHomeBGSceneCamera
    }

    /// <summary>
    /// 覆寫 父類別 UIBase 中的 UI消息 入口
    /// </summary>
    /// <param name="iObject"></param>
    public override void OnCreateUISend(params object[] iObjects) { }

    /// <summary>
    /// 直接摧毀UI
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        // Removes the whole home view object. Unity carries out the destruction at the end of the
        // current frame.
        Destroy(gameObject);
    }

    /// <summary>
    /// 覆寫 父類別 UIBase 中的 UI消息 入口
    /// </summary>
    /// <param name="iObject"></param>
    public override void OnUIMessage(params object[] iObject)
    {
        // The first argument selects the message. Values not listed here fall through with no
        // effect, and any further arguments are not read.
        switch ((eHomeUIMessage)iObject[0])
        {
            case eHomeUIMessage.CloseHomeInfoObjs:
                CloseHomeInfoObjs();
                break;
            case eHomeUIMessage.OpenHomeInfo:
                {
                    // 啟用 UIPreferecneModule 紀錄的當前主要場景
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);

                    // 調整場景的光源亮度
                    Singleton<SceneModule>.Ins.ChangeLighttingSettings(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.name);

                    // 設置該UI上方的貨幣文字
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                        Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                        eCurrencyType.Coin,
                        eCurrencyType.Diamond,
                        eCurrencyType.Energy
                        );

                    // 設置該UI上方的玩家資訊
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.ResetPlayerInfo);

                    // 收到這個訊息，代表跑馬燈已經準備好，
                    // 這個訊息會去呼叫跑馬燈更新資訊
                    Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Global_Marquee_UIView>(
                        Global_Marquee_UIView.eMarqueeType.Open
                        );

                    // Only the role info root and the 3D models are shown here. Player info, the
                    // four button groups and BannerTop are hidden.
                    SetActiveBtnGroup(false, true, false);
                }
                break;
            case eHomeUIMessage.SetRedDot:
                SetRedDot();
                break;
            case eHomeUIMessage.OnRefreshRightBtn:
                SetRightAllBtnStatic();
                break;
            case eHomeUIMessage.OnCloseHomeBGSceneCamera:
                {
                    // Looks up home_hero and its camera_root under the current background scene on
                    // every call. OpenHomeInfoObjs and the scene-ready step in LoadSence set the
                    // same camera_root active again.
                    var _homeBgRoot = GetGO(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform, "home_hero");
                    var _cemeraRoot = GetGO(_homeBgRoot.transform, "camera_root");
                    _cemeraRoot.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {
        // Returning from a battle restores the home music from the first StageSectionData row,
        // then continues into the normal refresh below.
        if (iDestroyUIClassType == typeof(BattleMain_UIView))
        {
            Singleton<SoundModule>.Ins.PlayBGM(Singleton<SettingsModule>.Ins.GetSettingsData<StageSectionData>()[0].bgm);
        }
        else if (iDestroyUIClassType == typeof(Global_TextDialog_UIView))
        {
            // Closing a text dialog skips the whole refresh, so red dots, buttons and the scene
            // are not rebuilt for it.
            return;
        }

        // The refresh runs in a fixed order. Global settings and the server red-dot flags come
        // first, then the left pages reset to page one, then the scene and models. After that come
        // the red dots that read the updated flags, and finally the right buttons.
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, iDestroyUIClassType);

        Singleton<RedDotModule>.Ins.SetHomePageRedDot();

        SetLeftChangeBtnPageOne();
        SetHomeScene();

        SetRedDot();
        SetRightAllBtnStatic();

        // OpenHomeInfoObjs dereferences CurrentHomeBGScene, so it runs only once a background
        // scene has been stored. Without one, the info objects are left as they are.
        if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
        {
            OpenHomeInfoObjs();
        }
    }

	/// <summary>
	/// 接收封包的回調
	/// </summary>
	private void ReceivePacketCallBack()
	{
        // Hides the countdown first. It is shown again only when the new-player deposit setting is
        // on, the player has no recorded close ID, and deposit data is present or has just been
        // fetched. Every branch ends in SetHomeBannerOrOther; on the fetch path, that happens only
        // inside the coroutine's callback. The label is the Title_Text child of m_allBtn[3], found
        // in Awake.
        m_NewIap_TimeText.SetActive(false);
        if (RPS_ProjectSettings.Get_NewPlayerDeposit)
        {
            var isCloseBtnByCloseID = Singleton<PlayerModule>.Ins.CheckNewPlayerActivityHomePageBtnCloseIDExist((int)eACtivityCloseID._41);
            var _modu = Singleton<NewIAPModule>.Ins;
            if (!isCloseBtnByCloseID)
            {
                if (_modu.NewIAPDepositDataList.Count <= 0)
                {
                    // Shows a loading overlay while deposit data is fetched. The same callback
                    // that reveals the countdown turns the overlay off.
                    Singleton<LoadingViewModule>.Ins.AlphaLoading_Clark(true);
                    StartCoroutine(_modu.GetNewIAPDepositDataList(() =>
                    {
                        Singleton<LoadingViewModule>.Ins.AlphaLoading_Clark(false);
                        m_NewIap_TimeText.SetActive(true);
                        SetHomeBannerOrOther();
                    }));
                }
                else
                {
                    m_NewIap_TimeText.SetActive(true);
                    SetHomeBannerOrOther();
                }
            }
            else
            {
                SetHomeBannerOrOther();
            }
        }
        else
        {
            SetHomeBannerOrOther();
        }
	}

	private void SetHomeBannerOrOther()
	{
		// Starts the banner step as a coroutine so that it can wait a frame first.
		StartCoroutine(SetHomeBannerOrOtherDelay());
	}

	private IEnumerator SetHomeBannerOrOtherDelay()
	{
		// Waits one frame before the banner is touched.
		yield return null;

		// The steps run in a chain. The banner controller refreshes, then SetupActivityBanner
		// syncs the goddess wish pool, and only then does this callback show the broadcast and any
		// VIP level-up.
		SetupActivityBanner
		(
			() =>
			{
				Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast();
				Singleton<VipModule>.Ins.ShowVipLevelUp();
			}
		);
	}

	/// <summary>
	/// 返回鍵響應事件
	/// </summary>
	public override void OnEscKeyCalled()
	{
		// Offers the quit dialog only while the dialog module reports no full text dialog is open.
		// OK quits the application; cancel has no action.
		if (Singleton<SystemDialogModule>.Ins.isShowDialogTextUIViewFull_exist() == false)
			Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(false,
				GetGameText(eGameText.DialogSentence.title_system),
				GetGameText(eGameText.DialogSentence.message_close_game),
				GetGameText(eGameText.DialogSentence.btn_ok),
				GetGameText(eGameText.DialogSentence.btn_cancel),
				() => { Application.Quit(); },
				null);
	}

	/// <summary>
	/// Awake 取得各個主場景群組
	/// </summary>
	private void Awake()
	{
		// Each array is filled from its name list. The rest of the class indexes these arrays by
		// the positions of those names.
		m_homeGroup = GetGOs(str_homeGroup);
		m_roleInfos = GetGOs(str_roleInfos);
		m_allBtn = GetGOs(str_allBtn);
		// 取得首充用，兩個按鈕，並設置文字
		m_FirstIAPBtn = GetGO("NewIAP_Btn");
		// Labels the first-IAP button's SysText child once here. SetAllBtn later labels only
		// children of m_allBtn entries.
		ExtendFunction.SetText(GetGO(m_FirstIAPBtn.transform, "SysText"), GetGameText(eGameText.UIPhrase.Iap.firstIAPName));
		// 取得存在m_allBtn陣列中的時間文字物件
		m_NewIap_TimeText = GetGO(m_allBtn[3].transform, "Title_Text");
		// Both countdown labels sit inside m_allBtn entries. The one driven by the new-IAP timer
		// is under index 3, and the gift-package one is under index 25.
		m_Gift_TimeText = GetGO(m_allBtn[25].transform, "TimeText");

		// 設定CameraObject
		GetComponent<Canvas>().worldCamera = Singleton<CameraModule>.Ins.Camera2D;

		// 初始化模組
		m_roleMainModule = Singleton<RoleMainModule>.Ins;
		m_teamMoule = Singleton<TeamModule>.Ins;
		m_stageModule = Singleton<StageModule>.Ins;
		m_homeModule = Singleton<HomeModule>.Ins;
		m_dragonModule = Singleton<DragonModule>.Ins;
		m_activityModule = Singleton<ActivityModule>.Ins;

		// 設置預設玩家資訊
		RoleMain RM = m_roleMainModule.GetRoleBySerialID(m_teamMoule.GetPVE_InUseTeam() == null ?
			m_teamMoule.GetPVETeam(TeamType.PVE1).GetAllMemberID()[0] : m_teamMoule.GetPVE_InUseTeam().GetAllMemberID()[0]);

		// The default selected role is the first member of the PVE team in use, or of the PVE1
		// team when none is in use. GetAllMemberID()[0] needs that team to return at least one
		// entry.
		Singleton<UIPreferecneModule>.Ins.setClickRoleMainData(RM);

		// 初始主場景後面舞台的換頁按鈕
		GameObject LeftGroupBtn = GetGO("Left");
		// The left root provides the page button, its animator and three background roots. Only
		// the first two ImgRoot objects are kept as slots; the third is read just to find the
		// third image.
		m_LeftGroupBtn = GetGO(LeftGroupBtn.transform, "BtnChange");
		m_LeftAnimator = LeftGroupBtn.GetComponent<Animator>();
		GameObject LeftBackGroundRoot01 = GetGO(LeftGroupBtn.transform, "BgRoot1");
		GameObject LeftBackGroundRoot02 = GetGO(LeftGroupBtn.transform, "BgRoot2");
        GameObject LeftBackGroundRoot03 = GetGO(LeftGroupBtn.transform, "BgRoot3");

        m_BgRoot01 = GetGO(LeftBackGroundRoot01.transform, "ImgRoot");
		m_BgRoot02 = GetGO(LeftBackGroundRoot02.transform, "ImgRoot");
        GameObject m_BgRoot03 = GetGO(LeftBackGroundRoot03.transform, "ImgRoot");
        // m_LeftImgRoot holds the three page images. The page logic reparents them between
        // m_BgRoot01 and m_BgRoot02.
        m_LeftImgRoot[0] = GetGO(m_BgRoot01.transform, "Img1"); 
        m_LeftImgRoot[1] = GetGO(m_BgRoot02.transform, "Img2"); 
        m_LeftImgRoot[2] = GetGO(m_BgRoot03.transform, "Img2"); 

        // 初始主場景主要按鈕功能的換頁按鈕
        GameObject RightGroupBtn = GetGO("Right");
        m_RightGroupBtn = GetGO(RightGroupBtn.transform, "ButtonChange");
        m_RightAnimator = RightGroupBtn.GetComponent<Animator>();
        // m_RightRootGO01 and m_RightRootGO02 are the two slots that OnRightChangeBtnLogic moves
        // button groups between. The four Turn1 groups hold the pages' contents.
        m_RightRootGO01 = GetGO("BtnTurnGo").transform.Find("Root1/Turn1Root").gameObject;
        m_RightRootGO02 = GetGO("BtnTurnCome").transform.Find("Root2/Turn1Root").gameObject;
        m_RightBtnGroup01 = GetGO(m_RightRootGO01.transform, "Turn1");
        m_RightBtnGroup02 = GetGO(m_RightRootGO02.transform, "Turn1");
        m_RightBtnGroup03 = GetGO(GetGO("BtnTurnCome2").transform.Find("Root3/Turn1Root").transform, "Turn1");
        m_RightBtnGroup04 = GetGO(GetGO("BtnTurnCome3").transform.Find("Root4/Turn1Root").transform, "Turn1");
        // Each page's four anchors are found by the m_RightLocationText names under its root.
        // SetRightAllBtnStatic parents icons 0-3 under the GO02 anchors, 4-7 under GO01, 8-11
        // under GO03 and 12-15 under GO04.
        m_RightLocationGO01 = GetGOs(m_RightRootGO01.transform, m_RightLocationText);
        m_RightLocationGO02 = GetGOs(m_RightRootGO02.transform, m_RightLocationText);
        m_RightLocationGO03 = GetGOs(GetGO("BtnTurnCome2").transform.Find("Root3/Turn1Root").transform, m_RightLocationText);
        m_RightLocationGO04 = GetGOs(GetGO("BtnTurnCome3").transform.Find("Root4/Turn1Root").transform, m_RightLocationText);

        // 設定左側背景轉換按鈕的功能
        m_LeftGroupBtn.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(0, OnLeftChangeBtnLogic, "-1");
        // 設定右側主頁按鈕的功能
        m_RightGroupBtn.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(0, OnRightChangeBtnLogic, "-1");

        // 設置按鈕解鎖
        m_allBtn[eHomeSystemBtn.Btn_DragonTreasure.GetHashCode()].GetComponent<LockSprite>().SetLockStatus(eSystemIDData.Treasure);
        // GetHashCode on an int-based enum value returns that value, so these are plain indices
        // into m_allBtn. SetRightAllBtnStatic repeats both lock calls on every rebuild. The page
        // buttons wired just above pass an int payload of 0, which neither page handler reads.
        m_allBtn[eHomeSystemBtn.Btn_Alliance.GetHashCode()].GetComponent<LockSprite>().SetLockStatus(eSystemIDData.Alliance);

        // 儲存ALL按鈕的TEXT物件
        m_Dragon_TimeText = GetGO(m_allBtn[21].transform, "Time_Text");
        // Caches the time and receive labels of buttons 21, 19 and 18, plus the label and inner
        // button of 26. The receive labels get their text once here and are only toggled
        // afterwards.
        m_Dragon_ReceiveText = GetGO(m_allBtn[21].transform, "Receive_Text");
        ExtendFunction.SetText(m_Dragon_ReceiveText, GetGameText(eGameText.UIPhrase.DragonTreasure.reward_get));
        m_Ceremony_TimeText = GetGO(m_allBtn[19].transform, "Time_Text");
        m_Ceremony_ReceiveText = GetGO(m_allBtn[19].transform, "Receive_Text");
        ExtendFunction.SetText(m_Ceremony_ReceiveText, GetGameText(eGameText.UIPhrase.DragonTreasure.reward_get));
        m_NewCeremony_TimeText = GetGO(m_allBtn[18].transform, "Time_Text");
        m_NewCeremony_ReceiveText = GetGO(m_allBtn[18].transform, "Receive_Text");
        ExtendFunction.SetText(m_NewCeremony_ReceiveText, GetGameText(eGameText.UIPhrase.DragonTreasure.reward_get));
        m_GoddessWish_FinishedText = GetGO(m_allBtn[26].transform, "Time_Text");
        m_GoddessWish_Btn = GetGO(m_allBtn[26].transform, "GoddessWish_Btn");

        // 設定Banner Scroller
        GameObject scroller = GetGO("Scroller");
        // Reuses a banner controller already on the scroller, or adds one. SetupActivityBanner
        // does the same lookup before it refreshes the controller.
        var isActivityBanner = scroller.GetComponent<ActivityArea_Banner_AutoController>();
        if (isActivityBanner == null)
        {
            isActivityBanner = scroller.AddComponent<ActivityArea_Banner_AutoController>();
        }

        // In this layout mode the top banner is scaled to 0.8, and every button is resized to 85%
        // of its current rect. For example, a 200 x 100 button becomes 170 x 85. This runs once,
        // in Awake.
        if (TeldatiaDefineStatic.IsiPhoneXMode)
        {
            // 放大 Banner 100 -> 80

            var bannerTop = GetGO("BannerTop");

            if (bannerTop != null)
            {
                bannerTop.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            }

            // 放大 右側按鈕
            float _btn_width = 0.85f;

            float _btn_height = 0.85f;

            for (int i = 0; i < m_allBtn.Length; i++)
            {
                float _width = m_allBtn[i].GetComponent<RectTransform>().rect.width * _btn_width;

                float _height = m_allBtn[i].GetComponent<RectTransform>().rect.height * _btn_height;

                m_allBtn[i].GetComponent<RectTransform>().sizeDelta = new Vector2(_width, _height);
            }
        }
	}

    /// <summary>
    /// 啟用UI時，此方法被呼叫
    /// </summary>
    private void Start()
    {
        // The rest of startup waits for the global UI to be created. Both singletons are
        // registered first because the currency message, and much of the code after it, reach
        // these views through Singleton<...>.Ins.
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_NoneStackUI_All_UIView>("Global_NoneStackUI_All",
            (Global_NoneStackUI_All_UIView roleGlobal) =>
            {
                // 插入 Singleton
                Singleton<Global_NoneStackUI_All_UIView>.InsertSingletonFromHierarchy<Global_NoneStackUI_All_UIView>();

                // 插入 Singleton
                Singleton<Home_UIView>.InsertSingletonFromHierarchy<Home_UIView>();

                // 設置該UI上方的貨幣文字
                Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                    Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                    eCurrencyType.Coin,
                    eCurrencyType.Diamond,
                    eCurrencyType.Energy
                    );

                // 第一次進入遊戲時，送封包去Server
                SetHomeSendPacket();
            }
            );
    }

    /// <summary>
    /// 每一幀刷新
    /// </summary>
    private void Update()
    {
        // Runs every frame. Each countdown block inside is skipped while its label is missing or
        // inactive.
        SetTimeText();
    }

    /// <summary>
    /// 更新時間文字
    /// </summary>
    private void SetTimeText()
    {
        // 新手禮包剩餘時間
        if (m_NewIap_TimeText != null && m_NewIap_TimeText.activeSelf)
        {
            // The label hides itself once the remaining span equals TimeSpan.Zero exactly. This
            // relies on the module reporting zero, rather than a negative span, at expiry.
            System.TimeSpan span = Singleton<NewIAPModule>.Ins.GetTime_NewIAPOver();

            ExtendFunction.SetText(m_NewIap_TimeText, Singleton<NewIAPModule>.Ins.GetStr_CountdownTime_Home(span));

            if (span == System.TimeSpan.Zero)
            {
                m_NewIap_TimeText.SetActive(false);
            }
        }

        // 豐收活動剩餘時間
        if (m_Ceremony_TimeText != null && m_Ceremony_TimeText.activeSelf)
        {
            // The same activity constant is passed to GetActivityEndTime here and in
            // SetShowTimeText.
            int _activityType = 24;

            long _time = m_activityModule.GetActivityEndTime(eActivityType.Carnival, _activityType);

            System.DateTime _activityEndTime = Utility.ServerLongToDateTime(_time);

            System.TimeSpan span = _activityEndTime - Singleton<TimeModule>.Ins.ServerTime;

            string _timeStringFormat = GetGameText(eGameText.UIPhrase.Global.formt_countdown_time);

            if (_activityEndTime >= Singleton<TimeModule>.Ins.ServerTime)
            {
                // Only Hours, Minutes and Seconds are formatted, so a span of 1 day 2:03:04 would
                // display 2, 3 and 4. SetShowTimeText activates this label only when less than one
                // whole day remains.
                ExtendFunction.SetText(m_Ceremony_TimeText, string.Format(_timeStringFormat, span.Hours, span.Minutes, span.Seconds));
            }
            else
            {
                // After the end time passes, the receive label replaces the countdown. With the
                // time label now inactive, this block stops running until SetShowTimeText
                // activates it again.
                m_Ceremony_ReceiveText.SetActive(true);
                m_Ceremony_TimeText.SetActive(false);
            }
        }

        // 大富翁活動剩餘時間
        if (m_NewCeremony_TimeText != null && m_NewCeremony_TimeText.activeSelf)
        {
            int _activityType = 24;

            // Same flow as the block above, for the NewCarnival activity and its own pair of
            // labels.
            long _time = m_activityModule.GetActivityEndTime(eActivityType.NewCarnival, _activityType);

            System.DateTime _activityEndTime = Utility.ServerLongToDateTime(_time);

            System.TimeSpan span = _activityEndTime - Singleton<TimeModule>.Ins.ServerTime;

            string _timeStringFormat = GetGameText(eGameText.UIPhrase.Global.formt_countdown_time);

            if (_activityEndTime >= Singleton<TimeModule>.Ins.ServerTime)
            {
                ExtendFunction.SetText(m_NewCeremony_TimeText, string.Format(_timeStringFormat, span.Hours, span.Minutes, span.Seconds));
            }
            else
            {
                m_NewCeremony_ReceiveText.SetActive(true);
                m_NewCeremony_TimeText.SetActive(false);
            }
        }

        // 龍珠活動剩餘時間
        if (m_Dragon_TimeText != null && m_Dragon_TimeText.activeSelf)
        {
            System.DateTime _dragonActivityEndTime = Utility.ServerLongToDateTime(m_dragonModule.GetDragonActivityEndTime());

            System.TimeSpan span = _dragonActivityEndTime - Singleton<TimeModule>.Ins.ServerTime;

            string _timeStringFormat = GetGameText(eGameText.UIPhrase.Global.formt_countdown_time);

            if (_dragonActivityEndTime >= Singleton<TimeModule>.Ins.ServerTime)
            {
                ExtendFunction.SetText(m_Dragon_TimeText, string.Format(_timeStringFormat, span.Hours, span.Minutes, span.Seconds));
            }
            else
            {
                // Expiry also sets the dragon module's extended flag. SetShowTimeText recomputes
                // that flag with checkExtendedState and reads it back to decide the receive label.
                m_dragonModule.SetExtendedState(true);
                m_Dragon_ReceiveText.SetActive(true);
                m_Dragon_TimeText.SetActive(false);
            }
        }

        // 首充禮包剩餘時間
        if (m_Gift_TimeText != null && m_allBtn[25].activeSelf)
        {
            // This block is keyed on the gift button's active state, not on the label's. The
            // second-promote countdown takes priority, then the normal countdown; otherwise the
            // label shows the closed text.
            if (Singleton<RecommendModule>.Ins.IsSecondPromoteState())
            {
                m_Gift_TimeText.SetActive(true);
                string _timeStringFormat = GetGameText(eGameText.UIPhrase.Global.formt_countdown_time);
                var span = Singleton<RecommendModule>.Ins.IsSecondPromoteTimeSpan();
                var _timeString = string.Format(_timeStringFormat, span.Hours, span.Minutes, span.Seconds);
                ExtendFunction.SetText(m_Gift_TimeText, _timeString);
            }
            else if (Singleton<RecommendModule>.Ins.IsNormalCountDownState())
            {
                m_Gift_TimeText.SetActive(true);
                string _timeStringFormat = GetGameText(eGameText.UIPhrase.Global.formt_countdown_time);
                var span = Singleton<RecommendModule>.Ins.IsNormalCountDownTimeSpan();
                var _timeString = string.Format(_timeStringFormat, span.Hours, span.Minutes, span.Seconds);
                ExtendFunction.SetText(m_Gift_TimeText, _timeString);
            }
            else
            {
                ExtendFunction.SetText(m_Gift_TimeText, GetGameText(eGameText.UIPhrase.GiftPackageUI.close));
            }
        }

        // 女神許願池的時間倒數
        if (Singleton<GoddessWishPoolModule>.isSingletonExist() && m_GoddessWish_FinishedText != null && m_allBtn[26].activeInHierarchy)
        {
            // The difference can be negative. TotalSeconds decides whether the pool is still
            // running, and Days, Hours, Minutes and Seconds only pick what is displayed.
            var eTime = Singleton<GoddessWishPoolModule>.Ins.endTime;
            // 結束時間是否在未來，以及之間差多少
            var diff = (eTime - Singleton<TimeModule>.Ins.ServerTime);
            if (diff.TotalSeconds > 0)
            {
                // 在未來裡，轉換時之間顯示
                if (diff.Days >= 1)
                {
                    // With a day or more left, only whole days are shown; for example, 2 days 5
                    // hours shows 2. Under a day, hours, minutes and seconds are shown.
                    m_GoddessWish_FinishedText.SetText(GetGameText(eGameText.UIPhrase.GoddessWishPool.wish_last_day_only, diff.Days));
                }
                else
                {
                    m_GoddessWish_FinishedText.SetText(GetGameText(eGameText.UIPhrase.GoddessWishPool.wish_last_time, diff.Hours, diff.Minutes, diff.Seconds));
                }
            }
            else
            {
                // Once the pool end time has passed, the right buttons are rebuilt so
                // HasWishActivity decides button 26's visibility again. If it is hidden, this
                // per-frame block stops because of its activeInHierarchy check.
                SetRightAllBtnStatic();
            }
        }
    }

    /// <summary>
    /// 設置右側按鈕常駐的功能開啟關閉
    /// </summary>
    private void SetRightAllBtnStatic()
    {
        if (m_RightBtnList.Count > 0)
        {
            m_RightBtnList.Clear();
        }

        // m_RightBtnList is rebuilt from scratch on every call. Icons are gathered in this
        // temporary list first and copied across only after HomeModule sorts them.
        List<HomeRightIconGroup> m_TempTypeList = new List<HomeRightIconGroup>();

        // 設置按鈕解鎖
        m_allBtn[eHomeSystemBtn.Btn_DragonTreasure.GetHashCode()].GetComponent<LockSprite>().SetLockStatus(eSystemIDData.Treasure);
        // Store and ranking entries are added unconditionally after the locks are refreshed.
        m_allBtn[eHomeSystemBtn.Btn_Alliance.GetHashCode()].GetComponent<LockSprite>().SetLockStatus(eSystemIDData.Alliance);

        // 加入商店系統List
        m_TempTypeList.Add(m_homeModule.GetIconGroupData(eHomeSystemBtn.Btn_Store, m_allBtn[10]));
        // 加入排行榜系統List
        m_TempTypeList.Add(m_homeModule.GetIconGroupData(eHomeSystemBtn.Btn_Ranking, m_allBtn[4]));

        // 恆為關閉
        m_allBtn[28].SetActive(false);

        // 加入Vip系統List
        m_allBtn[2].SetActive(RPS_ProjectSettings.Get_VipState);
        // The VIP entry is listed only when the project setting leaves its button active.
        if (m_allBtn[2].activeSelf) { m_TempTypeList.Add(m_homeModule.GetIconGroupData(eHomeSystemBtn.Btn_Vip, m_allBtn[2]));}

        // 關閉大富翁按鈕
        m_allBtn[22].SetActive(false);
        // 關閉幸運翻轉機按鈕
        m_allBtn[24].SetActive(false);

        // With IAP enabled, exactly one purchase entry is listed, and each choice is registered as
        // Btn_IAPStore. The gift package button (25) is used while a promote or normal countdown
        // runs. Otherwise the first-IAP button is used while the isFirstIAP preference is 0, and
        // button 1 after that. With IAP disabled, all three are hidden.
        if (RPS_ProjectSettings.Get_IAPState)
        {
            if (Singleton<RecommendModule>.Ins.IsSecondPromoteState() || Singleton<RecommendModule>.Ins.IsNormalCountDownState())
            {
                m_TempTypeList.Add(m_homeModule.GetIconGroupData(eHomeSystemBtn.Btn_IAPStore, m_allBtn[25]));
                m_allBtn[25].SetActive(true);
                m_FirstIAPBtn.SetActive(false);
                m_allBtn[1].SetActive(false);

                // The normal countdown swaps the label to the push text, while the second-promote
                // state keeps homeBtnName.
                var _str = GetGameText(eGameText.UIPhrase.GiftPackageUI.homeBtnName);
                if (Singleton<RecommendModule>.Ins.IsNormalCountDownState())
                    _str = GetGameText(eGameText.UIPhrase.GiftPackageUI.push_gift_package);
                ExtendFunction.SetText(GetGO(m_allBtn[25].transform, "SysText"), _str);
            }
            else if (Singleton<PlayerPrefsModule>.Ins.GetInt("isFirstIAP", 0) == 0)
            {
                m_TempTypeList.Add(m_homeModule.GetIconGroupData(eHomeSystemBtn.Btn_IAPStore, m_FirstIAPBtn));
                m_FirstIAPBtn.SetActive(true);
                m_allBtn[1].SetActive(false);
                m_allBtn[25].SetActive(false);
            }
            else
            {
                m_TempTypeList.Add(m_homeModule.GetIconGroupData(eHomeSystemBtn.Btn_IAPStore, m_allBtn[1]));
                m_allBtn[1].SetActive(true);
                m_FirstIAPBtn.SetActive(false);
                m_allBtn[25].SetActive(false);
            }
        }
        else
        {
            m_allBtn[25].SetActive(false);
            m_FirstIAPBtn.SetActive(false);
            m_allBtn[1].SetActive(false);
        }

        // 加入活動系統List
        if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.Activity, false))
        {
            // The activity button is shown and listed only while its system is open.
            m_allBtn[3].SetActive(true);
            m_TempTypeList.Add(m_homeModule.GetIconGroupData(eHomeSystemBtn.Btn_Activity, m_allBtn[3]));
        }
        else
        {
            m_allBtn[3].SetActive(false);
        }

        // 加入女神許願池List
        if (Singleton<GoddessWishPoolModule>.Ins.HasWishActivity())
        {
            // Same pattern for the goddess wish button, driven by the pool module's
            // HasWishActivity.
            m_allBtn[26].SetActive(true);
            m_TempTypeList.Add(m_homeModule.GetIconGroupData(eHomeSystemBtn.Btn_GoddessWishPool, m_allBtn[26]));
        }
        else
        {
            m_allBtn[26].SetActive(false);
        }

        // 加入大富翁系統List
        m_homeModule.CheckShowInHomeBtn(m_TempTypeList, eActivityType.NewCarnival,
            eHomeSystemBtn.Btn_NewbieCeremony, m_allBtn);
        // 加入豐收活動系統List
        m_homeModule.CheckShowInHomeBtn(m_TempTypeList, eActivityType.Carnival,
            eHomeSystemBtn.Btn_Ceremony, m_allBtn);
        // 加入龍珠系統List
        m_homeModule.CheckShowInHomeBtn(m_TempTypeList, eActivityType.DragonTreasure,
            eHomeSystemBtn.Btn_DragonTreasure, m_allBtn);

        // In the three CheckShowInHomeBtn calls above, HomeModule decides each activity button and
        // appends it to the list it receives. This call comes after them because it keys the time
        // and receive labels off the current active state of buttons 18, 19 and 21.
        SetShowTimeText();

        // 按照一頁四個的規則放置排序
        m_RightBtnList.AddRange(m_homeModule.GetOnSortIconGroup(m_TempTypeList));

        // From the sorted list onward, an icon's list index decides its page and anchor. The page
        // button appears only when the icons need more than one page of four.
        if (m_RightBtnList.Count <= OnePageCount)
            m_RightGroupBtn.SetActive(false);
        else
            m_RightGroupBtn.SetActive(true);

        if (m_RightBtnList.Count > 0)
        {
            bool _isShowNewTip = false;

            // Every icon is parented to an anchor by list position, and each icon also adds to the
            // page button's tip check.
            for (int i = 0; i < m_RightBtnList.Count; i++)
            {
                // For example, the tenth icon has i = 9, so 9 % 4 = 1 and it goes to anchor 1 of
                // the GO03 set, the third page. This chain has anchors for the first sixteen
                // positions only.
                int _synchronizeLocation = i % OnePageCount;

                if (i < OnePageCount)
                    Utility.AddChild(m_RightBtnList[i].IconGO, m_RightLocationGO02[_synchronizeLocation]);
                else if (i >= OnePageCount && i < (OnePageCount * 2))
                    Utility.AddChild(m_RightBtnList[i].IconGO, m_RightLocationGO01[_synchronizeLocation]);
                else if (i >= (OnePageCount * 2) && i < (OnePageCount * 3))
                    Utility.AddChild(m_RightBtnList[i].IconGO, m_RightLocationGO03[_synchronizeLocation]);
                else if (i >= (OnePageCount * 3) && i < (OnePageCount * 4))
                    Utility.AddChild(m_RightBtnList[i].IconGO, m_RightLocationGO04[_synchronizeLocation]);

                // 如果有紅點出現，則通往轉跳按鈕會顯示NewTipRoot
                if (m_RightBtnList[i].IconGO.activeSelf)
                {
                    // Any active icon with a visible NewTip child sets the page button's tip,
                    // whichever page that icon is on.
                    if (GetGO(m_RightBtnList[i].IconGO.transform, "NewTip").activeSelf)
                    {
                        _isShowNewTip = true;
                    }
                }

            }

            // The page button's tip is set only when the button is shown. If no icon has a NewTip,
            // the tip still lights when the store's RefreshTip is visible, or when activity 7 is
            // open and the dragon button's RefreshTip or NewText is visible.
            if (m_RightBtnList.Count > OnePageCount)
            {
                if (_isShowNewTip == false)
                {
                    var _entrance_Store = m_homeModule.GetSystemEntrance(eSystemIDData.Store, m_allBtn);
                    var _entrance_Drogon = m_homeModule.GetSystemEntrance(eSystemIDData.Treasure, m_allBtn);

                    GameObject _storeRefreshTip = GetGO(_entrance_Store.transform, "RefreshTip");
                    GameObject _DragonRefreshTip = GetGO(_entrance_Drogon.transform, "RefreshTip");
                    GameObject _dragonNewText = GetGO(_entrance_Drogon.transform, "NewText");

                    bool _actIsOpen = Singleton<ActivityModule>.Ins.getActivityOpenOrClose(7);

                    if (_storeRefreshTip.activeSelf || (_actIsOpen && _DragonRefreshTip.activeSelf) || (_actIsOpen && _dragonNewText.activeSelf))
                        _isShowNewTip = true;
                }

                GetGO(m_RightGroupBtn.transform, "NewTip").SetActive(_isShowNewTip);
            }
        }
    }

	/// <summary>
	/// 設置活動時間文字
	/// </summary>
	private void SetShowTimeText()
	{
		// 設置大富翁時間文字
		if (m_allBtn[19].activeSelf)
		{
			// The same constant as in SetTimeText. The end time read here also feeds the module's
			// extended-state check.
			int _activityType = 24;

            var _time = m_activityModule.GetActivityEndTime(eActivityType.Carnival, _activityType);

			// In the extended state the receive label shows and the countdown stays off.
			bool _isExtendedState = m_activityModule.GetCeremonyExtendedState(_time);

			m_Ceremony_ReceiveText.SetActive(_isExtendedState);

			bool _isOpenTimeText = false;

			System.DateTime _activityEndTime = Utility.ServerLongToDateTime(_time);
			System.TimeSpan _timeSpan = _activityEndTime - Singleton<TimeModule>.Ins.ServerTime;

			// The countdown shows only outside the extended state, before the end time, and with
			// less than one whole day left. For example, 20 hours left gives Days 0 and shows it,
			// while 1 day 3 hours gives Days 1 and hides it.
			if (!_isExtendedState && (_activityEndTime >= Singleton<TimeModule>.Ins.ServerTime && _timeSpan.Days < 1))
			{
				_isOpenTimeText = true;
			}

			m_Ceremony_TimeText.SetActive(_isOpenTimeText);
		}

		// 設置新手大富翁時間文字
		if (m_allBtn[18].activeSelf)
		{
			int _activityType = 24;

			// Same rules for NewCarnival and its labels.
			long _time = m_activityModule.GetActivityEndTime(eActivityType.NewCarnival, _activityType);

			bool _isExtendedState = m_activityModule.GetCeremonyExtendedState(_time);

			m_NewCeremony_ReceiveText.SetActive(_isExtendedState);

			bool _isOpenTimeText = false;

			System.DateTime _activityEndTime = Utility.ServerLongToDateTime(_time);
			System.TimeSpan _timeSpan = _activityEndTime - Singleton<TimeModule>.Ins.ServerTime;

			if (!_isExtendedState && (_activityEndTime >= Singleton<TimeModule>.Ins.ServerTime && _timeSpan.Days < 1))
			{
				_isOpenTimeText = true;
			}

			m_NewCeremony_TimeText.SetActive(_isOpenTimeText);
		}

		// The dragon labels also require the Treasure system to be open. The extended flag is
		// recomputed and stored in the module before being read back.
		if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.Treasure, false) && m_allBtn[21].activeSelf)
		{
			m_dragonModule.SetExtendedState(m_dragonModule.checkExtendedState());

			m_Dragon_ReceiveText.SetActive(m_dragonModule.isExtendedState);

			bool _isOpenTimeText = false;

			System.DateTime _dragonActivityEndTime = Utility.ServerLongToDateTime(m_dragonModule.GetDragonActivityEndTime());
			System.TimeSpan _timeSpan = _dragonActivityEndTime - Singleton<TimeModule>.Ins.ServerTime;

			if (!m_dragonModule.isExtendedState && _dragonActivityEndTime >= Singleton<TimeModule>.Ins.ServerTime && _timeSpan.Days < 1)
			{
				_isOpenTimeText = true;
			}

			m_Dragon_TimeText.SetActive(_isOpenTimeText);
		}
	}

    /// <summary>
    /// 設置主場景背景
    /// </summary>
    /// <param name="iUIInitEnd"></param>
    private void SetHomeScene(System.Action iUIInitEnd = null)
    {
        // The loading overlay opened here is closed later in LoadSence, directly or after the
        // models are placed. On the first-entry path, the iUIInitEnd callback runs in place of
        // that close.
        Singleton<LoadingViewModule>.Ins.Loading(true);

        // The last stage section supplies the scene asset and music, so it is fetched from the
        // server first when not yet known.
        if (m_stageModule.IsGetLastSection == false)
        {
            m_stageModule.SyncGetLastSection(
                () =>
                {
                    LoadSence(iUIInitEnd);
                }
                );
        }
        else
        {
            LoadSence(iUIInitEnd);
        }
    }

    private void LoadSence(System.Action iUIInitEnd)
    {
        // A null iUIInitEnd marks the refresh path from OnUpdateUI, so the post-teaching flow is
        // registered at once. On the first-entry path it is registered inside the callback below,
        // after iUIInitEnd has run.
        if (iUIInitEnd == null)
        {
            Singleton<HomeModule>.Ins.SetAfterTeachingFlow(ReceivePacketCallBack, SetLeftChangeBtnPageAlliance);
        }

        // Runs once a background scene exists. It turns on home_hero and its camera, then gathers
        // hero_01 to hero_05 under m_homeHeroRoot in the same order as the role info slots. Next
        // it places the team; after every model is in, it shows the scene, ends loading and
        // enables the 2D camera.
        var AfterLoadScene = new System.Action(() =>
        {
            GameObject _homeBgRoot = GetGO(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform, "home_hero");
            _homeBgRoot.SetActive(true);
            GameObject _cemeraRoot = GetGO(_homeBgRoot.transform, "camera_root");
            _cemeraRoot.SetActive(true);

            // 取得Home Hero背景物件下的 3D模型父物件
            m_role3DModleRoots = GetGOs(m_homeHeroRoot.transform, new string[] { "hero_01", "hero_02", "hero_03", "hero_04", "hero_05" });

            // The role placement finishes asynchronously, so everything after it in this step
            // waits inside SetAllRole's completion callback.
            SetAllRole(() =>
            {

                Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                if (iUIInitEnd == null)
                {
                    Singleton<LoadingViewModule>.Ins.Loading();
                }
                else
                {
                    iUIInitEnd();
                    // 做完新手教學後如果彈出新場景，有bug，因此把彈視窗推到motion結束
                    Singleton<HomeModule>.Ins.SetAfterTeachingFlow(ReceivePacketCallBack, SetLeftChangeBtnPageAlliance);
                }
                // The 2D camera is enabled only after the completion callback fires.
                Singleton<CameraModule>.Ins.Camera2D.enabled = true;
            });
        });

        //如果有教學的情況，會有教學跳出來需要在Home Scene，所以不會刪除場景
        if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene == null)
        {
            // With no scene loaded yet, the last section's map is loaded and stored in
            // UIPreferecneModule, so later refreshes reuse it. When that teaching step can be
            // triggered, nothing is loaded, and the flow ends by closing loading or calling
            // iUIInitEnd.
            m_Last_SceneName = m_stageModule.lastSection.mapAssetID;

            if (!Singleton<TeachingModule>.Ins.isTeachingID_CanBeTrigger(890000101))
            {
                Singleton<SceneModule>.Ins.LoadLevel_AndPlayBGM(new MapData()
                {
                    mapAssetID = m_Last_SceneName,
                    bgm = m_stageModule.lastSection.bgm
                }, (GameObject _go) =>
                {
                    // Stores the loaded scene root so later OnUpdateUI calls skip loading and go
                    // straight to the scene-ready step.
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene = _go;

                    Singleton<UIPreferecneModule>.Ins.FirstTimeEnterHome_HomeScene = false;

                    AfterLoadScene();
                });
            }
            else if (iUIInitEnd == null)
            {
                Singleton<LoadingViewModule>.Ins.Loading();
            }
            else
            {
                iUIInitEnd();
            }

        }
        else
        {
            // An existing scene is reused. The same teaching check decides whether the models are
            // placed or the flow simply ends.
            if (!Singleton<TeachingModule>.Ins.isTeachingID_CanBeTrigger(890000101))
            {
                AfterLoadScene();
            }
            else if (iUIInitEnd == null)
            {
                Singleton<LoadingViewModule>.Ins.Loading();
            }
            else
            {
                iUIInitEnd();
            }
        }
    }

	/// <summary>
	/// 開啟主介面背景資訊物件與資訊文字
	/// </summary>
	public void OpenHomeInfoObjs()
	{
        // Reverses OnCloseHomeBGSceneCamera and CloseHomeInfoObjs: the scene camera comes back and
        // every group is shown. CurrentHomeBGScene must already be set.
        GameObject _homeBgRoot = GetGO(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform, "home_hero");
        GameObject _cemeraRoot = GetGO(_homeBgRoot.transform, "camera_root");
        _cemeraRoot.SetActive(true);
		SetActiveBtnGroup(true, true, true);
	}

	/// <summary>
	/// 關閉主介面背景資訊物件與資訊文字
	/// </summary>
	public void CloseHomeInfoObjs()
	{
		// Hides player info, the models and all button groups together.
		SetActiveBtnGroup(false, false, false);
	}

    /// <summary>
    /// 主UI右側按鍵的功能
    /// </summary>
    /// <param name="iIndex"></param>
    private void OnBtnClick(bool iBtnStatus, eHomeSystemBtn iEnumOnClick)
    {
        ///休息站,主題活動,問題
        ///儲值
        if (iEnumOnClick == eHomeSystemBtn.Btn_Stage || iEnumOnClick == eHomeSystemBtn.Btn_Store
            || iEnumOnClick == eHomeSystemBtn.Btn_IAPStore || iEnumOnClick == eHomeSystemBtn.Btn_Vip)
        {
            // These four entry types open loading with Loading(true, true); the rest use
            // Loading(true). Most paths close it again with Loading(), either directly or in a
            // creation callback.
            Singleton<LoadingViewModule>.Ins.Loading(true, true);
        }
        else
        {
            Singleton<LoadingViewModule>.Ins.Loading(true);
        }

        // A closed system is rejected here before any UI opens. The second argument is true here,
        // unlike the false used for visibility checks elsewhere. The overlay is closed before
        // returning.
        if (!Singleton<SystemOpenModule>.Ins.IsSystemOpen(m_homeModule.GetESystemIDData(iEnumOnClick), true))
        {
            Singleton<LoadingViewModule>.Ins.Loading();
            return;
        }

        // 關閉聊天視窗
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.CloseChat);
        // 聊天視窗特效關閉
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetChatBounceFalse);

        switch (iEnumOnClick)
        {
            case eHomeSystemBtn.Btn_Goddess:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Goddess_UIView>("Goddess_MainUI_CBT2",
                    (Goddess_UIView gw) => {
                        Singleton<LoadingViewModule>.Ins.Loading();
                    });
                break;

            case eHomeSystemBtn.Btn_IAPStore:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                // An active first-IAP button means neither other purchase entry is shown, so its
                // banner opens. Otherwise the gift store opens.
                if (m_FirstIAPBtn.activeSelf)
                {
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_FirstIAP_Banner>("Global_MainUI_FirstIAP_Banner",
                        (Global_MainUI_FirstIAP_Banner dm) => {
                            dm.SetBtnState();
                            Singleton<LoadingViewModule>.Ins.Loading();
                            }
                        );
                }
                else
                {
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<IAPStore_UIView>("Gift_Main",
                        (IAPStore_UIView vip) => {
                            Singleton<LoadingViewModule>.Ins.Loading();
                            }
                        );
                }
                break;

            case eHomeSystemBtn.Btn_Vip:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Vip_UIView>("Honor_Main",
                    (Vip_UIView vip) => {
                        Singleton<LoadingViewModule>.Ins.Loading();
                    });
                break;

            case eHomeSystemBtn.Btn_Activity:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                // The gift list is requested first, and the activity view opens only in that
                // request's callback.
                Singleton<GiftPackageNetModule>.Ins.Request_GetGiftListPacket(() =>
                {
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<ActivityMain_UIView>("Activity_Main",
                    (ActivityMain_UIView iActivityMainView) => {
                        iActivityMainView.OnGlobalSetting_forInitialSubUI();
                        Singleton<LoadingViewModule>.Ins.Loading();
                    },
                    eActivityType.Eat
                    );
                });
                break;

            case eHomeSystemBtn.Btn_Ranking:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Ranking_UIView>("Rank_main",
                    (Ranking_UIView iRankUIView) => {
                        // Opens on the TeamPower ranking page and hides the home groups.
                        iRankUIView.RankInitPage(eRankType.TeamPower);
                        SetActiveBtnGroup(false, false, false);
                    });
                break;

            case eHomeSystemBtn.Btn_GoddessWishPool:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                Singleton<GoddessWishPoolModule>.Ins.OpenGoddessWishPoolWindow(() =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading();
                });
                break;

            case eHomeSystemBtn.Btn_Mail:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                // The mail UI opens through its network module, and the home groups are hidden
                // straight away rather than in a callback.
                Singleton<MailNetWorkModule>.Ins.OpenMailUI();
                SetActiveBtnGroup(false, false, false);
                break;

            case eHomeSystemBtn.Btn_Friend:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                // Loading is reopened with false as its second argument before the friend view is
                // created.
                Singleton<LoadingViewModule>.Ins.Loading(true, false);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Friend_MainUI>("Friends_main", 
                    (Friend_MainUI iFriendUIView) =>
                    {
                        SetActiveBtnGroup(false, false, false);
                        Singleton<LoadingViewModule>.Ins.Loading();
                    });
                break;

            case eHomeSystemBtn.Btn_FB:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<WebPlacard_MainUI>(
                    "Placard_MainUI",
                    (WebPlacard_MainUI iWebPlacard) => {
                        Singleton<LoadingViewModule>.Ins.Loading();
                        }
                    );
                break;

            case eHomeSystemBtn.Btn_Role:
                Singleton<SoundModule>.Ins.PlaySE("21_EnterRole");
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<RoleGrowth_UIView>("Role_Main", (RoleGrowth_UIView iUIView) =>
                {
                    Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(iUIView, eSettingState.OnStart);
                    Singleton<LoadingViewModule>.Ins.Loading();
                });
                break;

            case eHomeSystemBtn.Btn_DrawCard:
                Singleton<SoundModule>.Ins.PlaySE("24_EnterGacha");
                Singleton<LoadingViewModule>.Ins.Loading(true);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<DrawCard_New2UIView>("Drawcard_Main_new", (DrawCard_New2UIView iUIView) =>
                {
                    Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(iUIView, eSettingState.OnStart, this);
                    Singleton<LoadingViewModule>.Ins.Loading();
                });
                break;

            case eHomeSystemBtn.Btn_Store:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Store_UIView>(
                    "Store_Main",
                    (Store_UIView sw) => {
                        Singleton<LoadingViewModule>.Ins.Loading();
                        },
                    eStoreSettingsData.PvPStore
                    );
                break;

            case eHomeSystemBtn.Btn_Mission:
                Singleton<SoundModule>.Ins.PlaySE("23_EnterQuest");
                Singleton<DailyMis_AchieveNetWorkModule>.Ins.RequestDailyDataFormServer(() =>
                {
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<DailyMission_UIView>("Mission_Main",
                    (DailyMission_UIView iDailyMission_MainUI) => {
                        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(iDailyMission_MainUI, eSettingState.OnStart);
                        Singleton<LoadingViewModule>.Ins.Loading();
                    });
                });
                break;


            case eHomeSystemBtn.Btn_Achievement:
                Singleton<SoundModule>.Ins.PlaySE("23_EnterQuest");

                // An empty Achievement packet requests the list. The response is stored in
                // PlayerModule before the view opens.
                var _newPacket3 = new Achievement()
                {
                };
                Singleton<NetWorkModule>.Ins.SendPacket(_newPacket3, (RootPacket _res) =>
                {
                    Singleton<PlayerModule>.Ins.SetAchievementRecrod(_res.AchievementRes.AchievementList);
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Achievment_UIView>("Achievment_Main",
                    (Achievment_UIView amt) => {
                        SetActiveBtnGroup(false, false, false);
                        Singleton<LoadingViewModule>.Ins.Loading();
                    });
                });
                break;

            case eHomeSystemBtn.Btn_Backpack:
                Singleton<SoundModule>.Ins.PlaySE("22_EnterBag");
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Backpack_MainUI>("Role0_Backpack_New",
                    (Backpack_MainUI iMainUI) => {
                        Singleton<LoadingViewModule>.Ins.Loading();
                        }
                    );
                break;

            case eHomeSystemBtn.Btn_Alliance:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Alliance_MainUI>("Alliance_MainUI", 
                    (Alliance_MainUI iAlliance_MainUI) =>
                    {
                        SetActiveBtnGroup(false, false, false);
                        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(iAlliance_MainUI, eSettingState.OnStart);
                        Singleton<RedDotModule>.Ins.SetSystemBtnNewState(eSystemIDData.Alliance, eHaveState.HaveOpen);
                        Singleton<LoadingViewModule>.Ins.Loading();
                    });
                break;

            case eHomeSystemBtn.Btn_Coliseum:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Coliseum_UIView>("Fight_Main",
                    (Coliseum_UIView iColiseum) => {
                        SetActiveBtnGroup(false, false, false);
                        Singleton<LoadingViewModule>.Ins.Loading();
                        });
                break;

            case eHomeSystemBtn.Btn_Stage:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");

                // Starts the Stage flow by asking ExperimentModule whether the system is open and
                // which version applies.
                Singleton<LoadingViewModule>.Ins.Loading(true, true);

                // 唐詩三百的發送封包

                Singleton<ExperimentModule>.Ins.SendExperimentVersionPacket((iSystemStatic, iVersion) =>
                {


                    // With the version flag set and week enemy data present, the area request is
                    // sent directly. Otherwise the section list and info packets are fetched
                    // first, and the same area request follows.
                    if (iSystemStatic)
                    {
                        // 如果是 true 的話，但是沒有題目的話，使用正常的。
                        if (iVersion && (Singleton<ExperimentModule>.Ins.GetAllWeekEnemyData().Count != 0))
                        {
                            var _regionID = GetOtherSettingValue(eOtherSettings.SpecialRegionID);

                            Singleton<NetWorkModule>.Ins.SendPacket(new GetAreaByDifficultyPacket()
                            {
                                difficultyType = -1,
                                regionID = _regionID
                            }, (RootPacket _res) =>
                            {
                                // When areas come back, the first area's SpecialAreaData row and
                                // clear count are stored in StageModule before the adventure view
                                // opens. The view still opens when the list is empty.
                                if (_res.GetAreaByDifficultyRes.areaStateList.Count > 0)
                                {
                                    var csv_data = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SpecialAreaData>
                                        (ExcelEnum.SpecialAreaData.areaID, _res.GetAreaByDifficultyRes.areaStateList[0].areaID);

                                    Singleton<StageModule>.Ins.nowDailyArea = csv_data;
                                    Singleton<StageModule>.Ins.DailyCount = _res.GetAreaByDifficultyRes.areaStateList[0].clearCount;
                                }


                                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<AdventureSystem_UIView>("Level_Top_OB",
                                    (AdventureSystem_UIView asw) =>
                                    {
                                        SetActiveBtnGroup(false, false, false);
                                        Singleton<LoadingViewModule>.Ins.Loading();
                                    });

                            }, false);
                        }
                        else
                        {
                            Singleton<ExperimentModule>.Ins.SendExperimentSectionListPacket(() =>
                            {
                                Singleton<ExperimentModule>.Ins.SendExperimentInfoPacket(() =>
                                {
                                    var _regionID = GetOtherSettingValue(eOtherSettings.SpecialRegionID);

                                    Singleton<NetWorkModule>.Ins.SendPacket(new GetAreaByDifficultyPacket()
                                    {
                                        difficultyType = -1,
                                        regionID = _regionID
                                    }, (RootPacket _res) =>
                                    {
                                        if (_res.GetAreaByDifficultyRes.areaStateList.Count > 0)
                                        {
                                            var csv_data = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SpecialAreaData>
                                                (ExcelEnum.SpecialAreaData.areaID, _res.GetAreaByDifficultyRes.areaStateList[0].areaID);

                                            Singleton<StageModule>.Ins.nowDailyArea = csv_data;
                                            Singleton<StageModule>.Ins.DailyCount = _res.GetAreaByDifficultyRes.areaStateList[0].clearCount;
                                        }

                                        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<AdventureSystem_UIView>("Level_Top_OB",
                                            (AdventureSystem_UIView asw) =>
                                            {
                                                SetActiveBtnGroup(false, false, false);
                                                Singleton<LoadingViewModule>.Ins.Loading();
                                            });
                                    }, false);

                                });
                            });

                        }
                    }
                    else
                    {
                        // When the system is closed, a one-button dialog says so and loading is
                        // closed.
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                                                                                  GetGameText(eGameText.UIPhrase.Experiment.SYSTEM_IS_CLOSE));

                        Singleton<LoadingViewModule>.Ins.Loading();
                    }
                });

                break;

            case eHomeSystemBtn.Btn_NewbieCeremony:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                Singleton<CeremonyNetWorkModule>.Ins.RequestNewbieCeremonyMission(() =>
                {
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Ceremony_MainUI>("Carnival",
                    (Ceremony_MainUI iCeremony_MainUI) =>
                    {
                        Singleton<LoadingViewModule>.Ins.Loading();
                        // After loading closes, the view is initialised. Then player info is set
                        // active while the role models and button groups are hidden.
                        iCeremony_MainUI.OnInitialSetting();
                        // 隱藏PlayerInfo
                        SetActiveBtnGroup(true, false, false);
                    });
                });
                break;

            case eHomeSystemBtn.Btn_Ceremony:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");

                // The regular ceremony requests all ceremony missions and opens the same Carnival
                // view as the newbie entry.
                Singleton<CeremonyNetWorkModule>.Ins.RequestAllCeremonyMission(() =>
                {
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Ceremony_MainUI>("Carnival",
                    (Ceremony_MainUI iCeremony_MainUI) =>
                    {
                        Singleton<LoadingViewModule>.Ins.Loading();
                        iCeremony_MainUI.OnInitialSetting();
                        // 隱藏PlayerInfo
                        SetActiveBtnGroup(true, false, false);
                    });
                });

                break;

            case eHomeSystemBtn.Btn_Training:
                Singleton<SoundModule>.Ins.PlaySE("25_EnterTraining");
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<TrainingMain_UIView>("ActivityTrain",
                    (TrainingMain_UIView iTraining_MainUI) =>
                    {
                        // The training view is given this view through SetAllGlobalSetting, and
                        // its system's new-state flag is marked as opened.
                        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(iTraining_MainUI, eSettingState.OnStart, this);

                        Singleton<RedDotModule>.Ins.SetSystemBtnNewState(eSystemIDData.Traning, eHaveState.HaveOpen);
                        Singleton<LoadingViewModule>.Ins.Loading();
                    });
                break;


            case eHomeSystemBtn.Btn_DragonTreasure:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                // The whole-server list and then exchange list 1 are fetched in sequence before
                // the dragon view opens.
                Singleton<DragonNetWorkModule>.Ins.RequestWholeServerCPList(() =>
                {
                    Singleton<DragonNetWorkModule>.Ins.RequestGetExchangeList(1, () =>
                    {
                        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<DragonMain_UIView>("ActivityDragon",
                        (DragonMain_UIView iDragon) =>
                        {
                            Singleton<RedDotModule>.Ins.SetSystemBtnNewState(eSystemIDData.Treasure, eHaveState.HaveOpen);
                            Singleton<LoadingViewModule>.Ins.Loading();
                        });
                    });
                });
                break;

            case eHomeSystemBtn.Btn_RoleLibrary:
                Singleton<SoundModule>.Ins.PlaySE("26_EnterRoleLibrary");
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<RoleLibrary_Main>("HeroBook_Main", (RoleLibrary_Main iMainUI) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading();
                    Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(iMainUI, eSettingState.OnStart);
                });

                break;

            case eHomeSystemBtn.Btn_BaHaWeb:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                // Opens a fixed web page in the system browser and closes loading immediately.
                string _webUrl = "https://m.gamer.com.tw/forum/B.php?bsn=31030";
                Application.OpenURL(_webUrl);
                Singleton<LoadingViewModule>.Ins.Loading();
                break;

            case eHomeSystemBtn.Btn_SecondPromoteGift:
                Singleton<SoundModule>.Ins.PlaySE("28_EnterRightSide");
                //如果時間還在有效時間內
                if (Singleton<RecommendModule>.Ins.IsSecondPromoteState() || Singleton<RecommendModule>.Ins.IsNormalCountDownState())
                {
                    // The recommendation row is chosen by enumName in the second-promote state.
                    // Otherwise it is chosen by the recommendID saved under the isRecommendID
                    // preference.
                    var _list = Singleton<SettingsModule>.Ins.GetSettingsData<RecommendData>().ToList();
                    RecommendData nextRecommendData = null;
                    if (Singleton<RecommendModule>.Ins.IsSecondPromoteState())
                    {
                        nextRecommendData = _list.FirstOrDefault(_iData => _iData.enumName == "ReceiveFirstIAPGift");
                    }
                    else
                    {
                        nextRecommendData = _list.FirstOrDefault(_iData => _iData.recommendID == Singleton<PlayerPrefsModule>.Ins.GetInt("isRecommendID", 0));
                    }
                    if (nextRecommendData == null)
                    {
                        Singleton<LoadingViewModule>.Ins.Loading();
                        // With no matching row, loading closes and this break leaves the switch.
                        break;
                    }
                    RecommendProgram _recommendProgram = RecommendProgram.CreateBy(nextRecommendData);
                    Singleton<GiftPackageNetModule>.Ins.Request_GetGiftListPacket(() =>
                    {
                        // Only packages still purchasable are kept. If none remain, the active
                        // promote or countdown is ended and the right buttons are rebuilt to
                        // match.
                        var _lzt_giftPackage = Singleton<GiftPackageNetModule>.Ins.GetLzt_CanBuyGiftPackageBy(_recommendProgram.GiftPackageIDs);
                        // 如果還可以購買
                        if (_lzt_giftPackage.Count > 0)
                        {
                            _recommendProgram.Lzt_GiftPackage = _lzt_giftPackage;

                            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Recommend_UIView>
                                ("Activity_Gift_window", (Recommend_UIView iUIView) =>
                                {
                                    Singleton<LoadingViewModule>.Ins.Loading();
                                }, _recommendProgram);
                        }
                        else
                        {
                            if (Singleton<RecommendModule>.Ins.IsSecondPromoteState())
                            {
                                Singleton<RecommendModule>.Ins.IsSecondPromoteEndTime = -1;
                            }
                            else
                            {
                                Singleton<RecommendModule>.Ins.ReSetCountDownEndTime();
                            }
                            // Rebuilding here re-runs the IAP branch of SetRightAllBtnStatic with
                            // the ended state.
                            SetRightAllBtnStatic();
                            Singleton<LoadingViewModule>.Ins.Loading();
                        }
                    });
                }
                //按鈕消失文字
                else
                {
                    //跳出卷軸告知(時間已到)
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.GiftPackageUI.timeup),
                            SetRightAllBtnStatic
                    );
                    // When neither state is active, a dialog reports the time is up, and its OK
                    // rebuilds the right buttons.
                    Singleton<LoadingViewModule>.Ins.Loading();
                }
                break;

            case eHomeSystemBtn.Btn_Compose:

                // The home groups are hidden before the compose view starts loading.
                SetActiveBtnGroup(false, false, false);

                Singleton<LoadingViewModule>.Ins.Loading(true);

                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Compose_MainUI>("Combine_main",
                    (Compose_MainUI iMainUI) => { Singleton<LoadingViewModule>.Ins.Loading(); }
                    );
                break;

            case eHomeSystemBtn.Btn_Rule:
                Singleton<LoadingViewModule>.Ins.Loading();
                break;

            // Entry types without their own case, like Btn_Rule, only close loading.
            default:
                Singleton<LoadingViewModule>.Ins.Loading();
                break;
        }
    }

    /// <summary>
    /// 設置物件群組
    /// </summary>
    /// <param name="iPlayerInfo"></param>
    /// <param name="iRole3DModle"></param>
    /// <param name="iAllBtn"></param>
    private void SetActiveBtnGroup(bool iPlayerInfo, bool iRole3DModle, bool iAllBtn)
    {
        // Player info lives in the global UI, so it is toggled by message rather than directly.
        if (iPlayerInfo)
        {
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetPlayerInfoActiveTrue);
        }
        else
        {
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetPlayerInfoActiveFalse);
        }

        m_homeGroup[(int)eHomeGroup.Role_InfoRoot].SetActive(iRole3DModle);
        // The model roots stay null until LoadSence first finds them. Before that, only the role
        // info root follows iRole3DModle.
        if (m_role3DModleRoots != null) for (int i = 0; i < m_role3DModleRoots.Length; i++) { m_role3DModleRoots[i].SetActive(iRole3DModle); }

        m_homeGroup[(int)eHomeGroup.Home_Top_Btn].SetActive(iAllBtn);
        m_homeGroup[(int)eHomeGroup.Home_Right_Btn].SetActive(iAllBtn);
        m_homeGroup[(int)eHomeGroup.Home_Left_Btn].SetActive(iAllBtn);
        m_homeGroup[(int)eHomeGroup.Home_Bottom_Right_Btn].SetActive(iAllBtn);
        // BannerTop is looked up by name on each call and follows the button groups.
        GetGO("BannerTop").SetActive(iAllBtn);
    }


	/// <summary>
	/// 在ALL Role場景中還剩幾個角色沒有設置
	/// </summary>
	/// <value> 剩餘個數 </value>
	private int m_HomeViewRoleCurrentLeftCount
	{
		get { return m_HomeViewRoleCurrentLeftCount_GetSetValue; }
		// Every write goes through here except the reset in SetAllRole.
		set
		{
			m_HomeViewRoleCurrentLeftCount_GetSetValue = value;
			// Reaching zero fires the stored callback and clears it. Later writes of zero do
			// nothing until SetAllRole stores a new callback.
			if (value == 0 && mSetAllRoleFinishCallBack != null)
			{
				mSetAllRoleFinishCallBack();
				mSetAllRoleFinishCallBack = null;
			}
		}
	}

	/// <summary>
	/// 將角色放置在主場景中
	/// </summary>
	private void SetAllRole(System.Action iFinishCallBack = null)
	{
		// Resets the pending count through the backing field so the previous callback is not
		// fired, then stores the new one.
		m_HomeViewRoleCurrentLeftCount_GetSetValue = 0;
		mSetAllRoleFinishCallBack = iFinishCallBack;

		//乾淨地摧毀子物件
		for (int i = 0; i < m_role3DModleRoots.Length; i++)
		{
			// Destroy takes effect at the end of the frame, so childCount stays fixed while this
			// loop walks the children.
			for (int j = 0; j < m_role3DModleRoots[i].transform.childCount; j++)
			{
				GameObject.Destroy(m_role3DModleRoots[i].transform.GetChild(j).gameObject);
			}
		}

		// Member IDs and RoleMain entries are read in the same slot order as m_roleInfos.
		Team _serverReturnTeam = m_teamMoule.GetPVE_InUseTeam();
		int[] _memberIDs = _serverReturnTeam == null ? null : _serverReturnTeam.GetAllMemberID();
		RoleMain[] _roleMains = _serverReturnTeam == null ? null : _serverReturnTeam.GetAllMember();

		for (int i = 0; i < m_roleInfos.Length; i++)
		{
			Home_Role _home_Role = m_roleInfos[i].GetComponent<Home_Role>();

			// Without an in-use team, every slot is masked. Slots past the team's member count are
			// left as they were.
			if (_serverReturnTeam == null)
			{
				_home_Role.SetAllGameObjectMask();
			}
			else if (i < _memberIDs.Length)
			{
				// An ID of -1 leaves its slot masked and does not add to the pending count.
				if (_memberIDs[i] == -1)
				{
					_home_Role.SetAllGameObjectMask();
				}
				else
				{
					//因為需要異步，所以相計現在還剩幾個角色沒有被設置出來，初始值在 SetAllRole 中設置
					m_HomeViewRoleCurrentLeftCount++;
					RoleMain _RM = _roleMains[i];
					if (_RM == null)
					{
						Debug.LogError("Home Hero要顯示非擁有的角色 sid：" + _memberIDs[i]);
						// An ID with no owned RoleMain is logged and taken back off the count.
						// That decrement can itself bring the count to zero.
						m_HomeViewRoleCurrentLeftCount--;
					}
					else
					{
						_home_Role.SetRoleName(_RM.Name);
						_home_Role.SetRoleLv(_RM.Level.ToString());
						_home_Role.SetStars(_RM.StarLv);
						// Each model's finish callback decrements the count. For example, IDs [a,
						// -1, b] raise it to 2, and the completion callback fires once both model
						// callbacks have brought it back to 0.
						SetRole3DModel(m_role3DModleRoots[i], m_roleInfos[i], _RM, () => { m_HomeViewRoleCurrentLeftCount--; });
					}
				}
			}
		}

		// With no team the count never rose, so the completion callback is called directly here.
		if (_serverReturnTeam == null && iFinishCallBack != null)
		{
			iFinishCallBack();
		}
	}

	/// <summary>
	/// 設置遊戲角色 3D模型
	/// </summary>
	/// <param name="iModelRoot"></param>
	/// <param name="iRoleInfo"></param>
	/// <param name="iRole"></param>
	private void SetRole3DModel(GameObject iModelRoot, GameObject iRoleInfo, RoleMain iRole, System.Action iFinishCallBack)
	{
		// The model is created for the role's model ID and star level. Everything below runs in
		// that creation callback.
		Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(iRole.RoleModelID, iRole.StarLv, (GameObject iRole3DModel) =>
		{
			Utility.AddChild(iRole3DModel, iModelRoot);

			iRoleInfo.GetComponent<Home_Role>().SetModel(iRole3DModel);

			UIFollowTarget _UIFT = iRoleInfo.GetComponent<UIFollowTarget>();
			// UIFollowTarget projects the target through the home-hero scene camera, then places
			// the info widget using the 2D UI camera.
			_UIFT.gameCamera = GetGO(m_homeHeroRoot.transform, "camera_root/main_Camera").GetComponent<Camera>();
			_UIFT.uiCamera = Singleton<CameraModule>.Ins.Camera2D;

            // 如果有 UI_Root 進行定位，沒有的話才依照 Head_Root 定位
            if (iRole3DModel.GetComponent<ActorRoots>().UI_Root != null)
            {
                // ActorRoots.UI_Root is preferred as the anchor, with Head_Root as the fallback.
                _UIFT.target = iRole3DModel.GetComponent<ActorRoots>().UI_Root;
            }
            else
            {
                _UIFT.target = iRole3DModel.GetComponent<ActorRoots>().Head_Root;
            }
			
			_UIFT.enabled = true;
			// Tells SetAllRole that this slot is finished.
			if (iFinishCallBack != null) iFinishCallBack();

        }, false);
	}

	/// <summary>
	/// 右按鈕換頁
	/// </summary>
	/// <param name="ibool"></param>
	/// <param name="iID"></param>
	private void OnRightChangeBtnLogic(bool ibool, int iID)
	{
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage");
        // The Turn animation restarts from time 0 on every click.
        m_RightAnimator.Play("Turn", -1, 0);

        // The page count rounds up: 9 icons give Ceiling(2.25) = 3 pages, and 4 icons give 1.
        // Counts other than 2, 3 or 4 reparent nothing. The page number then wraps after the last
        // page, so with 3 pages it goes 1, 2, 3, 1.
        int _groupCount = System.Convert.ToInt16(System.Math.Ceiling(m_RightBtnList.Count / 4.0));

        // 小於兩頁什麼事也不作
        if (_groupCount == 2)
        {
            // In display order, page 1 is group 02, page 2 is group 01, page 3 is group 03 and
            // page 4 is group 04. On each click the leaving page's group moves under
            // m_RightRootGO01 and the next page's group under m_RightRootGO02; the last page leads
            // back to group 02.
            switch (RightPageNumber)
            {
                case 1:
                    Utility.AddChild(m_RightBtnGroup02, m_RightRootGO01);
                    Utility.AddChild(m_RightBtnGroup01, m_RightRootGO02);
                    break;
                case 2:
                    Utility.AddChild(m_RightBtnGroup01, m_RightRootGO01);
                    Utility.AddChild(m_RightBtnGroup02, m_RightRootGO02);
                    break;
            }
        }
        else if(_groupCount == 3)
        {
            switch (RightPageNumber)
            {
                case 1:
                    Utility.AddChild(m_RightBtnGroup02, m_RightRootGO01);
                    Utility.AddChild(m_RightBtnGroup01, m_RightRootGO02);
                    break;
                case 2:
                    Utility.AddChild(m_RightBtnGroup01, m_RightRootGO01);
                    Utility.AddChild(m_RightBtnGroup03, m_RightRootGO02);
                    break;
                case 3:
                    Utility.AddChild(m_RightBtnGroup03, m_RightRootGO01);
                    Utility.AddChild(m_RightBtnGroup02, m_RightRootGO02);
                    break;
            }
        }
        else if (_groupCount == 4)
        {
            switch (RightPageNumber)
            {
                case 1:
                    Utility.AddChild(m_RightBtnGroup02, m_RightRootGO01);
                    Utility.AddChild(m_RightBtnGroup01, m_RightRootGO02);
                    break;
                case 2:
                    Utility.AddChild(m_RightBtnGroup01, m_RightRootGO01);
                    Utility.AddChild(m_RightBtnGroup03, m_RightRootGO02);
                    break;
                case 3:
                    Utility.AddChild(m_RightBtnGroup03, m_RightRootGO01);
                    Utility.AddChild(m_RightBtnGroup04, m_RightRootGO02);
                    break;
                case 4:
                    Utility.AddChild(m_RightBtnGroup04, m_RightRootGO01);
                    Utility.AddChild(m_RightBtnGroup02, m_RightRootGO02);
                    break;
            }
        }

        // 指定目前這到第幾頁
        RightPageNumber = RightPageNumber == _groupCount ? 1 : ++RightPageNumber;
    }

    /// <summary>
    /// 左按鈕換頁
    /// </summary>
    /// <param name="ibool"></param>
    /// <param name="iID"></param>
    private void OnLeftChangeBtnLogic(bool ibool, int iID)
    {
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage");
        // Restarts the left page animation from its beginning on every click.
        m_LeftAnimator.Play("ButtonChange2Anim", -1, 0);


        // The three cases place the image pairs (1, 0), (0, 2) and (2, 1) under m_BgRoot01 and
        // m_BgRoot02 respectively. The page number then wraps at m_LeftImgRoot.Length, which is 3,
        // going 1, 2, 3, 1.
        switch (LeftPageNumber)
        {
            case 1:
                Utility.AddChild_Stretch(m_LeftImgRoot[1], m_BgRoot01, true);
                Utility.AddChild_Stretch(m_LeftImgRoot[0], m_BgRoot02, true);
                break;
            case 2:
                Utility.AddChild_Stretch(m_LeftImgRoot[0], m_BgRoot01, true);
                Utility.AddChild_Stretch(m_LeftImgRoot[2], m_BgRoot02, true);
                break;
            case 3:
                Utility.AddChild_Stretch(m_LeftImgRoot[2], m_BgRoot01, true);
                Utility.AddChild_Stretch(m_LeftImgRoot[1], m_BgRoot02, true);
                break;

        }

        // 指定目前到第幾頁
        LeftPageNumber = LeftPageNumber == m_LeftImgRoot.Length ? 1 : ++LeftPageNumber;
    }

    /// <summary>
    /// 初始主場景左側按鈕的呈現方式
    /// </summary>
    private void SetLeftChangeBtnPageOne()
    {
        // Resets to page 1: image 0 goes under m_BgRoot01, image 1 under m_BgRoot02, and image 2
        // also under m_BgRoot01.
        LeftPageNumber = 1;
        Utility.AddChild_Stretch(m_LeftImgRoot[0], m_BgRoot01, true);
        Utility.AddChild_Stretch(m_LeftImgRoot[1], m_BgRoot02, true);
        Utility.AddChild_Stretch(m_LeftImgRoot[2], m_BgRoot01, true);
    }

    /// <summary>
    /// 主場景封包刷新很慢，且4號聯盟使用左側第二張背景圖，因此手動設置
    /// </summary>
    private void SetLeftChangeBtnPageAlliance()
    {
        // Sets page 2 with images 1 and 0 placed exactly as a click from page 1 leaves them, so
        // the next click continues with the page 2 case. It is passed to SetAfterTeachingFlow
        // alongside ReceivePacketCallBack.
        LeftPageNumber = 2;
        Utility.AddChild_Stretch(m_LeftImgRoot[1], m_BgRoot01, true);
        Utility.AddChild_Stretch(m_LeftImgRoot[0], m_BgRoot02, true);
        Utility.AddChild_Stretch(m_LeftImgRoot[2], m_BgRoot01, true);
    }

	/// <summary>
	/// 第一次進入遊戲時，需要發送主場景資訊封包
	/// </summary>
	private void SetHomeSendPacket()
	{
		// Each request starts only after the previous one calls back. The order is banners,
		// activity areas, draw machine data, the open-system list, home red dots, the wish pool,
		// growth activity, the gift list and login rewards. The home screen is built only inside
		// the last callback.
		Singleton<BannerModule>.Ins.GetHomeBannerList
		(
			(List<HomeBannerClass> iList) =>
			{
				Singleton<StageModule>.Ins.SyncActivityArea(() =>
					{
						Singleton<DrawCardModule>.Ins.RequestDrawMachineData((List<DrawMachine> iLzt) =>
						{
							Singleton<SystemOpenModule>.Ins.InitOpenSysList(() =>
								{
									Singleton<RedDotModule>.Ins.GetHomePageRedDotPacket(() =>
										{
											Singleton<GoddessWishPoolModule>.Ins.SyncGoddessWishPool(() =>
											{
												// 同步成長活動封包
												Singleton<GrownUpModule>.Ins.SyncGrownUpPacket(() =>
													{
														Singleton<GiftPackageNetModule>.Ins.Request_GetGiftListPacket(() =>
														{
															Singleton<LoginReWardModule>.Ins.RequestGetActivityLoginRewardsPacket(() =>
															{
																// Red dots and checks are computed from the data
																// just synced, and broadcasts are enabled from here
																// on.
																Singleton<RedDotModule>.Ins.SetHomePageRedDot();
																Singleton<RecommendModule>.Ins.OnSerializableDrawCountCheck();
																	//調用DailyMis_Achieve的紅點判定
																Singleton<DailyMis_AchieveNetWorkModule>.Ins.OnRedDotCheck_Restrikt();
																Singleton<BroadcastResNetWorkModule>.Ins.isEnableBroadcast = true;

																// SetAllBtn must run before SetHomeScene. It adds
																// the Home_Role and UIFollowTarget components that
																// SetAllRole and SetRole3DModel fetch, and it
																// requests the home_hero_root prefab that
																// m_homeHeroRoot points to.
																SetAllBtn();

																// Passing UIInitEnd marks this as the first-entry
																// path in LoadSence.
																SetHomeScene(UIInitEnd);
																m_homeModule.SetHomeSysBtnNewInit();
																SetRedDot();
																SetRightAllBtnStatic();
															});
														});
													});
											});
										});
								});
						});
					});
			}
		);
	}

	/// <summary>
	/// 設置右側所有按鈕
	/// </summary>
	private void SetAllBtn()
	{
		// Button 26 is the goddess wish container. Its click handler goes on the inner
		// m_GoddessWish_Btn found in Awake instead of on the container.
		int _goddessWishBtnIndex = 26;
		
		for (int i = 0; i < m_allBtn.Length; i++)
		{
            //先判別是否為女神許願池，因為女神許願池有一個button
            if (i == _goddessWishBtnIndex)
            {
                m_GoddessWish_Btn.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eHomeSystemBtn>((eHomeSystemBtn)i, OnBtnClick, "-1");
            }
			else
            {
				// 設置btnClcik
				m_allBtn[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eHomeSystemBtn>((eHomeSystemBtn)i, OnBtnClick, "-1");
            }

			// 設置文字
			eSystemIDData _systemID = m_homeModule.GetESystemIDData((eHomeSystemBtn)i);
			// The button's index is mapped to a system ID through HomeModule, and the SystemIDData
			// row supplies the label. Buttons with no row are logged, and buttons without a
			// SysText child keep their current text.
			SystemIDData _systemIDData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SystemIDData>
				(ExcelEnum.SystemIDData.systemID, (int)_systemID);

			// 有的Btn會沒有文字，暫時找出來還有80按鈕也沒文字
			if (_systemIDData != null)
			{
				GameObject _setTextGrop = GetGO(m_allBtn[i].transform, "SysText");
				if (_setTextGrop != null)
				{
					_setTextGrop.GetComponent<Text>().text = _systemIDData.systemName;
				}
			}
			else
			{
				Debug.LogError("該系統不存在請檢察 : " + _systemID);
			}
		}

        // 當按下後不實開啟對應系統時，需要記錄是從哪一個按鈕按下去的
        m_allBtn[17].GetComponent<BtnClickEvent>().InputID = "25_01";
        m_allBtn[12].GetComponent<BtnClickEvent>().InputID = "25_02";
        m_allBtn[9].GetComponent<BtnClickEvent>().InputID = "25_03";
        m_allBtn[8].GetComponent<BtnClickEvent>().InputID = "25_04";
        m_allBtn[14].GetComponent<BtnClickEvent>().InputID = "25_05";
        m_allBtn[15].GetComponent<BtnClickEvent>().InputID = "25_06";
        m_allBtn[3].GetComponent<BtnClickEvent>().InputID = "25_07";
        m_allBtn[16].GetComponent<BtnClickEvent>().InputID = "25_08";
        m_allBtn[18].GetComponent<BtnClickEvent>().InputID = "25_09";
        m_allBtn[20].GetComponent<BtnClickEvent>().InputID = "15_01";
        m_allBtn[21].GetComponent<BtnClickEvent>().InputID = "15_03";
        m_allBtn[5].GetComponent<BtnClickEvent>().InputID = "32_01";
        m_LeftGroupBtn.GetComponent<BtnClickEvent>().InputID = "25_10";

        // 設置RoleView
        for ( int i = 0; i < m_roleInfos.Length; i++ )
		{
			// Each role slot gets Home_Role and UIFollowTarget here. SetAllRole and SetRole3DModel
			// later fetch them with GetComponent.
			m_roleInfos[i].AddComponent<Home_Role>();
			m_roleInfos[i].AddComponent<UIFollowTarget>();
		}

		// 設置首充禮包文字
		m_FirstIAPBtn.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eHomeSystemBtn>(eHomeSystemBtn.Btn_IAPStore, OnBtnClick, "-1");

		// 初始跑馬燈Prefab
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_Marquee_UIView>("Global_Marquee",
			(Global_Marquee_UIView iNewMarquee) =>
			{
				// 收到這個訊息，代表跑馬燈已經準備好，不會讓它播放，收到下一個訊息時才會執行隱藏它與更新其資訊
				// 這個訊息淺會去檢查SendQueue有沒有資訊，如果有的Type是跑馬燈，並且是可刪除的訊息，則不會播放
				Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Global_Marquee_UIView>(
					Global_Marquee_UIView.eMarqueeType.Open
					);
			}
			);

        // m_homeHeroRoot is set only when this prefab callback runs, and the root is registered
        // with the render-texture camera module.
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab("home_hero_root", (GameObject _go) =>
        {
            m_homeHeroRoot = _go;

            Singleton<UIViewRTCameraModule>.Ins.AddUIToRTCameraRoot(m_homeHeroRoot);
        });
	}

	/// <summary>
	/// 設置按鈕紅點
	/// </summary>
	private void SetRedDot()
	{
		// 首先設置所有按鈕的New為Disable
		SetSystemBtnNew();

		// Every NewTip on a button that exists is cleared first, along with RefreshTip for systems
		// 7 and 35, so the loop below only has to switch tips on.
		List<SystemIDData> _list = Singleton<SettingsModule>.Ins.GetSettingsData<SystemIDData>();
		for (int i = 0; i < _list.Count; ++i)
		{
			//若該系統未配置於畫面上則跳過
			if (m_homeModule.GetSystemEntrance((eSystemIDData)_list[i].systemID, m_allBtn) == null) continue;
			GameObject _entrance = GetGO(m_homeModule.GetSystemEntrance((eSystemIDData)_list[i].systemID, m_allBtn).transform, "NewTip");
			if (_entrance != null) _entrance.SetActive(false);

            if ((_list[i].systemID == 7) || (_list[i].systemID == 35))
            {
                _entrance = GetGO(m_homeModule.GetSystemEntrance((eSystemIDData)_list[i].systemID, m_allBtn).transform, "RefreshTip");
                if (_entrance != null) _entrance.SetActive(false);
            }
		}

		bool _activeRightTip = false;
        // Each server red-dot entry is skipped unless its button exists and its system is open.
        var _dot_list = Singleton<RedDotModule>.Ins.homePageRedDotList;
		foreach (RedDotHomePageClass _data in _dot_list)
		{
			//若該系統未配置於畫面上或未開啟系統則跳過
			if (m_homeModule.GetSystemEntrance((eSystemIDData)_data.systemId, m_allBtn) == null
				|| Singleton<SystemOpenModule>.Ins.IsSystemOpen((eSystemIDData)_data.systemId, false) == false)
				continue;

			GameObject _entrance = GetGO(m_homeModule.GetSystemEntrance((eSystemIDData)_data.systemId, m_allBtn).transform, "NewTip");

			if (_entrance != null)
			{
				// The entry turns on its button's NewTip. The checks below may switch it off
				// again.
				_entrance.SetActive(true);

				// 收到很多訊息才設置 New 部分，_list[_data.systemId - 1] 減 1 的原因是對到 CVS 有 0 為號碼，所以把 _list 像陣列存取，因此 -1
                if ( 
                    (_list[_data.systemId - 1].systemUnlockPlayerLv != -1 && _list[_data.systemId - 1].systemUnlockPlayerLv != 99)
                    || _data.systemId == 9 
                    )
				{
					// When the system has a configured unlock level (not -1 or 99), or is system
					// 9, a visible NewText label takes precedence over the NewTip. The settings
					// row is read by systemId - 1, so systemId 9 reads _list[8]. For 33, 46 and 8,
					// this case also flags the left page button's tip.
					GameObject _newText = GetGO(m_homeModule.GetSystemEntrance((eSystemIDData)_data.systemId, m_allBtn).transform, "NewText");
					if (_newText.activeSelf) { _entrance.SetActive(false);
                        if		(_data.systemId == 33) { _activeRightTip = true; }
						else if (_data.systemId == 46) { _activeRightTip = true;}
                        else if ( _data.systemId == 8 )	{ _activeRightTip = true; }
                    }
				}

                // 如果是下面這幾個按鈕，不論是如何，右側右箭號整顆外框都需要進行顯示，
                // 因此可以使用 _activeTip暫存變數把右側主按鈕的紅點進行開啟
                if  (_data.systemId == 33
                    || _data.systemId == 46
                    || _data.systemId == 6
                    || _data.systemId == 8)
                {
                    // These four IDs flag the left page button's tip whenever their entry gets
                    // this far.
                    _activeRightTip = true;
                }


				ActivityModule _actModu = Singleton<ActivityModule>.Ins;

				// The activity module maps the system ID to an activity type, and that activity's
				// red dot is switched on.
				eActivityType _actType = _actModu.GetActivityType((eSystemIDData)_data.systemId);

				//設置是否顯示系統紅點
				_actModu.SetActivityRedDot(_actType, eRedDotState.On);

				//針對特殊紅點進行轉換與判定
				if (_data.systemId == 7)
				{
					// For system 7, the server's trigger and expire values are stored in
					// StoreModule. Its NewTip is hidden when expireTimes is 0, or when it is 1
					// while the ad cooldown is on.
					StoreModule _storeModu = Singleton<StoreModule>.Ins;

					_storeModu.IsHomeRedDotTriggerTimes = _data.triggerTimes;
					_storeModu.IsHomeRedDotExpireTimes = _data.expireTimes;

					if ((_data.expireTimes == 0L) || ((_data.expireTimes == 1L) && (_storeModu.IsAdCdTimeOn() == true)))
					{
						_entrance.SetActive(false);
					}

					// A hidden tip with triggerTimes 1 is queued as a refresh tip instead, and a
					// tip still showing is removed from that queue. This keeps the refresh loop
					// below from showing both.
					if ((_data.triggerTimes == 1L) && (_entrance.activeSelf == false))
					{
						Singleton<RedDotModule>.Ins.AddHomePageShowRefreshTip(eSystemIDData.Store);
					}

					if (_entrance.activeSelf == true)
					{
						Singleton<RedDotModule>.Ins.RemoveHomePageShowRefreshTip(eSystemIDData.Store);
					}
				}
			}
		}

        // 判斷有沒有任務在等領災
		GetGO(m_LeftGroupBtn.transform, "NewTip").SetActive(_activeRightTip);

		//判定系統是否顯示刷新標示紅點
		List<eSystemIDData> _refreshTip_list = Singleton<RedDotModule>.Ins.homePageShowRefreshTipList;
		// Queued refresh tips are shown only for open systems. The list comes from RedDotModule,
		// so entries queued above take effect in this same call.
		for (int i = 0; i < _refreshTip_list.Count; ++i)
		{
			GameObject _entrance = GetGO(m_homeModule.GetSystemEntrance(_refreshTip_list[i], m_allBtn).transform, "RefreshTip");
			if (_entrance != null && Singleton<SystemOpenModule>.Ins.IsSystemOpen(_refreshTip_list[i], false) == true)
			{
				_entrance.SetActive(true);
			}
		}

		//禮包活動紅點暫時獨立作業
		Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.GiftPackage,
			(eRedDotState)Singleton<PlayerPrefsModule>.Ins.GetInt("isGiftShowNewState", 0));

		// 女神許願池紅點是否需要出現
		GetGO(m_allBtn[26].transform, "NewTip").SetActive(Singleton<GoddessWishPoolModule>.Ins.ShouldShowRedPointInHomepage);
	}

    // 更改New的UI圖檔
	private void SetSystemBtnNew()
	{
		// HomeModule updates its new-state data before each NewText is refreshed.
		m_homeModule.UpdateHomeSysBtnNew();

		List<SystemIDData> _list = Singleton<SettingsModule>.Ins.GetSettingsData<SystemIDData>();
		for (int i = 0; i < _list.Count; ++i)
		{
			// 聯盟、挑戰、因為要跑magic number不得不另外判斷
			if (_list[i].systemID == 9 || _list[i].systemID == 10) //聯盟 / 冒險
			{
				// Systems 9 and 10 are refreshed even without a configured unlock level. When they
				// also pass the checks below, SetNewUI runs for them a second time with the same
				// result.
				SetNewUI((eSystemIDData)_list[i].systemID);
			}

			if (_list[i].systemID == 36 || _list[i].systemID == 42 || _list[i].systemID == 31
				|| _list[i].systemID == 21 || _list[i].systemID == 22 || _list[i].systemID == 48)
			{
				// This loop never gives these six systems a NewText update.
				continue;
			}

			//若該系統未配置於畫面上或未配置解鎖條件則跳過
			if (m_homeModule.GetSystemEntrance((eSystemIDData)_list[i].systemID, m_allBtn) == null || _list[i].systemUnlockPlayerLv == -1 || _list[i].systemUnlockPlayerLv == 99)
				continue;

			//設置New是否顯示
			SetNewUI((eSystemIDData)_list[i].systemID);
		}
	}

	private void SetNewUI(eSystemIDData iType)
	{
		// Sets the label to the tip_new text and shows it according to RedDotModule's new state
		// for that system.
		GameObject _entrance = GetGO(m_homeModule.GetSystemEntrance(iType, m_allBtn).transform, "NewText");
		if (_entrance != null)
		{
            ExtendFunction.SetText(_entrance, eGameText.UIPhrase.Stage.tip_new);
			_entrance.SetActive(Singleton<RedDotModule>.Ins.GetSystemBtnNewState(iType));
		}
	}

    /// <summary>
    /// 設置大圖 Banner
    /// </summary>
    private void SetupActivityBanner(System.Action callback)
    {
        Debug.Log("=====設定活動關卡的Banner======");
        GameObject scroller = GetGO("Scroller");
        var isActivityBanner = scroller.GetComponent<ActivityArea_Banner_AutoController>();
        if (isActivityBanner == null)
        {
            isActivityBanner = scroller.AddComponent<ActivityArea_Banner_AutoController>();
        }
		// Refreshes the banner, then syncs the goddess wish pool, and runs callback only after
		// that sync.
		isActivityBanner.Refresh(() => {
			// 取得banner的資料後把女神願望池的消息讀取
			Singleton<GoddessWishPoolModule>.Ins.SyncGoddessWishPool(callback);
		});
    }

    /// <summary>
    /// 關閉聊天視窗且關閉所有按鈕顯示
    /// </summary>
    public void ChangeViewThenCloseChatAndBtnGroup()
    {
        // 關閉聊天視窗
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.CloseChat);

        // Sends the same two chat messages that OnBtnClick sends, then hides player info, models
        // and buttons. It is public and can be called from outside the class.
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetChatBounceFalse);

        SetActiveBtnGroup(false, false, false);
    }
}
