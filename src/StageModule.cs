/*
 * Keeps the player's stage choice and progress on the client. It reads settings rows for regions,
 * areas, sections and special areas from SettingsModule and filters them with LINQ. Server replies
 * are written straight into those rows' runtime fields such as areaState, sectionState, starCount
 * and isSync. Every request goes through SendPacket and ends in a callback, so callers must wait
 * for that callback before reading the updated rows. Region and area syncs are chained through a
 * queue, with each request sent only from the previous reply. Fight, sweep, bonus and refresh
 * replies apply their costs and rewards through RPSUtility before the caller gets the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using com.teldatia.game.protobuf;

/// <summary>
/// 關卡管理: the chosen difficulty, region, area and section, the progress the server reports
/// (written into the stage settings rows' runtime fields), the daily and activity areas, and the
/// stage requests (fight, sweep, map bonus, refresh).
/// </summary>
public class StageModule : DataModuleBase
{
    #region enum / class
    /// <summary>地圖(寶箱)獎勵的狀態</summary>
    public enum eMapRewardType
    {
        /// <summary>沒有獎勵</summary>
        None = -2,
        /// <summary>條件未達成</summary>
        Lock = -1,
        /// <summary>可以領取</summary>
        CanReceive = 0,
        /// <summary>已經領取</summary>
        EndReceive = 1,
        /// <summary>領取中</summary>
        BeginReceive = 2,
    }

    /// <summary>關卡狀態 (sectionState)</summary>
    public enum eSectionStateType
    {
        /// <summary>已開啟未通關</summary>
        NotClear = 0,
        /// <summary>已通關</summary>
        Clear = 1,
        /// <summary>未解鎖</summary>
        Lock = 2,
        /// <summary>今天不能挑戰</summary>
        CanNotPlay = 3,
    }

    /// <summary>區域狀態 (areaState)：-1.不開啟 0.已開啟未完成 1.有星星未集滿 2.集滿星星</summary>
    public enum eAreaStateType
    {
        Lock = -1,
        /// <summary>
        /// The filters treat any state &gt;= NewOpen (0) as open, so NewOpen, NotFull and Finish
        /// all count as open and only Lock (-1) is closed.
        /// </summary>
        NewOpen = 0,
        NotFull = 1,
        Finish = 2,
    }

    /// <summary>特殊區域的類型 (SpecialAreaData.areaType)</summary>
    public enum eSpAreaType
    {
        /// <summary>
        /// GetAllSpecialAreaList matches this value against SpecialAreaData.areaType.
        /// </summary>
        Daily = 1,
        Activity = 2,
    }

    /// <summary>關卡準備介面的訊息</summary>
    public enum eStageUIMessageType
    {
        /// <summary>
        /// SyncFightingRequest sends this to SectionReady_OB when a battle returns to the map, so
        /// the ready view closes.
        /// </summary>
        DesrtoyUIView,
        SweepAgain,
    }

    /// <summary>區域星數寶箱 (receiveStarReward 的索引)</summary>
    public enum eStarChestLv
    {
        /// <summary>
        /// The value is the index into an area's receiveStarReward list, so One is element 0 and
        /// Three is element 2.
        /// </summary>
        One = 0,
        Two = 1,
        Three = 2,
    }

    /// <summary>掃蕩次數</summary>
    public enum eSweepType
    {
        /// <summary>
        /// The value is the sweep count itself, so (int)eSweepType.Ten is 10.
        /// </summary>
        One = 1,
        Ten = 10,
    }

    /// <summary>一個活動區域: the settings row and what the server says about it</summary>
    public class ActivityAreaMember
    {
        /// <summary>
        /// SyncActivityArea builds a member only when this settings row exists, so members it
        /// creates always have it.
        /// </summary>
        public SpecialAreaData ClientAreaData;
        public ActivityAreaClass ServerAreaData;

        /// <summary>今天還可以挑戰的次數</summary>
        public int GetRemainCount
        {
            // Example: arealimit 5 and passedCount 2 give 3. Unlike LastDailyCount this is not
            // clamped at zero, so it goes below zero when passedCount exceeds arealimit.
            get { return ClientAreaData.arealimit - ServerAreaData.passedCount; }
        }

        /// <summary>伺服器時間在活動時間內 (endTime 為 -1 時沒有結束時間)</summary>
        public bool IsActivityTime()
        {
            DateTime _now = Singleton<TimeModule>.Ins.ServerTime;
            // Before startTime the area is closed. After that, endTime -1 means it has no end;
            // otherwise the end is exclusive, so now must be strictly earlier.
            if (_now < Utility.ServerLongToDateTime(ServerAreaData.startTime)) { return false; }
            return ServerAreaData.endTime == -1 || _now < Utility.ServerLongToDateTime(ServerAreaData.endTime);
        }
    }
    #endregion

    /// <summary>自動戰鬥倒數秒數</summary>
    private const int const_AutoFightCountDownSec = 3;
    /// <summary>
    /// This prefab name is passed to UIPrefabCreatorModule when the section ready UI is opened.
    /// </summary>
    private const string const_SectionReadyUI = "Level_Ready_OB";

    /// <summary>
    /// The singleton is looked up on every access rather than cached in a field.
    /// </summary>
    private SettingsModule Settings { get { return Singleton<SettingsModule>.Ins; } }

    /// <summary>
    /// Reports init complete right at Start. Stage state is filled in later by the Sync methods,
    /// not here.
    /// </summary>
    void Start()
    {
        if (InitComplete_OutCallBack != null)
        {
            InitComplete_OutCallBack();
        }
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    #region 目前選擇的關卡
    /// <summary>
    /// Both default to Normal. The Sync methods take the difficulty as a parameter instead of
    /// reading these fields.
    /// </summary>
    public eStageDifficulty stageDifficulty = eStageDifficulty.Normal;
    public eStageDifficulty nowStageDifficulty = eStageDifficulty.Normal;
    /// <summary>
    /// SyncGetLastSection fills the region, area and section only while they are still null, so a
    /// choice made earlier is kept.
    /// </summary>
    public StageRegionData nowRegion;
    public StageAreaData nowArea;
    public StageSectionData nowSection;
    /// <summary>最新開放的關卡</summary>
    public StageSectionData lastSection;
    public SpecialAreaData nowDailyArea;
    public SpecialSectionData nowDailySection;
    /// <summary>
    /// SyncActivityArea sets this to null when its area no longer appears in the server's list.
    /// </summary>
    public ActivityAreaMember NowActiviyArea;
    /// <summary>
    /// The key is the area ID. The dictionary is cleared and rebuilt on every SyncActivityArea
    /// reply.
    /// </summary>
    public Dictionary<int, ActivityAreaMember> ActivityAreaList = new Dictionary<int, ActivityAreaMember>();

    /// <summary>今天每日關卡已挑戰次數</summary>
    public int DailyCount;
    /// <summary>今天每日關卡剩餘次數</summary>
    public int LastDailyCount { get { return nowDailyArea != null ? Mathf.Max(0, nowDailyArea.arealimit - DailyCount) : 0; } }

    /// <summary>新開放而要標示的關卡，-1 為沒有</summary>
    public int NeedShowNewID = -1;
    /// <summary>
    /// SetLastSectionBySectionID and SetAreaState set this to true, and only ResetOpenNewAreaTip
    /// clears it.
    /// </summary>
    public bool IsOpenNewArea;
    /// <summary>
    /// Set only when the latest section moves to a different area; SetAreaState does not set it.
    /// </summary>
    public bool IsShowOpenAreaAnima;
    /// <summary>
    /// Set after a SyncGetLastSection reply. ReSetIsGetLastSection clears it so the latest section
    /// is asked for again.
    /// </summary>
    public bool IsGetLastSection;
    /// <summary>
    /// The same SyncGetLastSection reply sets this, and ReSetIsGetLastDialySection clears it
    /// separately.
    /// </summary>
    private bool m_isGetLastDailySection;
    /// <summary>
    /// Cleared only when the sync started by GetActivitySectionByArea returns.
    /// </summary>
    public bool IsActivitySectionDirty;
    /// <summary>
    /// Cleared when GetAllDailyData's area reply arrives, before its section sync is sent.
    /// </summary>
    public bool IsNeedUpdateDaily;
    /// <summary>
    /// AutoCountDown checks this after each second. SyncFightingRequest sets it to false when the
    /// server refuses a fight.
    /// </summary>
    public bool IsNeedAutoFight { get; private set; }

    public GameObject SectionGO;
    public GameObject EdetorGO;

    public eSweepType sweepType = eSweepType.One;
    /// <summary>
    /// Holds the times of the last successful sweep and is set together with sweepSectionResList.
    /// </summary>
    public int sweepTimes;
    /// <summary>
    /// Replaced, not appended to, on each successful sweep.
    /// </summary>
    public List<GetObjClass> sweepSectionResList = new List<GetObjClass>();

    /// <summary>Key: areaID，每日區域今天的完成次數</summary>
    private Dictionary<int, int> m_dic_DailyFinishTimes = new Dictionary<int, int>();
    #endregion

    #region 設定資料
    /// <summary>
    /// Each query reads the settings list again, so results always reflect the latest runtime
    /// fields the Sync methods wrote.
    /// </summary>
    public List<StageRegionData> GetAllRegionList() { return Settings.GetSettingsData<StageRegionData>(); }

    public List<StageRegionData> GetRegionListByDifficulty(eStageDifficulty ieDifficulty)
    {
        // ToList builds a new list on each call, so callers can change the returned list without
        // changing the settings list.
        return GetAllRegionList().Where(iRegion => iRegion.difficultyType == (int)ieDifficulty).ToList();
    }

    /// <summary>有任何已開放區域的地區</summary>
    public List<StageRegionData> GetOpenRegionListByDifficulty(eStageDifficulty ieDifficulty)
    {
        // A region counts as open when at least one of its areas has state >= NewOpen. The area
        // filter runs once for each region.
        return GetRegionListByDifficulty(ieDifficulty).Where(iRegion => GetOpenAreaListByRegionID(iRegion.regionID).Count > 0).ToList();
    }

    public List<StageAreaData> GetAllAreaList() { return Settings.GetSettingsData<StageAreaData>(); }

    public List<StageAreaData> GetAreaListByRegionID(int iRegionID)
    {
        // Rows with no linked region are skipped rather than dereferenced.
        return GetAllAreaList().Where(iArea => iArea.regionID != null && iArea.regionID.regionID == iRegionID).ToList();
    }

    public List<StageAreaData> GetOpenAreaListByRegionID(int iRegionID)
    {
        return GetAreaListByRegionID(iRegionID).Where(iArea => iArea.areaState >= (int)eAreaStateType.NewOpen).ToList();
    }

    public bool IsOpenThisArea(int iAreaID)
    {
        // Normal areas are searched first, and special areas only when no normal area has the ID.
        // An unknown ID gives false.
        StageAreaData _area = GetAllAreaList().Find(iArea => iArea.areaID == iAreaID);
        if (_area != null) { return _area.areaState >= (int)eAreaStateType.NewOpen; }
        SpecialAreaData _spArea = Settings.GetSettingsData<SpecialAreaData>().Find(iArea => iArea.areaID == iAreaID);
        return _spArea != null && _spArea.areaState >= (int)eAreaStateType.NewOpen;
    }

    public List<StageSectionData> GetAllSectionList() { return Settings.GetSettingsData<StageSectionData>(); }

    public StageSectionData GetSectionBySectionID(int iSectionID)
    {
        // Linear search that returns null for an unknown ID. The callers in this class check for
        // null before use.
        return GetAllSectionList().Find(iSection => iSection.sectionID == iSectionID);
    }

    public List<StageSectionData> GetSectionListByAreaID(int iAreaID)
    {
        return GetAllSectionList().Where(iSection => iSection.areaID != null && iSection.areaID.areaID == iAreaID).ToList();
    }

    /// <summary>
    /// Only NotClear and Clear count as open, so both Lock and CanNotPlay are excluded.
    /// </summary>
    private static bool IsOpenState(int iSectionState)
    {
        return iSectionState == (int)eSectionStateType.NotClear || iSectionState == (int)eSectionStateType.Clear;
    }

    public List<StageSectionData> GetOpenSectionListByAreaID(int iAreaID)
    {
        return GetSectionListByAreaID(iAreaID).Where(iSection => IsOpenState(iSection.sectionState)).ToList();
    }

    public List<StageSectionData> GetOpenSectionListByRegionID(int iRegionID)
    {
        // Follows the chain from section to area to region and skips any row where a link is
        // missing.
        return GetAllSectionList().Where(iSection => iSection.areaID != null && iSection.areaID.regionID != null &&
            iSection.areaID.regionID.regionID == iRegionID && IsOpenState(iSection.sectionState)).ToList();
    }

    public List<SpecialAreaData> GetAllSpecialAreaList(eSpAreaType ieType)
    {
        return Settings.GetSettingsData<SpecialAreaData>().Where(iArea => iArea.areaType == (int)ieType).ToList();
    }

    public SpecialSectionData GetSpecialSectionBySectionID(int iSectionID)
    {
        return Settings.GetSettingsData<SpecialSectionData>().Find(iSection => iSection.sectionID == iSectionID);
    }

    public List<SpecialSectionData> GetSpecialSectionListByAreaID(int iAreaID)
    {
        return Settings.GetSettingsData<SpecialSectionData>().Where(iSection => iSection.areaID != null && iSection.areaID.areaID == iAreaID).ToList();
    }

    public List<SpecialSectionData> GetOpenSpecialSectionListByAreaID(int iAreaID)
    {
        return GetSpecialSectionListByAreaID(iAreaID).Where(iSection => IsOpenState(iSection.sectionState)).ToList();
    }

    /// <summary>今天開放的每日區域 (星期一到日為 1 到 7)</summary>
    public int GetNowOpenSpecialArea
    {
        get
        {
            // DayOfWeek numbers Sunday 0 through Saturday 6. Sunday is remapped to 7 so the result
            // runs from 1 to 7: Wednesday gives 3 and Sunday gives 7. Server time is used, not
            // device time.
            DayOfWeek _day = Singleton<TimeModule>.Ins.ServerTime.DayOfWeek;
            return _day == DayOfWeek.Sunday ? 7 : (int)_day;
        }
    }

    public int GetDailyFinishTimes(int iAreaID)
    {
        int _times;
        // Areas the server has never reported read as 0.
        return m_dic_DailyFinishTimes.TryGetValue(iAreaID, out _times) ? _times : 0;
    }

    public void AddDailyFinishTimes(int iAreaID, int iTimes)
    {
        // Adds to the stored count, e.g. 2 plus 1 gives 3. A later SetAreaState for a special area
        // overwrites it with the server's clearCount.
        m_dic_DailyFinishTimes[iAreaID] = GetDailyFinishTimes(iAreaID) + iTimes;
    }

    public StageModule.ActivityAreaMember GetDefActivityArea()
    {
        // An explicit choice wins. Otherwise the lowest priority value wins, and the result is
        // null when ActivityAreaList is empty.
        if (NowActiviyArea != null) { return NowActiviyArea; }
        return ActivityAreaList.Values.OrderBy(iArea => iArea.ClientAreaData.priority).FirstOrDefault();
    }

    /// <summary>關卡是否已通關</summary>
    public void CheckSectionIsFinish(int iSectionID, Action<bool> iCallBack)
    {
        // Answers at once from the cached sectionState. An unknown ID, or any state other than
        // Clear, gives false.
        StageSectionData _section = GetSectionBySectionID(iSectionID);
        iCallBack(_section != null && _section.sectionState == (int)eSectionStateType.Clear);
    }
    #endregion

    #region 新關卡 / 新區域提示
    /// <summary>通關後伺服器給的最新關卡；換到新的區域時要提示新區域</summary>
    public void SetLastSectionBySectionID(int iSectionID)
    {
        // An ID that is not in the settings changes nothing, including the flags.
        StageSectionData _section = GetSectionBySectionID(iSectionID);
        if (_section == null) { return; }
        // The new-area flags are raised only when the two sections' areaID values differ. The
        // first call, while lastSection is still null, never raises them.
        if (lastSection != null && lastSection.areaID != _section.areaID)
        {
            IsOpenNewArea = true;
            IsShowOpenAreaAnima = true;
        }
        lastSection = _section;
        // Stays set until ResetNewSectionID puts it back to -1.
        NeedShowNewID = iSectionID;
    }

    public void ResetNewSectionID() { NeedShowNewID = -1; }

    public void ResetOpenNewAreaTip()
    {
        IsOpenNewArea = false;
        IsShowOpenAreaAnima = false;
    }

    /// <summary>等級提升後，最新關卡要重新向伺服器取得</summary>
    public void ReSetIsGetLastSection() { IsGetLastSection = false; }

    public void ReSetIsGetLastDialySection() { m_isGetLastDailySection = false; }
    #endregion

    #region 自動戰鬥
    public void SetAutoFightStatus(bool iIsAuto) { IsNeedAutoFight = iIsAuto; }

    /// <summary>自動戰鬥時倒數，結束時還在自動戰鬥才執行</summary>
    public void StartAutoCountDown(Text iText, Action iCountDownOver)
    {
        // The coroutine runs on this MonoBehaviour, so deactivating or destroying the module's
        // GameObject stops the countdown without calling iCountDownOver.
        StartCoroutine(AutoCountDown(iText, iCountDownOver));
    }

    private IEnumerator AutoCountDown(Text iText, Action iCountDownOver)
    {
        // Shows 3, 2, 1 one second apart. IsNeedAutoFight is checked after each wait, so turning
        // auto off mid-count ends the countdown without clearing the text or calling back.
        for (int _sec = const_AutoFightCountDownSec; _sec > 0; _sec--)
        {
            if (iText != null) { iText.text = _sec.ToString(); }
            yield return new WaitForSeconds(1f);
            if (!IsNeedAutoFight) { yield break; }
        }
        // Reached only when auto fight stayed on for all three seconds.
        if (iText != null) { iText.text = string.Empty; }
        if (iCountDownOver != null) { iCountDownOver(); }
    }
    #endregion

    #region 開啟介面
    /// <summary>開啟關卡準備介面，iOpenFrom 告訴介面從哪裡開啟</summary>
    public void OpenSectionReadyUI(StageSectionData iSection, SectionReady_OB.eStage_OpenFrom iOpenFrom = SectionReady_OB.eStage_OpenFrom.None)
    {
        // nowSection changes immediately, before the UI is created asynchronously.
        nowSection = iSection;
        // The loading cover stays up until the prefab's callback hides it.
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<SectionReady_OB>(const_SectionReadyUI, (SectionReady_OB iReadyUI) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            iReadyUI.ShowSectionInfo(iSection);
        }, iOpenFrom);
    }

    /// <summary>特殊(每日、活動)關卡以一般關卡的形式開啟</summary>
    public void OpenSectionReadyUI(SpecialSectionData iSpecialSection)
    {
        // Each call builds a new StageSectionData from the special section, and that object
        // becomes nowSection.
        OpenSectionReadyUI(new StageSectionData(iSpecialSection, true));
    }
    #endregion

    #region 伺服器同步
    private void SendPacket(object iPacket, Action<RootPacket> iCallBack)
    {
        // Every request in this class goes through here, and each callback receives the whole
        // reply packet.
        Singleton<NetWorkModule>.Ins.SendPacket(iPacket, iCallBack);
    }

    /// <summary>取得最新開放的關卡</summary>
    public void SyncGetLastSection(Action iCallBack)
    {
        SendPacket(new GetLastSectionPacket(), (RootPacket iRes) =>
        {
            GetLastSectionRes _res = iRes.GetLastSectionRes;
            // lastSection becomes null when the server's ID is not in the settings, and then no
            // current choice is filled in.
            lastSection = GetSectionBySectionID(_res.lastSectionID);
            if (lastSection != null)
            {
                // Only empty fields are filled, and the region comes from the area's link, so a
                // region, area or section chosen earlier is kept.
                if (nowSection == null) { nowSection = lastSection; }
                if (nowArea == null) { nowArea = lastSection.areaID; }
                if (nowRegion == null && nowArea != null) { nowRegion = nowArea.regionID; }
            }
            // Both flags are set even when the ID was not found.
            IsGetLastSection = true;
            m_isGetLastDailySection = true;
            if (iCallBack != null) { iCallBack(); }
        });
    }

    /// <summary>取得地區內各區域的狀態 (每日關卡為 eStageDifficulty.Daily)</summary>
    public void SyncAreaByDifficulty(eStageDifficulty ieDifficulty, int iRegionID, Action iCallBack = null)
    {
        SendPacket(new GetAreaByDifficultyPacket() { difficultyType = (int)ieDifficulty, regionID = iRegionID }, (RootPacket iRes) =>
        {
            // Each area state in the reply is applied by ID to a normal or special area.
            foreach (AreaStateClass _state in iRes.GetAreaByDifficultyRes.areaStateList)
            {
                SetAreaState(_state);
            }
            if (iCallBack != null) { iCallBack(); }
        });
    }

    /// <summary>此難度每個地區的區域狀態，一個地區接一個地區取得</summary>
    public void SyncAreaByDifficulty(eStageDifficulty ieDifficulty, Action iCallBack)
    {
        // Copies the region list into a queue so the regions are requested one at a time. With
        // three regions, the second request is sent from the first reply, and iCallBack runs after
        // the third reply.
        SyncNextRegion(ieDifficulty, new Queue<StageRegionData>(GetRegionListByDifficulty(ieDifficulty)), iCallBack);
    }

    private void SyncNextRegion(eStageDifficulty ieDifficulty, Queue<StageRegionData> iRegions, Action iCallBack)
    {
        // An empty queue ends the chain. With no regions at all, the callback runs at once and no
        // request is sent.
        if (iRegions.Count == 0)
        {
            if (iCallBack != null) { iCallBack(); }
            return;
        }
        SyncAreaByDifficulty(ieDifficulty, iRegions.Dequeue().regionID, () => SyncNextRegion(ieDifficulty, iRegions, iCallBack));
    }

    private void SetAreaState(AreaStateClass iState)
    {
        StageAreaData _area = GetAllAreaList().Find(iArea => iArea.areaID == iState.areaID);
        if (_area != null)
        {
            // The new-area flag is raised only when an area that was already synced moves from
            // Lock to open. The first sync has isSync false, so the initial load raises no tip.
            if (_area.isSync && _area.areaState < (int)eAreaStateType.NewOpen && iState.areaState >= (int)eAreaStateType.NewOpen)
            {
                IsOpenNewArea = true;
            }
            _area.areaState = iState.areaState;
            _area.allStar = iState.allStar;
            _area.clearCount = iState.clearCount;
            // An empty reward list from the server leaves the old receiveStarReward in place.
            if (iState.receiveStarReward.Count > 0) { _area.receiveStarReward = new List<int>(iState.receiveStarReward); }
            _area.isSync = true;
            // A matching normal area returns here, so special areas are searched only for IDs that
            // no normal area uses.
            return;
        }

        SpecialAreaData _spArea = Settings.GetSettingsData<SpecialAreaData>().Find(iArea => iArea.areaID == iState.areaID);
        if (_spArea != null)
        {
            _spArea.areaState = iState.areaState;
            _spArea.allStar = iState.allStar;
            _spArea.clearCount = iState.clearCount;
            if (iState.receiveStarReward.Count > 0) { _spArea.receiveStarReward = new List<int>(iState.receiveStarReward); }
            _spArea.isSync = true;
            // For special areas the server's clearCount also replaces the daily finish count,
            // overwriting anything AddDailyFinishTimes added.
            m_dic_DailyFinishTimes[_spArea.areaID] = iState.clearCount;
        }
    }

    /// <summary>取得區域內各關卡的狀態</summary>
    public void SyncSectionByArea(int iAreaID, Action iCallBack)
    {
        SendPacket(new GetSectionByAreaPacket() { areaID = iAreaID }, (RootPacket iRes) =>
        {
            SetSectionStates(iRes.GetSectionByAreaRes.sectionStateList);
            if (iCallBack != null) { iCallBack(); }
        });
    }

    /// <summary>活動區域的關卡狀態</summary>
    public void GetActivitySectionByArea(int iAreaID, Action iCallBack)
    {
        SyncSectionByArea(iAreaID, () =>
        {
            // The dirty flag is cleared only after the section reply has been applied.
            IsActivitySectionDirty = false;
            if (iCallBack != null) { iCallBack(); }
        });
    }

    /// <summary>地區內每個區域的關卡狀態，一個區域接一個區域取得</summary>
    public void SyncAllStageSectionByArea(int iRegionID, Action iCallBack)
    {
        // Same queued pattern as SyncNextRegion: one request for each area of the region, sent in
        // list order.
        Queue<StageAreaData> _areas = new Queue<StageAreaData>(GetAreaListByRegionID(iRegionID));
        SyncNextArea(_areas, iCallBack);
    }

    private void SyncNextArea(Queue<StageAreaData> iAreas, Action iCallBack)
    {
        if (iAreas.Count == 0)
        {
            if (iCallBack != null) { iCallBack(); }
            return;
        }
        // The callback runs once, after the last area's reply. If a reply never comes, the chain
        // stops there.
        SyncSectionByArea(iAreas.Dequeue().areaID, () => SyncNextArea(iAreas, iCallBack));
    }

    /// <summary>指定關卡的狀態</summary>
    public void SyncTargetSectionContent(List<int> iSectionIDs, Action iCallBack)
    {
        // The ID list is copied, so changing the caller's list after the call does not change the
        // packet.
        SendPacket(new GetTargetSectionPacket() { sectionIDList = new List<int>(iSectionIDs) }, (RootPacket iRes) =>
        {
            SetSectionStates(iRes.GetTargetSectionRes.sectionStateList);
            if (iCallBack != null) { iCallBack(); }
        });
    }

    private void SetSectionStates(List<SectionStateClass> iStates)
    {
        foreach (SectionStateClass _state in iStates)
        {
            // Normal sections are tried first, and continue skips the special lookup for them. IDs
            // found in neither list are ignored.
            StageSectionData _section = GetSectionBySectionID(_state.sectionID);
            if (_section != null)
            {
                _section.sectionState = _state.sectionState;
                // An empty starCount keeps the old stars, while the other fields are always
                // overwritten.
                if (_state.starCount.Count > 0) { _section.starCount = new List<int>(_state.starCount); }
                _section.limitItemCount = _state.limitItemCount;
                _section.mapBonusState = _state.mapBonusState;
                _section.extraRefreshCount = _state.extraRefreshCount;
                _section.colorEgg = _state.colorEgg;
                _section.isSync = true;
                continue;
            }
            SpecialSectionData _spSection = GetSpecialSectionBySectionID(_state.sectionID);
            if (_spSection != null)
            {
                _spSection.sectionState = _state.sectionState;
                if (_state.starCount.Count > 0) { _spSection.starCount = new List<int>(_state.starCount); }
                _spSection.limitItemCount = _state.limitItemCount;
                _spSection.mapBonusState = _state.mapBonusState;
                _spSection.extraRefreshCount = _state.extraRefreshCount;
                _spSection.colorEgg = _state.colorEgg;
                _spSection.isSync = true;
            }
        }
    }

    /// <summary>每日關卡: 今天的每日區域、次數與關卡狀態</summary>
    public void GetAllDailyData(Action iCallBack)
    {
        // The daily region ID is the value of OtherSettingsData's SpecialRegionID row.
        int _regionID = Settings.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, (int)eOtherSettings.SpecialRegionID).value;
        SyncAreaByDifficulty(eStageDifficulty.Daily, _regionID, () =>
        {
            // Picks the daily area whose weekDay equals today's value from GetNowOpenSpecialArea,
            // e.g. 3 on Wednesday. DailyCount is read after SetAreaState has stored that area's
            // clearCount.
            SpecialAreaData _today = GetAllSpecialAreaList(eSpAreaType.Daily).Find(iArea => iArea.weekDay == GetNowOpenSpecialArea);
            if (_today != null)
            {
                nowDailyArea = _today;
                DailyCount = GetDailyFinishTimes(_today.areaID);
            }
            IsNeedUpdateDaily = false;
            // When no area matches today, nowDailyArea keeps its earlier value and the section
            // sync runs for that area. Only when it was never set does the callback run without a
            // section sync.
            if (nowDailyArea == null)
            {
                if (iCallBack != null) { iCallBack(); }
                return;
            }
            SyncSectionByArea(nowDailyArea.areaID, iCallBack);
        });
    }

    /// <summary>目前開放的活動區域</summary>
    public void SyncActivityArea(Action iCallBack)
    {
        SendPacket(new GetActivityAreaPacket(), (RootPacket iRes) =>
        {
            // The list is rebuilt from scratch, and server areas with no settings row are dropped.
            ActivityAreaList.Clear();
            foreach (ActivityAreaClass _server in iRes.GetActivityAreaRes.activityAreaList)
            {
                SpecialAreaData _client = Settings.GetSettingsData<SpecialAreaData>().Find(iArea => iArea.areaID == _server.areaID);
                if (_client == null) { continue; }
                ActivityAreaList[_server.areaID] = new ActivityAreaMember() { ClientAreaData = _client, ServerAreaData = _server };
            }
            // The current choice is kept only if its area is still in the new list; otherwise
            // GetDefActivityArea falls back to priority order.
            if (NowActiviyArea != null && !ActivityAreaList.ContainsKey(NowActiviyArea.ClientAreaData.areaID))
            {
                NowActiviyArea = null;
            }
            if (iCallBack != null) { iCallBack(); }
        });
    }

    /// <summary>領取關卡的地圖獎勵，isActivity 時由此顯示獲得的獎勵 (戰鬥結果自己顯示)</summary>
    public void SyncReceiveMapBonus(int iSectionID, bool isActivity, Action<ReceiveMapBonusRes> callFunc)
    {
        SendPacket(new ReceiveMapBonusPacket() { sectionID = iSectionID }, (RootPacket iRes) =>
        {
            ReceiveMapBonusRes _res = iRes.ReceiveMapBonusRes;
            // errorCode 0 means success. Other codes go to the shared error handler, and callFunc
            // receives the reply either way.
            if (_res.errorCode == 0)
            {
                // The reward entries are merged into one object and applied to the data modules.
                // The returned difference is what the congratulation frame shows.
                GetObjClass _diff = RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(_res.getList));
                // The ID is looked up in both normal and special sections, and every match is
                // marked EndReceive.
                StageSectionData _section = GetSectionBySectionID(iSectionID);
                if (_section != null) { _section.mapBonusState = (int)eMapRewardType.EndReceive; }
                SpecialSectionData _spSection = GetSpecialSectionBySectionID(iSectionID);
                if (_spSection != null) { _spSection.mapBonusState = (int)eMapRewardType.EndReceive; }
                if (isActivity)
                {
                    Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(_diff, false, null);
                }
            }
            else
            {
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
            }
            if (callFunc != null) { callFunc(_res); }
        });
    }

    /// <summary>
    /// 領取區域的星數寶箱 (iChestIdx 為 eStarChestLv)；iIsSpecialArea 時是特殊(每日、活動)區域
    /// </summary>
    public void SyncReceiveStarReward(int iAreaID, int iChestIdx, bool iIsSpecialArea, Action<ReceiveStarRewardRes> iCallBack)
    {
        SendPacket(new ReceiveStarRewardPacket() { areaID = iAreaID, rewardIndex = iChestIdx }, (RootPacket iRes) =>
        {
            ReceiveStarRewardRes _res = iRes.ReceiveStarRewardRes;
            if (_res.errorCode == 0)
            {
                foreach (GetObjClass _reward in _res.rewardList)
                {
                    RPSUtility.Logic.SetToDataModule_ReturnDiff(_reward);
                }
                // Preconditions: iAreaID must exist in the chosen settings list, and its
                // receiveStarReward must have more than iChestIdx entries. For example, chest
                // Three (index 2) needs at least three entries, or this line throws.
                List<int> _receiveStarReward = iIsSpecialArea
                    ? Settings.GetSettingsData<SpecialAreaData>().Find(iArea => iArea.areaID == iAreaID).receiveStarReward
                    : GetAllAreaList().Find(iArea => iArea.areaID == iAreaID).receiveStarReward;
                // Only the chosen chest changes to EndReceive locally. Other chests keep their
                // cached state until the next area sync.
                _receiveStarReward[iChestIdx] = (int)eMapRewardType.EndReceive;
            }
            else
            {
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
            }
            if (iCallBack != null) { iCallBack(_res); }
        });
    }

    /// <summary>掃蕩，每次的獎勵放在 sweepSectionResList</summary>
    public void SyncSweepSectionPacket(int iSectionID, int iTimes, Action<int> iCallBack)
    {
        SendPacket(new SweepSectionPacket() { sectionID = iSectionID, times = iTimes }, (RootPacket iRes) =>
        {
            SweepSectionRes _res = iRes.SweepSectionRes;
            // Unlike the map bonus and star reward requests, errors are not shown here; the code
            // is passed to iCallBack.
            if (_res.errorCode == 0)
            {
                // Records the requested count, which is not read back from the reply.
                sweepTimes = iTimes;
                sweepSectionResList = new List<GetObjClass>(_res.rewardList);
                // Costs are applied before rewards, and both go through the same data module
                // update.
                foreach (GetObjClass _cost in _res.costList)
                {
                    RPSUtility.Logic.SetToDataModule_ReturnDiff(_cost);
                }
                foreach (GetObjClass _reward in _res.rewardList)
                {
                    RPSUtility.Logic.SetToDataModule_ReturnDiff(_reward);
                }
            }
            if (iCallBack != null) { iCallBack(_res.errorCode); }
        });
    }

    /// <summary>花費重置關卡掉落上限</summary>
    public void SyncExtraRefreshLimitItem(int iSectionID, Action<int> iCallBack)
    {
        SendPacket(new RefreshLimitItemPacket() { sectionID = iSectionID }, (RootPacket iRes) =>
        {
            RefreshLimitItemRes _res = iRes.RefreshLimitItemRes;
            if (_res.errorCode == 0)
            {
                foreach (GetObjClass _cost in _res.costList)
                {
                    RPSUtility.Logic.SetToDataModule_ReturnDiff(_cost);
                }
                // Only a normal section's cached counts change. For example, extraRefreshCount
                // goes from 0 to 1 and the drop count returns to 0. A special section with this ID
                // is left as it is.
                StageSectionData _section = GetSectionBySectionID(iSectionID);
                if (_section != null)
                {
                    _section.limitItemCount = 0;
                    _section.extraRefreshCount++;
                }
            }
            if (iCallBack != null) { iCallBack(_res.errorCode); }
        });
    }

    /// <summary>
    /// 挑戰關卡: the server gives the battle token and the possible rewards, then the battle of
    /// the team in use starts. When the battle hands back, the loading it left closes, and back to
    /// the map the team editor and the section's ready view close.
    /// </summary>
    public void SyncFightingRequest(int iSectionID, Action<int> iCallBack)
    {
        SendPacket(new FightingPacket() { sectionID = iSectionID }, (RootPacket iRes) =>
        {
            FightingRes _res = iRes.FightingRes;
            // Here any errorCode >= 0 starts the battle, while the other replies in this class
            // treat only 0 as success.
            if (_res.errorCode >= 0)
            {
                // The team in use when the reply arrives is sent, not the team that was in use
                // when the request was made.
                RoleMain[] _team = Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember();
                Singleton<Battle>.Ins.PVE(iSectionID, _res.token, _res.rewardList, _team,
                    (GameObject iBattleSceneGObj, bool iIsWin, BattleResult_UIView.eBattleResultBackType iType) =>
                    {
                        // The loading cover closes for every result type.
                        Singleton<LoadingViewModule>.Ins.Loading(false);
                        if (iType == BattleResult_UIView.eBattleResultBackType.BackToMap)
                        {
                            // A win's stars and area progress: the map asks the server for them when it is shown again.
                            Area_UIView_OB.IsNeedUpdate = iIsWin;
                            // Only on BackToMap are the two views told to close; other result
                            // types leave them open.
                            Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<CharacterGrowth_Steam_UIView>();
                            Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<SectionReady_OB>(eStageUIMessageType.DesrtoyUIView);
                        }
                    });
            }
            else
            {
                // A refused fight turns auto fight off, so a running AutoCountDown stops at its
                // next check.
                SetAutoFightStatus(false);
            }
            // iCallBack gets the code right after the battle starts, not when the battle ends.
            if (iCallBack != null) { iCallBack(_res.errorCode); }
        });
    }
    #endregion
}
