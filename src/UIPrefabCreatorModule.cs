/*
 * Loads UI prefabs through AssetCreatorModule and wires them into the view system. A main UI
 * passes through CreateMainUI, SetUI_initSpecialPos and AddComponent_AndAddUIView, then gets
 * OnCreateUISend. When the view later calls UIInitEnd, the stored InitComplete_OutCallBack starts
 * Do_UIBringIn, which registers the object with the stack or non-stack module and adjusts layout
 * or plays the bring-in. Only then does the caller receive the typed component. Plain prefabs and
 * sub UIs are only loaded, then swapped in or parented by ChangeGOProcess, and backend PNGs become
 * sprites cached in BannerModule.
 */
using System;
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;
using RPSUtility;
using ExcelEnum;



/// <summary>
/// 此Module的用途：
/// 1.建立UI Prefab(這是通過管理 UI本身 的類別 UIViewBase.cs)。
/// 2.提供一般Prefab創建功能。
/// </summary>
public sealed class UIPrefabCreatorModule : DataModuleBase
{
    public static UIPrefabCreatorModule Ins { get { return Singleton<UIPrefabCreatorModule>.Ins; } }
    /// <summary>
    /// Counts stacked main UI creations since the last bundle unload; reset to 0 whenever it
    /// reaches RPS_ProjectSettings.RosourcesUnLoadCount.
    /// </summary>
    int m_createMainUICount = 0;

    private bool m_mustLoading = false;

    #region 內部初始化
    void Start()
    {
        if (InitComplete_OutCallBack != null) InitComplete_OutCallBack();
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }
    #endregion

    public void CreateUI_OnStack<T>(string iAssetID, Action<T> iCompleteCallback, params object[] iObjects)
        where T : MainUIBase
    {
        // Only a diagnostic: when no game-logic loading screen is showing an error is logged, but
        // creation continues either way.
        if (Singleton<LoadingViewModule>.Ins.isGameLogicLoading)
        {
            //確認是否有開啟Loading
        }
        else
        {
            Debug.LogError("開啟Main UI：" + typeof(T) + "，請呼叫Loading");
        }

        m_mustLoading = true;
        CreateUI_WithStackProcess(true, iAssetID, iCompleteCallback, iObjects);

        m_createMainUICount++;
        // The count is taken when creation is requested, not when it finishes. With a limit of 3,
        // the third call resets the counter to 0 and calls UnLoad_Bundle(false) right after
        // starting that UI's load.
        if (m_createMainUICount >= RPS_ProjectSettings.RosourcesUnLoadCount)
        {
            m_createMainUICount = 0;
            Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle(false);
        }
    }

    /// <summary>
    /// 開啟不會有"轉場機制"的UI。未來會用在彈出框上。
    /// 彈出框 不會進行轉場，僅進行 UI 資源Clone。
    /// </summary>
    public void CreateUI_NoneStack<T>(string iAssetID, Action<T> iCompleteCallback, params object[] iObjects)
        where T : MainUIBase
    {
        // Same pipeline with iIsOnStack false: no loading check, no unload counting, and the
        // object is registered with UIViewNoneStackModule instead of the stack.
        CreateUI_WithStackProcess(false, iAssetID, iCompleteCallback, iObjects);
    }



    // 通常為RenderText用的RT攝影機prefab
    // GameObject內部不需為UIView腳本，EX:無腳本的RT鏡頭(一定需要camera)
    public void CreateRTCamera(string iAssetID, Action<GameObject> iCompleteCallback)
    {
        // The camera prefab gets no view component; it is only parented under the RT camera root
        // before the callback, which may be null.
        Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab(iAssetID, _newGameObject =>
        {
            RTCameraCheck(_newGameObject);
            //2D唯一
            Singleton<UIViewRTCameraModule>.Ins.AddUIToRTCameraRoot(_newGameObject);

            if (iCompleteCallback != null) iCompleteCallback(_newGameObject);

        }, false);

    }


    /// <summary>
    /// 建立子項UI，
    /// 但「不會」插入到 【UiViewStack.cs】的堆疊Gameobject底下
    /// 目前子UI的Rect
    /// </summary>
    public void CreateSubUI(string iAssetID, Action<GameObject> iCompleteCallback, bool iIsNullObjExcuteCallBack = false)
    {
        Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab(iAssetID, iCompleteCallback, iIsNullObjExcuteCallBack);
    }

    /// <summary>
    /// 建立一個純粹的Prefab
    /// 不會依照 iOrgGameObject 是否為空，做GameObject更新
    /// 可以指定 iParentOfNewGameObject 為 iCompleteCallback 事件發生刑所指定的 Prefab
    /// </summary>
    public void CreateSimplePrefab(string iAssetID, Action<GameObject> iCompleteCallback, bool iIsNullObjExcuteCallBack = false)
    {
        // Both placement targets null with the allow flag true, so the new instance is kept where
        // it was created instead of being destroyed.
        CreateSimplePrefab(iAssetID, iCompleteCallback, null, null, true, iIsNullObjExcuteCallBack);
    }

    /// <summary>
    /// 將 位於」後台WEB管理員system item的圖片 下載並轉換成Sprite後Callback
    /// PS:遊戲美術尺寸為 100 pixel per unit
    /// </summary>
    /// <param name="iFileName_with_Extension">
    /// 後台Web Administrator System Item 設定的數值，ex: "A00002IB_Background.png"  <- 需要檔名跟檔名副檔名
    /// </param>
    public void Download_BackendPng_toSprite(string iFileName_with_Extension, Action<Sprite> iCompleteCallback_Sprite)
    {
        // The extension check only logs; the download still runs. ToLower lets "A.PNG" pass as
        // well as "a.png".
        if (System.IO.Path.GetExtension(iFileName_with_Extension).ToLower() != ".png")
        {
            Debug.LogError("下載後台圖片時，使用的檔案格式需要是 .png ，目前為：" + iFileName_with_Extension);
        }

        string _Url = RPSUtility.Logic.BackEndFileName_convertTo_URL(iFileName_with_Extension);
        StartCoroutine(Ienu_Download_BackendPng_toSprite(_Url, iCompleteCallback_Sprite));
    }

    IEnumerator Ienu_Download_BackendPng_toSprite(String iUrl, Action<Sprite> iCompleteCallback_Sprite)
    {
        BannerModule _bannerModule = Singleton<BannerModule>.Ins;

        // The cache is keyed by the full URL. On a hit the callback fires before the first yield,
        // inside the StartCoroutine call, so before Download_BackendPng_toSprite returns.
        if (_bannerModule.GetSpriteFromTemp(iUrl) != null)
        {
            iCompleteCallback_Sprite(_bannerModule.GetSpriteFromTemp(iUrl));
            yield break;
        }

        WWW _www = new WWW(iUrl);



        //等待Image回傳
        yield return _www;

        if (string.IsNullOrEmpty(_www.error) == true)
        {
            // At 100 pixels per unit a 200 by 100 pixel image becomes a 2 by 1 unit sprite. It is
            // stored first and read back, so the callback gets the cached instance.
            _bannerModule.SaveSpriteToTemp(iUrl, Utility.BytesArray_ToSprite(_www.bytes, 100f)); //100 pixel per unit
            iCompleteCallback_Sprite(_bannerModule.GetSpriteFromTemp(iUrl));
        }
        else
        {
            // On any download error the callback receives null and nothing is cached, so a later
            // call tries the URL again.
            iCompleteCallback_Sprite(null);
        }
    }

    /// <summary>
    /// 建立
    /// 依照 iOrgGameObject 是否為空，做GameObject更新
    /// 可以指定 iParentOfNewGameObject 為 iCompleteCallback 事件發生刑所指定的 Prefab
    /// </summary>
    public void CreateSimplePrefab(string iAssetID, Action<GameObject> iCompleteCallback, GameObject iOrgGameObject, GameObject iParentOfNewGameObject, bool isAllowOrgGOParentGO_AllNull = false, bool iIsNullObjExcuteCallBack = false)
    {
        // Loading reuses CreateSubUI; placement runs before the callback, so the caller receives
        // the object already in position or already queued for destruction.
        this.CreateSubUI(iAssetID, iNewGO =>
        {
            ChangeGOProcess(iNewGO, iOrgGameObject, iParentOfNewGameObject, isAllowOrgGOParentGO_AllNull);

            iCompleteCallback(iNewGO);
        }, iIsNullObjExcuteCallBack);

    }

    /// <summary>
    /// 用以輸出"自訂物件"至CompleteCallBack，
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public void CreateSimplePrefab_withCustomObj<T>(string iAssetID, T iCustomObj, Action<GameObject, T> iCompleteCallback, bool iIsNullObjExcuteCallBack = false)
    {
        this.CreateSimplePrefab_withCustomObj(iAssetID, iCustomObj, iCompleteCallback, null, null, true, iIsNullObjExcuteCallBack);
    }

    /// <summary>
    /// 用以輸出"自訂物件"至CompleteCallBack，
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="isAllowOrgGOParentGO_AllNull">當兩個參數_Input、_Parent，都無效時，是否銷毀產出的PrefabInstance</param>
    public void CreateSimplePrefab_withCustomObj<T>(string iAssetID, T iCustomObj, Action<GameObject, T> iCompleteCallback, GameObject iOrgGameObject, GameObject iParentObject, bool isAllowOrgGOParentGO_AllNull = false, bool iIsNullObjExcuteCallBack = false)
    {
        // Goes through CreateSimplePrefab and passes iCustomObj to the callback unchanged
        // alongside the new instance.
        this.CreateSimplePrefab(iAssetID, iNewGO =>
        {
            ChangeGOProcess(iNewGO, iOrgGameObject, iParentObject, isAllowOrgGOParentGO_AllNull);
            iCompleteCallback(iNewGO, iCustomObj);
        }, iIsNullObjExcuteCallBack);
    }


    private void ChangeGOProcess(GameObject iNewGO, GameObject iOrgGameObject, GameObject iParentObject, bool isAllowOrgGOParentGO_AllNull = false)
    {
        // The condition reduces to iOrgGameObject != null: a given original is always replaced,
        // and the parent is used only when there is no original. Example: org null with parent P
        // gives a child of P; both null with the allow flag false destroys the instance; both null
        // with it true leaves it untouched.
        if ((iOrgGameObject != null && iParentObject != null) || (iOrgGameObject != null && iParentObject == null))
        {
            //節點替換
            RPSUtility.UI.ChangeUIObj(iOrgGameObject, iNewGO);
        }
        else if (iParentObject != null && iOrgGameObject == null)
        {
            //父子關聯
            Utility.AddChild(iNewGO, iParentObject);
        }
        else if (iParentObject == null && iOrgGameObject == null && isAllowOrgGOParentGO_AllNull == false)
        {
            //當兩個參數_Input、_Parent，都無效時，經由iAllowAllNull確認後，銷毀GO，且AddComponent將無法執行，為防止異常使用
            GameObject.Destroy(iNewGO);
            iNewGO = null;
        }
    }

    /// <summary>
    /// 建立 UI Canvas 2D
    /// </summary>
    private void CreateMainUI(string iAssetID, Action<GameObject> iCompleteCallback)
    {

        Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab(iAssetID, iGo =>
        {
            RPSUtility.UI.UIPrefabProcess(iGo, iAssetID, 10f);
            // Assumes a Canvas on the prefab root; a camera already set in the prefab is kept, and
            // only a missing one is filled with Camera2D.
            if (iGo.GetComponent<Canvas>().worldCamera == null)
            {
                iGo.GetComponent<Canvas>().worldCamera = Singleton<CameraModule>.Ins.Camera2D;
            }

            iCompleteCallback(iGo);

        }, false);

        return;
    }

    /// <summary>
    /// Stretches each direct child over its parent and sets both offsets to the same vector, which
    /// keeps the child at the parent's size but shifted by that vector. Only the no-animation path
    /// of Do_UIBringIn resets these offsets later.
    /// </summary>
    private void SetUI_initSpecialPos(GameObject iGameObject)
    {
        //注意：實作時，至於設計師製作的伸展設定，使用程式判定「沒設定」時，，進行Prefab外環內的底老子底下，開始"Gameobject判定" ；
        foreach (Transform _childOfBackGround in iGameObject.transform)
        {
            _childOfBackGround.gameObject.GetComponent<RectTransform>().anchorMin = Vector2.zero;
            _childOfBackGround.gameObject.GetComponent<RectTransform>().anchorMax = Vector2.one;

            _childOfBackGround.gameObject.GetComponent<RectTransform>().offsetMin = RPSUtility.UI.Const_RectTransform_OutScreen_localPosition;
            _childOfBackGround.gameObject.GetComponent<RectTransform>().offsetMax = RPSUtility.UI.Const_RectTransform_OutScreen_localPosition;
        }
    }


    /// <summary>
    /// UI資源Clone，並且放到 Canvas 2D
    /// Step1. 不管_isOnStack為真或假都放到 DontDestroyOnLoad 裡面。
    /// Step2. _isOnStack為真，放到_isOnStack專屬內容物裡面。
    /// Step3. _isOnStack為假，放到_isOnStack專屬內容物裡面。
    /// Step4. 透過ScreenFix功能，讓UI引導到正確的UIView矩型
    /// </summary>
    /// <param name="iIsOnStack">當值為真時，UI將會有轉場，且UI必須要會自動幫部分GameObject 做UI Screen Fix。
    /// 當值為並，UI將不會有轉場，且子項’有名稱'為 「BackGround_FullScreen」的GameObject， 會依照iPhone X Safe zone做處理，其他GameObject使用預設Stretch。</param>
    private void CreateUI_WithStackProcess<T>(bool iIsOnStack, string iAssetID, Action<T> iCompleteCallback, params object[] iObjects) where T : MainUIBase
    {
        CreateMainUI(iAssetID, _UiGo =>
        {
            SetUI_initSpecialPos(_UiGo);

            // The component is added, registered with UIViewMessage and marked DontDestroyOnLoad
            // before any view logic beyond Awake runs.
            AddComponent_AndAddUIView<T>(_UiGo, _AddedComponent =>
            {
                //不會刪除 main canvas
                GameObject.DontDestroyOnLoad(_UiGo);

                // Must be assigned before OnCreateUISend, because the view may call UIInitEnd from
                // inside it and UIInitEnd does nothing but log when this is still null. Adding the
                // component already ran the view's Awake, so a UIInitEnd call from Awake finds no
                // callback.
                _AddedComponent.InitComplete_OutCallBack = () =>
                {
                    //UIView.*.cs完成Awake處理後，才會進行後續流程
                    //並在隨之完成 UIBringIn.*.cs 的 Awake 處理
                    StartCoroutine(Do_UIBringIn(iIsOnStack, _AddedComponent.gameObject, _CallBackGameObject =>
                    {
                        if (!Singleton<LoadingViewModule>.Ins.isGameLogicLoading && iIsOnStack)
                        {
                            Debug.LogError(iAssetID + "在呼叫UIInitEnd(); 之前，請不要關閉Loading");
                        }

                        //鎖解鎖
                        m_mustLoading = false;
                        // The object returned by Do_UIBringIn is the one T was added to, so
                        // GetComponent<T> yields that same component.
                        iCompleteCallback(_CallBackGameObject.GetComponent<T>());

                    }));
                };

                if (!Singleton<LoadingViewModule>.Ins.isGameLogicLoading && iIsOnStack)
                {
                    Debug.LogError(iAssetID + "在呼叫OnCreateUISend(); 之前，請不要關閉Loading");
                }

                // Starts the view's own creation logic with the caller's arguments; the rest of
                // the pipeline waits until the view calls UIInitEnd.
                _AddedComponent.OnCreateUISend(iObjects);
            });
        });
    }

    private void AddComponent_AndAddUIView<T>(GameObject iGameObject, Action<T> iCompleteCallback)
        where T : MainUIBase
    {
        T _T3 = iGameObject.AddComponent<T>();
        Singleton<UIViewMessage>.Ins.AddUIView(_T3);
        iCompleteCallback(_T3);
    }

    /// <summary>
    /// 對UI執行"進場"邏輯
    /// </summary>
    private IEnumerator Do_UIBringIn(bool isUIStack, GameObject iNewGameObject, Action<GameObject> iCompleteCallback)
    {

        // Registration waits one frame after UIInitEnd so the view's layout changes from that
        // frame are applied first.
        yield return null; //等一偵，讓MainUI的Awake作當幀，可更新[UI版面]，並刷新CheckObjExist物件為true，讓CheckObj被下方使用。

        if (isUIStack)
        {
            Singleton<UIViewStackModule>.Ins.AddUIToUIViewStack(iNewGameObject);
        }
        else
        {
            //None Stack UI
            Singleton<UIViewNoneStackModule>.Ins.AddUITo_NoneStack(iNewGameObject);
        }




        // Layout is adjusted only when there is no bring-in animation; with one, the view's
        // OnUIBringIn decides when to finish and the offsets from SetUI_initSpecialPos stay as
        // they are.
        if (!RPSUtility.UI.IsHaveUiAnim_Bringin(iNewGameObject))
        {
            foreach (Transform _childOfBackGround in iNewGameObject.transform)
            {
                // Order matters: a BackGround_FullScreen child in iPad mode gets zero offsets;
                // otherwise IsiPhoneXMode wins over IsiPadMode, and with neither flag every child
                // gets zero offsets.
                if (_childOfBackGround.name == "BackGround_FullScreen" && TeldatiaDefineStatic.IsiPadMode) //為背景UI，且iPad Mode
                {
                    ScreenPush_ToInit(_childOfBackGround.gameObject); //iPad沒有瀏海，底下Home條一定是「透氣中」，所以不用特別Fix邊界點
                }
                else if (TeldatiaDefineStatic.IsiPhoneXMode)
                {
                    iPhoneX_Style_ScreenPush(_childOfBackGround.gameObject);
                }
                else if (TeldatiaDefineStatic.IsiPadMode)
                {
                    iPad_Style_ScreenPush(_childOfBackGround.gameObject);
                }
                else
                {
                    ScreenPush_ToInit(_childOfBackGround.gameObject);
                }
            }

            iCompleteCallback(iNewGameObject);
        }
        else
        {
            iNewGameObject.GetComponent<MainUIBase>().OnUIBringIn(() =>
            {
                iCompleteCallback(iNewGameObject);
            });
        }
    }

    // Scene Bringin 版面調整： iPhone X
    void iPhoneX_Style_ScreenPush(GameObject iGameObject)
    {
        iGameObject.GetComponent<RectTransform>().anchorMin = Vector2.zero;
        iGameObject.GetComponent<RectTransform>().anchorMax = Vector2.one;
        // Traced: left edge moves 59 in and bottom edge 25 up; offsetMax (-59, 0) moves the right
        // edge 59 in and leaves the top unchanged.
        iGameObject.GetComponent<RectTransform>().offsetMin = new Vector2(59, 25);
        iGameObject.GetComponent<RectTransform>().offsetMax = new Vector2(-59, 0);
    }

    // Scene Bringin 版面調整： iPad
    void iPad_Style_ScreenPush(GameObject iGameObject)
    {
        iGameObject.GetComponent<RectTransform>().anchorMin = Vector2.zero;
        iGameObject.GetComponent<RectTransform>().anchorMax = Vector2.one;
        iGameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 106);
        iGameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, -106);
    }

    void ScreenPush_ToInit(GameObject iGameObject)
    {
        iGameObject.GetComponent<RectTransform>().anchorMin = Vector2.zero;
        iGameObject.GetComponent<RectTransform>().anchorMax = Vector2.one;
        iGameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        iGameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
    }

    private void RTCameraCheck(GameObject _newGameObject)
    {
    }
}
