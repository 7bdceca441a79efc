/*
 * Drives the activity-area stage screen: Awake finds UI children by enum member names, Start
 * creates a render-texture camera, syncs the activity areas, builds one banner per area and then
 * loads the default area. The nested SectionInfoMember owns the per-section slot objects and
 * redraws lock, boss, new, arrow, star, chest and drop-item children from the StageModule section
 * list of the current area. State is shared through the StageModule singleton (NowActiviyArea,
 * nowSection, lastSection) and two static flags that other UIs set and this view reads on
 * OnUpdateUI and CheckNeedOpenNextSection. Each async request raises the loading counter, and its
 * callback lowers it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using P31RestKit;


/// <summary>
/// Screen controller built on MainUIBase: Awake wires the objects, Start and OnUpdateUI load data,
/// and the close paths destroy the render-texture camera before the view itself.
/// </summary>
public class ActivityArea_UIVIew_New :  MainUIBase 
{
    /// <summary>
    /// Static so other screens can request a full refresh; OnUIMessage("UpdateUI") sets it, and the
    /// next OnUpdateUI re-syncs the areas and rebuilds every banner instead of only reloading the
    /// default area, then clears it.
    /// </summary>
    public static bool IsNeedUpdate = false;

    #region ENUM

    /// <summary>
    /// Names become child object names through EnumToStringArray with None and Max dropped, and
    /// mActivityRegionInfo is then indexed by these values, so a renamed member must match a
    /// renamed scene object.
    /// </summary>
    public enum eActivityAreaInfo
    {
        None = -1,
        ItemGetDesc = 0,
        Tip = 1,
        Condition_Text = 2,
        ScenesName_Text = 3,
        Time_Text = 4,
        LeastCount = 5,
        DailyTime = 6,
        Title = 7,
        Info = 8,
        Tip_Btn = 9,
        Max = 10
    }

    /// <summary>
    /// BannerCopy is the hidden template that DelayShowBanner clones; BannerContent is the parent
    /// of the clones and is emptied by SetAllAreaBanner.
    /// </summary>
    public enum eActivityBanner
    {
        None = -1,
        BannerCopy = 0,
        BannerContent = 1,
        Max = 2
    }

    /// <summary>
    /// Indexes into mClearItem: element 0 is toggled as a whole, element 1 receives the
    /// clear-reward icon, and element 2 is shown when that reward's mapBonusState is 1.
    /// </summary>
    public enum ClearItem
    {
        ClearItem = 0,
        Icon_Root = 1,
        Complete = 2
    }

    #endregion


    #region ATTR

    /// <summary>
    /// Set in Start; OnUpdateUI also relies on it for SyncActivityArea, so Start must have run
    /// first.
    /// </summary>
    private StageModule m_stageModule;//拿來儲存ACTIVITY時候需要用到的DATA
    private MapPathMoveManager mMapPathMoveManager;

    /// <summary>
    /// Stays false until the first DelayInitCloseLoading finishes its two frames; it limits
    /// UIInitEnd and the one-time banner scroll to the first load, and only after it is set do the
    /// no-area paths call Loading(false).
    /// </summary>
    private bool m_isInitEnd = false;//關卡流程初始化準備狀態(是否開館)

    /// <summary>
    /// Render-texture camera from CreateRTCamera; it is null until that callback runs, so
    /// OnUpdateUI needs the camera to exist already, and both close paths destroy it.
    /// </summary>
    private GameObject m_RtGo;

    /// <summary>
    /// "Bg_root" under the camera; SetDetailForActivityArea parents each area's background prefab
    /// here.
    /// </summary>
    private GameObject m_BGRoot;

    /// <summary>
    /// Static request to open a section's ready UI once the section grid is built;
    /// CheckNeedOpenNextSection reads it and resets it to false every time.
    /// </summary>
    public static bool IsNeedAutoOpenSection = false;


    private GameObject m_ReturnGO;
    /// <summary>
    /// Indexed by eActivityBanner.
    /// </summary>
    private GameObject[] mActivityRegion;
    /// <summary>
    /// Indexed by eActivityAreaInfo.
    /// </summary>
    private GameObject[] mActivityRegionInfo;

    /// <summary>
    /// "TopBanner_Root"; when it is null, GetDetailForActivity skips drawing the section grid for a
    /// selected area.
    /// </summary>
    private GameObject mCenterBG;

    SectionInfoMember mSectionLevel = new SectionInfoMember();
    /// <summary>
    /// Maps areaID to the "Select" highlight child of that area's banner; filled by
    /// DelayShowBanner, and Dictionary.Add throws if an areaID repeats before SetAllAreaBanner
    /// clears it.
    /// </summary>
    Dictionary<int, GameObject> m_bannerSelectList;

    ActivityArea_StarBar m_starBar;

    GameObject[]     mClearItem;

    /// <summary>
    /// Countdown text from the Time_Text object; FixedUpdate writes to it only while it is active.
    /// </summary>
    Text             spendTime;

    /// <summary>
    /// ScrollRect of "BannerList_mask", moved by UpdateBannerPosition to bring the selected banner
    /// into view.
    /// </summary>
    ScrollRect       BannerScrollRect;

    /// <summary>
    /// Holds the slot objects of the section grid and redraws them from the current activity area's
    /// section list. Slot i always shows the i-th section in that list.
    /// </summary>
    public class SectionInfoMember
    {
        #region ENUM
        /// <summary>
        /// Slot object names; SectionGo holds one per member, so at most nine sections are shown.
        /// </summary>
        public enum eLevelBtn
        {
            None = -1,
            Level_01 = 0,
            Level_02 = 1,
            Level_03 = 2,
            Level_04 = 3,
            Level_05 = 4,
            Level_06 = 5,
            Level_07 = 6,
            Level_08 = 7,
            Level_09 = 8,
            Max = 9
        }

        public enum eLevelItemIcon
        {
            None = -1,
            Item_01 = 0,
            Item_02 = 1,
            Item_03 = 2,
            Item_04 = 3,
            Item_05 = 4,
            Item_06 = 5,
            Item_07 = 6,
            Item_08 = 7,
            Item_09 = 8,
            Max = 9
        }

        /// <summary>
        /// Per-slot child names in index order; Star_1_Light to Star_3_Light are consecutive, so
        /// SetStarStatus can reach star i by adding i.
        /// </summary>
        public enum eSectionInfo
        {
            None = -1,
            Level = 0,
            New = 1,
            TagArrow = 2,
            Lock = 3,
            Boss = 4,
            Star_1_Light = 5,
            Star_2_Light = 6,
            Star_3_Light = 7,
            ItemRoot = 8,
            Box = 9,
            Chest_lock = 10,
            Chest_open_all = 11,
            Chest_empty = 12,
            Touch = 13,
            Max = 14
        }
        #endregion

        public GameObject[] SectionGo;//一個大關卡內部有幾個小關卡
        public GameObject[] SectionItemGo;//關卡上上面會有掉落品的圖示
        public List<GameObject[]> SectionInfoGos;//關卡內部的資訊

        /// <summary>
        /// One field shared by all slots; every SetSectionClick overwrites it, so the callback from
        /// the latest SetUI_SectionStatus call is used for any slot.
        /// </summary>
        System.Action<SpecialSectionData> sectionClickCallback;
        /// <summary>
        /// Last drop ID drawn per slot, so SetDropItem can skip rebuilding an unchanged icon; Awake
        /// sizes it to the slot count.
        /// </summary>
        public int[] SectionDropItemIDs;
        public GameObject ScrollView;

        /// <summary>
        /// A null area hides every slot. Otherwise slot i takes the i-th section of the area and
        /// slots past the list are hidden; an area with 6 sections fills slots 0–5 and hides 6–8.
        /// Each shown slot gets its flags, chest, stars, drop icon and click rebound, and the list
        /// scrolls to the top afterwards.
        /// </summary>
        public void SetUI_SectionStatus(SpecialAreaData iAreaData, int iNewSection = -1, int iLastSection = -1, System.Action<SpecialSectionData> iBtnClick = null)
        {
            if (iAreaData == null)
            {
                for (int i = 0; i < SectionGo.Length; i++)
                {
                    SectionGo[i].SetActive(false);
                }
                return;
            }

            List<SpecialSectionData> tSectionDataList = Singleton<StageModule>.Ins.GetSpecialSectionListByAreaID(iAreaData.areaID);

            for (int i = 0; i < SectionGo.Length; i++)
            {
                if (i >= tSectionDataList.Count)
                {
                    SectionGo[i].SetActive(false);
                    continue;
                }

                // For activity sections the lock shows when sectionState is 0 or 1;
                // ResetTargetIndexSectionStatus uses the same rule.
                bool iStatus = tSectionDataList[i].sectionState <= 1;
                // A sectionIcon of 1 or more marks a boss section.
                bool iIsBoss = tSectionDataList[i].sectionIcon >= 1;
                SetSectionStatus(i, iStatus, iIsBoss);
                // The new tag and the arrow show only on the section whose ID equals the passed
                // value; SetDetailForActivitySection passes -1 for both.
                SetNewStatus(i, iNewSection == tSectionDataList[i].sectionID);
                SetArrowStatus(i, iLastSection == tSectionDataList[i].sectionID);
                SetBoxStatus(i, (StageModule.eMapRewardType)tSectionDataList[i].mapBonusState, tSectionDataList[i]);
                SetStarStatus(i, tSectionDataList[i].starCount);
                SetDropItem(i, tSectionDataList[i].chgToObjID);
                SetSectionClick(i, tSectionDataList[i].sectionID, iBtnClick);
                SectionGo[i].SetActive(true);
            }

            TeldatiaThread.Start(DelayScrollSection());
        }

        /// <summary>
        /// Waits two frames after the slots are toggled, then sets the vertical position to 1,
        /// which is the top of a ScrollRect, so the reset lands after the newly shown slots have
        /// been laid out.
        /// </summary>
        private IEnumerator DelayScrollSection()
        {
            yield return null;
            yield return null;
            if (ScrollView != null)
            {
                ScrollRect r = ScrollView.GetComponent<ScrollRect>();
                if (r != null)
                {
                    r.verticalNormalizedPosition = 1;
                }
            }
        }


        /// <summary>
        /// Redraws a single slot without rebinding its touch click; it returns quietly if the list
        /// is null or iNum is past its end. The chest claim callback calls it so only the claimed
        /// slot is refreshed.
        /// </summary>
        public void ResetTargetIndexSectionStatus(int iNum, int iNewSection = -1, int iLastSection = -1)
        {
            // Reads the same special section list of the current activity area as
            // SetUI_SectionStatus, so after a chest claim the row is rebuilt from that data.
            List<SpecialSectionData> tSectionDataList = Singleton<StageModule>.Ins.GetSpecialSectionListByAreaID(Singleton<StageModule>.Ins.NowActiviyArea.ClientAreaData.areaID);
            if (tSectionDataList == null)
            {
                return;
            }

            if (iNum >= tSectionDataList.Count)
            {
                return;
            }

            SetSectionStatus(iNum, tSectionDataList[iNum].sectionState <= 1, tSectionDataList[iNum].sectionIcon >= 1);
            SetNewStatus(iNum, iNewSection == tSectionDataList[iNum].sectionID);
            SetArrowStatus(iNum, iLastSection == tSectionDataList[iNum].sectionID);
            SetBoxStatus(iNum, (StageModule.eMapRewardType)tSectionDataList[iNum].mapBonusState, tSectionDataList[iNum]);
            SetStarStatus(iNum, tSectionDataList[iNum].starCount);
            SetDropItem(iNum, tSectionDataList[iNum].chgToObjID);
            SectionGo[iNum].SetActive(true);
        }

        /// <summary>
        /// Entry i lights child Star_1_Light + i when it equals 1; a starCount of [1,1,0] shows the
        /// first two stars and hides the third.
        /// </summary>
        public void SetStarStatus(int iSectionIndex, List<int> iStarStatus)
        {
            GameObject[] sectionInfos = GetSectionInfos(iSectionIndex);

            for (int i = 0; i < iStarStatus.Count; i++)
            {
                sectionInfos[(int)eSectionInfo.Star_1_Light + i].SetActive(iStarStatus[i] == 1);
            }
        }

        /// <summary>
        /// With no reward all three chest objects are hidden; otherwise only the object that
        /// matches the state is shown. Click handlers are added only when the object has no
        /// BtnClickEvent yet, so each slot keeps the index it got the first time, and a later state
        /// change doesn't rebind them.
        /// </summary>
        private void SetBoxStatus(int iSectionIndex, StageModule.eMapRewardType iRewardStatus, object iSectionData)
        {
            GameObject[] sectionInfos = GetSectionInfos(iSectionIndex);
            if (iRewardStatus == StageModule.eMapRewardType.None)
            {
                sectionInfos[(int)eSectionInfo.Chest_open_all].SetActive(false);
                sectionInfos[(int)eSectionInfo.Chest_lock].SetActive(false);
                sectionInfos[(int)eSectionInfo.Chest_empty].SetActive(false);
            }
            else
            {
                sectionInfos[(int)eSectionInfo.Chest_open_all].SetActive(iRewardStatus == StageModule.eMapRewardType.CanReceive);
                sectionInfos[(int)eSectionInfo.Chest_lock].SetActive(iRewardStatus == StageModule.eMapRewardType.Lock);
                sectionInfos[(int)eSectionInfo.Chest_empty].SetActive(iRewardStatus == StageModule.eMapRewardType.EndReceive);

                if (sectionInfos[(int)eSectionInfo.Chest_open_all].GetComponent<BtnClickEvent>() == null)
                {
                    // The extra string argument is passed only if the status converts to 0 at the
                    // moment this handler is first attached.
                    if (iRewardStatus == 0)
                    {
                        sectionInfos[(int)eSectionInfo.Chest_open_all].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(iSectionIndex, new System.Action<bool, int>(SectionChestClick), "10-13");
                    }
                    else
                    {
                        sectionInfos[(int)eSectionInfo.Chest_open_all].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(iSectionIndex, new System.Action<bool, int>(SectionChestClick));
                    }

                }

                if (sectionInfos[(int)eSectionInfo.Chest_lock].GetComponent<BtnClickEvent>() == null)
                {
                    sectionInfos[(int)eSectionInfo.Chest_lock].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(iSectionIndex, new System.Action<bool, int>(SectionChestClick));
                }
                if (sectionInfos[(int)eSectionInfo.Chest_empty].GetComponent<BtnClickEvent>() == null)
                {
                    // An already-claimed chest behaves like tapping the section and opens its
                    // ready UI.
                    sectionInfos[(int)eSectionInfo.Chest_empty].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(iSectionIndex, new System.Action<bool, int>(OnSectionClick));
                }
            }
        }

        /// <summary>
        /// Picks the icon kind by testing the ID as item, equip, gem, main role and costume, in
        /// that order. Gem IDs add nothing, and unknown IDs only log a warning. The icon arrives in
        /// a callback and is attached to iRoot through AddChild_OnlyMe; SetDetailForActivityArea
        /// uses this for the clear-reward icon.
        /// </summary>
        public static void AddGlobalIcon(int iID, GameObject iRoot)
        {
            if (ExtendFunction.IsItem(iID))
            {
                Item tItem = new Item(iID);
                Singleton<GlobalIconModule>.Ins.GetItemIcon(tItem, (Item iItem, ItemIcon iItemIcon) =>
                {
                    Utility.AddChild_OnlyMe(iItemIcon.gameObject, iRoot);
                });
            }
            else if (ExtendFunction.IsEquip(iID))
            {
                Equip tEquip = new Equip(iID, 1);
                Singleton<GlobalIconModule>.Ins.GetEquipIcon(tEquip, (Equip iEquip, EquipIcon iEquipIcon) =>
                {
                    Utility.AddChild_OnlyMe(iEquipIcon.gameObject, iRoot);
                });
            }
            else if (ExtendFunction.IsGem(iID))
            {
            }
            else if (ExtendFunction.IsRoleMain(iID))
            {
                RoleMain tRole = new RoleMain(iID);
                Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(tRole, (RoleMain iRoleMain, RoleMainIcon iRoleMainIcon) =>
                {
                    iRoleMainIcon.SetIconType_Role();
                    Utility.AddChild_OnlyMe(iRoleMainIcon.gameObject, iRoot);
                }, isGetTrans: true);

            }
            else if (ExtendFunction.IsCostumes(iID))
            {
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

        /// <summary>
        /// Looks the section up by slot index in the current area's list at click time.
        /// mapBonusState 0 opens a confirm dialog listing the rewards, and OK raises the loading
        /// count and sends the claim; the reply redraws only that slot with the current new and
        /// last-section IDs and lowers the count. State -1 shows a notice that the stage must be
        /// cleared first; any other state only logs.
        /// </summary>
        private void SectionChestClick(bool iStatus, int iNum)
        {
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

            SpecialAreaData curSpArea = Singleton<StageModule>.Ins.NowActiviyArea.ClientAreaData;
            SpecialSectionData _sectionData = Singleton<StageModule>.Ins.GetSpecialSectionListByAreaID(curSpArea.areaID)[iNum];

            // Converts the bonus list into the protobuf reward shape that both dialogs use for
            // their icon list.
            com.teldatia.game.protobuf.GetObjClass proto = RPSUtility.Convert.ToGetObjClass(_sectionData.mapBonus);

            if (_sectionData.mapBonusState == 0)
            {
                string tTitle = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_box);
                string tText = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_box_open);

                Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialogWithIconList(tTitle, tText,
                    rewardList: proto
                    , okCB: () =>
                    {
                        Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
                        Action<com.teldatia.game.protobuf.ReceiveMapBonusRes> sysCB = (com.teldatia.game.protobuf.ReceiveMapBonusRes iRes) =>
                         {
                             ResetTargetIndexSectionStatus(iNum, Singleton<StageModule>.Ins.NeedShowNewID, Singleton<StageModule>.Ins.lastSection.sectionID);
                             Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
                         };

                        Singleton<StageModule>.Ins.SyncReceiveMapBonus(_sectionData.sectionID, isActivity: true, callFunc: sysCB);

                    });
            }
            else if (_sectionData.mapBonusState == -1)
            {
                string tTitle = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_box_item);
                string tText = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_no_pass_no_receive);

                Singleton<GlobalUIModule>.Ins.OneBtnOK_TextDialogWithIconList(title: tTitle, desc: tText, getObjList: proto);
            }
            else
            {
                Debug.Log("已經領取過了喔~!!");
            }
        }

        /// <summary>
        /// An ID of 0 or less removes the icons under ItemRoot. If the ID equals the recorded one,
        /// nothing is done; for example, recorded 5 and new 5 returns at once, while new 7 destroys
        /// the old icon and requests a new one. Only item icons get a click that opens the section.
        /// </summary>
        private void SetDropItem(int iSectionIndex, int iID)
        {
            GameObject[] _infoGos = GetSectionInfos(iSectionIndex);
            if (iID <= 0)
            {
                // Destroy takes effect at the end of the frame, so childCount stays the same
                // during the loop and every child is visited.
                if (_infoGos[(int)eSectionInfo.ItemRoot].transform.childCount > 0)
                {
                    for (int i = 0; i < _infoGos[(int)eSectionInfo.ItemRoot].transform.childCount; i++)
                    {
                        GameObject.Destroy(_infoGos[(int)eSectionInfo.ItemRoot].transform.GetChild(i).gameObject);
                    }
                }
                SectionDropItemIDs[iSectionIndex] = iID;
                return;
            }

            // The recorded ID for the slot decides whether a rebuild is needed.
            int _previousID = -1;
            bool isNeedCreate = false;

            if (iSectionIndex >= SectionDropItemIDs.Length)
            {
                isNeedCreate = true;
            }
            else
            {
                _previousID = SectionDropItemIDs[iSectionIndex];
                if (_previousID == iID)
                {
                    return;
                }
                else
                {
                    isNeedCreate = true;
                }
            }

            if (isNeedCreate)
            {
                {
                    if (_infoGos[(int)eSectionInfo.ItemRoot].transform.childCount > 0)
                    {
                        for (int i = 0; i < _infoGos[(int)eSectionInfo.ItemRoot].transform.childCount; i++)
                        {
                            GameObject.Destroy(_infoGos[(int)eSectionInfo.ItemRoot].transform.GetChild(i).gameObject);
                        }
                    }
                }

                if (ExtendFunction.IsItem(iID))
                {
                    Item tItem = new Item(iID);


                    Singleton<GlobalIconModule>.Ins.GetItemIcon(tItem, (Item iItem, ItemIcon iItemIcon) =>
                    {

                        // Icons load asynchronously, so this runs after SetDropItem has returned
                        // and the ID has been recorded.
                        Utility.AddChild(iItemIcon.gameObject, _infoGos[(int)eSectionInfo.ItemRoot]);

                        BtnClickEvent tBtnClickEvt = iItemIcon.gameObject.GetComponent<BtnClickEvent>();
                        if (tBtnClickEvt == null)
                        {
                            tBtnClickEvt = iItemIcon.gameObject.AddComponent<BtnClickEvent>();
                            tBtnClickEvt.SetBtnClick_CallWithCustomObj<int>(iSectionIndex, new System.Action<bool, int>(OnSectionClick));
                        }
                    });
                }
                else if (ExtendFunction.IsEquip(iID))
                {
                    Equip tEquip = new Equip(iID, 1);

                    Singleton<GlobalIconModule>.Ins.GetEquipIcon(tEquip, (Equip iEquip, EquipIcon iEquipIcon) =>
                    {

                        Utility.AddChild(iEquipIcon.gameObject, _infoGos[(int)eSectionInfo.ItemRoot]);

                    });
                }
                else if (ExtendFunction.IsGem(iID))
                {
                }
                else if (ExtendFunction.IsRoleMain(iID))
                {
                    RoleMain tRole = new RoleMain(iID);

                    Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(tRole, (RoleMain iRoleMain, RoleMainIcon iRoleMainIcon) =>
                    {
                        iRoleMainIcon.SetIconType_Role();
                        Utility.AddChild(iRoleMainIcon.gameObject, _infoGos[(int)eSectionInfo.ItemRoot]);
                    }, isGetTrans: true);
                }
                else if (ExtendFunction.IsCostumes(iID))
                {
                    Costume tCostume = new Costume(iID, 0, eCostumeState.have);
                    Singleton<GlobalIconModule>.Ins.GetCostumeIcon(tCostume, (Costume iCostume, CostumeIcon iCostumeIcon) =>
                    {
                        Utility.AddChild(iCostumeIcon.gameObject, _infoGos[(int)eSectionInfo.ItemRoot]);
                    });
                }
                else
                {
                    Debug.LogWarning("It cant handle for setting id : " + iID);
                }

            }

            // Recorded before the icon callback arrives, so a second call with the same ID while
            // loading does not request a duplicate icon.
            SectionDropItemIDs[iSectionIndex] = iID;
        }

        public void SetNewStatus(int iSectionIndex, bool iStatus)
        {
            GameObject[] _infoGos = GetSectionInfos(iSectionIndex);
            _infoGos[(int)eSectionInfo.New].SetActive(iStatus);
        }

        public void SetArrowStatus(int iSectionIndex, bool iStatus)
        {
            GameObject[] _infoGos = GetSectionInfos(iSectionIndex);
            _infoGos[(int)eSectionInfo.TagArrow].SetActive(iStatus);
        }

        /// <summary>
        /// A true iStatus shows the Lock overlay.
        /// </summary>
        public void SetSectionStatus(int iSectionIndex, bool iStatus, bool iIsBoss = false)
        {
            GameObject[] _infoGos = GetSectionInfos(iSectionIndex);
            _infoGos[(int)eSectionInfo.Lock].SetActive(iStatus);
            _infoGos[(int)eSectionInfo.Boss].SetActive(iIsBoss);
        }

        /// <summary>
        /// Reuses the Touch child's BtnClickEvent and rebinds it to this slot index on every call,
        /// so repeated redraws don't stack handlers.
        /// </summary>
        private void SetSectionClick(int iSectionIndex, int sectionID, System.Action<SpecialSectionData> iBtnClick)
        {
            GameObject[] _infoGos = GetSectionInfos(iSectionIndex);

            sectionClickCallback = iBtnClick;
            BtnClickEvent tBtnClick = null;

            {
                tBtnClick = _infoGos[(int)eSectionInfo.Touch].GetComponent<BtnClickEvent>();
                if (tBtnClick == null)
                {
                    tBtnClick = _infoGos[(int)eSectionInfo.Touch].AddComponent<BtnClickEvent>();
                }
            }
            tBtnClick.SetBtnClick_CallWithCustomObj<int>(iSectionIndex, new System.Action<bool, int>(OnSectionClick), "-1");
            if (iSectionIndex == 0)
            {
                tBtnClick.InputID = "33_02";
            }
        }

        /// <summary>
        /// Reads the list again at click time, so the section opened matches the latest data. If
        /// this is the section flagged as new, the flag is reset in StageModule and the tag is
        /// hidden before the callback and OpenSectionReadyUI run.
        /// </summary>
        public void OnSectionClick(bool iStatus, int iNum)
        {
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
            List<SpecialSectionData> tSectionDataList = Singleton<StageModule>.Ins.GetSpecialSectionListByAreaID(Singleton<StageModule>.Ins.NowActiviyArea.ClientAreaData.areaID);
            SpecialSectionData tSectionData = tSectionDataList[iNum];
            if (tSectionData != null)
            {
                if (tSectionData.sectionID == Singleton<StageModule>.Ins.NeedShowNewID)
                {
                    Singleton<StageModule>.Ins.ResetNewSectionID();
                    SetNewStatus(iNum, false);
                }
                if (sectionClickCallback != null)
                {
                    sectionClickCallback(tSectionData);
                }
                Singleton<StageModule>.Ins.OpenSectionReadyUI(tSectionDataList[iNum]);
            }
        }

        /// <summary>
        /// Logs an error and returns null when the index is not below the SectionInfoGos count.
        /// </summary>
        private GameObject[] GetSectionInfos(int iSectionIndex)
        {
            GameObject[] tResult;
            if (iSectionIndex >= SectionInfoGos.Count)
            {
                Debug.LogError("超過索引範圍~!!");
                return null;
            }

            tResult = SectionInfoGos[iSectionIndex];
            return tResult;
        }

    }

    #endregion

    /// <summary>
    /// Returns the enum names in order, leaving out "None" and "Max" in any letter case;
    /// eActivityBanner yields ["BannerCopy", "BannerContent"], so the result's positions line up
    /// with the enum values 0 upward.
    /// </summary>
    string[] EnumToStringArray<T>()
    {
        List<string> result = new List<string>();
        foreach (string tName in System.Enum.GetNames(typeof(T)))
        {
            if (tName == null)
            {
                continue;
            }
            string tLowerV = tName.ToString().ToLower();
            if (tLowerV != "none" && tLowerV != "max")
            {
                result.Add(tName.ToString());
            }
        }
        return result.ToArray();
    }

    #region UI INIT

    /// <summary>
    /// Marks the activity sections dirty, stores today's server date, applies the default global
    /// settings and resets both static flags before any object lookup. SectionDropItemIDs is sized
    /// only after SectionGo has been found.
    /// </summary>
    private void Awake()
    {
        Singleton<StageModule>.Ins.IsActivitySectionDirty = true;
        SetupEnterActivityTime();

        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);
        //-   -   -   -   -

        m_isInitEnd = false;

        IsNeedUpdate = false;

        IsNeedAutoOpenSection = false;

        m_bannerSelectList = new Dictionary<int, GameObject>();

        mSectionLevel = new SectionInfoMember();
        GameObject tSectionGo = GetGO("Section");

        mSectionLevel.SectionGo = GetGOs(tSectionGo.transform, EnumToStringArray<SectionInfoMember.eLevelBtn>());
        mSectionLevel.ScrollView = GetGO(tSectionGo.transform, "Scroll View");

        mSectionLevel.SectionInfoGos = new List<GameObject[]>();

        // Each slot's info children are looked up under that slot, so list index equals slot
        // index.
        for (int i = 0; i < mSectionLevel.SectionGo.Length; i++)
        {
            mSectionLevel.SectionInfoGos.Add(GetGOs(mSectionLevel.SectionGo[i].transform, EnumToStringArray<SectionInfoMember.eSectionInfo>()));
        }

        mClearItem = GetGOs(tSectionGo.transform, EnumToStringArray<ClearItem>());

        GameObject tBannerScrollList = GetGO("BannerList_mask");
        BannerScrollRect = tBannerScrollList.GetComponent<ScrollRect>();
        mActivityRegion = GetGOs(tBannerScrollList.transform, EnumToStringArray<eActivityBanner>());
        mActivityRegionInfo = GetGOs(EnumToStringArray<eActivityAreaInfo>());

        // The template is hidden and the content root shown; clones are activated one by one in
        // DelayShowBanner.
        mActivityRegion[0].SetActive(false);

        mActivityRegion[1].SetActive(true);
        mCenterBG = GetGO("TopBanner_Root");

        mSectionLevel.SectionDropItemIDs = new int[mSectionLevel.SectionGo.Length];

        m_ReturnGO = CreateReturnButton_AndAutoAddParent();
        m_ReturnGO.AddComponent<ReturnBtnScript>();
        m_ReturnGO.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled);
        m_ReturnGO.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.ActivitySection);

        GameObject tProgressGo = GetGO("progress");
        if (tProgressGo != null)
        {
            // ActivityArea_UI is set only when the component is added here; a component already on
            // the object keeps its own value.
            m_starBar = tProgressGo.GetComponent<ActivityArea_StarBar>();
            if (m_starBar == null)
            {
                m_starBar = tProgressGo.AddComponent<ActivityArea_StarBar>();
                m_starBar.ActivityArea_UI = this.gameObject;
            }
        }
        else
        {
            Debug.LogError("進度條未發現");
        }

        spendTime = mActivityRegionInfo[(int)eActivityAreaInfo.Time_Text].GetComponent<Text>();


        ExtendFunction.SetText(GetGO("Title_Text"), eGameText.UIPhrase.Stage.reward_pass);

        // A BtnClickEvent is made sure of here because SetDetailForActivityArea gets it with
        // GetComponent and never adds one.
        BtnClickEvent iBtnEvent = mActivityRegionInfo[(int)eActivityAreaInfo.Tip_Btn].GetComponent<BtnClickEvent>();
        if (iBtnEvent == null)
        {
            iBtnEvent = mActivityRegionInfo[(int)eActivityAreaInfo.Tip_Btn].AddComponent<BtnClickEvent>();
        }
        ExtendFunction.SetText(GetGO(mActivityRegionInfo[(int)eActivityAreaInfo.Tip_Btn].transform, "Text"),
            GetGameText(eGameText.UIPhrase.Stage.tip_guide));


    }

    /// <summary>
    /// Kept in this order: the camera must exist before the sync, because the background root under
    /// it is found in the camera callback.
    /// </summary>
    void Start()
    {
        m_stageModule = Singleton<StageModule>.Ins;

        // The banners are built before GetLastActivity, because UpdateBannerSelectState and
        // UpdateBannerPosition need m_bannerSelectList filled for every area.
        Action callBack = () =>
        {
            //先產生(靜態)分區Banner
            SetAllAreaBanner();
            //靜態完才會需要動態的部分
            GetLastActivity();            
        };

        //先取得活動分區，取得資料後才會建立分區banner
        Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera("RTCamera_Stage", (iGO) =>
        {
            m_RtGo = iGO;
            m_BGRoot = GetGO(m_RtGo.transform, "Bg_root");
            // The difficulty is set to Activity before the sync that follows.
            Singleton<StageModule>.Ins.nowStageDifficulty = eStageDifficulty.Activity;
            m_stageModule.SyncActivityArea(callBack);

        });

        CreateHomeButton_AndAutoAddParent();
        Singleton<RedDotModule>.Ins.SetSystemBtnNewState(eSystemIDData.ActivitySection, eHaveState.HaveOpen);
    }

    public override void OnCreateUISend(params object[] iObject)
    {
    }

    /// <summary>
    /// Runs when a UI stacked on top is destroyed. The camera is shown again; with IsNeedUpdate,
    /// the areas are re-synced and every banner rebuilt under the loading counter, otherwise only
    /// the default area is reloaded.
    /// </summary>
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        m_RtGo.SetActive(true);

        if (IsNeedUpdate)
        {
            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
            m_stageModule.SyncActivityArea(() =>
            {
                SetAllAreaBanner();
                GetLastActivity();
                IsNeedUpdate = false;
                Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
            });
        }
        else
        {
            GetLastActivity();
            IsNeedUpdate = false;
        }


    }

    #region - 全域設定 -

    /// <summary>
    /// With no current area the default settings apply; otherwise the area's energyItemRequire is
    /// passed as the stamina cost.
    /// </summary>
    void UpdateGlobalSetting()
    {
        if (Singleton<StageModule>.Ins.NowActiviyArea == null)
        {
            Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);
            return;
        }
        int tActivityStaminaCost = Singleton<StageModule>.Ins.NowActiviyArea.ClientAreaData.energyItemRequire;
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, tActivityStaminaCost);
    }

    #endregion

    #region - Esc key ( backButton ) -

    /// <summary>
    /// The flags are cleared and the camera destroyed at once, while the view itself is destroyed
    /// only in the dismiss callback.
    /// </summary>
    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
        IsNeedUpdate = false;
        IsNeedAutoOpenSection = false;
        
        UnityEngine.Object.Destroy(m_RtGo);

        OnUIDismiss(() =>
        {
            DesrtoyUIView_MySelf();
        });

    }

    #endregion

    /// <summary>
    /// iObject[0] is cast to string, so a non-string first argument throws; only "UpdateUI" is
    /// handled, and it just marks the next OnUpdateUI for a full refresh.
    /// </summary>
    public override void OnUIMessage(params object[] iObject)
    {
        string tMessage = (string)iObject[0];
        switch (tMessage)
        {
            case "UpdateUI":
                IsNeedUpdate = true;
                break;
        }
    }

    /// <summary>
    /// Closes without the dismiss step: the camera and the view are destroyed, the sections are
    /// marked dirty and coroutines stop.
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        IsNeedUpdate = false;
        IsNeedAutoOpenSection = false;
        UnityEngine.Object.Destroy(m_RtGo);
        GameObject.Destroy(this.gameObject);
        Singleton<StageModule>.Ins.IsActivitySectionDirty = true;
        StopAllCoroutines();
    }

    #endregion ENditUI

    #region SPECIAL AREA : ACTIVITY

    /// <summary>
    /// The dirty flag is written only when the StageModule singleton exists.
    /// </summary>
    void OnDisable()
    {
        if (Singleton<StageModule>.isSingletonExist())
        {
            Singleton<StageModule>.Ins.IsActivitySectionDirty = true;
        }
        StopAllCoroutines();
    }

    /// <summary>
    /// The area from GetDefActivityArea becomes the current one and fills the header. With an area,
    /// its banner is highlighted and its sections are fetched before the grid is drawn; with none,
    /// GetDetailForActivity runs at once and hides the center banner.
    /// </summary>
    private void GetLastActivity()
    {
        StageModule.ActivityAreaMember tData = Singleton<StageModule>.Ins.GetDefActivityArea();

        Singleton<StageModule>.Ins.NowActiviyArea = tData;
        SetDetailForActivityArea(tData);
        if (tData != null)
        {
            UpdateBannerSelectState(tData.ClientAreaData.areaID);
        }
        
        if (tData != null)
        {
            Singleton<StageModule>.Ins.GetActivitySectionByArea(tData.ClientAreaData.areaID, () =>
            {
                GetDetailForActivity();
            });
        }
        else
        {
            GetDetailForActivity();
        }
    }

    private void GetDetailForActivity()
    {
        if (Singleton<StageModule>.Ins.NowActiviyArea != null)
        {
            SpecialAreaData _spArea = Singleton<StageModule>.Ins.NowActiviyArea.ClientAreaData;
            if (mCenterBG != null)
            {
                Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
                // The count raised here is lowered in the callback, or in the inactive-view branch
                // of DelayLoadCenterBanner.
                DelayLoadCenterBanner(() =>
                 {
                     SetDetailForActivitySection(_spArea);
                     CheckNeedOpenNextSection();
                     Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
                 });
            }
            else
            {
                if (m_isInitEnd)
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                }
            }
        }
        else
        {
            if (mCenterBG != null)
            {
                mCenterBG.SetActive(false);
                SetDetailForActivitySection(null);
            }
            if (m_isInitEnd)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
        }
    }

    /// <summary>
    /// Downloads the current area's center banner image, sets it on the "Image" child and then runs
    /// iCallBack. The area is read when the download starts, not when it ends.
    /// </summary>
    private void DelayLoadCenterBanner(System.Action iCallBack)
    {
        Singleton<UIPrefabCreatorModule>.Ins.Download_BackendPng_toSprite(Singleton<StageModule>.Ins.NowActiviyArea.ServerAreaData.bannerCenter, (bannerSprite) =>
        {
            // The download can complete after the view is closed or hidden; the check avoids
            // writing into destroyed objects; the callback is skipped but the loading count is
            // still lowered.
            if (this == null || !this.gameObject.activeInHierarchy)
            {
                Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();

                return;
            }
            if (mCenterBG == null)
            {
                return;
            }
            Image tImg = GetGO(mCenterBG.transform, "Image").GetComponent<Image>();
            if (tImg != null)
            {
                tImg.sprite = bannerSprite;
            }

            if (iCallBack != null)
            {
                iCallBack();
            }

        });
    }

    /// <summary>
    /// If nowSection is lastSection, lastSection is opened. Otherwise the section after nowSection
    /// is opened when it exists and lies in the same area, else nowSection itself. For example, if
    /// sections 101 and 102 share an area and nowSection is 101 with next 102, then 102 opens.
    /// </summary>
    public void CheckNeedOpenNextSection()
    {
        if (IsNeedAutoOpenSection)
        {
            if (Singleton<StageModule>.Ins.nowSection.sectionID == Singleton<StageModule>.Ins.lastSection.sectionID)
            {
                Singleton<StageModule>.Ins.OpenSectionReadyUI(Singleton<StageModule>.Ins.lastSection);
            }
            else
            {
                SpecialSectionData _sectionData = null;
                if (Singleton<StageModule>.Ins.nowSection.next != null)
                {
                    _sectionData = Singleton<StageModule>.Ins.GetSpecialSectionBySectionID(Singleton<StageModule>.Ins.nowSection.next.sectionID);
                }
                if (_sectionData == null)
                {
                    Singleton<StageModule>.Ins.OpenSectionReadyUI(Singleton<StageModule>.Ins.nowSection);
                }
                else
                {
                    if (_sectionData.areaID.areaID != Singleton<StageModule>.Ins.nowSection.areaID.areaID)
                    {
                        Singleton<StageModule>.Ins.OpenSectionReadyUI(Singleton<StageModule>.Ins.nowSection);
                    }
                    else
                    {
                        Singleton<StageModule>.Ins.OpenSectionReadyUI(_sectionData);
                    }
                }

            }
        }
        IsNeedAutoOpenSection = false;
    }

    /// <summary>
    /// Draws the grid with -1 for the new and last-section IDs, so no tag or arrow shows, updates
    /// the star bar chests, and calls UIInitEnd only on the first load.
    /// </summary>
    private void SetDetailForActivitySection(SpecialAreaData iSpAreaData)
    {
        mSectionLevel.SetUI_SectionStatus(iSpAreaData, -1, -1, (SpecialSectionData selectSectionData) =>
        {
            Debug.Log("打開 關卡嚕~!!");
        });

        if (m_starBar != null)
        {
            m_starBar.SetChestStatus(iSpAreaData);
        }


        if (!m_isInitEnd)
        {
            UIInitEnd();
        }
        StartCoroutine(DelayInitCloseLoading());
    }

    /// <summary>
    /// Later calls only wait one frame. The first call waits a second frame, starts the banner
    /// scroll to the current area, and then sets m_isInitEnd.
    /// </summary>
    private IEnumerator DelayInitCloseLoading()
    {
        yield return null;

        if (!m_isInitEnd)
        {
            yield return null;
            if (Singleton<StageModule>.Ins.NowActiviyArea != null)
            {
                StartCoroutine(UpdateBannerPosition(Singleton<StageModule>.Ins.NowActiviyArea.ClientAreaData.areaID));
            }
            m_isInitEnd = true;
        }
    }

    /// <summary>
    /// Clears the highlight map and removes previous banners, sorts areas by priority from high to
    /// low (7, 5, 3 for priorities 3, 7, 5) and builds one banner each. While teaching is active,
    /// the tutorial area is moved first and made current.
    /// </summary>
    private void SetAllAreaBanner()
    {
        m_bannerSelectList.Clear();
        DeleteAllChildGo(mActivityRegion[(int)eActivityBanner.BannerContent]);
        bool tIsFirst = true;

        StageModule tStageModule = Singleton<StageModule>.Ins;
        //ActivityAreaList是當前玩家可選擇狀況下同時也有(去過的有)的活動的活動
        //根據活動分區優先度進行排列DESC 大->小
        List<StageModule.ActivityAreaMember> tDataList = tStageModule.ActivityAreaList.Values
            .OrderByDescending(x => x.ClientAreaData.priority).ToList();

        if (Singleton<TeachingModule>.Ins.GetTeachingStatus())
        {
            int tutorialId = GetOtherSettingValue(eOtherSettings.Tutorial_Use_SpecialArea);
            StageModule.ActivityAreaMember tutorailArea = tDataList.FirstOrDefault(x => x.ClientAreaData.areaID == tutorialId);
            if (tutorailArea != null)
            {
                tDataList.Remove(tutorailArea);
                tDataList.Insert(0, tutorailArea);
                tStageModule.NowActiviyArea = tutorailArea;
            }
        }

        foreach (StageModule.ActivityAreaMember tAreaData in tDataList)
        {
            // The member is looked up again by areaID, so ActivityAreaList must be keyed by
            // areaID.
            StageModule.ActivityAreaMember _spAreaMember = tStageModule.ActivityAreaList[tAreaData.ClientAreaData.areaID];

            GameObject tBanner = DelayShowBanner(_spAreaMember);
            if (tIsFirst)
            {
                tIsFirst = false;
                tBanner.GetorAddComponent<BtnClickEvent>().InputID = "33_01";
            }
        }
    }

    /// <summary>
    /// A null area hides the title and info and applies the default settings. Otherwise the
    /// background, description, name, countdown visibility, clear reward and tip button are filled
    /// from the area data.
    /// </summary>
    private void SetDetailForActivityArea(StageModule.ActivityAreaMember iSpAreaData)
    {
        if (iSpAreaData == null)
        {
            mActivityRegionInfo[(int)eActivityAreaInfo.Title].SetActive(false);
            mActivityRegionInfo[(int)eActivityAreaInfo.Info].SetActive(false);
            UpdateGlobalSetting();
        }
        else
        {
            UpdateGlobalSetting();
            if (m_BGRoot != null)
            {
                // The region's background prefab is requested by bgAssetID and parented under
                // m_BGRoot when it arrives.
                Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(iSpAreaData.ClientAreaData.regionID.bgAssetID, (iGo) =>
                {
                    Utility.AddChild_OnlyMe(iGo, m_BGRoot);
                });
            }

            mActivityRegionInfo[(int)eActivityAreaInfo.Title].SetActive(true);
            mActivityRegionInfo[(int)eActivityAreaInfo.Info].SetActive(true);
            mActivityRegionInfo[(int)eActivityAreaInfo.ItemGetDesc].SetActive(true);
            mActivityRegionInfo[(int)eActivityAreaInfo.ItemGetDesc].GetComponent<Text>().text = iSpAreaData.ClientAreaData.areaDescribe.GetTextByNewLineSymbol();

            mActivityRegionInfo[(int)eActivityAreaInfo.Condition_Text].GetComponent<Text>().text =
                        GetGameText(eGameText.UIPhrase.Stage.activity_area_condition);
            mActivityRegionInfo[(int)eActivityAreaInfo.ScenesName_Text].GetComponent<Text>().text = iSpAreaData.ClientAreaData.areaName;
            SetAreaLimit(iSpAreaData);

            // An endTime of -1 hides the countdown, which FixedUpdate then skips; DelayShowBanner
            // shows an empty time range for the same value.
            if (iSpAreaData.ServerAreaData.endTime == -1)
            {
                spendTime.gameObject.SetActive(false);
            }
            else
            {
                spendTime.gameObject.SetActive(true);
            }

            if (mClearItem[1] != null)
            {
                List<SpecialSectionData> tSpSectionList = Singleton<StageModule>.Ins.GetSpecialSectionListByAreaID(iSpAreaData.ClientAreaData.areaID);

                //由後往前找
                int tSecIndex = -1;
                // The loop runs forward but overwrites tSecIndex each time, so it ends on the last
                // section that has rewards; with rewards on sections 2 and 5 of six, it picks 5.
                for (int i = 0; i < tSpSectionList.Count; i++)
                {
                    if (tSpSectionList[i].mapBonus != null && tSpSectionList[i].mapBonus.Count > 0)
                    {
                        tSecIndex = i;
                    }
                }

                if (tSecIndex != -1)
                {
                    SpecialSectionData tSectionData = tSpSectionList[tSecIndex];

                    // The first reward must exist and its chgToObjID must not be -1 for the icon
                    // to show.
                    if (tSectionData != null && tSectionData.mapBonus != null 
                        && tSectionData.mapBonus.Count > 0 
                        && tSectionData.mapBonus[0].chgToObjID != -1)
                    {
                        mClearItem[0].gameObject.SetActive(true);

                        SectionInfoMember.AddGlobalIcon(tSectionData.mapBonus[0].chgToObjID, mClearItem[1]);
                        if (mClearItem[2] != null)
                        {
                            mClearItem[2].SetActive(tSectionData.mapBonusState == 1);
                        }
                    }
                    else
                    {
                        mClearItem[0].gameObject.SetActive(false);
                    }
                }
                else
                {
                    mClearItem[0].gameObject.SetActive(false);
                }
            }

            // A url of "-1" hides the tip button. Otherwise its click is rebound to open the
            // placard UI with this url, with loading shown until the UI is created.
            if (iSpAreaData.ClientAreaData.url != "-1")
            {
                mActivityRegionInfo[(int)eActivityAreaInfo.Tip_Btn].SetActive(true);

                BtnClickEvent tBtnEvent = mActivityRegionInfo[(int)eActivityAreaInfo.Tip_Btn].GetComponent<BtnClickEvent>();
                tBtnEvent.SetBtnClick_CallWithCustomObj<string>(iSpAreaData.ClientAreaData.url, (iStatus, iUrl) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(true);
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<WebPlacard_MainUI>("Placard_MainUI", (iWebPlacard) =>
                        {
                            Singleton<LoadingViewModule>.Ins.Loading(false);
                        }, iUrl);
                });
            }
            else
            {
                mActivityRegionInfo[(int)eActivityAreaInfo.Tip_Btn].SetActive(false);
            }

        }
    }

    /// <summary>
    /// With a null argument it reads NowActiviyArea, then formats the remaining count against
    /// arealimit through the fraction text.
    /// </summary>
    void SetAreaLimit(StageModule.ActivityAreaMember iSpAreaData = null)
    {
        if (iSpAreaData == null)
        {
            iSpAreaData = Singleton<StageModule>.Ins.NowActiviyArea;
        }
        //活動狀態由於不是BanerList而為dropDownText所以要再檢查一次
        string jumpFormatstring = string.Format(
            GetGameText(eGameText.UIPhrase.Global.fraction), iSpAreaData.GetRemainCount, iSpAreaData.ClientAreaData.arealimit);
    }

    /// <summary>
    /// Clones the template, records the "Select" child for highlighting, and sets the name and the
    /// start~end time text. The banner image loads asynchronously. A click fetches that area's
    /// sections and then makes it current, redrawing the header, grid, highlight and stamina cost.
    /// GetDetailForActivity keeps its own count pair, so the counts still balance.
    /// </summary>
    private GameObject DelayShowBanner(StageModule.ActivityAreaMember iAreaData)
    {
        GameObject tBanner = GameObject.Instantiate(mActivityRegion[(int)eActivityBanner.BannerCopy]) as GameObject;
        Utility.AddChild(tBanner , mActivityRegion[(int)eActivityBanner.BannerContent], false);
        tBanner.SetActive(true);

        m_bannerSelectList.Add(iAreaData.ClientAreaData.areaID, GetGO(tBanner.transform, "Select"));
        var tText = GetGO(tBanner.transform, "Text_Title").GetComponent<Text>();
        tText.text = iAreaData.ClientAreaData.areaName;
        tText = GetGO(tBanner.transform, "Text_Time").GetComponent<Text>();
        tText.text = iAreaData.ServerAreaData.endTime != -1 ? Singleton<TimeModule>.Ins.GetTimeString_General(iAreaData.ServerAreaData.startTime) + "~" + Singleton<TimeModule>.Ins.GetTimeString_General(iAreaData.ServerAreaData.endTime) : String.Empty;

        Singleton<UIPrefabCreatorModule>.Ins.Download_BackendPng_toSprite(iAreaData.ServerAreaData.banner, (bannerSprite) =>
        {
            GetGO(tBanner.transform, "Image").SetActive(true);
            Image tImg = GetGO(tBanner.transform, "Image").GetComponent<Image>();
            tImg.sprite = bannerSprite;
        });

        BtnClickEvent _SelectSectionBtnEvt = tBanner.GetorAddComponent<BtnClickEvent>();
        _SelectSectionBtnEvt.SetBtnClick_CallWithCustomObj<int>(iAreaData.ClientAreaData.areaID, (iStatus, iNum) =>
        {

            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();//增加讀條計數，因為DelayShowBanner事件會觸發結束讀條
            Singleton<StageModule>.Ins.GetActivitySectionByArea(iNum, () =>
            {
                Singleton<StageModule>.Ins.NowActiviyArea = Singleton<StageModule>.Ins.ActivityAreaList[iNum];
                SetDetailForActivityArea(Singleton<StageModule>.Ins.NowActiviyArea);
                GetDetailForActivity();

                UpdateBannerSelectState(iNum);

                //更新數值
                int tActivityStaminaCost = Singleton<StageModule>.Ins.NowActiviyArea.ClientAreaData.energyItemRequire;
                Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, tActivityStaminaCost);

                Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
            });

        });

        return tBanner;
    }

    /// <summary>
    /// Children are collected first and then destroyed, so the loop does not depend on the child
    /// list changing while it is read.
    /// </summary>
    void DeleteAllChildGo(GameObject iGo)
    {
        if (iGo == null)
        {
            return;
        }
        List<GameObject> mChildList = new List<GameObject>();
        for (int i = 0; i < iGo.transform.childCount; i++)
        {
            mChildList.Add(iGo.transform.GetChild(i).gameObject);
        }
        foreach (GameObject tGo in mChildList)
        {
            if (tGo != null)
            {
                GameObject.Destroy(tGo);
            }
        }
    }

    /// <summary>
    /// Highlights only once a banner exists for every area; each Select object is shown only when
    /// its key equals selectAreaId.
    /// </summary>
    private void UpdateBannerSelectState(int selectAreaId)
    {
        if (m_bannerSelectList == null || m_bannerSelectList.Count == 0)
        {
            return;
        }
        if (m_bannerSelectList.Count >= Singleton<StageModule>.Ins.ActivityAreaList.Count)
        {
            foreach (var item in m_bannerSelectList)
            {
                item.Value.SetActive(item.Key == selectAreaId);
            }
        }

    }

    /// <summary>
    /// Waits frame by frame until a banner exists for every area, then finds the banner root (the
    /// grandparent of its Select child) among the content children. The position is 1 - k /
    /// childCount, where k is i + 1 in the lower half and i - 1 in the upper half. With 6 banners,
    /// index 4 gives 1 - 5/6 ≈ 0.17 and index 1 gives 1.0.
    /// </summary>
    private IEnumerator UpdateBannerPosition(int selectAreaId)
    {
        if (m_bannerSelectList == null || m_bannerSelectList.Count == 0)
        {
            yield return null;
        }
        while(m_bannerSelectList.Count < Singleton<StageModule>.Ins.ActivityAreaList.Count)
        {
            yield return null;
        }

        if (m_bannerSelectList.Count >= Singleton<StageModule>.Ins.ActivityAreaList.Count)
        {
            Transform parent = mActivityRegion[(int)eActivityBanner.BannerContent].transform;
            Transform target = m_bannerSelectList[selectAreaId].transform.parent.parent;
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform tracker = parent.GetChild(i);
                if (tracker == target)
                {
                    float value = 1.0f - ((float)(i >= (parent.childCount / 2) ? i + 1 : i -1) / parent.childCount);
                    BannerScrollRect.verticalNormalizedPosition = value;
                    break;
                }
            }
        }

    }

    /// <summary>
    /// On every physics step while the countdown is visible, the area's end time minus server time
    /// is split into days, hours, minutes and seconds; 1 day 2 h 3 min 4 s passes 1, 2, 3, 4 to the
    /// text.
    /// </summary>
    void FixedUpdate()
    {
        var tSpA = Singleton<StageModule>.Ins.NowActiviyArea;
        if (tSpA == null)
        {
            return;
        }

        if (mActivityRegionInfo == null || mActivityRegionInfo.Length <= 0)
        {
            return;
        }

        if (!spendTime.isActiveAndEnabled)
        {
            return;
        }

        System.DateTime _dt = Utility.ServerLongToDateTime(tSpA.ServerAreaData.endTime);
        System.TimeSpan _diff = _dt - Singleton<TimeModule>.Ins.ServerTime;

        spendTime.text = GetGameText(eGameText.UIPhrase.Stage.activity_area_spend_time, _diff.Days, _diff.Hours, _diff.Minutes, _diff.Seconds);
    }

    #endregion

    #region 特殊需求//玩家最後見到Banner的時間

    /// <summary>
    /// Stores the server date as an eight-digit year-month-day string under
    /// "EnterActivityStageTimeKey".
    /// </summary>
    void SetupEnterActivityTime()
    {
        var _tStr = Singleton<TimeModule>.Ins.ServerTime.ToString("yyyyMMdd");
        Singleton<PlayerPrefsModule>.Ins.SetString("EnterActivityStageTimeKey", _tStr, true);
    }

    /// <summary>
    /// Clears BannerModule's cached activity images, but only when that module exists.
    /// </summary>
    void OnDestroy()
    {
        if (Singleton<BannerModule>.isSingletonExist())
        {
            Singleton<BannerModule>.Ins.ClearCache_ActivityBigPng();
        }
    }
    #endregion
}
