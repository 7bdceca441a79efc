/*
 * Runs a story-book screen. Awake gathers nine buttons and five content objects by name in enum
 * order, and Start binds each button to OnBtnClick and requests area data for Normal difficulty.
 * When that sync succeeds, SetRegionBtn selects the last opened region, which only clears the
 * story list. SyncSectionByAreaID chains one server request per queued area; once the queue is
 * empty, it fills the list with cloned section entries and hides the loading screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryBook_UIView : MainUIBase
{
    #region enum
    private enum eStage_StoryBook_ButGroup
    {
        None = -1,
        Btn_Wind,
        Btn_Rock,
        Btn_Water,
        Btn_Fire,
        Btn_Machine,
        Btn_Light,
        Btn_Dark,
        Btn_Close,
        Btn_Play,
        Max,
    }

    private enum eStage_StoryBook_ObjGroup
    {
        None = -1,
        Txt_StoryName,
        Txt_StoryContent,
        Obj_StoryScrollView,
        Obj_StoryContent,
        Obj_Story,
        Max,
    }
    #endregion

    #region 物件群

    private GameObject[] m_btnList;
    private GameObject[] m_gameObjectList;

    #endregion

    #region var
    List<StageAreaData> openStageAreaDataList = new List<StageAreaData>();

    StageModule stageModule;
    eStageDifficulty nowStageDifficulty;

    #endregion

    #region FIRST CALLED FUNCTION

    void Awake()
    {
        // The names must stay in the order of eStage_StoryBook_ButGroup, because the enum value
        // indexes this array.
        m_btnList = GetGOs(
                    "Wind_Btn",
                    "Rock_Btn",
                    "Water_Btn",
                    "Fire_Btn",
                    "Machine_Btn",
                    "Light_Btn",
                    "Dark_Btn",
                    "Close_Btn",
                    "Go_Btn"
                    );
        m_gameObjectList = GetGOs(
            "title_content_Text",
            "content_Text",
            "mask_A",
            "content",
            "Story_1"
            );
    }

    void Start()
    {
        #region GetScriptByButton
        // Each button's BtnClickEvent passes its own enum value back to OnBtnClick.
        for (int i = 0; i < (int)eStage_StoryBook_ButGroup.Max; i++)
        {
            m_btnList[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj((eStage_StoryBook_ButGroup)i, OnBtnClick);
        }
        #endregion

        stageModule = Singleton<StageModule>.Ins;

        //設定初始狀態
        nowStageDifficulty = eStageDifficulty.Normal;

        //與伺服器做第一次同步
        SyncAreaByDifficulty();

        // This runs right after the sync request is sent, not after its reply arrives.
        Singleton<LoadingViewModule>.Ins.Loading(false, false);

        UIInitEnd();
    }

    #endregion

    #region UIViewFunc

    public override void OnCreateUISend(params object[] iObject)
    {

    }

    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {

    }

    public override void OnEscKeyCalled()
    {
        // Escape closes the view the same way the close button does, but without the sound.
        DesrtoyUIView_MySelf();
    }

    public override void OnUIMessage(params object[] iObject)
    {

    }

    #endregion

    #region BaseFunc
    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(this.gameObject);
    }

    #endregion

    #region Btn事件
    //按鈕點擊後 要發送各個物件的變化
    void OnBtnClick(bool iBtnStatus, eStage_StoryBook_ButGroup iEnumOnBtnClick)
    {
        // All seven region buttons take one path: a page sound, then clearing the story list.
        switch (iEnumOnBtnClick)
        {
            case eStage_StoryBook_ButGroup.Btn_Wind:
            case eStage_StoryBook_ButGroup.Btn_Rock:
            case eStage_StoryBook_ButGroup.Btn_Water:
            case eStage_StoryBook_ButGroup.Btn_Fire:
            case eStage_StoryBook_ButGroup.Btn_Machine:
            case eStage_StoryBook_ButGroup.Btn_Light:
            case eStage_StoryBook_ButGroup.Btn_Dark:
                Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage");
                RegionBtnClick(iEnumOnBtnClick);
                break;
            case eStage_StoryBook_ButGroup.Btn_Close:
                Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
                DesrtoyUIView_MySelf();
                break;
            // Play only plays a sound.
            case eStage_StoryBook_ButGroup.Btn_Play:
                Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage");
                break;
            default:
                break;
        }
    }
    #endregion

    #region 向Server拿取StoryData
    void SyncAreaByDifficulty() 
    {
        //拿到資料後 去修改文字 / 變更實體鈕的屬性
        System.Action syncSucceedAction = ()=>
        {
            // Runs only when the sync succeeds; the loading screen opened below is not closed on
            // this path.
            SetRegionBtn();
        };

        //開啟Loading畫面 於資料回傳後 由下個事情去關閉Loading畫面
        Singleton<LoadingViewModule>.Ins.Loading(true, false);

        //送給server 請status_area 任務監聽事件
        stageModule.SyncAreaByDifficulty(nowStageDifficulty,syncSucceedAction);
    }

    void SyncSectionByAreaID(int iAreaID)
    {
        // Areas are synced one at a time: each success removes the first area and calls this
        // method again. With two queued areas, two requests go out in sequence before any content
        // is built.
        if (openStageAreaDataList.Count <= 0)
        {
            SetSectionContent(iAreaID);

            Singleton<LoadingViewModule>.Ins.Loading(false, false);
        }
        else
        {
            Debug.Log("----------------------------------openStageAreaDataList.Count = (" + openStageAreaDataList.Count);
            // The area is captured before the request, so the callback removes that exact entry by
            // reference.
            StageAreaData tampStageAreaData = openStageAreaDataList[0];
            System.Action syncSucceedAction = () =>
            {
                Debug.Log("----------------------------------SyncAreaByDifficulty");
                openStageAreaDataList.Remove(tampStageAreaData);
                SyncSectionByAreaID(iAreaID);
            };
            stageModule.SyncSectionByArea(tampStageAreaData.areaID, syncSucceedAction);
        }
    }
    #endregion

    #region Section實體化

    void SetSectionContent(int iAreaID) 
    {
        List<StageSectionData> sectionDataList = stageModule.GetOpenSectionListByRegionID(iAreaID);
        Debug.Log("----------------------------------sss =(" + sectionDataList.Count);
        for (int i = 0; i < sectionDataList.Count; i++)
        {
            BtnStorySection tampBtnSection = null;
            // Each section clones the Story_1 object, parents it under content, activates it and
            // passes it the section data.
            tampBtnSection = UnityEngine.Object.Instantiate(m_gameObjectList[(int)eStage_StoryBook_ObjGroup.Obj_Story]).AddComponent<BtnStorySection>();
            Utility.AddChild(tampBtnSection.gameObject, m_gameObjectList[(int)eStage_StoryBook_ObjGroup.Obj_StoryContent]);
            tampBtnSection.gameObject.SetActive(true);
            tampBtnSection.Init(sectionDataList[i]);
        }
    }
    #endregion

    #region 第一次初始化動作
    void SetRegionBtn()
    {
        int allRegionCount = stageModule.GetRegionListByDifficulty(nowStageDifficulty).Count;
        Debug.Log("----------------------------------allRegionCount =(" + allRegionCount);
        List<StageRegionData> openRegionDataList = stageModule.GetOpenRegionListByDifficulty(nowStageDifficulty);

        //挑出最後解鎖的地區
        int tampInt = openRegionDataList.Count - 1;

        // Casts the last open region's index straight to the button enum. Three open regions give
        // index 2, which is Btn_Water; none gives -1, which is None.
        RegionBtnClick((eStage_StoryBook_ButGroup)tampInt);
    }

    //當點擊地區按鈕時
    void RegionBtnClick(eStage_StoryBook_ButGroup iRegionBtnType)
    {
        // Clears every entry under the story content. The chosen region is only logged.
        Debug.Log("----------------------------------iRegionBtnType =(" + iRegionBtnType.ToString());
        //先將內容文都清掉
        Utility.DestroyAllChlid(m_gameObjectList[(int)eStage_StoryBook_ObjGroup.Obj_StoryContent].transform);
    }
    #endregion


}
