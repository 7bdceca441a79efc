/*
 * Builds the stage-selection path for one area. It finds the named path-point children under this
 * object and loads the point, boss-point, HUD and number prefabs one at a time. It then pairs each
 * path point in order with a section of the area and hangs a marker, a number and a HUD on it.
 * InitPath must run first, since everything else reads the mPathPointMember array that
 * InitPathPoint fills. That fill happens once loading finishes and, for an open area, once section
 * data has synced through StageModule. SetAllPointStatus and the context-menu helpers only toggle
 * what was already built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 關卡選擇的路線及格子圖案
/// </summary>
public class StageAreaPathMaker : MainUIBase
{
    #region 預定義

    /// <summary>
    /// 區段號碼
    /// </summary>
    private enum ePathNum
    {
        /// <summary>
        /// Values 0 to 8 name the number prefabs. InitPath uses their ToString names as asset IDs,
        /// and InitPathPoint uses them as keys into mPathGos, so renaming a member changes which
        /// asset is loaded. None and Max are bounds, not assets.
        /// </summary>
        None = -1,
        Level_Num_1 = 0,
        Level_Num_2 = 1,
        Level_Num_3 = 2,
        Level_Num_4 = 3,
        Level_Num_5 = 4,
        Level_Num_6 = 5,
        Level_Num_7 = 6,
        Level_Num_8 = 7,
        Level_Num_9 = 8,

        Max
    }

    /// <summary>
    /// 路線點位置
    /// </summary>
    private enum ePathPoint
    {
        /// <summary>
        /// The member names other than None and Max are the names passed to GetGOs in InitPath.
        /// Their value order sets which child becomes PathPoint[i], and so which section index that
        /// child shows.
        /// </summary>
        None = -1,

        Point_Root_1 = 0,
        Point_Root_2 = 1,
        Point_Root_3 = 2,
        Point_Root_4 = 3,
        Point_Root_5 = 4,
        Point_Root_6 = 5,
        Point_Root_7 = 6,
        Point_Root_8 = 7,
        Point_Root_9 = 8,

        Max
    }

    /// <summary>
    /// Holds everything built for one path point: the scene point, the marker cloned onto it, the
    /// marker's cleared and not-cleared children, its HUD and its arrow.
    /// </summary>
    public class StageAreaPathMember
    {
        public GameObject MainPoint;
        public GameObject PointUI;

        public GameObject ClearGo;
        public GameObject NotClearGo;

        public StageAreaPathUIHUD HUDUI;

        public GameObject Arrow;

        /// <summary>
        /// Shows one of the two markers. True activates ClearGo and hides NotClearGo, and false
        /// does the reverse. A marker that was not found is left untouched.
        /// </summary>
        public void SetSectionClear(bool iStatus)
        {
            if (ClearGo != null)
            {
                ClearGo.SetActive(iStatus);
            }

            if (NotClearGo != null)
            {
                NotClearGo.SetActive(!iStatus);
            }
        }
    }

    #endregion

    #region 路線點
    /// <summary>
    /// 路線點
    /// </summary>
    private GameObject[] PathPoint = new GameObject[(int)ePathPoint.Max];

    #endregion

    #region 關卡模型
    /// <summary>
    /// 關卡選擇的UI模型
    /// </summary>
    private StageAreaPathMember[] mPathPointMember = new StageAreaPathMember[(int)ePathPoint.Max];

    /// <summary>
    /// 關卡路線的點Prefab
    /// </summary>
    private GameObject mPointPrefab;
    /// <summary>
    /// 地區boss點的Prefab
    /// </summary>
    private GameObject mBossPointPrefab;

    /// <summary>
    /// 路線點的對象
    /// </summary>
    private Dictionary<string, GameObject> mPathGos = new Dictionary<string, GameObject>();
    #endregion

    #region 資料
    /// <summary>
    /// 玩家的遊戲像機
    /// </summary>
    private Camera mGameCamera;

    /// <summary>
    /// 關卡選擇的UI，用於讓路線點設定父物件用的
    /// </summary>
    private GameObject mUIViewGo;

    /// <summary>
    /// 地區資料
    /// </summary>
    private StageAreaData mAreaData;

    /// <summary>
    /// 這個地區的關卡表
    /// </summary>
    private List<StageSectionData> mThisAreaSections = new List<StageSectionData>();
    #endregion


    /// <summary>
    /// Batch-load state. mAssetIDs is the queue still to load, and its head is the asset currently
    /// loading. mObjList collects the loaded objects by asset ID, and mBatchLoadCallBack receives
    /// it when the queue empties. Once mIsOnBatchLoad is set, LoadPrefabForBatch rejects new
    /// batches.
    /// </summary>
    private List<string> mAssetIDs = new List<string>();
    private Dictionary<string, GameObject> mObjList = new Dictionary<string, GameObject>();
    private Action<Dictionary<string, GameObject>> mBatchLoadCallBack;
    private bool mIsOnBatchLoad = false;
    public override void OnCreateUISend(params object[] iObject)
    {
    }
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
    }
    public override void OnEscKeyCalled()
    {
        DesrtoyUIView_MySelf();
    }
    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnDirectlyCloseThisUI()
    {
        Destroy(gameObject);
    }

    #region 初始化
    /// <summary>
    /// 初始化路線
    /// </summary>
    /// <param name="iGameCamera"></param>
    public void InitPath(Camera iGameCamera, GameObject iUIView, int iAreaNum, bool iIsOpen, bool iNeedDisplay)
    {
        // The camera and UI root are stored first because the load callback and InitPathPoint read
        // them later. iAreaNum is an index into StageModule's full area list. iIsOpen decides
        // whether section data is synced before building, and iNeedDisplay sets the final
        // visibility.
        this.mGameCamera = iGameCamera;
        this.mUIViewGo = iUIView;
        //路線生成
        PathPoint = GetGOs(gameObject.transform, EnumToStringArray<ePathPoint>());

        // The list order is the load order: the two point prefabs, the HUD, then one number asset
        // per ePathNum value, Level_Num_1 through Level_Num_9. That gives twelve IDs in all.
        List<string> DLLObjPath = new List<string>();
        DLLObjPath.Add("Level_Point");
        DLLObjPath.Add("Level_Boss_Point");
        DLLObjPath.Add("Level_HUD_UI");

        for (int i = 0; i < (int)ePathNum.Max; i++)
        {
            DLLObjPath.Add(((ePathNum)i).ToString());
        }

        // Runs after every queued asset has loaded. Each loaded object is kept inactive under this
        // object as a template, and InitPathPoint clones these rather than using them directly.
        LoadPrefabForBatch(DLLObjPath, (iObjList) =>
        {
            Debug.LogError("RealSetGo : " + mUIViewGo.transform.name);
            mPathGos = new Dictionary<string, GameObject>();
            foreach (KeyValuePair<string, GameObject> item in iObjList)
            {
                mPathGos.Add(item.Key, item.Value);
                if (item.Key == "Level_Point")
                {
                    mPointPrefab = mPathGos["Level_Point"];
                    mPointPrefab.transform.parent = gameObject.transform;
                    mPointPrefab.SetActive(false);
                }
                else if (item.Key == "Level_Boss_Point")
                {
                    mBossPointPrefab = mPathGos["Level_Boss_Point"];
                    mBossPointPrefab.transform.parent = gameObject.transform;
                    mBossPointPrefab.SetActive(false);
                }
                else
                {
                    item.Value.transform.parent = gameObject.transform;
                    item.Value.SetActive(false);
                }
            }

            // iAreaNum indexes the list directly, so it must lie within the range of
            // GetAllAreaList.
            mAreaData = Singleton<StageModule>.Ins.GetAllAreaList()[iAreaNum];
            // A closed area is built at once, with every point marked not cleared. An open area
            // shows the loading view, waits for SyncSectionByArea to call back, and then builds
            // with real clear states.
            if (!iIsOpen)
            {
                InitPathPoint(false);
                SetAllPointStatus(iNeedDisplay);
            }
            else
            {
                Singleton<LoadingViewModule>.Ins.Loading(true);
                Singleton<StageModule>.Ins.SyncSectionByArea(mAreaData.areaID, () =>
                {
                    Debug.Log($"WaitPacket : {mAreaData.areaID}");
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                    InitPathPoint(true);
                    SetAllPointStatus(iNeedDisplay);
                }
                );
            }
        });
    }

    /// <summary>
    /// 初始化路線點
    /// </summary>
    private void InitPathPoint(bool iIsOpen = false)
    {
        // Point i is paired with section i of the area in list order. The array is sized by the
        // number of path points, and building stops at the first point past the section count,
        // which leaves the later slots null. For example, 9 points and 6 sections fill slots 0 to
        // 5.
        mThisAreaSections = Singleton<StageModule>.Ins.GetSectionListByAreaID(mAreaData.areaID);
        mPathPointMember = new StageAreaPathMember[PathPoint.Length];
        for (int i = 0; i < PathPoint.Length; i++)
        {
            if (i >= mThisAreaSections.Count)
            {
                Debug.LogError("超過範圍請檢察~!!");
                break;
            }

            StageSectionData _data = mThisAreaSections[i];

            mPathPointMember[i] = new StageAreaPathMember();
            mPathPointMember[i].MainPoint = PathPoint[(int)i];
            mPathPointMember[i].PointUI = Instantiate(mPointPrefab);
            mPathPointMember[i].PointUI.SetActive(true);
            // The cleared and not-cleared markers are children of the cloned point prefab and are
            // found by these names.
            mPathPointMember[i].ClearGo = GetGO(mPathPointMember[i].PointUI.transform, "Ligth_Light");
            mPathPointMember[i].NotClearGo = GetGO(mPathPointMember[i].PointUI.transform, "Ligth_b");
            if (iIsOpen)
            {
                // In an open area a section counts as cleared when its sectionState is zero or
                // more.
                mPathPointMember[i].SetSectionClear(_data.sectionState >= 0);
            }
            else
            {
                mPathPointMember[i].SetSectionClear(false);
            }
            // The arrow starts hidden here and is set again further down only when the point has a
            // UI_Root.
            mPathPointMember[i].Arrow = GetGO(mPathPointMember[i].PointUI.transform, "Arrow_Anima");
            if (mPathPointMember[i].Arrow != null)
            {
                mPathPointMember[i].Arrow.SetActive(false);
            }

            Utility.AddChild(mPathPointMember[i].PointUI, mPathPointMember[i].MainPoint, false);

            // A number is added only if the point has a Number_Root child. The clone for point i
            // comes from the ePathNum asset with the same index, so i = 0 uses Level_Num_1.
            GameObject _NumberGo = GetGO(mPathPointMember[i].MainPoint.transform, "Number_Root");
            if (_NumberGo != null)
            {
                GameObject _number = Instantiate(mPathGos[((ePathNum)i).ToString()]);
                _number.SetActive(true);
                Utility.AddChild(_number, _NumberGo, false);
            }

            // The HUD is created under the UI view rather than under the point. SetPointEvent
            // receives the point's UI_Root object, the game camera and the section data. Points
            // without a UI_Root get no HUD, and their HUDUI stays null.
            GameObject _UIGo = GetGO(mPathPointMember[i].MainPoint.transform, "UI_Root");
            if (_UIGo != null)
            {
                GameObject _goUI = Instantiate(mPathGos["Level_HUD_UI"]);
                Utility.AddChild(_goUI, mUIViewGo, false);

                mPathPointMember[i].HUDUI = _goUI.GetComponent<StageAreaPathUIHUD>();
                mPathPointMember[i].HUDUI.SetPointEvent(_UIGo, mGameCamera, _data);

                // Open areas show the HUD's simple view. Closed areas hide its box, NEW tag, star
                // root and item image.
                if (iIsOpen)
                {
                    mPathPointMember[i].HUDUI.SetShowAllObj(true);
                }
                else
                {
                    mPathPointMember[i].HUDUI.SetCloseAllObj();
                }

                // The arrow marks the most recently played section. It is only set when a UI_Root
                // exists, and only when the Arrow_Anima child was found.
                if (mPathPointMember[i].Arrow != null && Singleton<StageModule>.Ins.lastSection.sectionID == _data.sectionID)
                {
                    mPathPointMember[i].Arrow.SetActive(true);
                }
                else if (mPathPointMember[i].Arrow != null)
                {
                    mPathPointMember[i].Arrow.SetActive(false);
                }

                // The NEW tag is always hidden here. The HUD object is activated last, after its
                // contents are set.
                mPathPointMember[i].HUDUI.SetNewStatus(false);
                mPathPointMember[i].HUDUI.gameObject.SetActive(true);
            }
        }
    }

    #endregion

    #region

    /// <summary>
    /// Editor context-menu helpers that hide or show every built point and HUD.
    /// </summary>
    [ContextMenu("CloseAllPoint")]
    private void ClossAllPoint()
    {
        SetAllPointStatus(false);
    }

    [ContextMenu("ShowAllPoint")]
    private void ShowAllPoint()
    {
        SetAllPointStatus(true);
    }

    /// <summary>
    /// This walks every slot in mPathPointMember. Slots that were not built, and HUDs that were
    /// not created, are skipped.
    /// </summary>
    public void SetAllPointStatus(bool iStatus)
    {
        for (int i = 0; i < mPathPointMember.Length; i++)
        {
            if (mPathPointMember[i] == null)
            {
                continue;
            }

            if (mPathPointMember[i].MainPoint != null)
            {
                mPathPointMember[i].MainPoint.SetActive(iStatus);
            }

            if (mPathPointMember[i].HUDUI != null)
            {
                mPathPointMember[i].HUDUI.gameObject.SetActive(iStatus);
            }
        }
    }

    #endregion

    #region Debug


    /// <summary>
    /// ShowDetail passes false to SetShowAllObj, which shows the box, stars and item image.
    /// ShowSimple passes true, which shows the stars only.
    /// </summary>
    [ContextMenu("ShowDetail")]
    private void ShowDetailInfo()
    {
        for (int i = 0; i < mPathPointMember.Length; i++)
        {
            if (mPathPointMember[i] == null || mPathPointMember[i].HUDUI == null)
            {
                continue;
            }

            mPathPointMember[i].HUDUI.SetShowAllObj(false);
        }
    }

    [ContextMenu("ShowSimple")]
    private void DisableDetailInfo()
    {
        for (int i = 0; i < mPathPointMember.Length; i++)
        {
            if (mPathPointMember[i] == null || mPathPointMember[i].HUDUI == null)
            {
                continue;
            }

            mPathPointMember[i].HUDUI.SetShowAllObj(true);
        }
    }

    #endregion

    #region 公用方法

    /// <summary>
    /// 取得enum陣列字串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    private string[] EnumToStringArray<T>()
    {
        // Returns the enum's member names, dropping any whose lowercase form is none or max. For
        // ePathPoint this gives Point_Root_1 through Point_Root_9.
        List<string> _StringItemList = new List<string>();

        string[] _enums = Enum.GetNames(typeof(T));

        foreach (string _item in _enums)
        {
            if (_item == null)
            {
                continue;
            }

            string _itemLowStr = _item.ToString().ToLower();

            if (_itemLowStr != "none" && _itemLowStr != "max")
            {
                _StringItemList.Add(_item.ToString());
            }
        }
        return _StringItemList.ToArray();
    }

    /// <summary>
    /// The queue is the caller's list itself, so loading empties the list that was passed in. A
    /// null or empty list stores the callback but never calls it, and it does not set the busy
    /// flag.
    /// </summary>
    private void LoadPrefabForBatch(List<string> iAssetIDs, Action<Dictionary<string, GameObject>> iCallBack)
    {
        if (mIsOnBatchLoad)
        {
            Debug.LogError("正在家載中 請稍等在試~!!");
            return;
        }

        mAssetIDs = iAssetIDs;
        mObjList = new Dictionary<string, GameObject>();
        mBatchLoadCallBack = iCallBack;

        if (iAssetIDs == null )
        {
            return;
        }

        if (iAssetIDs.Count == 0)
        {
            return;
        }

        mIsOnBatchLoad = true;
        CheckNeedGoNext();
        
    }

    /// <summary>
    /// Loads the head of the queue or, when the queue is empty, hands mObjList to the callback. An
    /// ID that is already loaded is dropped and the check repeats, so [A, B, A] loads only A and B.
    /// </summary>
    private void CheckNeedGoNext()
    {
        if (mAssetIDs.Count == 0)
        {
            if (mBatchLoadCallBack != null)
            {
                mBatchLoadCallBack(mObjList);
            }

            return;
        }

        if (!mObjList.ContainsKey(mAssetIDs[0]))
        {
            LoadPrefab(mAssetIDs[0], LoadPrefabCallBack);
        }
        else
        {
            mAssetIDs.RemoveAt(0);
            CheckNeedGoNext();
            Debug.LogError("重複家載~!!");
        }
    }

    private void LoadPrefab(string iAssetID, Action<GameObject> iGoCallBack)
    {
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(iAssetID, iGoCallBack);
    }

    /// <summary>
    /// Each result is filed under the current head of the queue, so the loads must complete one at
    /// a time in request order. Removing the head then moves on to the next ID.
    /// </summary>
    private void LoadPrefabCallBack(GameObject iGo)
    {
        if (!mObjList.ContainsKey(mAssetIDs[0]))
        {
            mObjList.Add(mAssetIDs[0], iGo);
        }

        mAssetIDs.RemoveAt(0);

        CheckNeedGoNext();
    }


    #endregion
}
