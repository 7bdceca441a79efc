using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using UnityEngine;
using Mission = DailyMission_UIView.Mission;

/// <summary>
/// Daily, main and time-limited (restrict) missions: fetches them, keeps them as the mission view's
/// lists, claims rewards and tells whether the restrict event is new to the player. While counting
/// (the mission view is closed), the end of the restrict event empties its list.
/// </summary>
public class DailyMis_AchieveNetWorkModule : DataModuleBase
{
    const string const_RestrictOpenTimeKey = "DailyMission_RestrictOpenTime";

    public List<Mission> Lzt_DailyMission = new List<Mission>();
    public List<Mission> Lzt_MainMission = new List<Mission>();
    public List<Mission> Lzt_RestrictMission = new List<Mission>();

    /// <summary>
    /// Start and end of the restrict event, from its missions; both MinValue when there is none.
    /// </summary>
    DateTime m_restrictStart = DateTime.MinValue;
    DateTime m_restrictEnd = DateTime.MinValue;

    bool m_isCounting = true;

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    public void RequestDailyDataFormServer(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new DailyMissionListPacket(), (RootPacket iRootPacket) =>
        {
            DailyMissionListRes _res = iRootPacket.DailyMissionListRes;

            // The view's counters are rebuilt together with the lists.
            Mission.StcValueRevert();
            Lzt_DailyMission.Clear();
            Lzt_MainMission.Clear();
            Lzt_RestrictMission.Clear();
            m_restrictStart = DateTime.MinValue;
            m_restrictEnd = DateTime.MinValue;

            foreach (DailyMissionListClass _mission in _res.dailyMissionList)
            {
                Lzt_DailyMission.Add(Mission.ToDaily(_mission));
            }

            foreach (DailyMissionListClass _mission in _res.mainMissionList)
            {
                Lzt_MainMission.Add(Mission.ToMain(_mission));
            }

            foreach (ActivityMissionListClass _mission in _res.activityMissionList)
            {
                Lzt_RestrictMission.Add(Mission.ToRestrickt(_mission));

                DateTime _start = Utility.ServerLongToDateTime(_mission.startDate);
                DateTime _end = Utility.ServerLongToDateTime(_mission.endDate);
                if (m_restrictStart == DateTime.MinValue || _start < m_restrictStart)
                {
                    m_restrictStart = _start;
                }

                if (_end > m_restrictEnd)
                {
                    m_restrictEnd = _end;
                }
            }

            Lzt_DailyMission.Sort();
            Lzt_MainMission.Sort();
            Lzt_RestrictMission.Sort();

            iCallBack();
        });
    }

    /// <summary>
    /// Claims one mission's reward, or every receivable reward of a page for Mission.ReceiveAllReward
    /// (ID 0). The view marks the missions on iCallBack.
    /// </summary>
    public void RequestDailyReward(Mission iMission, Action iCallBack)
    {
        DailyMission_UIView.eType _type = DailyMission_UIView.eType.None;
        foreach (DailyMission_UIView.eType _eType in Enum.GetValues(typeof(DailyMission_UIView.eType)))
        {
            if (iMission.IsSameType(_eType))
            {
                _type = _eType;
            }
        }

        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(new DailyMissionRewardPacket { missionType = (int)_type, misID = iMission.ID }, (RootPacket iRootPacket) =>
        {
            DailyMissionRewardRes _res = iRootPacket.DailyMissionRewardRes;
            Singleton<LoadingViewModule>.Ins.Loading(false);
            if (_res.errorCode != 0)
            {
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
                return;
            }

            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(RPSUtility.Convert.GetObjClassMany_to_One(_res.getList), true);
            iCallBack();
        });
    }

    public TimeSpan GetTimeSpan_RestrictEnd()
    {
        if (m_restrictEnd == DateTime.MinValue)
        {
            return TimeSpan.Zero;
        }

        return m_restrictEnd - Singleton<TimeModule>.Ins.ServerTime;
    }

    /// <summary>
    /// True while a running restrict event started after the last one the player opened.
    /// </summary>
    public bool IsRedDot_RestrictOpen()
    {
        if (GetTimeSpan_RestrictEnd().Ticks <= 0)
        {
            return false;
        }

        return Singleton<PlayerPrefsModule>.Ins.GetString(const_RestrictOpenTimeKey, string.Empty) != m_restrictStart.Ticks.ToString();
    }

    public void OnRecordRestrictOpenTime()
    {
        Singleton<PlayerPrefsModule>.Ins.SetString(const_RestrictOpenTimeKey, m_restrictStart.Ticks.ToString());
    }

    public void OnRedDotCheck_Restrikt()
    {
        if (IsRedDot_RestrictOpen())
        {
            Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.DailyMission);
        }
    }

    public void StartCount()
    {
        m_isCounting = true;
    }

    public void StopCount()
    {
        m_isCounting = false;
    }

    void Update()
    {
        if (m_isCounting && m_restrictEnd != DateTime.MinValue && GetTimeSpan_RestrictEnd().Ticks <= 0)
        {
            Lzt_RestrictMission.Clear();
            m_restrictStart = DateTime.MinValue;
            m_restrictEnd = DateTime.MinValue;
        }
    }
}
