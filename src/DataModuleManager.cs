/*
 * Drives startup from the first scene: Awake records the starting screen size and makes any
 * missing cameras, and the Start coroutine creates each startup module in list order, yielding
 * frames until that module signals completion before creating the next, then opens the login
 * views. The settings path runs later on request: it loads the tables, then creates the second
 * module list without waiting for callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 第一個場景(Login)根物件上的啟動腳本：
/// 1. 建立場景的 2D/3D 攝影機(CameraModule 以名稱尋找)。
/// 2. 依序建立資料模塊，每個模塊回報 InitComplete_OutCallBack 後才建立下一個(後面的模塊會用到前面的)。
/// 3. 全部完成後開啟登入畫面：未選過語系時先開語系選擇，之後開登入背景與登入主畫面。
/// 4. 登入時 CreateSettingsModule_and_LoadSettings 讀取設定表，接著建立在 Start 讀表或準備資料的模塊(const_AfterSettingsModules)，
///    等它們的 Start 執行過才回報完成，所以登入封包與首頁用到它們時都已準備好。
/// 其他模塊在第一次使用 Singleton&lt;T&gt;.Ins 時建立。
/// </summary>
public class DataModuleManager : MonoBehaviour
{
	public static DataModuleManager Ins { get { return Singleton<DataModuleManager>.Ins; } }

	/// <summary>
	/// 啟動時的螢幕解析度(畫質設定以此為基準縮放)
	/// </summary>
	public static int Org_ScreenW = 0;
	/// <summary>
	/// Static, so the values outlive a scene reload; Awake fills them only while either is still 0.
	/// </summary>
	public static int Org_ScreenH = 0;

	/// <summary>
	/// 啟動時依序建立的模塊，每個都會回報 InitComplete_OutCallBack；
	/// 其他模塊在第一次使用時建立(讀取設定表的模塊如 SettingsModule、TeachingModule 在設定表讀取後才用到)。
	/// </summary>
	static readonly List<Func<DataModuleBase>> const_StartModules = new List<Func<DataModuleBase>>()
	{
		() => Singleton<AssetRowModule>.Ins,
		() => Singleton<AssetCacheModule>.Ins,
		() => Singleton<AssetCreatorModule>.Ins,
		() => Singleton<UIPrefabCreatorModule>.Ins,
		() => Singleton<CameraModule>.Ins,
		() => Singleton<SoundModule>.Ins,
		() => Singleton<LoadingViewModule>.Ins,
		() => Singleton<HintViewModule>.Ins,
		() => Singleton<HintForceViewModule>.Ins,
		() => Singleton<TouchEffectViewModule>.Ins,
		() => Singleton<NetWorkModule>.Ins,
		() => Singleton<NetWorkUdpModule>.Ins,
		() => Singleton<AccountModule>.Ins,
		() => Singleton<StoryPlayModule>.Ins,
		() => Singleton<RolePrefabCreatorModule>.Ins,
		() => Singleton<GameProgressModule>.Ins,
	};

	/// <summary>
	/// 設定表讀取後建立的模塊：它們的 Start 讀取設定表或準備自己的資料，
	/// 登入(LoginModule)與首頁在之後的幀才第一次用到它們。
	/// </summary>
	static readonly List<Func<DataModuleBase>> const_AfterSettingsModules = new List<Func<DataModuleBase>>()
	{
		() => Singleton<TeachingModule>.Ins,
		() => Singleton<RoleMainModule>.Ins,
		() => Singleton<RoleLibraryNetWorkModule>.Ins,
		() => Singleton<AllianceModule>.Ins,
		() => Singleton<ComposeModule>.Ins,
		() => Singleton<PreviewModule>.Ins,
		() => Singleton<GrownUpModule>.Ins,
		() => Singleton<ChatroomModule>.Ins,
		() => Singleton<IAPModule>.Ins,
		() => Singleton<GiftPackageNetModule>.Ins,
		() => Singleton<GemstoneNetWorkModule>.Ins,
		() => Singleton<TrainingNetWorkModule>.Ins,
	};

	void Awake()
	{
		if (Org_ScreenW == 0 || Org_ScreenH == 0)
		{
			Org_ScreenW = Screen.width;
			Org_ScreenH = Screen.height;
		}

		// Cameras are made in Awake, before Start creates CameraModule, which looks them up by
		// name.
		CreateSceneCameras();

		// 教學時控制 Toggle 可否點擊(BtnClickEvent 登記到這裡)
		gameObject.AddComponent<ToggleComponentCollector>();
	}

	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so the yields below spread module startup
	/// over frames.
	/// </summary>
	IEnumerator Start()
	{
		// 重新開始遊戲時保留到現在的舊3D攝影機(見 GameProgressModule.ReStartGame)
		GameObject _oldCamera3D = GameObject.Find("Camera3D_DelayDestroy");
		if (_oldCamera3D != null)
		{
			Destroy(_oldCamera3D);
		}

		foreach (Func<DataModuleBase> _create in const_StartModules)
		{
			bool _isInitComplete = false;
			DataModuleBase _module = _create();
			// The callback only sets a local flag; it is assigned after the module is created, and
			// the loop below polls the flag once per frame with no time limit.
			_module.InitComplete_OutCallBack = () => { _isInitComplete = true; };

			while (_isInitComplete == false)
			{
				yield return null;
			}
			// Detached so a later call from the module no longer reaches this loop's flag.
			_module.InitComplete_OutCallBack = null;
		}

		Debug.Log("DataModuleManager：全部模塊初始化完成");

		// Reached only after every startup module has reported completion.
		OpenLoginView();
	}

	/// <summary>
	/// 場景中的 Camera2D(UI)與 Camera3D(3D背景)，CameraModule 以名稱找到它們。
	/// </summary>
	void CreateSceneCameras()
	{
		if (GameObject.Find("Camera2D") == null)
		{
			GameObject _camera2D = new GameObject("Camera2D");
			_camera2D.transform.SetParent(transform, false);
			_camera2D.AddComponent<Camera>();
		}

		if (GameObject.Find("Camera3D") == null)
		{
			GameObject _camera3D = new GameObject("Camera3D");
			_camera3D.AddComponent<Camera>();
			_camera3D.AddComponent<Camera3D_BgScript>();
			_camera3D.AddComponent<DontDestroyRoot>();
		}
	}

	/// <summary>
	/// 未選過語系時先開語系選擇，選完(或已選過)後開登入背景與登入主畫面。
	/// </summary>
	void OpenLoginView()
	{
		Singleton<LoadingViewModule>.Ins.Loading(true, true);
		// The cast selects the overload that takes OpenLoginMainView as a follow-up action.
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Login_Main_LanguageChoose_UIView>("Login_Main_LanguageChoose", (Login_Main_LanguageChoose_UIView iLanguageView) =>
		{
			// 已選過語系時，此畫面會自行關閉並接著開登入畫面，Loading 維持開啟；否則等待玩家選擇
			if (LanguageModule.isAlreadySetLanguage() == false)
			{
				Singleton<LoadingViewModule>.Ins.Loading(false, false);
			}
		}, (Action)OpenLoginMainView);
	}

	void OpenLoginMainView()
	{
		Singleton<LoadingViewModule>.Ins.Loading(true, true);
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Login_Main_BG_UIView>("Login_Main_BG", (Login_Main_BG_UIView iBGView) =>
		{
			// The login view is created inside the background's callback, so it opens after the
			// background; loading closes only once both exist.
			Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Login_Main_UIView>("Login_Main", (Login_Main_UIView iLoginView) =>
			{
				Singleton<LoadingViewModule>.Ins.Loading(false, false);
			});
		});
	}

	/// <summary>
	/// 讀取全部設定表並建立 const_AfterSettingsModules：iProgress 依讀取進度回報 0~1，模塊的 Start 執行過後回報 1。
	/// </summary>
	public void CreateSettingsModule_and_LoadSettings(Action<float> iProgress)
	{
		StartCoroutine(LoadSettings_AndCreateModules(iProgress));
	}

	IEnumerator LoadSettings_AndCreateModules(Action<float> iProgress)
	{
		// Progress values below 1 are forwarded as they come and 1 itself is held back: a loader
		// report of 0.5 passes through, but 1.0 waits for the end.
		yield return StartCoroutine(Singleton<SettingsModule>.Ins.LoadAllSettings((float iLoadProgress) =>
		{
			if (iLoadProgress < 1f) { iProgress(iLoadProgress); }
		}));

		// These modules are only created, not awaited through InitComplete_OutCallBack.
		foreach (Func<DataModuleBase> _create in const_AfterSettingsModules)
		{
			_create();
		}

		// Start 在下一幀的 Update 之前執行
		yield return null;
		// After one yielded frame the created modules have run Start, so reporting 1 here tells
		// the caller they are ready.
		iProgress(1f);
	}

	/// <summary>
	/// 軟更新完成後，讀取下載下來的 AssetRow 資訊
	/// </summary>
	public void LoadAssetRowAfterSoftUpdate(Action iCompleteCallBack)
	{
		// Runs as a coroutine on this object; completion is reported only through
		// iCompleteCallBack.
		StartCoroutine(Singleton<AssetRowModule>.Ins.StartLoadAssetRow_AfterSoftUpdate(iCompleteCallBack));
	}
}
