/*
 * Runs the screen where the player picks a section of the current stage area and sees its stars,
 * rewards, sweep costs and limit-item progress before starting a battle or a sweep. Awake collects
 * buttons and labels by name, in the same order as the two private enums, and Start creates a
 * render-texture camera. That camera's callback stores the model root and calls SyncSectionByArea,
 * which asks StageModule for fresh data and then rebuilds the section buttons. Choosing a section
 * runs SetSectionData, which counts pending icon loads in m_loadingNum and sets m_canResetSection
 * once that count reaches zero, so section clicks take effect again. Daily mode keeps its choice
 * in m_tempSpecialSectionData, which GetTempSectionData wraps as stage data; other modes use
 * m_tempStageSectionData.
 */
using RPSUtility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SectionReady_UIView : MainUIBase
{

    /// <summary>
    /// Counts loads that SetSectionData is still waiting on. Each load adds one before it starts
    /// and takes one away when its callback finishes, or at once when nothing needs loading;
    /// reaching zero or below sets m_canResetSection.
    /// </summary>
    private int m_loadingNum;

    /// <summary>Can Reset current section.</summary>
    private bool m_canResetSection;

    /// <summary>
    /// Filled in Awake in the order of eStage_SectionReady_BtnGroup, so each enum value is also the
    /// index of its button here.
    /// </summary>
    private GameObject[] m_btn_List;
    /// <summary>
    /// Filled in Awake in the order of eStage_SectionReady_ObjGroup, which has 16 entries before
    /// MAX; a new name must go at the same position as its new enum value.
    /// </summary>
    private GameObject[] m_gameObjectList;
    /// <summary>
    /// Holds the first child of the limit-item parent found in Awake, or null if there was none;
    /// the costume icon callback in SetSectionData replaces it.
    /// </summary>
    private GameObject m_limitItem;

    private StageModule m_stageModule;

    /// <summary>
    /// Taken from the daily area in Daily mode and from the normal area otherwise;
    /// SyncSectionByArea and the content builders look sections up by this ID.
    /// </summary>
    private int m_areaDataID;
    private string m_areaName = string.Empty;
    private List<StageSectionData> m_sectionList;
    private StageSectionData m_tempStageSectionData;
    private List<SpecialSectionData> m_specialSectionList;
    private SpecialSectionData m_tempSpecialSectionData;

    /// <summary>The game object of 3d model root.</summary>
    private GameObject m_3DModleRoot;
    /// <summary>
    /// The drag surface named "3D_pg", which gets a ModelRotateComponent in Start; SetSectionData
    /// hands a loaded model to that component.
    /// </summary>
    private GameObject m_dragPad;

    /// <summary>
    /// When Section Extra Refresh item.
    /// If is need to sync this UI data.
    /// </summary>
    public static bool isNeedUpDate = false;
    /// <summary>
    /// Static so another screen can set it before this view updates again. OnUpdateUI clears it and
    /// returns early, skipping the section resync and the reactivation of SectionGO for that one
    /// update.
    /// </summary>
    public static bool isWaittingGetReward = false;
    /// <summary>
    /// Lets SyncSectionByArea tell the first sync, which ends with UIInitEnd, from later ones,
    /// which only hide the loading view.
    /// </summary>
    private bool m_isInitEnd;
    /// <summary>
    /// The return button made in Awake; Start sets its title to the daily or section caption.
    /// </summary>
    private GameObject m_ReturnBtn;
    private const int FullStarCount = 3;

    public enum eStage_OpenFrom
    {
        None = -1,
        /// <summary> Material </summary>
        GetMaterial,
        /// <summary> 首頁 </summary>
        Main,

        Max
    }
    /// <summary>Stage Section Ready Button Group.</summary>
    private enum eStage_SectionReady_BtnGroup
    {
        None = -1,
        Btn_ResetlimitItem,
        Btn_Sweep10_Lock,
        Btn_Sweep1_Lock,
        Btn_Ready
    }

    /// <summary>Stage Section Ready Object Group.</summary>
    private enum eStage_SectionReady_ObjGroup
    {
        None = -1,
        Txt_AreaName,
        Script_SweepTicket,
        Script_limitItemPercentage,
        Tet_limitItemName,
        Txt_limitItemCount,
        Txt_SectionName,
        Txt_SweepTicketCount,
        Txt_Power,
        Txt_EXP,
        Txt_Money,
        Obj_StarList,
        Obj_limitItem_parent,
        Obj_SectionContent,
        Obj_Section,
        Obj_ItemContent,
        Obj_IconPosition,

        MAX
    }
    /// <summary>
    /// Set by OnCreateUISend and passed to SetAllGlobalSetting on each OnUpdateUI; it stays None if
    /// the view was created without arguments.
    /// </summary>
    private eStage_OpenFrom mOpenFrom = eStage_OpenFrom.None;
    void Start()
    {
        // Awake has already run, so m_btn_List and m_ReturnBtn exist by the time Start uses them
        // here.
        m_dragPad = GetGO(this.transform, "3D_pg");
        m_dragPad.AddComponent<ModelRotateComponent>();

        GameObject ReturnButton = CreateReturnButton_AndAutoAddParent();
        ReturnButton.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled, "10_09");

        // The loop runs up to Btn_Ready, so every button group value from index 0 to 3 gets a
        // click handler that passes its own enum value to OnBtnClick.
        for (int i = 0; i <= (int)eStage_SectionReady_BtnGroup.Btn_Ready; i++)
        {
            m_btn_List[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj((eStage_SectionReady_BtnGroup)i, this.OnBtnClick, "-1");
        }
        // Only the Ready button's InputID is changed from the "-1" given to all four buttons in
        // the loop above.
        m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Ready].GetComponent<BtnClickEvent>().InputID = "10_03";


        m_stageModule = Singleton<StageModule>.Ins;

        // Daily mode reads the area from nowDailyArea and every other difficulty reads it from
        // nowArea; the rest of the view only uses the copied ID and name.
        if (m_stageModule.nowStageDifficulty == eStageDifficulty.Daily)
        {
            m_areaDataID = m_stageModule.nowDailyArea.areaID;
            m_areaName = m_stageModule.nowDailyArea.areaName;
        }
        else
        {
            m_areaDataID = m_stageModule.nowArea.areaID;
            m_areaName = m_stageModule.nowArea.areaName;
        }

        //創建RTCamera.
        Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera("RTCamera_Level", (_camera) =>
       {
           // The camera object is kept on StageModule.SectionGO; OnUpdateUI shows it, the Ready
           // button hides it and RemoveModel destroys it. The model root is found before the sync
           // starts, because SetSectionData clears and fills that root.
           Singleton<StageModule>.Ins.SectionGO = _camera;
           m_3DModleRoot = GetGO(_camera.transform, "root");
           this.SyncSectionByArea();
       });

        m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Txt_AreaName].GetComponent<Text>().text = m_areaName;
        // Defaults to the level wording and is swapped for the daily wording below, together with
        // the return button title.
        var getTimeText = GetGameText(eGameText.UIPhrase.Stage.level_get_time);

        if (m_stageModule.nowStageDifficulty == eStageDifficulty.Daily)
        {
            getTimeText = GetGameText(eGameText.UIPhrase.Stage.day_get_time);
            m_ReturnBtn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(GetGameText(eGameText.UIPhrase.Stage.DAILY));
        }
        else
        {
            m_ReturnBtn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(GetGameText(eGameText.UIPhrase.Stage.SECTION));
        }

        GetGO("DailyDrop_Text").GetComponent<Text>().text = getTimeText;
        GetGO("ItemData_Text").GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Stage.drop_text);

    }


    public override void OnCreateUISend(params object[] iObject)
    {
        // Only the first argument is read, and it is cast straight to eStage_OpenFrom, so callers
        // must pass that enum or its integer value first.
        if (iObject.Length > 0)
        {
            mOpenFrom = (eStage_OpenFrom)(iObject[0]);
        }
    }

    void Awake()
    {
        // Called here without mOpenFrom because OnCreateUISend may not have run yet; OnUpdateUI
        // calls it again with that value.
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);

        // These statics outlive each view, so they are reset here so that flags left by an earlier
        // instance are not applied to this one.
        isWaittingGetReward = false;
        isNeedUpDate = false;
        m_isInitEnd = false;

        // The order of these names must match eStage_SectionReady_BtnGroup: reset limit item, ten
        // sweep, one sweep, ready.
        m_btn_List = this.GetGOs("TopBanner_Add", "tenSweep_Btn_Lock", "OneSweep_Btn_Lock", "Ready_Btn");

        // The order of these names must match eStage_SectionReady_ObjGroup; for example, index 10
        // is Obj_StarList and index 12 is Obj_SectionContent.
        m_gameObjectList = this.GetGOs("Title_Text", "BackpackNumTotal", "LV_UpdateExp", "Level_LevelClass_close1/Level_Class/DailyDrop_All/Text",
"LV_UpdateExp_BarText",  "Frame_A_TilteText", "BackpackNumText", "Text_Power", "Text_EXP", "Text_Money", "Level_LevelClass_close1/Level_Class/DailyDrop_All/StarList","TitilePropsPreview_Icon", "SectionContent","Chapter_Button", "content", "list");

        // Obj_limitItem_parent is index 11, the "TitilePropsPreview_Icon" object; its first child,
        // if any, is the initial limit item.
        if (m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_limitItem_parent].transform.childCount > 0)
        {
            this.m_limitItem = m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_limitItem_parent].transform.GetChild(0).gameObject;
        }
        else
        {
            this.m_limitItem = null;
        }

        this.m_loadingNum = 0;
        // Starts true so that section clicks work before SetSectionData has run for the first
        // time.
        this.m_canResetSection = true;


        // Index 10 is Obj_StarList; SetSectionData later calls SetStar on this component.
        m_gameObjectList[10].AddComponent<StarThree>();

        m_ReturnBtn = CreateReturnButton_AndAutoAddParent();
        m_ReturnBtn.AddComponent<ReturnBtnScript>();
        m_ReturnBtn.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(this.OnEscKeyCalled);

        GameObject HomeButton = CreateHomeButton_AndAutoAddParent();
        // The home button first closes this view through OnEscKeyCalled, which removes the models
        // and destroys the view, and then asks to go straight home.
        HomeButton.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            this.OnEscKeyCalled();
            this.OnDirectlyGoHome();
        };

    }


    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        // Passes mOpenFrom, unlike the call in Awake, so global UI settings reflect where this
        // screen was opened from.
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, mOpenFrom);
        if (m_stageModule.nowStageDifficulty == eStageDifficulty.Daily)
        {
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.ChangeSystemName,
               Singleton<SystemOpenModule>.Ins.GetSystemIDName(eSystemIDData.Activity));
        }
        else
        {
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.ChangeSystemName,
           Singleton<SystemOpenModule>.Ins.GetSystemIDName(eSystemIDData.Adventure));
        }

        // Refreshed before the reward check below, so the ticket count is current even when that
        // early return is taken.
        this.SetSweepTicketCount();

        // After a reward flow, the flag is cleared once and the rest of the refresh is skipped:
        // SectionGO stays as it is and no resync happens.
        if (isWaittingGetReward)
        {
            isWaittingGetReward = false;
            return;
        }

        Singleton<StageModule>.Ins.SectionGO.SetActive(true);
        // Resyncs only when a section-extra refresh asked for it, then clears the flag so the next
        // update does not sync again.
        if (isNeedUpDate)
        {
            this.SyncSectionByArea();
            isNeedUpDate = false;
        }

        m_stageModule.ResetOpenNewAreaTip();
    }

    IEnumerator RemoveModel(System.Action iCallback)
    {

        // Destroy takes effect at the end of the frame, so childCount and the child indices stay
        // fixed during this loop and every child is reached.
        if (m_3DModleRoot.transform.childCount > 0)
        {
            for (int i = 0; i < m_3DModleRoot.transform.childCount; i++)
            {
                UnityEngine.Object.Destroy(m_3DModleRoot.transform.GetChild(i).gameObject);
            }
            // Polls every 0.1 seconds until the engine has really removed the children, so the
            // camera is not destroyed while model objects still hang under it.
            while (m_3DModleRoot.transform.childCount > 0)
            {
                yield return new UnityEngine.WaitForSeconds(0.1f);
            }
        }

        if (Singleton<StageModule>.Ins.SectionGO != null)
        {
            UnityEngine.Object.Destroy(Singleton<StageModule>.Ins.SectionGO);
            // Unity's overloaded equality reports a destroyed object as null, so this loop ends
            // once the camera object is gone.
            while (Singleton<StageModule>.Ins.SectionGO != null)
            {
                yield return new UnityEngine.WaitForSeconds(0.1f);
            }
        }

        // The callback runs only after both the models and the camera are gone; OnEscKeyCalled
        // uses it to destroy this view last.
        if (iCallback != null)
        {
            iCallback();
        }
        yield return new UnityEngine.WaitForEndOfFrame();
    }

    /// <summary>
    /// On Esc Key Called.
    /// </summary>
    public override void OnEscKeyCalled()
    {
        // The "3D_plane" object is hidden right away, before the coroutine's first wait, so it
        // disappears before the models are destroyed.
        GameObject ob = GetGO(transform, "3D_plane");
        if (ob != null)
        {
            ob.SetActive(false);
        }
        StartCoroutine(RemoveModel(() =>
        {
            this.DesrtoyUIView_MySelf();
        }));
    }

    public override void OnUIMessage(params object[] iObject)
    {
        // The first argument must be a StageModule.eStageUIMessageType; any other message type is
        // ignored.
        switch ((StageModule.eStageUIMessageType)iObject[0])
        {
            case StageModule.eStageUIMessageType.DesrtoyUIView:
                this.OnEscKeyCalled();
                break;
            case StageModule.eStageUIMessageType.SweepAgain:
                // Repeats the last sweep with the type that Sweep stored on the module, so it
                // relies on an earlier Sweep call.
                this.Sweep(m_stageModule.sweepType);
                break;
        }
    }

    public override void OnDirectlyCloseThisUI()
    {
        // Destroys only this view's object; unlike OnEscKeyCalled, it does not remove the models
        // or the render camera.
        Destroy(this.gameObject);
    }

    private void SyncSectionByArea()
    {
        // Runs after StageModule finishes the area sync, so the section lists read here hold the
        // fresh data.
        System.Action SyncCompleted = () =>
        {
            // Daily and Activity build from the special section list; every other difficulty
            // builds from the normal stage section list.
            if (m_stageModule.nowStageDifficulty == eStageDifficulty.Daily || m_stageModule.nowStageDifficulty == eStageDifficulty.Activity)
            {
                m_specialSectionList = m_stageModule.GetSpecialSectionListByAreaID(this.m_areaDataID);

                StartCoroutine(this.SetSpecialSectionContent());
            }
            else
            {
                m_sectionList = m_stageModule.GetSectionListByAreaID(this.m_areaDataID);

                StartCoroutine(this.SetSectionContent());
            }
            this.SetSweepTicketCount();

            Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);

            // The first sync ends with UIInitEnd and marks init as done; later syncs only turn off
            // the loading view shown below.
            if (m_isInitEnd)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
            else
            {
                m_isInitEnd = true;
                UIInitEnd();
            }
        };
        // The loading view is shown before the request, and the completion callback above turns it
        // off, through UIInitEnd on the first sync or directly on later ones.
        Singleton<LoadingViewModule>.Ins.Loading();
        m_stageModule.SyncSectionByArea(this.m_areaDataID, SyncCompleted);
    }

    IEnumerator SetSectionContent()
    {
        // Old buttons are destroyed first; Destroy is deferred, so the WaitWhile below holds until
        // they are really gone before new ones are added.
        for (int i = 0; i < m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_SectionContent].transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_SectionContent].transform.GetChild(i).gameObject);
        }

        yield return new UnityEngine.WaitWhile(() => m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_SectionContent].transform.childCount > 0);

        // The open sections decide the default choice: if nowSection is not among them, the last
        // open section is chosen, and if none are open the first section of the whole area list is
        // used.
        var _sectionList = m_stageModule.GetOpenSectionListByAreaID(this.m_areaDataID);
        var _stageSectionData = _sectionList.FirstOrDefault(section => section.sectionID == m_stageModule.nowSection.sectionID);

        if (_stageSectionData == null)
        {
            if (_sectionList.Count > 0)
                m_stageModule.nowSection = _sectionList[_sectionList.Count > 0 ? _sectionList.Count - 1 : 0];
            else
                m_stageModule.nowSection = m_sectionList[0];
        }

        float _position = 0;
        // One button is built for every section in m_sectionList, open or not; BtnSection.Init
        // receives the data and the background button sends the section object to OnSectionClick.
        for (int i = 0; i < m_sectionList.Count; i++)
        {
            BtnSection _section = null;
            _section = UnityEngine.Object.Instantiate(m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_Section]).AddComponent<BtnSection>();
            Utility.AddChild(_section.gameObject, m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_SectionContent]);
            _section.gameObject.SetActive(true);
            _section.Init(m_sectionList[i]);

            var bgButton = GetGO(_section.transform, "Chapter_Button_Bg");
            bgButton.gameObject.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(_section.gameObject, this.OnSectionClick, "-1");


            // The button matching nowSection is highlighted, becomes the temp data and loads its
            // details, and also fixes the scroll target.
            if (_section.GetStageSectionData().sectionID == m_stageModule.nowSection.sectionID)
            {
                _section.SetSelect(true);
                m_tempStageSectionData = _section.GetStageSectionData();
                StartCoroutine(this.SetSectionData());

                //Adjust scroll position to the center

                int position = m_sectionList.Count - i;
                // For example, with 10 sections and i = 3, position is 7 and offset 0, giving 7 /
                // 10 = 0.7; with i = 8 or 9, offset 1 gives 0.1 or 0. With i = 0 the result is
                // 1.0, which in ScrollRect terms is the top.
                float offset = (i >= m_sectionList.Count - 2) ? 1f : 0f;
                _position = position - offset;
            }
        }

        // If no button matches nowSection, _position stays 0 and the list scrolls to the bottom
        // end.
        StartCoroutine(this.SetSectionContentPosition(_position / m_sectionList.Count));
        yield return null;
    }

    IEnumerator SetSpecialSectionContent()
    {
        for (int i = 0; i < m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_SectionContent].transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_SectionContent].transform.GetChild(i).gameObject);
        }

        // Unlike SetSectionContent, this variant polls every 0.1 seconds until the old children
        // have been destroyed.
        while (m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_SectionContent].transform.childCount > 0)
        {
            yield return new UnityEngine.WaitForSeconds(0.1f);
        }

        var _sectionList = m_stageModule.GetOpenSpecialSectionListByAreaID(this.m_areaDataID);
        // A missing daily choice falls back to the last open special section, which assumes the
        // open list is not empty in that case.
        if (m_stageModule.nowDailySection == null)
            m_stageModule.nowDailySection = _sectionList[_sectionList.Count - 1];

        float _position = 0;
        for (int i = 0; i < m_specialSectionList.Count; i++)
        {
            BtnSection _section = null;
            _section = UnityEngine.Object.Instantiate(m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_Section]).AddComponent<BtnSection>();
            Utility.AddChild(_section.gameObject, m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_SectionContent]);
            _section.gameObject.SetActive(true);
            _section.Init(m_specialSectionList[i]);

            var bgButton = GetGO(_section.transform, "Chapter_Button_Bg");
            bgButton.gameObject.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(_section.gameObject, this.OnSectionClick, "-1");

            // Matched by section ID against nowDailySection; the same scroll rule as
            // SetSectionContent applies, for example 5 sections with i = 1 gives 4 / 5 = 0.8.
            if (_section.GetSpecialSectionData().sectionID == m_stageModule.nowDailySection.sectionID)
            {
                _section.SetSelect(true);
                m_tempSpecialSectionData = _section.GetSpecialSectionData();
                StartCoroutine(this.SetSectionData());

                //Adjust scroll position to the center

                int position = m_specialSectionList.Count - i;
                float offset = (i >= m_specialSectionList.Count - 2) ? 1f : 0f;
                _position = position - offset;
            }
        }

        StartCoroutine(this.SetSectionContentPosition(_position / m_specialSectionList.Count));
        yield return null;
    }

    /// <summary>
    /// Set the position of the ScrollRect content.
    /// </summary>
    /// <param name="iPosition">The residual amount of scroll movement! </param>
    IEnumerator SetSectionContentPosition(float iPosition)
    {
        // Daily and Activity modes count special sections here, since both build from the
        // special list.
        int _count = (m_stageModule.nowStageDifficulty == eStageDifficulty.Daily || m_stageModule.nowStageDifficulty == eStageDifficulty.Activity) ? m_specialSectionList.Count : m_sectionList.Count;
        // Holds until the content has at least as many children as the list that was built, so the
        // ScrollRect sees the full content height.
        yield return new WaitWhile(() => m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_SectionContent].transform.childCount < _count);
        yield return null;
        // The content's parent is expected to carry the ScrollRect; a value of 1 shows the top of
        // the list and 0 the bottom.
        m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_SectionContent].transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = iPosition;
        yield return null;
    }

    /// <summary>
    /// Sets the sweep-ticket count.
    /// </summary>
    private void SetSweepTicketCount()
    {
        // Reads the ticket item that the current nowSection needs for sweeping, not the one for
        // the section shown in the panel.
        var itemCount = Singleton<ItemModule>.Ins.GetItem(m_stageModule.nowSection.sweepRequireItem.itemID).amount;
        // Counts above 99 show the fixed ninety_nine text instead, so 150 tickets display that
        // phrase and 42 tickets display "42".
        var txt = itemCount > 99 ? GetGameText(eGameText.UIPhrase.Global.ninety_nine) : itemCount.ToString();
        m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Txt_SweepTicketCount].GetComponent<Text>().text = txt;
    }

    /// <summary>
    /// Sets the section data.
    /// </summary>
    private IEnumerator SetSectionData()
    {
        // In Daily mode this is a new wrapper around m_tempSpecialSectionData, so it must be read
        // after that field has been set.
        var _section = this.GetTempSectionData();
        m_gameObjectList[10].GetComponent<StarThree>().SetStar(_section.starCount);
        var _starCount = 0;
        foreach (var _count in _section.starCount)
        {
            _starCount += _count;
        }
        // The play and sweep buttons need a section that is neither Lock nor CanNotPlay and a
        // player level at least LVRequire; GetHashCode on these enums yields their integer values
        // for comparison with sectionState.
        var _ShowBtn = ((_section.sectionState != StageModule.eSectionStateType.Lock.GetHashCode()) && (_section.sectionState != StageModule.eSectionStateType.CanNotPlay.GetHashCode())) && Singleton<PlayerModule>.Ins.lv >= _section.LVRequire;

        if (!_ShowBtn)
        {
            m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Sweep10_Lock].SetActive(false);
            m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Sweep1_Lock].SetActive(false);
            m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Ready].SetActive(false);
        }
        else
        {
            m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Sweep10_Lock].SetActive(_section.sectionState != StageModule.eSectionStateType.Lock.GetHashCode());
            m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Sweep1_Lock].SetActive(_section.sectionState != StageModule.eSectionStateType.Lock.GetHashCode());
            m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Ready].SetActive(_ShowBtn);
        }

        // Daily and Activity show the area's run limit on the ten-sweep button, and its cost is
        // that limit times the per-sweep amount: a limit of 3 and an amount of 2 show "6".
        if (m_stageModule.nowStageDifficulty == eStageDifficulty.Daily || m_stageModule.nowStageDifficulty == eStageDifficulty.Activity)
        {
            var times = string.Format(GetGameText(eGameText.UIPhrase.Stage.sweep_count), _section.areaID.arealimit.ToString());
            GetGO(m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Sweep10_Lock].transform, "Text_Lock").GetComponent<Text>().text = times;
            var text1 = GetGO(m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Sweep1_Lock].transform, "Text_Number").GetComponent<Text>();
            var text10 = GetGO(m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Sweep10_Lock].transform, "Text_Number").GetComponent<Text>();
            // A per-sweep amount of zero or less shows the free text on both buttons instead of a
            // number.
            if (_section.sweepRequireItemAmount <= 0)
            {
                var freeTxt = GetGameText(eGameText.UIPhrase.Global.free);
                text1.text = freeTxt;
                text10.text = freeTxt;
            }
            else
            {
                text1.text = _section.sweepRequireItemAmount.ToString();
                text10.text = (_section.areaID.arealimit * _section.sweepRequireItemAmount).ToString();
            }

            var TopBannerAdd = GetGO("NoPlay_Text");

            string _msg = string.Empty;
            // The banner starts visible only when the buttons are hidden, with the level-lock
            // message; the limit checks below can turn it on even for a playable section.
            TopBannerAdd.SetActive(!_ShowBtn);
            if (!_ShowBtn)
            {

                _msg = string.Format(GetGameText(eGameText.UIPhrase.Stage.level_lock), _section.LVRequire);
            }
            else
            {
                // In Daily mode, once DailyCount reaches the area limit, for example 5 of 5, the
                // banner shows today's total and all three action buttons are hidden.
                if (m_stageModule.nowStageDifficulty == eStageDifficulty.Daily && m_stageModule.DailyCount >= m_stageModule.nowDailyArea.arealimit)
                {
                    TopBannerAdd.SetActive(true);
                    _msg = string.Format(GetGameText(eGameText.UIPhrase.Stage.today_total), Singleton<StageModule>.Ins.DailyCount, Singleton<StageModule>.Ins.nowDailyArea.arealimit);

                    m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Ready].SetActive(false);
                    m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Sweep10_Lock].SetActive(false);
                    m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Sweep1_Lock].SetActive(false);
                }

                // Activity uses the activity area's remaining count instead: zero or less hides
                // all three buttons, and the message shows the remaining count against the limit.
                if (m_stageModule.nowStageDifficulty == eStageDifficulty.Activity && m_stageModule.NowActiviyArea.GetRemainCount <= 0)
                {
                    TopBannerAdd.SetActive(true);
                    _msg = string.Format(GetGameText(eGameText.UIPhrase.Stage.today_total), m_stageModule.NowActiviyArea.GetRemainCount, m_stageModule.NowActiviyArea.ClientAreaData.arealimit);

                    m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Ready].SetActive(false);
                    m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Sweep10_Lock].SetActive(false);
                    m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Sweep1_Lock].SetActive(false);
                }
            }


            TopBannerAdd.GetComponent<Text>().text = _msg;
        }
        else
        {
            var text1 = GetGO(m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Sweep1_Lock].transform, "Text_Number").GetComponent<Text>();
            var text10 = GetGO(m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_Sweep10_Lock].transform, "Text_Number").GetComponent<Text>();
            if (_section.sweepRequireItemAmount <= 0)
            {
                var freeTxt = GetGameText(eGameText.UIPhrase.Global.free);
                text1.text = freeTxt;
                text10.text = freeTxt;
            }
            else
            {
                text1.text = _section.sweepRequireItemAmount.ToString();
                // Normal sections multiply the per-sweep amount by the integer value of
                // eSweepType.Ten, so the ten-sweep label follows that enum value.
                text10.text = (StageModule.eSweepType.Ten.GetHashCode() * _section.sweepRequireItemAmount).ToString();
            }
        }

        // Closes section switching until m_loadingNum has drained back to zero or below through
        // the loads counted below.
        this.m_canResetSection = false;

        m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Txt_SectionName].GetComponent<Text>().text = _section.sectionName;
        m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Txt_Power].GetComponent<Text>().text = string.Format(GetGameText(eGameText.UIPhrase.Global.suggestPower), _section.suggestCP);
        // The suggested power label is hidden when suggestCP is zero or below.
        m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Txt_Power].SetActive(_section.suggestCP > 0);
        // The three star conditions are shown one per line in the label named Tet_limitItemName.
        m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Tet_limitItemName].GetComponent<Text>().text = _section.starCondition1.GetRealDesc() + "\n" + _section.starCondition2.GetRealDesc() + "\n" + _section.starCondition3.GetRealDesc();

        this.ResetlimitItemInfo();

        for (int i = 0; i < m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_limitItem_parent].transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_limitItem_parent].transform.GetChild(i).gameObject);
        }

        // Counts the limit-item icon load; each branch below removes it, either in the icon
        // callback or at once when there is no icon to load.
        m_loadingNum++;
        if (ExtendFunction.IsItem(_section.chgToObjID))
        {
            var _item = new Item(_section.chgToObjID, 0);
            Singleton<GlobalIconModule>.Ins.GetItemIcon(_item, (iItem, iItemIcon) =>
            {
                Utility.AddChild(iItemIcon.gameObject, m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_limitItem_parent]);
                m_loadingNum--;
                if (m_loadingNum <= 0)
                    this.m_canResetSection = true;
            });
        }
        else if (ExtendFunction.IsEquip(_section.chgToObjID))
        {
            var _item = new Equip(_section.chgToObjID, 1);
            Singleton<GlobalIconModule>.Ins.GetEquipIcon(_item, (iEquip, iEquipIcon) =>
            {
                Utility.AddChild(iEquipIcon.gameObject, m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_limitItem_parent]);
                m_loadingNum--;
                if (m_loadingNum <= 0)
                    this.m_canResetSection = true;
            });
        }
        else if (ExtendFunction.IsGem(_section.chgToObjID))
        {
            // Gems get no icon here, so the count is removed at once.
            m_loadingNum--;
        }
        else if (ExtendFunction.IsRoleMain(_section.chgToObjID))
        {
            var _item = new RoleMain(_section.chgToObjID);
            Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(_item, (iRoleMain, iRoleMainIcon) =>
            {
                iRoleMainIcon.SetIconType_Role();
                Utility.AddChild(iRoleMainIcon.gameObject, m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_limitItem_parent]);
                m_loadingNum--;
                if (m_loadingNum <= 0)
                    this.m_canResetSection = true;
            }, false, true);

        }
        else if (ExtendFunction.IsCostumes(_section.chgToObjID))
        {
            Singleton<GlobalIconModule>.Ins.GetCostumeIcon(new Costume(_section.chgToObjID, 0, eCostumeState.have), (iCostume, iCostumeIcon) =>
            {
  
                Utility.AddChild(iCostumeIcon.gameObject, m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_limitItem_parent]);
                // Only the costume branch replaces m_limitItem with the new icon.
                this.m_limitItem = iCostumeIcon.gameObject;
                m_loadingNum--;
                if (m_loadingNum <= 0)
                    this.m_canResetSection = true;
            });
        }
        else
        {
            // IDs of no known kind are logged and the count is removed, so clicks are not blocked
            // forever.
            Debug.LogWarning("It cant handle for setting id : " + _section.chgToObjID);
            m_loadingNum--;
        }


        for (int i = 0; i < m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_ItemContent].transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_ItemContent].transform.GetChild(i).gameObject);
        }

        // Waits until the old reward icons are really destroyed before new placeholders go into
        // the same content.
        yield return new UnityEngine.WaitWhile(() => m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_ItemContent].transform.childCount > 0);

        var _getObjClass = RPSUtility.Convert.ToGetObjClass(_section.rewardID);

        // The whole list is counted up front, and each entry is removed right after its icon is
        // requested, not in the icon callback. The reward icons therefore never hold back
        // m_canResetSection.
        m_loadingNum += _getObjClass.itemList.Count;
        for (int i = 0; i < _getObjClass.itemList.Count; i++)
        {
            // A reward entry with this ID gets no icon; its amount goes into the EXP label, which
            // is hidden when the amount is zero.
            if (_getObjClass.itemList[i].itemID == 200000017)
            {
                m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Txt_EXP].SetActive(_getObjClass.itemList[i].itemAmount != 0);
                m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Txt_EXP].GetComponent<Text>().text = string.Format(GetGameText(eGameText.UIPhrase.Global.exp), _getObjClass.itemList[i].itemAmount);
                m_loadingNum--;
                continue;
            }
            // A reward entry with this ID also gets no icon; its amount is written into the money
            // label.
            if (_getObjClass.itemList[i].itemID == 200000050)
            {
                m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Txt_Money].GetComponent<Text>().text = string.Format(GetGameText(eGameText.UIPhrase.Global.coin), _getObjClass.itemList[i].itemAmount);
                m_loadingNum--;
                continue;
            }

            Singleton<GlobalIconModule>.Ins.GetItemIcon(_getObjClass.itemList[i], (iItem, iItemIcon) =>
            {
                iItemIcon.SetNum(iItem.amount);

                // Every reward icon gets its own copy of the Obj_IconPosition template under the
                // item content, and the icon goes under that copy's "Icon_root" child.
                var iconPosition = UnityEngine.Object.Instantiate(m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_IconPosition]);
                Utility.AddChild(iconPosition, m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_ItemContent]);
                iconPosition.SetActive(true);
                Utility.AddChild(iItemIcon.gameObject, ((RectTransform)iconPosition.transform.Find("Icon_root")).gameObject);
            });
            m_loadingNum--;
            if (m_loadingNum <= 0)
                this.m_canResetSection = true;
        }

        m_loadingNum += _getObjClass.equipList.Count;
        for (int i = 0; i < _getObjClass.equipList.Count; i++)
        {
            Singleton<GlobalIconModule>.Ins.GetEquipIcon(_getObjClass.equipList[i], (iEquip, iEquipIcon) =>
            {
                var iconPosition = UnityEngine.Object.Instantiate(m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_IconPosition]);
                Utility.AddChild(iconPosition, m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_ItemContent]);
                iconPosition.SetActive(true);
                Utility.AddChild(iEquipIcon.gameObject, ((RectTransform)iconPosition.transform.Find("Icon_root")).gameObject);
            });
            m_loadingNum--;
            if (m_loadingNum <= 0)
                this.m_canResetSection = true;
        }

        // Gems are counted and removed at once without creating icons, so they leave the counter
        // unchanged.
        m_loadingNum += _getObjClass.gemList.Count;
        for (int i = 0; i < _getObjClass.gemList.Count; i++)
        {
            m_loadingNum--;
            if (m_loadingNum <= 0)
                this.m_canResetSection = true;
        }

        m_loadingNum += _getObjClass.roleList.Count;
        for (int i = 0; i < _getObjClass.roleList.Count; i++)
        {
            // Role rewards are converted to a RoleMain before the icon request.
            RoleMain _role = RPSUtility.Convert.ToLvConstruct(_getObjClass.roleList[i]);
            Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(_role, (iRoleMain, iRoleMainIcon) =>
            {
                iRoleMainIcon.SetIconType_Role();
                var iconPosition = UnityEngine.Object.Instantiate(m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_IconPosition]);
                Utility.AddChild(iconPosition, m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_ItemContent]);
                iconPosition.SetActive(true);
                Utility.AddChild(iRoleMainIcon.gameObject, ((RectTransform)iconPosition.transform.Find("Icon_root")).gameObject);
            }, false, true);
            m_loadingNum--;
            if (m_loadingNum <= 0)
                this.m_canResetSection = true;
        }

        m_loadingNum += _getObjClass.costumeList.Count;
        for (int i = 0; i < _getObjClass.costumeList.Count; i++)
        {
            var _costumeClass = _getObjClass.costumeList[i];
            // Each costume reward becomes a Costume in the owned state, built from its ID and sid,
            // for the icon request.
            var _costume = new Costume(_costumeClass.costumeID, _costumeClass.costumeSid, eCostumeState.have);
            Singleton<GlobalIconModule>.Ins.GetCostumeIcon(_costume, (iCostume, iCostumeIcon) =>
            {
                var iconPosition = UnityEngine.Object.Instantiate(m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_IconPosition]);
                Utility.AddChild(iconPosition, m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_ItemContent]);
                iconPosition.SetActive(true);
                Utility.AddChild(iCostumeIcon.gameObject, ((RectTransform)iconPosition.transform.Find("Icon_root")).gameObject);
            });
            m_loadingNum--;
            if (m_loadingNum <= 0)
                this.m_canResetSection = true;
        }

        // Counts the leader model load; it is decremented in the model callback, or at once when
        // no model is built.
        m_loadingNum++;
        // Old models under the root are destroyed and the WaitWhile below waits until they are
        // gone.
        for (int i = 0; i < m_3DModleRoot.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(m_3DModleRoot.transform.GetChild(i).gameObject);
        }
        yield return new UnityEngine.WaitWhile(() => m_3DModleRoot.transform.childCount > 0);

        RoleMainData _LeaderRoleMain = null;

        if (_LeaderRoleMain != null)
        {
            Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(_LeaderRoleMain.roleModelID, _3DModel =>
            {
                Utility.AddChild(_3DModel, m_3DModleRoot);
                var _star = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<RoleMainData>>(ExcelEnum.RoleMainData.roleModelID, _LeaderRoleMain.roleModelID, true)[0].info.bodySize;

                GameObject parent = GetGO(Singleton<StageModule>.Ins.SectionGO.transform, "RTCamera");

                if (_star == 1)
                {
                    Utility.AddChild(parent, GetGO(Singleton<StageModule>.Ins.SectionGO.transform, "STransform"));
                }
                else if (_star == 3)
                {
                    Utility.AddChild(parent, GetGO(Singleton<StageModule>.Ins.SectionGO.transform, "BTransform"));
                }
                else
                {
                    Utility.AddChild(parent, GetGO(Singleton<StageModule>.Ins.SectionGO.transform, "MTransform"));
                }

                m_dragPad.GetComponent<ModelRotateComponent>().SetRotateModel(_3DModel, 10);

                m_loadingNum--;
                if (m_loadingNum <= 0)
                    this.m_canResetSection = true;
            }, false);
        }
        else
        {
            m_loadingNum--;
        }

        // Covers the case where every load was removed without a callback, which would otherwise
        // leave section clicks blocked.
        if (m_loadingNum <= 0)
            this.m_canResetSection = true;

        // When the stage art tool flag is on, the section's map asset ID is copied to a static on
        // Home_UIView.
        if (TeldatiaDefineStatic.StageArtTool)
        {
            Home_UIView.TestUse_SceneName = _section.mapAssetID;
        }

        yield return null;
    }

    private void OnBtnClick(bool iBtnStatus, eStage_SectionReady_BtnGroup iEnumOnBtnClick)
    {
        switch (iEnumOnBtnClick)
        {
            case eStage_SectionReady_BtnGroup.Btn_ResetlimitItem:
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
                isNeedUpDate = false;

                // A negative extraRefreshCount opens a diamond-cost confirm dialog that calls
                // ResetExtraRefreshLimitItem; zero or more shows the reset-full message instead.
                int _refreshDiamond = this.GetTempSectionData().extraRefreshCoin;
                int _refreshCount = GetTempSectionData().extraRefreshCount;
                if (_refreshCount < 0)
                {
                    Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_MessageWithDiamond_TextDialog(GetGameText(eGameText.DialogSentence.title_reset_item),
                    string.Format(GetGameText(eGameText.DialogSentence.message_reset_need_diamond),
                    _refreshDiamond, Singleton<PlayerModule>.Ins.diamond.amount),
                    _refreshDiamond, this.ResetExtraRefreshLimitItem);

                }
                else{
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(string.Empty,
                            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_reset_full));
                }

                break;
            case eStage_SectionReady_BtnGroup.Btn_Sweep10_Lock:
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
                // Sweeping needs the star counts of the section to add up to at least 3, for
                // example {1,1,1} or {3}; with fewer, a no-sweep message is shown instead.
                int _StarCount1 = 0;
                foreach (var _count in this.GetTempSectionData().starCount)
                {
                    _StarCount1 += _count;
                }
                if (_StarCount1 < 3)
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(string.Empty,
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_no_pass_no_sweep));
                else
                {
                    // The loading view is shown here, and Sweep or its callbacks are left to turn
                    // it off.
                    Singleton<LoadingViewModule>.Ins.Loading();
                    this.Sweep(StageModule.eSweepType.Ten);
                }
                break;
            case eStage_SectionReady_BtnGroup.Btn_Sweep1_Lock:
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
                int _StarCount3 = 0;
                foreach (var _count in this.GetTempSectionData().starCount)
                {
                    _StarCount3 += _count;
                }
                if (_StarCount3 < 3)
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(string.Empty,
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_no_pass_no_sweep));
                else
                {
                    Singleton<LoadingViewModule>.Ins.Loading();
                    this.Sweep(StageModule.eSweepType.One);
                }
                break;
            case eStage_SectionReady_BtnGroup.Btn_Ready:
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

                // The choice is stored on the module before the team screen opens, and the daily
                // choice is stored as well, even outside Daily mode.
                m_stageModule.nowSection = this.GetTempSectionData();
                m_stageModule.nowDailySection = m_tempSpecialSectionData;

                eEditTeamType editTeamType = eEditTeamType.PVE;
                // Daily and Activity open the team editor as Activity, and every other difficulty
                // opens it as PVE.
                if (m_stageModule.nowStageDifficulty == eStageDifficulty.Daily || m_stageModule.nowStageDifficulty == eStageDifficulty.Activity)
                {
                    editTeamType = eEditTeamType.Activity;
                }
                else
                {
                    editTeamType = eEditTeamType.PVE;
                }

                Singleton<LoadingViewModule>.Ins.Loading();
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<CharacterGrowth_Steam_UIView>("Role0_team",
                    (cw) =>
                    {//Hide Home page body after Team UI creation completed.
                        // The home scene's "home_hero" object and the section camera are hidden
                        // only once the team UI has been created.
                        GameObject currentHomeBg2 = Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform.Find("home_hero").gameObject;
                        currentHomeBg2.SetActive(false);

                        m_stageModule.SectionGO.SetActive(false);
                        Singleton<LoadingViewModule>.Ins.Loading(false);
                    }, editTeamType);
                break;
        }
    }

    void OnSectionClick(bool iBool, GameObject iGObj)
    {
        Singleton<SoundModule>.Ins.PlaySE("08_ChapterSwitch");
        int count = m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_SectionContent].transform.childCount;
        for (int i = 0; i < count; i++)
        {
            // Every child of the section content must carry a BtnSection, because each one is
            // unhighlighted before the clicked one is highlighted.
            m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Obj_SectionContent].transform.GetChild(i).GetComponent<BtnSection>().SetSelect(false);
        }
        iGObj.GetComponent<BtnSection>().SetSelect(true);

        // While loads are pending, only the highlight moves; the temp data and the details panel
        // keep the earlier section.
        if (!this.m_canResetSection)
            return;
        // Only Daily reads the special data; every other difficulty, Activity included, reads
        // GetStageSectionData.
        if (m_stageModule.nowStageDifficulty == eStageDifficulty.Daily)
        {
            m_tempSpecialSectionData = iGObj.GetComponent<BtnSection>().GetSpecialSectionData();
        }
        else
        {
            m_tempStageSectionData = iGObj.GetComponent<BtnSection>().GetStageSectionData();
        }

        StartCoroutine(this.SetSectionData());
    }

    /// <summary> Start to Sweep Section.</summary>
    /// <param name="iType">Sweep type.</param>
    private void Sweep(StageModule.eSweepType iType)
    {
        var inputTimes = 0;
        var budgetTimes = 0;

        // nowSection and sweepType are stored before the checks below, so SweepAgain and the
        // confirm callback see this choice even if the sweep stops early.
        m_stageModule.nowSection = this.GetTempSectionData();
        m_stageModule.sweepType = iType;
        if (m_stageModule.nowStageDifficulty == eStageDifficulty.Daily)
        {
            // Daily caps the request at the area limit and then at the runs left. For example, a
            // limit of 5 with 2 finished leaves 3, so the budget is 3 whenever the type's value is
            // 3 or more.
            inputTimes = (this.GetTempSectionData().areaID.arealimit < iType.GetHashCode() ? this.GetTempSectionData().areaID.arealimit : iType.GetHashCode());
            var remainTimes = this.GetTempSectionData().areaID.arealimit - m_stageModule.GetDailyFinishTimes(this.GetTempSectionData().areaID.areaID);
            // With no daily runs left, a hint is shown, the loading view is turned off and nothing
            // is sent.
            if (remainTimes <= 0)
            {
                Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.DialogSentence.times_is_full));
                Singleton<LoadingViewModule>.Ins.Loading(false);
                return;
            }
            budgetTimes = remainTimes < inputTimes ? remainTimes : inputTimes;
        }
        else
        {
            inputTimes = iType.GetHashCode();
            budgetTimes = iType.GetHashCode();
        }

        var times = budgetTimes;
        var currentEnergy = Singleton<PlayerModule>.Ins.energy.amount;
        // Energy can lower the count by integer division: a budget of 10 at a cost of 6 with 40
        // energy gives 40 / 6 = 6 runs. A cost of zero never passes this check, so it never
        // divides.
        if (currentEnergy < m_stageModule.nowSection.energyCost * times)
        {
            times = currentEnergy / m_stageModule.nowSection.energyCost;
        }

        // When not even one run fits, the energy purchase window opens and the loading view is
        // turned off.
        if (times <= 0)
        {
            Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Energy);
            Singleton<LoadingViewModule>.Ins.Loading(false);
            return;
        }

        System.Action<int> SyncResetlimitItemCompleted = (outErrorCode) =>
        {
            // A non-negative error code counts as success and opens the confirm box; a negative
            // code turns broadcasts back on and hides the loading view.
            if (outErrorCode >= 0)
            {
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Stage_ConfirmCancelBox_UIView>("Level_ConfirmCancelBox",
                (confirmCancelBox) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                    Singleton<LoadingViewModule>.Ins.AlphaLoading(true);

                    // Limit-item progress and the pass record for the section are updated only
                    // when the player confirms in the box.
                    confirmCancelBox.SetSweepAccount(() =>
                    {
                        this.SweepResetlimitItemInfo(times);
                        Singleton<RecommendModule>.Ins.OnPassSection(m_stageModule.nowSection,times);
                    });
                    // The tip explains a shortfall: below the budget means energy ran short, and
                    // equal to the budget but below the request means the run count did.
                    if (times < inputTimes)
                    {
                        if (times < budgetTimes)
                        {
                            confirmCancelBox.SetTip(string.Format(GetGameText(eGameText.UIPhrase.Stage.sweep_energy_not_enough), times.ToString()));
                        }
                        else
                        {
                            confirmCancelBox.SetTip(string.Format(GetGameText(eGameText.UIPhrase.Stage.sweep_count_not_enough), times.ToString()));
                        }
                    }
                });

            }
            else
            {
                Singleton<BroadcastResNetWorkModule>.Ins.IsShowBroadcast = true;
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
        };
        // Broadcasts are switched off while the sweep request is in flight.
        Singleton<BroadcastResNetWorkModule>.Ins.IsShowBroadcast = false;
        m_stageModule.SyncSweepSectionPacket(m_stageModule.nowSection.sectionID, times, SyncResetlimitItemCompleted);
    }

    /// <summary> Sweep Resetlimit Item Information. </summary>
    /// <param name="iTimes">Times.</param>
    private void SweepResetlimitItemInfo(int iTimes)
    {
        // For every run, item targets add the matching amount from that run's result, and equip,
        // gem, role and costume targets add 1 per run that contains the ID; sweepSectionResList
        // must hold at least iTimes results.
        if (ExtendFunction.IsItem(this.GetTempSectionData().chgToObjID))
        {
            for (int i = 0; i < iTimes; i++)
            {
                var _item = m_stageModule.sweepSectionResList[i].itemList.FirstOrDefault(_item2 => _item2.itemID == this.GetTempSectionData().chgToObjID);
                if (_item != null)
                {
                    this.GetTempSectionData().limitItemCount += _item.itemAmount;
                }
            }
        }
        else if (ExtendFunction.IsEquip(this.GetTempSectionData().chgToObjID))
        {
            for (int i = 0; i < iTimes; i++)
            {
                var _equip = m_stageModule.sweepSectionResList[i].equipList.FirstOrDefault(_equip2 => _equip2.equipID == this.GetTempSectionData().chgToObjID);
                if (_equip != null)
                {
                    this.GetTempSectionData().limitItemCount++;
                }
            }
        }
        else if(ExtendFunction.IsGem(this.GetTempSectionData().chgToObjID))
        {
            for(int i = 0; i < iTimes; i ++)
            {
                var _gem = m_stageModule.sweepSectionResList[i].gemList.FirstOrDefault(_gem2 => _gem2.gemID == this.GetTempSectionData().chgToObjID);
                if (_gem != null)
                {
                    this.GetTempSectionData().limitItemCount ++;
                }
            }
        }
        else if (ExtendFunction.IsRoleMain(this.GetTempSectionData().chgToObjID))
        {
            for (int i = 0; i < iTimes; i++)
            {
                var _role = m_stageModule.sweepSectionResList[i].roleList.FirstOrDefault(_role2 => _role2.roleID == this.GetTempSectionData().chgToObjID);
                if (_role != null)
                { 
                    this.GetTempSectionData().limitItemCount ++;
                }
            }
        }
        else if (ExtendFunction.IsCostumes(this.GetTempSectionData().chgToObjID))
        {
            for (int i = 0; i < iTimes; i++)
            {
                var _role = m_stageModule.sweepSectionResList[i].costumeList.FirstOrDefault(_role2 => _role2.costumeID == this.GetTempSectionData().chgToObjID);
                if (_role != null)
                {
                    this.GetTempSectionData().limitItemCount++;
                }
            }
        }
        else
        {
            Debug.LogWarning("It cant handle for setting id : " + this.GetTempSectionData().chgToObjID);
        }

        //Refresh the information of Resetlimit Item.
        this.ResetlimitItemInfo();
    }

    /// <summary> Freshs the information of Resetlimit Item. </summary>
    private void ResetlimitItemInfo()
    {
        //Refresh the information of Resetlimit Item.
        StageSectionData _sectionData = this.GetTempSectionData();
        // Shows count over max through the fraction phrase; the fill below is count divided by max
        // as a float, so 3 of 5 gives 0.6.
        var _ResetlimitItemInfo_Text = string.Format(GetGameText(eGameText.UIPhrase.Global.fraction),
            _sectionData.limitItemCount.ToString(), _sectionData.limitItemMax.ToString());
        m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Txt_limitItemCount].GetComponent<Text>().text = _ResetlimitItemInfo_Text;
        this.SetImageFillment(m_gameObjectList[(int)eStage_SectionReady_ObjGroup.Script_limitItemPercentage].GetComponent<Image>(),
            (float)((_sectionData.limitItemCount) / (float)(_sectionData.limitItemMax)));

        // The reset button appears only once the count reaches the max, for example 5 of 5, and
        // never in Daily mode.
        if (_sectionData.limitItemCount >= _sectionData.limitItemMax && m_stageModule.nowStageDifficulty != eStageDifficulty.Daily)
        {
            m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_ResetlimitItem].SetActive(true);
        }
        else
        {
            m_btn_List[(int)eStage_SectionReady_BtnGroup.Btn_ResetlimitItem].SetActive(false);
        }
    }

    /// <summary> Resets the extra refresh limit item. </summary>
    private void ResetExtraRefreshLimitItem()
    {
        Singleton<LoadingViewModule>.Ins.Loading();
        // The limit-item info is redrawn only when the error code is non-negative, but the loading
        // view is turned off either way.
        System.Action<int> SyncResetlimitItemCompleted = (outErrorCode) =>
        {
            isNeedUpDate = false;
            if (outErrorCode >= 0)
            {
                this.ResetlimitItemInfo();
            }
            Singleton<LoadingViewModule>.Ins.Loading(false);
        };
        m_stageModule.SyncExtraRefreshLimitItem(this.GetTempSectionData().sectionID, SyncResetlimitItemCompleted);
    }

    /// <summary>
    /// Daily builds a new StageSectionData from the special data on every call, so each caller gets
    /// its own instance; other difficulties return the stored m_tempStageSectionData itself.
    /// </summary>
    private StageSectionData GetTempSectionData()
    {
        if (m_stageModule.nowStageDifficulty == eStageDifficulty.Daily)
        {
            return new StageSectionData(m_tempSpecialSectionData, true);
        }
        else
        {
            return m_tempStageSectionData;
        }
    }
}
