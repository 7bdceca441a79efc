/*
 * Builds a panel for one material ID: its name, icon and owned count, plus a scrolling list of the
 * ways to obtain it. Start chains the asynchronous steps. It makes sure the stage module has the
 * last section, then syncs the content of finished sections. It then appends a daily row,
 * draw-card rows and, once a coroutine returns, store rows, and finally the stage rows. Every
 * non-stage row bumps stageListStart, so a stage's row sits at its index in tempStageSectionList
 * plus that count. OnGoToStage records the opened section, and OnUpdateUI later uses it to refresh
 * that one row's remaining-drop text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Global_MainUI_GetMaterial : MainUIBase {

	GameObject m_ItemName;
	GameObject m_ItemIconRoot;
	GameObject m_HaveNum;
	GameObject m_ListRoot;
	GameObject m_ListObj;

	/// <summary>
	/// Set only by OnCreateUISend; Start reads it, so with no arguments every lookup runs with 0.
	/// </summary>
	int m_MaterialId;

	/// <summary>
	/// Count of non-stage rows (daily, draw-card, store) added before the stage rows; it is the
	/// child-index offset of the first stage row under m_ListRoot.
	/// </summary>
	int stageListStart;

	/// <summary>
	/// The first argument is unboxed straight to int, so it must be a boxed int. With no arguments
	/// only an error is logged and the ID stays unchanged.
	/// </summary>
	public override void OnCreateUISend (params object[] iObject) {
		if (iObject.Length > 0) {
			m_MaterialId = (int)iObject [0];
		} else {
			Debug.LogError ("**請設定素材ID**");
		}
	}

	public override void OnEscKeyCalled () {
		Singleton<SoundModule>.Ins.PlaySE ("02_ClickBack");
		DesrtoyUIView_MySelf ();
	}

    public override void OnDirectlyCloseThisUI()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
        Destroy(this.gameObject);
    }

    public override void OnUIMessage (params object[] iObject) {
	}

	/// <summary>
	/// Runs when this view is refreshed, for example after a UI opened from here closes. It
	/// re-applies global settings, then refreshes the row of the section last opened through
	/// OnGoToStage.
	/// </summary>
	public override void OnUpdateUI (System.Type iDestroyUIClassType, params object[] iObject) {
		Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting (this, iDestroyUIClassType);
		UpdateStageData ();
	}

	/// <summary>
	/// Caches the text and icon targets and fills the static labels. The list row template is taken
	/// from the "Get_mask" hierarchy; rows are cloned from it later rather than used directly.
	/// </summary>
	void Awake () {
		ExtendFunction.SetText (GetGO ("TitleText"), GetGameText (eGameText.UIPhrase.GetMaterial.GETMATERIAL));
		ExtendFunction.SetText (GetGO ("HaveText"), GetGameText (eGameText.UIPhrase.GetMaterial.HAVECOUNT));
		GetGO ("Close_Btn").AddComponent<BtnClickEvent> ().OnBtnClickCall = OnEscKeyCalled;
		m_ItemName = GetGO ("ItemNameText");
		m_ItemIconRoot = GetGO ("Root");
		m_HaveNum = GetGO ("HaveNumText");

		ExtendFunction.SetText (GetGO ("InfoText"), GetGameText (eGameText.UIPhrase.GetMaterial.SPECIAL_WAY));
        m_ListRoot = GetGO("content");
        SetListObj();

        ExtendFunction.SetText(GetGO(GetGO("Button1").transform, "Text"), GetGameText(eGameText.UIPhrase.GetMaterial.GOGET));
		ExtendFunction.SetText (GetGO (GetGO ("Button2").transform, "Text"), GetGameText (eGameText.UIPhrase.GetMaterial.SWEEP_ONE));
		ExtendFunction.SetText (GetGO (GetGO ("Button3").transform, "Text"), GetGameText (eGameText.UIPhrase.GetMaterial.SWEEP_TEN));
		ExtendFunction.SetText (GetGO (GetGO ("Button4").transform, "Upgrade_Text"), GetGameText (eGameText.UIPhrase.GetMaterial.RESET));
	}

    void SetListObj()
    {
        m_ListObj = GetGO(GetGO("Get_mask").transform, "Get");
        ExtendFunction.SetText(GetGO(m_ListObj.transform, "GetText"), GetGameText(eGameText.UIPhrase.GetMaterial.HAVEGETCOUNT));
        ExtendFunction.SetText(GetGO(m_ListObj.transform, "LockText"), GetGameText(eGameText.UIPhrase.GetMaterial.UNLOCK));
    }

    /// <summary>
    /// Every step after SetUI runs inside a callback of the previous one. Store rows arrive last
    /// via the coroutine, and SetStoreDataCallBack then builds the stage rows, so stage rows always
    /// follow the other rows.
    /// </summary>
    void Start () {
		SetUI (m_MaterialId);
		MaterialGetInfoModule module = Singleton<MaterialGetInfoModule>.Ins;
        m_stageModule = Singleton<StageModule>.Ins;
        SetData (() => {
			SetListData(module, ()=>{
                SetDaialyStageData();
				SetDrawCardData ();
                StartCoroutine(module.GetUseStoreTypeDataList(m_MaterialId, SetStoreDataCallBack));
			});
		});
	}

	/// <summary>
	/// Items, equipment and costumes fill the name, the owned count and an icon; the icon is
	/// parented under the icon root when the icon module calls back. Gems, whole roles and IDs with
	/// no setting return early, leaving the texts untouched. An unknown ID falls through and writes
	/// empty strings.
	/// </summary>
	void SetUI (int iMaterialId) {
		Debug.Log ("=========iMaterialId========" + iMaterialId);
		string itemName = "";
		string haveNum = "";
		if (ExtendFunction.IsItem (iMaterialId)) {
			Item itemData = Singleton<ItemModule>.Ins.GetItem (iMaterialId);
			if (itemData.ItemDataSetting == null) {
				Debug.LogWarning ("Item=>沒有對應此ID的資料 : " + iMaterialId);
				return;
			}
			itemName = itemData.ItemDataSetting.name;
			haveNum = itemData.amount.ToString ();
			Singleton<GlobalIconModule>.Ins.GetItemIcon (itemData, (iItem, iItemIcon) => {
				Utility.AddChild (iItemIcon.gameObject, m_ItemIconRoot, false);
			});
		} else if (ExtendFunction.IsEquip (iMaterialId)) {
			// A one-count Equip is built only to read its setting; the owned amount comes from
			// EquipModule instead.
			Equip itemData = new Equip (iMaterialId, 1);
			if (itemData.EquipDataSetting == null) {
				Debug.LogWarning ("裝備=>沒有對應此ID的資料 : " + iMaterialId);
				return;
			}
			itemName = itemData.EquipDataSetting.name;
			haveNum = Singleton<EquipModule>.Ins.GetPlayerEquipAmount(iMaterialId).ToString ();

			Singleton<GlobalIconModule>.Ins.GetEquipIcon (itemData, (iItem, iItemIcon) => {
					Utility.AddChild (iItemIcon.gameObject, m_ItemIconRoot, false);
			});
		} else if (ExtendFunction.IsGem (iMaterialId)) {
			Debug.LogWarning ("目前無寶珠資料");
			return;
		} else if (ExtendFunction.IsRoleMain (iMaterialId)) {
			Debug.LogWarning ("大部份都會給角色碎片,不會給一整隻的角色");
			return;
		} else if (ExtendFunction.IsCostumes (iMaterialId)) {
			Costume itemData = Singleton<CostumeModule>.Ins.GetCostume(iMaterialId);	
			if (itemData.CostumesDataSetting == null)
			{
				Debug.LogWarning ("時裝=>沒有對應此ID的資料 : " + iMaterialId);
				return;
			}
			itemName = itemData.CostumesDataSetting.name;
			haveNum = Singleton<CostumeModule>.Ins.GetPlayerCostumeAmount (iMaterialId).ToString();
			Singleton<GlobalIconModule>.Ins.GetCostumeIcon (itemData, (iItem, iItemIcon) => {
				Utility.AddChild (iItemIcon.gameObject, m_ItemIconRoot, false);
			});
		}else{
			Debug.LogWarning ("It cant handle for setting id : " + iMaterialId);
		}
		ExtendFunction.SetText (m_ItemName, itemName);
		ExtendFunction.SetText (m_HaveNum, haveNum);
	}

	/// <summary>
	/// Calls back at once when the last section is already known; otherwise it calls back only
	/// after the stage module syncs it.
	/// </summary>
	void SetData (System.Action iCallback) {
        if (m_stageModule.IsGetLastSection)
        {
            iCallback();
        }
        else
        {
            m_stageModule.SyncGetLastSection(() =>
            {
                iCallback();
            });
        }
	}

    /// <summary>
    /// Stage sections in the order their rows were created (finished, then unfinished), used by
    /// UpdateStageData to map a section to a row.
    /// </summary>
    List<StageSectionData> tempStageSectionList = new List<StageSectionData>();
	/// <summary>
	/// Collects finished sections that still have drops left and syncs their content before
	/// continuing. A section qualifies when limitItemMax &lt;= 0 (no limit) or limitItemCount &lt;
	/// limitItemMax; max 3 with count 3 is left out.
	/// </summary>
	void SetListData (MaterialGetInfoModule iModule, System.Action iCallback) {
		List<StageSectionData> list = iModule.GetUseStageSectionDataList (m_MaterialId);

		List<int> _sectionOpenList = new List<int> ();
		foreach (StageSectionData item in list) {
			m_stageModule.CheckSectionIsFinish (item.sectionID, (outbool) => {
				if (outbool) {
						if(item.limitItemCount < item.limitItemMax || item.limitItemMax <= 0){
						_sectionOpenList.Add(item.sectionID);
					}
				}
			});
		}
		// The list is read right after the loop, so it holds only sections whose finish callbacks
		// have already run by then.
		if (_sectionOpenList.Count > 0) {
			m_stageModule.SyncTargetSectionContent (_sectionOpenList, () => {
				iCallback();
			});
		}else{
			iCallback();
		}
	}

	/// <summary>
	/// Section ID chosen in OnGoToStage; it stays 0 until a stage row's button is used.
	/// </summary>
	private int tempStageSectionID;
	/// <summary>
	/// Skips the refresh when the stage rows are not built yet or the section is unknown. With a
	/// limit, the text shows what remains: max 5 with count 2 shows 3. Without a limit it shows the
	/// raw count, matching the rule in SetStageListUI.
	/// </summary>
	void UpdateStageData () {
		StageSectionData _suitSection = m_stageModule.GetSectionBySectionID (tempStageSectionID);
		if (m_ListRoot.transform.childCount < tempStageSectionList.Count || _suitSection == null) {
			return;
		}
		int index = tempStageSectionList.IndexOf (_suitSection);
		int _haveNum = 0;
		if (_suitSection.limitItemMax > 0) {
			_haveNum = _suitSection.limitItemMax - _suitSection.limitItemCount;
		} else {
			_haveNum = _suitSection.limitItemCount;
		}
		ExtendFunction.SetText (GetGO (m_ListRoot.transform.GetChild (index + stageListStart).gameObject.transform, "GetHaveText"), _haveNum.ToString ());
	}

    StageModule m_stageModule;
    /// <summary>
    /// Each async step is wrapped in a LoadingCount_Add/Sub pair so the loading view stays up from
    /// the area sync through the section sync. The section is re-fetched after the sync, and the
    /// ready UI is then opened with GetMaterial as its source.
    /// </summary>
    void OnGoToStage (bool ibool, StageSectionData iData) {
        if (iData == null) return;
		Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
        m_stageModule.SyncAreaByDifficulty ((eStageDifficulty)iData.areaID.regionID.difficultyType, iData.areaID.regionID.regionID, () => {
			Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
			Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
            m_stageModule.SyncAllStageSectionByArea (iData.areaID.regionID.regionID, () => {
                StageSectionData _suitSection = m_stageModule.GetSectionBySectionID (iData.sectionID);

                tempStageSectionID = iData.sectionID;

                m_stageModule.OpenSectionReadyUI (_suitSection, SectionReady_OB.eStage_OpenFrom.GetMaterial);
				Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
			});
        });
    }

	/// <summary>
	/// For role-piece items, draw machines are gathered for both the piece ID and the role it
	/// belongs to, merged, and de-duplicated. Any other material is looked up by its own ID only.
	/// </summary>
	void SetDrawCardData () {
		List<string> listAll = new List<string>();

		if (ExtendFunction.IsItem (m_MaterialId) && Singleton<ItemModule>.Ins.GetItem(m_MaterialId).eUseType == eItemUseType.rolePieces) {
			int productId = Singleton<RoleMainModule>.Ins.GetRoleByPieceID (m_MaterialId).RoleMainID;
			List<string> listFromProductId = Singleton<DrawCardModule>.Ins.GetDrawMachineName_ByRewardId (productId);
			List<string> listFromRewardItem = Singleton<DrawCardModule>.Ins.GetDrawMachineName_ByRewardId (m_MaterialId);

			listFromRewardItem.AddRange (listFromProductId);
			listAll.AddRange (listFromRewardItem.Distinct ());
		} else {
			List<string> listFromRewardItem = Singleton<DrawCardModule>.Ins.GetDrawMachineName_ByRewardId (m_MaterialId);
			listAll.AddRange (listFromRewardItem.Distinct ());
		}

		// Any obtaining route hides the fallback info text; the store and stage steps repeat this
		// check.
		if (listAll.Count > 0) {
			GetGO ("InfoText").SetActive (false);
		}
		for (int i = 0; i < listAll.Count; ++i) {
			GameObject obj = Instantiate (m_ListObj	) as GameObject;
			GameObject button = GetGO (obj.transform, "Button1");

			ExtendFunction.SetText (GetGO (obj.transform, "LevelText"), listAll[i]);
			GetGO (obj.transform, "GetText").SetActive (false);
			GetGO (obj.transform, "GetHaveText").SetActive (false);
			GetGO (obj.transform, "GetCountText").SetActive (false);
			ExtendFunction.SetText (GetGO (obj.transform, "Title"), Singleton<SystemOpenModule>.Ins.GetSystemIDName(eSystemIDData.DrawCard));
			Utility.AddChild (obj, m_ListRoot,false);
			obj.SetActive (true);
			int index = i;
			// Opens the draw-card screen on the UI stack with the loading view shown until
			// creation finishes.
			button.AddComponent<BtnClickEvent> ().OnBtnClickCall = () => {
				Singleton<LoadingViewModule>.Ins.Loading(true, false);
				Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<DrawCard_New2UIView>("Drawcard_Main_new", (iUIView) => {
					Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(iUIView, eSettingState.OnStart, this);
					Singleton<LoadingViewModule>.Ins.Loading(false, false);
				});
			};
            ++stageListStart;
		}
	}

    /// <summary>
    /// IDs of -1 are skipped and add neither a row nor an offset. After the store rows, the stage
    /// rows are built and the UI is marked initialised, which must come last so the stage offsets
    /// are complete.
    /// </summary>
    void SetStoreDataCallBack(List<int> iStoreIDList) {
        if (iStoreIDList.Count > 0)
            GetGO("InfoText").SetActive(false);

		for (int i=0; i < iStoreIDList.Count; ++i)
        {
            if (iStoreIDList[i] != -1)
            {
                GameObject obj = Instantiate(m_ListObj) as GameObject;
                GameObject button = GetGO(obj.transform, "Button1");

                ExtendFunction.SetText(GetGO(obj.transform, "LevelText"), Singleton<StoreModule>.Ins.GetStoreTypeName(iStoreIDList[i]));
                GetGO(obj.transform, "GetText").SetActive(false);
                GetGO(obj.transform, "GetHaveText").SetActive(false);
                GetGO(obj.transform, "GetCountText").SetActive(false);
                ExtendFunction.SetText(GetGO(obj.transform, "Title"), Singleton<SystemOpenModule>.Ins.GetSystemIDName(eSystemIDData.Store));
                Utility.AddChild(obj, m_ListRoot, false);
                obj.SetActive(true);
                int _storeID = iStoreIDList[i];
                // The store ID is copied per iteration so each button opens its own store type.
                button.AddComponent<BtnClickEvent>().OnBtnClickCall = () => {
                    Singleton<LoadingViewModule>.Ins.Loading(true, true);
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Store_UIView>("Store_Main", (sw) =>
                    {
                        Singleton<LoadingViewModule>.Ins.Loading(false, false);
                    }, Singleton<StoreModule>.Ins.GetStoreType(_storeID));
                };
                ++stageListStart;
            }
        }
        SetStageData();
		UIInitEnd ();

    }

	/// <summary>
	/// The game text is split on commas and compared with exact string equality to the ID's decimal
	/// form, so a token with spaces around it never matches. The row it adds is informational only:
	/// its level text and button are hidden.
	/// </summary>
	void SetDaialyStageData () {
		string str = GetGameText (eGameText.GuideSentence.daily_material_jump);
		string[] getstr = str.Split (new char[]{','});
		List<string> strlist = new List<string> (getstr);
		if (strlist.Contains (m_MaterialId.ToString ())) {
			GameObject obj = Instantiate (m_ListObj ) as GameObject;
			GameObject button = GetGO (obj.transform, "Button1");

			GetGO (obj.transform, "LevelText").SetActive(false);
			GetGO (obj.transform, "GetText").SetActive (false);
			GetGO (obj.transform, "GetHaveText").SetActive (false);
			GetGO (obj.transform, "GetCountText").SetActive (false);
			ExtendFunction.SetText (GetGO (obj.transform, "Title"), Singleton<SystemOpenModule>.Ins.GetSystemIDName (eSystemIDData.SpecialDaily));
			Utility.AddChild (obj, m_ListRoot, false);
			obj.SetActive (true);
			button.SetActive (false);
			++stageListStart;
		}
	}

	/// <summary>
	/// Sections are sorted by descending ID, so finished sections keep that order. Unfinished ones
	/// are re-sorted ascending. tempStageSectionList is rebuilt in the same order the rows are
	/// appended, which keeps UpdateStageData's index math aligned.
	/// </summary>
	void SetStageData () {
		MaterialGetInfoModule module = Singleton<MaterialGetInfoModule>.Ins;
		List<StageSectionData> datalist = module.GetUseStageSectionDataList (m_MaterialId);
		List<StageSectionData> finishlist = new List<StageSectionData> ();
		List<StageSectionData> nofinishlist = new List<StageSectionData> ();
		tempStageSectionList.Clear ();
		if (datalist.Count > 0) {
			GetGO ("InfoText").SetActive (false);
		}
		datalist.Sort ((x, y) => {
			return -x.sectionID.CompareTo (y.sectionID);
		});
		foreach (StageSectionData item in datalist) {
			m_stageModule.CheckSectionIsFinish(item.sectionID, (outbool)=>{
				if (outbool) {
					finishlist.Add (item);
				} else {
					nofinishlist.Add (item);
				}
			});
		}
		nofinishlist.Sort ((x, y) => {
			return x.sectionID.CompareTo (y.sectionID);
		});
		tempStageSectionList.AddRange (finishlist);
		tempStageSectionList.AddRange (nofinishlist);
		SetStageListUI (finishlist, true);
		SetStageListUI (nofinishlist, false);
	}

	/// <summary>
	/// Drop-limit texts appear only when limitItemMax &gt; 0. They show the remaining count and a
	/// slash-prefixed maximum, for example "3" and "/5" for max 5, count 2. Only finished sections
	/// get a visible button, which routes to OnGoToStage with the section data.
	/// </summary>
	void SetStageListUI (List<StageSectionData> iList, bool iGoToBool) {
		foreach (StageSectionData item in iList) {
			GameObject obj = Instantiate (m_ListObj ) as GameObject;
			GameObject button = GetGO (obj.transform, "Button1");

			ExtendFunction.SetText (GetGO (obj.transform, "LevelText"), item.areaID.areaName + " : " + item.sectionName);
			int havenum = 0;
			GetGO (obj.transform, "GetText").SetActive (item.limitItemMax > 0);
			GetGO (obj.transform, "GetHaveText").SetActive (item.limitItemMax > 0);
			GetGO (obj.transform, "GetCountText").SetActive (item.limitItemMax > 0);

			if (item.limitItemMax > 0) {
				havenum = item.limitItemMax - item.limitItemCount;
				ExtendFunction.SetText (GetGO (obj.transform, "GetHaveText"), havenum.ToString ());
				ExtendFunction.SetText (GetGO (obj.transform, "GetCountText"), GetGameText (eGameText.UIPhrase.Global.Slash) + item.limitItemMax);
			}
			ExtendFunction.SetText (GetGO (obj.transform, "Title"), GetGameText (eGameText.UIPhrase.Stage.AREA));
			Utility.AddChild (obj, m_ListRoot,false);
			obj.SetActive (true);
			button.SetActive (iGoToBool);
			if (iGoToBool) {
				button.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(item, OnGoToStage, "-1");
			}
		}
	}
}
