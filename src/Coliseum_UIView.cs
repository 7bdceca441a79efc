/*
 * Drives the coliseum hub screen, whose four entry buttons lead to world boss, PvP, WuDou PvP and
 * Yimo battles. Awake collects the buttons in a fixed order that matches eColiseum_BtnGroup, so
 * each enum value doubles as an array index. Start wires clicks, lock states and markers, then
 * calls GetColiseumStatus, whose server callback fills in each mode's tip and remaining-count text
 * and ends the screen's init. SetRedDot decides between the "New" label and the red point on each
 * button, using state held in RedDotModule. Update keeps the Yimo count line switching between the
 * cached count text and a countdown, depending on YimoBattleModule's open-time check.
 */
using System;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.UI;

public class Coliseum_UIView : MainUIBase
{
    /// <summary>
    /// The four entry buttons, indexed 0 to 3 in the order Awake finds them; every index lookup in
    /// this class relies on that order matching eColiseum_BtnGroup.
    /// </summary>
    private GameObject[] m_BtnGroup;
    /// <summary>
    /// Child views opened from this screen, stored in their creation callbacks so OnUIMessage can
    /// forward red-dot checks to them; they stay unset until the player opens that mode.
    /// </summary>
    private WuDouPvP_MainUI m_system_WuDou;
    private PvP_MainUI m_system_PvP;

    private GameObject m_closeBtn;

    /// <summary>
    /// Fetched lazily by Update on its first frame rather than in Awake.
    /// </summary>
    private Text m_Yimo_Content_Text;
    /// <summary>
    /// The formatted Yimo count text built in the status callback, cached so Update can restore it
    /// after showing the countdown.
    /// </summary>
    private string m_Yimo_Context_String;

    public override void OnCreateUISend(params object[] iObject)
    {

    }

    /// <summary>
    /// Re-applies the global settings and refetches the counts, using the non-init path so the
    /// callback simply hides the loading view.
    /// </summary>
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, iDestroyUIClassType);
        GetColiseumStatus();
        SetRedDot();
    }

    //escape按键 关闭UI
    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        // The dismiss animation runs first, and the view is destroyed only in its completion
        // callback.
        OnUIDismiss(() => DesrtoyUIView_MySelf());
    }

    public override void OnUIMessage(params object[] iObject)
    {
        // The first argument must be an eSystemIDData; other messages are ignored.
        if (iObject.Length > 0) //需注意避免讯息格式错误
            if (iObject[0] is eSystemIDData)
            {
                var id = (eSystemIDData)iObject[0];
                if (id == eSystemIDData.PVP)
                {
                    // Index 1 is the PvP button; the child view is only notified while the stored
                    // reference tests true.
                    if (m_system_PvP)
                        m_system_PvP.CheckRedDot();
                    GetGO(m_BtnGroup[1].transform, "Global_RedPoint").SetActive(true);
                }
                else if (id == eSystemIDData.WuDouPVP)
                {
                    // Index 2 is the WuDou button.
                    if (m_system_WuDou)
                        m_system_WuDou.OnCheckRedDot();
                    GetGO(m_BtnGroup[2].transform, "Global_RedPoint").SetActive(true);
                }
            }
    }

    public override void OnDirectlyCloseThisUI()
    {
        // Unlike the Esc path, this destroys at once with no dismiss animation or sound.
        Destroy(gameObject);
    }

    private enum eColiseum_BtnGroup
    {
        /// <summary>
        /// None is -1 so the real buttons take values 0 to 3, matching m_BtnGroup indices.
        /// </summary>
        None = -1,
        Btn_WorldBoss,
        Btn_PVP,
        Btn_WuDouPvP,
        Btn_Yimo,
    }

    // Use this for initialization
    private void Awake()
    {
        // The names must stay in this order, since position in the array is what maps a button to
        // its enum value.
        m_BtnGroup = GetGOs("bounce_Btn01", "bounce_Btn02", "bounce_Btn03", "bounce_Btn04");
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);
    }

    // Use this for initialization
    private void Start()
    {
        InitBtn();
        SetRedDot();
        // For an int-backed enum GetHashCode yields the underlying value, so Btn_PVP gives index
        // 1, the same as the (int) casts used elsewhere.
        m_BtnGroup[eColiseum_BtnGroup.Btn_PVP.GetHashCode()].GetComponent<LockSprite>().SetLockStatus(eSystemIDData.PVP);
        m_BtnGroup[eColiseum_BtnGroup.Btn_WorldBoss.GetHashCode()]
            .GetComponent<LockSprite>()
            .SetLockStatus(eSystemIDData.WorldBoss);
        m_BtnGroup[eColiseum_BtnGroup.Btn_WuDouPvP.GetHashCode()]
            .GetComponent<LockSprite>()
            .SetLockStatus(eSystemIDData.WuDouPVP);
        m_BtnGroup[eColiseum_BtnGroup.Btn_Yimo.GetHashCode()].GetComponent<LockSprite>().SetLockStatus(eSystemIDData.YimoBattle);
        // The world boss button is still wired and lock-checked above, but hidden from the player
        // here.
        m_BtnGroup[eColiseum_BtnGroup.Btn_WorldBoss.GetHashCode()].SetActive(false);
        // Passing true makes the callback call UIInitEnd instead of just hiding the loading view.
        GetColiseumStatus(true);
    }

    private void GetColiseumStatus(bool iNeedInit = false)
    {
        // The loading view stays up until the server callback below finishes.
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        //檢查舞鬥大會關閉狀態
        OnCheckWuDouPvPState();

        // The callback receives the per-mode remaining counts and the Yimo date range; all button
        // text that depends on them is filled in here.
        Singleton<WorldBossModule>.Ins.SyncColiseumCountPacket(iRes =>
        {
            //获取UI物件
            var tText_PVP = GetGO(m_BtnGroup[(int)eColiseum_BtnGroup.Btn_PVP]
                .transform, "Fight_content_Text").GetComponent<Text>();
            var tText_WorldBoss = GetGO(m_BtnGroup[(int)eColiseum_BtnGroup.Btn_WorldBoss]
                .transform, "Fight_content_Text").GetComponent<Text>();
            var tText_Yimo = GetGO(m_BtnGroup[(int)eColiseum_BtnGroup.Btn_Yimo]
                .transform, "Fight_content_Text").GetComponent<Text>();
            var tText_PVPCount = GetGO(m_BtnGroup[(int)eColiseum_BtnGroup.Btn_PVP]
                .transform, "Count_Text").GetComponent<Text>();
            var tText_WorldBossCount = GetGO(m_BtnGroup[(int)eColiseum_BtnGroup.Btn_WorldBoss]
                .transform, "Count_Text").GetComponent<Text>();
            var tText_YimoCount = GetGO(m_BtnGroup[(int)eColiseum_BtnGroup.Btn_Yimo]
                .transform, "Count_Text").GetComponent<Text>();
            // This one stays a GameObject and is written through SetText, unlike the Text
            // components above.
            var tText_WuDouPvPCount = GetGO(m_BtnGroup[2].transform, "Count_Text");

            if (tText_PVP != null)
            {
                tText_PVP.gameObject.SetActive(true);
                tText_PVP.text = this.GetGameText(eGameText.GuideSentence.Coliseum_PVP_Tip);
            }

            if (tText_WorldBoss != null)
            {
                tText_WorldBoss.gameObject.SetActive(true);
                tText_WorldBoss.text = this.GetGameText(eGameText.GuideSentence.Coliseum_WB_Tip);
            }

            if (tText_Yimo != null)
            {
                tText_Yimo.gameObject.SetActive(true);
                tText_Yimo.text = this.GetGameText(eGameText.GuideSentence.Coliseum_Yimo_Tip);
            }
            // The dates are stored on YimoBattleModule before the red-dot and open-time checks
            // further down use that module.
            Singleton<YimoBattleModule>.Ins.YimoStartDayTime = iRes.yimo_StartDate;
            Singleton<YimoBattleModule>.Ins.YimoEndDayTime = iRes.yimo_EndDate;

            var tStr_WordOne = GetGameText(eGameText.UIPhrase.Global.fraction);
            var tStr_tipRed = GetGameText(eGameText.UIPhrase.TextColor.Red);
            var tStr_tipGreen = GetGameText(eGameText.UIPhrase.TextColor.TipeGreen);
            var tStr_WordTwo = GetGameText(eGameText.UIPhrase.Global.Branches);
            var tStr_Keyword_daily = GetGameText(eGameText.UIPhrase.PvPUI.daily_challenge); //每日挑戰蛋
            var tStr_Keyword_CanBattleCount = GetGameText(eGameText.UIPhrase.WorldBoss.CanBattleCount); //可挑戰次數

            if (tText_PVPCount != null)
            {
                var tString_PercentNumber = string.Empty;
                // A count of 0 picks the red color string and anything else the green one, e.g.
                // pvp_Count 3 is formatted green.
                if (iRes.pvp_Count == 0)
                    tString_PercentNumber = string.Format(tStr_tipRed, iRes.pvp_Count);
                else
                    tString_PercentNumber = string.Format(tStr_tipGreen, iRes.pvp_Count);

                // The colored remaining count and the free-challenge setting go into the fraction
                // string, which is then joined with the daily-challenge label by the second format
                // string.
                tText_PVPCount.text = string.Format(tStr_WordTwo,
                    tStr_Keyword_daily,
                    string.Format(tStr_WordOne, tString_PercentNumber, GetOtherSettingValue(eOtherSettings.PVPFreeChallengeNum)));
            }

            if (tText_WorldBossCount != null)
            {
                var tString_PercentNumber = string.Empty;
                if (iRes.wb_Count == 0)
                    tString_PercentNumber = string.Format(tStr_tipRed, iRes.wb_Count);
                else
                    tString_PercentNumber = string.Format(tStr_tipGreen, iRes.wb_Count);

                // The maximum here comes from WorldBossModule.maxTimes rather than from a setting
                // or constant.
                tText_WorldBossCount.text = string.Format(tStr_WordTwo, tStr_Keyword_CanBattleCount,
                    string.Format(tStr_WordOne, tString_PercentNumber,
                        Singleton<WorldBossModule>.Ins.maxTimes));
            }

            if (tText_WuDouPvPCount)
            {
                var tString_PercentNumber = string.Empty;
                if (iRes.wudou_Count == 0)
                    tString_PercentNumber = string.Format(tStr_tipRed, iRes.wudou_Count);
                else
                    tString_PercentNumber = string.Format(tStr_tipGreen, iRes.wudou_Count);

                // Same layout as PvP, but the maximum is the constant
                // RPS_Const.WUDOU_CHALLENGE_COUNT.
                tText_WuDouPvPCount.SetText(string.Format(tStr_WordTwo, tStr_Keyword_daily,
                    string.Format(tStr_WordOne, tString_PercentNumber,
                        RPS_Const.WUDOU_CHALLENGE_COUNT)));
            }

            if (tText_YimoCount)
            {
                var tString_PercentNumber = string.Empty;
                if (iRes.yimo_Count == 0)
                    tString_PercentNumber = string.Format(tStr_tipRed, iRes.yimo_Count);
                else
                    tString_PercentNumber = string.Format(tStr_tipGreen, iRes.yimo_Count);

                tText_YimoCount.text = string.Format(tStr_WordTwo, tStr_Keyword_daily,
                    string.Format(tStr_WordOne, tString_PercentNumber,
                        RPS_Const.YIMO_CHALLENGE_COUNT));
                // Cached so Update can put this text back once Yimo is open.
                m_Yimo_Context_String = tText_YimoCount.text;
                // The Yimo red point is added only when a challenge is left, the system is open
                // and it is within open time; otherwise any earlier entry is removed, so the list
                // tracks the latest counts.
                if (iRes.yimo_Count > 0 && Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.YimoBattle, false) && Singleton<YimoBattleModule>.Ins.IsOpenTime())
                    Singleton<RedDotModule>.Ins.AddColiseumPageRedDot(eSystemIDData.YimoBattle);
                else
                    Singleton<RedDotModule>.Ins.RemoveColiseumPageRedDot(eSystemIDData.YimoBattle);

                // Runs after the add or remove above so the button reflects the updated list.
                SetRedDot();
            }

            if (iNeedInit)
                UIInitEnd();
            else
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
        });
    }

    /// <summary>
    /// Runs before the count request is sent, so the WuDou button's lock or tip shows without
    /// waiting for the server.
    /// </summary>
    private void OnCheckWuDouPvPState()
    {
        var open_Text = GetGO(m_BtnGroup[(int)eColiseum_BtnGroup.Btn_WuDouPvP]
            .transform, "Beta_Text");
        open_Text.SetText(eGameText.UIPhrase.WuDouPvPUI.tip_beta);
        // The beta label shows or hides according to the constant RPS_Const.WUDOU_ISBETA.
        open_Text.SetActive(RPS_Const.WUDOU_ISBETA);
        bool tBool;
        // A server-side lock shows the lock sprite and a closed notice; otherwise the normal tip
        // text is shown. The out value is not used.
        if (Singleton<SystemOpenModule>.Ins.IsDirectLockByServer(eSystemIDData.WuDouPVP, out tBool))
        {
            GetGO(m_BtnGroup[(int)eColiseum_BtnGroup.Btn_WuDouPvP]
                    .transform, "LockSprite")
                .SetActive(true);
            var tText = GetGO(m_BtnGroup[(int)eColiseum_BtnGroup.Btn_WuDouPvP]
                    .transform, "LvOpen_Text");
            tText.SetActive(true);
            tText.SetText(eGameText.UIPhrase.WuDouPvPUI.close_system);
        }
        else
        {
            var tText = GetGO(m_BtnGroup[(int)eColiseum_BtnGroup.Btn_WuDouPvP]
                .transform, "Fight_content_Text");
            tText.SetActive(true);
            tText.SetText(eGameText.GuideSentence.Coliseum_WuDouPVP_Tip);
        }
    }

    private void InitBtn()
    {
        // Each button carries its own index cast to the enum, so OnBtnClick is told which mode was
        // pressed without looking anything up.
        for (var i = 0; i < m_BtnGroup.Length; i++)
            m_BtnGroup[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eColiseum_BtnGroup>(
                (eColiseum_BtnGroup)i, OnBtnClick, "-1");
        // The return button is titled with the Coliseum system and closes this view through
        // OnClick_LeaveArean.
        m_closeBtn = CreateReturnButton_AndAutoAddParent();
        m_closeBtn.AddComponent<ReturnBtnScript>();
        m_closeBtn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.Coliseum);
        m_closeBtn.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnClick_LeaveArean, "09_03");

        // IDs are set only for the first three buttons, after the BtnClickEvent components were
        // added by the loop above.
        m_BtnGroup[0].GetComponent<BtnClickEvent>().InputID = "09_01";
        m_BtnGroup[1].GetComponent<BtnClickEvent>().InputID = "09_02";
        m_BtnGroup[2].GetComponent<BtnClickEvent>().InputID = "35_01";
    }

    /// <summary>
    /// Each case first checks IsSystemOpen with true, and only opens the mode's view if that
    /// passes; opening a view also marks that system HaveOpen, which clears its "New" label.
    /// </summary>
    private void OnBtnClick(bool iBtnStatus, eColiseum_BtnGroup iEnumOnBtnClick)
    {
        PlaySE("01_ClickInto"); //播放按鈕音效
        switch (iEnumOnBtnClick)
        {
            case eColiseum_BtnGroup.Btn_WorldBoss:
                if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.WorldBoss, true))
                {
                    Singleton<LoadingViewModule>.Ins.Loading(true, false);
                    // The created view is pushed onto the UI stack; its return command is
                    // SetRedDot, so coming back here refreshes the markers.
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<WorldBoss_UIView_CBT2>("WorldFight_Main_OB",
                        iUIView =>
                        {
                            Singleton<LoadingViewModule>.Ins.Loading(false, false);
                            //點開世界頭目畫面的red dot要讓它消失
                            Singleton<RedDotModule>.Ins.SetSystemBtnNewState(eSystemIDData.WorldBoss, eHaveState.HaveOpen);

                            iUIView.SetReturnBtnCommand(SetRedDot);
                        }
                        );
                }

                break;
            case eColiseum_BtnGroup.Btn_PVP:
                if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.PVP, true))
                {
                    Singleton<LoadingViewModule>.Ins.Loading(true, false);
                    // The home info request is sent first, and the PvP view is only created in its
                    // response so it can be given HomeInfo straight away.
                    var _homeInfoRequest = new PvPNetWorkModule.PvP_HomeRequest();
                    _homeInfoRequest.ResponseAction += () =>
                    {
                        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<PvP_MainUI>("PVP_MainUI", iPvP_UIView =>
                        {
                            m_system_PvP = iPvP_UIView;
                            Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(
                                890000007, null, false);
                            Singleton<RedDotModule>.Ins.SetSystemBtnNewState(eSystemIDData.PVP, eHaveState.HaveOpen);
                            // The loading view started above is hidden only when SetHomeInfoData
                            // calls back.
                            iPvP_UIView.SetHomeInfoData(_homeInfoRequest.HomeInfo, () => { Singleton<LoadingViewModule>.Ins.Loading(false, false); });
                            Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(iPvP_UIView,
                                eSettingState.OnStart);
                        });
                    };
                    Singleton<PvPNetWorkModule>.Ins.RequestPvPHomepageInfo(_homeInfoRequest);
                }

                break;
            case eColiseum_BtnGroup.Btn_WuDouPvP:

                if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.WuDouPVP, true))
                {
                    //Request_WuDouHomepage
                    Singleton<WuDouPvPNetWorkModule>.Ins.Request_WuDouHomepage(() =>
                    {
                        Singleton<LoadingViewModule>.Ins.Loading(true, false);
                        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<WuDouPvP_MainUI>("WuDouPVP_MainUI",
                            iWuDou_UIView =>
                            {
                                m_system_WuDou = iWuDou_UIView;
                                Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(
                                    890000017, null, false);
                                Singleton<GlobalSettingModule>.Ins
                                    .SetAllGlobalSetting(iWuDou_UIView, eSettingState.OnStart);
                                Singleton<RedDotModule>.Ins.SetSystemBtnNewState(eSystemIDData.WuDouPVP,
                                    eHaveState.HaveOpen);
                                Singleton<LoadingViewModule>.Ins.Loading(false, false);
                            });
                    });
                }

                break;

            case eColiseum_BtnGroup.Btn_Yimo:

                if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.YimoBattle, true))
                {
                    // Outside Yimo open time a hint is shown and the method returns before any
                    // loading view is started.
                    if (!Singleton<YimoBattleModule>.Ins.IsOpenTime())
                    {
                        Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.UIPhrase
                            .Yimo.not_open_time));
                        return;
                    }

                    Singleton<LoadingViewModule>.Ins.Loading(true, false);

                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Yimo_MainUI>("Yimo_Main",
                        (iYimoUI) =>
                        {
                            Singleton<RedDotModule>.Ins.SetSystemBtnNewState(eSystemIDData.YimoBattle,
                                eHaveState.HaveOpen);
                            Singleton<LoadingViewModule>.Ins.Loading(false, false);
                        });
                }

                break;
        }
    }

    /// <summary>
    /// Registered as the return button's close event in InitBtn; it destroys this view directly.
    /// </summary>
    private void OnClick_LeaveArean()
    {
        DesrtoyUIView_MySelf();
    }

    /// <summary>
    /// Runs in three steps. Each "New" label is shown from the system's new state. All red points
    /// are hidden, then turned on for systems listed in coliseumPageRedDotList that are open, with
    /// Yimo also needing open time. Finally any button showing "New" has its red point hidden
    /// again, so "New" wins when both apply.
    /// </summary>
    private void SetRedDot()
    {
        var worldBossNewObj = GetGO(m_BtnGroup[0].transform, "NewText");
        var pvpNewObj = GetGO(m_BtnGroup[1].transform, "NewText");
        var wuDouNewObj = GetGO(m_BtnGroup[2].transform, "NewText");
        var yimoNewObj = GetGO(m_BtnGroup[3].transform, "NewText");
        // Only the world boss and PvP labels get their text set here.
        worldBossNewObj.SetText(eGameText.UIPhrase.Stage.tip_new);
        pvpNewObj.SetText(eGameText.UIPhrase.Stage.tip_new);
        worldBossNewObj.SetActive(Singleton<RedDotModule>.Ins.GetSystemBtnNewState(eSystemIDData.WorldBoss));
        pvpNewObj.SetActive(Singleton<RedDotModule>.Ins.GetSystemBtnNewState(eSystemIDData.PVP));
        wuDouNewObj.SetActive(Singleton<RedDotModule>.Ins.GetSystemBtnNewState(eSystemIDData.WuDouPVP));
        yimoNewObj.SetActive(Singleton<RedDotModule>.Ins.GetSystemBtnNewState(eSystemIDData.YimoBattle));
        //Red dot
        var worldBossRedDotObj = GetGO(m_BtnGroup[0].transform, "Global_RedPoint");
        var pvpRedDotObj = GetGO(m_BtnGroup[1].transform, "Global_RedPoint");
        var wuDouRedDotObj = GetGO(m_BtnGroup[2].transform, "Global_RedPoint");
        var yimoRedDotObj = GetGO(m_BtnGroup[3].transform, "Global_RedPoint");
        // All points start hidden so a system dropped from the list since the last call loses its
        // point.
        worldBossRedDotObj.SetActive(false);
        pvpRedDotObj.SetActive(false);
        wuDouRedDotObj.SetActive(false);
        yimoRedDotObj.SetActive(false);

        // A system missing from the list keeps its point hidden; e.g. an entry for PvP while PvP
        // is not open still leaves pvpRedDotObj off.
        foreach (var i in Singleton<RedDotModule>.Ins.coliseumPageRedDotList)
        {
            if (i.systemId == (int)eSystemIDData.WorldBoss)
            {
                if (!Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.WorldBoss, false))
                    worldBossRedDotObj.SetActive(false);
                else
                    worldBossRedDotObj.SetActive(true);
            }

            if (i.systemId == (int)eSystemIDData.PVP)
            {
                if (!Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.PVP, false))
                    pvpRedDotObj.SetActive(false);
                else
                    pvpRedDotObj.SetActive(true);
            }

            if (i.systemId == (int)eSystemIDData.WuDouPVP)
            {
                if (!Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.WuDouPVP, false))
                    wuDouRedDotObj.SetActive(false);
                else
                    wuDouRedDotObj.SetActive(true);
            }

            if (i.systemId == (int)eSystemIDData.YimoBattle)
            {
                if (!Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.YimoBattle, false) ||
                    !Singleton<YimoBattleModule>.Ins.IsOpenTime())
                    yimoRedDotObj.SetActive(false);
                else
                    yimoRedDotObj.SetActive(true);
            }
        }

        // "New" takes priority: a button showing it never shows the red point as well.
        if (worldBossNewObj.activeSelf)
            worldBossRedDotObj.SetActive(false);
        if (pvpNewObj.activeSelf)
            pvpRedDotObj.SetActive(false);
        if (wuDouNewObj.activeSelf)
            wuDouRedDotObj.SetActive(false);
        if (yimoNewObj.activeSelf)
            yimoRedDotObj.SetActive(false);
    }

    private void Update()
    {
        // Looked up on the first frame and reused afterwards.
        if (m_Yimo_Content_Text == null)
            m_Yimo_Content_Text = GetGO(m_BtnGroup[eColiseum_BtnGroup.Btn_Yimo.GetHashCode()]
                .transform, "Count_Text").GetComponent<Text>();

        // While Yimo is open the cached count text is put back if it differs; otherwise the text
        // becomes the countdown phrase followed by the current countdown time.
        if (Singleton<YimoBattleModule>.Ins.IsOpenTime())
        {
            if (m_Yimo_Content_Text.text != m_Yimo_Context_String)
                m_Yimo_Content_Text.text = m_Yimo_Context_String;
        }
        else
        {
            var tStr_CountDownTime = Singleton<YimoBattleModule>.Ins.GetNowCountDownTime();
            if (m_Yimo_Content_Text.text != tStr_CountDownTime)
            {
                // The countdown text is rebuilt from the phrase and GetNowCountDownTime each time
                // this branch writes it.
                m_Yimo_Content_Text.text = GetGameText(eGameText.UIPhrase
                                               .Yimo.open_count_down) + tStr_CountDownTime;
            }
        }
    }
}
