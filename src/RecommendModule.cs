/*
 * Keeps one RecommendProgram per RecommendData row, built by Initial. The On... check methods,
 * called at game events, queue programs whose type and condition match into a waiting list through
 * TriggerBy. OnRecommendEvent takes the unbought waiting program with the highest Priority, stamps
 * its trigger time and empties the queue. Two end times, for the countdown gift and the second
 * gift, are kept as server longs, with -1 meaning none; the countdown end is also saved through
 * PlayerPrefsModule, as are the draw count and the new-role reported flags.
 * OnPrepareForGameRestart clears only the in-memory state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 推薦禮包：依玩家的行為(等級、關卡、抽卡、登入、回首頁)觸發 RecommendData 的推薦方式，
/// 並保存倒數禮包與第二檔禮包(首儲後)的結束時間
/// </summary>
public class RecommendModule : DataModuleBase
{
    /// <summary>
    /// 推薦禮包介面的框架類型
    /// </summary>
    public enum eFrameType
    {
        Normal,
        ChoiceOne,          //二選一
        CountdownTime,      //倒數計時
        Mix,                //二選一 + 倒數計時
        ReceiveFirstIAPGift,//首儲後的第二檔禮包
    }

    /// <summary>
    /// 禮包NPC的對話類型(NPCDialogData.dialogType)
    /// </summary>
    public enum eType
    {
        /// <summary>
        /// The value 3 is the dialogType number this enum stands for.
        /// </summary>
        Gift = 3, //購買禮包後
    }

    private const string const_CountDownEndTimeKey = "isCountDownEndTime";
    private const string const_RecommendIDKey = "isRecommendID";
    private const string const_DrawCountKey = "RecommendDrawCount";
    /// <summary>
    /// The role main id is appended to this prefix, giving one flag per role.
    /// </summary>
    private const string const_NewRoleReportedKey = "RecommendNewRoleReported_";

    private List<RecommendProgram> m_lzt_RecommendProgram = new List<RecommendProgram>();

    /// <summary>
    /// 已觸發、等待在首頁推出的推薦
    /// </summary>
    private List<RecommendProgram> m_lzt_WaitingProgram = new List<RecommendProgram>();

    /// <summary>
    /// 最近一次抽卡獲得的新角色
    /// </summary>
    private List<RoleMain> m_lzt_NewRole = new List<RoleMain>();

    /// <summary>
    /// 快速回首頁時所離開的介面
    /// </summary>
    private Type m_returnHomeFromUI;

    /// <summary>
    /// 倒數禮包的結束時間(Server時間)，-1為沒有
    /// </summary>
    public long IsCountDownEndTime { get; set; }

    /// <summary>
    /// 第二檔禮包的結束時間(Server時間)，-1為沒有
    /// </summary>
    public long IsSecondPromoteEndTime { get; set; }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        // Lists and end times are reset, but values saved through PlayerPrefsModule are kept.
        RecommendProgram.IsLogin = false;
        m_lzt_RecommendProgram.Clear();
        m_lzt_WaitingProgram.Clear();
        m_lzt_NewRole.Clear();
        m_returnHomeFromUI = null;
        IsCountDownEndTime = -1;
        IsSecondPromoteEndTime = -1;
    }

    /// <summary>
    /// All time checks use server time.
    /// </summary>
    private DateTime Now { get { return Singleton<TimeModule>.Ins.ServerTime; } }

    /// <summary>
    /// 登入後建立所有推薦方式(讀取玩家自己的紀錄)
    /// </summary>
    public void Initial()
    {
        RecommendProgram.IsLogin = true;
        m_lzt_RecommendProgram.Clear();
        m_lzt_WaitingProgram.Clear();
        m_lzt_NewRole.Clear();
        m_returnHomeFromUI = null;

        foreach (var _settingData in Singleton<SettingsModule>.Ins.GetSettingsData<RecommendData>())
        {
            // Until Initial has run the list is empty, so every trigger check does nothing.
            m_lzt_RecommendProgram.Add(RecommendProgram.CreateBy(_settingData));
        }
    }

    public RecommendProgram GetRecommendProgramData(int iRecommendID)
    {
        // Returns null for an unknown id or before Initial.
        return m_lzt_RecommendProgram.FirstOrDefault(_iProgram => _iProgram.ID == iRecommendID);
    }

    public void SetBuyState(int iRecommendID, bool iIsBuy)
    {
        RecommendProgram _program = GetRecommendProgramData(iRecommendID);
        if (_program != null)
        {
            _program.SetBuyState(iIsBuy);
        }
    }

    #region 觸發條件

    private void TriggerBy(RecommendProgram.eRecommendType iType, Func<RecommendProgram, bool> iIsMatch)
    {
        foreach (var _program in m_lzt_RecommendProgram)
        {
            // A program is queued only if its type and condition match, it is not already waiting
            // and IsCanTrigger(Now) allows it. A repeat trigger before OnRecommendEvent is
            // ignored.
            if (_program.RecommendType != iType || !iIsMatch(_program))
            {
                continue;
            }
            if (m_lzt_WaitingProgram.Contains(_program) || !_program.IsCanTrigger(Now))
            {
                continue;
            }
            m_lzt_WaitingProgram.Add(_program);
        }
    }

    public void OnPlayerLvCheck()
    {
        int _lv = Singleton<PlayerModule>.Ins.lv;
        // For example, a ConditionValue of 10 matches at level 10 and at every later check.
        TriggerBy(RecommendProgram.eRecommendType.PlayerLv, _iProgram => _lv >= _iProgram.ConditionValue);
    }

    /// <summary>
    /// 從 iFromUI 回到首頁；快速回首頁時以 SetReturnHomeInfo 記錄的介面為準
    /// </summary>
    public void OnReturnHomeCheck(Type iFromUI)
    {
        // A UI saved by SetReturnHomeInfo takes precedence and is used only once.
        Type _fromUI = m_returnHomeFromUI != null ? m_returnHomeFromUI : iFromUI;
        m_returnHomeFromUI = null;
        if (_fromUI == null)
        {
            return;
        }
        // The condition is compared with Type.ToString(), the full type name.
        TriggerBy(RecommendProgram.eRecommendType.ReturnHome, _iProgram => _iProgram.Condition == _fromUI.ToString());
    }

    public void OnPassSection(StageSectionData iSection, int iTimes)
    {
        // A section passed zero or fewer times triggers nothing.
        if (iSection == null || iTimes <= 0)
        {
            return;
        }
        TriggerBy(RecommendProgram.eRecommendType.PassSection, _iProgram => _iProgram.ConditionValue == iSection.sectionID);
    }

    public void OnFirstPassSection(StageSectionData iSection)
    {
        if (iSection == null)
        {
            return;
        }
        TriggerBy(RecommendProgram.eRecommendType.FirstPassSection, _iProgram => _iProgram.ConditionValue == iSection.sectionID);
    }

    public void OnFailureSection(StageSectionData iSection)
    {
        if (iSection == null)
        {
            return;
        }
        TriggerBy(RecommendProgram.eRecommendType.FailureSection, _iProgram => _iProgram.ConditionValue == iSection.sectionID);
    }

    /// <summary>
    /// 距離上次登入的天數(登入時呼叫一次)
    /// </summary>
    public void OnLastLoginCheck()
    {
        // Days are fractional: with a ConditionValue of 2, a gap of 2.5 days matches and 1.9 does
        // not.
        double _days = (Now - Singleton<PlayerModule>.Ins.lastLoginTime).TotalDays;
        TriggerBy(RecommendProgram.eRecommendType.LastLogin, _iProgram => _days >= _iProgram.ConditionValue);
    }

    /// <summary>
    /// 抽卡後：記錄抽卡次數與獲得的新角色，並檢查使用抽卡機的推薦
    /// </summary>
    public void OnUseDrawMachine(eDrawPlane iType, DrawMachine iDrawMachine, List<RoleMain> iLzt_NewRole)
    {
        // The counter goes up before the checks, so OnSerializableDrawCountCheck already counts
        // this draw; on the third draw it sees 3.
        Singleton<PlayerPrefsModule>.Ins.SetInt(const_DrawCountKey, Singleton<PlayerPrefsModule>.Ins.GetInt(const_DrawCountKey, 0) + 1);

        // The previous draw's new roles are replaced, and a null list leaves none.
        m_lzt_NewRole.Clear();
        if (iLzt_NewRole != null)
        {
            m_lzt_NewRole.AddRange(iLzt_NewRole);
        }

        if (iDrawMachine != null)
        {
            TriggerBy(RecommendProgram.eRecommendType.UseDrawMachine, _iProgram => _iProgram.ConditionValue == iDrawMachine.MachineID);
        }
        OnSerializableDrawCountCheck();
    }

    /// <summary>
    /// 檢查已記錄的累積抽卡次數
    /// </summary>
    public void OnSerializableDrawCountCheck()
    {
        int _drawCount = Singleton<PlayerPrefsModule>.Ins.GetInt(const_DrawCountKey, 0);
        TriggerBy(RecommendProgram.eRecommendType.DrawCount, _iProgram => _drawCount >= _iProgram.ConditionValue);
    }

    /// <summary>
    /// 最近一次抽卡首次獲得 iRoleMainID 的角色時為 true(每個角色只回報一次)
    /// </summary>
    public bool IsFirstGetNewRole(int iRoleMainID)
    {
        string _key = const_NewRoleReportedKey + iRoleMainID;
        // A role already reported gives false, even if it came from the latest draw.
        if (Singleton<PlayerPrefsModule>.Ins.GetBool(_key, false))
        {
            return false;
        }
        if (!m_lzt_NewRole.Any(_iRole => _iRole != null && _iRole.RoleMainID == iRoleMainID))
        {
            return false;
        }
        // The flag is saved only when the role is in the latest draw, so each role is reported
        // once.
        Singleton<PlayerPrefsModule>.Ins.SetBool(_key, true);
        return true;
    }

    /// <summary>
    /// 首儲完成後，推出第二檔禮包
    /// </summary>
    public void OnReceiveFirstIAPGiftCheck()
    {
        TriggerBy(RecommendProgram.eRecommendType.ReceiveFirstIAPGift, _iProgram => true);
    }

    public void SetReturnHomeInfo(Type iFromUI)
    {
        m_returnHomeFromUI = iFromUI;
    }

    #endregion

    /// <summary>
    /// 取出等待中權重最高的推薦，沒有時回傳 false
    /// </summary>
    public bool OnRecommendEvent(out RecommendProgram oRecommendProgram)
    {
        // Bought programs are skipped. OrderByDescending is stable, so on equal Priority the
        // program queued first wins.
        oRecommendProgram = m_lzt_WaitingProgram
            .Where(_iProgram => !_iProgram.IsBuy)
            .OrderByDescending(_iProgram => _iProgram.Priority)
            .FirstOrDefault();
        // The whole queue is cleared, including programs that were not chosen; they must be
        // triggered again.
        m_lzt_WaitingProgram.Clear();

        if (oRecommendProgram == null)
        {
            return false;
        }
        oRecommendProgram.SetTriggerTime(Now);
        return true;
    }

    #region 倒數禮包

    /// <summary>
    /// 倒數禮包推出時，開始倒數(RecommendData.countdownTime 分鐘)
    /// </summary>
    public void OnCountDownGiftPacket(int iRecommendID)
    {
        RecommendProgram _program = GetRecommendProgramData(iRecommendID);
        if (_program == null)
        {
            return;
        }
        // For example, a countdownTime of 30 gives now plus 30 minutes. The end time is saved as a
        // string and the id as an int.
        IsCountDownEndTime = Utility.DateTimeToServerLong(Now + TimeSpan.FromMinutes(_program.SettingData.countdownTime));
        Singleton<PlayerPrefsModule>.Ins.SetString(const_CountDownEndTimeKey, IsCountDownEndTime.ToString());
        Singleton<PlayerPrefsModule>.Ins.SetInt(const_RecommendIDKey, iRecommendID);
    }

    public bool IsNormalCountDownState()
    {
        // The > 0 test excludes -1, meaning no countdown.
        return IsCountDownEndTime > 0 && Now < Utility.ServerLongToDateTime(IsCountDownEndTime);
    }

    public TimeSpan IsNormalCountDownTimeSpan()
    {
        return GetRemainTime(IsCountDownEndTime);
    }

    public void ReSetCountDownEndTime()
    {
        IsCountDownEndTime = -1;
        // The saved value becomes an empty string.
        Singleton<PlayerPrefsModule>.Ins.SetString(const_CountDownEndTimeKey, string.Empty);
    }

    /// <summary>
    /// 第二檔禮包推出時，開始計算它的購買期限(SecondPromoteTimeRange 小時)
    /// </summary>
    public void OnSendClientFirstIAPGiftPacket()
    {
        // 期限從第一次推出時起算，期限內再推出不延長
        if (IsSecondPromoteState())
        {
            return;
        }
        // The hours come from OtherSettingsData. For example, 48 gives an end of now plus 48
        // hours. This end time is kept in memory only.
        int _hours = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(
            ExcelEnum.OtherSettingsData.otherSettingsID, (int)eOtherSettings.SecondPromoteTimeRange).value;
        IsSecondPromoteEndTime = Utility.DateTimeToServerLong(Now + TimeSpan.FromHours(_hours));
    }

    public bool IsSecondPromoteState()
    {
        return IsSecondPromoteEndTime > 0 && Now < Utility.ServerLongToDateTime(IsSecondPromoteEndTime);
    }

    public TimeSpan IsSecondPromoteTimeSpan()
    {
        return GetRemainTime(IsSecondPromoteEndTime);
    }

    private TimeSpan GetRemainTime(long iEndTime)
    {
        // -1 or 0 gives zero, and an end already past also gives zero, so the result is never
        // negative.
        if (iEndTime <= 0)
        {
            return TimeSpan.Zero;
        }
        TimeSpan _span = Utility.ServerLongToDateTime(iEndTime) - Now;
        return _span > TimeSpan.Zero ? _span : TimeSpan.Zero;
    }

    #endregion
}
