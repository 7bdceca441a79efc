/*
 * Normalizes daily, main and active mission config records into one read-only shape: id, target
 * count, points, name, description, rewards, sort order, VIP need, lively flag and time window.
 * Main missions get int.MaxValue points and leave VIP and lively at their defaults. Only active
 * missions carry real start and end times; the others use the default DateTime. Empty holds id -1,
 * empty strings and an empty reward list.
 */
using System;
using System.Collections.Generic;

public class UnifyMission {
    List<OtherRewardData> m_lzt_RewardSetting;

    string m_misName, m_misDescription;
    int m_misID, m_count, m_addPoint, m_sort, m_vip;
    bool m_isLively;

    DateTime m_startTime, m_endTime;


    public UnifyMission(DailyMissionData iDailySetting) {
        m_misID = iDailySetting.dmID;
        m_count = iDailySetting.count;
        m_addPoint = iDailySetting.addPoint;
        m_misName = iDailySetting.misTitle;
        // Count reads m_count, set on the line above, so this order matters; for example "Clear
        // {0} stages" with count 3 becomes "Clear 3 stages".
        m_misDescription = string.Format(iDailySetting.misDescription, Count);
        m_lzt_RewardSetting = iDailySetting.reward;
        m_sort = iDailySetting.misSubSorting;
        m_vip = iDailySetting.missionVIPRequie;
        // Lively only when activeMissionType is exactly 1.
        m_isLively = iDailySetting.activeMissionType == 1;

        // new DateTime() is DateTime.MinValue, marking "no time window".
        m_startTime = m_endTime = new DateTime();
    }

    public UnifyMission(MainMissionData iMainSetting) {
        m_misID = iMainSetting.mainMisID;
        m_count = iMainSetting.count;
        // Main missions carry int.MaxValue instead of a configured point value.
        m_addPoint = int.MaxValue;
        m_misName = iMainSetting.misTitle;
        m_misDescription = string.Format(iMainSetting.misDescription, Count);
        m_lzt_RewardSetting = iMainSetting.reward;
        m_sort = iMainSetting.mainMisSorting;

        m_startTime = m_endTime = new DateTime();
    }

    public UnifyMission(ActiveMissionData iActiveSetting) {
        m_misID = iActiveSetting.dmID;
        m_count = iActiveSetting.count;
        m_addPoint = iActiveSetting.addPoint;
        m_misName = iActiveSetting.misTitle;
        m_misDescription = string.Format(iActiveSetting.misDescription, Count);
        m_lzt_RewardSetting = iActiveSetting.reward;
        m_sort = iActiveSetting.misSubSorting;
        m_vip = iActiveSetting.missionVIPRequie;
        m_isLively = iActiveSetting.activeMissionType == 1;
        // The window comes from the record's timeGroup, the only source of real times.
        m_startTime = iActiveSetting.timeGroup.DateTime_Start;
        m_endTime = iActiveSetting.timeGroup.DateTime_End;
    }

    UnifyMission() {
        m_misID = -1;
        m_misName = m_misDescription = string.Empty;
        m_lzt_RewardSetting = new List<OtherRewardData>(0);

        m_startTime = m_endTime = new DateTime();
    }
    

    /// <summary>
    /// One static instance shared by all callers, so its reward list is the same object everywhere.
    /// </summary>
    public static UnifyMission Empty = new UnifyMission();
    
    #region 接口
    public int ID { get { return m_misID; } }
    public int Count { get { return m_count; } }
    public int AddPoint { get { return m_addPoint; } }
    public int VipReq { get { return m_vip; } }
    public int Sort { get { return m_sort; } }

    public string Name { get { return m_misName; } }
    public string Description { get { return m_misDescription; } }

    public List<OtherRewardData> Lzt_RewardSetting { get { return m_lzt_RewardSetting; } }


    public bool IsLively { get { return m_isLively; } }

    public DateTime DateTime_Start { get { return m_startTime; } }
    public DateTime DateTime_End { get { return m_endTime; } }
    #endregion
}
