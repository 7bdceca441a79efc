/*
 * Shows the ceremony quests kept in CeremonyNetWorkModule.CeremonyQuestRes, with one tab for each
 * distinct quest day. For the selected day it rebuilds the list by joining each quest with its
 * CeremonyQuestData setting. OnInitialSetting must run once the reply is there: it builds the tabs
 * and selects the lowest day. A claim sends the reward request, then marks the quest received
 * locally and rebuilds the list. Update redraws the countdown every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// 嘉年華(儀式，Carnival)：CeremonyNetWorkModule 取回的儀式任務，依天數頁籤列出任務、進度與獎勵，完成的任務可領取；
/// 開啟後由呼叫端執行 OnInitialSetting
/// </summary>
public class Ceremony_MainUI : ClosableMainUIBase
{
    /// <summary>
    /// 任務獎勵已領取(CeremonyClass.gotReward)
    /// </summary>
    private const int const_GotReward = 1;

    private int m_nowDay = 1;
    private GameObject m_listMain;
    private GameObject m_listSample;
    private GameObject[] m_dayBtns;

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        SetQuestList();
    }

    void Awake()
    {
        m_listMain = GetGO(GetGO("Quest_Mask").transform, "content");
        m_listSample = GetGO(GetGO("Quest_Mask").transform, "ListCopy");
        CreateReturnButton_AndAutoAddParent();
    }

    void Start()
    {
        this.UIInitEnd();
    }

    void Update()
    {
        CeremonyQuestRes _ceremony = Singleton<CeremonyNetWorkModule>.Ins.CeremonyQuestRes;
        if (_ceremony == null)
        {
            return;
        }
        // Time left until the ceremony's deadline, measured on server time and held at zero once
        // the deadline has passed.
        TimeSpan _span = Utility.ServerLongToDateTime(_ceremony.timeLeft) - Singleton<TimeModule>.Ins.ServerTime;
        if (_span < TimeSpan.Zero)
        {
            _span = TimeSpan.Zero;
        }
        // Hours are whole total hours, so a day and a half left shows 36 hours rather than 12.
        GetGO("Time_Text").SetText(string.Format(GetGameText(eGameText.UIPhrase.Global.formt_countdown_time), (int)_span.TotalHours, _span.Minutes, _span.Seconds));
    }

    /// <summary>
    /// 建立天數頁籤並顯示第一天
    /// </summary>
    public void OnInitialSetting()
    {
        CeremonyQuestRes _ceremony = Singleton<CeremonyNetWorkModule>.Ins.CeremonyQuestRes;
        // Distinct days in ascending order. For example, quests on days 3, 1, 3, 2 give the tabs
        // [1, 2, 3].
        List<int> _days = _ceremony != null ? _ceremony.quests.Select(_iQuest => _iQuest.day).Distinct().OrderBy(_iDay => _iDay).ToList() : new List<int>();

        m_dayBtns = new GameObject[_days.Count];
        for (int i = 0; i < _days.Count; i++)
        {
            // Each day needs an object named "Day_N", for example "Day_2".
            m_dayBtns[i] = GetGO("Day_" + _days[i]);
            m_dayBtns[i].GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(_days[i], OnDayClick);
        }
        // With no reply or no quests, day 1 is selected and the list stays empty.
        m_nowDay = _days.Count > 0 ? _days[0] : 1;
        SetQuestList();
    }

    private void OnDayClick(bool iBtnStatus, int iDay)
    {
        // Clicking the tab already shown plays no sound and does not rebuild.
        if (iDay == m_nowDay)
        {
            return;
        }
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage", string.Empty);
        m_nowDay = iDay;
        SetQuestList();
    }

    private void SetQuestList()
    {
        for (int i = 0; i < m_listMain.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so the old rows are still children
            // while this loop runs and the indices stay valid.
            GameObject.Destroy(m_listMain.transform.GetChild(i).gameObject);
        }
        CeremonyQuestRes _ceremony = Singleton<CeremonyNetWorkModule>.Ins.CeremonyQuestRes;
        if (_ceremony == null)
        {
            return;
        }

        List<CeremonyQuestData> _questSettings = Singleton<SettingsModule>.Ins.GetSettingsData<CeremonyQuestData>();
        foreach (CeremonyClass _quest in _ceremony.quests.Where(_iQuest => _iQuest.day == m_nowDay))
        {
            // Quests without a matching setting get no row.
            CeremonyQuestData _setting = _questSettings.FirstOrDefault(_iData => _iData.ceremonyQuestID == _quest.questID);
            if (_setting == null)
            {
                continue;
            }

            GameObject _listObj = GameObject.Instantiate<GameObject>(m_listSample);
            Utility.AddChild(_listObj, m_listMain);
            _listObj.SetActive(true);
            GetGO(_listObj.transform, "Text_titlemission").SetText(_setting.questText);
            // Progress is capped at the target. For example, 7 completions of a 5-count quest pass
            // 5 and 5.
            GetGO(_listObj.transform, "NumText").SetText(string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), Mathf.Min(_quest.completedTimes, _setting.count), _setting.count));

            GameObject _iconRoot = GetGO(_listObj.transform, "IconContent");
            foreach (OtherRewardData _reward in _setting.rewardPack)
            {
                ExtendFunction.ShowItemOrRole(_reward.otherRewardID, _iconRoot, false, true, true, false, null);
            }

            bool _isReceived = _quest.gotReward == const_GotReward;
            // Each row shows exactly one state: received, claimable (completed but not taken), or
            // the off button (not yet complete).
            bool _isCanReceive = !_isReceived && _quest.completedTimes >= _setting.count;
            GetGO(_listObj.transform, "Recieved").SetActive(_isReceived);
            GetGO(_listObj.transform, "Btn_Off").SetActive(!_isReceived && !_isCanReceive);
            GameObject _receiveBtn = GetGO(_listObj.transform, "Btn_On");
            _receiveBtn.SetActive(_isCanReceive);
            CeremonyClass _clickQuest = _quest;
            _receiveBtn.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                Singleton<SoundModule>.Ins.PlaySE("05_ClickToUse2");
                Singleton<LoadingViewModule>.Ins.Loading(true);
                Singleton<CeremonyNetWorkModule>.Ins.RequestCeremonyReward(_clickQuest.questID, () =>
                {
                    // The quest is marked received locally, so the rebuilt list shows "Recieved"
                    // without fetching the missions again. On an error reply this callback does
                    // not run.
                    _clickQuest.gotReward = const_GotReward;
                    SetQuestList();
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                });
            };
        }
    }
}
