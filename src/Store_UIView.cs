/*
 * Drives a store screen in Unity. The store ID is chosen in OnCreateUISend, and Start later reads
 * it to build the NPC render camera, the back, reset and tab buttons, and the product scroll list.
 * SetStoreTypeData is the hub for every store switch: it updates the top currency bar, the NPC
 * model, the tab highlights and red dots, and then fills the looping horizontal list. The list is
 * filled from the cached product list when that list is non-empty, and otherwise from a network
 * request. Product data, red-dot flags and the NPC state number (1, 2 or 3) live on the shared
 * StoreModule singleton. Update counts down to the reset time that SetResetBtnInfo stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;
using UISpace;

public class Store_UIView : MainUIBase
{
    #region 變數宣告

    #region UI GameObject
    private GameObject m_backHomeBtn;
    /// <summary>
    /// Parallel arrays of tab button, selected background and red dot; index i in each matches
    /// m_storeSettingsList[i] and StoreTypeRedDotArray[i].
    /// </summary>
    private GameObject[] m_tabBtn, m_tabOnBg, m_tabRedDot;
    private GameObject m_listUIMain, m_listUIContent;
    //=====
    private GameObject m_tab_MainBtn, m_tab_Main, m_tab_MainRedDot, m_tab_Sample;
    private GameObject m_tab_Choice_TypeName;
    //=====
    private GameObject m_role3DCamera, m_role3DCameraRoot, mRenderTextureGo;
    private GameObject m_npcTalkText;
    private Animator m_Animator;
    private AnimatorController m_AnimatorController;
    //=====
    private GameObject m_resetBtn, m_resetOffBtn, m_resetBtnText, m_resetIconRoot, m_resetTimeText;
    //=====
    private GameObject m_listScrollRect;
    #endregion

    #region UI Value
    /// <summary>
    /// Set before Start by OnCreateUISend and replaced by SetStoreTypeData on each tab switch;
    /// nearly every module call here is keyed by it.
    /// </summary>
    private int m_storeID;
    private List<StoreSettingsData> m_storeSettingsList = new List<StoreSettingsData>();
    /// <summary>
    /// Refreshed only in OnRefillScroll; OnListUpdate and SetListContent index into it, so it must
    /// be set before the loop scroll asks for cells.
    /// </summary>
    private List<Store> m_storeProductList;
    //=====
    private int m_tempTab;
    /// <summary>
    /// Stays empty until SetResetBtnInfo runs; while it is empty, Update leaves the "--"
    /// placeholder in place.
    /// </summary>
    private string m_resetStoreListTime = string.Empty;
    //=====
    private string str_3DNpcID;
    //=====
    private StoreModule m_storeModule = Singleton<StoreModule>.Ins;
    /// <summary>
    /// Created lazily on the first OnRefillScroll, so later refills reuse the same component.
    /// </summary>
    private LoopHorizontalScrollRect m_loop_ListElmt;
    //=====
    bool m_UIInitEnd;
    #endregion
    #endregion

    #region 主要功能流程
    /// <summary>
    /// 商城UI
    /// </summary>
    /// <param name="iObject"></param>
    public override void OnCreateUISend(params object[] iObject)
    {
        if (iObject.Length > 0)
        {
            // The first argument must be a boxed int, or the cast throws InvalidCastException.
            int iTplIDType = (int)iObject[0];
            m_storeID = m_storeModule.GetStoreID(iTplIDType);
        }
        else
        {
            // Without arguments the first store in the settings list is opened; an empty list
            // throws here.
            m_storeID = m_storeModule.GetStoreSettingsDataList()[0].storeID;
        }
    }

    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        // The destroy runs as the dismiss callback, so the statements below execute before the
        // view itself is destroyed.
        OnUIDismiss(() =>
        {
            DesrtoyUIView_MySelf();
        });
        // Restores the home background that Start hid.
        if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);

        m_storeModule.SetStoreHomeRedDotStatus();

        // m_role3DCamera is set only inside the CreateRTCamera callback, so it can still be null
        // if the screen closes before that callback.
        if (m_role3DCamera != null)
        {
            mRenderTextureGo.gameObject.SetActive(false);
            Destroy(m_role3DCamera);
        }
        // A coroutine stopped by name must have been started by name, which is why
        // PlayNpcHelloAnimator uses StartCoroutine("PlayNpcTalk").
        StopCoroutine("PlayNpcTalk");
    }

    public override void OnDirectlyCloseThisUI()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// UI鎖死訊息
    /// </summary>
    /// <param name="iObject"></param>
    public override void OnUIMessage(params object[] iObject)
    {
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    /// <param name="iDestroyUIClassType"></param>
    /// <param name="iObject"></param>
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        SetTopCoin();
        //===
        if (m_role3DCamera != null)
        {
            // Turning the camera off and on again re-runs its enable cycle when this view regains
            // focus.
            m_role3DCamera.SetActive(false);
            m_role3DCamera.SetActive(true);
            // State 3 is handled by NpcStatesUpdate, which plays the state-3 animation and then
            // drops back to state 2.
            if (m_storeModule.m_NPCStatesType == 3)
                NpcStatesUpdate();
        }
    }

    void Start()
    {
        if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);

        m_storeSettingsList = m_storeModule.GetStoreSettingsDataList();
        //S 初始化  
        Create3DModelCamera();
        // Must precede SetStoreTypeData, which loops over the tab arrays built here.
        SetUIObject();
        StoreSettingsData m_storeSettings = m_storeModule.GetStoreTypeData(m_storeID);
        SetStoreTypeData(m_storeSettings);
        m_tempTab = m_storeSettings.enumNum;
    }

    void Update()
    {
        if (m_resetTimeText != null)
        {
            // Each frame fills the localized time format with the reset hour and zero minutes and
            // seconds, then parses it as today's date. It subtracts the server time of day and
            // shows the remaining hours, minutes and seconds. For example, with a reset hour of 5
            // and server time 06:00:00, 05:00 minus six hours rolls back to 23:00 of the previous
            // day, so 23:00:00 is displayed. Convert.ToDateTime throws FormatException if the
            // formatted text cannot be parsed.
            if (m_resetStoreListTime != string.Empty)
            {
                string m_timeFomat = string.Format(GetGameText(eGameText.UIPhrase.Global.time_text), m_resetStoreListTime, "0", "0");
                DateTime m_finalDate = Convert.ToDateTime(m_timeFomat);
                DateTime m_time = m_finalDate - Singleton<TimeModule>.Ins.ServerTime.TimeOfDay;
                string m_finalTime = string.Format(GetGameText(eGameText.UIPhrase.Global.time_text), m_time.Hour, m_time.Minute, m_time.Second);

                m_resetTimeText.SetText(m_finalTime);
            }
        }
    }
    #endregion

    #region 介面初始化&設定
    private void SetTopCoin()
    {
        // Closes the home screen's info objects and chat overlays before the store's own currency
        // set is shown.
        Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Home_UIView>(Home_UIView.eHomeUIMessage.CloseHomeInfoObjs);
        EditTeamUIView_Base.CloseRTCamera();
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.CloseInfoAndChat);//--關閉Global附帶的UIInfoAndChat
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetChatBounceFalse);//--關閉Global附帶的UIChat                

        eCurrencyType m_topCoinType = eCurrencyType.Coin_Activity;

        // The item ID is written onto the shared PlayerModule for whatever reads the top bar. The
        // currency type becomes Coin only for the one ID checked below, and stays Coin_Activity
        // for every other ID.
        Singleton<PlayerModule>.Ins.activityCoinItemID = m_storeModule.GetStoreTypeData(m_storeID).coinsRequireVisible.itemID;
        if (Singleton<PlayerModule>.Ins.activityCoinItemID == 200000050)
            m_topCoinType = eCurrencyType.Coin;

        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
            m_topCoinType, eCurrencyType.Diamond, eCurrencyType.Energy, eCurrencyType.Hv, eCurrencyType.Lv);
    }

    private void SetUIObject()
    {
        #region 按鈕設定區       
        #region Back
        m_backHomeBtn = CreateReturnButton_AndAutoAddParent();
        // The component is added once and then looked up again for the title and for the close
        // event, which routes the back button to OnEscKeyCalled.
        m_backHomeBtn.AddComponent<ReturnBtnScript>();
        m_backHomeBtn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.Store);
        m_backHomeBtn.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled);
        #endregion

        #region Reset
        m_resetBtn = GetGO("Reset_Btn");
        m_resetBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = OnResetClick;

        m_resetOffBtn = GetGO(m_resetBtn.transform, "Unavailale");
        m_resetBtnText = GetGO(m_resetBtn.transform, "moneyText");
        m_resetIconRoot = GetGO(m_resetBtn.transform, "Coin_root");

        m_resetTimeText = GetGO("Time_Text");
        // Placeholder text shown until Update starts writing the countdown.
        m_resetTimeText.SetText(string.Format(GetGameText(eGameText.UIPhrase.Global.time_text), "--", "--", "--"));

        #endregion

        m_npcTalkText = GetGO(GetGO("Talk_frame").transform, "Text");
        m_npcTalkText.GetComponent<Text>().CloseBestFit();
        m_npcTalkText.SetActive(false);
        #endregion

        #region 商店種類按鈕
        m_tab_MainBtn = GetGO("TitleProject");
        m_tab_MainRedDot = GetGO(m_tab_MainBtn.transform, "Rest_RedPoint_1");
        //===
        m_tab_Main = GetGO(m_tab_MainBtn.transform, "SortingList");

        m_tab_Sample = GetGO(m_tab_MainBtn.transform, "copy");
        m_tab_Choice_TypeName = GetGO(m_tab_MainBtn.transform, "Text");
        // The header button only toggles the dropdown that holds the per-store tab buttons.
        m_tab_MainBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () => { m_tab_Main.SetActive(!m_tab_Main.activeSelf); };

        m_tabBtn = new GameObject[m_storeSettingsList.Count];
        m_tabOnBg = new GameObject[m_storeSettingsList.Count];
        m_tabRedDot = new GameObject[m_storeSettingsList.Count];
        for (int i = 0; i < m_storeSettingsList.Count; i++)
        {
            // Each tab is a clone of the hidden "copy" template, parented under SortingList.
            m_tabBtn[i] = Instantiate(m_tab_Sample);
            m_tabBtn[i].AddChild(m_tab_Main, false);
            // Text
            GetGO(m_tabBtn[i].transform, "Type_Text").SetText(m_storeSettingsList[i].storePageName);
            m_tabBtn[i].SetActive(true);

            // Each button carries its own StoreSettingsData, which OnTabBtnClick receives to know
            // which store to open.
            m_tabBtn[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<StoreSettingsData>(m_storeSettingsList[i], OnTabBtnClick);
            m_tabRedDot[i] = GetGO(m_tabBtn[i].transform, "Rest_RedPoint_2");
            m_tabOnBg[i] = GetGO(m_tabBtn[i].transform, "Chosen_Image");
            m_tabOnBg[i].SetActive(false);
        }
        // On first use every tab starts flagged 1, meaning red dot shown. The module then adjusts
        // the flags and the result is saved under the PlayerPrefs key that SetStoreTypeData also
        // writes.
        if (m_storeModule.StoreTypeRedDotArray == null)
        {
            m_storeModule.StoreTypeRedDotArray = new int[m_storeSettingsList.Count];
            for (int i = 0; i < m_storeSettingsList.Count; i++)
            {
                m_storeModule.StoreTypeRedDotArray[i] = 1;
            }
        }
        m_storeModule.SetStoreTypeRedDotStatus();
        Singleton<PlayerPrefsModule>.Ins.SetIntArray("isStoreTypeRedDot", m_storeModule.StoreTypeRedDotArray);
        #endregion

        #region 單項序列
        m_listScrollRect = GetGO("mask");
        m_listUIMain = GetGO(m_listScrollRect.transform, "content");
        m_listUIContent = GetGO(m_listScrollRect.transform, "List");
        // SetListContent reads StoreContent_UIView from each element passed to OnListUpdate, so
        // this object, which is handed to InitLoopScrollRect, must carry it.
        m_listUIContent.AddComponent<StoreContent_UIView>();
        #endregion

        GetGO("day_Text").SetText(GetGameText(eGameText.UIPhrase.Store.reset_time_text));
        GetGO(m_resetBtn.transform, "Text").SetText(GetGameText(eGameText.UIPhrase.Store.reset_buy_count));
        GetGO("InfoText").SetText(GetGameText(eGameText.UIPhrase.Store.tip));
    }

    private void OnRefillScroll()
    {
        // Also serves as the success callback of both network requests, so it always re-reads the
        // module cache instead of taking the response.
        m_storeProductList = m_storeModule.GetStoreTypeProductList(m_storeID);
        #region Loop

        if (m_loop_ListElmt == null)
            SetLoopVerticalScrollRect();

        // Setting totalCount before RefillCells decides how many indices OnListUpdate will be
        // asked for.
        m_loop_ListElmt.totalCount = m_storeProductList.Count;
        m_loop_ListElmt.RefillCells();
        #endregion
        SetResetBtnInfo();
    }

    private void Create3DModelCamera()
    {
        str_3DNpcID = m_storeModule.GetStoreNpc(m_storeID); ;
        mRenderTextureGo = GetGO(transform, "Model_Plane");
        // Hidden until the NPC model is parented, so the render texture isn't shown without a
        // model.
        mRenderTextureGo.gameObject.SetActive(false);
        mRenderTextureGo.AddComponent<ModelRotateComponent>();

        // Two nested asynchronous loads: first the render camera, whose target texture is fed to
        // the RawImage, then the NPC prefab placed under hero_root.
        Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera("RTCamera_Store", (iRTCameraGObj) =>
        {
            m_role3DCamera = iRTCameraGObj;
            m_role3DCameraRoot = GetGO(m_role3DCamera.transform, "hero_root");
            GameObject mCameraObj = GetGO(m_role3DCamera.transform, "main_Camera");
            mRenderTextureGo.GetComponent<RawImage>().texture = mCameraObj.GetComponent<Camera>().targetTexture;

            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(str_3DNpcID, (i3DModelObj) =>
            {
                // If the camera root has been destroyed, the newly loaded model is discarded
                // instead of parented.
                if (m_role3DCameraRoot == null && i3DModelObj != null)
                {
                    DestroyObject(i3DModelObj);
                    return;
                }

                i3DModelObj.AddChild(m_role3DCameraRoot, false);
                // Callback
                mRenderTextureGo.GetComponent<ModelRotateComponent>().SetRotateModel(i3DModelObj, 10);
                mRenderTextureGo.gameObject.SetActive(true);
                StartCoroutine(PlayNpcHelloAnimator(i3DModelObj));
            });
        });
    }
    #endregion

    #region 滾輪設定區
    private void SetLoopVerticalScrollRect()
    {
        // Attaches the loop scroll to the mask object, with the "List" object and OnListUpdate as
        // its cell setup.
        m_loop_ListElmt = m_listScrollRect.AddComponent<LoopHorizontalScrollRect>().
            InitLoopScrollRect(m_listUIContent, OnListUpdate);
    }

    //控制Item Prefab 的更新
    void OnListUpdate(Transform iElmtTrans, int iScrollIdx)
    {
        // The index check skips cells the scroll requests beyond the current product count, for
        // example after a reset shortens the list.
        if (iElmtTrans.gameObject != null && m_storeProductList.Count > iScrollIdx)
        {
            if (!iElmtTrans.gameObject.activeSelf)
                iElmtTrans.gameObject.SetActive(true);
            SetListContent(iElmtTrans.gameObject, m_storeProductList[iScrollIdx], iScrollIdx);
        }
    }
    #endregion

    #region UI 資料設定區
    private IEnumerator PlayNpcHelloAnimator(GameObject i3DModelObj)
    {
        m_npcTalkText.SetActive(true);
        // The greeting shows the dialog for whatever state the module holds before it is set to 1
        // below.
        m_npcTalkText.SetText(m_storeModule.GetStoreTypeNpcAnimatorDialog(m_storeID, m_storeModule.m_NPCStatesType));
        yield return new WaitForSeconds(0.5f);
        m_Animator = i3DModelObj.GetComponent<Animator>();
        // A new controller is built per model, so handlers added to an earlier controller don't
        // carry over.
        m_AnimatorController = new AnimatorController(m_Animator, m_storeModule.GetStoreTypeNpcAnimatorList(m_storeID).ToArray());
        m_storeModule.m_NPCStatesType = 1;
        string _strAnimator = m_storeModule.GetStoreTypeNpcAnimatorName(m_storeID, m_storeModule.m_NPCStatesType);
        m_AnimatorController.PlayListOf(_strAnimator);
        // When the state-1 animation finishes, the NPC state becomes 2, which PlayNpcTalk then
        // reads for its dialog.
        m_AnimatorController.DoOverAction += (iName, iPlayListIdx) =>
        {
            if (iName == _strAnimator)
                m_storeModule.m_NPCStatesType = 2;
        };
        // Started by name so OnEscKeyCalled can stop it with StopCoroutine("PlayNpcTalk").
        StartCoroutine("PlayNpcTalk");
    }

    IEnumerator PlayNpcTalk()
    {
        // After a one-second delay, the dialog is refreshed every five seconds from the current
        // NPC state until the coroutine is stopped or the object is destroyed.
        yield return new WaitForSeconds(1);
        while (true)
        {
            yield return new WaitForSeconds(5f);
            m_npcTalkText.SetText(m_storeModule.GetStoreTypeNpcAnimatorDialog(m_storeID, Singleton<StoreModule>.Ins.m_NPCStatesType));
        }
    }

    private void NpcStatesUpdate()
    {
        // Plays the animation and dialog for the current state, which OnUpdateUI guarantees is 3.
        string _strAnimator = m_storeModule.GetStoreTypeNpcAnimatorName(m_storeID, m_storeModule.m_NPCStatesType);
        m_npcTalkText.SetText(m_storeModule.GetStoreTypeNpcAnimatorDialog(m_storeID, m_storeModule.m_NPCStatesType));
        m_AnimatorController.PlayListOf(_strAnimator);

        // When the state-3 animation ends, the state returns to 2 and that animation is played.
        m_AnimatorController.DoOverAction += (iName, iPlayListIdx) =>
        {
            if (iName == m_storeModule.GetStoreTypeNpcAnimatorName(m_storeID, 3))
            {
                m_storeModule.m_NPCStatesType = 2;
                _strAnimator = m_storeModule.GetStoreTypeNpcAnimatorName(m_storeID, m_storeModule.m_NPCStatesType);
                m_AnimatorController.PlayListOf(_strAnimator);
            }
        };
    }

    private void Reset3DModel()
    {
        // Reloads only when the newly selected store uses a different NPC and the camera root
        // already exists.
        if (str_3DNpcID != m_storeModule.GetStoreNpc(m_storeID) && m_role3DCameraRoot != null)
        {
            if (m_role3DCameraRoot.transform.childCount > 0)
            {
                // Clears the old model and its animator references so that NpcStatesUpdate and the
                // greeting rebuild them for the new model.
                Destroy(m_role3DCameraRoot.transform.GetChild(0).gameObject);
                m_Animator = null;
                m_AnimatorController = null;
            }

            str_3DNpcID = m_storeModule.GetStoreNpc(m_storeID);

            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(str_3DNpcID, (i3DModelObj) =>
            {
                // `this == null` uses Unity's overloaded equality and is true once this view has
                // been destroyed while the prefab was loading.
                if (m_role3DCameraRoot == null || this == null)
                {
                    if (i3DModelObj != null)
                        Destroy(i3DModelObj);
                    return;
                }
                i3DModelObj.AddChild(m_role3DCameraRoot, false);
                // Callback
                mRenderTextureGo.GetComponent<ModelRotateComponent>().SetRotateModel(i3DModelObj, 10);
                mRenderTextureGo.gameObject.SetActive(true);
                StartCoroutine(PlayNpcHelloAnimator(i3DModelObj));
            });
        }
    }

    /// <summary>
    /// 重置按鈕
    /// </summary>
    void OnResetClick()
    {
        string m_maxDialog = GetGameText(eGameText.DialogSentence.message_refresh_times_is_full);
        string m_coinsDialog = GetGameText(eGameText.DialogSentence.message_money_not_enough);
        // Called here with dialog texts; a true result blocks the request, so a reset is sent only
        // when the check returns false.
        if (!m_storeModule.GetOpenResetCountOffStates(m_storeID, m_maxDialog, m_coinsDialog))
        {
            Singleton<LoadingViewModule>.Ins.Loading(true, false);
            // On success the list and reset button are refreshed through OnRefillScroll; the
            // loading view is turned off only by the second callback.
            Singleton<StoreNetWorkModule>.Ins.RequestResetStoreBuyCount(m_storeID, OnRefillScroll,
                () =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false, false);
                });
        }
    }

    private void SetResetBtnInfo()
    {
        // Removes the previous store's cost icon before a new one is loaded.
        if (m_resetIconRoot.transform.childCount > 0)
        {
            Destroy(m_resetIconRoot.transform.GetChild(0).gameObject);
        }
        bool m_offState = m_storeModule.GetOpenResetCountOffStates(m_storeID);
        // Shows the "Unavailale" overlay when resetting is not currently possible for this store.
        m_resetOffBtn.SetActive(m_offState);

        string m_ResetIconID = m_storeModule.GetResetIconID(m_storeID);
        // No icon is requested for a null or empty ID, though the cost text is still set.
        if (m_ResetIconID != string.Empty && m_ResetIconID != null)
        {
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(m_ResetIconID, (iCreatePrefabGObj) =>
             {
                 if (m_resetIconRoot == null && iCreatePrefabGObj != null)
                 {
                     DestroyObject(iCreatePrefabGObj);
                     return;
                 }
                 iCreatePrefabGObj.AddChild_OnlyMe(m_resetIconRoot);
             });
        }
        m_resetBtnText.SetText(m_storeModule.GetResetCost(m_storeID));

        // Feeds the countdown in Update.
        m_resetStoreListTime = m_storeModule.GetStoreResetTime(m_storeID);
    }

    public void SetListContent(GameObject iElmtGo, Store iStoreData, int iScrollIdx)
    {
        // Passes the last valid index; with 8 products each cell receives 7.
        iElmtGo.GetComponent<StoreContent_UIView>().Init(iStoreData, iScrollIdx, m_storeProductList.Count - 1);
    }

    /// <summary>
    /// 切換商城按鈕
    /// </summary>
    void OnTabBtnClick(bool iBtnStatus, StoreSettingsData iStoreSettingsData)
    {
        // The sound plays even when the tapped tab is already selected; only the store switch is
        // skipped.
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage", string.Empty);
        if (m_storeID == iStoreSettingsData.storeID)
            return;

        m_tempTab = m_storeSettingsList.IndexOf(iStoreSettingsData);
        SetStoreTypeData(iStoreSettingsData);
        for (int i = 0; i < m_tabBtn.Length; i++)
        {
            // Highlights only the newly chosen tab.
            bool m_tempTabStatus = i == m_tempTab ? true : false;
            m_tabOnBg[i].SetActive(m_tempTabStatus);
        }
    }

    public void SetStoreTypeData(StoreSettingsData iStoreSettingsData)
    {
        // Every call increments the loading count, and both branches below decrement it once the
        // list is ready.
        Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
        m_storeID = iStoreSettingsData.storeID;
        m_storeModule.SetIsStoreID(m_storeID);

        SetTopCoin();
        Reset3DModel();
        // IndexOf relies on the same StoreSettingsData instance that is held in
        // m_storeSettingsList; -1 would throw on the red-dot index below.
        int m_storeIndex = m_storeSettingsList.IndexOf(iStoreSettingsData);

        m_tab_Choice_TypeName.SetText(iStoreSettingsData.storePageName);

        // The module recalculates the flags first, then the opened store is marked seen (0) and
        // the array is saved.
        m_storeModule.SetStoreTypeRedDotStatus();
        m_storeModule.StoreTypeRedDotArray[m_storeIndex] = 0;
        Singleton<PlayerPrefsModule>.Ins.SetIntArray("isStoreTypeRedDot", m_storeModule.StoreTypeRedDotArray);

        for (int i = 0; i < m_tabBtn.Length; i++)
        {
            bool m_tabActivity = i == m_storeIndex ? true : false;
            bool m_tabRedDotActivity = m_storeModule.StoreTypeRedDotArray[i] == 1 ? true : false;
            m_tabOnBg[i].SetActive(m_tabActivity);
            m_tabRedDot[i].SetActive(m_tabRedDotActivity);
        }

        // The header red dot stays on while any store is still flagged 1.
        List<int> m_checkRedDot = m_storeModule.StoreTypeRedDotArray.ToList().FindAll(s => s == 1);
        m_tab_MainRedDot.SetActive(m_checkRedDot.Count > 0);

        // An empty cached list triggers a network fetch, with OnRefillScroll on success. Otherwise
        // the cached list is shown immediately. Either path ends by finishing first-time init and
        // decrementing the loading count.
        if (m_storeModule.GetStoreTypeProductList(m_storeID).Count <= 0)
            Singleton<StoreNetWorkModule>.Ins.RequestStoreProductList(m_storeID, OnRefillScroll, () =>
            {
                if (!m_UIInitEnd)
                {
                    UIInitEnd();
                    m_UIInitEnd = true;
                }
                Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
            });
        else
        {
            OnRefillScroll();
            if (!m_UIInitEnd)
            {
                UIInitEnd();
                m_UIInitEnd = true;
            }
            Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
        }
    }
    #endregion
}
