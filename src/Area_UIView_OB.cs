/*
 * Drives the stage-selection screen. It shows a row of region buttons and a run of area maps held
 * in a separate object made by CreateRTCamera. It also shows a star progress bar with three reward
 * chests for each area, and up to nine section slots with lock, star, boss, story, drop-item and
 * bonus-chest markers. Awake resolves child objects by enum names; Start creates the map object
 * and then syncs region, areas and sections through StageModule; SetAreaContent loads the maps and
 * fills the panels. StageModule's nowRegion, nowArea and lastSection are the shared state that
 * every refresh reads and writes, and its IsShowOpenAreaAnima flag blocks taps while the unlock
 * animation plays.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using UnityEngine;
using UnityEngine.UI;

using com.teldatia.game.protobuf;

public class Area_UIView_OB : MainUIBase
{
    /// <summary>
    /// Region buttons, one per eRegionEleBtn name. Button i maps to the i-th region that
    /// GetRegionListByDifficulty returns for the current difficulty. Each button carries a Toggle
    /// plus BtnSelect, NewTip and LockSprite children, which the methods below look up.
    /// </summary>
    private GameObject[] mEleAreaBtn;   //區域
    /// <summary>
    /// Function buttons looked up in eAreaBtn name order, so an eAreaBtn value is its index in this
    /// array.
    /// </summary>
    private GameObject[] mFunctionBtn;  //功能按鈕
    /// <summary>
    /// Set in Start, not Awake. OnUpdateUI and every sync path read it, so they rely on Start
    /// having already run.
    /// </summary>
    private StageModule m_stageModule = null;
    /// <summary>
    /// Fetched from m_AreaList in SetAreaContent, so the previous and next area buttons only work
    /// after the first area load.
    /// </summary>
    private MapPathMoveManager mMapPathMoveManager = null;
    /// <summary>
    /// False until the first map load finishes. Until then, map-change callbacks are ignored, and
    /// the load callback runs UIInitEnd instead of hiding Loading.
    /// </summary>
    private bool m_isInitEnd = false;
    GameObject m_nowRegionBtn = null;
    /// <summary>
    /// Object created by CreateRTCamera in Start that holds the MapPathMoveManager. It is created
    /// outside this view's hierarchy, so both close paths destroy it explicitly.
    /// </summary>
    GameObject m_AreaList = null;
    Camera m_RT_StageCamera = null;
    /// <summary>
    /// Static, so it is shared by every instance. When true, the next OnUpdateUI re-fetches the
    /// last section and resyncs instead of redrawing from cached data. Awake and both close paths
    /// reset it, and SyncAreaByDifficulty clears it.
    /// </summary>
    public static bool IsNeedUpdate = false;
    /// <summary>
    /// Static request to open a section's ready screen on the next CheckNeedOpenNextSection. That
    /// method clears the flag whether or not it acted.
    /// </summary>
    public static bool IsNeedAutoOpenSection = false;
    /// <summary>
    /// Area to open on, passed in through OnCreateUISend; 0 or less means none. Start uses it to
    /// pick the region and SetAreaContent uses it to pick the map. SetAreaContent then resets it to
    /// -1, so later reloads fall back to the current or newest area.
    /// </summary>
    private int mDefAreaID = -1;
    GameObject m_ReturnGO = null;
    ScrollRect sectionScrollRect = null;
    private ScrollRect eleScrollRect = null;
    /// <summary>
    /// Both are replaced with fresh instances in Awake, which also fills in their GameObject
    /// references.
    /// </summary>
    private StepChestMember mProgressBar = new StepChestMember();
    private SectionInfoMember mSectionLevel = new SectionInfoMember();

    #region 子物件
    /// <summary> 關卡進度獎勵寶箱 </summary>
    public class StepChestMember
    {
        /// <summary>
        /// Only checked for null before acting. AreaChestClick also hides it and shows it again
        /// around the new-role screen.
        /// </summary>
        public GameObject thisUI = null; // 要控制是否刪除的UI
        public GameObject ChestGo = null;   //進度寶箱
        /// <summary>
        /// Indexed by eProgressBar value, because Awake builds it from the enum names with None and
        /// Max removed.
        /// </summary>
        public GameObject[] ChestInfoGos = null;   //進度寶箱info
        /// <summary>
        /// Three arrays, one per step chest, each indexed by eStepChest value. Entry i pairs with
        /// receiveStarReward[i] and with starCount1, starCount2 or starCount3.
        /// </summary>
        public List<GameObject[]> ChestStatusInfoGo = new List<GameObject[]>();   //進度寶箱狀態實體

        /// <summary> 關卡列表進度獎勵外箱 </summary>
        public enum eProgressBar
        {
            /// <summary>
            /// None and Max are dropped by EnumToStringArray, so DatabaseBar through Detail_Text
            /// map to array slots 0 to 6, and Max (7) equals the slot count.
            /// </summary>
            None = -1,
            DatabaseBar = 0,    // 進度條
            Step1_Chest,        // 進度寶箱1
            Setp2_Chest,        // 進度寶箱2
            Setp3_Chest,        // 進度寶箱3
            ScenesName_Text,    // 區域名稱
            Lock_Text,          // 鎖定描述
            Detail_Text,        // 區域描述

            Max,
        }

        /// <summary>
        /// Child order inside each step chest object. Step_Chest_Text (3) shows that chest's star
        /// threshold.
        /// </summary>
        public enum eStepChest
        {
            None = -1,
            Chest_lock = 0,      // 鎖定
            Chest_open_all,     // 可開啟
            Chest_empty,        // 已開啟
            Step_Chest_Text,    // X星可領取

            Max,
        }

        /// <summary>
        /// Redraws the progress panel for one area: the name and description, the lock message or
        /// description, the star fill bar, and one visible state child for each step chest. Returns
        /// early when the area or thisUI is null. Click handlers are added only when missing, so
        /// calling this again after each claim does not stack them.
        /// </summary>
        public void SetChestStatus(StageAreaData iAreaData)
        {
            if (iAreaData == null) { return; }
            if (thisUI == null) { return; }

            // 區域名稱
            if (ChestInfoGos.Length > eProgressBar.ScenesName_Text.GetHashCode() && ChestInfoGos[eProgressBar.ScenesName_Text.GetHashCode()] != null)
            {
                ChestInfoGos[eProgressBar.ScenesName_Text.GetHashCode()].GetComponent<Text>().text = iAreaData.areaName;
            }

            // 區域內容詳細
            if (ChestInfoGos.Length > eProgressBar.Detail_Text.GetHashCode() && ChestInfoGos[eProgressBar.Detail_Text.GetHashCode()] != null)
            {
                ChestInfoGos[eProgressBar.Detail_Text.GetHashCode()].GetComponent<Text>().text = iAreaData.areaDescribe;
            }

            // GetHashCode on an int-backed enum returns its numeric value, so these checks compare
            // slot indices. For example, Lock_Text is 5 and needs at least six looked-up objects.
            if (ChestInfoGos.Length > eProgressBar.Lock_Text.GetHashCode())
            {
                // A negative areaState marks a locked area. The message names the section whose ID
                // is one below the first section listed for this area, plus the area's unlockLV.
                // For example, if that first section has ID 1005, section 1004 is looked up; if
                // the lookup returns null, the lock text becomes an empty string.
                if (iAreaData.areaState < 0)
                {
                    int sectionId = -1; // 需要通關的劇情ID
                    sectionId = Singleton<StageModule>.Ins.GetAllSectionList()
                        .FirstOrDefault(section => section.areaID != null && section.areaID.areaID == iAreaData.areaID)
                        .sectionID - 1;
                    StageSectionData preSection = Singleton<StageModule>.Ins.GetSectionBySectionID(sectionId);
                    string need_Condition = string.Empty;
                    if (preSection != null)
                    {
                        string areaName = Singleton<StageModule>.Ins.GetSectionBySectionID(sectionId).areaID.areaName;
                        string sectionName = Singleton<StageModule>.Ins.GetSectionBySectionID(sectionId).sectionName;
                        need_Condition = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Stage.level_lock_detail), areaName + sectionName, iAreaData.unlockLV);
                    }
                    
                    if (ChestInfoGos[eProgressBar.Lock_Text.GetHashCode()] != null)
                        ChestInfoGos[eProgressBar.Lock_Text.GetHashCode()].GetComponent<Text>().text = need_Condition;
                    if (ChestInfoGos[eProgressBar.Lock_Text.GetHashCode()] != null)
                        ChestInfoGos[eProgressBar.Lock_Text.GetHashCode()].SetActive(true);
                    if (ChestInfoGos[eProgressBar.Detail_Text.GetHashCode()] != null)
                        ChestInfoGos[eProgressBar.Detail_Text.GetHashCode()].SetActive(false);
                }
                else
                {
                    // Unlocked areas show the description instead of the lock message.
                    if (ChestInfoGos[eProgressBar.Lock_Text.GetHashCode()] != null)
                        ChestInfoGos[eProgressBar.Lock_Text.GetHashCode()].SetActive(false);
                    if (ChestInfoGos[eProgressBar.Detail_Text.GetHashCode()] != null)
                        ChestInfoGos[eProgressBar.Detail_Text.GetHashCode()].SetActive(true);
                }
            }

            // 進度條
            float tValue = (float)iAreaData.allStar / (float)iAreaData.starCount3;
            // Fill is allStar divided by starCount3, the last chest's threshold, using float
            // division: 12 of 24 stars gives 0.5. A starCount3 of zero does not throw here; the
            // division yields Infinity or NaN.
            RPSUtility.UI.SetImageFillment(ChestInfoGos[eProgressBar.DatabaseBar.GetHashCode()].GetComponent<Image>(), tValue);

            // Relies on receiveStarReward holding an entry for every chest in ChestStatusInfoGo,
            // which Awake fills with three. Only the child whose state code matches the entry is
            // shown.
            for (int i = 0; i < ChestStatusInfoGo.Count; i++)
            {
                ChestStatusInfoGo[i][eStepChest.Chest_lock.GetHashCode()].SetActive(iAreaData.receiveStarReward[i] == StageModule.eMapRewardType.Lock.GetHashCode());   //開啟
                ChestStatusInfoGo[i][eStepChest.Chest_open_all.GetHashCode()].SetActive(iAreaData.receiveStarReward[i] == StageModule.eMapRewardType.CanReceive.GetHashCode());    //關閉
                ChestStatusInfoGo[i][eStepChest.Chest_empty.GetHashCode()].SetActive(iAreaData.receiveStarReward[i] == StageModule.eMapRewardType.EndReceive.GetHashCode());
                // Locked and claimable children both route to AreaChestClick with the chest index;
                // the claimed child gets no handler. Each handler is bound only once, so the index
                // captured at first binding stays.
                if (ChestStatusInfoGo[i][eStepChest.Chest_lock.GetHashCode()].GetComponent<BtnClickEvent>() == null)
                {
                    ChestStatusInfoGo[i][eStepChest.Chest_lock.GetHashCode()].AddComponent<BtnClickEvent>()
                        .SetBtnClick_CallWithCustomObj<int>(i, AreaChestClick);
                }

                if (ChestStatusInfoGo[i][eStepChest.Chest_open_all.GetHashCode()].GetComponent<BtnClickEvent>() == null)
                {
                    // Only the first chest's claimable handler is bound with the extra "10_14"
                    // argument.
                    if (i == 0)
                    {
                        ChestStatusInfoGo[i][eStepChest.Chest_open_all.GetHashCode()].AddComponent<BtnClickEvent>()
                            .SetBtnClick_CallWithCustomObj<int>(i, AreaChestClick, "10_14");
                    }
                    else
                    {
                        ChestStatusInfoGo[i][eStepChest.Chest_open_all.GetHashCode()].AddComponent<BtnClickEvent>()
                            .SetBtnClick_CallWithCustomObj<int>(i, AreaChestClick);
                    }
                }

                // Threshold label: chest 0 shows starCount1, chest 1 shows starCount2, and any
                // later index shows starCount3.
                int tStarCount = 0;
                if (i == 0)
                {
                    tStarCount = iAreaData.starCount1;
                }
                else if (i == 1)
                {
                    tStarCount = iAreaData.starCount2;
                }
                else
                {
                    tStarCount = iAreaData.starCount3;
                }
                ChestStatusInfoGo[i][eStepChest.Step_Chest_Text.GetHashCode()].GetComponent<Text>().text = tStarCount.ToString();
            }
        }

        /// <summary>
        /// Handles a tap on a step chest and ignores taps while the area-unlock animation runs. It
        /// reads the area from StageModule.nowArea, not from the panel, so nowArea must be the area
        /// on display.
        /// </summary>
        public void AreaChestClick(bool iStatus, int iNum)
        {
            if (Singleton<StageModule>.Ins.IsShowOpenAreaAnima)
            {
                return;
            }
            if (thisUI == null) { return; }
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
            StageAreaData _area = Singleton<StageModule>.Ins.nowArea;
            // Chest indices outside receiveStarReward are ignored.
            if (iNum >= _area.receiveStarReward.Count)
            {
                return;
            }
            List<StageRewardData> _rewardList = new List<StageRewardData>();

            // Chests 0, 1 and 2 use rewardData1, rewardData2 and rewardData3; any other index
            // keeps the empty list.
            switch (iNum)
            {
                case 0:
                    _rewardList = _area.rewardData1;
                    break;
                case 1:
                    _rewardList = _area.rewardData2;
                    break;
                case 2:
                    _rewardList = _area.rewardData3;
                    break;
            }
            com.teldatia.game.protobuf.GetObjClass getObjClass = RPSUtility.Convert.ToGetObjClass(_rewardList);

            // No.4：確認完成任務
            if (_area.receiveStarReward[iNum] == StageModule.eMapRewardType.CanReceive.GetHashCode())
            {
                string title = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_box);
                string context = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_box_open);

                Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialogWithIconList(title, context, getObjClass, () =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(true);
                    // 領取星數成就
                    Action<ReceiveStarRewardRes> act = iRes =>
                    {
                        // Posting a message to the active Area_UIView_OB reaches OnUIMessage,
                        // which recomputes the region red dots.
                        Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Area_UIView_OB>();

                        // Redraws from nowArea, relying on SyncReceiveStarReward having updated
                        // that object's chest states.
                        SetChestStatus(Singleton<StageModule>.Ins.nowArea);
                        Singleton<LoadingViewModule>.Ins.Loading(false);
                        com.teldatia.game.protobuf.GetObjClass _mergeGetObjToOne
                            = RPSUtility.Convert.GetObjClassMany_to_One(iRes.rewardList);

                        // When the reward includes roles, new or repeated, broadcasts are paused
                        // and this UI is hidden while the new-role screen plays. Its close
                        // callback shows this UI again and then the item frame; broadcasts resume
                        // when that frame closes. Otherwise only the item frame is shown.
                        if ((_mergeGetObjToOne.roleList != null && _mergeGetObjToOne.roleList.Count > 0)
                            || iRes.repeatRoleID.Count > 0)
                        {

                            Singleton<BroadcastResNetWorkModule>.Ins.IsShowBroadcast = false;

                            if (thisUI != null)
                            {
                                thisUI.SetActive(false);
                            }

                            Singleton<GlobalUIModule>.Ins.Congradulate_GetNewRole(
                                iRes.rewardList, iRes.repeatRoleID, (List<bool> iLzt_ItemFrameHighlight) =>
                                {
                                    if (thisUI != null)
                                    {
                                        thisUI.SetActive(true);
                                    }

                                    Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(_mergeGetObjToOne, false,
                                        () => { Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast(); }, iLzt_ItemFrameHighlight, GlobalUIModule.eCongratutualType.StageBox);
                                });

                        }
                        else
                        {
                            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(
                                RPSUtility.Convert.GetObjClassMany_to_One(iRes.rewardList), true, null);
                        }
                    };

                    Singleton<StageModule>.Ins.SyncReceiveStarReward(_area.areaID, iNum, false, act);
                });
            }
            else if (_area.receiveStarReward[iNum] == StageModule.eMapRewardType.Lock.GetHashCode())
            {
                // Locked chest: shows what it would give, with the not-enough-stars message. A
                // claimed chest only logs.
                string title = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_box_item);
                string context = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_no_star_no_receive);
                Singleton<GlobalUIModule>.Ins.OneBtnOK_TextDialogWithIconList(title, context, getObjClass, null);

            }
            else
            {
                Debug.Log("已經領取了喔~!!");
            }
        }
    }
    /// <summary> 關卡區域等級資訊 </summary>
    public class SectionInfoMember
    {
        /// <summary>
        /// Names of the section slot objects under Section. Awake builds SectionGo from them, so
        /// there are nine slots, with Level_01 at index 0.
        /// </summary>
        public enum eLevelBtn
        {
            None = -1,
            Level_01 = 0,   // 第一關
            Level_02,       // 第二關
            Level_03,       // 第三關
            Level_04,       // 第四關
            Level_05,       // 第五關
            Level_06,       // 第六關
            Level_07,       // 第七關
            Level_08,       // 第八關
            Level_09,       // 第九關

            Max
        }

        // 關卡區域等級項目
        public enum eLevelItemIcon
        {
            None = -1,
            Item_01 = 0,    // Item1
            Item_02,        // Item2
            Item_03,        // Item3
            Item_04,        // Item4
            Item_05,        // Item5
            Item_06,        // Item6
            Item_07,        // Item7
            Item_08,        // Item8
            Item_09,        // Item9

            Max,
        }

        // 關卡區域等級資訊
        public enum eSectionInfo
        {
            /// <summary>
            /// Slot-child order; each SectionInfoGos entry is indexed by these values. Star_1_Light
            /// to Star_3_Light are consecutive (6, 7, 8), which SetStarStatus relies on when it
            /// adds the star index to Star_1_Light.
            /// </summary>
            None = -1,
            Level = 0,  // 等級顯示
            New = 1,    // New圖示
            TagArrow,   // 箭頭
            Lock,       // 上鎖
            Boss,       // Boss圖示
            Story,      // 劇情圖示
            Star_1_Light,   // 星星1亮
            Star_2_Light,   // 星星2亮
            Star_3_Light,   // 星星3亮
            ItemRoot,       // 固定掉落的物品
            Box,            //寶箱
            Chest_lock,      // 寶箱 - 上鎖
            Chest_open_all,  // 寶箱 - 開啟
            Chest_empty,     // 寶箱 - 空的
            Touch,           // 點擊

            Max,
        }

        /// <summary>
        /// One object per slot, shown only when the area has a section for that slot.
        /// </summary>
        public GameObject[] SectionGo = null;   // Map Object
        public GameObject[] SectionItemGo = null;   // Item在Map上的Go
        /// <summary>
        /// Holds children named Icon_Root and Complete, which SetCompleteGo drives.
        /// </summary>
        public GameObject SectionCompleteItemGo = null; // 完成關卡的獎勵Root

        /// <summary>
        /// Per slot, the children named by eSectionInfo; read through GetSectionInfos.
        /// </summary>
        public List<GameObject[]> SectionInfoGos = null; // Info Object
        /// <summary>
        /// Last drop ID drawn in each slot, sized to the slot count in Awake. SetDropItem compares
        /// against it to decide between rebuilding the icon and only updating its counter.
        /// </summary>
        public int[] SectionDropItemIDs = null; // 產ID以檢查更新

        /// <summary>
        /// One callback shared by all slots. Each SetSectionClick call overwrites it, so the last
        /// value passed wins.
        /// </summary>
        System.Action sectionClickCallback = null; // 以檢查更新

        /// <summary>
        /// Redraws every slot for an area. Slots past the area's section count are hidden. The rest
        /// get lock, boss, story, NEW, arrow, chest, stars, drop item and touch handler, and are
        /// then shown. iNewSection and iLastSection are section IDs that get the NEW mark and the
        /// arrow. Afterwards the completion reward panel shows the last slot whose sectionBubbleTip
        /// is positive, or is hidden when there is none.
        /// </summary>
        public void SetUI_SectionStatus(StageAreaData iAreaData, int iNewSection = -1, int iLastSection = -1, Action iBtnClick = null)
        {
            if (iAreaData == null) { return; }
            List<StageSectionData> tSectionDatas = Singleton<StageModule>.Ins.GetSectionListByAreaID(iAreaData.areaID);

            int tNeedShowComplete = -1;

            for (int i = 0; i < SectionGo.Length; i++)
            {
                if (i >= tSectionDatas.Count)
                {
                    SectionGo[i].SetActive(false);
                    continue;
                }

                // A sectionState of 1 or less turns the Lock child on, because SetSectionStatus
                // feeds this flag to Lock. A sectionIcon of 1 or more shows the boss mark.
                bool tIsOpen = tSectionDatas[i].sectionState <= 1;  // 是否關卡解鎖
                bool tIsBoss = tSectionDatas[i].sectionIcon >= 1;  // 是否為boss
                // The story mark is hidden only when both movie IDs contain "-1"; if either holds
                // anything else, the mark is shown.
                bool tIsStory = !(tSectionDatas[i].beforeMovieID.Contains("-1") && tSectionDatas[i].afterMovieID.Contains("-1")); // 設置劇情icon顯示

                SetSectionStatus(i, tIsOpen, tIsBoss, tIsStory);
                //============================================
                SetNewStatus(i, iNewSection == tSectionDatas[i].sectionID);
                //============================================
                SetArrowStatus(i, iLastSection == tSectionDatas[i].sectionID);
                //============================================
                SetBoxStatus(i, tSectionDatas[i]);
                //============================================
                SetStarStatus(i, tSectionDatas[i].starCount); // 星星狀況
                //============================================
                SetDropItem(i, tSectionDatas[i].chgToObjID, tSectionDatas[i]);
                //============================================
                SetSectionClick(i, tSectionDatas[i].sectionID, iBtnClick);
                // Later slots overwrite earlier ones, so the highest index with a bubble tip is
                // the one shown.
                if (tSectionDatas[i].sectionBubbleTip > 0)
                {
                    tNeedShowComplete = i;
                }
                //============================================
                SectionGo[i].SetActive(true);

            }

            if (tNeedShowComplete >= 0)
                SetCompleteGo(tNeedShowComplete, tSectionDatas[tNeedShowComplete]);
            else
                SetCompleteGo(tNeedShowComplete, null);
        }

        /// <summary>
        /// Redraws one slot in the current area after a bonus claim. Unlike SetUI_SectionStatus, it
        /// passes false for the story mark and leaves the touch handler as it was. It only touches
        /// the completion panel when this section has a bubble tip.
        /// </summary>
        public void ResetTargetIndexSectionStatus(int iNum, int iNewSection = -1, int iLastSection = -1)
        {
            List<StageSectionData> _sectionDatas = Singleton<StageModule>.Ins.GetSectionListByAreaID(Singleton<StageModule>.Ins.nowArea.areaID);
            if (_sectionDatas == null) { return; }
            if (iNum > _sectionDatas.Count) { return; }
            SetSectionStatus(iNum, _sectionDatas[iNum].sectionState <= 1,
                _sectionDatas[iNum].sectionIcon >= 1, false);
            //============================================
            SetNewStatus(iNum, iNewSection == _sectionDatas[iNum].sectionID);
            //============================================
            SetArrowStatus(iNum, iLastSection == _sectionDatas[iNum].sectionID);
            //============================================
            SetBoxStatus(iNum, _sectionDatas[iNum]);
            //============================================
            SetStarStatus(iNum, _sectionDatas[iNum].starCount);
            //============================================
            SetDropItem(iNum, _sectionDatas[iNum].chgToObjID, _sectionDatas[iNum]);
            //============================================
            SectionGo[iNum].SetActive(true);

            if (_sectionDatas[iNum].sectionBubbleTip > 0)
            {
                SetCompleteGo(iNum, _sectionDatas[iNum]);
            }

        }

        /// <summary>
        /// Lights star i when iStarStatus[i] is 1. For example, [1, 1, 0] lights Star_1 and Star_2
        /// and turns Star_3 off. Only as many stars as the list holds are touched.
        /// </summary>
        public void SetStarStatus(int iSectionIndex, List<int> iStarStatus)
        {
            GameObject[] _infoGos = GetSectionInfos(iSectionIndex);
            for (int i = 0; i < iStarStatus.Count; i++)
            {
                _infoGos[eSectionInfo.Star_1_Light.GetHashCode() + i].SetActive(iStarStatus[i] == 1);
            }
        }

        /// <summary>
        /// Shows one of the three chest children based on mapBonusState, or none when the state is
        /// None. Locked and claimable children open SectionChestClick, while the claimed child
        /// opens the section itself through OnSectionClick. Handlers are added only when missing,
        /// so the extra "10-13" argument is attached only if the chest was claimable when first
        /// bound.
        /// </summary>
        void SetBoxStatus(int iSectionIndex, StageSectionData iSectionData)
        {
            StageModule.eMapRewardType tState = (StageModule.eMapRewardType)iSectionData.mapBonusState;
            GameObject[] _infoGos = GetSectionInfos(iSectionIndex);
            if (tState == StageModule.eMapRewardType.None) // 等於無獎勵
            {
                _infoGos[eSectionInfo.Chest_open_all.GetHashCode()].SetActive(false);   //開啟
                _infoGos[eSectionInfo.Chest_lock.GetHashCode()].SetActive(false);    //關閉
                _infoGos[eSectionInfo.Chest_empty.GetHashCode()].SetActive(false);
            }
            else
            {
                _infoGos[eSectionInfo.Chest_open_all.GetHashCode()].SetActive(tState == StageModule.eMapRewardType.CanReceive);   //開啟
                _infoGos[eSectionInfo.Chest_lock.GetHashCode()].SetActive(tState == StageModule.eMapRewardType.Lock);    //關閉
                _infoGos[eSectionInfo.Chest_empty.GetHashCode()].SetActive(tState == StageModule.eMapRewardType.EndReceive);

                if (_infoGos[eSectionInfo.Chest_open_all.GetHashCode()].GetComponent<BtnClickEvent>() == null)
                {
                    if (tState == StageModule.eMapRewardType.CanReceive)
                    {
                        _infoGos[eSectionInfo.Chest_open_all.GetHashCode()].AddComponent<BtnClickEvent>()
                            .SetBtnClick_CallWithCustomObj<int>(iSectionIndex, SectionChestClick, "10-13");
                    }
                    else
                    {
                        _infoGos[eSectionInfo.Chest_open_all.GetHashCode()].AddComponent<BtnClickEvent>()
                            .SetBtnClick_CallWithCustomObj<int>(iSectionIndex, SectionChestClick);
                    }
                }

                if (_infoGos[eSectionInfo.Chest_lock.GetHashCode()].GetComponent<BtnClickEvent>() == null)
                {
                    _infoGos[eSectionInfo.Chest_lock.GetHashCode()].AddComponent<BtnClickEvent>()
                        .SetBtnClick_CallWithCustomObj<int>(iSectionIndex, SectionChestClick);
                }

                if (_infoGos[eSectionInfo.Chest_empty.GetHashCode()].GetComponent<BtnClickEvent>() == null)
                {
                    _infoGos[eSectionInfo.Chest_empty.GetHashCode()].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(
                        iSectionIndex, OnSectionClick);
                }
            }
        }

        /// <summary>
        /// Handles a tap on a per-section bonus chest, using the section at iNum in the current
        /// area's list. A claimable bonus asks for confirmation, claims through SyncReceiveMapBonus
        /// and redraws just that slot. A locked bonus shows its reward with the not-cleared
        /// message; a claimed one only logs. Taps are ignored while the unlock animation runs.
        /// </summary>
        void SectionChestClick(bool iStatus, int iNum)
        {
            if (Singleton<StageModule>.Ins.IsShowOpenAreaAnima)
            {
                return;
            }
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
            StageAreaData _area = Singleton<StageModule>.Ins.nowArea;
            StageSectionData _sectionData = Singleton<StageModule>.Ins.GetSectionListByAreaID(_area.areaID)[iNum];
            com.teldatia.game.protobuf.GetObjClass getObjClass = RPSUtility.Convert.ToGetObjClass(_sectionData.mapBonus);

            // No.4：確認完成任務
            if (_sectionData.mapBonusState == StageModule.eMapRewardType.CanReceive.GetHashCode())
            {
                string title = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_box);
                string context = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_box_open);

                Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialogWithIconList(title, context, getObjClass, () =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(true);
                    // 領取關卡獎勵
                    Action<com.teldatia.game.protobuf.ReceiveMapBonusRes> act = iRes =>
                    {
                        // Reaches OnUIMessage so region red dots follow the claim; the slot redraw
                        // uses StageModule's current NEW section ID and last section ID.
                        Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Area_UIView_OB>();

                        // 刷新節點與關卡裡星星的數量
                        ResetTargetIndexSectionStatus(iNum, Singleton<StageModule>.Ins.NeedShowNewID, Singleton<StageModule>.Ins.lastSection.sectionID);

                        Singleton<LoadingViewModule>.Ins.Loading(false);
                    };

                    Singleton<StageModule>.Ins.SyncReceiveMapBonus(_sectionData.sectionID, true, act);
                });
            }
            else if (_sectionData.mapBonusState == StageModule.eMapRewardType.Lock.GetHashCode())
            {
                string title = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_box_item);
                string context = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_no_pass_no_receive);
                Singleton<GlobalUIModule>.Ins.OneBtnOK_TextDialogWithIconList(title, context, getObjClass, null);
            }
            else
            {
                Debug.Log("已經領取過了喔~!!");
            }
        }


        /// <summary>
        /// Keeps the ItemRoot icon in step with the section's drop ID. An ID of 0 or less empties
        /// the root. The same ID as last time only refreshes the limit counter on the existing
        /// icon, while a new ID destroys the old children and requests a new icon. The ID is cached
        /// at the end for the next comparison.
        /// </summary>
        void SetDropItem(int iSectionIndex, int iID, StageSectionData iSectionData)
        {
            GameObject[] _infoGos = GetSectionInfos(iSectionIndex);

            if (iID <= 0)
            {
                if (_infoGos[eSectionInfo.ItemRoot.GetHashCode()].transform.childCount > 0)
                {
                    // Object.Destroy takes effect only after the current update, so childCount and
                    // GetChild indices stay stable while this loop runs.
                    for (int i = 0; i < _infoGos[eSectionInfo.ItemRoot.GetHashCode()].transform.childCount; i++)
                    {
                        Destroy(_infoGos[eSectionInfo.ItemRoot.GetHashCode()].transform.GetChild(i).gameObject);
                    }
                }
            }
            else
            {
                int _setID = -1;
                bool _checkDrop = false;
                if (iSectionIndex >= SectionDropItemIDs.Length) { _checkDrop = true; }
                else
                {
                    _setID = SectionDropItemIDs[iSectionIndex];
                    if (_setID == iID)
                    {
                        // The counter is the fraction phrase formatted with the remaining and
                        // maximum counts; for example, lastLimitItemCount 2 and limitItemMax 5
                        // fill it with 2 and 5. A remaining count of 0 turns on the zero_Bg
                        // overlay for items, or Dark for equipment. With limitItemMax of 0, the
                        // icon is left untouched.
                        if (iSectionData.limitItemMax > 0)
                        {
                            if (_infoGos[eSectionInfo.ItemRoot.GetHashCode()].transform.childCount > 0)
                            {
                                for (int i = 0; i < _infoGos[eSectionInfo.ItemRoot.GetHashCode()].transform.childCount; i++)
                                {
                                    if (_infoGos[eSectionInfo.ItemRoot.GetHashCode()].transform.GetChild(i).gameObject.GetComponent<ItemIcon>() != null)
                                    {
                                        string tMaxCountStr = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.fraction);
                                        ItemIcon tItemIcon = _infoGos[eSectionInfo.ItemRoot.GetHashCode()].transform.GetChild(i).gameObject.GetComponent<ItemIcon>();
                                        tItemIcon.transform.Find("zero_Bg").gameObject.SetActive(iSectionData.lastLimitItemCount == 0);
                                        tItemIcon.transform.Find("CustomStr").GetComponent<Text>().text = string.Format(tMaxCountStr, iSectionData.lastLimitItemCount, iSectionData.limitItemMax);
                                    }
                                    else if (_infoGos[eSectionInfo.ItemRoot.GetHashCode()].transform.GetChild(i).gameObject.GetComponent<EquipIcon>() != null)
                                    {
                                        string tMaxCountStr = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.fraction);
                                        EquipIcon tEquipIcon = _infoGos[eSectionInfo.ItemRoot.GetHashCode()].transform.GetChild(i).gameObject.GetComponent<EquipIcon>();
                                        tEquipIcon.transform.Find("Dark").gameObject.SetActive(iSectionData.lastLimitItemCount == 0);
                                        tEquipIcon.transform.Find("CustomStr").gameObject.SetActive(true);
                                        tEquipIcon.transform.Find("CustomStr").GetComponent<Text>().text = string.Format(tMaxCountStr, iSectionData.lastLimitItemCount, iSectionData.limitItemMax);
                                    }
                                }
                            }
                        }
                        // The cached ID already matches, so skipping the store below changes
                        // nothing.
                        return;
                    }
                    _checkDrop = true;
                }

                if (_checkDrop)
                {
                    if (_infoGos[eSectionInfo.ItemRoot.GetHashCode()].transform.childCount > 0)
                    {
                        for (int i = 0; i < _infoGos[eSectionInfo.ItemRoot.GetHashCode()].transform.childCount; i++)
                        {
                            Destroy(_infoGos[eSectionInfo.ItemRoot.GetHashCode()].transform.GetChild(i).gameObject);
                        }
                    }
                    // Requested with iIsFinalItem false, so the limit counter is applied and item
                    // icons get a tap handler for this slot.
                    AddGlobalIcon(iID, _infoGos[eSectionInfo.ItemRoot.GetHashCode()], iSectionData, false, iSectionIndex);
                }
            }
            SectionDropItemIDs[iSectionIndex] = iID;
        }

        /// <summary>
        /// Picks the icon type from the ID's category (item, equipment, gem, main role or costume),
        /// requests it from GlobalIconModule and parents the result under iRoot in the callback.
        /// Gems produce nothing, and an unknown category only logs a warning. iIsFinalItem marks
        /// the completion reward, which skips the limit counter.
        /// </summary>
        void AddGlobalIcon(int iID, GameObject iRoot, StageSectionData iSectionData, bool iIsFinalItem = false, int iSectionIndex = -1)
        {
            if (iID.IsItem())
            {
                Item tItem = new Item(iID, 0);
                Singleton<GlobalIconModule>.Ins.GetItemIcon(tItem, (Item iItem, ItemIcon iItemIcon) =>
                {
                    if (iIsFinalItem)
                    {
                        Debug.Log("最終獎勵~!!");
                    }
                    else if (iSectionData.limitItemMax > 0)
                    {
                        string tMaxCountStr = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.fraction);
                        iItemIcon.transform.Find("zero_Bg").gameObject.SetActive(iSectionData.lastLimitItemCount == 0);
                        iItemIcon.transform.Find("CustomStr").GetComponent<Text>().text = string.Format(tMaxCountStr, iSectionData.lastLimitItemCount, iSectionData.limitItemMax);
                    }

                    // Item icons route taps to OnSectionClick with iSectionIndex. The handler is
                    // added only if the icon has none yet.
                    BtnClickEvent tBtnClickEvent = iItemIcon.gameObject.GetComponent<BtnClickEvent>();
                    if (tBtnClickEvent == null)
                    {
                        tBtnClickEvent = iItemIcon.gameObject.AddComponent<BtnClickEvent>();
                        tBtnClickEvent.SetBtnClick_CallWithCustomObj<int>(iSectionIndex, OnSectionClick);
                    }
                    Utility.AddChild_OnlyMe(iItemIcon.gameObject, iRoot);
                });
            }
            else if (iID.IsEquip())
            {
                // Equipment icons get the counter but no tap handler, and are built with a count
                // of 1, where items use 0.
                Equip tEquip = new Equip(iID, 1);
                Singleton<GlobalIconModule>.Ins.GetEquipIcon(tEquip, (Equip iEquip, EquipIcon iEquipIcon) =>
                {
                    if (iIsFinalItem)
                    {
                        Debug.Log("最終獎勵~!!");
                    }
                    else if (iSectionData.limitItemMax > 0)
                    {
                        string tMaxCountStr = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.fraction);
                        iEquipIcon.transform.Find("Dark").gameObject.SetActive(iSectionData.lastLimitItemCount == 0);
                        iEquipIcon.transform.Find("CustomStr").gameObject.SetActive(true);
                        iEquipIcon.transform.Find("CustomStr").GetComponent<Text>().text = string.Format(tMaxCountStr, iSectionData.lastLimitItemCount, iSectionData.limitItemMax);
                    }

                    Utility.AddChild_OnlyMe(iEquipIcon.gameObject, iRoot);
                });
            }
            else if (iID.IsGem())
            {
            }
            else if (iID.IsRoleMain())
            {
                // Role icons are set to their non-clickable form before being parented.
                RoleMain _saveRole = new RoleMain(iID);
                Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(_saveRole, (RoleMain iRoleMain, RoleMainIcon iRoleMainIcon) =>
                {
                    iRoleMainIcon.SetIconType_Role(false); //不能點
                    Utility.AddChild_OnlyMe(iRoleMainIcon.gameObject, iRoot);
                });
            }
            else if (iID.IsCostumes())
            {
                // Costume icons are built in the owned state.
                Singleton<GlobalIconModule>.Ins.GetCostumeIcon(new Costume(iID, 0, eCostumeState.have), (Costume iCostume, CostumeIcon iCostumeIcon) =>
                {
                    Utility.AddChild_OnlyMe(iCostumeIcon.gameObject, iRoot);
                });
            }
            else
            {
                Debug.LogWarning("It cant handle for setting id : " + iID);
            }
        }

        public void SetNewStatus(int iSectionIndex, bool iStatus)
        {
            GameObject[] _infoGos = GetSectionInfos(iSectionIndex);
            _infoGos[eSectionInfo.New.GetHashCode()].SetActive(iStatus);
        }

        public void SetArrowStatus(int iSectionIndex, bool iStatus)
        {
            GameObject[] _infoGos = GetSectionInfos(iSectionIndex);
            _infoGos[eSectionInfo.TagArrow.GetHashCode()].SetActive(iStatus);
        }

        /// <summary>
        /// iStatus drives the Lock child, so true shows the lock object.
        /// </summary>
        public void SetSectionStatus(int iSectionIndex, bool iStatus, bool iIsBoss = false, bool iIsStory = false)
        {
            GameObject[] _infoGos = GetSectionInfos(iSectionIndex);
            _infoGos[eSectionInfo.Lock.GetHashCode()].SetActive(iStatus);
            _infoGos[eSectionInfo.Boss.GetHashCode()].SetActive(iIsBoss);
            _infoGos[eSectionInfo.Story.GetHashCode()].SetActive(iIsStory);
        }

        /// <summary>
        /// With a valid index and section, this adds the icon for the first mapBonus entry under
        /// the child named Icon_Root as a final item and shows the panel. It shows the Complete
        /// child only when the bonus is already claimed. Otherwise the whole panel is hidden.
        /// mapBonus must hold at least one entry here.
        /// </summary>
        public void SetCompleteGo(int iNeedShowNum, StageSectionData _sectionDatas)
        {
            if (iNeedShowNum >= 0 && _sectionDatas != null)
            {
                StageModule.eMapRewardType tState = (StageModule.eMapRewardType)_sectionDatas.mapBonusState;

                for (int i = 0; i < SectionCompleteItemGo.transform.childCount; i++)
                {
                    if (SectionCompleteItemGo.transform.GetChild(i).name == "Icon_Root")
                    {
                        GameObject tGo = SectionCompleteItemGo.transform.GetChild(i).gameObject;
                        AddGlobalIcon(_sectionDatas.mapBonus[0].chgToObjID, tGo, _sectionDatas, true, -1);
                        SectionCompleteItemGo.SetActive(true);
                    }

                    if (SectionCompleteItemGo.transform.GetChild(i).name == "Complete")
                    {
                        SectionCompleteItemGo.transform.GetChild(i).gameObject.SetActive(tState == StageModule.eMapRewardType.EndReceive);
                    }
                }
            }
            else
            {
                SectionCompleteItemGo.SetActive(false);
            }
        }

        /// <summary>
        /// Unlike the chest handlers, the touch handler is rebound on every call, so it always
        /// points at the current slot index. A few fixed section IDs also get a fixed InputID
        /// string on that handler.
        /// </summary>
        void SetSectionClick(int iSectionIndex, int sectionID, System.Action iBtnClick)
        {
            sectionClickCallback = iBtnClick; // 這是舊寫法，沒徹底清除，但為了排除選道具情境的欠刪除問題，拉出來另外管理，避免混淆

            GameObject[] tSectionInfos = GetSectionInfos(iSectionIndex);
            BtnClickEvent tClickEvent = null;
            tClickEvent = tSectionInfos[eSectionInfo.Touch.GetHashCode()].GetComponent<BtnClickEvent>();
            if (tClickEvent == null)
            {
                tClickEvent = tSectionInfos[eSectionInfo.Touch.GetHashCode()].AddComponent<BtnClickEvent>();
            }
            tClickEvent.SetBtnClick_CallWithCustomObj<int>(iSectionIndex, OnSectionClick);

            // 如果是普通難度第一關
            if (sectionID == 102000001)
            {
                tClickEvent.GetComponent<BtnClickEvent>().InputID = "10_02";
            }

            // 如果是普通難度第二關
            if (sectionID == 102000002)
            {
                tClickEvent.GetComponent<BtnClickEvent>().InputID = "10_10";
            }

            // 如果是困難難度
            if (sectionID == 102000003)
            {
                tClickEvent.GetComponent<BtnClickEvent>().InputID = "10_11";
            }

            if (sectionID == 102000004)
            {
                tClickEvent.GetComponent<BtnClickEvent>().InputID = "10_12";
            }

            // ※如果是第一個地圖第三個關卡
            if (sectionID == 102000013)
            {
                tClickEvent.GetComponent<BtnClickEvent>().InputID = "10_17";
            }
        }

        /// <summary>
        /// Opens the ready screen for slot iNum of the current area. Tapping the section marked NEW
        /// first clears that mark in StageModule and on the slot. The shared callback runs before
        /// the ready screen opens; from the area view, it disables map dragging.
        /// </summary>
        void OnSectionClick(bool iStatus, int iNum)
        {
            if (Singleton<StageModule>.Ins.IsShowOpenAreaAnima)
            {
                return;
            }
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

            List<StageSectionData> _sectionDatas = Singleton<StageModule>.Ins.GetSectionListByAreaID(Singleton<StageModule>.Ins.nowArea.areaID);
            StageSectionData _sectionData = _sectionDatas[iNum];
            if (_sectionData != null)
            {
                if (_sectionData.sectionID == Singleton<StageModule>.Ins.NeedShowNewID)
                {
                    Singleton<StageModule>.Ins.ResetNewSectionID();
                    SetNewStatus(iNum, false); //確認是NEW
                }

                if (sectionClickCallback != null)
                {
                    sectionClickCallback();
                }
                Singleton<StageModule>.Ins.OpenSectionReadyUI(_sectionDatas[iNum]);
            }
        }

        /// <summary>
        /// Returns null, with an error log, for an index at or past the slot count.
        /// </summary>
        GameObject[] GetSectionInfos(int iSectionIndex)
        {
            if (iSectionIndex >= SectionInfoGos.Count)
            {
                Debug.LogError("超過索引範圍~!!");
                return null;
            }
            GameObject[] tGos = SectionInfoGos[iSectionIndex];
            return tGos;
        }
    }

    #endregion
    #region 關卡介面的基本物件配置
    /// <summary>
    /// Names of the function buttons. Their order fixes the indices in mFunctionBtn, which Start
    /// uses directly: 0 to 4 are Bottom_Easy through Tip_Btn.
    /// </summary>
    private enum eAreaBtn
    {
        None = -1,

        Bottom_Easy = 0,
        Bottom_Normal,
        Bottom_Hard,
        Botton_NewsSection,
        Tip_Btn,

        PreArea_btn,    // 上一個場景
        NextArea_btn,  // 下一個場景
        Button_StageRule,
        Max
    }

    /// <summary>
    /// Region button names. Btn_Wind is 0 because it follows None = -1.
    /// </summary>
    private enum eRegionEleBtn
    {
        None = -1,
        Btn_Wind,
        Btn_Stone,
        Btn_Water,
        Btn_Fire,
        Btn_Mech,
        Btn_Light,
        Btn_Dark,

        Max
    }
    #endregion

    #region Unity流程
    /// <summary>
    /// Only an int first argument is taken, as the area to open on.
    /// </summary>
    public override void OnCreateUISend(params object[] iObject)
    {
        if (iObject.Length > 0 && iObject[0] is int)
        {
            mDefAreaID = (int)iObject[0];
        }
    }

    /// <summary>
    /// Runs when the view becomes current again. With no resync request and no newly opened area,
    /// it redraws from cached data: it finds nowArea's index in the region, redraws its sections
    /// and chest bar, handles any pending auto-open and re-enables dragging. Otherwise it
    /// re-fetches the last section and resyncs the region without jumping to the newest area.
    /// </summary>
    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);

        // 判斷若當前難度難度狀態相同時，不刷新區域與關卡資訊
        if (!IsNeedUpdate && !Singleton<StageModule>.Ins.IsOpenNewArea)
        {
            // 依照區域取得內容 - 取NowArea內容刷新區域與關卡進度  
            List<StageAreaData> _areaDatas = m_stageModule.GetAreaListByRegionID(m_stageModule.nowRegion.regionID);
            // If nowArea is not in the current region, no panel is redrawn here.
            for (int i = 0; i < _areaDatas.Count; i++)
            {
                if (_areaDatas[i].areaID == m_stageModule.nowArea.areaID)
                {
                    SetAreaSectionDisplay(i);
                    mProgressBar.SetChestStatus(Singleton<StageModule>.Ins.nowArea);
                    break;
                }
            }
            CheckNeedOpenNextSection();
            SetEnableDrage(true);
        }
        else
        {
            Singleton<LoadingViewModule>.Ins.Loading(true);
            m_stageModule.SyncGetLastSection(() =>
            {
                SyncAreaByDifficulty(m_stageModule.nowRegion.regionID, false);
                SetEnableDrage(true);
            });
        }
    }

    /// <summary>
    /// Clears both static flags so a later instance starts without old requests. The separate map
    /// object is destroyed at once, while the view itself is destroyed only after the dismiss
    /// animation.
    /// </summary>
    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
        IsNeedUpdate = false;
        IsNeedAutoOpenSection = false;
        GameObject.Destroy(m_AreaList);
        OnUIDismiss(() =>
        {
            DesrtoyUIView_MySelf();
        });
    }

    /// <summary>
    /// Any UI message sent to this view only recomputes the region red dots.
    /// </summary>
    public override void OnUIMessage(params object[] iObject)
    {
        CheckAreaBtnRedDot();
    }

    /// <summary>
    /// 可直接關閉UI的方法，不再判斷當時的UIList
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        IsNeedUpdate = false;
        IsNeedAutoOpenSection = false;
        // Same cleanup as OnEscKeyCalled, but with no sound and no dismiss animation.
        UnityEngine.Object.Destroy(m_AreaList);
        UnityEngine.Object.Destroy(gameObject);
    }
    #endregion

    #region 方法
    /// <summary>
    /// Returns the enum names except None and Max, compared without regard to case. Enum.GetNames
    /// orders names by underlying value, so position i in the result is the member with value i.
    /// That is what lets the GetGOs results be indexed by enum value.
    /// </summary>
    private string[] EnumToStringArray<T>()
    {
        List<string> _lzt = new List<string>();

        foreach (var item in Enum.GetNames(typeof(T)))
        {
            if (item == null) { continue; } // 跳過空值

            string _temp = item.ToString().ToLower();
            if (_temp != "none" && _temp != "max")
            {
                _lzt.Add(item.ToString());
            }
        }

        return _lzt.ToArray();
    }

    /// <summary>
    /// Resolves every child object by enum name, wires the buttons and the return button, and
    /// resets state. No StageModule area data is read here; that waits for Start.
    /// </summary>
    private void Awake()
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);
        m_isInitEnd = false;
        IsNeedUpdate = false;
        IsNeedAutoOpenSection = false;

        // 區域Button的初始化
        GameObject _eleRootGo = GetGO("EleBtn");
        mEleAreaBtn = GetGOs(_eleRootGo.transform, EnumToStringArray<eRegionEleBtn>());
        eleScrollRect = GetGO(_eleRootGo.transform, "EleBtnView").GetComponent<ScrollRect>();

        // 功能Button的初始化
        mFunctionBtn = GetGOs(EnumToStringArray<eAreaBtn>());
        // Pre and Next start visible, and SetAreaChestBar later shows each one only when there is
        // an area on that side. The rule button starts hidden.
        mFunctionBtn[eAreaBtn.PreArea_btn.GetHashCode()].SetActive(true);
        mFunctionBtn[eAreaBtn.NextArea_btn.GetHashCode()].SetActive(true);
        mFunctionBtn[eAreaBtn.Button_StageRule.GetHashCode()].SetActive(false);

        // 區域進度寶箱初始化
        mProgressBar = new StepChestMember();
        GameObject _progressBarGo = GetGO("Info");
        mProgressBar.ChestGo = GetGO("progress");
        mProgressBar.thisUI = this.gameObject;

        mProgressBar.ChestInfoGos = GetGOs(_progressBarGo.transform, EnumToStringArray<StepChestMember.eProgressBar>());
        mProgressBar.ChestStatusInfoGo = new List<GameObject[]>();

        // 區域進度寶箱狀態初始化
        for (int i = 0; i < 3; i++)
        {
            // Slots 1 to 3 of ChestInfoGos are Step1_Chest, Setp2_Chest and Setp3_Chest, so i + 1
            // picks each chest's object.
            GameObject _stepChestGo = mProgressBar.ChestInfoGos[i + 1];
            GameObject[] _stepChestInfoGos = GetGOs(_stepChestGo.transform, EnumToStringArray<StepChestMember.eStepChest>());
            mProgressBar.ChestStatusInfoGo.Add(_stepChestInfoGos);
        }

        // 區域關卡等級初始化
        mSectionLevel = new SectionInfoMember();

        GameObject _sectionGo = GetGO("Section");
        mSectionLevel.SectionGo = GetGOs(_sectionGo.transform, EnumToStringArray<SectionInfoMember.eLevelBtn>());

        mSectionLevel.SectionCompleteItemGo = GetGO(_sectionGo.transform, "ClearItem");
        mSectionLevel.SectionInfoGos = new List<GameObject[]>();
        sectionScrollRect = GetGO(_sectionGo.transform, "LevelView").GetComponent<ScrollRect>();

        for (int i = 0; i < mSectionLevel.SectionGo.Length; i++)
        {
            // One info array per slot, in the same order as SectionGo, so slot indices match
            // between the two lists.
            mSectionLevel.SectionInfoGos.Add(GetGOs(mSectionLevel.SectionGo[i].transform, EnumToStringArray<SectionInfoMember.eSectionInfo>()));

            // NEW上字樣
            ExtendFunction.SetText(GetGO(mSectionLevel.SectionGo[i].transform, "New_Text"), eGameText.UIPhrase.Stage.tip_new);
            ExtendFunction.SetText(GetGO(mSectionLevel.SectionGo[i].transform, "New_Text1"), eGameText.UIPhrase.Stage.tip_new);
        }
        // The drop-ID cache starts at zero, which never equals a positive ID, so the first draw of
        // each slot always builds its icon.
        mSectionLevel.SectionDropItemIDs = new int[mSectionLevel.SectionGo.Length];

        // The return button closes through OnEscKeyCalled. Its info button opens the stage rule
        // view on the UI stack and keeps Loading shown until that view is ready.
        m_ReturnGO = CreateReturnButton_AndAutoAddParent();
        m_ReturnGO.AddComponent<ReturnBtnScript>();
        m_ReturnGO.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled, "10_08");
        m_ReturnGO.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.Adventure);
        m_ReturnGO.GetComponent<ReturnBtnScript>().AddInfoBtnEvent(() =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Rule>("Global_MainUI_Rule", (Global_MainUI_Rule iUIView) =>
            {
                iUIView.ShowRuleView(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.PvPUI.rule_introduction), Singleton<SettingsModule>.Ins.GetGameText(eGameText.GuideSentence.rule_stage));
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        }
        ,"-1");

        InitBtn();
        // 文字部分
        ExtendFunction.SetText(GetGO("Title_Text"), eGameText.UIPhrase.Stage.reward_pass);
    }

    /// <summary>
    /// Creates the map object asynchronously. Once it exists, callBack runs at once if the last
    /// section is already known, or after SyncGetLastSection otherwise. callBack picks the region:
    /// the region of mDefAreaID if one was passed, else the current nowRegion, else the region of
    /// the last section. It then takes the difficulty from that region, marks its button and syncs
    /// its areas.
    /// </summary>
    private void Start()
    {
        m_stageModule = Singleton<StageModule>.Ins;
        // Clears any leftover unlock-animation flag so taps are accepted.
        m_stageModule.IsShowOpenAreaAnima = false;

        Action callBack = () =>
        {
            // 如果是外部進來的(開新關前跳出的指定跳轉)，重新根據傳進來的參數決定
            if (mDefAreaID > 0)
            {
                if (m_stageModule.GetAllAreaList() != null)
                {
                    foreach (StageAreaData _data in m_stageModule.GetAllAreaList())
                    {
                        if (_data != null)
                        {
                            if (_data.areaID == mDefAreaID)
                            {
                                if (_data.regionID != null)
                                {
                                    m_stageModule.nowRegion = _data.regionID;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Falls back to the last section's region only when no region is set yet, so
            // lastSection must exist in that case.
            if (m_stageModule.nowRegion == null)
            {
                m_stageModule.nowRegion = m_stageModule.lastSection.areaID.regionID;
            }

            m_stageModule.stageDifficulty = (eStageDifficulty)m_stageModule.nowRegion.difficultyType;
            m_stageModule.nowStageDifficulty = m_stageModule.stageDifficulty;
            SetDifficulty();

            // 設定選到的Btn ID
            List<StageRegionData> tRegions = m_stageModule.GetRegionListByDifficulty(m_stageModule.nowStageDifficulty);
            // Region buttons line up with the order of GetRegionListByDifficulty, so a match at
            // index i selects button i.
            for (int i = 0; i < tRegions.Count; i++)
            {
                if (tRegions[i].regionID == m_stageModule.nowRegion.regionID)
                {
                    mEleAreaBtn[i].GetComponent<Toggle>().isOn = true;
                    SetAreBtnStatus(i);
                }
            }

            SyncAreaByDifficulty(m_stageModule.nowRegion.regionID);
        };

        #region 3D貼圖相關
        Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera("RTCamera_Stage", (GameObject iGO) =>
            {
                m_AreaList = iGO;
                m_AreaList.AddComponent<MapPathMoveManager>();
                m_RT_StageCamera = GetGO(iGO.transform,  "RTCamera").GetComponent<Camera>();

                if (m_stageModule.IsGetLastSection)
                {
                    callBack.Invoke();
                }
                else
                {
                    m_stageModule.SyncGetLastSection(callBack);
                }
            });
        #endregion

        CreateHomeButton_AndAutoAddParent().GetComponent<BtnClickEvent>().InputID = "10_15";

        // 文字部分
        ExtendFunction.SetText(GetGO(mFunctionBtn[0].transform, "Text"), GetGameText(eGameText.UIPhrase.Stage.easy));
        // As with index 0 above, the indices follow eAreaBtn: 1 is Bottom_Normal, 2 is
        // Bottom_Hard, 3 is Botton_NewsSection and 4 is Tip_Btn.
        ExtendFunction.SetText(GetGO(mFunctionBtn[1].transform, "Text"), GetGameText(eGameText.UIPhrase.Stage.normal));
        ExtendFunction.SetText(GetGO(mFunctionBtn[2].transform, "Text"), GetGameText(eGameText.UIPhrase.Stage.hard));
        ExtendFunction.SetText(GetGO(mFunctionBtn[3].transform, "Text"), GetGameText(eGameText.UIPhrase.Stage.newSection));
        ExtendFunction.SetText(GetGO(mFunctionBtn[4].transform, "Text"), GetGameText(eGameText.UIPhrase.Stage.tip_guide));
    }
    #endregion

    /// <summary>
    /// Full refresh of one region. It clears IsNeedUpdate, shows Loading, syncs the areas for the
    /// current difficulty and then that region's sections. It then rebuilds the maps, recomputes
    /// the red dots and scrolls the region list to its top end (1 on a vertical ScrollRect).
    /// iGoToNew makes SetAreaContent open on the newest open area. Loading is hidden later by
    /// SetAreaContent's load callback.
    /// </summary>
    void SyncAreaByDifficulty(int iRegionID, bool iGoToNew = true)
    {
        IsNeedUpdate = false;

        Singleton<LoadingViewModule>.Ins.Loading(true);

        // 依第一個難度取得內容
        Action act = () =>
        {
            m_stageModule.SyncAllStageSectionByArea(iRegionID, () =>
                {
                    SetAreaContent(iGoToNew);
                    CheckAreaBtnRedDot();
                    eleScrollRect.verticalNormalizedPosition = 1;
                });
        };

        m_stageModule.SyncAreaByDifficulty(m_stageModule.nowStageDifficulty, iRegionID, act);
    }

    #region Function
    /// <summary>
    /// Each button's index is bound once here; the handlers cast it back to eAreaBtn or use it as a
    /// region index.
    /// </summary>
    void InitBtn()
    {
        //功能按鈕初始化
        for (int i = 0; i < mFunctionBtn.Length; i++)
        {
            mFunctionBtn[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(i, FunctionBtnClick);
        }

        //區域選單初始化
        for (int i = 0; i < mEleAreaBtn.Length; i++)
        {
            mEleAreaBtn[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(i, AreaBtnClick);
        }
    }

    /// <summary>
    /// Ignores taps while the unlock animation runs. Every branch except Pre and Next works through
    /// StageModule and async UI creation.
    /// </summary>
    void FunctionBtnClick(bool iStatus, int iNum)
    {
        if (Singleton<StageModule>.Ins.IsShowOpenAreaAnima)
        {
            return;
        }
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
        switch ((eAreaBtn)iNum)
        {
            // 難度切換
            case eAreaBtn.Bottom_Easy:
            case eAreaBtn.Bottom_Normal:
            case eAreaBtn.Bottom_Hard:
                Singleton<LoadingViewModule>.Ins.Loading(true);

                // Difficulty cycles 1, 2, 3, 1: Hard (3) gives 4, which wraps to 1. The region
                // keeps its button position, so the second region button under one difficulty
                // moves to the second region of the next. With no toggle on, the first region is
                // used.
                int tNextState = (int)m_stageModule.nowStageDifficulty + 1;
                if (tNextState > 3)
                {
                    tNextState = 1;
                }
                m_stageModule.nowStageDifficulty = (eStageDifficulty)tNextState;

                SetDifficulty();

                int iegionNum = 0;
                for (int i = 0; i < mEleAreaBtn.Length; i++)
                {
                    if (mEleAreaBtn[i].GetComponent<Toggle>().isOn)
                    {
                        iegionNum = i;
                        break;
                    }
                }

                List<StageRegionData> tRegions = m_stageModule.GetRegionListByDifficulty(m_stageModule.nowStageDifficulty);
                SyncAreaByDifficulty(tRegions[iegionNum].regionID);

                break;

            // 切換區域
            case eAreaBtn.PreArea_btn:
                mMapPathMoveManager.ClickLeftBtnEvent();
                break;

            // 切換區域
            case eAreaBtn.NextArea_btn:
                mMapPathMoveManager.OnClickRightBtnEvent();
                break;

            // 切換區域到最新可攻略區塊, 難度也在中途改變
            case eAreaBtn.Botton_NewsSection:
                // Jumps to the region and difficulty of the last section, and does nothing if no
                // last section is known.
                if (m_stageModule.lastSection == null)
                {
                    return;
                }

                StageRegionData tRegionID = m_stageModule.lastSection.areaID.regionID;
                m_stageModule.nowStageDifficulty = (eStageDifficulty)tRegionID.difficultyType;
                SetDifficulty();
                SyncAreaByDifficulty(tRegionID.regionID);

                // 設定選到的Btn ID
                List<StageRegionData> tLastRegions = m_stageModule.GetRegionListByDifficulty(m_stageModule.nowStageDifficulty);
                // Marks the button for the region that StageModule currently holds as nowRegion.
                for (int i = 0; i < tLastRegions.Count; i++)
                {
                    if (tLastRegions[i].regionID == m_stageModule.nowRegion.regionID)
                    {
                        mEleAreaBtn[i].GetComponent<Toggle>().isOn = true;
                        SetAreBtnStatus(i);
                    }
                }
                break;

            // 小提示開啟
            case eAreaBtn.Tip_Btn:
                // Opens the area's url in a placard view; SetAreaChestBar hides this button when
                // url is "-1".
                Singleton<LoadingViewModule>.Ins.Loading(true);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<WebPlacard_MainUI>("Placard_MainUI", (WebPlacard_MainUI iWebPlacard) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                }, m_stageModule.nowArea.url);
                break;
            case eAreaBtn.Button_StageRule:
                Singleton<LoadingViewModule>.Ins.Loading(true);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Rule>("Global_MainUI_Rule", (Global_MainUI_Rule iUIView) =>
                {
                    iUIView.ShowRuleView(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.PvPUI.rule_introduction), Singleton<SettingsModule>.Ins.GetGameText(eGameText.GuideSentence.rule_stage));
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                });
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// iNum indexes both the region buttons and the current difficulty's region list.
    /// </summary>
    void AreaBtnClick(bool iStatus, int iNum)
    {
        if (Singleton<StageModule>.Ins.IsShowOpenAreaAnima)
        {
            return;
        }
        Debug.Log("Area : " + iNum);
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
        Singleton<LoadingViewModule>.Ins.Loading(true);

        List<StageRegionData> _regionDatas = m_stageModule.GetRegionListByDifficulty(m_stageModule.nowStageDifficulty);

        SyncAreaByDifficulty(_regionDatas[iNum].regionID);
        SetAreBtnStatus(iNum);
    }

    /// <summary>
    /// Updates each region button's lock sprite and red dot. A region counts as open when its
    /// regionID is at most the regionID of the last section's region, comparing IDs numerically:
    /// with the last section in region 3, regions 1, 2 and 3 are open. With no last section, every
    /// button shows its lock. Buttons beyond mEleAreaBtn are skipped.
    /// </summary>
    void CheckAreaBtnRedDot()
    {
        List<StageRegionData> tRegions = m_stageModule.GetRegionListByDifficulty(m_stageModule.nowStageDifficulty);
        List<int> tOpenRegions = new List<int>();
        if (m_stageModule.lastSection != null)
        {
            int tMaxOpenRegion = m_stageModule.lastSection.areaID.regionID.regionID;
            List<StageRegionData> tAllRegions = m_stageModule.GetAllRegionList();
            if (tAllRegions != null)
            {
                foreach (StageRegionData regionData in tAllRegions)
                {
                    if (regionData != null && regionData.regionID <= tMaxOpenRegion)
                    {
                        tOpenRegions.Add(regionData.regionID);
                    }
                }
            }
        }
        for (int i = 0; i < tRegions.Count; i++)
        {
            if (i >= mEleAreaBtn.Length)
            {
                break;
            }
            GameObject tNewTip = GetGO(mEleAreaBtn[i].transform, "NewTip");
            GameObject tLockTip = GetGO(mEleAreaBtn[i].transform, "LockSprite");
            if (tNewTip != null)
            {
                tNewTip.SetActive(false);
            }
            if (tLockTip != null)
            {
                tLockTip.SetActive(!tOpenRegions.Contains(tRegions[i].regionID));
            }
            // Red dot rule: some synced area in state NewOpen or Finish has a claimable step chest
            // or section bonus. Areas not yet synced are skipped, and the search stops at the
            // first hit.
            bool tBoxRedDot = false;
            bool tHasSync = false;
            List<StageAreaData> tAreaDatas = Singleton<StageModule>.Ins.GetAreaListByRegionID(tRegions[i].regionID);
            for (int j = 0; j < tAreaDatas.Count; j++)
            {
                if (!tAreaDatas[j].isSync)
                {
                    continue;
                }
                tHasSync = true;
                if (tAreaDatas[j].areaState != StageModule.eAreaStateType.NewOpen.GetHashCode() &&
                    tAreaDatas[j].areaState != StageModule.eAreaStateType.Finish.GetHashCode())
                {
                    continue;
                }
                for (int k = 0; k < tAreaDatas[j].receiveStarReward.Count; k++)
                {
                    if (tAreaDatas[j].receiveStarReward[k] == StageModule.eMapRewardType.CanReceive.GetHashCode())
                    {
                        tBoxRedDot = true;
                        break;
                    }
                }
                if (tBoxRedDot)
                {
                    break;
                }
                List<StageSectionData> tSections = Singleton<StageModule>.Ins.GetSectionListByAreaID(tAreaDatas[j].areaID);
                for (int k = 0; k < tSections.Count; k++)
                {
                    if (tSections[k].mapBonusState == StageModule.eMapRewardType.CanReceive.GetHashCode())
                    {
                        tBoxRedDot = true;
                        break;
                    }
                }
                if (tBoxRedDot)
                {
                    break;
                }
            }
            // Only a region with at least one synced area has fresh data, so its result is stored
            // in UIPreferecneModule under the region ID string. Otherwise the stored value is
            // shown.
            if (tHasSync)
            {
                Singleton<UIPreferecneModule>.Ins.SetRegionRedDot(tRegions[i].regionID.ToString(), tBoxRedDot);
            }
            else
            {
                tBoxRedDot = Singleton<UIPreferecneModule>.Ins.GetRegionRedDot(tRegions[i].regionID.ToString());
            }
            if (tNewTip != null)
            {
                tNewTip.SetActive(tBoxRedDot);
            }
        }
    }

    /// <summary>
    /// Turns on BtnSelect only for button iNum; null buttons are skipped.
    /// </summary>
    void SetAreBtnStatus(int iNum)
    {
        for (int i = 0; i < mEleAreaBtn.Length; i++)
        {
            if (mEleAreaBtn[i] != null)
            {
                GameObject tSelectGo = GetGO(mEleAreaBtn[i].transform, "BtnSelect");
                tSelectGo.SetActive(i == iNum);
            }
        }
    }

    /// <summary>
    /// Rebuilds the area maps for nowRegion and picks the starting area. The first choice is the
    /// area passed in through mDefAreaID, looked up in the open-area list and then cleared. Next is
    /// the newest open area when iGoToNew is set, and last is nowArea's position. The result is
    /// clamped to at least 0: three open areas with iGoToNew give index 2, and none give -1,
    /// clamped to 0.
    /// </summary>
    void SetAreaContent(bool iGoToNew)
    {
        List<string> tMapAssetID = new List<string>();
        List<bool> tNeedDarkOrNot = new List<bool>();

        int tAreaIndex = 0;

        List<StageAreaData> _areaDatas = m_stageModule.GetAreaListByRegionID(m_stageModule.nowRegion.regionID);
        for (int i = 0; i < _areaDatas.Count; i++)
        {
            tMapAssetID.Add(_areaDatas[i].mapAssetID);
            // With StageArtTool set, no map is darkened; otherwise areas with a negative areaState
            // are.
            if (TeldatiaDefineStatic.StageArtTool)
            {
                tNeedDarkOrNot.Add(false);
            }
            else
            {
                tNeedDarkOrNot.Add(_areaDatas[i].areaState < 0); //關卡未開
            }

            tAreaIndex = _areaDatas[i].areaID == m_stageModule.nowArea.areaID ? i : tAreaIndex;
        }

        if (mDefAreaID > 0)
        {
            List<StageAreaData> tOpenAreas = m_stageModule.GetOpenAreaListByRegionID(m_stageModule.nowRegion.regionID);
            for (int i = 0; i < tOpenAreas.Count; i++)
            {
                if (tOpenAreas[i].areaID == mDefAreaID)
                {
                    tAreaIndex = i;
                    break;
                }
            }
            mDefAreaID = -1;
        }
        else if (iGoToNew)
        {
            tAreaIndex = m_stageModule.GetOpenAreaListByRegionID(m_stageModule.nowRegion.regionID).Count - 1;
        }

        tAreaIndex = Mathf.Max(0, tAreaIndex);

        System.Action<GameObject> _callBack = (GameObject _GO) =>
        {
            mMapPathMoveManager.SetMapIndexCallBack(SetAreaChangEvent);
            // For a newly opened area, taps are blocked by IsShowOpenAreaAnima and the previous
            // area is shown first. The clear and unlock animations then move to the new one. When
            // the new area is index 0 there is no previous area, so the unlock plays straight
            // away. For example, index 2 shows area 1, then the Level_Clear effect, then
            // DelayPlayUnLock steps right to area 2.
            if (m_stageModule.IsOpenNewArea)
            {
                m_stageModule.IsShowOpenAreaAnima = true;
                // 先選中區塊
                List<StageRegionData> _regions = m_stageModule.GetRegionListByDifficulty(m_stageModule.nowStageDifficulty);
                for (int i = 0; i < _regions.Count; i++)
                {
                    if (_regions[i].regionID == m_stageModule.nowRegion.regionID)
                    {
                        mEleAreaBtn[i].GetComponent<Toggle>().isOn = true;
                        SetAreBtnStatus(i);
                    }
                }
                // 先刷新上個頁面表現
                int tLastAreaIndex = tAreaIndex > 0 ? tAreaIndex - 1 : tAreaIndex;
                SetAreaChestBar(tLastAreaIndex);
                SetAreaSectionDisplay(tLastAreaIndex);
                // 延遲結束執行
                if (tLastAreaIndex == tAreaIndex)
                {
                    TeldatiaThread.Start(DelayPlayUnLock(null, tAreaIndex));
                }
                else
                {
                    TeldatiaThread.Start(DelayPlayClear(tAreaIndex));
                }
            }
            else
            {
                SetAreaChestBar(tAreaIndex);
                SetAreaSectionDisplay(tAreaIndex);
                CheckNeedOpenNextSection();
            }
            // The new-area notice is reset after each load, so the next refresh takes the normal
            // path.
            m_stageModule.ResetOpenNewAreaTip();

            // 如不是第一次執行就關閉Loading
            if (m_isInitEnd)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
            else
            {
                m_isInitEnd = true;

                UIInitEnd();

                Animator tAnima = GetGO("Level_return").GetComponent<Animator>();
                if (tAnima != null)
                {
                    tAnima.Play("Level_return_PagePeel-In_OB2", 0, 0);
                }
            }
        };

        mMapPathMoveManager = m_AreaList.GetComponent<MapPathMoveManager>();
        // Cleared during loading so that map index changes fired by the load do not redraw the
        // panels; the load callback sets it again.
        mMapPathMoveManager.SetMapIndexCallBack(null);

        // For a new area, the maps open on the previous area, which is where the unlock sequence
        // starts.
        if (m_stageModule.IsOpenNewArea)
        {
            Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
            int tLastIndex = tAreaIndex - 1;
            mMapPathMoveManager.LoadSixMapAndLoadBG(tLastIndex < 0 ? 0 : tLastIndex, m_stageModule.nowRegion.bgAssetID, tMapAssetID, tNeedDarkOrNot, _callBack);
        }
        else
        {
            mMapPathMoveManager.LoadSixMapAndLoadBG(tAreaIndex, m_stageModule.nowRegion.bgAssetID, tMapAssetID, tNeedDarkOrNot, _callBack);
        }

        mMapPathMoveManager.SetMapClick_IndexCallBack(null);
        SetEnableDrage(true);
    }

    /// <summary>
    /// Shows the clear effect and hands over to DelayPlayUnLock from the prefab callback; the
    /// coroutine itself only yields once. If the prefab fails to load, the alpha loading overlay is
    /// dropped and the unlock still runs with no effect object.
    /// </summary>
    IEnumerator DelayPlayClear(int iIndex)
    {
        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab("Level_Clear", (GameObject iGo) =>
        {
            if (iGo != null)
            {
                Singleton<SoundModule>.Ins.PlaySE("06_VanessaUpgrade");
                iGo.SetActive(true);
            }
            else
            {
                Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
            }
            TeldatiaThread.Start(DelayPlayUnLock(iGo, iIndex));
        });
        yield return null;
    }

    /// <summary>
    /// Holds a Loading count for its whole run, matched by LoadingCount_Sub at the end. After 2
    /// seconds it removes the clear effect. When the target is not index 0, it steps one map right
    /// and redraws. It then plays the Level_unlock animation on the target map, waits for its first
    /// clip plus one second, hides it, handles any pending auto-open and reopens taps.
    /// </summary>
    IEnumerator DelayPlayUnLock(GameObject iGo, int iIndex)
    {
        Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
        yield return new WaitForSeconds(2);

        if (iGo != null)
        {
            Destroy(iGo);
        }

        if (iIndex != 0)
        {
            mMapPathMoveManager.OnClickRightBtnEvent();
            SetAreaChestBar(iIndex);
            SetAreaSectionDisplay(iIndex);
        }
        GameObject _targetMap = mMapPathMoveManager.AreaMapGo[iIndex];
        Animator _lockAnima = GetGO(_targetMap.transform, "Level_unlock").GetComponent<Animator>();
        GameObject _lockGo = _lockAnima.gameObject.transform.parent.gameObject;

        if (_lockGo != null)
        {
            _lockGo.SetActive(true);
        }

        Singleton<SoundModule>.Ins.PlaySE("13_EquipBreakDown");
        _lockAnima.Play("Level_unlock");
        // A frame is yielded after Play so the animator has started before its clip length is
        // read.
        yield return null;
        RuntimeAnimatorController _AC = _lockAnima.runtimeAnimatorController;
        yield return new WaitForSeconds(_AC.animationClips[0].length);
        yield return null;
        yield return new WaitForSeconds(1);
        if (_lockGo != null)
        {
            _lockGo.SetActive(false);
        }
        CheckNeedOpenNextSection();
        m_stageModule.IsShowOpenAreaAnima = false;
        Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
    }

    /// <summary>
    /// Map-change callback from MapPathMoveManager, ignored until the first load completes.
    /// </summary>
    void SetAreaChangEvent(int iIndex)
    {
        if (!m_isInitEnd) { return; }
        SetAreaChestBar(iIndex);
        SetAreaSectionDisplay(iIndex);
    }

    /// <summary>
    /// Also sets nowArea, which chest and section taps read later.
    /// </summary>
    void SetAreaSectionDisplay(int iAreaIndex)
    {
        StageAreaData tAreaData = m_stageModule.GetAreaListByRegionID(m_stageModule.nowRegion.regionID)[iAreaIndex];
        m_stageModule.nowArea = tAreaData;
        SetAreaSectionDisplay(tAreaData);
    }

    /// <summary>
    /// Scrolls the section list so the last reached section is in view, at position (count - index)
    /// / count. For example, 9 sections with the last at index 3 give 6/9, about 0.67, and index 0
    /// gives 1, the top. When the last section is not in this area, the scroll is left alone.
    /// lastSection must be non-null here.
    /// </summary>
    void SetAreaSectionDisplay(StageAreaData iAreaData)
    {
        m_stageModule.nowArea = iAreaData;
        mSectionLevel.SetUI_SectionStatus(iAreaData, m_stageModule.NeedShowNewID, m_stageModule.lastSection.sectionID, () =>
        {
            SetEnableDrage(false);
        });

        List<StageSectionData> _sectionDatas = Singleton<StageModule>.Ins.GetSectionListByAreaID(iAreaData.areaID);

        if (_sectionDatas == null || _sectionDatas.Count <= 0) { return; }
        int maxIndex = _sectionDatas.FindIndex((StageSectionData x) => x.sectionID == m_stageModule.lastSection.sectionID);
        float floatCount = _sectionDatas.Count;
        if (floatCount > 0 && maxIndex >= 0)
        {
            sectionScrollRect.verticalNormalizedPosition = ((floatCount - maxIndex) / floatCount);
        }
    }

    /// <summary>
    /// Sets nowArea and redraws the chest bar and navigation buttons. Pre shows for any index above
    /// 0 and Next for any index but the last; with 4 areas, index 3 hides Next.
    /// </summary>
    void SetAreaChestBar(int iIndex)
    {
        StageAreaData tAreaData = m_stageModule.GetAreaListByRegionID(m_stageModule.nowRegion.regionID)[iIndex];
        m_stageModule.nowArea = tAreaData;

        mFunctionBtn[eAreaBtn.PreArea_btn.GetHashCode()].SetActive(iIndex > 0);
        mFunctionBtn[eAreaBtn.NextArea_btn.GetHashCode()].SetActive(iIndex < m_stageModule.GetAreaListByRegionID(m_stageModule.nowRegion.regionID).Count - 1);

        mProgressBar.SetChestStatus(tAreaData);
        // The jump-to-newest button hides when the view already shows the last section's area and
        // that area is not locked (-1). When that area is locked, it hides on the area whose ID is
        // one less: with the last section in locked area 205, it hides while viewing 204.
        // Otherwise it shows, and with no last section it stays hidden.
        if (m_stageModule.lastSection != null)
        {
            if (tAreaData.areaID == m_stageModule.lastSection.areaID.areaID
                && m_stageModule.lastSection.areaID.areaState != -1)
            {
                mFunctionBtn[eAreaBtn.Botton_NewsSection.GetHashCode()].SetActive(false);
            }
            else if (m_stageModule.lastSection.areaID.areaState == -1)
            {
                if (tAreaData.areaID == m_stageModule.lastSection.areaID.areaID - 1)
                {
                    mFunctionBtn[eAreaBtn.Botton_NewsSection.GetHashCode()].SetActive(false);
                }
                else
                {
                    mFunctionBtn[eAreaBtn.Botton_NewsSection.GetHashCode()].SetActive(true);
                }
            }
            else
            {
                mFunctionBtn[eAreaBtn.Botton_NewsSection.GetHashCode()].SetActive(true);
            }
        }
        else
        {
            mFunctionBtn[eAreaBtn.Botton_NewsSection.GetHashCode()].SetActive(false);
        }

        // The tip button shows only when the area's url is not "-1".
        mFunctionBtn[eAreaBtn.Tip_Btn.GetHashCode()].SetActive(tAreaData.url != "-1");
    }
    /// <summary>
    /// While teaching is active, dragging stays off whatever iBool asks.
    /// </summary>
    public void SetEnableDrage(bool iBool)
    {
        if (Singleton<TeachingModule>.Ins.GetTeachingStatus())
        {
            m_AreaList.GetComponent<MapPathMoveManager>().enableDrage = false;
        }
        else
        {
            m_AreaList.GetComponent<MapPathMoveManager>().enableDrage = iBool;
        }
    }

    /// <summary>
    /// Hides all three difficulty buttons; the difficulty value is not read here.
    /// </summary>
    void SetDifficulty()
    {
        mFunctionBtn[eAreaBtn.Bottom_Easy.GetHashCode()].SetActive(false);
        mFunctionBtn[eAreaBtn.Bottom_Normal.GetHashCode()].SetActive(false);
        mFunctionBtn[eAreaBtn.Bottom_Hard.GetHashCode()].SetActive(false);
        
    }

    /// <summary>
    ///  只刷新星等
    /// </summary>
    void CheckNeedRefreshNowSectionStar()
    {
        // Redraws the chest bar and the stars of nowSection's slot in nowArea. If nowSection is
        // not found there, slot 0 is redrawn.
        mProgressBar.SetChestStatus(Singleton<StageModule>.Ins.nowArea);
        List<StageSectionData> _sectionDatas = Singleton<StageModule>.Ins.GetSectionListByAreaID(Singleton<StageModule>.Ins.nowArea.areaID);
        int tSectionIndex = 0;
        for (int i = 0; i < _sectionDatas.Count; i++)
        {
            if (_sectionDatas[i].sectionID == Singleton<StageModule>.Ins.nowSection.sectionID)
            {
                tSectionIndex = i;
                break;
            }
        }
        mSectionLevel.SetStarStatus(tSectionIndex, _sectionDatas[tSectionIndex].starCount);
    }

    /// <summary>
    /// Acts once per request. When IsNeedAutoOpenSection is set, it disables dragging and opens a
    /// ready screen: the last section if nowSection is the last one, else nowSection's next
    /// section, or nowSection itself when there is no next. The flag is cleared in every case.
    /// </summary>
    public void CheckNeedOpenNextSection()
    {
        if (Area_UIView_OB.IsNeedAutoOpenSection)
        {
            SetEnableDrage(false);
            if (m_stageModule.nowSection.sectionID == m_stageModule.lastSection.sectionID)
            {
                m_stageModule.OpenSectionReadyUI(m_stageModule.lastSection);
            }
            else
            {
                StageSectionData tNextSection = null;
                if (m_stageModule.nowSection.next != null)
                {
                    tNextSection = m_stageModule.GetSectionBySectionID(m_stageModule.nowSection.next.sectionID);
                }
                if (tNextSection == null)
                {
                    m_stageModule.OpenSectionReadyUI(m_stageModule.nowSection);
                }
                else
                {
                    m_stageModule.OpenSectionReadyUI(tNextSection);
                }
            }
        }
        Area_UIView_OB.IsNeedAutoOpenSection = false;
    }
    #endregion
}
