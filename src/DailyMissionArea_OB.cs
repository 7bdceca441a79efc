/*
 * Runs the daily special-stage screen. One page is shown per daily area, with weekday tabs, up to
 * five section buttons, a reward preview and open-time text. Start forces Daily difficulty, wires
 * buttons, makes sure the last section is known, fetches all daily data and draws the area open
 * today. Every later redraw goes through SetSectionInfo, whether it comes from paging, a tab tap
 * or OnUpdateUI. mSectionIndex holds the page currently shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using RPSUtility;
using ExcelEnum;
using System;
using com.teldatia.game.protobuf;

public class DailyMissionArea_OB : MainUIBase
{
    /// <summary>
    /// A one-shot request: the next full redraw opens a section-ready screen and then clears this
    /// flag.
    /// </summary>
    public static bool IsNeedAutoOpenSection = false;
    /// <summary>
    /// The value names double as child object names looked up under "Main_Level", in declaration
    /// order.
    /// </summary>
    private enum eInfo
    {
        None = -1,
        Condition_Text,
        Item_Root,
        Content,
        ItemGetDesc,
        ItemName,
        LeastCount,
        DailyTime,
        Tip_Btn,
        Max,
    }
    /// <summary>
    /// One section slot: its root object plus its children, indexed by eSectionInfo.
    /// </summary>
    public class SectionMember
    {
        public GameObject SectionGo;
        public GameObject[] SectionInfo;
    }
    /// <summary>
    /// Child names looked up under each section slot; Level (index 0) is the tappable button.
    /// </summary>
    private enum eSectionInfo
    { 
        None = -1,
        Level,
        Level_Text,
        Lock,
        StarRoot,
        Star_1,
        Star_2,
        Star_3,
        Lock_Text,
        Lv_Lock,
        Max
    }

    /// <summary>
    /// Names of the five section slot objects; their count matches the five-entry mSectionMember
    /// array.
    /// </summary>
    private enum eSectionLv
    {
        None = -1,
        Level_01,
        Level_02,
        Level_03,
        Level_04,
        Level_05,
        Max
    }

    /// <summary>
    /// Seven weekday tab objects looked up under "mask"; the tab index is the page index used by
    /// DailyClick.
    /// </summary>
    private enum eDailyNumBottom
    {
        None = -1,
        select_on_1,
        select_on_2,
        select_on_3,
        select_on_4,
        select_on_5,
        select_on_6,
        select_on_7,
        Max,
    }

    #region data
    /// <summary>
    /// Stays -1 until the first SetSectionInfo call stores a real page.
    /// </summary>
    private int mSectionIndex = -1;
    private List<SpecialSectionData> mSections = new List<SpecialSectionData>();
    #endregion data


    private Text mTitleText;
    private GameObject mLeftBtn;
    private GameObject mRightBtn;
    /// <summary>
    /// Replaced with five new slots in Awake when "Main_Level" exists.
    /// </summary>
    private SectionMember[] mSectionMember = new SectionMember[5];
    private GameObject[] mSectionInfo;
    private ItemIcon mItemIcon;
    private GameObject[] mDailayNum;
    private GameObject mReturn_Btn;
    private StageModule mStageModule;
    private SpecialAreaData mAreaData;
    /// <summary>
    /// Cache of reward icons, reused on later redraws so icons are not rebuilt each time a page
    /// changes.
    /// </summary>
    private List<ItemIcon> mItemIconList = new List<ItemIcon>();
    private const int FullStarCount = 3;
    /// <summary>
    /// Replayed by DelayPlayPageChange on each page move.
    /// </summary>
    private Animator mPageChangeAnima;
    /// <summary>
    /// Covers the section buttons when the page's weekday is not the one open now.
    /// </summary>
    private GameObject mCanNotPlayGo;

    #region 基礎設定
    public override void OnCreateUISend(params object[] iObject)
    {
    }

    //舊UI清除後需自行在call，etc: base.ClearPreviceUI();
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        // Shows the loading overlay. The non-init path of SetSectionInfo hides it again.
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);
        Singleton<LoadingViewModule>.Ins.Loading(true);
        // A refetch redraws the page open today; otherwise the page already shown is redrawn with
        // the data held.
        if(Singleton<StageModule>.Ins.IsNeedUpdateDaily)
        {
            SyncAreaByDifficulty(this.mStageModule.nowDailyArea.regionID.regionID);
        }
        else
        {
            SetSectionInfo(mSectionIndex);
        }  
    }

    //被通緝，只要有呼叫 DesrtoyUIView_MySelf 就會被call
    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
        DesrtoyUIView_MySelf();
    }

    //要呼叫UI 互動時，從其他class call進來
    public override void OnUIMessage(params object[] iObject)
    {
    }
    #endregion

    //只要此物件沒被destory ，重進UI重call
    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(gameObject);
    }

    #region 內部功能
    /// <summary>
    /// Returns the enum's names in declaration order, without None and Max, keeping their original
    /// case. Example: eSectionLv gives Level_01 through Level_05.
    /// </summary>
    string[] EnumToStringArray<T>()
    {
        List<string> _list = new List<string>();

        foreach (var item in Enum.GetNames(typeof(T)))
        {
            if (item == null)
            {
                continue;
            }
            string _name = item.ToString().ToLower();
            // The compare ignores case, so "MAX" or "Max" is dropped alike.
            if (_name == "none" || _name == "max")
            {
                continue;
            }
            _list.Add(item.ToString());
        }
        return _list.ToArray();
    }
    void Awake()
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);

        mStageModule = Singleton<StageModule>.Ins;
        // The return button closes this view through OnEscKeyCalled.
        mReturn_Btn = CreateReturnButton_AndAutoAddParent();
        mReturn_Btn.AddComponent<ReturnBtnScript>();
        mReturn_Btn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.SpecialDaily);
        mReturn_Btn.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled);
        CreateHomeButton_AndAutoAddParent();

        mTitleText = GetGO(transform, "ScenesName_Text").GetComponent<Text>();
        mLeftBtn = GetGO(transform, "Left");
        mRightBtn = GetGO(transform, "Right");
        // The arrows step one page back or forward; MovePage keeps the result in range.
        mLeftBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () => { MovePage(-1); };
        mRightBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () => { MovePage(1); };

        GameObject _Main_LevelRoot = GetGO(transform, "Main_Level");
        if (_Main_LevelRoot != null)
        {
            mSectionMember = new SectionMember[5];
            // The slot objects come back in enum order, so slot i is Level_0(i+1).
            GameObject[] _ObjectArray = GetGOs(_Main_LevelRoot.transform, EnumToStringArray<eSectionLv>());

            for (int i = 0; i < mSectionMember.Length; i++)
            {
                mSectionMember[i] = new SectionMember();
                mSectionMember[i].SectionGo = _ObjectArray[i];
                mSectionMember[i].SectionInfo = GetGOs(mSectionMember[i].SectionGo.transform, EnumToStringArray<eSectionInfo>());
            }

            // The info children are looked up under the same "Main_Level" root as the slots.
            mSectionInfo = GetGOs(_Main_LevelRoot.transform, EnumToStringArray<eInfo>());
            mCanNotPlayGo = GetGO(_Main_LevelRoot.transform, "Mask");
        }

        // Lowercase "mask" is the top bar with the weekday tabs, a different child from the "Mask"
        // found above.
        GameObject _Main_Top = GetGO(transform, "mask");
        if (_Main_Top != null)
        {
            mDailayNum = GetGOs(_Main_Top.transform, EnumToStringArray<eDailyNumBottom>());
        }
        // Found by name with no null check.
        mPageChangeAnima = GetGO("Level_return_Anima").GetComponent<Animator>();
    }

    /// <summary>
    /// Only the sign of iPos counts: positive goes forward one page, negative goes back one, and
    /// zero stays. Example: with 7 areas on page 6, +1 gives 7 and is clamped to 6.
    /// </summary>
    private void MovePage(int iPos = 0)
    {
        int _PageID = 0;
        if (iPos > 0)
        {
            _PageID = mSectionIndex + 1;
        }
        else if (iPos < 0)
        {
            _PageID = mSectionIndex - 1;
        }
        else
        {
            _PageID = mSectionIndex;
        }

        // Keeps the page between 0 and the last daily area.
        _PageID = Mathf.Clamp(_PageID, 0,
            mStageModule.GetAllSpecialAreaList(StageModule.eSpAreaType.Daily).Count - 1);

        // Arrows are updated first, then the transition replays and the page content is redrawn.
        PageCheck(_PageID);
        StartCoroutine("DelayPlayPageChange");
        this.SetSectionInfo(_PageID);
    }

    /// <summary>
    /// Page 0 hides the left arrow, the last page hides the right arrow, and any page between shows
    /// both.
    /// </summary>
    private void PageCheck(int iNowPage)
    {
        if (iNowPage == 0)
        {
            mLeftBtn.SetActive(false);
            mRightBtn.SetActive(true);
        }
        else if (iNowPage == mStageModule.GetAllSpecialAreaList(StageModule.eSpAreaType.Daily).Count - 1)
        {
            mLeftBtn.SetActive(true);
            mRightBtn.SetActive(false);
        }
        else
        {
            mLeftBtn.SetActive(true);
            mRightBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Clearing "Switch" and setting it one frame later gives the animator a visible change, so the
    /// transition replays even on back-to-back moves.
    /// </summary>
    IEnumerator DelayPlayPageChange()
    {
        if (this.mPageChangeAnima != null)
        {
            this.mPageChangeAnima.SetBool("Switch", false);
            yield return null;
            this.mPageChangeAnima.SetBool("Switch", true);
        }
    }

    void Start()
    {
        // Set before any data is drawn, so section buttons elsewhere that check the difficulty
        // read daily data.
        Singleton<StageModule>.Ins.nowStageDifficulty = eStageDifficulty.Daily;

        InitBtn();
        Action _InitPinCall = () =>
        {
            SyncAreaByDifficulty(this.mStageModule.nowDailyArea.regionID.regionID, true);
        };
        // The daily fetch waits until the last-section info is loaded; if it is already there the
        // fetch runs at once.
        if(mStageModule.IsGetLastSection)
        {
            _InitPinCall();
        }
        else 
        {
            mStageModule.SyncGetLastSection(_InitPinCall);
        }

    }

    //更新清單和區域資料
    void SyncAreaByDifficulty(int iRegionID, bool iNeedInit = false)
    {
        // The redraw runs only after GetAllDailyData reports back.
        Action _UpdateCall = () =>
        {
            SetAreaContent(iNeedInit);
        };
        mStageModule.GetAllDailyData(_UpdateCall);
    }

    void InitBtn()
    {
        // Relies on Awake having filled mSectionMember and mDailayNum.
        for (int i = 0; i < mSectionMember.Length; i++)
        {
            // A click handler is added only when the slot has none, so running this again does not
            // stack handlers; each slot passes its own index.
            if (mSectionMember[i].SectionInfo[0].GetComponent<BtnClickEvent>() == null)
            {
                mSectionMember[i].SectionInfo[0].AddComponent<BtnClickEvent>()
                    .SetBtnClick_CallWithCustomObj<int>(i, SectionClick);
            }

            if(i == 0) //上線驗證
            {
                mSectionMember[i].SectionInfo[0].GetComponent<BtnClickEvent>().InputID = "34_01"; //每日第一關
            }
        }

        // Each weekday tab's "Btn" child passes its tab index to DailyClick.
        for (int i = 0; i < mDailayNum.Length; i++)
        {
            GameObject _NumBtn = GetGO(mDailayNum[i].transform, "Btn");
            if (_NumBtn != null)
            {
                if (_NumBtn.GetComponent<BtnClickEvent>() == null)
                {
                    _NumBtn.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(i, DailyClick);
                }
            }
        }
    }

    void SectionClick(bool iStatus, int iNum)
    {
        // The index is the slot number, so it points into the section list of the page on screen.
        SpecialSectionData _SpSec = mSections[iNum];
        Singleton<LoadingViewModule>.Ins.Loading(true);
        // The special data is wrapped as normal section data for the shared section-ready screen.
        Singleton<StageModule>.Ins.OpenSectionReadyUI(new StageSectionData(_SpSec,true));
        Debug.Log("Section : " + iNum);
    }

    void DailyClick(bool iStatus, int iNum)
    {
        // Stores the tapped tab first, since MovePage(0) keeps the current index and clamps it.
        mSectionIndex = iNum;
        MovePage(0);
    }

    /// <summary>
    /// Lights only the tapped tab's "Select" child, then updates the arrows for that page.
    /// </summary>
    void SetDaialyNumSelect(int iNum)
    {
        for (int i = 0; i < mDailayNum.Length; i++)
        {
            GameObject _Select = GetGO(mDailayNum[i].transform, "Select");
            if (_Select != null)
            {
                _Select.SetActive(i == iNum);
            }
        }

        PageCheck(iNum);
    }

    void SetAreaContent(bool iNeedInit = false)
    {
        List<bool> _openList = new List<bool>();

        int _Sectiontndex = -1;

        // Finds the first daily area whose weekday equals the one open now; if none matches,
        // nothing is redrawn.
        foreach (SpecialAreaData _Data in mStageModule.GetAllSpecialAreaList(StageModule.eSpAreaType.Daily))
        {

            if (_Data.weekDay == mStageModule.GetNowOpenSpecialArea)
            {
                _Sectiontndex = mStageModule.GetAllSpecialAreaList(StageModule.eSpAreaType.Daily).IndexOf(_Data);
                break;
            }
        }
        if (_Sectiontndex >= 0)
        {
            this.SetSectionInfo(_Sectiontndex, iNeedInit);
        }
    }

    void SetSectionInfo(int iIndex, bool iNeedInit = false)
    {
        // Indices past the end log an error and leave the screen unchanged.
        if (iIndex >= mStageModule.GetAllSpecialAreaList(StageModule.eSpAreaType.Daily).Count)
        {
            Debug.LogError("關卡數量錯誤~請阿凱 檢察~!!");
            return;
        }

        // Stored before drawing, so later paging and OnUpdateUI start from this page.
        mSectionIndex = iIndex;
        mAreaData = mStageModule.GetAllSpecialAreaList(StageModule.eSpAreaType.Daily)[mSectionIndex];

        SetDaialyNumSelect(mSectionIndex);
        if (mAreaData != null)
        {
            // The first draw ends UI setup through UIInitEnd; later draws only close the loading
            // overlay.
            if (iNeedInit)
            {
                UIInitEnd();
            }
            else
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
            if (mCanNotPlayGo != null)
            {
                // Pages for other weekdays can be browsed, but their sections stay covered.
                mCanNotPlayGo.SetActive(mAreaData.weekDay != mStageModule.GetNowOpenSpecialArea);
            }
            // Loaded per page, and SectionClick indexes into it.
            mSections = mStageModule.GetSpecialSectionListByAreaID(mAreaData.areaID);
            mTitleText.text = mAreaData.areaName;
            string _Description = mAreaData.areaDescribe; 
            string _Condition = "";

            ActivityDeadlineData _openDeadLineData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ActivityDeadlineData>(ExcelEnum.ActivityDeadlineData.groupID, eActivityType.DailyStage.GetHashCode());
            // Times are stored as "hours:minutes"; only the first two parts go into the display
            // format. Example: "10:00" gives "10" and "00".
            string[] _startTimeSp = _openDeadLineData.startTime.Split(':');
            string _startTime = string.Format(
                GetGameText(eGameText.UIPhrase.Global.BattleTimeFormat),_startTimeSp[0], _startTimeSp[1]);
            string[] _endTimeSp = _openDeadLineData.endTime.Split(':');
            string _endTime = string.Format(
                GetGameText(eGameText.UIPhrase.Global.BattleTimeFormat), _endTimeSp[0], _endTimeSp[1]);

            _Condition = string.Format(GetGameText(eGameText.UIPhrase.Stage.daily_time_condition), mAreaData.WeekString(), _startTime, _endTime);

            // A description of "-1" clears the text.
            if (_Description.Equals("-1"))
            {
                ExtendFunction.SetText(mSectionInfo[(int)eInfo.Condition_Text], string.Empty);
            }
            else
            {
                ExtendFunction.SetText(mSectionInfo[(int)eInfo.Condition_Text], _Description);
            }
            ExtendFunction.SetText(mSectionInfo[(int)eInfo.DailyTime], _Condition);
            ExtendFunction.SetText(mSectionInfo[(int)eInfo.ItemGetDesc], GetGameText(eGameText.UIPhrase.Stage.special_title));

            mSectionInfo[(int)eInfo.Item_Root].SetActive(true);
            mSectionInfo[(int)eInfo.ItemName].SetActive(false);

            // Every cached icon is hidden first, so icons left over from a page with more rewards
            // stay hidden.
            foreach (ItemIcon _Icon in mItemIconList)
            {
                if (_Icon != null)
                {
                    _Icon.gameObject.SetActive(false);
                }
            }

            // Reward i reuses cached icon i when the cache is long enough; otherwise a new slot is
            // built.
            for (int i = 0; i < mAreaData.rewardObj.Length; i++)
            {
                Item _Item = new Item(mAreaData.rewardObj[i], 1);

                // A new slot is a copy of the Item_Root template placed under Content at the
                // template's scale; its icon arrives later through the callback.
                if (mItemIconList.Count <= i)
                {
                    GameObject _ItemCopy = GameObject.Instantiate(mSectionInfo[(int)eInfo.Item_Root]);
                    Utility.AddChild(_ItemCopy, mSectionInfo[(int)eInfo.Content], false);
                    _ItemCopy.transform.localScale = mSectionInfo[(int)eInfo.Item_Root].transform.localScale;
                    // The icon is added to the cache only when it arrives, so the cache grows as
                    // callbacks finish.
                    Singleton<GlobalIconModule>.Ins.GetItemIcon(_Item, (Item iItem, ItemIcon iItemIcon) =>
                     {
                         if (iItemIcon != null)
                         {
                             mItemIconList.Add(iItemIcon);

                             GameObject _ItemIconObj = iItemIcon.gameObject;
                             Utility.AddChild(_ItemIconObj, _ItemCopy, false);
                             _ItemIconObj.SetActive(true);
                         }
                     });
                }
                else
                {
                    // A cached icon is re-initialised with the new reward and shown again.
                    mItemIconList[i].InitItemIcon(_Item);
                    mItemIconList[i].gameObject.SetActive(true);
                }
            }

            // A negative area state hides the daily count; otherwise it shows the player's count
            // against the area limit.
            if (mAreaData.areaState < 0)
            {
                mSectionInfo[(int)eInfo.LeastCount].SetActive(false);
            }
            else
            {
                mSectionInfo[(int)eInfo.LeastCount].SetActive(true);
                ExtendFunction.SetText(mSectionInfo[(int)eInfo.LeastCount],
                    string.Format(GetGameText(eGameText.UIPhrase.Stage.today_total), Singleton<StageModule>.Ins.DailyCount, Singleton<StageModule>.Ins.nowDailyArea.arealimit));
            }

            GameObject _Tips = mSectionInfo[(int)eInfo.Tip_Btn];
            ExtendFunction.SetText(GetGO(_Tips.transform, "Text"), GetGameText(eGameText.UIPhrase.Stage.tip_guide));
            // A URL of "-1" hides the tip button.
            if (mAreaData.url == "-1")
            {
                _Tips.SetActive(false);
            }
            else
            {
                _Tips.SetActive(true);
                // An existing click component is reused; a new one is added only when the button
                // has none.
                BtnClickEvent _Clicker = _Tips.GetComponent<BtnClickEvent>();
                if (_Clicker == null)
                {
                    _Clicker = _Tips.AddComponent<BtnClickEvent>();
                }
                // The tap opens the web notice view on the UI stack with this URL and closes the
                // loading overlay once it is created.
                _Clicker.SetBtnClick_CallWithCustomObj<string>(mAreaData.url,
                    (bool iStatus, string iUrl) =>
                {
                        Singleton<LoadingViewModule>.Ins.Loading(true);
                        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<WebPlacard_MainUI>(eUIPageName.Placard_MainUI.ToString(), (WebPlacard_MainUI iWebPlacard) =>
                            {
                                Singleton<LoadingViewModule>.Ins.Loading(false);
                            },
                            iUrl);
                    });
            }

            // Fills the five slots from this page's sections; slots past the section count are
            // hidden.
            for (int i = 0; i < mSectionMember.Length; i++)
            {

                if (i < mSections.Count)
                {
                    SpecialSectionData _SecData = mSections[i];
                    mSectionMember[i].SectionGo.SetActive(true);
                    mSectionMember[i].SectionInfo[(int)eSectionInfo.Level_Text].GetComponent<Text>().text = _SecData.sectionName;
                    bool _IsClear = _SecData.IsOpen;
                    
                    if (_IsClear)
                    {
                        // For an open section the lock cover shows when sectionState is zero or
                        // less, and the stars show.
                        mSectionMember[i].SectionInfo[(int)eSectionInfo.Lock].SetActive(_SecData.sectionState <= 0);
                        mSectionMember[i].SectionInfo[(int)eSectionInfo.Lv_Lock].SetActive(false);
                        mSectionMember[i].SectionInfo[(int)eSectionInfo.StarRoot].SetActive(true);

                        // Pads starCount with zeros up to three, then lights each star's "Light"
                        // child for a positive count. Example: [1] becomes [1,0,0], so one star is
                        // lit.
                        for (int j = 0; j < FullStarCount; j++)
                        {
                            if (_SecData.starCount.Count <= j)
                            {
                                _SecData.starCount.Add(0);
                            }
                            GameObject _Star = GetGO(mSectionMember[i].SectionInfo[(int)eSectionInfo.Star_1 + j].transform, "Light");
                            if (_Star != null)
                            {
                                _Star.SetActive(_SecData.starCount[j] > 0);
                            }
                        }
                    }
                    else
                    {
                        mSectionMember[i].SectionInfo[(int)eSectionInfo.Lock].SetActive(true);
                        mSectionMember[i].SectionInfo[(int)eSectionInfo.StarRoot].SetActive(false);
                        // A closed section shows the level lock and the required level only while
                        // the player's level is below it; otherwise the lock text is cleared.
                        if (Singleton<PlayerModule>.Ins.lv < _SecData.LVRequire)
                        {
                            mSectionMember[i].SectionInfo[(int)eSectionInfo.Lv_Lock].SetActive(true);
                            ExtendFunction.SetText(mSectionMember[i].SectionInfo[(int)eSectionInfo.Lock_Text],
                                string.Format(GetGameText(eGameText.UIPhrase.Global.lv_text), _SecData.LVRequire));
                        }
                        else
                        {
                            mSectionMember[i].SectionInfo[(int)eSectionInfo.Lv_Lock].SetActive(false);
                            ExtendFunction.SetText(mSectionMember[i].SectionInfo[(int)eSectionInfo.Lock_Text], string.Empty);
                        }
                    }
                }
                else
                {
                    mSectionMember[i].SectionGo.SetActive(false);
                }
            }

            // Runs only after the page and slots are drawn, and is cleared first so it fires once.
            if (IsNeedAutoOpenSection)
            {
                IsNeedAutoOpenSection = false;
                // When the current daily section is also the last section, that same section opens
                // again.
                if (mStageModule.nowDailySection.sectionID == mStageModule.lastSection.sectionID)
                {
                    mStageModule.OpenSectionReadyUI(new StageSectionData(mStageModule.nowDailySection, true));
                }
                else
                {
                    // Otherwise the section whose ID is one above the current one is tried (for
                    // example 10 gives 11), falling back to the current section when no special
                    // section has that ID.
                    SpecialSectionData _SpSec = mStageModule.GetSpecialSectionBySectionID(mStageModule.nowSection.sectionID + 1);
                    if (_SpSec == null)
                    {
                        mStageModule.OpenSectionReadyUI(mStageModule.nowSection);
                    }
                    else
                    {
                        mStageModule.OpenSectionReadyUI(new StageSectionData(_SpSec, true));
                    }
                }
            }
        }
    }

    #endregion


}
