/*
 * Loads assets by ID for the other game modules, instantiates prefabs, and reads settings text.
 * Every ID is first resolved through AssetRowModule to either an AssetBundle name or a Resources
 * folder, and then takes the bundle branch or the Resources branch. The asynchronous Load paths
 * check AssetCacheModule first, wait a configurable delay in a coroutine, and then load
 * synchronously. Bundles loaded along the way, including the platform manifest bundle, stay in
 * m_bundleCollection until UnLoad_Bundle releases them all. The battle loaders skip the cache
 * lookup and delay and process ID lists one after another, in batches of up to 35 when preloading.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public sealed class AssetCreatorModule : DataModuleBase
{
    public static AssetCreatorModule Ins { get { return Singleton<AssetCreatorModule>.Ins; } }
    /// <summary>
    /// Maps a bundle name, or the fixed key "AssetBundleManifest" for the platform manifest bundle,
    /// to its loaded AssetBundle. A missing key reads as null, and the loaders use that as the "not
    /// loaded yet" test.
    /// </summary>
    private System.Collections.Hashtable m_bundleCollection = new Hashtable();
    #region Override 或 ModuleManager規定的function
    private void Start()
    {
        if (InitComplete_OutCallBack != null)
            InitComplete_OutCallBack();
    }
    public override void OnDataModuleMessage(params object[] iObjects)
    {
        
    }
    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {

    }
    #endregion

    public string LoadSettingsTextFile(string iTextFileName_WithFileExtension)
    {
        // A file on disk under the settings root takes precedence and is stored encrypted. Only
        // when it is absent does the lookup fall back to the plain text built into Resources.
        string tmpFileFullPath = Utility.TeldatiaBundle.SettingsTextFile_RootFullPath + "/" + iTextFileName_WithFileExtension;
        if (System.IO.File.Exists(tmpFileFullPath))
            return Utility.Text.DecryptString(System.IO.File.ReadAllText(tmpFileFullPath));
        else
            return LoadResoucesSettingsText(iTextFileName_WithFileExtension);
    }

    private string LoadResoucesSettingsText(string iTextFileName_WithFileExtension)
    {
        // Resources.Load takes paths without an extension, so "a.txt" is looked up as "<settings
        // folder>/a".
        string tmpFileName_WithOutFileExtension = System.IO.Path.GetFileNameWithoutExtension(iTextFileName_WithFileExtension);
        TextAsset tmpTxtAsset = Resources.Load(string.Format("{0}/{1}", Utility.TeldatiaBundle.AssetBundle_SettingsSourceRoot_FolderName, tmpFileName_WithOutFileExtension)) as TextAsset;
        if (tmpTxtAsset == null)
        {
            Debug.LogErrorFormat("Settings檔案{0}不存在", tmpFileName_WithOutFileExtension);
            return string.Empty;
        }
        return tmpTxtAsset.text;
    }
    /// <summary>
    /// 一定拿到TextAsset
    /// </summary>
    public void LoadTextAsset(string iAssetID, Action<TextAsset> iCompleteCallback)
    {
        // The flag is false, so an ID that AssetRowModule cannot resolve never invokes the
        // callback. An asset that is not a TextAsset arrives as null through the as-cast.
        Load(iAssetID, (UnityEngine.Object iObj) => {
            iCompleteCallback.Invoke(iObj as TextAsset);
        }, false);
    }
    public void LoadAndCreatePrefab(string iAssetID, Action<GameObject> iCompleteCallback, bool iIsNullObjExcuteCallBack = false)
    {
        // Adapts the one-argument callback to the overload that also reports the asset ID, so both
        // overloads share one loading path.
        Action<string, GameObject> tmpCompleteCallback_AddParam = (string iStr, GameObject iObj) =>
        {
            iCompleteCallback.Invoke(iObj);
        };
        LoadAndCreatePrefab(iAssetID, tmpCompleteCallback_AddParam, iIsNullObjExcuteCallBack);
    }
    public void LoadAndCreatePrefab(string iAssetID, Action<string, GameObject> iCompleteCallback, bool iIsNullObjExcuteCallBack = false)
    {
        Load(iAssetID, (UnityEngine.Object iObj) =>
        {
            // A null load is passed on without instantiating. A loaded asset that is not a
            // GameObject is cloned, and the as-cast then yields null.
            if (iObj == null)
                iCompleteCallback(iAssetID, null);
            else
                iCompleteCallback(iAssetID, Instantiate(iObj) as GameObject);
        }, iIsNullObjExcuteCallBack);
    }

    /// <summary>
    /// 聲音獨自drive，不會繳給AssetCacheMouldule
    /// </summary>
    public void LoadSound(string iAssetID, Action<UnityEngine.Object> iCompleteCallBack)
    {
        Action<string, UnityEngine.Object> tmpActionCompleteCallBack = (string iStr, UnityEngine.Object iObj) =>
        { 
            iCompleteCallBack(iObj); 
        };
        // Uses a zero delay instead of the configured delaySecLoadAsset, so a sound that misses
        // the cache loads on the next frame.
        Load_interal_core(iAssetID, tmpActionCompleteCallBack, false, 0f);
    }
    /// <summary>
    /// 存於AssetCacheModule
    /// </summary>
    public void Load(string iAssetID, Action<UnityEngine.Object> iCompleteCallBack, bool iIsNullObjExcuteCallBack = false)
    {
        Action<string, UnityEngine.Object> tmpActionCompleteCallBack = (string iStr, UnityEngine.Object iObj) => 
        { 
            iCompleteCallBack(iObj); 
        };
        Load_interal_core(iAssetID, tmpActionCompleteCallBack, iIsNullObjExcuteCallBack, TeldatiaDefineStatic.delaySecLoadAsset);
    }
    public void Load(string iAssetID, Action<string, UnityEngine.Object> iCompleteCallBack, bool iIsNullObjExcuteCallBack = false)
    {
        Load_interal_core(iAssetID, iCompleteCallBack, iIsNullObjExcuteCallBack, TeldatiaDefineStatic.delaySecLoadAsset);
    }


    /// <summary>
    /// iAssetID 傳入的大小寫不重要，尺寸大小影響
    /// </summary>
    private void Load_interal_core(string iAssetID, Action<string, UnityEngine.Object> iCompleteCallBack, bool iIsNullObjExcuteCallBack = false, float iDelaySec = 0f)
    {
        AssetRowModule.eAssetType tmpAssetType = AssetRowModule.eAssetType.None;
        // Resolves the ID to a bundle name or a Resources directory and sets tmpAssetType, which
        // selects the branch in the switch below.
        string tmpAssetPath_CaseSensitive = Singleton<AssetRowModule>.Ins.AssetID_To_ResourcesDirectoryPath_OrAssetBundleName(iAssetID, out tmpAssetType, false);
        AssetCacheModule.enum_CacheType tmpCacheType = Singleton<AssetCacheModule>.Ins.GetCacheType(iAssetID);

        // The bundle branch also re-inserts shaders into loaded GameObjects. When a LanguageModule
        // exists, both branches translate their text with the current language table.
        Action<UnityEngine.Object> tmpCompleteCallback_ForAssetBundle = (iObj) => 
        {
            // 參數已經初步綁定(但允許Callback裡面覆蓋修改Param<AssetID>)
            if (iObj is GameObject)
            {
                RPSUtility.UI.Check_MissingScript(iObj as GameObject);
                Utility.ShaderMissing_ReInsert(iObj as GameObject);
                if (Singleton<LanguageModule>.isSingletonExist())
                    RPSUtility.UI.TextTranslate(iObj as GameObject, Singleton<LanguageModule>.Ins.CurrentLanguageDictionaryHash);
            }

            // Reports the ID exactly as the caller passed it, not the lowercased form used for
            // lookup.
            iCompleteCallBack(iAssetID, iObj);
        };
        Action<UnityEngine.Object> tmpCompleteCallback_ForResourceLoad = (iObj) =>
        {
            // 參數已經初步綁定
            if (iObj is GameObject)
            {
                RPSUtility.UI.Check_MissingScript(iObj as GameObject);
                if (Singleton<LanguageModule>.isSingletonExist())
                    RPSUtility.UI.TextTranslate(iObj as GameObject, Singleton<LanguageModule>.Ins.CurrentLanguageDictionaryHash);
            }

            iCompleteCallBack(iAssetID, iObj);
        };
        switch (tmpAssetType)
        {
            case AssetRowModule.eAssetType.AssetBundle:
                StartCoroutine(DelayUnityObjCallBack_AssetBundle_StartCoroutine(tmpAssetPath_CaseSensitive, iAssetID, tmpCompleteCallback_ForAssetBundle, iDelaySec));
                break;
            case AssetRowModule.eAssetType.ResourcesLoad:
                StartCoroutine(DelayUnityObjCallBack_ResourcesLoad_StartCoroutine(tmpAssetPath_CaseSensitive, iAssetID, tmpCompleteCallback_ForResourceLoad, iDelaySec));
                break;
            // If the flag is false, the caller's callback never runs for an unresolved ID. Code
            // that waits on that callback would then wait forever.
            default:
                Debug.LogError("資源不存在：" + iAssetID);
                if (iIsNullObjExcuteCallBack)
                    iCompleteCallBack(iAssetID, null);
                break;
        }
    }

    #region 轉成Routin形勢，方便ParentAction的關係去Wait
    System.Collections.IEnumerator LoadRoutine(string iAssetID, System.Action<UnityEngine.Object> iCompleteCallback)
    {
        bool _isLoadEnd = false;
        // Passes true so that unresolved IDs still call back, with null, and the wait loop below
        // ends.
        Load(iAssetID, (UnityEngine.Object iObj) => {
            iCompleteCallback(iObj);
            _isLoadEnd = true;
        }, true);

        // Polls once per frame until the callback has fired; unknown IDs call back with null.
        while (!_isLoadEnd)
            yield return null;
    }

    public IEnumerator LoadManyRoutine(string[] iAssetIDs, System.Action<List<UnityEngine.Object>> iCompleteCallBack)
    {
        List<UnityEngine.Object> tmpUnityResList = new List<UnityEngine.Object>();

        // Starts all loads at once. Results are appended in the order their callbacks fire, which
        // need not match the order of iAssetIDs.
        foreach (string tmpAssetID in iAssetIDs)
            StartCoroutine(LoadRoutine(tmpAssetID, (UnityEngine.Object iObj) =>
            {
                tmpUnityResList.Add(iObj);
            }));


        // Completion is judged by count alone. With 3 IDs, the callback fires once the list holds
        // 3 entries, nulls for unresolved IDs included.
        while (iAssetIDs.Length != tmpUnityResList.Count)
            yield return null;

        iCompleteCallBack(tmpUnityResList);
    }
    #endregion

    #region 預載處理(ByStep)
    /// <summary>
    /// 避免執行中卡住(因為要LoadBundlemanifest與依賴性的Bundle) 
    /// </summary>
    public void PreLoadForBattle(List<string> iAssetIDs, System.Action iCompleteCallback)
    {
        List<string> _PreAssetIDList = new List<string>();
        foreach (string _data in iAssetIDs)
        {
            if (!_PreAssetIDList.Contains(_data))
            {
                _PreAssetIDList.Add(_data);
            }
        }
        // Hands the caller's list to the stepper, which removes entries from it as batches finish.
        StartCoroutine(PreLoadForBattleByStep(iAssetIDs, iCompleteCallback));
    }
    IEnumerator PreLoadForBattleByStep(List<string> iAssetIDs, System.Action iCallBack)
    {
        bool _IsLoadFinish = true;
        // Each pass takes the first 35 IDs at most. For example, 80 IDs load as batches of 35, 35
        // and 10, each batch one frame after the previous one.
        int _batchNum = 35;
        while (iAssetIDs.Count > 0)
        {
            yield return null;
            // The loop skips frames while a batch is still running and starts the next batch only
            // after the previous callback has set the flag again.
            if (!_IsLoadFinish)
                continue;
            if (iAssetIDs.Count > 0)
            {
                //拆分成批次來做Load
                List<string> _AppendlstAssetIDs = new List<string>();
                for (int i = 0; i < _batchNum; i++)
                {
                    if (i < iAssetIDs.Count)
                        _AppendlstAssetIDs.Add(iAssetIDs[i]);
                    else
                        break;
                }
                _IsLoadFinish = false;
                // The size is captured before LoadForBattle runs, because that call empties
                // _AppendlstAssetIDs as it works through it.
                int _batchCount = _AppendlstAssetIDs.Count;
                LoadForBattle(_AppendlstAssetIDs, (List<UnityEngine.Object> _Obj) => {
                    // A null result clears the remaining IDs, which ends the outer loop.
                    if (_Obj == null)
                        iAssetIDs.Clear();
                    if (iAssetIDs.Count > 0 && _Obj != null)
                    {
                        // Removes exactly as many IDs as were sent in this batch, since the batch
                        // loader skips unknown IDs and can return fewer results.
                        iAssetIDs.RemoveRange(0, _batchCount);
                        _IsLoadFinish = true;
                    }
                });
            }
            else
                break;
        }
        if (iCallBack != null)
            iCallBack();
        StopCoroutine("PreLoadForBattleByStep");
    }
    #endregion
    #region for Battle By List(不存至AssetCatcheModule，Sound非存於AssetBundle所以可正常使用此功能) list
    /// <summary>
    /// Loads synchronously without the cache lookup or delay. The result is both returned and
    /// passed to the optional callback. An unresolved ID returns null.
    /// </summary>
    public UnityEngine.Object LoadForBattle(string iAssetID, Action<UnityEngine.Object> iCallBack = null)
    {
        AssetRowModule.eAssetType tmpAssetType = AssetRowModule.eAssetType.None;
        string tmpAssetPath_CaseSensitive = Singleton<AssetRowModule>.Ins.AssetID_To_ResourcesDirectoryPath_OrAssetBundleName(iAssetID, out tmpAssetType, false);
        Action<UnityEngine.Object> _CallBack = iCallBack;

        switch (tmpAssetType)
        {
            case AssetRowModule.eAssetType.AssetBundle:
                // The AssetBundle loader skips both its load and its callback when given a null
                // callback. This wrapper is therefore always non-null, so the load happens even
                // when iCallBack is null.
                return DelayUnityObjCallBack_AssetBundle(tmpAssetPath_CaseSensitive, iAssetID, (iObj) =>
                {
                    if (_CallBack != null)
                        _CallBack(iObj);
                });
            case AssetRowModule.eAssetType.ResourcesLoad:
                return DelayUnityObjCallBack_ResourcesLoad(tmpAssetPath_CaseSensitive, iAssetID, (iObj) =>
                {
                    if (_CallBack != null)
                        _CallBack(iObj);
                });
            default:
                Debug.LogError("資源不存在：" + iAssetID);
                if (_CallBack != null)
                    _CallBack(null);
                return null;
        }
    }
    public void LoadForBattle(List<string> iAssetIDList, Action<List<UnityEngine.Object>> iCallBack = null)
    {
        if (iAssetIDList == null)
        {
            if (iCallBack != null)
                iCallBack(null);
            return;
        }
        // Starts the recursive loader with a fresh result list. That loader consumes iAssetIDList
        // from the front, so the caller's list ends up empty.
        LoadForBattle(iAssetIDList, new List<UnityEngine.Object>(), iCallBack);
    }
    public void LoadForBattle(List<string> iAssetIDList, List<UnityEngine.Object> iObjs, Action<List<UnityEngine.Object>> iCallBack = null)
    {
        // Ends the recursion: once every ID is consumed, the callback receives the accumulated
        // objects.
        if (iAssetIDList.Count == 0)
        {
            if (iCallBack != null)
                iCallBack(iObjs);
            return;
        }
        string _AssetID = string.Empty;
        _AssetID = iAssetIDList[0];
        AssetRowModule.eAssetType tmpAssetType = AssetRowModule.eAssetType.None;
        string tmpAssetPath_CaseSensitive = Singleton<AssetRowModule>.Ins.AssetID_To_ResourcesDirectoryPath_OrAssetBundleName(_AssetID, out tmpAssetType, false);

        switch (tmpAssetType)
        {
            case AssetRowModule.eAssetType.AssetBundle:
                // The loaders call back synchronously, so each ID recurses into the next one
                // before this call returns. The recursion depth therefore equals the list length.
                DelayUnityObjCallBack_AssetBundle(tmpAssetPath_CaseSensitive, _AssetID, (iObj) =>
                {
                    iObjs.Add(iObj);
                    if (iAssetIDList != null && iAssetIDList.Count > 0)
                        iAssetIDList.RemoveAt(0);
                    LoadForBattle(iAssetIDList, iObjs, iCallBack);
                });
                break;
            case AssetRowModule.eAssetType.ResourcesLoad:
                DelayUnityObjCallBack_ResourcesLoad(tmpAssetPath_CaseSensitive, _AssetID, (iObj) =>
                {
                    iObjs.Add(iObj);
                    if (iAssetIDList != null && iAssetIDList.Count > 0)
                        iAssetIDList.RemoveAt(0);
                    LoadForBattle(iAssetIDList, iObjs, iCallBack);
                });
                break;
            default:
                Debug.LogError("資源不存在：" + _AssetID);
                // An unresolved ID is dropped without adding anything, so iObjs can end up shorter
                // than the input list.
                if (iAssetIDList != null && iAssetIDList.Count > 0)
                    iAssetIDList.RemoveAt(0);
                LoadForBattle(iAssetIDList, iObjs, iCallBack);
                break;
        }
    }
    #endregion
    #region LoadByAssetBundle
    IEnumerator DelayUnityObjCallBack_AssetBundle_StartCoroutine(string iUnityResourceDirectoryPath, string iAssetID, System.Action<UnityEngine.Object> iCompleteCallback, float iDelaySec)
    {
        UnityEngine.Object tmpCacheObj = null;
        // Looks up the cache under the lowercased ID, the same form that
        // Check_ObjectSetToAssetCacheModule stores. A cache hit calls back immediately, without
        // the delay.
        if (Singleton<AssetCacheModule>.isSingletonExist())
            tmpCacheObj = Singleton<AssetCacheModule>.Ins.GetFromCache(iAssetID.ToLower());
        if (tmpCacheObj != null)
        {
            iCompleteCallback(tmpCacheObj);
            yield break;
        }

        yield return new WaitForSeconds(iDelaySec);
        DelayUnityObjCallBack_AssetBundle(iUnityResourceDirectoryPath, iAssetID, iCompleteCallback);
    }
    /// <summary>
    /// 測試時可暫時強制轉成這個
    /// </summary>
    public void UnLoad_Bundle(bool iIsForcedUnLoad = false)
    {
        // The argument goes to AssetBundle.Unload; true also destroys objects already loaded from
        // each bundle. The table is replaced afterwards instead of being cleared during
        // enumeration.
        foreach (DictionaryEntry tmpObj in m_bundleCollection)
        {
            (m_bundleCollection[tmpObj.Key] as AssetBundle).Unload(iIsForcedUnLoad);
        }
        m_bundleCollection = new Hashtable();
        
        // Frees assets left unreferenced after the bundles are released, then clears the banner
        // module's cache if that module exists.
        Resources.UnloadUnusedAssets();
        if (Singleton<BannerModule>.isSingletonExist())
            Singleton<BannerModule>.Ins.ClearCache_ByList();
    }


    /// <summary>
    /// 後面幾個是Load AssetBundle 用的
    /// </summary> 
    /// 
    private UnityEngine.Object DelayUnityObjCallBack_AssetBundle(string iUnityResourceDirectoryPath, string iAssetID, System.Action<UnityEngine.Object> iCompleteCallback)
    {
        string tmpUnityResourceDirectoryPath = iUnityResourceDirectoryPath;
        iAssetID = iAssetID.ToLower();
        UnityEngine.Object tmpObj = null;
        // With a null callback, nothing is loaded and null is returned.
        if (iCompleteCallback != null)
        {
            // Loads the order: the manifest, then the dependencies it lists, then the target
            // bundle, so references inside the target can resolve when its asset loads.
            AssetBundleManifest manifest = (AssetBundleManifest)GetManifestBundle().LoadAsset("AssetBundleManifest");
            LoadAllAllDependenciesAB(tmpUnityResourceDirectoryPath, manifest);
            AssetBundle tmpBundle = GetTargetBundle  (tmpUnityResourceDirectoryPath);
            // Asset names are looked up in lowercase. A GameObject is tried first, and only if
            // none matches is any object type accepted under that name.
            tmpObj = tmpBundle.LoadAsset<GameObject>(iAssetID);
            if (tmpObj == null)
                tmpObj = tmpBundle.LoadAsset<UnityEngine.Object>(iAssetID);
            
            Check_ObjectSetToAssetCacheModule(iAssetID.ToLower(), tmpObj);
            iCompleteCallback(tmpObj);
        }
        return tmpObj;
    }

    private AssetBundle GetManifestBundle()
    {
        // The manifest bundle is loaded once from the platform-named file and then reused under
        // the fixed key.
        if (m_bundleCollection["AssetBundleManifest"] == null)
        {
            string tmpPath = Utility.TeldatiaBundle.AssetBundle_FullPath + "/" + Utility.TeldatiaBundle.assetBundlePlatFormFolderName();
            m_bundleCollection["AssetBundleManifest"] = AssetBundle.LoadFromFile(tmpPath);
        }

        return (AssetBundle)m_bundleCollection["AssetBundleManifest"];
    }

    private void LoadAllAllDependenciesAB(string iUnityResourceDirectoryPath, AssetBundleManifest iAssetBundleManifest)
    {
        // GetAllDependencies returns indirect dependencies as well. Bundles already in the table
        // are skipped, which also keeps Add from throwing on a duplicate key.
        string[] dependencies = iAssetBundleManifest.GetAllDependencies(iUnityResourceDirectoryPath);
        for (int i = 0; i < dependencies.Length; i++)
        {
            string _bundlePath = Utility.TeldatiaBundle.AssetBundle_FullPath + "/" + dependencies[i];
            if (m_bundleCollection[dependencies[i]] == null)
            {
                AssetBundle _refBundle = AssetBundle.LoadFromFile(_bundlePath);
                m_bundleCollection.Add(dependencies[i], _refBundle);
            }
        }
    }

    private AssetBundle GetTargetBundle(string iBundleName)
    {
        // Loads the bundle only on first request. Later calls return the same instance until
        // UnLoad_Bundle runs.
        if (m_bundleCollection[iBundleName] == null)
        {
            string _bundlePath = Utility.TeldatiaBundle.AssetBundle_FullPath + "/" + iBundleName;
            m_bundleCollection[iBundleName] = AssetBundle.LoadFromFile(_bundlePath);
        }

        return (AssetBundle)m_bundleCollection[iBundleName];
    }
    #endregion
    #region LoadByResourcesLoad
    IEnumerator DelayUnityObjCallBack_ResourcesLoad_StartCoroutine(string iUnityResourceDirectoryPath, string iAssetID, System.Action<UnityEngine.Object> iCompleteCallback, float iDelaySec)
    {
        UnityEngine.Object tmpCacheObj = null;
        if (Singleton<AssetCacheModule>.isSingletonExist())
            tmpCacheObj = Singleton<AssetCacheModule>.Ins.GetFromCache(iAssetID.ToLower());
        // Mirrors the bundle coroutine: a cache hit returns at once, and a miss waits iDelaySec
        // before loading.
        if (tmpCacheObj != null)
        {
            iCompleteCallback(tmpCacheObj);
            yield break;
        }
        yield return new WaitForSeconds(iDelaySec);
        DelayUnityObjCallBack_ResourcesLoad(iUnityResourceDirectoryPath, iAssetID, iCompleteCallback);
    }
    private UnityEngine.Object DelayUnityObjCallBack_ResourcesLoad(string iUnityResourceDirectoryPath, string iAssetID, System.Action<UnityEngine.Object> iCompleteCallback)
    {
        iAssetID = iAssetID.ToLower();
        // An empty directory path means the asset sits at the Resources root, so no separator is
        // added. For example, "UI" and "button01" give "UI/button01", while "" gives "button01".
        UnityEngine.Object tmpObj = Resources.Load(iUnityResourceDirectoryPath + (iUnityResourceDirectoryPath == string.Empty ? string.Empty : "/") + iAssetID);

        Check_ObjectSetToAssetCacheModule(iAssetID.ToLower(), tmpObj);

        if (iCompleteCallback != null)
            iCompleteCallback(tmpObj);
        return tmpObj;
    }
    private void Check_ObjectSetToAssetCacheModule(string iAssetID, UnityEngine.Object iObj)
    {
        //取得AssetCacheModule記錄的需要存的Asset對應的ID
        if (!Singleton<AssetCacheModule>.isSingletonExist())
            return;
        // Caches only IDs that AssetCacheModule has listed and not yet stored, so the first loaded
        // instance is the one kept.
        if (Singleton<AssetCacheModule>.Ins.isInCachedNameList(iAssetID) && !Singleton<AssetCacheModule>.Ins.isExistInCache(iAssetID))
            Singleton<AssetCacheModule>.Ins.SetObjectToBeCached(iAssetID.ToLower(), iObj);
    }
    #endregion
}
