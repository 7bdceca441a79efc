/*
 * Works out which map asset, path number and BGM a battle uses from its battle type and an ID
 * looked up in the settings tables. It then reads that path's waypoint objects from the loaded map
 * and answers wave positions, directions, titles and camera settings from them. SetMapData or
 * SetMapDataForMapDemoTool must run before MapInit, because MapInit reads CurrentMap.usePathNum to
 * pick the "Path_N" child, and MapInit then tells BattleCenter the map is ready. The wave queries
 * index the stored waypoints by BattleCenter's current wave. The text and camera getters switch on
 * the stored battle type and read whichever row that type loaded.
 */
using UnityEngine;

/// <summary>
/// 戰鬥地圖的管理系統
/// </summary>
public class BattleMapSystem : DataModuleBase
{
    /// <summary>
    /// Replaced by each SetMapData or SetMapDataForMapDemoTool call and null before the first one,
    /// so GetMapAssetID, GetMapData users and MapInit need one of those calls first.
    /// </summary>
    private MapData CurrentMap;         //目前地圖資料

    //20160227 儲存現在用到的路線
    PathObj[] mNowUsePath;      //現在使用到的路線
    /// <summary>
    /// Filled with CurrentMap.usePathNum: path 2 gives "Path_2", the child name MapInit searches
    /// for.
    /// </summary>
    private string pathName = "Path_{0}";   //路線名稱
    /// <summary>
    /// Cleared only when the map has no paths container; otherwise it is replaced only when the
    /// used path has an "NPCPos" child.
    /// </summary>
    PathObjForDisplayNpc mDisplayNpcPos;       //NPC顯示的座標點
    /// <summary>
    /// Cached in Start; GetWaveForward and GetWavePosition read the wave through it, so they need
    /// Start to have run.
    /// </summary>
    private BattleCenter BC;
    /// <summary>
    /// Set only by the PVE branch and the demo-tool call, yet GetSectionID reads it for any battle
    /// type.
    /// </summary>
    private StageSectionData m_thisBattleSection;   //這次戰鬥節點的資料

    private PVPScenesData m_thisPVPData;    //如果是PVP那這個是歐~!!
    private WorldBossData m_thisWorldBossData;  //如果是破壞者戰鬥那這個是欧~!!
    private ExperimentSectionData m_thisExperimentData; //如果是試煉戰鬥那這個是欧~!!
    private YimoPartData m_thisYimoPartData;
    /// <summary>
    /// Picks the branch in GetRegionName, GetAreaAndSectionName and GetCameraSetting, so it decides
    /// which of the row fields above those getters read.
    /// </summary>
    private eBattleType m_BattleType;   //這次戰鬥類型


    //20160311 場景的物件
    GameObject mViewScene;
    GameObject mBattleScene;

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(System.Action iPrepareForDestroyEndCallBack)
    {
    }

    public StageSectionData thisBattleSection { get { return m_thisBattleSection; } }

    void Start()
    {
        // Only this cached reference is used by the wave queries; the other methods go through
        // Singleton<BattleCenter>.Ins directly.
        BC = Singleton<BattleCenter>.Ins;
    }

    /// <summary>
    /// 設定這次戰鬥地圖節點的資料,傳進0表示挑戰失敗直接掛的
    /// </summary>
    public void SetMapData(int iId, eBattleType iType)
    {
        // Stored before any lookup, so the getters choose their branch even if the row is missing.
        // A type matching no branch below leaves CurrentMap as the previous call left it.
        m_BattleType = iType;
        //20170424 這是取得行動關卡與活動地圖的路徑ID , 屬於關卡可行走路線的Excel規則
        if (iType == eBattleType.PVE)
        {
            // IDs above 129000000 always read SpecialSectionData whatever the difficulty:
            // 129000001 takes this branch, while 129000000 goes to the difficulty check.
            if (iId > 129000000)//因為活動副本資料也會由外部去設定 所以才有此種特殊狀況
            {
                m_thisBattleSection = new StageSectionData(Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SpecialSectionData>(ExcelEnum.SpecialSectionData.sectionID, iId), true);
            }
            else
            {
                // Daily and Activity difficulties read SpecialSectionData and wrap it; every other
                // difficulty reads StageSectionData directly. A missing row leaves
                // m_thisBattleSection null, and CurrentMap is then left empty.
                m_thisBattleSection =
                    Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Daily ||
                    Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Activity
                        ? new StageSectionData(
                            Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SpecialSectionData>(
                                ExcelEnum.SpecialSectionData.sectionID, iId), true)
                        : Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<StageSectionData>(ExcelEnum.StageSectionData.sectionID, iId);
            }

            // A fresh MapData whose fields keep their defaults (null asset ID, path 0, null BGM)
            // when no row was found.
            CurrentMap = new MapData();
            if (m_thisBattleSection != null)
            {
                CurrentMap.mapAssetID = m_thisBattleSection.mapAssetID;
                CurrentMap.usePathNum = m_thisBattleSection.useMapPath;
                CurrentMap.bgm = m_thisBattleSection.bgm;
            }
        }
        else if (iType == eBattleType.PVP || iType == eBattleType.WuDouPVP)
        {
            // PVP and WuDouPVP share the PVPScenesData table and the same text and camera fields
            // later.
            m_thisPVPData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<PVPScenesData>(ExcelEnum.PVPScenesData.scenesID, iId);

            CurrentMap = new MapData();

            if (m_thisPVPData != null)
            {
                CurrentMap.mapAssetID = m_thisPVPData.mapAssetID;
            }
            else
            {
                // Fixed fallback asset so a map can still be named when the row is missing; the
                // error is logged.
                CurrentMap.mapAssetID = "s009_01";
                Debug.LogError("PVPScenesData == NULL~!! 請檢察 " + iId + "不存在~!!");
            }
            // Every PVP battle uses path 1, so the map needs a "Path_1" child.
            CurrentMap.usePathNum = 1;
        }
        else if (iType == eBattleType.Global_Attack || iType == eBattleType.Global_Defense || iType == eBattleType.CoBattle)   //這是破壞者戰鬥
        {
            // Global_Attack, Global_Defense and CoBattle all read WorldBossData, but only the two
            // Global types get text from it in the name getters.
            m_thisWorldBossData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<WorldBossData>(ExcelEnum.WorldBossData.bossID, iId);

            CurrentMap = new MapData();
            if (m_thisWorldBossData != null)
            {
                // Unlike the other branches, which only store the BGM in CurrentMap, this one
                // starts the boss BGM at once.
                Singleton<SoundModule>.Ins.PlayBGM(m_thisWorldBossData.bgm);

                if (iType == eBattleType.CoBattle)
                {
                    // CoBattle uses a fixed asset instead of the row's battleStage, but only when
                    // the row exists.
                    CurrentMap.mapAssetID = "s013_01";
                }
                else
                {
                    CurrentMap.mapAssetID = m_thisWorldBossData.battleStage;
                }
            }
            else
            {
                CurrentMap.mapAssetID = "s010_01";
                Debug.LogError("PVPScenesData == NULL~!! 請檢察 " + iId + "不存在~!!");
            }

            CurrentMap.usePathNum = 1;
        }
        else if (iType == eBattleType.Experiment)
        {
            m_thisExperimentData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ExperimentSectionData>(ExcelEnum.ExperimentSectionData.experimentSectionID, iId);

            CurrentMap = new MapData();
            // Set before the lookup, so the path number is 1 even when the row is missing.
            CurrentMap.usePathNum = 1;

            if (m_thisExperimentData != null)
            {
                CurrentMap.bgm = m_thisExperimentData.bgm;
                CurrentMap.mapAssetID = m_thisExperimentData.mapAssetID;
            }
            else
            {
                Debug.LogError("試鍊關卡ID為空 ID為 : " + iId);
                CurrentMap.mapAssetID = "s009_01";
            }
        }
        else if (iType == eBattleType.YiMoBattle)
        {
            // Matches by scanning the rows for the partID rather than by primary key; a missing ID
            // goes to the fallback branch.
            m_thisYimoPartData = Singleton<SettingsModule>.Ins.GetSettingsData<YimoPartData>().Find(x => x.partID == iId);
            CurrentMap = new MapData();
            if (m_thisYimoPartData != null)
            {
                // Unlike the other non-PVE types, which use a fixed path 1, the path number comes
                // from the row.
                CurrentMap.usePathNum = m_thisYimoPartData.battlePath;
                CurrentMap.bgm = m_thisYimoPartData.bgm;
                CurrentMap.mapAssetID = m_thisYimoPartData.battleStage;
            }
            else
            {
                Debug.LogError("試鍊關卡ID為空 ID為 : " + iId);
                CurrentMap.mapAssetID = "s009_01";
            }
        }
    }

    /// <summary>
    /// Sets the asset name and path directly. m_BattleType is left as before, so the getters follow
    /// whatever type the last SetMapData stored.
    /// </summary>
    public void SetMapDataForMapDemoTool(string MapName, int path, int sectionID)
    {

        // Same difficulty rule as the PVE branch of SetMapData: Daily and Activity read
        // SpecialSectionData and wrap it, other difficulties read StageSectionData.
        m_thisBattleSection =
                Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Daily ||
                Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Activity
                    ? new StageSectionData(
                        Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SpecialSectionData>(
                            ExcelEnum.SpecialSectionData.sectionID, sectionID), true)
                    : Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<StageSectionData>(ExcelEnum.StageSectionData.sectionID, sectionID);

        CurrentMap = new MapData();
        CurrentMap.mapAssetID = MapName;
        CurrentMap.usePathNum = path;
    }

    /// <summary>
    /// 依照讀進來的場景，尋找是否有路徑物件並記住路線
    /// </summary>
    public void MapInit(GameObject map)
    {
        //將上一張地圖路線清空
        mNowUsePath = null;

        //20160304: 把整張地圖洗掉他的座標
        map.transform.position = Vector3.zero;
        Transform FindTransform = null;

        // Non-global fights use "BattlePaths"; a global fight uses "BattlePaths_ATK" for
        // Global_Attack and "BattlePaths_Def" for any other type.
        if (Singleton<BattleCenter>.Ins.IsGlobalFight == false)
        {
            FindTransform = map.transform.Find("BattlePaths");
        }
        else
        {
            if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Global_Attack)
            {
                FindTransform = map.transform.Find("BattlePaths_ATK");
            }
            else
                FindTransform = map.transform.Find("BattlePaths_Def");
        }


        if (FindTransform != null)
        {
            //20160311: 先判斷地圖掛的路線有沒有該要使用的那一條路
            Transform mUsePath = FindTransform.transform.Find(string.Format(this.pathName, CurrentMap.usePathNum));
            {
                //如果有該條路線，那就從地圖裡把資料都載進去這次會用到的資料結構
                if (mUsePath == null)
                {
                    // Returns before MapInitComplete, so BattleCenter gets no completion call on
                    // this path and mNowUsePath stays null from the reset above.
                    Debug.LogError("地圖上找不到" + mUsePath + " 路徑請檢察~!!");
                    return;
                }
                // Exactly four slots; each index is cast to MapPathPoint and that enum name is
                // used as the child name to look up.
                PathObj[] nowUsePath = new PathObj[4] ;
                for (int i=0; i < 4; ++i)
                {
                    string sPath = ((MapPathPoint)i).ToString();
                    Transform pathTransform = mUsePath.transform.Find(sPath);
                    if (pathTransform != null)
                    {
                        // GetComponent gives null if the child exists but carries no PathObj, so
                        // callers must still null-check slots.
                        nowUsePath[i] = mUsePath.transform.Find(sPath).GetComponent<PathObj>();
                    }
                    else
                    {
                        nowUsePath[i] = null;
                    }
                  
                }

                // Published only after all four slots are filled, so readers never see a
                // half-built array.
                mNowUsePath = nowUsePath;

                //20160311: NPC座標的初始化
                Transform npcPos = mUsePath.transform.Find("NPCPos");
                if (npcPos != null)
                {
                    mDisplayNpcPos = npcPos.GetComponent<PathObjForDisplayNpc>();
                }


            }
        }
        else
        {
            mDisplayNpcPos = null;
            mNowUsePath = null;
        }

        // Reached both after loading a path and when the map has no paths container, so
        // BattleCenter continues in both cases.
        Singleton<BattleCenter>.Ins.MapInitComplete();
    }

    /// <summary>
    /// 取得目前地圖的模型檔名
    /// </summary>
    public string GetMapAssetID()
    {
        // Throws a NullReferenceException if neither setup method has run yet.
        return CurrentMap.mapAssetID;
    }

    public MapData GetMapData()
    {
        // Returns the live instance, so changes a caller makes show up in later reads here and in
        // MapInit.
        return CurrentMap;
    }

    /// <summary>
    /// 取得目前戰鬥地圖用的路線
    /// </summary>
    public PathObj[] GetNowUsePath()
    {
        // Returns the stored array itself; it is null before MapInit, after a failed lookup, or
        // when the map has no paths.
        return mNowUsePath;
    }

    public PathObjForDisplayNpc GetNowDisplayNpcPath()
    {
        return mDisplayNpcPos;
    }

    /// <summary>
    /// 取得目前波次的方向(下波減上波)
    /// </summary>
    public Vector3 GetWaveForward()
    {
        if (mNowUsePath != null)
        {
            // Needs a previous point, so only waves 1 to Length-1 (1 to 3 with four slots) give a
            // direction: wave 2 returns slot 2's position minus slot 1's, and wave 0 returns zero.
            if (BC.GetCurrentWave() > 0 && BC.GetCurrentWave() < mNowUsePath.Length)
            {
                return mNowUsePath[BC.GetCurrentWave()].transform.position - mNowUsePath[BC.GetCurrentWave() - 1].transform.position;
            }
            else
            {
                return Vector3.zero;
            }
        }
        else
        {

            return Vector3.zero;
        }
    }

    /// <summary>
    /// 取得目前波次地圖路線上的座標
    /// </summary>
    public Vector3 GetWavePosition()
    {

        if (mNowUsePath == null)
        {
            return Vector3.zero;
        }
        // Same range as GetWaveForward: wave 0 returns zero rather than slot 0's position, as does
        // any wave at or past the slot count.
        if (BC.GetCurrentWave() > 0 && BC.GetCurrentWave() < mNowUsePath.Length)
        {
            return mNowUsePath[BC.GetCurrentWave()].transform.position;
        }
        else
        {
            return Vector3.zero;
        }
    }

    /// <summary>
    /// 改的話這個地方也會影響回顧表現，重點修這邊MapTitle畫面上的字顯示
    /// </summary>
    //取得區域名稱
    public string GetRegionName()
    {
        //查看是否為試練地圖
        if (m_BattleType == eBattleType.PVE)
        {
            if (m_thisBattleSection != null)
            {
                // Both links in the chain are checked, so a section with no area or region gives
                // an empty title instead of throwing.
                if (m_thisBattleSection.areaID != null && m_thisBattleSection.areaID.regionID != null)
                    return m_thisBattleSection.areaID.regionID.regionName;
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        else if(m_BattleType == eBattleType.PVP || m_BattleType == eBattleType.WuDouPVP)
        {
            if (m_thisPVPData != null)
                return m_thisPVPData.scenesName1;
            else
                return string.Empty;
        }
        else if (m_BattleType == eBattleType.Global_Attack || m_BattleType == eBattleType.Global_Defense)
        {
            if (m_thisWorldBossData != null)
                return m_thisWorldBossData.bossDesc1;
            else
                return string.Empty;
        }
        else if (m_BattleType == eBattleType.Experiment)
        {
            if (m_thisExperimentData != null)
                return m_thisExperimentData.sectionName;
            else
                return string.Empty;
        }
        else if (m_BattleType == eBattleType.YiMoBattle)
        {
            if(m_thisYimoPartData!=null)
            {
                return m_thisYimoPartData.battleOpenDesc_1;
            }
            else
            {
                return string.Empty;
            }
        }
        else
        {
            // CoBattle lands here as well, so it gets an empty region name even though its boss
            // row was loaded.
            return string.Empty;
        }
    }

    /// <summary>
    /// 改的話這個地方也會影響回顧表現，重點修這邊MapDescription的字顯示
    /// </summary>
    //取得關卡名稱
    public string GetAreaAndSectionName()
    {
        if (m_BattleType == eBattleType.PVE)
        {
            if (m_thisBattleSection != null)
            {
                // A null areaID gives only the section name.
                if (m_thisBattleSection.areaID == null)
                    return m_thisBattleSection.sectionName;
                // Joins the area and section with one space, e.g. area "A" and section "B" give "A
                // B".
                return m_thisBattleSection.areaID.areaName + " " + m_thisBattleSection.sectionName;
            }
            else
                return string.Empty;
        }
        else if(m_BattleType == eBattleType.PVP || m_BattleType == eBattleType.WuDouPVP)
        {
            if (m_thisPVPData != null)
                return m_thisPVPData.scenesName2;
            else
                return string.Empty;
        }
        else if (m_BattleType == eBattleType.Global_Attack || m_BattleType == eBattleType.Global_Defense)
        {
            if (m_thisWorldBossData != null)
                return m_thisWorldBossData.bossDesc2;
            else
                return string.Empty;
        }
        else if (m_BattleType == eBattleType.Experiment)
        {
            string ret = string.Empty;
            if (m_thisExperimentData != null)
            {
                // The Experiment text comes from ExperimentModule lookups that end at the lineup
                // type's name, not from the section row itself; it stays empty unless each step
                // yields data.
                ExperimentAllSectionData allSectionData = Singleton<ExperimentModule>.Ins.GetOneExperimentAllSectionData(m_thisExperimentData.experimentSectionID);
                ExperimentLineupData lineupData = Singleton<ExperimentModule>.Ins.GetExperimentLineupData(allSectionData.ExPerimentLineUpID);
                if (lineupData != null)
                {
                    if (lineupData.lineupType != null)
                    {
                        ret = lineupData.lineupType.enemyLineupTypeName;
                    }
                }
            }
            return ret;
        }
        else if(m_BattleType == eBattleType.YiMoBattle)
        {
            if(m_thisYimoPartData!=null)
            {
                return m_thisYimoPartData.battleOpenDesc_2;
            }
            else
            {
                return string.Empty;
            }
        }
        else
        {
            //20160120 給予等戰鬥資料補齊得好了再來開啟，目前先給予空白
            return string.Empty;
        }
    }

    public string GetCameraSetting()
    {
        // World-boss, CoBattle and Yimo battles have no branch below and always get this empty
        // string.
        string _camera = string.Empty;
        if (m_BattleType == eBattleType.PVE)
        {
            if (m_thisBattleSection != null)
            {
                return m_thisBattleSection.camera;
            }
            else
            {
                return _camera;
            }
        }
        else if (m_BattleType == eBattleType.PVP || m_BattleType == eBattleType.WuDouPVP)
        {
            if (m_thisPVPData != null)
                return m_thisPVPData.camera;
            else
            {
                return _camera;
            }
        }
        else if (m_BattleType == eBattleType.Experiment)
        {
            if (m_thisExperimentData != null)
                return m_thisExperimentData.camera;
            else
            {
                return _camera;
            }
        }
        else
            return _camera;
    }

    /// <summary>
    /// 取得SectionID
    /// </summary>
    public int GetSectionID()
    {
        // Returns 0 when no stage row is held, including non-PVE battles that never set one.
        if (m_thisBattleSection != null)
            return m_thisBattleSection.sectionID;
        else
            return 0;
    }

    //當戰鬥開始時的設定
    public void SetStartBattle()
    { 
        //關掉場景物件
        if (mViewScene != null)
        {
            // Only objects already assigned are toggled; a null field is skipped, so either half
            // can be absent.
            mViewScene.SetActive(false);
        }


        //開啟戰場物件
        if (mBattleScene != null)
        { 
            mBattleScene.SetActive(true);
        }
        
    }

}

/// <summary>
/// 地圖資料
/// </summary>
public class MapData
{
    /// <summary>
    /// 戰鬥地圖編號
    /// </summary>
    public int index;
    /// <summary>
    /// 資料庫資料
    /// </summary>
    public string mapAssetID;

    /// <summary>
    /// 路線編號
    /// </summary>
    public int usePathNum;

    /// <summary>
    /// 地圖BGM
    /// </summary>
    public string bgm;
}
