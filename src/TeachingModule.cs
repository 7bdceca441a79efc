/*
 * Drives scripted tutorial sequences. Their steps come from two settings tables: main teaching
 * rows, and continuation (branch) rows that lead back into a main sequence.
 * CheckTeachingPoint_And_Trigger checks the server-supplied finish, skip and progress lists, then
 * builds a queue of Teaching steps. It may first send a reward pre-get packet and play the opening
 * dialogue batch. Each player input passes through InputID_Occur, which pops the head step in
 * InputAction and records completion. Update draws light, finger and dialogue prefabs under roots
 * found beneath the control registered for the current step. A queue with at least one step means
 * a teaching is running; each new trigger is refused until the queue empties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using com.teldatia.game.protobuf;
using System.Linq;
using ExcelEnum;

/// <summary>
/// Reached through the Ins shortcut to Singleton&lt;TeachingModule&gt;; the static helpers check
/// isSingletonExist before touching the instance.
/// </summary>
public sealed class TeachingModule : DataModuleBase
{
	public static TeachingModule Ins { get { return Singleton<TeachingModule>.Ins; } }
	/// <summary>
	/// Counts left-button releases seen by CheckTeachSkip. Setting it to -1 after the skip dialog
	/// or skip UI appears stops further counting until ReSetTempSkipTime sets it back to zero.
	/// </summary>
	private int m_skipShowUpTeachTime = 0; // -1:關閉功能	else : 開啟功能

	/// <summary>
	/// Stored when a teaching is triggered and invoked from the end callback of the dialogue batch
	/// started in PlayTeachingTalk_OrCheck.
	/// </summary>
	private Action m_iTeachingEnd;

	/// <summary>
	/// InputID_Occur lets a matching input with this ID advance the step without checking that the
	/// pointer roots exist.
	/// </summary>
	public static readonly string FighttingBtnID = "fighttingresult";

	/// <summary>
	/// Steps whose lowercased, trimmed enableInputID equals this are dialogue steps; they are
	/// grouped into talk batches, and SaveToInputGOList never registers a control for them.
	/// </summary>
	private readonly string mStoryBtnID = "storybtn";

	/// <summary>
	/// Server time of the last ReSetTempSkipTime (or of the click counter reaching one below the
	/// threshold); CheckTeachSkip measures elapsed seconds from here.
	/// </summary>
	private DateTime m_startTime;

	/// <summary>
	/// Main trigger IDs the player chose to abandon through the restart dialog. The list is saved
	/// to PlayerPrefs under a key equal to the field name and reloaded by
	/// GetTempSkipListKeysRecord.
	/// </summary>
	private List<int> m_skipTriggerTeachingCheckIDList_Temp = new List<int>();

	/// <summary>
	/// Main trigger IDs that are complete, either from the server or from
	/// SetTeachingComplete_ByMainTeachingTriggerID; isTeachingID_CanBeTrigger refuses anything
	/// whose main ID is here.
	/// </summary>
	private List<int> m_finishTriggerTeachingCheckIDList = new List<int>();

	/// <summary>
	/// Progress markers: action IDs of main-table steps with repeatable 0 or 2. SetActionIDRecord
	/// removes the other such IDs of the same main before adding the new one.
	/// </summary>
	private List<int> m_currentTeachingActionIDList = new List<int>();

	/// <summary>
	/// Main trigger IDs skipped by the player as reported by the server; completing a main moves
	/// its ID from here to the finish list.
	/// </summary>
	private List<int> m_skipTriggerTeachingCheckIDList_byPlayer = new List<int>();

	/// <summary>
	/// Queue of steps in the running teaching. Index 0 is the step waiting for input, while
	/// GetCurrentTeachingID reads the last entry. A non-empty queue blocks any new trigger.
	/// </summary>
	private List<Teaching> m_CurrentTeachingListALL = new List<Teaching>();

	/// <summary>
	/// Roots found by FindTeachingRoot under the current input control; prefabs are parented under
	/// them and destroyed by ClearLastFingerGo.
	/// </summary>
	private GameObject m_CurrentTeachingLightRootOnScreen;

	private GameObject m_CurrentTeachingFingerRootOnScreen;

	private GameObject m_CurrentTeachingDialogPeopleRootOnScreen;

	/// <summary>
	/// Consecutive runs of dialogue steps cut from the queue at trigger time.
	/// PlayTeachingTalk_OrCheck consumes them from index 0, one batch per call.
	/// </summary>
	private List<List< Teaching >> m_CurrentTeachingTalkDataList_OnlyTalk = new List<List<Teaching>>();

	/// <summary>
	/// Loaded lazily from settings by InitPreBattleData and kept for the module's lifetime.
	/// </summary>
	private List<TeachingPreBattleData> mPreBattleData;

	/// <summary>
	/// Keys are lowercased, trimmed input IDs; a later registration for the same key replaces the
	/// earlier GameObject.
	/// </summary>
	private Dictionary< string /*id*/, GameObject /*物件*/ > m_Dic_CurrentInputTeachingGOWithRoot = new Dictionary<string, GameObject>();

	/// <summary>
	/// Input ID for which pointers were last built. Update rebuilds only when the current ID
	/// differs, and ClearLastFingerGo resets it to "-1" to force a rebuild.
	/// </summary>
	private string m_LastSetID = "-1";

    /// <summary>
    /// Runs the external init callback first, then loads the pre-battle rows so
    /// IsNeedTriggerPreBattle has data.
    /// </summary>
    void Start()
    {
        if (InitComplete_OutCallBack != null)
        {
            InitComplete_OutCallBack();
        }
        InitPreBattleData();
    }

    /// <summary>
    /// 接收外部設置
    /// </summary>
    /// <param name="iObjects"></param>
    public override void OnDataModuleMessage(params object[] iObjects)
    {

    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {

    }


	/// <summary>
	/// Starts a teaching sequence. If the ID cannot trigger and iIsForcedTrigger is false,
	/// iTeachingEnd is called at once and nothing starts. A forced call still cannot start while
	/// another sequence is queued, and in that case iTeachingEnd is not called at all. On success
	/// the queue is built, toggle buttons are set for teaching, dialogue batches are extracted, and
	/// the pre-get packet step runs before the first talk batch plays.
	/// </summary>
	public void CheckTeachingPoint_And_Trigger( int iTeachingTriggerCheck_ID , Action iTeachingEnd = null , bool iIsForcedTrigger = false )
	{
		if (isTeachingID_CanBeTrigger(iTeachingTriggerCheck_ID) == false && iIsForcedTrigger == false) 
        { 
			if (iTeachingEnd != null) 
			{ 
				iTeachingEnd(); 
			} 

			if (TeldatiaDefineStatic.TeachingEditMode || TeldatiaDefineStatic.RunInTeachingMode) 
			{ 
				Debug.Log(  "TeachingTriggerCheck_ID = " + iTeachingTriggerCheck_ID +  " 觸發狀態 false"); 
			} 

			return; 
		}

		if (TeldatiaDefineStatic.TeachingEditMode || TeldatiaDefineStatic.RunInTeachingMode) 
		{ 
			Debug.Log(  "TeachingTriggerCheck_ID = " + iTeachingTriggerCheck_ID +  " 觸發狀態 true"); 
		}

		// The forced flag does not bypass this guard, so a running sequence always wins over a new
		// request.
		if (m_CurrentTeachingListALL.Count > 0) {
			Debug.LogFormat("正處於教學模式中，無法再觸發另一系列教學。當前觸發中的教學ID={0}，另一個要新觸發的教學ID={1}", m_CurrentTeachingListALL[m_CurrentTeachingListALL.Count -1].teachingTriggerCheck_ID,iTeachingTriggerCheck_ID);
			return;
		}

		// Overwritten only on a successful start, so a refused trigger leaves the earlier
		// sequence's callback in place.
		m_iTeachingEnd = iTeachingEnd;

		m_CurrentTeachingListALL = GetTeacingCSharpClassList(iTeachingTriggerCheck_ID);

		ToggleComponentCollector.ins.SetAllToggleBtnEnableStatus_ForTeaching();

		#region 順便找出可以在觸發入口就處理的talk文字列               
		// Splits the queue into runs of consecutive story-button steps. Example: input IDs
		// [storybtn, storybtn, A, storybtn, B] give batches [[0,1],[3]]. The steps stay in the
		// main queue as well, and this list is appended to, not cleared first.
		List<Teaching> oneTeachingTalkList = new List<Teaching>();
		for (int j = 0 ; j < m_CurrentTeachingListALL.Count ; j++)
		{
			if (m_CurrentTeachingListALL[j].enableInputID.ToLower().Trim() == mStoryBtnID)
			{
				oneTeachingTalkList.Add(m_CurrentTeachingListALL[j]);
			}
			else
			{
				if (oneTeachingTalkList.Count > 0)
				{
					m_CurrentTeachingTalkDataList_OnlyTalk.Add(oneTeachingTalkList);
				}

				oneTeachingTalkList = new List<Teaching>();
			}
		}
		if (oneTeachingTalkList.Count > 0)
		{
			m_CurrentTeachingTalkDataList_OnlyTalk.Add(oneTeachingTalkList);
		}
		#endregion
            

        // For a main sequence whose first step carries a reward, that step is consumed by the
        // packet exchange before talk playback; otherwise PlayTeachingTalk_OrCheck runs
        // immediately.
        WaittingFor_SendTeachingPreGetObjPacket(PlayTeachingTalk_OrCheck);
	}


	/// <summary>
	/// Input "1" always passes, and with no module instance every input passes; otherwise the
	/// instance decides through InputID_Occur.
	/// </summary>
	public static bool InputID_Occur_GetTeachingInputResult_static( string iInPutID )
	{
		if ( iInPutID == "1" ) 
		{ 
			if (TeldatiaDefineStatic.TeachingEditMode || TeldatiaDefineStatic.RunInTeachingMode) 
			{ 
				Debug.Log(  "目前輸入：" + iInPutID ); 
			} 

			return true; 
		}

		if (Singleton<TeachingModule>.isSingletonExist()) 
		{ 
			return Singleton<TeachingModule>.Ins.InputID_Occur(iInPutID); 
		}

		return true;
	}


	/// <summary>
	/// Refuses when not in teaching mode, when the ID is in neither settings table, or when its
	/// main ID is finished or player-skipped. After that, progress rules in
	/// isTeachingID_CanBeTrigger_interal decide. The finished and skipped checks use the main ID,
	/// but the last check is given the original branch or main ID.
	/// </summary>
	public bool isTeachingID_CanBeTrigger( int iMaintOrBrahchTeachingTriggerCheck_ID )
	{
		if (TeldatiaDefineStatic.RunInTeachingMode == false)
		{
			return false;
		}

		// A branch ID resolves to the main trigger whose row points at it, so finishing or
		// skipping a main also blocks all of its branches.
		int mainTriggerID = GetMain_TeachingTriggerCheckID_ByTriggerID(iMaintOrBrahchTeachingTriggerCheck_ID);
		if (mainTriggerID == -1)
		{
			Debug.LogError("傳入Eexcel中的觸發ID有誤，無法觸發 ，ID = " + iMaintOrBrahchTeachingTriggerCheck_ID);
			return false;
		}

		if (m_finishTriggerTeachingCheckIDList.Contains(mainTriggerID))
		{
			Debug.Log("server說「已經完成了」，所以不會再觸發 ，ID = " + iMaintOrBrahchTeachingTriggerCheck_ID);
			return false;
		}

		if (m_skipTriggerTeachingCheckIDList_byPlayer.Contains(mainTriggerID))
		{
			Debug.Log("server說「他在跳過清單中」，所以不用觸發 ，ID = " + iMaintOrBrahchTeachingTriggerCheck_ID);
			return false;
		}

		return isTeachingID_CanBeTrigger_interal(iMaintOrBrahchTeachingTriggerCheck_ID);
	}


	/// <summary>
	/// Empty string when idle; callers compare it with lowercased, trimmed input IDs.
	/// </summary>
	public string GetCurrentEnableTeachingInputID()
	{
		if (m_CurrentTeachingListALL.Count > 0)
		{
			return m_CurrentTeachingListALL[0].enableInputID.ToLower().Trim();
		}
		else
		{
			return string.Empty;
		}
	}


	/// <summary>
	/// Returns "-1" when idle, the same value SetTeachingFingerOnScreen treats as no small-talk
	/// text.
	/// </summary>
	public string GetCurrentEnableTouchSmallTakeStr()
	{
		if (m_CurrentTeachingListALL.Count > 0)
		{
			string smallTakeValue = m_CurrentTeachingListALL[0].touchSmallTalkStr;
			smallTakeValue = Utility.GetTextByNewLineSymbol(smallTakeValue);

			return smallTakeValue;
		}
		else
		{
			return "-1";
		}
	}


	/// <summary>
	/// Diameter later passed to GuideSpotLight.SetDiameter; 100 when no step is queued.
	/// </summary>
	public int GetCurrentEnableTeachingFingerRange()
	{
		if (m_CurrentTeachingListALL.Count > 0)
		{
			return m_CurrentTeachingListALL[0].range;
		}
		else
		{
			return 100;
		}
	}
		

	/// <summary>
	/// Records the trigger ID of the running sequence, read from the last queue entry; returns -1
	/// and records that when idle.
	/// </summary>
	public void SetTempSkipListTeachingID( int iCurrentTeachingID)
	{
		m_skipTriggerTeachingCheckIDList_Temp.Add(GetCurrentTeachingID());
	}


	public List<int> GetTempSkipTriggerTeachingCheckIDList
	{
		get
		{
			return m_skipTriggerTeachingCheckIDList_Temp;
		}
	}


	/// <summary>
	/// Replaces the in-memory temp skip list with the PlayerPrefs copy, then drops entries already
	/// in the finish list. It depends on SetServerTeachingRecord having filled
	/// m_finishTriggerTeachingCheckIDList first.
	/// </summary>
	public void GetTempSkipListKeysRecord()
	{
		m_skipTriggerTeachingCheckIDList_Temp = Singleton<PlayerPrefsModule>.Ins.GetIntArray("m_skipTriggerTeachingCheckIDList_Temp",0,0).ToList();
		#region 檢查與server是否有衝突
		// IDs are collected first and removed after the loop, because changing a List inside its
		// own foreach throws InvalidOperationException.
		List<int> removeIDList = new List<int>();
		foreach (int tID in m_finishTriggerTeachingCheckIDList)
		{
			if (m_skipTriggerTeachingCheckIDList_Temp.Contains(tID))
			{
				Debug.LogError("如果教學ID已經在Finish清單中，則前端暫存Skip清單中的教學ID應該被清除，ID = " + tID);
				removeIDList.Add(tID);
			}
		}
		foreach (int removeID in removeIDList)
		{
			m_skipTriggerTeachingCheckIDList_Temp.Remove(removeID);
		}
		#endregion

	}


	/// <summary>
	/// Restarts the idle-skip detection: zero clicks, timer from the current server time. Matching
	/// inputs and every Update frame with a registered control both call it.
	/// </summary>
	public void ReSetTempSkipTime()
	{
		m_skipShowUpTeachTime = 0 ;
		m_startTime = Singleton<TimeModule>.Ins.ServerTime;
	}




	/// <summary>
	/// Hides or shows the three pointer roots together; CheckTeachSkip hides them while its dialog
	/// is up and the dialog's first callback shows them again.
	/// </summary>
	public void SetOnSkipFingerRoot(bool iSwitch)
	{
		if (m_CurrentTeachingLightRootOnScreen != null)
		{
			m_CurrentTeachingLightRootOnScreen.SetActive(iSwitch);
		}
		if (m_CurrentTeachingFingerRootOnScreen != null)
		{
			m_CurrentTeachingFingerRootOnScreen.SetActive(iSwitch);
		}
		if (m_CurrentTeachingDialogPeopleRootOnScreen != null)
		{
			m_CurrentTeachingDialogPeopleRootOnScreen.SetActive(iSwitch);
		}
	}


	/// <summary>
	/// Replaces all three server-side lists with the packet's contents, then reconciles them
	/// against settings. That step may move entries between lists and complete mains.
	/// </summary>
	public void SetServerTeachingRecord( RootPacket iRootPacket)
	{
		ClearServerTeachingRecord();
        m_finishTriggerTeachingCheckIDList.AddRange(iRootPacket.TeachingRecordRes.finishTriggerTeachingCheckIDList);
        m_currentTeachingActionIDList.AddRange(iRootPacket.TeachingRecordRes.currentTeachingActionIDList);
        m_skipTriggerTeachingCheckIDList_byPlayer.AddRange(iRootPacket.TeachingRecordRes.SkipTriggerTeachingCheckIDList_byPlayer);
		CheckServerRecordTeachingData();

		ShowAllRecord();
	}


	/// <summary>
	/// Marks a main as done. Its ID leaves the skip list, the action IDs of its repeatable 0/2 rows
	/// leave the progress list, and the ID joins the finish list. The completion tracking event
	/// fires only when the ID is newly added, so repeated calls do not send it twice.
	/// </summary>
	private void SetTeachingComplete_ByMainTeachingTriggerID(int iMainTeachingTriggerID)
	{
		List<int> actionIDList = new List<int>();

		// 移除skip，換成finish
		if (m_skipTriggerTeachingCheckIDList_byPlayer.Contains(iMainTeachingTriggerID))
		{
			m_skipTriggerTeachingCheckIDList_byPlayer.Remove(iMainTeachingTriggerID);
		}

		// 由excel表資料，轉換出本來可以循環的教學id列表
		List<TeachingData> tList = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingData >>(ExcelEnum.TeachingData.teachingTriggerCheck_ID, iMainTeachingTriggerID, true);
		foreach (TeachingData teacingDataObj in tList)
		{
			// Only rows with repeatable 0 or 2 are ever stored as progress, so only those need
			// removing here.
			if (teacingDataObj.repeatable == 0 || teacingDataObj.repeatable == 2)
			{
				actionIDList.Add(teacingDataObj.teachingAction_ID);
			}
		}

		// 移除Action ID
		foreach (int aID in actionIDList)
		{
			if (m_currentTeachingActionIDList.Contains(aID))
			{
				m_currentTeachingActionIDList.Remove(aID);
			}
		}

		// 加入到Finish列表
		if (m_finishTriggerTeachingCheckIDList.Contains(iMainTeachingTriggerID) == false)
		{
			m_finishTriggerTeachingCheckIDList.Add(iMainTeachingTriggerID);
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("fb_success", 1);
            parameters.Add("fb_content_id", iMainTeachingTriggerID);
            Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_COMPLETED_TUTORIAL, parameters);
		}


		ShowAllRecord();
	}


	/// <summary>
	/// If the action is the last repeatable-0/2 row of its main, the whole main completes.
	/// Otherwise every other 0/2 action of that main is removed and this one added. Example: rows
	/// a(0), b(1), c(2), d(1). Recording a leaves [a] as the progress entry, and recording c
	/// completes the main because c is the last 0/2 row.
	/// </summary>
	public void SetActionIDRecord( int iNewActionID )
	{
		if (isLastRepeatable_ActionIDInMainTeaching(iNewActionID))
		{
			TeachingData iTeachingData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<TeachingData>(ExcelEnum.TeachingData.teachingAction_ID, iNewActionID);
			SetTeachingComplete_ByMainTeachingTriggerID(iTeachingData.teachingTriggerCheck_ID);
		}
		else
		{
			TeachingData iTeachingData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<TeachingData>(ExcelEnum.TeachingData.teachingAction_ID, iNewActionID);
			List<TeachingData> tList = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingData >>(ExcelEnum.TeachingData.teachingTriggerCheck_ID, iTeachingData.teachingTriggerCheck_ID, true);
			for (int i = 0 ; i < tList.Count ; i++)
			{
				if (tList[i].repeatable == 0 || tList[i].repeatable == 2)
				{
					if (m_currentTeachingActionIDList.Contains(tList[i].teachingAction_ID))
					{
						m_currentTeachingActionIDList.Remove(tList[i].teachingAction_ID);
					}
				}
			}

			m_currentTeachingActionIDList.Add(iNewActionID); 
		}

		ShowAllRecord();
	}


	public bool GetTeachingStatus()
	{
		return m_CurrentTeachingListALL.Count > 0;
	}


	public int GetCurrentTeachingID()
	{
		if (m_CurrentTeachingListALL.Count > 0)
		{
			return m_CurrentTeachingListALL[m_CurrentTeachingListALL.Count-1].teachingTriggerCheck_ID;
		}
		else
		{
			return -1;
		}
	}


	public static void SetTeachingFingerAsset_static( GameObject iInPutControllerGameObject , string iInputID)
	{
		if (Singleton<TeachingModule>.isSingletonExist()) 
		{ 
			Singleton<TeachingModule>.Ins.SaveToInputGOList(iInPutControllerGameObject,iInputID); 
		}
	}


	public void SetSkipID_ByMainTeachingTriggerID(int iSkip_MainTeachingTriggerID)
	{ 
		m_skipTriggerTeachingCheckIDList_byPlayer.Add(iSkip_MainTeachingTriggerID);
	}


	public void SkipTeachingProcess(int iMainTriggerID)
	{
		SetSkipID_ByMainTeachingTriggerID(iMainTriggerID);

		m_currentTeachingActionIDList.Clear();
		m_CurrentTeachingListALL.Clear();

		RemoveToppestOne_CurrentTeachingListALL();
        m_CurrentTeachingTalkDataList_OnlyTalk.Clear();

		ClearLastFingerGo();

		ShowAllRecord();
	}





	#region private

	// 是在主教學中，最後出現的repeatable為0或2的id
	private bool isLastRepeatable_ActionIDInMainTeaching(int iActionID)
	{
		TeachingData iTeachingData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<TeachingData>(ExcelEnum.TeachingData.teachingAction_ID, iActionID);
		List<TeachingData> tList = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingData >>(ExcelEnum.TeachingData.teachingTriggerCheck_ID, iTeachingData.teachingTriggerCheck_ID, true);

		for(int i=tList.Count-1; i>=0 ; i--)
		{
			if (tList[i].repeatable == 0 || tList[i].repeatable == 2)
			{
				if (tList[i].teachingAction_ID == iActionID)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		return false;
	}


	/// <summary>
	/// Called after every record change; it has no body, so those calls have no effect.
	/// </summary>
	private void ShowAllRecord()
	{
		
	}


	/// <summary>
	/// First progress action, or 0 when the list is empty.
	/// </summary>
	public int GetNowTeachingActionID()
	{
		int tempActionID = 0;
		if (m_currentTeachingActionIDList.Count > 0)
		{
			tempActionID = m_currentTeachingActionIDList[0];
		}
		return tempActionID;
	}


	/// <summary>
	/// Probes a fixed sequence of trigger IDs in order. Once one starts, the queue guard in
	/// CheckTeachingPoint_And_Trigger makes every later call return without starting anything, so
	/// at most one sequence begins per call. Two IDs are forced when a related ID is currently
	/// triggerable. The callback runs whenever the running teaching is 890000018 after the Alliance
	/// probe, including when it was already running.
	/// </summary>
	public void TriggerTeachingID( Action iSetHomeLeftBtnPage)
	{
	    Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000001);
		if (Singleton<TeachingModule>.Ins.isTeachingID_CanBeTrigger(890000109))
		{
			Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(891000001, null, true);
		}
		Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(891000002);
		Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(891000003);
		Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(891000004);
		Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(891000005);
		if (Singleton<TeachingModule>.Ins.isTeachingID_CanBeTrigger(890000103))
		{
			Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(891000005, null, true);
		}
		Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(891000006);
		Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(891000007);
		Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(891000008);
		Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(891000009);
		Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(891000010);
		Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(891000011);
		Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(891000012);
		if (Singleton< SystemOpenModule >.Ins.IsSystemOpen(eSystemIDData.ActivitySection)) 
		{ 
			Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000009); 
		} 
		if (Singleton< SystemOpenModule >.Ins.IsSystemOpen(eSystemIDData.Alliance)) 
		{ 
			Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000018);
			if (Singleton<TeachingModule>.Ins.GetCurrentTeachingID() == 890000018) 
			{ 
				iSetHomeLeftBtnPage();
			}
		}
	}


	/// <summary>
	/// Reconciles server lists with settings in order. It logs finish and skip IDs absent from
	/// settings, drops progress actions whose main is finished, and drops skip IDs that are
	/// finished. It moves mains whose stored action has repeatable other than 0/2 into the skip
	/// list. Last, it completes mains whose stored action is their final 0/2 row.
	/// </summary>
	private void CheckServerRecordTeachingData()
	{
		#region 確認Server傳來的資料，是否與Settings一致
		foreach (int fID in m_finishTriggerTeachingCheckIDList)
		{

			List<TeachingData> tList = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingData >>(ExcelEnum.TeachingData.teachingTriggerCheck_ID, fID, false);
			if (tList == null)
			{
				Debug.LogError("Server給的教學Finish清單中的教學ID無法從TeachingDataExcel中找到，造成錯誤，ID = " + fID);
			}
		}
		foreach (int fID in m_skipTriggerTeachingCheckIDList_byPlayer)
		{
			List<TeachingData> tList = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingData >>(ExcelEnum.TeachingData.teachingTriggerCheck_ID, fID, false);
			if (tList == null)
			{
				Debug.LogError("Server給的教學skip清單中的教學ID無法從TeachingDataExcel中找到，造成錯誤，ID = " + fID);
			}
		}

		// Removals are deferred to after each loop because the lists being iterated cannot be
		// modified inside foreach.
		List<int> removeActionIDList = new List<int>();
		foreach (int fID in m_currentTeachingActionIDList)
		{
            TeachingData tempTeachingData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<TeachingData>(ExcelEnum.TeachingData.teachingAction_ID, fID);
			if (tempTeachingData == null)
			{
				Debug.LogError("Server在教學中列表，傳給我一個不存在的ActionID，從TeachingDataExcel中找不到，造成錯誤，ID = " + fID);
			}
			else
			{
				if (m_finishTriggerTeachingCheckIDList.Contains(tempTeachingData.teachingTriggerCheck_ID))
				{
					Debug.LogError("如果教學ID已經在Finish清單中，則Action教學中清單的教學ID應該被清除，ID = " + fID);
					removeActionIDList.Add(fID);
				}
			}
		}
		foreach (int removeID in removeActionIDList)
        {
			m_currentTeachingActionIDList.Remove(removeID);
		}

		removeActionIDList = new List<int>();
		foreach (int fID in m_skipTriggerTeachingCheckIDList_byPlayer)
        {
			if (m_finishTriggerTeachingCheckIDList.Contains(fID))
			{
				Debug.LogError("如果教學ID已經在Finish清單中，則Skip清單中的教學ID應該被清除，ID = " + fID);
				removeActionIDList.Add(fID);
			}
 		}
		foreach (int removeID in removeActionIDList)
        {
			m_skipTriggerTeachingCheckIDList_byPlayer.Remove(removeID);
		}



		removeActionIDList = new List<int>();
		List<int> skipList = new List<int>();
		foreach (int fID in m_currentTeachingActionIDList)
		{
			TeachingData tempTeachingData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<TeachingData>(ExcelEnum.TeachingData.teachingAction_ID, fID);
			if (tempTeachingData == null)
			{
				Debug.LogError("Server在教學中列表，傳給我一個不存在的ActionID，從TeachingDataExcel中找不到，造成錯誤，ID = " + fID);
			}
			else
			{
				// A stored action must be a 0/2 row; any other value drops the action and skips
				// its whole main so the sequence is not replayed from a wrong point.
				if (tempTeachingData.repeatable != 0 && tempTeachingData.repeatable != 2)
				{
					Debug.LogError("server傳的步驟(Action ID)，  在TeachingData中的repeatable欄位，必須是0或2，ID = " + fID + "\n可能因為Excel資料表經過調整後資料錯亂，Client預防重覆執行，直接將該教學設定為Skip清單");
					removeActionIDList.Add(fID);
					skipList.Add(tempTeachingData.teachingTriggerCheck_ID);
				}
			}
		}
		foreach (int removeID in removeActionIDList)
		{
			m_currentTeachingActionIDList.Remove(removeID);
		}
		foreach (int skipID in skipList)
		{
			if (!m_skipTriggerTeachingCheckIDList_byPlayer.Contains(skipID))
			{
				m_skipTriggerTeachingCheckIDList_byPlayer.Add(skipID);
			}
		}
		#endregion
		

		#region 若為資料錯亂時，就算有存入也無法執行到，則轉為Finish
		removeActionIDList = new List<int>();
		foreach (int fID in m_currentTeachingActionIDList)
		{
			TeachingData tempTeachingData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<TeachingData>(ExcelEnum.TeachingData.teachingAction_ID, fID);
			if (tempTeachingData == null)
			{
				continue;
			}

			List<TeachingData> tList = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingData >>(ExcelEnum.TeachingData.teachingTriggerCheck_ID, tempTeachingData.teachingTriggerCheck_ID , true);
			// If the action is not found the index stays -1 and the following scan starts at row
			// 0.
			int currenActionID_Index = -1;
			for (int i = 0 ; i < tList.Count ; i ++)
			{
				
				if (tList[i].teachingAction_ID == tempTeachingData.teachingAction_ID)
				{
					currenActionID_Index = i;
					break;
				}
			}

			bool isMainLast = true;
			for (int i = currenActionID_Index+1 ; i < tList.Count ; i++ )
			{
				
				if (tList[i].repeatable == 0 || tList[i].repeatable == 2)
				{
					isMainLast = false;
					break;
				}
			}
			// Example: rows with repeatable [0,1,2,1] and stored action at index 2. Only a 1
			// follows, so the main is treated as finished.
			if (isMainLast)
			{
				removeActionIDList.Add(GetMainTriggerCheckID_ByMainActionID(fID));
				Debug.LogErrorFormat("Action ID={0}，轉為完成的教學，完成教學ID = {1}",fID,GetMainTriggerCheckID_ByMainActionID(fID));
			}
		}
		// Completion is applied after the loop because SetTeachingComplete_ByMainTeachingTriggerID
		// removes entries from m_currentTeachingActionIDList, the list the loop iterates.
		foreach (int moveActionID in removeActionIDList)
		{
			SetTeachingComplete_ByMainTeachingTriggerID(moveActionID);
		}
		#endregion
	}


	private void ClearServerTeachingRecord()
	{
		m_finishTriggerTeachingCheckIDList.Clear();
		m_currentTeachingActionIDList.Clear();
		m_skipTriggerTeachingCheckIDList_byPlayer.Clear();
	}


	/// <summary>
	/// Calls the callback directly unless the head step is a main-table step with a reward. In that
	/// case the head step is popped first, the teaching info is set, alpha loading is shown, and
	/// the pre-get packet is sent. The callback runs in the response handler, after loading is
	/// hidden. A client log packet for the same step is sent immediately, without waiting for the
	/// response.
	/// </summary>
	private void WaittingFor_SendTeachingPreGetObjPacket( Action iCompleteCallBack)
	{
		if (m_CurrentTeachingListALL.Count == 0)
		{
			if (iCompleteCallBack != null)
			{
				iCompleteCallBack();
			}
			return;
		}

		if (m_CurrentTeachingListALL[0].isMainTeaching == false)
        {
			if (iCompleteCallBack != null)
			{
				iCompleteCallBack();
			}
			return;
		}

		if (m_CurrentTeachingListALL[0].reward != null)
		{
			int tTeachingTriggerCheck_ID = m_CurrentTeachingListALL[0].teachingTriggerCheck_ID;
			int tTeachingAction_ID = m_CurrentTeachingListALL[0].teachingAction_ID;



			#region 確認此抽卡有過來取得
			RemoveToppestOne_CurrentTeachingListALL();
			ShowAllRecord();
			#endregion

			Singleton<NetWorkModule>.Ins.SetTeachingInfo(tTeachingTriggerCheck_ID,tTeachingAction_ID );

			Singleton< LoadingViewModule >.Ins.AlphaLoading(true);

			Singleton< TeachingNetWorkModule >.Ins.SendTeachingPreGetObjPacket(tTeachingTriggerCheck_ID, tTeachingAction_ID, ()=>{
				if (iCompleteCallBack != null)
				{
					Singleton< LoadingViewModule >.Ins.AlphaLoading(false);
					ShowAllRecord();
					iCompleteCallBack();
				}
			
			});

            ClientTeachingLogPacket pak = new ClientTeachingLogPacket();
            pak.teachingActionID = tTeachingAction_ID;
            pak.teachingTriggerCheckID = tTeachingTriggerCheck_ID;
            Singleton<NetWorkModule>.Ins.SendPacket(pak, null, false);
		}
		else
		{
			if (iCompleteCallBack != null)
			{
				iCompleteCallBack();
			}
			return;
		}
	}


	/// <summary>
	/// Pops the head step when there is one; toggle states are refreshed even when the queue was
	/// already empty.
	/// </summary>
	private void RemoveToppestOne_CurrentTeachingListALL()
	{
		if (m_CurrentTeachingListALL.Count > 0)
		{
			m_CurrentTeachingListALL.RemoveAt(0);
		}
		ToggleComponentCollector.ins.SetAllToggleBtnEnableStatus_ForTeaching();
	}


	#region 運算

	/// <summary>
	/// A main ID yields its TeachingData rows. A branch ID yields its continuation rows followed by
	/// the main rows from the row that points to this branch onward. An ID in neither table or in
	/// both is logged and yields an empty list.
	/// </summary>
	private List<Teaching> GetTeacingCSharpClassList(int iTeachingTriggerCheck_ID)
	{
		List<TeachingData> tList1 = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingData >>(ExcelEnum.TeachingData.teachingTriggerCheck_ID, iTeachingTriggerCheck_ID,false);
		List<TeachingContinueData> tList2 = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingContinueData >>(ExcelEnum.TeachingContinueData.teachingTriggerCheck_ID, iTeachingTriggerCheck_ID, false);

		List<Teaching> totalList = new List<Teaching>();
		if (tList1 == null && tList2 == null)
		{
			Debug.LogError("前端Settings不存在此教學觸發ID = " + iTeachingTriggerCheck_ID);
		}
		else if (tList1 != null && tList2 == null)
		{
			totalList.AddRange(TeachingDataList_To_TeachingList(tList1));
		}
		else if (tList1 == null && tList2 != null)
		{
			totalList.AddRange(TeachingContinueDataList_To_TeachingList(tList2));
			totalList.AddRange(GetSubMainTeacingClassList_ByBranchTeachingID(iTeachingTriggerCheck_ID));
		}
		else
		{
			Debug.LogError("怎麼可能  教學兩個表內都存在同一個觸發ID 教學觸發ID = " + iTeachingTriggerCheck_ID);
		}

		return totalList;
	}

	// 由觸發ID來決定所屬mainID
	private int GetMain_TeachingTriggerCheckID_ByTriggerID(int iMaintOrBrahchTeachingTriggerCheck_ID)
	{
		List<TeachingData> tList1 = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingData >>(ExcelEnum.TeachingData.teachingTriggerCheck_ID, iMaintOrBrahchTeachingTriggerCheck_ID, false);
		List<TeachingContinueData> tList2 = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingContinueData >>(ExcelEnum.TeachingContinueData.teachingTriggerCheck_ID, iMaintOrBrahchTeachingTriggerCheck_ID, false);

		if (tList1 == null && tList2 == null)
		{
			Debug.LogError("前端Settings不存在此教學觸發ID = " + iMaintOrBrahchTeachingTriggerCheck_ID);
			return -1;
		}
		else if (tList1 != null && tList2 == null)
		{
			return iMaintOrBrahchTeachingTriggerCheck_ID;
		}
		else if (tList1 == null && tList2 != null)
		{
			return GetSubMainTeacingClassList_ByBranchTeachingID(iMaintOrBrahchTeachingTriggerCheck_ID)[0].teachingTriggerCheck_ID;
		}
		else
		{
			Debug.LogError("怎麼可能  教學兩個表內都存在同一個觸發ID 教學觸發ID = " + iMaintOrBrahchTeachingTriggerCheck_ID);
			return -1;
		}
	}

	//由行為ID取得mainID
	private int GetMainTriggerCheckID_ByMainActionID(int iMainTeachingActionID)
	{
		TeachingData tTeachingData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<TeachingData>(ExcelEnum.TeachingData.teachingAction_ID, iMainTeachingActionID);
		return tTeachingData.teachingTriggerCheck_ID;
	}



	/// <summary>
	/// A main ID can start only when no stored progress action belongs to it. For a branch, the
	/// pointing row is located in its main and the nearest earlier 0/2 row is found. If there is
	/// one, the branch triggers only while that row is the stored progress. If there is none, the
	/// branch acts as the first entry point and fails if any 0/2 row from the previous index on is
	/// already stored.
	/// </summary>
	private bool isTeachingID_CanBeTrigger_interal( int iMainOrBrahch_TeachingTriggerCheck_ID )
	{
		List<TeachingData> tList1 = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingData >>(ExcelEnum.TeachingData.teachingTriggerCheck_ID, iMainOrBrahch_TeachingTriggerCheck_ID,false);
		List<TeachingContinueData> tList2 = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingContinueData >>(ExcelEnum.TeachingContinueData.teachingTriggerCheck_ID, iMainOrBrahch_TeachingTriggerCheck_ID, false);

		if (tList1 == null && tList2 == null)
		{
			Debug.LogError("前端Settings不存在此教學觸發ID = " + iMainOrBrahch_TeachingTriggerCheck_ID);

			return false;
		}
		else if (tList1 != null && tList2 == null)
		{
			foreach (int iCurrentActionID in m_currentTeachingActionIDList)
			{
				int iMainTriggerCheckID = GetMainTriggerCheckID_ByMainActionID(iCurrentActionID);
				if (iMainTriggerCheckID == iMainOrBrahch_TeachingTriggerCheck_ID)
				{
					Debug.Log("要新觸發的觸發ID 存在於 轉換後的mainTriggerID列表 ，表示要觸發的教學已經被觸發過");
					return false;
				}
			}


			Debug.Log("觸發成功：" + iMainOrBrahch_TeachingTriggerCheck_ID);
			return true;
		}
		else if (tList1 == null && tList2 != null)
		{
			TeachingData tTeachingData = GetMainExcelData_ByBranchTriggerID(iMainOrBrahch_TeachingTriggerCheck_ID);
			int iCorrectMainActionID = tTeachingData.teachingAction_ID;
			List<TeachingData> tTList = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingData >>(ExcelEnum.TeachingData.teachingTriggerCheck_ID, tTeachingData.teachingTriggerCheck_ID,true);
			int iCurrentActionID_Index = -1;
			for (int i = 0 ; i < tTList.Count ; i++)
			{
				if (tTList[i].teachingAction_ID == iCorrectMainActionID)
				{
					iCurrentActionID_Index = i;
					break;
				}
			}
			int fromMainActionID = -1;
			// Example: rows a(0), b(1), c(1, pointing at the branch). The scan back from index 2
			// finds a, so the branch triggers only when a is the stored progress.
			for (int i = iCurrentActionID_Index - 1 ; i >= 0 ; i--)
			{
				if (tTList[i].repeatable == 0 || tTList[i].repeatable == 2)
				{
					fromMainActionID = tTList[i].teachingAction_ID;
					break;
				}
			}

			if (fromMainActionID == -1)
			{
				// Math.Max keeps the start at 0 when the pointing row is at index 0 or was not
				// found.
				for (int i = Math.Max(iCurrentActionID_Index - 1, 0) ; i < tTList.Count ; i++)
				{
					if (tTList[i].repeatable == 0 || tTList[i].repeatable == 2)
					{
						if (m_currentTeachingActionIDList.Contains(tTList[i].teachingAction_ID))
						{
							Debug.Log("觸發失敗(已有完成度更高的教學進度著)*(起始支線處發失敗)：" + iMainOrBrahch_TeachingTriggerCheck_ID);
							return false;
						}
					}
				}
				Debug.Log("觸發成功(特例：由支線取代主線作初始觸發)*(雙頭觸發)：" + iMainOrBrahch_TeachingTriggerCheck_ID);
				return true;
			}
			else
			{
				if (m_currentTeachingActionIDList.Contains(fromMainActionID))
				{
					Debug.Log("觸發成功(支線觸發，接續主線)：" + iMainOrBrahch_TeachingTriggerCheck_ID);
					return true;
				}
				else
				{
					Debug.Log("觸發失敗：" + iMainOrBrahch_TeachingTriggerCheck_ID);
					return false;
				}
			}

		}
		else
		{
			Debug.LogError("怎麼可能  教學兩個表內都存在同一個觸發ID 教學觸發ID = " + iMainOrBrahch_TeachingTriggerCheck_ID);
			return false;
		}
	}

	// settings不支援重複key的取法
	private TeachingData GetMainExcelData_ByBranchTriggerID(int iBranchTriggerID)
	{
		List<TeachingData> tData = Singleton<SettingsModule>.Ins.GetSettingsData<TeachingData>();

		TeachingData tRet = null;

		foreach (TeachingData iTeachingData in tData)
		{
			if (iTeachingData.continuePoint != null && iTeachingData.continuePoint.Count > 0 && iTeachingData.continuePoint[0].teachingTriggerCheck_ID == iBranchTriggerID)
			{
				return iTeachingData;
			}
		}

		if (tRet == null)
		{
			Debug.LogErrorFormat("continueData中的觸發ID={0},在TeachingData的continuePoint找不到對應，ID=",iBranchTriggerID);
		}

		return tRet;
	}


	/// <summary>
	/// The cut list begins at the pointing row itself and runs to the end of the main's rows, so
	/// continuing after the branch replays that row and all later ones.
	/// </summary>
	private List<Teaching> GetSubMainTeacingClassList_ByBranchTeachingID( int iBranchTriggerID_inExcelTeachingContinueData )
	{
		TeachingData tmpData = GetMainExcelData_ByBranchTriggerID(iBranchTriggerID_inExcelTeachingContinueData);
		int main_takingTriggerCheck_ID = tmpData.teachingTriggerCheck_ID;

		List<TeachingData> tList = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingData >>(ExcelEnum.TeachingData.teachingTriggerCheck_ID, main_takingTriggerCheck_ID , true);
		int countFrom = -1;
		List<TeachingData> tList_cutToEnd = new List<TeachingData>();
		for (int i = 0 ; i < tList.Count ; i++)
		{
			if (countFrom == -1 && tList[i].continuePoint != null && tList[i].continuePoint.Count > 0 && tList[i].continuePoint[0].teachingTriggerCheck_ID == iBranchTriggerID_inExcelTeachingContinueData)
			{
				countFrom = i;
			}

			if (countFrom != -1)
			{
				tList_cutToEnd.Add(tList[i]);
			}
		}

		return TeachingDataList_To_TeachingList(tList_cutToEnd);
	}

	private List<Teaching> TeachingDataList_To_TeachingList(List<TeachingData> iTeachingDataList)
	{
		List<Teaching> totalList = new List<Teaching>();

		for (int j = 0 ; j < iTeachingDataList.Count ; j++)
		{
			totalList.Add(TeachingData_To_Teaching(iTeachingDataList[j]));
		}

		return totalList;
	}


	/// <summary>
	/// Main-table rows become main steps, and a step counts as repeatable only when its repeatable
	/// column is 1. Steps with 0 or 2 therefore make InputAction call SetTeachingInfo.
	/// </summary>
	private Teaching TeachingData_To_Teaching(TeachingData iTeachingData)
	{
		Teaching tTeaching = new Teaching(); 
         
		tTeaching.isMainTeaching = true; 
		tTeaching.teachingAction_ID = iTeachingData.teachingAction_ID; 
		tTeaching.teachingTriggerCheck_ID = iTeachingData.teachingTriggerCheck_ID; 
		tTeaching.takeName = iTeachingData.takeName; 
		tTeaching.talkStr = iTeachingData.talkStr; 
		tTeaching.touchSmallTalkStr = iTeachingData.touchSmallTalkStr; 
		tTeaching.enableInputID = iTeachingData.enableInputID; 
		tTeaching.repeatable = iTeachingData.repeatable == 1?true:false; 
		tTeaching.reward = iTeachingData.reward; 
		tTeaching.range = iTeachingData.range; 
		return tTeaching;
	}



	private List<Teaching> TeachingContinueDataList_To_TeachingList(List<TeachingContinueData> iTeachingContinueDataList)
	{
		List<Teaching> totalList = new List<Teaching>();

		for (int j = 0 ; j < iTeachingContinueDataList.Count ; j++)
		{
			totalList.Add(TeachingContinueData_To_Teaching(iTeachingContinueDataList[j]));
		}

		return totalList;
	}

	/// <summary>
	/// Continuation steps are always repeatable and never carry a reward, so neither InputAction
	/// nor the pre-get packet path records them on the network module.
	/// </summary>
	private Teaching TeachingContinueData_To_Teaching(TeachingContinueData iTeachingContinueData)
	{
		Teaching tTeaching = new Teaching(); 
         
		tTeaching.isMainTeaching = false; 
		tTeaching.teachingAction_ID = iTeachingContinueData.teachingAction_ID; 
		tTeaching.teachingTriggerCheck_ID = iTeachingContinueData.teachingTriggerCheck_ID; 
		tTeaching.takeName = iTeachingContinueData.takeName; 
		tTeaching.talkStr = iTeachingContinueData.talkStr; 
		tTeaching.touchSmallTalkStr = iTeachingContinueData.touchSmallTalkStr; 
		tTeaching.enableInputID = iTeachingContinueData.enableInputID; 
		tTeaching.repeatable = true; 
		tTeaching.reward = null; 
		tTeaching.range = iTeachingContinueData.range; 
		return tTeaching;
	}

	/// <summary>
	/// Plays the first talk batch only while the head step is a dialogue step. The batch is removed
	/// before playing, but its steps remain in m_CurrentTeachingListALL and leave it only through
	/// InputAction. When playback ends, the stored end callback runs and the dialogue objects are
	/// closed.
	/// </summary>
	private void PlayTeachingTalk_OrCheck()
	{
		if (m_CurrentTeachingTalkDataList_OnlyTalk.Count == 0)
		{
			return;
		}

		if (GetCurrentEnableTeachingInputID().ToLower().Trim() != mStoryBtnID.ToLower().Trim())
		{
			return;
		}

		List<string> names = new List<string>();

		List<string> contents = new List<string>();

		for (int j = 0 ; j < m_CurrentTeachingTalkDataList_OnlyTalk[0].Count ; j++)
		{
			names.Add(m_CurrentTeachingTalkDataList_OnlyTalk[0][j].takeName);
			contents.Add(Utility.GetTextByNewLineSymbol(m_CurrentTeachingTalkDataList_OnlyTalk[0][j].talkStr));
		}

        m_CurrentTeachingTalkDataList_OnlyTalk.RemoveAt(0);

        Singleton<StoryPlayModule>.Ins.PlayTeachingTakeList(names, contents, () => {
            if (m_iTeachingEnd != null)
            {
                m_iTeachingEnd();
            }
            Singleton<StoryPlayModule>.Ins.CloseAllTeachingTakeObj();
        });
	}


	#endregion


	
	/// <summary>
	/// Inputs are compared lowercased and trimmed, so "BTN_A" matches a step ID of " Btn_A". An
	/// empty input is rejected. With no running step every input is allowed. A mismatch shows the
	/// warning text and returns false. A match always advances: dialogue, fight-result and two
	/// fixed IDs skip the root check, and for others missing roots are only logged.
	/// </summary>
	private bool InputID_Occur( string iInPutID )
	{
		if (TeldatiaDefineStatic.TeachingEditMode || TeldatiaDefineStatic.RunInTeachingMode) 
		{ 
			if (GetCurrentEnableTeachingInputID().ToLower().Trim() == string.Empty) 
			{ 
				Debug.Log( "目前輸入：" +  iInPutID.ToLower().Trim() + "，非教學中"); 
			} 
			else 
			{ 
				Debug.Log( "目前輸入：" +  iInPutID.ToLower().Trim() + "，要求輸入=" + GetCurrentEnableTeachingInputID().ToLower().Trim() ); 
			} 
		}

		iInPutID = iInPutID.ToLower().Trim();
		if (iInPutID == string.Empty)
		{
			Debug.LogError("RD 設定的Input id錯誤，不設定input id時，id值應該是-1");
			return false;
		}
		if (GetCurrentEnableTeachingInputID() == string.Empty)
		{
			// 回傳無限制
			return true;
		}
		else
		{
			if (iInPutID == GetCurrentEnableTeachingInputID().ToLower().Trim())
			{
				if (iInPutID == mStoryBtnID.ToLower().Trim() || iInPutID == FighttingBtnID.ToLower().Trim() || iInPutID == "05_03" 
					|| iInPutID == "23_04")
				{
					InputAction();
					return true;
				}
				else
				{
					if (m_CurrentTeachingLightRootOnScreen != null && m_CurrentTeachingLightRootOnScreen.transform.childCount > 0
						&& m_CurrentTeachingFingerRootOnScreen != null && m_CurrentTeachingFingerRootOnScreen.transform.childCount > 0
						&& m_CurrentTeachingDialogPeopleRootOnScreen != null )
					{
						InputAction();
						return true;
					}
					else
					{
						// The else-if chain names only the first missing root. When all roots
						// exist but lack children the string stays empty.
						string str = string.Empty;
						if (m_CurrentTeachingLightRootOnScreen == null)
							str += "光圈root,";
						else if (m_CurrentTeachingFingerRootOnScreen == null)
							str += "手指root,";
						else if (m_CurrentTeachingDialogPeopleRootOnScreen == null)
							str += "小對話框root,";

						Debug.LogErrorFormat("剛剛輸入的按鈕：{0}，光圈root、手指root、小對話框文字    ，缺少的root：{1}",iInPutID,str);

						InputAction();
						return true;
					}
				}
			}
			else
			{
				Singleton<HintViewModule>.Ins.ShowText(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_teaching_warning));

				return false;
			}
		}
	}


	/// <summary>
	/// Consumes the head step. It resets skip timing and destroys the pointers, logs the step to
	/// the server, and sets teaching info for non-repeatable steps. If steps remain and input just
	/// moved from a non-dialogue step to a dialogue step, the next talk batch plays. If the queue
	/// is now empty, it checks whether the main completes by itself.
	/// </summary>
	private void InputAction()
	{
		ReSetTempSkipTime();

		ClearLastFingerGo();

		string currentInputID = string.Empty;
		int tempMainTriggerID = -1;
        if (m_CurrentTeachingListALL.Count > 0 )
        {
            currentInputID = m_CurrentTeachingListALL[0].enableInputID;

            ClientTeachingLogPacket pak = new ClientTeachingLogPacket();
            pak.teachingActionID = m_CurrentTeachingListALL[0].teachingAction_ID;
            pak.teachingTriggerCheckID = m_CurrentTeachingListALL[0].teachingTriggerCheck_ID;
            Singleton<NetWorkModule>.Ins.SendPacket(pak, null, false);

			if (m_CurrentTeachingListALL[0].repeatable == false)
			{
                ShowAllRecord();
				Singleton<NetWorkModule>.Ins.SetTeachingInfo(m_CurrentTeachingListALL[0].teachingTriggerCheck_ID,m_CurrentTeachingListALL[0].teachingAction_ID);
			}
			tempMainTriggerID = m_CurrentTeachingListALL[0].teachingTriggerCheck_ID;
			RemoveToppestOne_CurrentTeachingListALL();
		}

        if (m_CurrentTeachingListALL.Count > 0)
        {
            // Example: queue [A, story, story, B]. After input A the head is story, so batch
            // [story, story] plays. After the first story input the previous step was already
            // story, so no new batch starts.
            if (currentInputID.ToLower().Trim() != mStoryBtnID.ToLower().Trim() && m_CurrentTeachingListALL[0].enableInputID.ToLower().Trim() == mStoryBtnID.ToLower().Trim())
            {
                PlayTeachingTalk_OrCheck();
            }
        }
        else
        {
            AllRepeatableEqualOne_SendComplete(tempMainTriggerID);

            Debug.Log("教學觸發ID=" + tempMainTriggerID + " 教學模式已結束");
        }
    }


	/// <summary>
	/// Completes the main locally and sends the completion packet only when every row has
	/// repeatable 1. Mains with any 0/2 row complete instead when SetActionIDRecord reaches their
	/// last such row.
	/// </summary>
	public void AllRepeatableEqualOne_SendComplete(int iMainTriggerID)
	{
		List<TeachingData> tList = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey < System.Collections.Generic.List < TeachingData >>(ExcelEnum.TeachingData.teachingTriggerCheck_ID, iMainTriggerID,true);
		bool isAllRepeatableTrue = true;

		foreach (TeachingData tData in tList)
		{
			if (tData.repeatable != 1)
			{
				isAllRepeatableTrue = false;
				break;
			}
		}

		if (isAllRepeatableTrue)
		{
			SetTeachingComplete_ByMainTeachingTriggerID(tList[0].teachingTriggerCheck_ID);
			Singleton< TeachingNetWorkModule >.Ins.SendTeachingTriggerIDCompletePacket(tList[0].teachingTriggerCheck_ID);
		}
	}

	/// <summary>
	/// Destroys the spawned light, finger and dialogue objects but keeps the roots; resetting
	/// m_LastSetID lets Update rebuild pointers for the next step.
	/// </summary>
	private void ClearLastFingerGo()
	{
		m_LastSetID = "-1";
		if (m_CurrentTeachingLightRootOnScreen != null && m_CurrentTeachingLightRootOnScreen.transform.childCount > 0)
		{
			foreach (Transform tChildTransform in m_CurrentTeachingLightRootOnScreen.transform)
			{
				GameObject.Destroy(tChildTransform.gameObject);
			}
		}
		if (m_CurrentTeachingFingerRootOnScreen != null && m_CurrentTeachingFingerRootOnScreen.transform.childCount > 0)
		{
			foreach (Transform tChildTransform in m_CurrentTeachingFingerRootOnScreen.transform)
			{
				GameObject.Destroy(tChildTransform.gameObject);
			}
		}
		if (m_CurrentTeachingDialogPeopleRootOnScreen != null && m_CurrentTeachingDialogPeopleRootOnScreen.transform.childCount > 0)
		{
			foreach (Transform tChildTransform in m_CurrentTeachingDialogPeopleRootOnScreen.transform)
			{
				GameObject.Destroy(tChildTransform.gameObject);
			}
		}
	}

    /// <summary>
    /// Controls call this to register themselves. Dialogue, "-1" and "1" inputs never get pointers,
    /// and any other ID always stores the latest GameObject given for it.
    /// </summary>
    private void SaveToInputGOList(GameObject iInPutControllerGameObject, string iInputID)
    {
        iInputID = iInputID.ToLower().Trim();
        if (iInputID == mStoryBtnID || iInputID == "-1" || iInputID == "1")
        {
            return;
        }

        if (!m_Dic_CurrentInputTeachingGOWithRoot.ContainsKey(iInputID))
        {
            m_Dic_CurrentInputTeachingGOWithRoot.Add(iInputID, iInPutControllerGameObject);
        }
        else
        {
            if (m_Dic_CurrentInputTeachingGOWithRoot[iInputID] == null)
            {
                m_Dic_CurrentInputTeachingGOWithRoot[iInputID] = iInPutControllerGameObject;
            }
            else
            {
                m_Dic_CurrentInputTeachingGOWithRoot[iInputID] = iInPutControllerGameObject;
            }
        }
    }


	/// <summary>
	/// While a step waits for a registered control, the skip timer is reset every frame. Pointers
	/// are rebuilt once per change of input ID.
	/// </summary>
	void Update()
	{
        if (GetTeachingStatus() == false)
        {
            return;
        }

		if (m_Dic_CurrentInputTeachingGOWithRoot.ContainsKey(GetCurrentEnableTeachingInputID()) == false)
        {
			return;
		}

		ReSetTempSkipTime();

		GameObject iInPutControllerGameObject = m_Dic_CurrentInputTeachingGOWithRoot[GetCurrentEnableTeachingInputID()];

		// A destroyed or null control leaves m_LastSetID unchanged, so the build is retried on a
		// later frame once a live object is registered.
		if (iInPutControllerGameObject != null && m_LastSetID != GetCurrentEnableTeachingInputID())
		{
			m_LastSetID = GetCurrentEnableTeachingInputID();

			SetTeachingFingerOnScreen(iInPutControllerGameObject, GetCurrentEnableTeachingInputID(), GetCurrentEnableTeachingFingerRange(), GetCurrentEnableTouchSmallTakeStr());

		}
	}

	/// <summary>
	/// Thresholds come from settings: iValue clicks and mValue seconds. The timer restarts when the
	/// count reaches iValue - 1. Example with iValue 5: the 4th click restarts the timer, and once
	/// 5 clicks exist and mValue seconds have passed the skip path opens. If the current trigger is
	/// not yet in the temp skip list, a dialog appears: its first callback resumes, its second
	/// saves the skip and restarts the game. Otherwise the Global_TeachSkip UI is created if
	/// absent.
	/// </summary>
	private void CheckTeachSkip()
	{
		int iValue = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, (int)eOtherSettingsID.TeachSkipShowUpTime).value;
		int mValue = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, (int)eOtherSettingsID.TeachSkipWatingTime).value;
		if (m_skipShowUpTeachTime >= iValue && (Singleton<TimeModule>.Ins.ServerTime - m_startTime).TotalSeconds >= mValue)
		{
			if (GetTempSkipTeachingIDCount(GetCurrentTeachingID()) < 1)
			{
				Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(false, Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.btn_re_login), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_teaching_login), () =>
				{
					ReSetTempSkipTime();
					SetOnSkipFingerRoot(true);
				}, () =>
				{
					SetTempSkipListTeachingID(GetCurrentTeachingID());
					Singleton<PlayerPrefsModule>.Ins.SetIntArray("m_skipTriggerTeachingCheckIDList_Temp", m_skipTriggerTeachingCheckIDList_Temp.ToArray());
					Singleton<GameProgressModule>.Ins.ReStartGame();
				});
				SetOnSkipFingerRoot(false);
				m_skipShowUpTeachTime = -1;
			}
			else if (FindObjectOfType<Global_TeachSkip>() == null)
			{
				Singleton< UIPrefabCreatorModule >.Ins.CreateUI_NoneStack("Global_TeachSkip", (Global_TeachSkip iTextView) =>
				{

				});
				m_skipShowUpTeachTime = -1;
			}
		}
		else
		{
			if (m_skipShowUpTeachTime != -1 && Input.GetMouseButtonUp(0))
			{
				m_skipShowUpTeachTime++;
				if (m_skipShowUpTeachTime == iValue - 1)
				{
					m_startTime = Singleton<TimeModule>.Ins.ServerTime;
				}
			}
		}
	}

	/// <summary>
	/// Number of times the trigger appears in the temp skip list; CheckTeachSkip offers the restart
	/// dialog only when this is 0.
	/// </summary>
	private int GetTempSkipTeachingIDCount(int iSkipSkipTriggerTeachingCheckID)
	{
		return m_skipTriggerTeachingCheckIDList_Temp.Where(t => t.Equals(iSkipSkipTriggerTeachingCheckID)).Count();
	}


	/// <summary>
	/// If all three roots are missing, a warning is logged and the previous root fields stay as
	/// they were. Otherwise all three fields are overwritten, and any root not found becomes null.
	/// </summary>
	private void FindTeachingRoot( GameObject iInPutControllerGameObject , bool iSetValue = true)
	{
		string lightName = "teachinglightroot";
		GameObject ref_resultLight = null;
		FindOneTeachingRoot(iInPutControllerGameObject,lightName,  ref ref_resultLight);

		string fingerName = "teachingfingerroot";
		GameObject ref_resultFinger = null;
		FindOneTeachingRoot(iInPutControllerGameObject,fingerName ,ref ref_resultFinger);


		string peopleName = "TeachingPeopleRoot";
		GameObject ref_resultPeople = null;
		FindOneTeachingRoot(iInPutControllerGameObject,peopleName ,ref ref_resultPeople);

		if (ref_resultLight == null && ref_resultFinger == null && ref_resultPeople == null)
		{	
			Debug.LogWarningFormat("物件名稱：{0}底下的新手教學輸入控件底下，光圈root and 手指root and 教學小人文字框root ， 都不存在 \n 路徑：{1}",iInPutControllerGameObject.name,Utility.GetTransformPath(iInPutControllerGameObject.transform.root,iInPutControllerGameObject.transform));
			return;
		}

		if(iSetValue)
		{
			m_CurrentTeachingLightRootOnScreen = ref_resultLight;
			m_CurrentTeachingFingerRootOnScreen = ref_resultFinger;
			m_CurrentTeachingDialogPeopleRootOnScreen = ref_resultPeople;
		}
    }


	/// <summary>
	/// Checks direct children only, by case-insensitive name. The first match is kept and later
	/// duplicates are logged and ignored.
	/// </summary>
	private void FindOneTeachingRoot( GameObject iInPutControllerGameObject ,string iRootName , ref GameObject ref_result)
	{
		GameObject ret_go = null;

		foreach (Transform tChildTransform in iInPutControllerGameObject.transform)
		{
			if (tChildTransform.gameObject.name.ToLower() == iRootName.ToLower())
			{
				if (ret_go != null)
				{
					Debug.LogErrorFormat("新手教學輸入控件底下存在多個同名的指標root，parent物件名稱：{0}，重複出現的Root={1}",iInPutControllerGameObject.name,iRootName);
					continue;
				}
				ret_go  = tChildTransform.gameObject;
			}
		}
		ref_result = ret_go;
	}


	/// <summary>
	/// Spawns a prefab per available root, using the 3D variant when the root has no RectTransform.
	/// Each creation callback re-reads the root field and destroys the new object if the root is
	/// null by then. The dialogue prefab is created only when its root exists and the text is not
	/// "-1"; text with no root is logged instead.
	/// </summary>
	private void SetTeachingFingerOnScreen(GameObject iInPutControllerGameObject, string iInPutID, int iRange, string iTouchSmallTalkStr = "-1")
	{

		FindTeachingRoot(iInPutControllerGameObject,true);

		//1.光線
		if (m_CurrentTeachingLightRootOnScreen != null)
		{
			string lightPreafabName = null;
			if (m_CurrentTeachingLightRootOnScreen.GetComponent<RectTransform>() == null)
				lightPreafabName = "TeachingLight3D";
			else
				lightPreafabName = "TeachingLight";
            
			Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(lightPreafabName, _go =>
			{
				if (m_CurrentTeachingLightRootOnScreen != null)
				{
					Utility.AddChild(_go, m_CurrentTeachingLightRootOnScreen);
					
                    // The spotlight diameter is the step's range, and the spawned light copies the
                    // root's local scale.
                    var spotLight = _go.transform.Find("Image").gameObject.AddComponent<GuideSpotLight>();
					spotLight.SetDiameter(iRange);
					if (_go.GetComponent<RectTransform>() != null)
						_go.GetComponent<RectTransform>().localScale = m_CurrentTeachingLightRootOnScreen.GetComponent<RectTransform>().localScale;
					else
						_go.GetComponent<Transform>().localScale = m_CurrentTeachingLightRootOnScreen.GetComponent<Transform>().localScale;
				}
				else
				{
					GameObject.Destroy(_go);
				}

			});

		}

		//2.手指
		if (m_CurrentTeachingFingerRootOnScreen != null)
		{
			string fingerPreafabName = null;
			if (m_CurrentTeachingFingerRootOnScreen.GetComponent<RectTransform>() == null)
				fingerPreafabName = "TeachingFinger3D";
			else
				fingerPreafabName = "TeachingFinger";

			Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(fingerPreafabName, _go =>
			{
				if (m_CurrentTeachingFingerRootOnScreen != null)
				{
					Utility.AddChild(_go, m_CurrentTeachingFingerRootOnScreen);
				}
				else
				{
					GameObject.Destroy(_go);
				}
			});
		}

		//3.對話輸入
		if (m_CurrentTeachingDialogPeopleRootOnScreen == null || iTouchSmallTalkStr == "-1")
		{
			if (m_CurrentTeachingDialogPeopleRootOnScreen == null && iTouchSmallTalkStr != "-1")
			{
				Debug.LogError("有填表顯示 教學小對話文字 ， 卻沒有Root點 ,GameObject:" + iInPutControllerGameObject.name + " ，Input id:"+iInPutID);
			}
		}
		else
		{
			string peopleTalkPreafabName = null;
			if (m_CurrentTeachingDialogPeopleRootOnScreen.GetComponent<RectTransform>() == null)
				peopleTalkPreafabName = "TeachingPeople";
			else
				peopleTalkPreafabName = "TeachingPeople";
			
			Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(peopleTalkPreafabName, _go =>
			{
				if (m_CurrentTeachingDialogPeopleRootOnScreen != null)
				{
					if (iTouchSmallTalkStr != "-1")
					{
						_go.transform.Find("TeachingDialog/Tip/TeachingText").GetComponent<Text>().text = iTouchSmallTalkStr;
					}

					Utility.AddChild(_go, m_CurrentTeachingDialogPeopleRootOnScreen);
				}
				else
				{
					GameObject.Destroy(_go);
				}

			});
		}
	}


	/// <summary>
	/// Fills the tip text with a fixed sample string wrapped to 300 width and waits one frame so
	/// layout updates sizeDelta. It then places the tip on the touched object at z 0 and shifts it
	/// by the sum of both half-heights. Example: half-heights 50 and 30 give offset 80. At y -200
	/// the tip moves up to -120. At y -50 the up position 30 exceeds -30, so it moves down to -130.
	/// X is then clamped between half the width and defaulResolution.x minus half the width.
	/// </summary>
	IEnumerator WaittingForTipReFresh(GameObject iCret, GameObject iTouchedGameObj)
	{
		UnityEngine.UI.Text _text = iCret.transform.Find("Tip/Item_content").GetComponent<UnityEngine.UI.Text>();
		int _maxWidth_byPix_tmp;
		string _totalContentText = Utility.GetAutoNewLineString("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA", 300f, _text.font , out _maxWidth_byPix_tmp);
		_text.text = _totalContentText;
        yield return null;

		iCret.transform.position = iTouchedGameObj.transform.position;
		iCret.transform.localPosition = new Vector3(iCret.transform.localPosition.x, iCret.transform.localPosition.y, 0);

		RectTransform cretRectTransform = iCret.GetComponent<RectTransform>();
		float touchedObj_Height_Half = (iTouchedGameObj.GetComponent<RectTransform>().sizeDelta.y / 2.0f);
		float tipObj_Height_Half = (cretRectTransform.sizeDelta.y / 2.0f);
		Vector2 tipOrgUI_PosV2 = cretRectTransform.anchoredPosition;
		int sign = 1;
		if (tipOrgUI_PosV2.y + (touchedObj_Height_Half + tipObj_Height_Half) > -tipObj_Height_Half)
		{
			sign = -1;
		}
		cretRectTransform.anchoredPosition = new Vector2(tipOrgUI_PosV2.x, tipOrgUI_PosV2.y + (touchedObj_Height_Half + tipObj_Height_Half) * sign);

		tipOrgUI_PosV2 = cretRectTransform.anchoredPosition;
		float tipObj_width_Half = (cretRectTransform.sizeDelta.x / 2.0f);
		if (tipOrgUI_PosV2.x < tipObj_width_Half)
		{
			cretRectTransform.anchoredPosition = new Vector2(tipObj_width_Half, tipOrgUI_PosV2.y);
		}
		else if (tipOrgUI_PosV2.x > RPS_Const.defaulResolution.x - tipObj_width_Half)
		{
			cretRectTransform.anchoredPosition = new Vector2(RPS_Const.defaulResolution.x - tipObj_width_Half, tipOrgUI_PosV2.y);
		}

        iCret.SetActive(true);
	}

    #region 活動儀式
    /// <summary>
    /// Loads only once; later calls keep the first list.
    /// </summary>
    private void InitPreBattleData()
    {
        if (mPreBattleData == null)
        {
            mPreBattleData = Singleton<SettingsModule>.Ins.GetSettingsData<TeachingPreBattleData>();
        }
    }

    /// <summary>
    /// Returns the first pre-battle row for this section whose checkTeachingID can currently
    /// trigger, or null when none qualifies.
    /// </summary>
    public TeachingPreBattleData IsNeedTriggerPreBattle(int iSectionID)
    {
        TeachingPreBattleData tRet = null;
        InitPreBattleData();
        if (mPreBattleData != null)
        {
            for (int i = 0; i < mPreBattleData.Count; i++)
            {
                if (mPreBattleData[i] != null && mPreBattleData[i].needTrigger_ID == iSectionID)
                {
                    if (isTeachingID_CanBeTrigger(mPreBattleData[i].checkTeachingID))
                    {
                        tRet =  mPreBattleData[i];
                        break;
                    }
                }
            }
        }
        return tRet;
    }
    #endregion
	#endregion
}
