/*
 * Keeps a cache of asset objects keyed by lowercase asset id, and admits only ids listed in one of
 * two hard-coded name tables: a clone table and a pool table. Awake fills both tables, logs any id
 * found in both, and creates the Clone and Pool container objects under this one.
 * PreLoad_UI_CacheList loads every listed id once through AssetCreatorModule, destroys each
 * result, and calls back after both tables finish. SetObjectToBeCached stores an instantiated copy
 * under the matching container. isExistInCache and GetFromCache read that store back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every public lookup lowercases the id first, so callers may pass any casing; the tables and the
/// store hold only lowercase keys.
/// </summary>
public sealed class AssetCacheModule : DataModuleBase
{
    //分為三類，確認Cache Type的方式，需要增加Id的方式
    //1.Clone Type，
    //  確認方式：在m_FastLoadByClone_AssetIdList
    //  加入方式：在AddKey_UiPrefab中加入Key
    //2.Pooling Type，
    //  確認方式：在m_FastLoadByPool_AssetIdList
    //  加入方式：在AddKey_HeroIcon , AddKey_UI_simple_ImageIcon , AddKey_Skillicon , AddKey_ItemIcon , AddKey_EquipIcon中加入key
    //3.其他未加入條列的Type

    public enum enum_CacheType
    {
        /// <summary>
        /// GetCacheType returns this for ids in the clone table, and also for an id listed in both
        /// tables, because the clone table is checked first.
        /// </summary>
        CloneType,
        PoolType,
        /// <summary>
        /// Returned for any id that is in neither table.
        /// </summary>
        none
    }

    //快取名單
    Hashtable m_Cached_GameObjects = new Hashtable();

    //Clone Asset 的 Id 列表
    Hashtable m_FastLoadByClone_AssetIdList = new Hashtable();
    //Pool Asset 的 Id 列表，需手動加入
    Hashtable m_FastLoadByPool_AssetIdList = new Hashtable();
    /// <summary>
    /// Container for cached copies of clone-table ids; each copy sits under its own child object
    /// named by the lowercase id.
    /// </summary>
    GameObject m_CloneRoot;
    /// <summary>
    /// Container for cached copies of pool-table ids, laid out the same way as the clone container.
    /// </summary>
    GameObject m_PoolRoot;

    /// <summary>
    /// Runs after Awake, so the tables and containers exist before InitComplete_OutCallBack is
    /// raised; a null callback is skipped.
    /// </summary>
    void Start()
    {
        if (InitComplete_OutCallBack != null)
            InitComplete_OutCallBack();
    }

    /// <summary>
    /// Builds both tables from scratch, replacing the instances made by the field initializers, and
    /// checks for overlap before it creates the containers.
    /// </summary>
    void Awake()
    {
        //把放在此Module的所有資料群組，共用的資料

        m_FastLoadByClone_AssetIdList = new Hashtable();
        AddKey_UiPrefab(m_FastLoadByClone_AssetIdList);

        m_FastLoadByPool_AssetIdList = new Hashtable();
        AddKey_HeroIcon(m_FastLoadByPool_AssetIdList);
        AddKey_UI_simple_ImageIcon(m_FastLoadByPool_AssetIdList);
        AddKey_Skillicon(m_FastLoadByPool_AssetIdList);
        AddKey_ItemIcon(m_FastLoadByPool_AssetIdList);
        AddKey_EquipIcon(m_FastLoadByPool_AssetIdList);

        // Overlap is only logged and never removed; such an id is treated as clone type by
        // GetCacheType and SetObjectToBeCached.
        CheckListRePeated();


        // Utility.AddChild places the new root under this module's object; the root is kept in a
        // field so SetObjectToBeCached can parent copies to it.
        GameObject _cloneRoot = new GameObject("Clone");
        Utility.AddChild(_cloneRoot, this.gameObject);
        this.m_CloneRoot = _cloneRoot;

        GameObject _poolRoot = new GameObject("Pool");
        Utility.AddChild(_poolRoot, this.gameObject);
        this.m_PoolRoot = _poolRoot;
    }

    /// <summary>
    /// Looks up each clone-table key in the pool table. Hashtable returns null for a missing key
    /// and every stored value is a boxed 0, so a non-null result means the id is in both tables.
    /// </summary>
    void CheckListRePeated()
    {
        foreach (DictionaryEntry _hashtableElement in m_FastLoadByClone_AssetIdList)
            if (m_FastLoadByPool_AssetIdList[_hashtableElement.Key] != null)
                Debug.LogErrorFormat("素材快取名單重複，Asset id = {0}", _hashtableElement.Key);
    }


    //可能有動態變化
    void AddKey_HeroIcon(Hashtable iIdList_Hash)
    {
        List<string> _idList = new List<string>() {
        "a001_01_Icon" , "a001_02_Icon" , "a001_03_Icon" ,
        "e001_01_Icon" , "e001_02_Icon" , "e001_03_Icon" ,
        "b001_01_Icon" , "b001_02_Icon" , "b001_03_Icon" ,
        "a002_01_Icon" , "a002_02_Icon" , "a002_03_Icon" ,
        "b002_01_Icon" , "b002_02_Icon" , "b002_03_Icon" ,
        "c001_01_Icon" , "c001_02_Icon" , "c001_03_Icon" ,
        "c002_01_Icon" , "c002_02_Icon" , "c002_03_Icon" ,
        "d001_01_Icon" , "d001_02_Icon" , "d001_03_Icon" ,
        "d002_01_Icon" , "d002_02_Icon" , "d002_03_Icon" ,
        "f001_01_Icon" , "f001_02_Icon" , "f001_03_Icon" ,
        "f002_01_Icon" , "f002_02_Icon" , "f002_03_Icon" ,
        "e002_01_Icon" , "e002_02_Icon" , "e002_03_Icon" ,
        "a003_01_Icon" , "a003_02_Icon" , "a003_03_Icon" ,
        "a007_01_Icon" , "a007_02_Icon" , "a007_03_Icon" ,
        "a008_01_Icon" , "a008_02_Icon" , "a008_03_Icon" ,
        "b003_01_Icon" , "b003_02_Icon" , "b003_03_Icon" ,
        "b006_01_Icon" , "b006_02_Icon" , "b006_03_Icon" ,
        "b007_01_Icon" , "b007_02_Icon" , "b007_03_Icon" ,
        "b008_01_Icon" , "b008_02_Icon" , "b008_03_Icon" ,
        "c004_01_Icon" , "c004_02_Icon" , "c004_03_Icon" ,
        "d007_01_Icon" , "d007_02_Icon" , "d007_03_Icon" ,
        "e003_01_Icon" , "e003_02_Icon" , "e003_03_Icon" ,
        "e004_01_Icon" , "e004_02_Icon" , "e004_03_Icon" ,
        "e007_01_Icon" , "e007_02_Icon" , "e007_03_Icon" ,
        "f003_01_Icon" , "f003_02_Icon" , "f003_03_Icon" ,
        "f005_01_Icon" , "f005_02_Icon" , "f005_03_Icon" ,
        "f006_01_Icon" , "f006_02_Icon" , "f006_03_Icon" ,
        "f007_01_Icon" , "f007_02_Icon" , "f007_03_Icon" ,
        "c007_01_Icon" , "c007_02_Icon" , "c007_03_Icon" ,
        "mb013_1_Icon" ,"mb014_1_Icon" , "mb015_1_Icon" , "mb016_1_Icon" , "mb017_1_Icon" , "mb018_1_Icon" , "mb019_1_Icon" ,"mb020_1_Icon" , "mb021_1_Icon" , "mb022_1_Icon" , "mb023_1_Icon" , "mb024_1_Icon" , "mb026_1_Icon" ,"mb027_1_Icon" , "mb028_1_Icon" , "mb029_1_Icon" , "mb030_1_Icon" , "mb031_1_Icon" , "mb032_1_Icon" ,"mb033_1_Icon" , "mb034_1_Icon" , "mb035_1_Icon" , "mb036_1_Icon" , "mb037_1_Icon" , "mb038_1_Icon" ,"mb039_1_Icon" , "mb040_1_Icon" , "mb041_1_Icon" , "mb042_1_Icon" , "mb043_1_Icon" , "mb044_1_Icon" ,"mb045_1_Icon" , "mb046_1_Icon" , "mb047_1_Icon" ,
        "h001_01_Icon" , "h002_01_Icon" , "h003_01_Icon" , "h004_01_Icon" , "h005_01_Icon" , "h006_01_Icon" ,
        "mb025_1_Icon"
    };
        // Each id is lowercased on insert, so "a001_01_Icon" becomes the key "a001_01_icon".
        AddKeys_toCacheList(_idList, iIdList_Hash);
    }

    //目前這里是寫死的，若要抽換UI時會造成存取缺失
    void AddKey_UiPrefab(Hashtable iIdList_Hash)
    {
        List<string> _idList = new List<string>() {
        "RoleMainIcon" , "SkillIcon" , "RoleInfoIcon" , "PlayerIcon" , "ItemIcon" , "EquipIcon" , "CostumeIcon" , "AttackType"
        ,
    };
        AddKeys_toCacheList(_idList, iIdList_Hash);
    }

    //可能有動態變化
    void AddKey_UI_simple_ImageIcon(Hashtable iIdList_Hash)
    {

        List<string> _idList = new List<string>() {
        "Qualitybox_00" , "Qualitybox_01_Gold" , "Qualitybox_02_purple" , "Qualitybox_03_Blue" , "Qualitybox_03_Blue_1" ,
        "Qualitybox_04_green" , "Qualitybox_04_green_1" , "Qualitybox_05_White" , "Qualitybox_default" ,
        "fighters_0" , "fighters_1" , "fighters_2" , "fighters_3" , "fighters_4" , "fighters_5" , "fighters_6" ,
        "guard_0" , "guard_1" , "guard_2" , "guard_3" , "guard_4" , "guard_5" , "guard_6" ,
        "master_0" , "master_1" , "master_2" , "master_3" , "master_4" , "master_5" , "master_6" ,
        "priest_0" , "priest_1" , "priest_2" , "priest_3" , "priest_4" , "priest_5" , "priest_6" ,
        "archer_0" , "archer_1" , "archer_2" , "archer_3" , "archer_4" , "archer_5" , "archer_6" ,
        "Skill_type_A" , "Skill_type_L" , "Skill_type_P" , "Skill_type_Ex" ,
        "chase_0" , "chase_1" , "chase_2" , "chase_3" , "chase_4" , "chase_5" , "chase_6" ,
        "counter_0" , "interruption_0" ,
        "starter_0" , "starter_1" , "starter_2" , "starter_3" , "starter_4" , "starter_5" , "starter_6" ,
        "starterchase_0" , "starterchase_1" , "starterchase_2" , "starterchase_3" , "starterchase_4" , "starterchase_5" , "starterchase_6" ,
        "Sex_male" , "Sex_female" , "Sex_none" , "Attributes_pAtk" , "Attributes_mAtk" , 
        "Attributes_No"
    };
        AddKeys_toCacheList(_idList, iIdList_Hash);
    }

    void AddKey_Skillicon(Hashtable iIdList_Hash)
    {
        List<string> _idList = new List<string>()
        {

    };
        // The list is empty, so this call adds no keys.
        AddKeys_toCacheList(_idList, iIdList_Hash);
    }

    void AddKey_ItemIcon(Hashtable iIdList_Hash)
    {
        List<string> _idList = new List<string>() {
        "Item_076_Icon" , "Item_077_Icon" , "Item_078_Icon" , "Item_079_Icon" , "Item_080_Icon" , "Item_081_Icon" , "Item_082_Icon" , "Item_083_Icon" ,
        "Item_104_Icon" , "Item_105_Icon" , "Item_106_Icon" , "Item_107_Icon" , 
        "Item_009_Icon" , "Item_010_Icon" , "Item_011_Icon" , "Item_012_Icon" , "Item_013_Icon" , "Item_014_Icon" , "Item_015_Icon" , "Item_016_Icon" ,
        "Item_039_Icon" , "Item_040_Icon" , "Item_041_Icon" , "Item_042_Icon" , "Item_043_Icon" , "Item_044_Icon" , "Item_045_Icon" , "Item_046_Icon" , 
        "Item_047_Icon" ,	"Item_048_Icon" ,	"Item_049_Icon" ,	"Item_018_Icon" ,	"Item_019_Icon" ,	"Item_020_Icon" , "Item_001_Icon" , "Item_002_Icon" , "Item_003_Icon"
    };
        AddKeys_toCacheList(_idList, iIdList_Hash);
    }

    void AddKey_EquipIcon(Hashtable iIdList_Hash)
    {
        List<string> _idList = new List<string>() {
    };

        AddKeys_toCacheList(_idList, iIdList_Hash);
    }

    /// <summary>
    /// Stores keys lowercased, with a value of 0 that is only ever tested against null. Ids that
    /// differ only in case, such as "Item_001_Icon" and "item_001_icon", count as duplicates; the
    /// second one is logged and skipped, so Add never throws here.
    /// </summary>
    void AddKeys_toCacheList(List<string> iIdList, Hashtable iIdList_Hash)
    {
        foreach (var _element in iIdList)
        {
            string _elementToLower = _element.ToLower();
            if (iIdList_Hash[_elementToLower] == null)
            {
                iIdList_Hash.Add(_elementToLower, 0);
            }
            else
            {
                Debug.LogError("UI Cache 素材名稱重複加入，AssetName：" + _element);
            }
        }
    }

    /// <summary>
    /// Waits one frame, starts one loader coroutine per table, and polls every frame until both
    /// flags are set. It then calls iCallBack if that is not null. If either loader never reports
    /// completion, iCallBack is never invoked.
    /// </summary>
    public IEnumerator PreLoad_UI_CacheList(Action iCallBack)
    {
        yield return null;
        bool _isCompletePrefab = false;
        Action _prefabCallback = () => { _isCompletePrefab = true; };
        bool _isSimpleImage = false;
        Action _simpleImageCallback = () => { _isSimpleImage = true; };
        StartCoroutine(PreLoad_UI_PrefabCacheList(_prefabCallback));
        StartCoroutine(PreLoad_UI_SimpleImageCacheList(_simpleImageCallback));

        while (true)
        {
            yield return null;
            if (_isCompletePrefab && _isSimpleImage)
                break;
        }

        if (iCallBack != null)
            iCallBack();
    }

    /// <summary>
    /// Requests every clone-table id from AssetCreatorModule and destroys each object it hands
    /// back, so this method keeps no instance. Each reply increments recvCount and compares it with
    /// count; with three ids, the third reply makes recvCount equal 3 and fires iCallBack.
    /// </summary>
    IEnumerator PreLoad_UI_PrefabCacheList(Action iCallBack)
    {
        yield return null;
        int count = 0;
        int recvCount = 0;

        foreach (DictionaryEntry _hashtableElement in m_FastLoadByClone_AssetIdList)
        {
            count++;
            Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab(((string)_hashtableElement.Key).ToLower(), (string iStr, GameObject iGo) =>
            {
                recvCount++;
                GameObject.Destroy(iGo);
                if (recvCount == count)
                    iCallBack();
            }, false);
        }

        // With an empty table no load callback ever arrives, so completion is signalled here
        // instead.
        if (count == 0)
            iCallBack();
    }

    /// <summary>
    /// Follows the same flow as the prefab loader, but over the pool table.
    /// </summary>
    IEnumerator PreLoad_UI_SimpleImageCacheList(Action iCallBack)
    {
        yield return null;
        int count = 0;
        int recvCount = 0;

        foreach (DictionaryEntry _hashtableElement in m_FastLoadByPool_AssetIdList)
        {
            count++;
            Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab(((string)_hashtableElement.Key).ToLower(), (string iStr, GameObject iGo) =>
            {
                recvCount++;
                GameObject.Destroy(iGo);
                if (recvCount == count)
                    iCallBack();
            }, false);
        }

        // Covers an empty pool table, where no load callback would arrive to signal completion.
        if (count == 0)
            iCallBack();
    }

    /// <summary>
    /// True only after SetObjectToBeCached has stored a copy for this id; being listed in a table
    /// is not enough.
    /// </summary>
    public bool isExistInCache(string iAssetID)
    {
        iAssetID = iAssetID.ToLower();
        if (m_Cached_GameObjects[iAssetID] == null)
            return false;
        return true;
    }

    /// <summary>
    /// Returns the stored instantiated copy, not the object originally passed to
    /// SetObjectToBeCached, or null when nothing is stored.
    /// </summary>
    public UnityEngine.Object GetFromCache(string iAssetID)
    {
        iAssetID = iAssetID.ToLower();
        if (m_Cached_GameObjects[iAssetID] == null)
            return null;
        return (UnityEngine.Object)m_Cached_GameObjects[iAssetID];
    }

    /// <summary>
    /// Checks membership in either name table, regardless of whether anything has been stored for
    /// the id yet.
    /// </summary>
    public bool isInCachedNameList(string iAssetID)
    {
        iAssetID = iAssetID.ToLower();
        if (m_FastLoadByClone_AssetIdList[iAssetID] != null || m_FastLoadByPool_AssetIdList[iAssetID] != null)
            return true;
        return false;
    }

    /// <summary>
    /// Stores at most one object per id. Ids outside both tables and ids already stored are logged
    /// and rejected.
    /// </summary>
    public void SetObjectToBeCached(string iAssetID, UnityEngine.Object iObj)
    {
        if (!isInCachedNameList(iAssetID))
        {
            Debug.Log("該Asset id 不在Cache清單中，無法放入Cache，Asset id = " + iAssetID);
            return;
        }

        // This check keeps the Hashtable.Add below from throwing on a repeated key.
        if (m_Cached_GameObjects[iAssetID.ToLower()] != null)
        {
            Debug.Log("該Asset id 不在Cache清單中，無法放入Cache，Asset id = " + iAssetID);
            return;
        }

        // Objects that are not GameObjects pass both checks but are not stored, so isExistInCache
        // stays false for them.
        if (iObj is GameObject)
        {
            GameObject _choseRoot = null;
            // The clone table is checked first, in the same order as GetCacheType.
            if (m_FastLoadByClone_AssetIdList[iAssetID.ToLower()] != null)
                _choseRoot = m_CloneRoot;
            else if (m_FastLoadByPool_AssetIdList[iAssetID.ToLower()] != null)
                _choseRoot = m_PoolRoot;
            else
                Debug.LogError("Cache List 判斷錯誤, Asset id = " + iAssetID);

            // Instantiate creates a new object, so later changes to iObj do not reach the cached
            // copy.
            GameObject _cloneObj = (GameObject.Instantiate(iObj)) as GameObject;
            // Each copy gets its own parent named by the lowercase id; for example, a pool id
            // Item_001_Icon ends up under Pool, inside a child named item_001_icon.
            GameObject _parentObj = new GameObject(iAssetID.ToLower());
            Utility.AddChild(_parentObj, _choseRoot);
            Utility.AddChild(_cloneObj, _parentObj);
            m_Cached_GameObjects.Add(iAssetID.ToLower(), _cloneObj);
        }
    }

    /// <summary>
    /// The clone table takes precedence, so an id listed in both tables returns CloneType.
    /// </summary>
    public enum_CacheType GetCacheType(string iAssetID)
    {
        iAssetID = iAssetID.ToLower();
        if (m_FastLoadByClone_AssetIdList[iAssetID] != null)
            return enum_CacheType.CloneType;
        else if (m_FastLoadByPool_AssetIdList[iAssetID] != null)
            return enum_CacheType.PoolType;
        else
            return enum_CacheType.none;
    }

    /// <summary>
    /// This message hook does nothing, so incoming module messages leave the tables and the store
    /// unchanged.
    /// </summary>
    override public void OnDataModuleMessage(params object[] iObjects)
    {
    }

    /// <summary>
    /// The restart hook is empty and never invokes iPrepareForDestroyEndCallBack; cached objects
    /// and both tables persist.
    /// </summary>
    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }
}
