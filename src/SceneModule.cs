/*
 * Switches between Unity scenes by loading them additively and caching each loaded scene's root
 * objects under its name. It then hands the root object named after the scene to a callback the
 * caller supplies. LoadLevel stores that callback, optionally waits for an asset bundle load, then
 * LoadLevelExcute either starts a fresh additive load for an unknown name or reactivates a cached
 * one. Both coroutines read the shared m_CallBack and m_CurrentAllScenes, so a second LoadLevel
 * before the first finishes replaces the callback the first will invoke. DeleteSceneObj destroys
 * cached objects and merges the scene into the login scene, and the isDelete helpers compare map
 * asset strings to decide whether a scene can be dropped on a transition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ExcelEnum;

/// <summary>
/// 場景模塊：僅允許： 場景之間跳轉
/// UI顯示不要來這邊叫顯示
/// </summary>
public class SceneModule : DataModuleBase
{
	/// <summary>
	/// The login scene is seeded into the cache in Awake, is refused by LoadLevelExcute, and is the
	/// merge target in DeleteSceneObj.
	/// </summary>
	public const string const_FirstSceneName = "Login";

	/// <summary>
	/// LoadLevel
	/// CallBack Return currentGameObj
	/// </summary>
	Action<GameObject> m_CallBack;

	/// <summary>
	/// LoadLevel (異步)前, 準備用的變數
	/// </summary>
	int m_CurrentSceneCount;

    /// <summary>
    /// Selects which settings table isDeleteHomeSceneAsset_HomeToBattle reads the battle map asset
    /// ID from.
    /// </summary>
    public enum eBattleSectionType
    {
        Stage = 0,
        Experiment,
    }

    /// <summary>
    /// An empty object list means the load coroutine has not recorded this scene's roots yet, which
    /// SetActive_AndDoCallBack waits on.
    /// </summary>
    class SceneInfo
	{
		public List<GameObject> containtObjects = new List<GameObject>();
	}
	/// <summary>
	/// 已讀取的場景
	/// </summary>
	Dictionary<string, SceneInfo> m_CurrentAllScenes = new Dictionary<string, SceneInfo>();

	public override void OnDataModuleMessage(params object[] iObjects)
	{
	}

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }


    void Awake()
	{
		// 第一個場景初始化
		m_CurrentAllScenes.Add(const_FirstSceneName, new SceneInfo());
	}

	/// <summary>
	/// The cache key decides the path, so a name seen before is only reactivated and never loaded
	/// again.
	/// </summary>
	void LoadLevelExcute(string iSceneName)
	{
		if (iSceneName == const_FirstSceneName)
		{
			UnityEngine.Debug.LogError("不需要過場(Load Level) 到第一個場景：" + const_FirstSceneName);
			return;
		}

		// 目前Loaded情況：[場景不存在]->create, [存在]->直接setactive
		if (m_CurrentAllScenes.ContainsKey(iSceneName) == false)
		{
			UnityEngine.Debug.Log("Load Scene (New)：" + iSceneName);
			StartCoroutine(LoadNewSceneCoroutine(iSceneName));
		}
		else
		{
			UnityEngine.Debug.Log("Load Scene (cache)：" + iSceneName);
			StartCoroutine(SetActive_AndDoCallBack(iSceneName));
		}
	}

	IEnumerator LoadNewSceneCoroutine(string iSceneName)
	{
		// Snapshot of the scene count; the additive load only shows up in the count on a later
		// frame, and the wait loop watches for that change.
		m_CurrentSceneCount = SceneManager.sceneCount;
		// Registered before the load starts, so a second request for this name takes the cached
		// path instead of loading again.
		m_CurrentAllScenes.Add(iSceneName, new SceneInfo());
		SceneManager.LoadScene(iSceneName, LoadSceneMode.Additive);

		// Additive 第一幀其實能夠更新到scenecount, 但因為lighting lightmap data 讀取另一線程的問題，要等多幾幀數
		while (SceneManager.sceneCount == m_CurrentSceneCount)
		{
			yield return null;
		}

		yield return null;

		// 找到gameobj，並且將它存入
		GameObject _returnGO = null;
		Scene _currentScene = new Scene();
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			_currentScene = SceneManager.GetSceneAt(i);

			if (_currentScene.name == iSceneName)
			{
				GameObject[] _rootObjs = _currentScene.GetRootGameObjects();

				// 將obj記錄下來，方便之後delete
				m_CurrentAllScenes[iSceneName].containtObjects.AddRange(_rootObjs);

				// More than one root is still recorded for deletion, but only the one matching the
				// scene name is returned.
				if (_rootObjs.Length > 1)
				{
					UnityEngine.Debug.LogError("場景：" + iSceneName + "內 不可以有多個gameobject");
				}

				// . 找到與場景與名稱相同的GameObj, 設為返回值
				_returnGO = null;
				// The root must share the scene's name, for example scene "Forest" needs a root
				// object "Forest".
				for (int j = 0; j < _rootObjs.Length; j++)
				{
					if (_rootObjs[j].name == iSceneName)
					{
						_returnGO = _rootObjs[j];
						break;
					}
				}
				if(_returnGO == null)
				{
					UnityEngine.Debug.LogError("場景：" + iSceneName + "內 gameobject必須與場景同名");
				}
			}
		}

		SceneManager.SetActiveScene(_currentScene);

		//讓LightingManager、LightingSettings的Awake，有機會動設定，以防突破光照綁定

		yield return null;

		if (m_CallBack != null)
		{
			if (_returnGO == null)
			{
				UnityEngine.Debug.LogError("AssetBundle Level null : " + iSceneName);
			}
			// The DontDestroyRoot component and shader reinsertion are applied only when a
			// callback is set.
			_returnGO.AddComponent<DontDestroyRoot>();
			Utility.ShaderMissing_ReInsert(_returnGO);
			m_CallBack(_returnGO);
		}
	}

	IEnumerator SetActive_AndDoCallBack(string iSceneName)
	{
		// Yields once first, so the callback never runs in the same frame as LoadLevel.
		yield return null;

		// 新場景仍在讀取中時，等到其物件記錄完成
		while (m_CurrentAllScenes.ContainsKey(iSceneName) && m_CurrentAllScenes[iSceneName].containtObjects.Count == 0)
		{
			yield return null;
		}

		// Treats the first recorded root as the scene's object when reactivating it.
		m_CurrentAllScenes[iSceneName].containtObjects[0].SetActive(true);

		SceneManager.SetActiveScene(SceneManager.GetSceneByName(iSceneName));

		if (m_CallBack != null)
		{
			m_CallBack(m_CurrentAllScenes[iSceneName].containtObjects[0]);
		}
	}

	/// <summary>
	/// Returns a default Scene if no loaded scene is named after the login scene.
	/// </summary>
	Scene GetLoginSceneObj()
	{
		Scene _dontDestroyScene = new Scene();
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			Scene _currentScene = SceneManager.GetSceneAt(i);

			if(_currentScene.name == const_FirstSceneName)
			{
				_dontDestroyScene = _currentScene;
			}
		}
		return _dontDestroyScene;
	}

	string GetFightSceneAssetString(int iSectionID)
	{
		// Daily and Activity difficulties take the map from the special section table, and every
		// other difficulty from the stage section table.
		if (Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Daily || Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Activity)
		{
			return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SpecialSectionData>(ExcelEnum.SpecialSectionData.sectionID, iSectionID).mapAssetID;
		}
		else
		{
			return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<StageSectionData>(ExcelEnum.StageSectionData.sectionID, iSectionID).mapAssetID;
		}
    }

    string GetExperimentFightSceneAssetString(int iSectionID)
    {
        return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ExperimentSectionData>(ExcelEnum.ExperimentSectionData.experimentSectionID, iSectionID).mapAssetID;
    }

    /// <summary>
    /// Returns false when the battle map asset equals the home asset, so the home scene is kept for
    /// reuse; for example, a home of "mapA" and a battle of "mapA" gives false, while "mapB" gives
    /// true.
    /// </summary>
    public bool isDeleteHomeSceneAsset_HomeToBattle(eBattleSectionType iBattleSectionType, int iSectionID, string iHomeAssetString)
    {
        if(iBattleSectionType == eBattleSectionType.Stage)
        {
            if (GetFightSceneAssetString(iSectionID) == iHomeAssetString)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            if (GetExperimentFightSceneAssetString(iSectionID) == iHomeAssetString)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// 刪除場景物件
    /// </summary>
    public void DeleteSceneObj(string iSceneName)
	{
		// 不存在
		if(m_CurrentAllScenes.ContainsKey(iSceneName) == false)
		{
			return;
		}

		// 刪除Gameobj
		foreach (GameObject _currentObj in m_CurrentAllScenes[iSceneName].containtObjects)
		{
			if(_currentObj != null)
			{
				GameObject.Destroy(_currentObj);
			}
		}

		// 取得 Login Scene
		Scene _dontDestroyScene = GetLoginSceneObj();
		// 刪除場景
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			Scene _currentScene = SceneManager.GetSceneAt(i);

			if (_currentScene.name == iSceneName)
			{
				// Merging moves whatever remains into the login scene and unloads the source
				// scene, so no separate unload is needed.
				SceneManager.MergeScenes(_currentScene, _dontDestroyScene);	// 此處會回收物件，所以不需在StartCoroutine等待回收。
			}
		}

		// Dropping the entry means the next LoadLevel for this name performs a fresh load.
		m_CurrentAllScenes.Remove(iSceneName);
	}

	/// <summary>
	///  LoadLevel LoadLevel_DrawCard 兩種方式的差別，是用在：
	/// LevelLod應該是開始場景takemap，抽卡完->(抽卡完執行失敗則為故事)-Loadlv_Fight 一般操作
	/// LevelLod_DrawCard單存只有測試抽卡使用
	/// </summary>
	/// <param name="iSceneName"></param>
	public void LoadLevel_DrawCard(string iSceneName, Action<GameObject> iCallBack = null)
	{
		LoadLevel(iSceneName, iCallBack);
	}

	/// <summary>
	/// 外部呼叫場景轉換的接口
	/// </summary>
	/// <param name="iSceneName"></param>
	/// <param name="iCallBack"></param>
	public void LoadLevel(string iSceneName, Action<GameObject> iCallBack)
	{
		// Overwrites any callback still pending from an earlier load.
		m_CallBack = iCallBack;

		// Bundle scenes are fetched through AssetCreatorModule first, and the scene switch starts
		// in its completion callback; the loaded object passed to it is not used.
		if (Singleton<AssetRowModule>.Ins.isAssetBundleScene(iSceneName))
		{
			Singleton<AssetCreatorModule>.Ins.Load(iSceneName, delegate (UnityEngine.Object obj)
			{
				LoadLevelExcute(iSceneName);
			}, false);
		}
		else
		{
			LoadLevelExcute(iSceneName);
		}
	}

    public void LoadLevel_AndPlayBGM(MapData iMapData, Action<GameObject> iCallBack)
    {
        // Plays the map's BGM before forwarding the object; a null or "-1" bgm leaves the music
        // unchanged.
        LoadLevel(iMapData.mapAssetID, (GameObject iObj) =>
        {
            if (iMapData.bgm != null && iMapData.bgm != "-1")
            {
                Singleton<SoundModule>.Ins.PlayBGM(iMapData.bgm);
            }
            
            iCallBack(iObj);
        });
    }

    // 更換.square -> square、.yourTeam -> yourTeam其中一場景的的燈光設定
    public void ChangeLighttingSettings(string iSceneName)
	{
		// Only scenes in the cache can become the active scene, and the active scene is what
		// supplies the lighting settings.
		if (m_CurrentAllScenes.ContainsKey(iSceneName) == false)
		{
			Debug.LogError("ChangeLighttingSettings，場景不存在：" + iSceneName);
			return;
		}

		SceneManager.SetActiveScene(SceneManager.GetSceneByName(iSceneName));
	}

    public bool isDeleteRearStorySceneAsset_RearStoryToHome(string iRearStoryAssetString)
    {
        // The section comes from the stage-to-fight selection stored in UIPreferecneModule.
        int _sectionID = Singleton<UIPreferecneModule>.Ins.StageToFight_SectionID;
        if (GetFightSceneAssetString(_sectionID) == iRearStoryAssetString)
        {
            return false;
        }
        else
            return true;
    }
    public bool isDeleteFontStorySceneAsset_FontStoryToFight(string iFontStoryAssetString)
    {
        int _sectionID = Singleton<UIPreferecneModule>.Ins.StageToFight_SectionID;
        if (GetFightSceneAssetString(_sectionID) == iFontStoryAssetString)
            return false;
        else
            return true;
    }
    public bool isDeleteSingleStorySceneAsset_SingleStoryToHome(string iSingleStoryAssetString)
    {
        // When no home background scene is set, the home string is empty, so any non-empty story
        // asset returns true.
        if(GetHomeSceneAssetString() == iSingleStoryAssetString)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    
    /// <summary>
    /// Returns the name of the current home background scene, or an empty string when none is set.
    /// </summary>
    string GetHomeSceneAssetString()
    {
        // . 首頁專用：可能為空
        string _currentHomeBGGameObjString = string.Empty;
        if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
        {
            _currentHomeBGGameObjString = Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.name;
        }

        return _currentHomeBGGameObjString;
    }
}
