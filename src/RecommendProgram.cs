/*
 * Turns one RecommendData row into a runtime recommendation. CreateBy derives the trigger type
 * from enumName, the frame type from the choiceOne and countdownTime columns, and the positive
 * gift IDs. Once IsLogin is set, it also restores the bought flag and the last trigger time from
 * PlayerPrefs under keys built from the ID. CheckCondition validates the row, and IsCanTrigger
 * decides whether it may fire again from IsBuy, LastTriggerTime and againTime. SetTriggerTime and
 * SetBuyState update the object and, when logged in, write the same keys back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一筆推薦方式(RecommendData)的執行資料：觸發條件、禮包框架類型、購買狀態與上次觸發時間
/// </summary>
public class RecommendProgram
{
    /// <summary>
    /// 推薦類型，對應 RecommendData.enumName
    /// </summary>
    public enum eRecommendType
    {
        /// <summary>
        /// ParseRecommendType falls back to None for an empty or unknown enumName, and
        /// CheckCondition rejects it.
        /// </summary>
        None = -1,
        PlayerLv,           //玩家等級達到 condition
        PassSection,        //通過關卡 condition
        FirstPassSection,   //首次通過關卡 condition
        FailureSection,     //關卡 condition 失敗
        ReturnHome,         //從 condition 介面回到首頁
        UseDrawMachine,     //使用抽卡機 condition
        DrawCount,          //累積抽卡次數達到 condition
        LastLogin,          //距離上次登入達 condition 天
        ReceiveFirstIAPGift,//首儲後的第二檔禮包
    }

    /// <summary>
    /// 是否已登入，登入後才讀取玩家自己的紀錄(PlayerPrefs)
    /// </summary>
    public static bool IsLogin = false;

    /// <summary>
    /// Each prefix is joined with the recommendation ID, so every row keeps its own saved state;
    /// for example, ID 12 reads and writes "RecommendBuyState_12".
    /// </summary>
    private const string const_BuyStateKey = "RecommendBuyState_";
    private const string const_TriggerTimeKey = "RecommendTriggerTime_";

    private RecommendData m_settingData;

    public RecommendData SettingData { get { return m_settingData; } }

    public int ID { get { return m_settingData.recommendID; } }

    public int Priority { get { return m_settingData.priority; } }

    public eRecommendType RecommendType { get; private set; }

    public RecommendModule.eFrameType eGiftPackageFrameType { get; private set; }

    /// <summary>
    /// 推薦的禮包ID(recommendGift_1、recommendGift_2，0為無)
    /// </summary>
    public int[] GiftPackageIDs { get; private set; }

    /// <summary>
    /// 目前還可購買的推薦禮包，開啟推薦介面前填入
    /// </summary>
    public List<GiftPackageNetModule.GiftPackage> Lzt_GiftPackage { get; set; }

    /// <summary>
    /// 是否已購買(二選一、混合型購買後不再推薦)
    /// </summary>
    public bool IsBuy { get; private set; }

    /// <summary>
    /// 上次觸發的Server時間，-1為從未觸發
    /// </summary>
    public long LastTriggerTime { get; private set; }

    public static RecommendProgram CreateBy(RecommendData iRecommendData)
    {
        RecommendProgram _program = new RecommendProgram();
        _program.m_settingData = iRecommendData;
        _program.RecommendType = ParseRecommendType(iRecommendData.enumName);
        _program.eGiftPackageFrameType = GetFrameType(iRecommendData);

        // Gift slots holding 0 or a negative ID are skipped, so the array has zero, one or two
        // entries in slot order; for example, gifts 0 and 305 give [305].
        List<int> _giftIDs = new List<int>();
        if (iRecommendData.recommendGift_1 > 0)
        {
            _giftIDs.Add(iRecommendData.recommendGift_1);
        }
        if (iRecommendData.recommendGift_2 > 0)
        {
            _giftIDs.Add(iRecommendData.recommendGift_2);
        }
        _program.GiftPackageIDs = _giftIDs.ToArray();
        _program.Lzt_GiftPackage = new List<GiftPackageNetModule.GiftPackage>();

        _program.IsBuy = false;
        _program.LastTriggerTime = -1;
        // Saved values are read only here, at creation; a program created before login keeps IsBuy
        // false and LastTriggerTime -1.
        if (IsLogin)
        {
            _program.IsBuy = Singleton<PlayerPrefsModule>.Ins.GetBool(const_BuyStateKey + _program.ID, false);
            string _lastTime = Singleton<PlayerPrefsModule>.Ins.GetString(const_TriggerTimeKey + _program.ID, string.Empty);
            long _time;
            // A missing or non-numeric saved time leaves LastTriggerTime at -1, which IsCanTrigger
            // treats as never triggered.
            if (!string.IsNullOrEmpty(_lastTime) && long.TryParse(_lastTime, out _time))
            {
                _program.LastTriggerTime = _time;
            }
        }

        return _program;
    }

    private static eRecommendType ParseRecommendType(string iEnumName)
    {
        eRecommendType _type;
        // IsDefined needs an exact, case-sensitive member name, so numeric text such as "3" or a
        // different casing gives None, even though TryParse alone would accept it.
        if (!string.IsNullOrEmpty(iEnumName) && Enum.IsDefined(typeof(eRecommendType), iEnumName) && Enum.TryParse(iEnumName, out _type))
        {
            return _type;
        }
        return eRecommendType.None;
    }

    private static RecommendModule.eFrameType GetFrameType(RecommendData iRecommendData)
    {
        // The second-gift name decides the frame by itself and ignores the choiceOne and
        // countdownTime columns.
        if (iRecommendData.enumName == RPS_Const.SECOND_GIFTPACKAGE_RECOMMEND_NAME)
        {
            return RecommendModule.eFrameType.ReceiveFirstIAPGift;
        }

        bool _isChoiceOne = iRecommendData.choiceOne > 0;
        bool _isCountdown = iRecommendData.countdownTime > 0;

        // For example, choiceOne 1 with countdownTime 3600 gives Mix, and both at 0 give Normal.
        if (_isChoiceOne && _isCountdown)
        {
            return RecommendModule.eFrameType.Mix;
        }
        if (_isChoiceOne)
        {
            return RecommendModule.eFrameType.ChoiceOne;
        }
        if (_isCountdown)
        {
            return RecommendModule.eFrameType.CountdownTime;
        }
        return RecommendModule.eFrameType.Normal;
    }

    /// <summary>
    /// 檢查表格的推薦類型與條件是否可用，不可用時印出錯誤
    /// </summary>
    public bool CheckCondition()
    {
        if (RecommendType == eRecommendType.None)
        {
            Debug.LogError(string.Format("RecommendData表中的recommendID : {0} , enumName : {1} 不是可用的推薦類型", ID, m_settingData.enumName));
            return false;
        }

        // This runs after the type check, so a row with an unknown type logs only the type error.
        if (GiftPackageIDs.Length == 0)
        {
            Debug.LogError(string.Format("RecommendData表中的recommendID : {0} 沒有推薦禮包", ID));
            return false;
        }

        // ReturnHome's condition is a UI name, so it only has to be non-empty; ReceiveFirstIAPGift
        // needs none; every other type needs an integer condition, which ConditionValue reads
        // later.
        switch (RecommendType)
        {
            case eRecommendType.ReturnHome:
                if (string.IsNullOrEmpty(m_settingData.condition))
                {
                    Debug.LogError(string.Format("RecommendData表中的recommendID : {0} 的condition不可為空", ID));
                    return false;
                }
                return true;
            case eRecommendType.ReceiveFirstIAPGift:
                return true;
            default:
                int _value;
                if (!int.TryParse(m_settingData.condition, out _value))
                {
                    Debug.LogError(string.Format("RecommendData表中的recommendID : {0} 的condition : {1} 不是數字", ID, m_settingData.condition));
                    return false;
                }
                return true;
        }
    }

    /// <summary>
    /// 條件數值(condition 不是數字時為 -1)
    /// </summary>
    public int ConditionValue
    {
        get
        {
            int _value;
            // Rows of numeric types that passed CheckCondition parse here to their table value.
            return int.TryParse(m_settingData.condition, out _value) ? _value : -1;
        }
    }

    public string Condition { get { return m_settingData.condition; } }

    /// <summary>
    /// 從未觸發過，或是需要再次檢查且已超過間隔時間(小時)，才可以再次觸發
    /// </summary>
    public bool IsCanTrigger(DateTime iNow)
    {
        // A bought recommendation never triggers again, whatever its timing.
        if (IsBuy)
        {
            return false;
        }
        if (LastTriggerTime < 0)
        {
            return true;
        }
        // Only isCheckAgain equal to 1 allows a repeat; with any other value a recommendation
        // fires once.
        if (m_settingData.isCheckAgain != 1)
        {
            return false;
        }
        // The comparison includes equality. With againTime 24 and the last trigger at 10:00
        // yesterday, 09:59 today gives false and 10:00 gives true.
        return iNow - Utility.ServerLongToDateTime(LastTriggerTime) >= TimeSpan.FromHours(m_settingData.againTime);
    }

    public void SetTriggerTime(DateTime iNow)
    {
        // The time is stored in the server long form that IsCanTrigger converts back.
        LastTriggerTime = Utility.DateTimeToServerLong(iNow);
        if (IsLogin)
        {
            Singleton<PlayerPrefsModule>.Ins.SetString(const_TriggerTimeKey + ID, LastTriggerTime.ToString());
        }
    }

    public void SetBuyState(bool iIsBuy)
    {
        // The in-memory flag changes even before login; only the PlayerPrefs write waits for
        // IsLogin.
        IsBuy = iIsBuy;
        if (IsLogin)
        {
            Singleton<PlayerPrefsModule>.Ins.SetBool(const_BuyStateKey + ID, iIsBuy);
        }
    }
}
