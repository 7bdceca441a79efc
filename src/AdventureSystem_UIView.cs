/*
 * Builds the adventure hub screen with four tiles: daily, stage, experiment and activity. Each
 * tile's parts are found by name and cached in arrays indexed by matching enums. Awake wires the
 * return button and tile clicks, then fills every tile, and OnUpdateUI repeats that fill on
 * refresh. A tile click routes by index to a handler that turns loading on and turns it off in the
 * opened view's creation callback. The experiment path makes the experiment scene current,
 * requests data, then opens its view; EditorSceneGO keeps that scene's child so a refresh can hide
 * it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AdventureSystem_UIView : MainUIBase
{
    /// <summary>
    /// 系統選項按鈕陣列
    /// </summary>
    GameObject[] SystemBtnGroupGO;

    /// <summary>
    /// 每日活動選項資訊陣列
    /// </summary>
    GameObject[] DayInfoGroupGO;

    /// <summary>
    /// 關卡資訊陣列
    /// </summary>
    GameObject[] AdventureInfoGroupGO;

    /// <summary>
    /// 研究所資訊陣列
    /// </summary>
    GameObject[] ExperimentInfoGroupGO;
    /// <summary>
    /// 研究所Unlock按鈕
    /// </summary>
    GameObject ExperimentUnLockGO;
    /// <summary>
    /// 研究所開啟圖示
    /// </summary>
    GameObject ExperimentOpenGO;

    /// <summary>
    /// 活動資訊陣列
    /// </summary>
    GameObject[] ActivityInfoGroupGO;

    //返回按鈕
    GameObject m_ReturnBtnGO = null;

    //研究所場景
    private const string ExperimentSceneName = "s011_01";

    //目前停留的場景
    GameObject EditorSceneGO;

    /// <summary>
    /// Values 0 to 3 follow the order of the tile names read in Awake and the index each tile's
    /// click passes back, so reordering either one changes which handler a tile reaches.
    /// </summary>
    enum eSystemBtnGroupType
    {
        None = -1,

        Day,
        Adventure,
        Experiment,
        Activity,

        MAX,
    }

    /// <summary>
    /// Each info enum indexes the array built from the name list in the same position; for example
    /// RedDot is 3 here because "Point" is the fourth name, and Day1_Particle maps to "Day1 (1)".
    /// </summary>
    enum eDayInfoGroupType
    {
        None = -1,

        DayTilteText,
        DayInfoText,
        DayCompleteText,
        RedDot,
        Day1_Particle,

        MAX,
    }

    enum eAdventureInfoGroupType
    {
        None = -1,

        LevelTilteText,
        Progress_Exp,
        NameText,
        Text,
        Image,

        MAX,
    }

    enum eExperimentInfoGroupType
    {
        None = -1,

        ExperimentTilteText,
        ExperimentText,
        RedDot,
        ExperimentLevelText,
        Experiment1_Particle,
        Experiment2_Particle,
        Unlock_Particle,

        MAX,
    }

    enum eActivityInfoGroupType
    {
        None = -1,

        ActivityTilteText,
        Banner,
        RedDot,
        BannerAnima,

        MAX,
    }


    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        //讓全部按鈕上設定的UIView設定為此UI
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);

        // The return button's close event is OnEscKeyCalled, so pressing it dismisses and destroys
        // this view exactly as the Esc key does.
        m_ReturnBtnGO = CreateReturnButton_AndAutoAddParent();
        m_ReturnBtnGO.AddComponent<ReturnBtnScript>();
        m_ReturnBtnGO.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.Stage);
        m_ReturnBtnGO.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled, "10_07");

        //取得所有的Main大框
        SystemBtnGroupGO = GetGOs(new string[]{
         "Day",
         "Level",
         "Experiment",
         "Activity",
         });

        //取得DayGameObject
        DayInfoGroupGO = GetGOs(SystemBtnGroupGO[0].transform, new string[]{
            "DayTilteText",
            "DayInfoText",
            "DayCompleteText",
            "Point",
            "Day1 (1)",
        });

        //取得levelGameObject
        AdventureInfoGroupGO = GetGOs(SystemBtnGroupGO[1].transform, new string[]{
            "LevelTilteText",
            "Progress_Exp",
            "NameText",
            "Text",
            "StarImage",
        });


        //取得ExperimentGameObject
        ExperimentInfoGroupGO = GetGOs(SystemBtnGroupGO[2].transform, new string[]{
            "ExperimentTilteText",
            "ExperimentText",
            "Point",
            "ExperimentLevelText",
            "Experiment1 (1)",
            "Experiment2 (1)",
            "Unlock",
        });

        //取得ActivityGameObject
        ActivityInfoGroupGO = GetGOs(SystemBtnGroupGO[3].transform, new string[]{
            "ActivityTilteText",
            "Banner",
            "Point",
            "BannerAnima",
        }
        );

        //設定所有的按鈕點擊
        for (int i = 0; i < SystemBtnGroupGO.Length; i++)
        {
            // Each tile passes its loop index i as the custom value, which
            // OnSystemBtnGroupClickEvent casts to eSystemBtnGroupType; the "-1" input ID set here
            // is replaced per tile just below.
            SystemBtnGroupGO[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(i, OnSystemBtnGroupClickEvent, "-1");
        } //for each SystemBtnGroupGO
        SystemBtnGroupGO[1].GetComponent<BtnClickEvent>().InputID = "10_04";
        SystemBtnGroupGO[0].GetComponent<BtnClickEvent>().InputID = "10_05";
        SystemBtnGroupGO[2].GetComponent<BtnClickEvent>().InputID = "10_06";
        SystemBtnGroupGO[3].GetComponent<BtnClickEvent>().InputID = "10_16";

        //設定顯示資訊
        SetDailyInfoText();
        // Tiles are filled before the experiment lock objects are cached; none of these four
        // methods reads ExperimentUnLockGO or ExperimentOpenGO.
        SetAdventureInfoText();
        SetExperimentInfotText();
        SetActivityInfotText();

        //初始化研究所
        ExperimentUnLockGO = GetGO(SystemBtnGroupGO[2].transform, "Unlock");
        // Both objects must be cached before SetExperimentSystemStatic runs, because it toggles
        // them directly.
        ExperimentOpenGO = GetGO(SystemBtnGroupGO[2].transform, "Open_Image");
        // The argument is the negation of the open check, so a locked experiment system passes
        // true.
        SetExperimentSystemStatic(!GetExperimentSystemIsOpen());

    }


    /// <summary>
    /// 研究所功能state
    /// </summary>
    /// <param name="iIsOpen"></param>
    void SetExperimentSystemStatic(bool iIsOpen)
    {
        // With true the Unlock object and its particle are shown and the open image and both
        // experiment particles are hidden; false does the reverse.
        ExperimentUnLockGO.SetActive(iIsOpen);
        ExperimentOpenGO.SetActive(!iIsOpen);
        ExperimentInfoGroupGO[(int)eExperimentInfoGroupType.Unlock_Particle].SetActive(iIsOpen);

        ExperimentInfoGroupGO[(int)eExperimentInfoGroupType.Experiment1_Particle].SetActive(!iIsOpen);
        ExperimentInfoGroupGO[(int)eExperimentInfoGroupType.Experiment2_Particle].SetActive(!iIsOpen);
    }



    /// <summary>
    /// 取得目前研究所開放系統
    /// </summary>
    /// <returns></returns>
    private bool GetExperimentSystemIsOpen()
    {
        // Returns true only when ExperimentModule and SystemOpenModule both report the system
        // open; the first failing check returns false.
        bool mReturn = false;
        if (!Singleton<ExperimentModule>.Ins.GetNoewSystemIsOpen())
            return mReturn;
        if (!Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.Experiment))
            return mReturn;
        mReturn = true;
        return mReturn;
    }

    /// <summary>
    ///系統選項按鈕組Event
    /// </summary>
    private void OnSystemBtnGroupClickEvent(bool ibool, int iIndex)
    {
        Singleton<SoundModule>.Ins.PlaySE("04_ClickToUse1");
        switch ((eSystemBtnGroupType)iIndex)
        {
            case eSystemBtnGroupType.Day:
                // A closed system returns before Loading(true), so no loading state is left on.
                if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.SpecialDaily, true) == false)
                    return;
                // Loading stays on until the daily view's creation callback, which also triggers
                // teaching point 890000005 and marks the SpecialDaily button as opened.
                Singleton<LoadingViewModule>.Ins.Loading(true);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<DailyMissionArea_OB>(
                "Level_return_OB", (area) =>
                {
                    //宣告UI教學檢察-進入本日特攻教學 [890000005]
                    Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000005, null);
                    //移除紅點
                    Singleton<RedDotModule>.Ins.SetSystemBtnNewState(eSystemIDData.SpecialDaily, eHaveState.HaveOpen);
                    //關閉載入狀態
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                });
                break;

            case eSystemBtnGroupType.Adventure:
                Singleton<LoadingViewModule>.Ins.Loading(true);
                // This path has no open check, so the stage view opens on every click.
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Area_UIView_OB>(
                "Level_return_Main_new", (area) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                });
                break;

            case eSystemBtnGroupType.Experiment://系統否有開啟紀錄
                if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.Experiment, true) == true)
                {
                    Singleton<LoadingViewModule>.Ins.Loading(true);
                    // Order matters: the scene is made current first, then the experiment packet
                    // is sent, and the view opens only in the packet callback. Loading stays on
                    // until OpenExperimentPreFab's callback; the red-dot update runs inside the
                    // scene callback, not the packet callback.
                    LoadExperimentScene(() =>
                    {
                        Singleton<ExperimentModule>.Ins.SendExperimentInfoPacket(() =>
                        {
                            OpenExperimentPreFab();
                        });
                        //移除研究所按鈕紅點
                        Singleton<RedDotModule>.Ins.SetSystemBtnNewState(eSystemIDData.Experiment, eHaveState.HaveOpen);
                    });
                }
                break;

            case eSystemBtnGroupType.Activity:
                if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.ActivitySection, true))
                {
                    Singleton<LoadingViewModule>.Ins.Loading(true);
                    // Same pattern as the banner click: open check, loading on, and loading off in
                    // the creation callback.
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<ActivityArea_UIVIew_New>
                    ("Level_Activity_OB_New", (area) =>
                    {
                        Singleton<LoadingViewModule>.Ins.Loading(false);
                    });
                }
                break;

            // Reached only if an index outside 0 to 3 arrives.
            default:
                Debug.Log("無此功能");
                break;
        }
    }

    /// <summary>
    /// 設定DAILY文字和狀態
    /// </summary>
    void SetDailyInfoText()
    {
        //顯示標題 [日常特攻]
        SystemIDData nowSystemData = Singleton<SystemOpenModule>.Ins.GetSystemIDData(eSystemIDData.SpecialDaily);
        if (nowSystemData != null)
        {
            DayInfoGroupGO[0].GetComponent<Text>().text = nowSystemData.systemName;
        }

        //顯示標題 [日常特攻]
        DayInfoGroupGO[(int)eDayInfoGroupType.DayTilteText].GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Experiment.DAILYACTIVITY);

        //顯示副標
        if (Singleton<StageModule>.Ins.nowDailyArea != null)
        {
            // Starts empty and is always replaced by one of the branches below before being
            // written to DayInfoText.
            string descriptionTmpString = string.Empty;
            // An areaDescribe of "-1" counts as no name, and the progress format gets an empty
            // string in place of the description.
            if (Singleton<StageModule>.Ins.nowDailyArea.areaDescribe.Equals("-1"))
            {
                // With a positive LastDailyCount the progress format receives description, count
                // and arealimit, for example 2 and 3; a count of zero uses the daily_noCountPlay
                // text instead.
                if (Singleton<StageModule>.Ins.LastDailyCount > 0)
                { 
                    //沒有名稱文案 只顯示星數
                    descriptionTmpString = string.Format(GetGameText(eGameText.UIPhrase.Experiment.SECTIONPROGRESS),
                                                         string.Empty,
                                                         Singleton<StageModule>.Ins.LastDailyCount,
                                                         Singleton<StageModule>.Ins.nowDailyArea.arealimit);
                }
                else
                {
                    //沒有名稱文案 只顯示 今日完成
                    descriptionTmpString = GetGameText(eGameText.UIPhrase.Stage.daily_noCountPlay);
                }
            }
            else
            {
                if (Singleton<StageModule>.Ins.LastDailyCount > 0)
                {
                    descriptionTmpString = string.Format(GetGameText(eGameText.UIPhrase.Experiment.SECTIONPROGRESS),
                                                         Singleton<StageModule>.Ins.nowDailyArea.areaDescribe,
                                                         Singleton<StageModule>.Ins.LastDailyCount,
                                                         Singleton<StageModule>.Ins.nowDailyArea.arealimit);
                }
                else
                {
                    //沒有名稱文案 只顯示 今日完成
                    descriptionTmpString = GetGameText(eGameText.UIPhrase.Stage.daily_noCountPlay);
                }
            }
            DayInfoGroupGO[(int)eDayInfoGroupType.DayInfoText].GetComponent<Text>().text = descriptionTmpString;
        }
        else
        {
            // With no current daily area the subtitle is cleared rather than left from an earlier
            // fill.
            DayInfoGroupGO[(int)eDayInfoGroupType.DayInfoText].GetComponent<Text>().text = string.Empty;
        }

        //顯示底字 [今日完成]
        DayInfoGroupGO[(int)eDayInfoGroupType.DayCompleteText].GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Experiment.TODAYCOMPLETE);
        // The completion text is filled here but the object is always hidden.
        DayInfoGroupGO[(int)eDayInfoGroupType.DayCompleteText].SetActive(false);

        // NewText is a child of the Day tile and is shown while RedDotModule reports a new state
        // for SpecialDaily.
        GameObject nullRedPoint = GetGO(SystemBtnGroupGO[(int)eSystemBtnGroupType.Day].transform.transform, "NewText");
        ExtendFunction.SetText(nullRedPoint, eGameText.UIPhrase.Stage.tip_new);

        //NewText的開關(若左側按扭有此Object,則強制關掉Particle)
        nullRedPoint.SetActive(Singleton<RedDotModule>.Ins.GetSystemBtnNewState(eSystemIDData.SpecialDaily));
        //顯示紅點
        if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.SpecialDaily))
        {
            // With no current daily area the red dot stays hidden.
            DayInfoGroupGO[(int)eDayInfoGroupType.RedDot].SetActive(Singleton<StageModule>.Ins.nowDailyArea != null && Singleton<StageModule>.Ins.DailyCount < Singleton<StageModule>.Ins.nowDailyArea.arealimit ? true : false);
            // The particle depends only on the system being open. The red dot above also needs
            // DailyCount below arealimit: 2 against 3 shows it, while 3 against 3 hides it.
            DayInfoGroupGO[(int)eDayInfoGroupType.Day1_Particle].SetActive(true);
        }
        else
        {
            DayInfoGroupGO[(int)eDayInfoGroupType.RedDot].SetActive(false);
            DayInfoGroupGO[(int)eDayInfoGroupType.Day1_Particle].SetActive(false);
        }

        //如果有紅點 沒有Particle的綠光
        if (nullRedPoint.activeSelf)
        {
            // NewText takes priority, so when it is shown the red dot is forced off and the two
            // never appear together.
            DayInfoGroupGO[(int)eDayInfoGroupType.RedDot].SetActive(false);
        }

        //關閉鎖
        LockSprite lockSpriteTmp = SystemBtnGroupGO[(int)eSystemBtnGroupType.Day].GetComponent<LockSprite>();
        if (lockSpriteTmp != null)
        {
            // LockSprite is optional on the tile; when present, it is given the system ID to set
            // its lock state.
            lockSpriteTmp.SetLockStatus(eSystemIDData.SpecialDaily);
        }
    }

    /// <summary>
    /// 設定Advance文字和狀態
    /// </summary>
    void SetAdventureInfoText()
    {
        //顯示標題 [關卡]
        SystemIDData nowSystemData = Singleton<SystemOpenModule>.Ins.GetSystemIDData(eSystemIDData.Adventure);
        if (nowSystemData != null)
        {
            AdventureInfoGroupGO[0].GetComponent<Text>().text = nowSystemData.systemName;
        }


        //顯示星星比例
        //滿星狀態判斷
        float starFontLen = (float)Singleton<StageModule>.Ins.lastSection.areaID.allStar / (float)Singleton<StageModule>.Ins.lastSection.areaID.starCount3;

        // starFontLen is allStar over starCount3 for lastSection's area and drives both the fill
        // and the percent text; 18 of 24 gives 0.75, a three-quarter fill and 75 after FloorToInt.
        SetImageFillment(AdventureInfoGroupGO[(int)eAdventureInfoGroupType.Progress_Exp].GetComponent<Image>(), starFontLen);
        //顯示文字[關卡主文字]
        AdventureInfoGroupGO[(int)eAdventureInfoGroupType.NameText].GetComponent<Text>().text
            = Singleton<StageModule>.Ins.lastSection.areaID.areaName;

        //顯示文字[關卡完成度文字]
        AdventureInfoGroupGO[(int)eAdventureInfoGroupType.Text].GetComponent<Text>().text
            = string.Format(GetGameText(eGameText.UIPhrase.Experiment.PERCENTAGE), Mathf.FloorToInt(starFontLen * 100));

        //如果滿3星，就顯示3星星星圖案
        AdventureInfoGroupGO[(int)eAdventureInfoGroupType.Image].SetActive(
            Singleton<StageModule>.Ins.lastSection.areaID.allStar >= Singleton<StageModule>.Ins.lastSection.areaID.starCount3 ? true : false);
    }

    /// <summary>
    /// 設定Experiment文字和狀態
    /// </summary>
    void SetExperimentInfotText()
    {
        // Without system data this returns before touching any experiment object, so the tile
        // keeps whatever state it had.
        SystemIDData nowSystemData = Singleton<SystemOpenModule>.Ins.GetSystemIDData(eSystemIDData.Experiment);
        //無系統資料
        if (nowSystemData == null)
            return;
        //顯示標題 [研究所]
        ExperimentInfoGroupGO[(int)eExperimentInfoGroupType.ExperimentTilteText].GetComponent<Text>().text = nowSystemData.systemName;

        //顯示[解鎖條件]
        if (nowSystemData.systemUnlockPlayerLv > 0)
        {
            // The level requirement text appears only for a positive systemUnlockPlayerLv; zero or
            // less hides it.
            ExperimentInfoGroupGO[(int)eExperimentInfoGroupType.ExperimentText].SetActive(true);
            ExperimentInfoGroupGO[(int)eExperimentInfoGroupType.ExperimentText].GetComponent<Text>().text
                = string.Format(GetGameText(eGameText.UIPhrase.Experiment.LEVEL_UP_OPEN), nowSystemData.systemUnlockPlayerLv.ToString());
        }
        else
        {
            ExperimentInfoGroupGO[(int)eExperimentInfoGroupType.ExperimentText].SetActive(false);
        }

        // Same NewText handling as the daily tile, using the Experiment system ID.
        GameObject nullRedPoint = GetGO(SystemBtnGroupGO[(int)eSystemBtnGroupType.Experiment].transform, "NewText");
        ExtendFunction.SetText(nullRedPoint, eGameText.UIPhrase.Stage.tip_new);

        //NewText的開關(若左側按扭有此Object,則強制關掉Particle)
        nullRedPoint.SetActive(Singleton<RedDotModule>.Ins.GetSystemBtnNewState(eSystemIDData.Experiment));

        //系統開啟後
        if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.Experiment))
        {
            //如果有次數，永久Particle
            if (Singleton<ExperimentModule>.Ins.GetAllReset() > 0)
            {
                // A positive GetAllReset result always shows the red dot; otherwise RedDotModule's
                // GetIsNeedRedDot decides.
                ExperimentInfoGroupGO[(int)eExperimentInfoGroupType.RedDot].SetActive(true);
            }
            //如果次數完了，有紅點就顯示，沒紅點就不顯示(Toast沒開)
            else
            {
                bool tmpIsNeedRedDot = Singleton<RedDotModule>.Ins.GetIsNeedRedDot(eSystemIDData.Experiment);
                ExperimentInfoGroupGO[(int)eExperimentInfoGroupType.RedDot].SetActive(tmpIsNeedRedDot);
            }
        }
        else
        {
            ExperimentInfoGroupGO[(int)eExperimentInfoGroupType.RedDot].SetActive(false);
        }
        //如果有紅點 沒有Particle的綠光
        if (nullRedPoint.activeSelf)
        {
            // NewText priority again forces the red dot off while NewText is shown.
            ExperimentInfoGroupGO[(int)eExperimentInfoGroupType.RedDot].SetActive(false);
        }

        //取得大章關卡
        int tmpNowExperimentSection = Singleton<ExperimentModule>.Ins.GetNowExperimentSection();
        ExperimentSectionData ExperimentData = Singleton<ExperimentModule>.Ins.GetExperimentSectionData(tmpNowExperimentSection);
        // When no section data exists for the current section, the level text is neither hidden
        // nor cleared and keeps its previous content.
        if (ExperimentData != null)
        {
            ExperimentInfoGroupGO[(int)eExperimentInfoGroupType.ExperimentLevelText].SetActive(true);
            ExperimentInfoGroupGO[(int)eExperimentInfoGroupType.ExperimentLevelText].GetComponent<Text>().text
                = string.Format(GetGameText(eGameText.UIPhrase.Experiment.ExperimentProgress), ExperimentData.sectionName);
        }

        //關閉鎖
        LockSprite lockSpriteTmp = SystemBtnGroupGO[(int)eSystemBtnGroupType.Experiment].GetComponent<LockSprite>();
        if (lockSpriteTmp != null)
        {
            lockSpriteTmp.SetLockStatus(eSystemIDData.Experiment);
        }
    }

    /// <summary>
    /// 設定Activity文字
    /// </summary>
    void SetActivityInfotText()
    {
        SystemIDData nowSystemData = Singleton<SystemOpenModule>.Ins.GetSystemIDData(eSystemIDData.ActivitySection);
        // Without system data, the lock, NewText, banner and red dot of the activity tile are all
        // left untouched.
        if (nowSystemData == null)
            return;
        ActivityInfoGroupGO[(int)eActivityInfoGroupType.ActivityTilteText].GetComponent<Text>().text = nowSystemData.systemName;

        //關閉鎖
        LockSprite lockSpriteTmp = SystemBtnGroupGO[(int)eSystemBtnGroupType.Activity].GetComponent<LockSprite>();
        if (lockSpriteTmp != null)
        {
            lockSpriteTmp.SetLockStatus(eSystemIDData.ActivitySection);
        }

        //是否顯示new
        var nullRedPoint = GetGO(SystemBtnGroupGO[(int)eSystemBtnGroupType.Activity].transform.transform, "NewText");
        ExtendFunction.SetText(nullRedPoint, eGameText.UIPhrase.Stage.tip_new);

        //NewText的開關(若左側按扭有此Object,則強制關掉Particle)
        nullRedPoint.SetActive(Singleton<RedDotModule>.Ins.GetSystemBtnNewState(eSystemIDData.ActivitySection));
        //系統開啟後 開的時間內
        if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.ActivitySection)
            && Singleton<TeachingModule>.Ins.GetTeachingStatus() == false)
        {
            // Banner content appears only while the system is open and no teaching is running;
            // otherwise the banner, its animation and the red dot are all hidden.
            ActivityInfoGroupGO[(int)eActivityInfoGroupType.Banner].SetActive(true);
            ActivityInfoGroupGO[(int)eActivityInfoGroupType.BannerAnima].SetActive(true);
            SetupActivityBanner();

            // The red dot depends on the stored day comparison in IsShowActivityRedDot.
            ActivityInfoGroupGO[(int)eActivityInfoGroupType.RedDot].SetActive(IsShowActivityRedDot());
        }
        else
        {
            ActivityInfoGroupGO[(int)eActivityInfoGroupType.BannerAnima].SetActive(false);
            ActivityInfoGroupGO[(int)eActivityInfoGroupType.Banner].SetActive(false);
            ActivityInfoGroupGO[(int)eActivityInfoGroupType.RedDot].SetActive(false);
        }

        //如果有紅點 沒有Particle的綠光
        if (nullRedPoint.activeSelf)
        {
            ActivityInfoGroupGO[(int)eActivityInfoGroupType.RedDot].SetActive(false);
        }

    }

    private void SetupActivityBanner()
    {
        // Attaches AdventureSystem_Banner on first use and reuses it on later refreshes; each call
        // reruns SetupActivityData, which may hide the banner object again.
        var go = GetGO("Banner");
        var banner = go.GetComponent<AdventureSystem_Banner>();
        if (banner == null)
        {
            banner = go.AddComponent<AdventureSystem_Banner>();
        }
        banner.SetupActivityData();
    }

    /// <summary>
    /// 研究進入場景
    /// </summary>
    /// <param name="iCallBack"></param>
    private void LoadExperimentScene(Action iCallBack)
    {
        //如果是研究所主場景，暫時不刪除，不讀取...
        if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.name.Equals(ExperimentSceneName))
        {
            // When the experiment scene is already current, it is reactivated and reused with no
            // load, and the callback runs immediately.
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
            EditorSceneGO = GetGO(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform, "challenge_main");
            EditorSceneGO.SetActive(true);
            iCallBack();
        }
        else
        {
            // Otherwise the new scene loads, the previous background is deleted by its name, and
            // the loaded scene becomes CurrentHomeBGScene before its challenge_main child is
            // cached.
            Singleton<SceneModule>.Ins.LoadLevel(ExperimentSceneName, (iEXScene) =>
            {
                //刪除上一個BG物件
                Singleton<SceneModule>.Ins.DeleteSceneObj(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.name);
                Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene = iEXScene;
                Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                EditorSceneGO = GetGO(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform, "challenge_main");
                EditorSceneGO.SetActive(true);
                iCallBack();
            });
        }
    }

    /// <summary>
    /// 打開研究所
    /// </summary>
    private void OpenExperimentPreFab()
    {
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Experiment_Main_UIView>(
            "Experiment_Main", (emv) =>
            {
                // An auto reward flag of 1 shows the first AllAutoReward entry once, then resets
                // the flag to 0 so a later open doesn't show it again.
                if (Singleton<ExperimentModule>.Ins.ExperimentAutoReward == 1)
                {
                    string Message = GetGameText(eGameText.DialogSentence.message_experiment_auto_pass_reward);
                    Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(Singleton<ExperimentModule>.Ins.AllAutoReward[0], Message, false);
                    Singleton<ExperimentModule>.Ins.ExperimentAutoReward = 0;
                }
                //宣告UI教學檢察-研究所教學 [890000008]
                Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000008, null);
                // Ends the loading that the experiment click started.
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
    }


    /// <summary>
    /// 更新
    /// </summary>
    private void Start()
    {
        // Hides any home background on first show; a null background is skipped.
        if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
        {
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
        }
        UIInitEnd();
    }

    /// <summary>
    /// 創立後傳資料
    /// </summary>
    /// <param name="iObject">参数.</param>
    public override void OnCreateUISend(params System.Object[] iObject)
    {

    }

    public override void OnDirectlyCloseThisUI()
    {
        // Destroys this view's GameObject at once, with no dismiss step.
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// 特殊事件系統
    /// </summary>
    /// <param name="iObject">參數.</param>
    public override void OnUIMessage(params System.Object[] iObject)
    {

    }

    /// <summary>
    /// 更新UI
    /// </summary>
    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        //讓全部按鈕上設定的UIView設定為此UI
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);

        //刪除背景物件(因為局部Loading無法刪除背景物件)
        if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
        {
            // Uses the same null check as Start before hiding the background.
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
        }

        #region 如果是從研究所回來，關閉目前場景，回復主場景
        // EditorSceneGO is set only after the experiment path runs, so returning from it hides
        // challenge_main, while a refresh before that skips this step.
        if (EditorSceneGO != null)
        {
            EditorSceneGO.SetActive(false);
        }
        #endregion

        Singleton<ExperimentModule>.Ins.GoBackMainUI = false;



        //設定研究所開放顯示
        SetExperimentSystemStatic(!GetExperimentSystemIsOpen());
        //設定Adventure文字
        SetAdventureInfoText();
        //設定DAILY文字
        SetDailyInfoText();
        //設定研究所文字
        SetExperimentInfotText();
        //設定活動文字
        SetActivityInfotText();
    }


    /// <summary>
    /// ESC Key事件
    /// </summary>
    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
        // Plays the back sound, then destroys this view only inside OnUIDismiss's completion
        // callback.
        OnUIDismiss(() =>
        {
            DesrtoyUIView_MySelf();
        });
    }

    /// <summary>
    /// 左側按扭是否開啟紅點
    /// </summary>
    /// <returns></returns>
    bool IsShowActivityRedDot()
    {
        // The value stored under EnterActivityStageTimeKey is compared with the server time
        // formatted as yyyyMMdd. An equal string hides the dot, while an empty or different value
        // shows it.
        string lastSTPlayTime = Singleton<PlayerPrefsModule>.Ins.GetString("EnterActivityStageTimeKey", string.Empty);
        string serverTimeStr = Singleton<TimeModule>.Ins.ServerTime.ToString("yyyyMMdd");
        bool isDarShow = true;

        //相同为false
        if (serverTimeStr == lastSTPlayTime)
        {
            isDarShow = false;
            return isDarShow;
        }

        return isDarShow;
    }
}
