/*
 * Keeps the client's list of system activities and a small red-dot table for activity tabs.
 * Entries are identified by activityID together with event_deadline_id. setSystemActivitiesList
 * replaces the whole list, while setBCSystemActivitiesList and RemoveTargetActivity change single
 * entries. An activity counts as open when its entry exists with a non-zero start or end time, and
 * CheckPacketOpenOrClose uses that to run the caller's action or report closure. SetActivityRedDot
 * updates the table, mirrors the result into the home-page dots through RedDotModule and refreshes
 * an open ActivityMain_UIView.
 */
using UnityEngine;
using com.teldatia.game.protobuf;
using System;
using System.Collections.Generic;
using System.Linq;

public class ActivityModule : DataModuleBase {
    /// <summary>
    /// Shortcut to the shared instance; code in this class also uses
    /// Singleton&lt;ActivityModule&gt;.Ins directly.
    /// </summary>
    public static ActivityModule Ins { get { return Singleton<ActivityModule>.Ins; } }
    private List<SystemActivitiesClass> _systemActivitiesList = new List<SystemActivitiesClass>();
    /// <summary>
    /// Each row holds an activity type value in column 0 and that type's red-dot state in column 1;
    /// all 13 rows start at state 0.
    /// </summary>
    private int[,] ActivityRedDotList = new int[13, 2] {
        {0,0},
        {1,0},
        {2,0},
        {3,0},
        {4,0},
        {5,0},
        {6,0},
        {7,0},
        {8,0},
        {9,0},
        {10,0},
        {11,0},
        {12,0}
    };

    public override void OnDataModuleMessage(params object[] iObjects) {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack) {
    }

    /// <summary>
    /// Returns the live list, so a caller that modifies it changes the module's state.
    /// </summary>
    public List<SystemActivitiesClass> m_systemActivitiesList {
        get { return _systemActivitiesList; }
    }

    public void setSystemActivitiesList(List<SystemActivitiesClass> _iList) {
        // Clears and refills the same list instance instead of assigning a new one, so references
        // taken from m_systemActivitiesList stay current. A null argument throws after the clear
        // has already run.
        m_systemActivitiesList.Clear();
        foreach (SystemActivitiesClass sac in _iList) {
            m_systemActivitiesList.Add(sac);
        }
    }

    /// <summary>
    /// 更新活動資訊
    /// </summary>
    public void setBCSystemActivitiesList(SystemActivitiesClass _sysActClass) {
        // A null update is ignored.
        if (_sysActClass != null) {
            for (int num = 0; num < m_systemActivitiesList.Count; num++) {
                if (m_systemActivitiesList[num].activityID == _sysActClass.activityID && m_systemActivitiesList[num].event_deadline_id == _sysActClass.event_deadline_id) {
                    m_systemActivitiesList.RemoveAt(num);
                }
            }

            // The incoming entry is appended at the end of the list, after matching entries have
            // been removed.
            m_systemActivitiesList.Add(_sysActClass);
            // Returns the first entry with this ID and deadline ID; that entry is then given the
            // new times.
            SystemActivitiesClass _sactivClacc = m_systemActivitiesList.Find(_iAct => _iAct.activityID == _sysActClass.activityID && _iAct.event_deadline_id == _sysActClass.event_deadline_id);

            if (_sactivClacc != null) {
                _sactivClacc.startDateTime = _sysActClass.startDateTime;
                _sactivClacc.endDateTime = _sysActClass.endDateTime;
                _sactivClacc.number = _sysActClass.number;
                _sactivClacc.event_deadline_id = _sysActClass.event_deadline_id;
            }
        }
    }

    /// <summary>
    /// 移除系統活動，主要是用於點擊領獎後，使系統提示、怪物提示、助理提示消失
    /// </summary>
    public void RemoveTargetActivity(eActivityType iActivityType) {
        RemoveTargetActivity(iActivityType, -1);
	}
    
    /// <summary>
    /// 移除系統活動，主要是用於點擊領獎後，使系統提示、怪物提示、助理提示消失。
    /// 因為寶箱活動，可能會有數個同時存在，故對應活動期間二鍵值為獨立。
    /// </summary>
    public void RemoveTargetActivity(eActivityType iActivityType, int iSecondKey_eventDeadlineID)
    {
        // -1 stands for every entry of the type. Any other deadline ID removes only the first
        // entry matching both keys.
        if (iSecondKey_eventDeadlineID == -1)
        {
            Debug.LogWarning("將移除系統 : " + iActivityType + " 所有的活動紀錄");
            m_systemActivitiesList.RemoveAll((SystemActivitiesClass iActivity) => {
                return iActivity.activityID == (int)iActivityType;
            });
        }
        else {
			int _removeIndex = m_systemActivitiesList.FindIndex((SystemActivitiesClass iActivity) => {
                return iActivity.activityID == (int)iActivityType && iActivity.event_deadline_id == iSecondKey_eventDeadlineID;
            });

            if (_removeIndex > -1)
            {
                m_systemActivitiesList.RemoveAt(_removeIndex);
            }
            else {
				// A missing entry is only logged, and the list is left unchanged.
				Debug.LogError("找不到系統 : " + iActivityType + " 所指定的子活動ID : " + iSecondKey_eventDeadlineID);
            }
        }
    }
    
    private bool IsNoneActivityDuration(SystemActivitiesClass iActivityClz) {
		// Null, or a start and end time both zero, counts as closed. Any non-zero time counts as
		// open, without comparing it to the current server time.
		if (iActivityClz == null || (iActivityClz.startDateTime == 0) && (iActivityClz.endDateTime == 0))
		{
			return false;
		}
		else {
			return true;
        }
    }

    public bool getActivityOpenOrClose(int iActivityID) {
        // True means open. When several entries share the ID, only the first is checked.
        return IsNoneActivityDuration(getSystemActivitiesTypeData(iActivityID));
    }

    public SystemActivitiesClass getSystemActivitiesTypeData(int iActivityID) {
        // Null when no entry has this ID.
        SystemActivitiesClass _sysActClass = m_systemActivitiesList.Where(_iAct => _iAct.activityID == iActivityID).FirstOrDefault();

        return _sysActClass;
    }

    public SystemActivitiesClass getSystemActivitiesTypeData(eActivityType ieActivityType, int iNumberData) {
        int _id = (int)ieActivityType;
        // Also matches on the number field; null when nothing matches.
        SystemActivitiesClass _sysActClass = m_systemActivitiesList.Where(_iAct => _iAct.activityID == _id && _iAct.number == iNumberData).FirstOrDefault();

        return _sysActClass;
    }

    /// <summary>
    /// iOpenCallBack is invoked without a null check, so it must be supplied.
    /// </summary>
    public void CheckPacketOpenOrClose(eActivityType iActivityType, Action iOpenCallBack, Action iCloseCallBack = null) {
		//首先先判斷是否此活動已經開啟
		if (Singleton<ActivityModule>.Ins.getActivityOpenOrClose((int)iActivityType))
		{
            //已開啟，直接觸發CallBack
            iOpenCallBack();
		}
		else
		{
			// Only the closed path hides both loading overlays; the open path leaves them as they
			// are.
			Singleton<LoadingViewModule>.Ins.Loading(false, false);
			Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
            
            if (iCloseCallBack == null)
            {
                // Without a close callback a dialog is shown. When the activity view exists, the
                // dialog's OK button runs the view's OnEscKeyCalled; otherwise no action is
                // attached.
                var _curView = UnityEngine.Object.FindObjectOfType<ActivityMain_UIView>();

                //當活動未開則跳回首頁
                if (_curView != null)
                {
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system)
                                                                                , Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_activity_close_backhome)
                                                                                , _curView.OnEscKeyCalled);
                }
                else { 
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system)
                                                                                , Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_activity_close_backhome)
                                                                                , null);
                }
            }
            else {
                iCloseCallBack();
            }       
		}
    }

    //============ below is red dot logic =================
    // 取得紅點狀態
    public int GetActivityRedDotValue(int type, int state) {
        // type is a row from 0 to 12 and state a column: 0 returns the stored type value, 1 its
        // red-dot state. Other indexes throw IndexOutOfRangeException.
        return ActivityRedDotList[type, state];
    }

    // 取得紅點陣列的長度
    public int GetActivityRedDotListCount()
    {
        return ActivityRedDotList.GetLength(0);
    }

    // 照活動類型，設定活動紅點
    public void SetActivityRedDot(eActivityType iActivityType, eRedDotState iState)
    {
        // These three types return here and never change the table or the home-page dots.
        if (iActivityType == eActivityType.None || iActivityType == eActivityType.Training || iActivityType == eActivityType.DragonTreasure)
        {
            return;
        }

        int _unreadCnt = 0;
        // Starts at row 1, so row 0 is never updated or counted. Rows match on the value in column
        // 0, and each row is updated before it is counted, so the new state is included.
        for (int _i = 1; _i < GetActivityRedDotListCount(); _i++)
        {
            if (ActivityRedDotList[_i, 0] == (int)iActivityType) {
                ActivityRedDotList[_i, 1] = (int)iState;
            }

            // Example: if only row 5 holds 1 and this call sets type 5 to another state, the count
            // ends at 0 and the Activity home-page dot is removed below.
            if (ActivityRedDotList[_i, 1] == 1)
            {
                _unreadCnt++;
            }
        }

        // 根據未讀數量，來顯示主畫面紅點
        if (iState == eRedDotState.On)
        {
            // The dot for this type's own system ID follows iState directly, whatever the count.
            Singleton<RedDotModule>.Ins.AddHomePageRedDot(GetSystemID(iActivityType));
        }
        else
        {
            Singleton<RedDotModule>.Ins.RemoveHomePageRedDot(GetSystemID(iActivityType));
        }

        if (_unreadCnt <= 0)
        {
            Singleton<RedDotModule>.Ins.RemoveHomePageRedDot(eSystemIDData.Activity);
        }

        // 由於以下SetBtnTabRedDot為防剛開就報錯，而額外檢查是否有ActivityMainView打開，來處理紅點提示訊息         
        if (UnityEngine.Object.FindObjectOfType<ActivityMain_UIView>() != null) {
            // Refreshes the tabs only when the view exists.
            UnityEngine.Object.FindObjectOfType<ActivityMain_UIView>().SetBtnTabRedDot();
        }
    }

    // 活動類型對系統類型
    private eSystemIDData GetSystemID(eActivityType iActivityType)
    {
        // Types without a case map to Activity.
        eSystemIDData _systemID = eSystemIDData.Activity;
        switch (iActivityType)
        {
            case eActivityType.Training:
                _systemID = eSystemIDData.Traning;
                break;
            case eActivityType.Eat:
                _systemID = eSystemIDData.ExtraEnergy;
                break;
            case eActivityType.EveryDayDeposit:
            case eActivityType.EveryDayConsume:
            case eActivityType.AccumulateDeposit:
            case eActivityType.AccumulateConsume:
                _systemID = eSystemIDData.Deposit;
                break;
            case eActivityType.DragonTreasure:
                _systemID = eSystemIDData.Treasure;
                break;
            case eActivityType.MonthCard:
                _systemID = eSystemIDData.MonthCard;
                break;
            case eActivityType.GiftPackage:
                _systemID = eSystemIDData.GiftPackage;
                break;
            case eActivityType.NewIAP:
                _systemID = eSystemIDData.NewIAP;
                break;
        }

        return _systemID;
    }

    public eActivityType GetActivityType(eSystemIDData iSystemIDData) {
        eActivityType retActType = eActivityType.None;

        // Not a full inverse of GetSystemID: Deposit returns only EveryDayDeposit, and Activity or
        // any other value returns None.
        switch (iSystemIDData) {
            case eSystemIDData.Traning:
                retActType = eActivityType.Training;
                break;
            case eSystemIDData.ExtraEnergy:
                retActType = eActivityType.Eat;
                break;
            case eSystemIDData.Deposit:
                retActType = eActivityType.EveryDayDeposit;
                break;
            case eSystemIDData.Treasure:
                retActType = eActivityType.DragonTreasure;
                break;
            case eSystemIDData.MonthCard:
                retActType = eActivityType.MonthCard;
                break;
            case eSystemIDData.GiftPackage:
                retActType = eActivityType.GiftPackage;
                break;
            case eSystemIDData.NewIAP:
                retActType = eActivityType.NewIAP;
                break;
        }

        return retActType;
    }

    /// <summary>
    /// Requires an entry for iType; without one, reading endDateTime throws NullReferenceException.
    /// </summary>
    public long GetActivityEndTime(eActivityType iType, int iHours) {
        //一開始活動結束時間
        DateTime _endTime = Utility.ServerLongToDateTime(Singleton<ActivityModule>.Ins.getSystemActivitiesTypeData((int)iType).endDateTime);

        //活動結束時間之前的iHours(1,12,24,48)小時，回傳Server長整數
        long _countDownEndTimeLong = Utility.DateTimeToServerLong(_endTime - new TimeSpan(TimeSpan.TicksPerHour * iHours));
        // Example: an end time of 20:00 with iHours 12 returns the server long for 08:00 of the
        // same day.
        return _countDownEndTimeLong;
    }

    public bool GetCeremonyExtendedState(long iActivityEndTime) {
        bool bRet = false;
        
        //大於活動時間一小時，表示加碼儀式結束，不要計算解鎖等級
        DateTime _endTime = Utility.ServerLongToDateTime(iActivityEndTime);
        // True only when the given time is strictly earlier than the current server time; equal
        // times return false.
        if (_endTime < Singleton<TimeModule>.Ins.ServerTime)
        {
            bRet = true;
        }

        return bRet;
    }
}
