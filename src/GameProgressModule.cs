/*
 * Switches the game between the layered UI system and plot or battle scenes, and tears everything
 * down for a restart. CloseUISystem and PlotOrFight_ToUISystem make mirrored calls on the UI
 * stack, the render-texture camera root and the global upper bar. ReStartGame stops networking,
 * destroys persistent objects and cached bundles, then reloads the Login scene. IsLogin is static,
 * so any code can query login state without an instance of this module.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class GameProgressModule : DataModuleBase
{
    /// <summary>
    /// Holds -1 until login code stores a game server ID here.
    /// </summary>
    public int LastLoginGameServerID = -1;                         //最後一次登入的GameServerID，登入用

    /// <summary>
    /// Static, so the one value is shared by every instance and is not reset when a module instance
    /// is destroyed.
    /// </summary>
    public static eAccountType Last_ReLoginKind = eAccountType.None;           //最後一次重連的Kind，登入用

    eGameProgress m_GameProgress;


    /// <summary>
    /// 腳本初始化時呼叫
    /// </summary>
    void Start()
    {
        //設定初始化完畢
        if (InitComplete_OutCallBack != null)
        {
            // Nothing else is set up in this module, so readiness is reported as soon as Unity
            // calls Start.
            InitComplete_OutCallBack();
        }
    }

    /// <summary>
    /// 資料模塊訊息實作
    /// </summary>
    /// <param name="iObjects"></param>
    public override void OnDataModuleMessage(params System.Object[] iObjects)
    {

    }

    /// <summary>
    /// 遊戲 重啟前 要執行的動作
    /// </summary>
    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {

    }

    /// <summary>
    /// 關閉UI系統 整個Layer都關閉
    /// </summary>
    public void CloseUISystem()
    {
        // PlotOrFight_ToUISystem reverses these three calls; keep the two methods in step when
        // changing either.
        Singleton<UIViewStackModule>.Ins.SwitchUISytem(false);
        Singleton<UIViewRTCameraModule>.Ins.SetRootActive(false);
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
            Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetUpperAllClose);
    }

    /// 劇情或戰鬥 完成後
    //回到UI系統
    public void PlotOrFight_ToUISystem()
    {
        Singleton<UIViewStackModule>.Ins.SwitchUISytem(true);
        Singleton<UIViewRTCameraModule>.Ins.SetRootActive(true);
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.OpenCurrencyInfo);

        // Camera3D may be absent, so it is only re-enabled when present; this method never
        // disables it.
        if (Singleton<CameraModule>.Ins.Camera3D != null)
        {
            Singleton<CameraModule>.Ins.Camera3D.enabled = true;
        }
    }

    /// <summary>
    /// 重新開始遊戲 流程   關閉目前所有模塊  重新開啟
    /// </summary>
    public void ReStartGame()
    {
		//防止戰鬥或是劇情判斷出現BUG!!!
        Singleton<UIViewStackModule>.Ins.InterruptStatus = true;

        // The socket is closed before persistent objects are destroyed, so no server messages are
        // handled while the scene is being torn down.
        Singleton<NetWorkModule>.Ins.CloseSocket();

        //清除場景 會DontDestroyOnLoad的物件
        var lawns = GameObject.FindObjectsOfType<DontDestroyRoot>();
        // Object.Destroy takes effect at the end of the frame, so the array from FindObjectsOfType
        // stays usable for the whole loop.
        foreach (var lawn in lawns)
        {
            // Camera 需要延遲到Login的時候才砍
            if (lawn.GetComponent<Camera3D_BgScript>() != null)
            {
                // The camera root is renamed and skipped, so it survives this pass and the Login
                // scene load.
                lawn.name = "Camera3D_DelayDestroy";
                continue;
            }

            GameObject.Destroy(lawn.gameObject);
        }

        //將ResourceLoad系統清除 該系統會留存3d物件 作為cathe
        Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle(true);

        //暫時修改 try fix 嘗試取代 Start_Battle 初始化後不自動摧毀 而Update時會再面向攝影機導致被攝影機拍到
        var start_battles = GameObject.FindObjectsOfType<StartBattle>();
        foreach (var start_battle in start_battles)
        {
            // StartBattle objects are destroyed in their own pass, separate from the
            // DontDestroyRoot pass above.
            GameObject.Destroy(start_battle.gameObject);
        }

        //再重新進入Login頁面
        SceneManager.LoadScene("Login");

        return;
    }

    /// 判斷資料 取得是否已登入
    public static Boolean IsLogin()
    {
        //Editor測試
        if (!Application.isPlaying || Time.time < 3.0f)
        {
            // Outside Play mode, and during the first three seconds of play (Time.time below 3.0),
            // callers always see not logged in.
            return false;
        }

        //尚未掛載頁面
        if (GameObject.FindObjectOfType<NetWorkModule>() == null)
        {
            // Searches the scene for a NetWorkModule before the Singleton accessor is used, so the
            // token is read only when that module is present.
            return false;
        }

        //尚未或沒有Token(沒登入)
        if (Singleton<NetWorkModule>.Ins.Login_Token == string.Empty)
        {
            return false;
        }

        return true;
    }

    /// 回到Lobby首頁
    public void ReturnToLobbyHome()
    {
        if (!IsLogin())
        {
            return;
        }
    }

    public void SetCurrentGameProgress(eGameProgress iGameProgress)
    {
        m_GameProgress = iGameProgress;
    }

}
