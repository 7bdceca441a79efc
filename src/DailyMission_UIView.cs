/*
 * Runs a Unity mission screen with three tabs: daily, main-line and time-limited. The three
 * mission lists are fetched once in Awake from the network-module singleton, and a looping
 * vertical scroll list draws whichever list is the current page. A reward claim, single or
 * one-key, goes out through the module's RequestDailyReward. Its callback then updates mission
 * state, the one-key button, the tab red dots and an NPC model that speaks a timed dialogue loop.
 * The nested Mission class keeps claimable counts and activity-point totals in one static counter
 * set that all missions share. The current page is read from the type held by the static
 * Mission.ReceiveAllReward instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using dm = ExcelEnum.DailyMissionData;
using cm = ExcelEnum.MainMissionData;
using am = ExcelEnum.ActiveMissionData;
using gameTxt = eGameText.UIPhrase;
using NoticeData = NPCDialogData;

public class DailyMission_UIView : MainUIBase
{
    /// <summary>
    /// Tab types. None (-1) marks the placeholder Mission. Daily, Main and Restrict are 0, 1 and 2,
    /// and Mission.ToTreatyValue sends them out as ints.
    /// </summary>
    public enum eType
    {
        None = -1,
        Daily,
        Main,
        Restrict
    }

    /// <summary>
    /// Key used to select this screen's rows from the NPC dialogue settings; it is also quoted in
    /// the error log when a dialogue type has no row.
    /// </summary>
    private const int SystemNPCDialogId = 397000007;

    #region -- 玩家元件 --
    private GameObject m_oneKeyReceiveBtnGO;

    private GameObject m_redDot_DailyLable;
    private GameObject m_redDot_MainLable;
    private GameObject m_redDot_RestrictLable;

    private GameObject m_npcDialogue;
    private GameObject m_restrictLable;

    private Text m_txt_Restrict;
    private Text m_txt_RestrictLable;
    #endregion

    private List<Mission> m_lzt_DailyMission;
    private List<Mission> m_lzt_MainMission;
    private List<Mission> m_lzt_RestrictMission;

    private LoopVerticalScrollRect m_scroll_Mission;
    private DailyMis_AchieveNetWorkModule m_missionNetModule;

    private List<Mission> m_lzt_NowReviewPageMission;
    /// <summary>
    /// Keeps the time-limited tab's red dot lit even when nothing there is claimable. It is
    /// refreshed from the network module while that tab is visible and cleared on the first visit
    /// to the Restrict page.
    /// </summary>
    private bool m_isRedDot_ByRestrictOpen;

    private List<NoticeData> m_lzt_NpcDialogueData;
    private Animator m_npcAnimator;
    private GameObject m_camera_forNpc;

    /// <summary>
    /// Lazily built cache of the dialogue rows for each NPC state, filled by GetNpcDialogSetting on
    /// first request.
    /// </summary>
    private Dictionary<eNPCStatesType, List<NoticeData>> m_dic_NeedToPlay;

    /// <summary>
    /// Awake finds the UI objects, builds the scroll list and wires the buttons. It then takes the
    /// module's list objects by reference, so sorting or changing them here also changes the
    /// module's lists. It stops the module's count while the screen is open and adds each mission
    /// to the static claimable counters.
    /// </summary>
    private void Awake()
    {
        #region -- 物件初始化 --
        m_oneKeyReceiveBtnGO = GetGO("Btn_Allreceive");
        m_npcDialogue = GetGO(GetGO("Talk_frame").transform, "Text");
        m_txt_Restrict = GetGO(GetGO_DailyMissionTime().transform, "TimeTexT").GetComponent<Text>();
        #endregion

        #region -- Scroll初始化，及要生成的物件 --
        GameObject missionCell = GetGO("Frame_dailymission");
        m_scroll_Mission = GetGO("SteamStart_Mask")
                          .AddComponent<LoopVerticalScrollRect>()
                          .InitLoopScrollRect(missionCell, OnScrollElementUpdate);

        // The template cell is hidden, and it carries a MissionElement because
        // OnScrollElementUpdate fetches that component from every cell it is handed.
        missionCell.SetActive(false);
        missionCell.AddComponent<MissionElement>();
        // A static hook, so every MissionElement routes its claim request to this view.
        MissionElement.SetRequestRewardEvent(OnClick_ReceiveMissionReward);
        #endregion

        // 主線、日常切換
        #region -- 任務分頁button 初始化 --
        GameObject[] missionPageBtns = GetGOs("Btn_Day", "Btn_Main", "Btn_Limmit");
        // Array indices follow the name order passed to GetGOs: 0 daily, 1 main, 2 time-limited.
        m_redDot_DailyLable = missionPageBtns[0].transform.Find("Global_RedPoint").gameObject;
        m_redDot_MainLable = missionPageBtns[1].transform.Find("Global_RedPoint").gameObject;

        ExtendFunction.SetText(GetGO(missionPageBtns[0].transform, "Cm_Text"), gameTxt.SpecialWord.mis_daily);
        ExtendFunction.SetText(GetGO(missionPageBtns[1].transform, "Cm_Text"), gameTxt.SpecialWord.mis_ch);

        m_restrictLable = missionPageBtns[2];
        ExtendFunction.SetText(GetGO(m_restrictLable.transform, "Cm_Text"), gameTxt.SpecialWord.mis_restrict);
        m_redDot_RestrictLable = m_restrictLable.transform.Find("Global_RedPoint").gameObject;
        m_txt_RestrictLable = GetGO(m_restrictLable.transform, "Txt_Tip").GetComponent<Text>();

        // 日常
        SetClickEvent(missionPageBtns[0], eType.Daily, OnClick_PageLable);
        // 主線
        SetClickEvent(missionPageBtns[1], eType.Main, OnClick_PageLable);
        // 限時
        SetClickEvent(missionPageBtns[2], eType.Restrict, OnClick_PageLable);
        #endregion

        #region -- 一鍵領獎-按鈕文字設定 --
        ExtendFunction.SetText(GetGO(m_oneKeyReceiveBtnGO.transform, "Text"), gameTxt.DragonTreasure.all_receive);
        SetClickEvent(m_oneKeyReceiveBtnGO, OnClick_OneKeyReceiveReward, "03_04");
        #endregion

        Utility.CloseBestFit(m_npcDialogue.GetComponent<Text>());

        #region -- 建立返回及直接關閉按鈕 --
        ReturnBtnScript returnBtn = CreateReturnButton_AndAutoAddParent().AddComponent<ReturnBtnScript>();
        returnBtn.SetReturnBtnTitleName(eSystemIDData.DailyMission);
        returnBtn.AddReturnBtnCloseEvent(OnClick_LeaveDailyMission, "03_02");

        GameObject Btn_Close = CreateHomeButton_AndAutoAddParent();

        Btn_Close.GetComponent<BtnClickEvent>().InputID = "03_03";
        #endregion

        #region -- 初始化取得數據及數據處理 --
        // The lists below are the module's own instances, not copies, since only references are
        // assigned.
        m_missionNetModule = Singleton<DailyMis_AchieveNetWorkModule>.Ins;
        m_lzt_DailyMission = m_missionNetModule.Lzt_DailyMission;
        m_lzt_MainMission = m_missionNetModule.Lzt_MainMission;
        m_lzt_RestrictMission = m_missionNetModule.Lzt_RestrictMission;

        // Paired with StartCount in OnCloseSetting, so the module's count is paused exactly while
        // this screen is open.
        m_missionNetModule.StopCount();
        // This only increments the shared counters. Running it again without
        // Mission.StcValueRevert would count each claimable mission twice.
        OnInitialCanReceiveCount();
        #endregion
    }

    /// <summary>
    /// OnCheckLable_Restrict must run before the red-dot pass, because it sets the open flag that
    /// the time-limited dot reads. The daily page is opened first, and the NPC model is created
    /// asynchronously with UIInitEnd as its completion callback.
    /// </summary>
    void Start()
    {
        OnCheckLable_Restrict();

        #region -- 檢查紅點 --
        OnCheckAndSetRedDot_forPageLable();
        #endregion

        SetMissionInfo(eType.Daily);
        CreateAutoSpeakNpcModle(UIInitEnd);
    }

    /// <summary>
    /// Runs every frame while the time-limited tab is visible. It refreshes the tab's countdown
    /// label, and the full countdown text as well when that page is open. When time runs out it
    /// re-checks the tab and, if that page was open, switches back to the daily page.
    /// </summary>
    void Update()
    {
        if (m_restrictLable.activeSelf)
        {
            TimeSpan remineTime = GetTimeSpan_Restrict();
            OnUpdateLableTxt_Restrict(remineTime);

            if (IsCurrentPage(eType.Restrict))
            {
                if (remineTime.Ticks > 0)
                {
                    m_txt_Restrict.text = GetGameText(gameTxt.Global.dayTime, remineTime.Days, remineTime.Hours, remineTime.Minutes, remineTime.Seconds);
                }
                else
                {
                    OnCheckLable_Restrict();
                    m_restrictLable.GetComponent<Toggle>().isOn = true;
                    SetMissionInfo(DailyMission_UIView.eType.Daily);
                }
            }
            else if(remineTime.Ticks <= 0)
            {
                OnCheckLable_Restrict();
            }
        }
    }

    private GameObject GetGO_DailyMissionTime()
    {
        return GetGO("Time");
    }

    /// <summary>
    /// Fetches or adds the click component and writes the input ID only when it differs.
    /// </summary>
    private BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId)
    {
        BtnClickEvent buttonEvent = iClickGo.GetorAddComponent<BtnClickEvent>();

        if (buttonEvent.InputID != iInputId)
        {
            buttonEvent.InputID = iInputId;
        }
        return buttonEvent;
    }

    /// <summary>
    /// In the generic overload the button's own InputID is forced to "-1", and the caller's ID is
    /// handed to the custom-object click registration instead.
    /// </summary>
    private void SetClickEvent<T>(GameObject iClickGo, T iData, Action<bool, T> iClickAction, string iInputId = "-1")
    {
        GetClickBtn_AndSetInputId(iClickGo, "-1").SetBtnClick_CallWithCustomObj(iData, iClickAction, iInputId);
    }

    private void SetClickEvent(GameObject iClickGo, Action iClickAction, string iInputId = "-1")
    {
        GetClickBtn_AndSetInputId(iClickGo, iInputId).OnBtnClickCall = iClickAction;
    }

    /// <summary>
    /// Merges the three lists into a temporary list so each mission adds itself to its type's
    /// claimable counter exactly once.
    /// </summary>
    private void OnInitialCanReceiveCount()
    {
        var tempLzt = new List<Mission>(m_lzt_MainMission);
        tempLzt.AddRange(m_lzt_DailyMission);
        tempLzt.AddRange(m_lzt_RestrictMission);

        foreach (var item in tempLzt)
        {
            item.OnUpdateCanReceiveCount();
        }
    }

    /// <summary>
    /// The scroll list calls this for each visible cell. The index stays within the current page's
    /// list because totalCount is set from that list's Count in SetMissionInfo.
    /// </summary>
    private void OnScrollElementUpdate(Transform iElmtTrans, int iIdx)
    {
        var tempElmt = iElmtTrans.GetComponent<MissionElement>();
        tempElmt.SetMission(m_lzt_NowReviewPageMission[iIdx]);
        tempElmt.OnSettingLayout();
    }

    #region -- 回應任務是否成功 --
    /// <summary>
    /// Runs only after the network request succeeds. For a one-key claim, every claimable mission
    /// on the current page is marked received and all cells are redrawn. Otherwise only the clicked
    /// element is updated. The button, red dots and NPC reaction are refreshed in both cases.
    /// </summary>
    private void OnDMRewardRes(MissionElement iMissionElmt)
    {
        if (iMissionElmt.IsOneKeyReceiveReward())
        {
            foreach (var itemEmt in m_lzt_NowReviewPageMission)
            {
                if (itemEmt.IsCanReceive())
                    itemEmt.OnSuccessReceiveReward();
            }
            m_scroll_Mission.RefillCells();
        }
        else
        {
            iMissionElmt.OnSuccessReceiveReward();
        }
        OnSetActive_OneKeyReceiveBtn();
        OnCheckAndSetRedDot_forPageLable();
        OnNpcAction_ReceiveMissionReward();
    }
    #endregion

    #region -- 可重置時間 --
    /// <summary>
    /// The timer panel has three states: daily shows the reset tip without the time background,
    /// time-limited shows the countdown with it, and main-line hides the panel.
    /// </summary>
    private void OnState_ResetTime()
    {
        GetGO_DailyMissionTime().SetActive(true);
        GetGO(GetGO_DailyMissionTime().transform, "TimeBg").SetActive(false);
        ExtendFunction.SetText(GetGO(GetGO_DailyMissionTime().transform, "Text"), gameTxt.DailyMissionUI.TIP_RESET);
    }

    private void OnState_CountDownTime()
    {
        GetGO_DailyMissionTime().SetActive(true);
        GetGO(GetGO_DailyMissionTime().transform, "TimeBg").SetActive(true);
        ExtendFunction.SetText(GetGO(GetGO_DailyMissionTime().transform, "Text"), gameTxt.DailyMissionUI.ACTIVITY_COUNT_DOWN);
    }

    private void OffState_ResetTime()
    {
        GetGO_DailyMissionTime().SetActive(false);
    }
    #endregion

    /// <summary>
    /// Switches the page by pointing the current list at one of the three module lists and setting
    /// the timer panel. On the first visit to the time-limited page, the open flag is cleared and
    /// the visit time is recorded. The red dot is then recomputed, so it stays lit only if
    /// something is claimable. Finally the scroll size is reset, the cells are refilled and the
    /// one-key button state is refreshed.
    /// </summary>
    private void SetMissionInfo(eType ieType)
    {
        MissionElement.SetOneKeyType(ieType);

        if (ieType == eType.Daily)
        {
            m_lzt_NowReviewPageMission = m_lzt_DailyMission;
            OnState_ResetTime();
        }
        else if (ieType == eType.Restrict)
        {
            m_lzt_NowReviewPageMission = m_lzt_RestrictMission;
            OnState_CountDownTime();

            if (m_isRedDot_ByRestrictOpen)
            {
                m_isRedDot_ByRestrictOpen = false;
                m_missionNetModule.OnRecordRestrictOpenTime();
                OnCheckAndSetRedDot_Restrickt();
            }
        }
        else
        {
            m_lzt_NowReviewPageMission = m_lzt_MainMission;
            OffState_ResetTime();
        }

        m_scroll_Mission.totalCount = m_lzt_NowReviewPageMission.Count;
        m_scroll_Mission.RefillCells();
        OnSetActive_OneKeyReceiveBtn();
    }

    /// <summary>
    /// The lambda captures the clicked element, so the matching OnDMRewardRes runs when the module
    /// invokes the callback.
    /// </summary>
    private void OnClick_ReceiveMissionReward(MissionElement iMissionElmt)
    {
        PlaySE("01_ClickInto");
        m_missionNetModule.RequestDailyReward(iMissionElmt.ToMission(), () => OnDMRewardRes(iMissionElmt));
    }

    private void OnClick_LeaveDailyMission()
    {
        PlaySE("02_ClickBack");
        OnEscKeyCalled();
    }

    /// <summary>
    /// Sends no request when nothing on the current page is claimable; the shared OneKey element
    /// stands for the whole page.
    /// </summary>
    private void OnClick_OneKeyReceiveReward()
    {
        if (Mission.ReceiveAllReward.IsExistCanReceiveReward())
        {
            OnClick_ReceiveMissionReward(MissionElement.OneKey);
        }
    }

    /// <summary>
    /// Clicking the tab that is already open only plays the sound.
    /// </summary>
    private void OnClick_PageLable(bool ibool, eType ieType)
    {
        PlaySE("03_SwitchPage");
        if (!IsCurrentPage(ieType))
        {
            SetMissionInfo(ieType);
        }
    }

    /// <summary>
    /// Shows the active tip when something on the current page is claimable, otherwise the disabled
    /// overlay.
    /// </summary>
    private void OnSetActive_OneKeyReceiveBtn()
    {
        var tempActive = Mission.ReceiveAllReward.IsExistCanReceiveReward();

        GetGO(m_oneKeyReceiveBtnGO.transform, "Globle_tip").SetActive(tempActive);
        GetGO(m_oneKeyReceiveBtnGO.transform, "Btn_Allreceiveoff").SetActive(!tempActive);
    }

    /// <summary>
    /// Only ever removes the home-page dot, and only when all three tab dots are off; it never adds
    /// one.
    /// </summary>
    private void OnCheckAndSetRedDot_forHomePage()
    {
        if (!m_redDot_DailyLable.activeSelf && !m_redDot_MainLable.activeSelf && !m_redDot_RestrictLable.activeSelf)
        {
            Singleton<RedDotModule>.Ins.RemoveHomePageRedDot(eSystemIDData.DailyMission);
        }
    }

    private void OnCheckAndSetRedDot_forPageLable()
    {
        m_redDot_DailyLable.SetActive(IsExistCanReceiveReward(eType.Daily));
        OnCheckAndSetRedDot_Main();
        OnCheckAndSetRedDot_Restrickt();
    }

    private void OnCheckAndSetRedDot_Main()
    {
        m_redDot_MainLable.SetActive(IsExistCanReceiveReward(eType.Main));
    }

    private void OnCheckAndSetRedDot_Restrickt()
    {
        // Lit when a time-limited reward is claimable or when the tab is flagged as newly opened.
        m_redDot_RestrictLable.SetActive(IsExistCanReceiveReward(eType.Restrict) || m_isRedDot_ByRestrictOpen);
    }

    /// <summary>
    /// The tab is shown only while the end time is still ahead. The open flag is refreshed only
    /// when the tab is shown, so a hidden tab keeps its previous flag.
    /// </summary>
    private void OnCheckLable_Restrict()
    {
        GetGO("Btn_Limmit").SetActive(GetTimeSpan_Restrict().Ticks > 0);

        if (GetGO("Btn_Limmit").activeSelf)
        {
            m_isRedDot_ByRestrictOpen = m_missionNetModule.IsRedDot_RestrictOpen();
        }
    }

    /// <summary>
    /// Shows the largest non-zero unit, rounded up by adding one. For example, 2 days 5 hours shows
    /// 3 days, 3 hours 10 minutes shows 4 hours, and 40 seconds shows 1 minute.
    /// </summary>
    private void OnUpdateLableTxt_Restrict(TimeSpan iRemineTime)
    {
        if (iRemineTime.Days > 0)
        {
            m_txt_RestrictLable.text = GetGameText(gameTxt.DailyMissionUI.FORMAT_COUNT_DOWN_DAY, iRemineTime.Days + 1);
        }
        else if (iRemineTime.Hours > 0)
        {
            m_txt_RestrictLable.text = GetGameText(gameTxt.DailyMissionUI.FORMAT_COUNT_DOWN_HOUR, iRemineTime.Hours + 1);
        }
        else
        {
            m_txt_RestrictLable.text = GetGameText(gameTxt.DailyMissionUI.FORMAT_COUNT_DOWN_MINUTE, iRemineTime.Minutes + 1);
        }
    }

    #region Npc資料相關
    /// <summary>
    /// Looping coroutine that waits, then plays a standby line and uses its returned duration as
    /// the next wait. The Unity null check ends the loop once this view is destroyed.
    /// </summary>
    private IEnumerator WaitNpcChangeDialogueContent(float iWaitTime)
    {
        while (true)
        {
            yield return new WaitForSeconds(iWaitTime);
            if (this != null) iWaitTime = PlayNpcDialogue(eNPCStatesType.standby);
            else yield break;
        }
    }

    /// <summary>
    /// Stopping by name works only because the loop is always started by its name string. The
    /// running loop is replaced by one that opens with the checkout line.
    /// </summary>
    private void PlayReceiveNpcDialogueAndAction()
    {
        base.StopCoroutine("WaitNpcChangeDialogueContent");
        base.StartCoroutine("WaitNpcChangeDialogueContent", PlayNpcDialogue(eNPCStatesType.checkout));
    }

    private void CloseNpcCamera()
    {
        m_camera_forNpc.SetActive(false);
    }

    public void OpenNpcCamera()
    {
        m_camera_forNpc.SetActive(true);
        base.StartCoroutine("WaitNpcChangeDialogueContent", PlayNpcDialogue(eNPCStatesType.hello));
    }

    /// <summary>
    /// Creates the render-texture camera, loads this screen's dialogue rows and hides the camera
    /// until OpenNpcCamera. It then builds the model named in the first row, so that list must not
    /// be empty. The completion action runs only after the model is parented under the hero root
    /// and its Animator is stored.
    /// </summary>
    private void CreateAutoSpeakNpcModle(Action iCreateOverAction)
    {
        Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera("RTCamera_Mission_hero_root", iRTCameraGObj =>
        {
            m_camera_forNpc = iRTCameraGObj;
            GameObject _root_Npc = GetGO(m_camera_forNpc.transform, "hero_root");

            m_lzt_NpcDialogueData = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<NPCDialogData>>(ExcelEnum.NPCDialogData.systemNPCDialogId, SystemNPCDialogId, true);
            
            CloseNpcCamera();
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(m_lzt_NpcDialogueData[0].systemNPCModel, i3DModelObj =>
            {
                Utility.AddChild(i3DModelObj, _root_Npc, false);
                m_npcAnimator = i3DModelObj.GetComponent<Animator>();
                iCreateOverAction();
            }, false);
        });
    }

    /// <summary>
    /// Returns a random row for the state. On the first request it filters the rows by dialogType
    /// and caches them. If no row matches, it logs an error and caches the full list instead. The
    /// recursive call then always hits the cache. Random.Range with ints excludes the upper bound,
    /// so any index is valid.
    /// </summary>
    private NoticeData GetNpcDialogSetting(eNPCStatesType ieNPCStatesType)
    {
        if (m_dic_NeedToPlay == null)
        {
            m_dic_NeedToPlay = new Dictionary<eNPCStatesType, List<NoticeData>>();
        }

        List<NoticeData> lzt_DatasInDictionary;
        if (m_dic_NeedToPlay.TryGetValue(ieNPCStatesType, out lzt_DatasInDictionary))
        {
            return lzt_DatasInDictionary[UnityEngine.Random.Range(0, lzt_DatasInDictionary.Count)];
        }

        lzt_DatasInDictionary = m_lzt_NpcDialogueData.FindAll(iSetting => iSetting.dialogType == (int)ieNPCStatesType);

        if (lzt_DatasInDictionary.Count > 0)
        {
            m_dic_NeedToPlay.Add(ieNPCStatesType, lzt_DatasInDictionary);
        }
        else
        {
            Debug.LogError(@"NPCDialogData 表中，找不到對應ID : " + SystemNPCDialogId + @" 的dialogType : " + (int)ieNPCStatesType);
            m_dic_NeedToPlay.Add(ieNPCStatesType, m_lzt_NpcDialogueData);
        }
        return GetNpcDialogSetting(ieNPCStatesType);
    }

    /// <summary>
    /// Sets the dialogue text and plays the row's animation on layer 0 only if that state exists.
    /// The fixed 3 seconds it returns is how long the coroutine waits before the next standby line.
    /// </summary>
    private float PlayNpcDialogue(eNPCStatesType ieNPCStatesType)
    {
        var tempSetting = GetNpcDialogSetting(ieNPCStatesType);
        ExtendFunction.SetText(m_npcDialogue, tempSetting.dialogText);

        if (m_npcAnimator.HasState(0, Animator.StringToHash(tempSetting.npcAction)))
        {
            m_npcAnimator.Play(tempSetting.npcAction);
        }
        else
        {
            Debug.LogError(m_npcAnimator.name + @"的animator not found state : " + tempSetting.npcAction +
                @", 請確認 NPCDialogData 表的NPC動作名稱是正確的"
                );
        }
        return 3f;
    }

    private void OnNpcAction_ReceiveMissionReward()
    {
        PlayReceiveNpcDialogueAndAction();
    }
    #endregion

    #region 判斷相關
    private bool IsExistCanReceiveReward(eType ieType)
    {
        return Mission.IsExistCanReceiveReward(ieType);
    }

    /// <summary>
    /// The current page is the type held by the static ReceiveAllReward mission, not a field of
    /// this view.
    /// </summary>
    private bool IsCurrentPage(eType ieType)
    {
        return Mission.ReceiveAllReward.IsSameType(ieType);
    }
    #endregion

    private TimeSpan GetTimeSpan_Restrict()
    {
        return m_missionNetModule.GetTimeSpan_RestrictEnd();
    }

    /// <summary>
    /// Both close paths run the same cleanup first; this one destroys through the base class
    /// helper, while the direct close destroys the GameObject.
    /// </summary>
    public override void OnEscKeyCalled()
    {
        OnCloseSetting();
        DesrtoyUIView_MySelf();
    }

    public override void OnDirectlyCloseThisUI()
    {
        OnCloseSetting();
        Destroy(gameObject);
    }

    /// <summary>
    /// Destroys the NPC camera object and may clear the home-page red dot. It also restarts the
    /// module's count that Awake stopped.
    /// </summary>
    void OnCloseSetting()
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, eSettingState.OnDestroy);
        Destroy(m_camera_forNpc);
        OnCheckAndSetRedDot_forHomePage();
        m_missionNetModule.StartCount();
    }

    /// <summary>
    /// Expects the first argument to be an int mission ID. Each matching main-line mission is
    /// marked complete, and the list is re-sorted with CompareTo. The main red dot is recomputed
    /// only if it is currently off, since this path can only add claimable missions.
    /// </summary>
    public override void OnUIMessage(params object[] iObject)
    {
        var isFindSameID = false;
        var tempId = (int)iObject[0];

        foreach (var itemMission in m_lzt_MainMission)
        {
            if (itemMission.ID.Equals(tempId))
            {
                itemMission.OnReceiveBroadcast_MainMission();
                if (!isFindSameID) isFindSameID = true;
            }
        }

        if (isFindSameID)
        {
            m_lzt_MainMission.Sort();

            if (!m_redDot_MainLable.activeSelf)
            {
                OnCheckAndSetRedDot_Main();
            }
        }
    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, eSettingState.OnUpdate);
    }

    public override void OnCreateUISend(params object[] iObjects)
    {

    }

    /// <summary>
    /// Wraps one server mission record together with its settings row. All instances share a static
    /// counter set for claimable counts per type and activity-point totals.
    /// </summary>
    public class Mission : IComparable<Mission>
    {
        /// <summary>
        /// Placeholder built with empty settings and type None. Its type decides the current page
        /// and which type one-key checks apply to.
        /// </summary>
        public static Mission ReceiveAllReward = new Mission();
        static CountManager m_stc_CountManager = new CountManager();

        /// <summary>
        /// Lively totals are the summed AddPoint of completed daily or time-limited missions, and
        /// they serve as progress for lively missions. CanReceive counts drive the red dots and the
        /// one-key button.
        /// </summary>
        class CountManager
        {
            public int Daily_lively;
            public int Daily_CanReceive;

            public int Restrict_lively;
            public int Restrict_CanReceive;

            public int Main_CanReceive;

            public CountManager() { }

            public void ToClean()
            {
                Daily_lively = Daily_CanReceive = Restrict_lively = Restrict_CanReceive = Main_CanReceive = 0;
            }
        }

        UnifyMission m_setting_UnifyMission;

        int m_completedTimes;
        bool m_isReceiveReward;
        bool m_isLimitByVIP;
        eType m_eType;
        DateTime m_dateTime_End;

        /// <summary>
        /// -1 means not yet computed; both caches are cleared only by
        /// OnReceiveBroadcast_MainMission.
        /// </summary>
        int m_cache_RoundRate = -1;
        float m_cache_Rate = -1;

        private Mission()
        {
            m_setting_UnifyMission = UnifyMission.Empty;
            m_eType = eType.None;
        }

        /// <summary>
        /// Daily-format records get start and end dates of 0. Since 0 is not -1, the end-date
        /// conversion still runs for them.
        /// </summary>
        private Mission(eType ieType, com.teldatia.game.protobuf.DailyMissionListClass iServerClz) : this(ieType, ToActivityMissionListClass(iServerClz)) { }

        /// <summary>
        /// The type must be set first because GetUnifyMission switches on it. Lively missions store
        /// -1 and take their progress from the shared total. IsCompleted here reads that running
        /// total, so a lively mission's result depends on which missions were built before it. A
        /// completed daily or time-limited mission adds its AddPoint to the total.
        /// </summary>
        private Mission(eType ieType, com.teldatia.game.protobuf.ActivityMissionListClass iServerClz)
        {
            Set_eType(ieType);

            m_setting_UnifyMission = GetUnifyMission(iServerClz.misID);
            m_completedTimes = m_setting_UnifyMission.IsLively ? -1 : iServerClz.completedTimes;
            m_isReceiveReward = iServerClz.isGotReward == 1;
            m_isLimitByVIP = iServerClz.levelLimit > Singleton<PlayerModule>.Ins.vip;
            if (iServerClz.endDate != -1) m_dateTime_End = Utility.ServerLongToDateTime(iServerClz.endDate);

            if (IsCompleted())
            {
                switch (m_eType)
                {
                    case eType.Daily:
                        m_stc_CountManager.Daily_lively += m_setting_UnifyMission.AddPoint;
                        break;
                    case eType.Restrict:
                        m_stc_CountManager.Restrict_lively += m_setting_UnifyMission.AddPoint;
                        break;
                }
            }
        }

        /// <summary>
        /// Sort order: claimable missions first, then incomplete before completed-and-received,
        /// then GetCompareValue. For example, a claimable mission always precedes an incomplete
        /// one, whatever their rates.
        /// </summary>
        public int CompareTo(Mission iOtherMis)
        {
            //? 優先順序: 1.達成未領取 > 達成已領取 > 未達成
            //? 優先順序: 2.未達成達成率，由高至低 => 權重進位(如何吃Rate值比較，故把Rate乘100，進位到百)
            //? 優先順序: 3.已達成或已領取，依照Excel中Sort做升冪排序
            if (IsCanReceive() && !iOtherMis.IsCanReceive()) return -1;
            if (!IsCanReceive() && iOtherMis.IsCanReceive()) return 1;

            if (!IsCompleted() && iOtherMis.IsCompleted()) return -1;
            if (IsCompleted() && !iOtherMis.IsCompleted()) return 1;

            return GetCompareValue(iOtherMis);
        }

        /// <summary>
        /// When both are incomplete with different whole percentages, the higher rate sorts first
        /// because the comparison is reversed. Otherwise the settings Sort field orders them
        /// ascending. RateCompare reads the caches directly, so it relies on RoundRate having just
        /// filled them in the condition.
        /// </summary>
        private int GetCompareValue(Mission iMission)
        {
            if (!IsCompleted() && !iMission.IsCompleted() && RoundRate() != iMission.RoundRate())
                return iMission.RateCompare(this);

            return SettingSortValue().CompareTo(iMission.SettingSortValue());
        }

        /// <summary>
        /// Whole percent, rounded down: 3 of 7 gives 42.857, so 42, and 0.456 and 0.459 both give
        /// 45 and count as equal.
        /// </summary>
        private int RoundRate()
        {
            if (m_cache_RoundRate < 0)
            {
                m_cache_RoundRate = RPSUtility.Convert.RoundDownToInt(100f * GetRate_Completed());
            }
            return m_cache_RoundRate;
        }

        private int RateCompare(Mission iMission)
        {
            return m_cache_RoundRate.CompareTo(iMission.m_cache_RoundRate);
        }

        private int SettingSortValue()
        {
            return m_setting_UnifyMission.Sort;
        }

        private static com.teldatia.game.protobuf.ActivityMissionListClass ToActivityMissionListClass(com.teldatia.game.protobuf.DailyMissionListClass iServerClz)
        {
            return new com.teldatia.game.protobuf.ActivityMissionListClass
            {
                misID = iServerClz.misID,
                completedTimes = iServerClz.completedTimes,
                isGotReward = iServerClz.isGotReward,
                levelLimit = iServerClz.levelLimit,
                startDate = 0L,
                endDate = 0L
            };
        }

        /// <summary>
        /// Looks the mission up in the settings table for its type; a None type gets empty
        /// settings.
        /// </summary>
        private UnifyMission GetUnifyMission(int iPrimaryKeyID)
        {
            switch (m_eType)
            {
                case eType.Daily:
                    return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<DailyMissionData>(dm.dmID, iPrimaryKeyID).UnifyMission;
                case eType.Main:
                    return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<MainMissionData>(cm.mainMisID, iPrimaryKeyID).UnifyMission;
                case eType.Restrict:
                    return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ActiveMissionData>(am.dmID, iPrimaryKeyID).UnifyMission;
                default:
                    return UnifyMission.Empty;
            }
        }

        private void IncreaseMainCanReceiveCount()
        {
            m_stc_CountManager.Main_CanReceive++;
        }

        /// <summary>
        /// Only daily and time-limited missions have a lively total; other types get -1.
        /// </summary>
        private int GetLivelyCount()
        {
            switch (m_eType)
            {
                case eType.Daily:
                    return m_stc_CountManager.Daily_lively;
                case eType.Restrict:
                    return m_stc_CountManager.Restrict_lively;
                default:
                    return -1;
            }
        }

        public int ID
        {
            get { return m_setting_UnifyMission.ID; }
        }

        /// <summary>
        /// Lively progress is capped at the required count, so a total of 130 against a count of
        /// 100 reports 100. Other missions report the stored completion count.
        /// </summary>
        public int GetCount_CompletedTimes()
        {
            if (m_setting_UnifyMission.IsLively)
                return Mathf.Min(GetLivelyCount(), GetCount_Convention());
            return m_completedTimes;
        }

        public int GetCount_Convention()
        {
            return m_setting_UnifyMission.Count;
        }

        /// <summary>
        /// A required count of 0 yields 0 without caching. Otherwise the ratio is cached, for
        /// example 3 done of 4 gives 0.75.
        /// </summary>
        public float GetRate_Completed()
        {
            if (GetCount_Convention() == 0) return 0;

            if (m_cache_Rate < 0)
            {
                m_cache_Rate = (float)GetCount_CompletedTimes() / (float)GetCount_Convention();
            }
            return m_cache_Rate;
        }

        public List<OtherRewardData> GetLzt_RewardSetting()
        {
            return m_setting_UnifyMission.Lzt_RewardSetting;
        }

        public string GetTxt_MisName()
        {
            return m_setting_UnifyMission.Name;
        }

        public string GetTxt_MisDescription()
        {
            return m_setting_UnifyMission.Description;
        }

        public bool IsReceive()
        {
            return m_isReceiveReward;
        }

        /// <summary>
        /// Complete when progress reaches the required count, so a count of 0 makes any
        /// non-negative progress complete.
        /// </summary>
        public bool IsCompleted()
        {
            return GetCount_CompletedTimes() >= GetCount_Convention();
        }

        public bool IsLimitByVIP()
        {
            return m_isLimitByVIP;
        }

        public bool IsCanReceive()
        {
            return IsCompleted() && !IsReceive();
        }

        public int ToTreatyValue()
        {
            return (int)m_eType;
        }

        public int GetVipReq()
        {
            return m_setting_UnifyMission.VipReq;
        }

        public DateTime ToEndTime()
        {
            return m_dateTime_End;
        }

        public bool IsSameType(eType ieType)
        {
            return m_eType == ieType;
        }

        public bool IsExistCanReceiveReward()
        {
            return IsExistCanReceiveReward(m_eType);
        }

        #region 對自身提供給 圖像 顯示的方法
        /// <summary>
        /// Marks the reward as taken and lowers that type's claimable counter by one.
        /// </summary>
        public void OnSuccessReceiveReward()
        {
            m_isReceiveReward = true;
            switch (m_eType)
            {
                case eType.Daily:
                    m_stc_CountManager.Daily_CanReceive--;
                    break;
                case eType.Main:
                    m_stc_CountManager.Main_CanReceive--;
                    break;
                case eType.Restrict:
                    m_stc_CountManager.Restrict_CanReceive--;
                    break;
            }
        }

        /// <summary>
        /// Counts only missions that are claimable and not VIP-limited. Each call adds again, so it
        /// must run once per mission.
        /// </summary>
        public void OnUpdateCanReceiveCount()
        {
            if (IsCanReceive() && !IsLimitByVIP())
            {
                switch (m_eType)
                {
                    case eType.Daily:
                        m_stc_CountManager.Daily_CanReceive++;
                        break;
                    case eType.Main:
                        IncreaseMainCanReceiveCount();
                        break;
                    case eType.Restrict:
                        m_stc_CountManager.Restrict_CanReceive++;
                        break;
                }
            }
        }

        /// <summary>
        /// Clears both rate caches so the next sort recomputes them. It then sets progress to the
        /// required count and adds one to the main claimable counter.
        /// </summary>
        public void OnReceiveBroadcast_MainMission()
        {
            m_cache_Rate = -1f;
            m_cache_RoundRate = -1;

            m_completedTimes = GetCount_Convention();
            IncreaseMainCanReceiveCount();
        }
        #endregion

        public void Set_eType(eType ieType)
        {
            m_eType = ieType;
        }

        /// <summary>
        /// Zeroes every shared counter, claimable and lively alike.
        /// </summary>
        public static void StcValueRevert()
        {
            m_stc_CountManager.ToClean();
        }

        /// <summary>
        /// A type that is not one of the three tabs always reports nothing claimable.
        /// </summary>
        public static bool IsExistCanReceiveReward(eType ieType)
        {
            switch (ieType)
            {
                case eType.Daily:
                    return m_stc_CountManager.Daily_CanReceive > 0;
                case eType.Main:
                    return m_stc_CountManager.Main_CanReceive > 0;
                case eType.Restrict:
                    return m_stc_CountManager.Restrict_CanReceive > 0;
                default:
                    return false;
            }
        }

        public static Mission ToDaily(com.teldatia.game.protobuf.DailyMissionListClass iMission)
        {
            return new Mission(eType.Daily, iMission);
        }

        /// <summary>
        /// Main-line missions arrive in the daily record format and go through the same conversion
        /// as daily ones.
        /// </summary>
        public static Mission ToMain(com.teldatia.game.protobuf.DailyMissionListClass iMission)
        {
            return new Mission(eType.Main, iMission);
        }

        public static Mission ToRestrickt(com.teldatia.game.protobuf.ActivityMissionListClass iMission)
        {
            return new Mission(eType.Restrict, iMission);
        }
    }
}
