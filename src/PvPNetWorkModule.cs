using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;

/// <summary>
/// PvP (arena) requests: the homepage (score, rank, challenges left), a challenge with the
/// opponent's team and the fight token, the fight's result and the defence reports. The remaining
/// free challenges are kept here; costs go to the data modules.
/// </summary>
public class PvPNetWorkModule : DataModuleBase
{
    public class HomeInfo
    {
        public int Rank;
        public long Score;
    }

    /// <summary>
    /// A homepage request: HomeInfo is filled before ResponseAction runs.
    /// </summary>
    public class PvP_HomeRequest
    {
        public Action ResponseAction;
        public HomeInfo HomeInfo;
    }

    public class BattleReport
    {
        public bool IsWin;
        public string Name;
        public int FightingPower;
        /// <summary>
        /// When the fight was, as text.
        /// </summary>
        public string Time;
        public IconClass PlayerIcon;
    }

    /// <summary>
    /// Free challenges left today, from the latest homepage or challenge reply.
    /// </summary>
    public int PvP_RemainChallengeCount { get; private set; }

    int m_fightToken;

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    public void RequestPvPHomepageInfo(PvP_HomeRequest iRequest)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new PvPHomepagePacket(), (RootPacket iRootPacket) =>
        {
            PvPHomepageRes _res = iRootPacket.PvPHomepageRes;
            PvP_RemainChallengeCount = _res.remainCount;
            iRequest.HomeInfo = new HomeInfo { Rank = _res.rank, Score = _res.score };
            if (iRequest.ResponseAction != null)
            {
                iRequest.ResponseAction();
            }
        });
    }

    /// <summary>
    /// With no free challenge left a fight costs the arena's fixed price, given in oCost.
    /// </summary>
    public bool IsNeedBuyCountToStartFight(out int oCost)
    {
        oCost = GetOtherSettingValue(eOtherSettings.PVPChallengeMoney);
        return PvP_RemainChallengeCount <= 0;
    }

    public void Request_Challenge(Action<bool, int, RoleMain[]> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new PvPChallengePacket(), (RootPacket iRootPacket) =>
        {
            PvPChallengeRes _res = iRootPacket.PvPChallengeRes;
            if (_res.errorCode == 0)
            {
                PvP_RemainChallengeCount = _res.remainCount;
                m_fightToken = _res.token;
            }
            OnChallengeRes(_res.errorCode, _res.costList, _res.token, _res.opponentTeam, iCallBack);
        });
    }

    /// <summary>
    /// A challenge's reply (arena or Wu Dou): an error goes to the shared error handler and
    /// iCallBack is told it failed; otherwise the cost is paid and iCallBack gets the fight's token
    /// and the opponent's team.
    /// </summary>
    public static void OnChallengeRes(int iErrorCode, List<GetObjClass> iCostList, int iToken, List<RoleClass> iOpponentTeam, Action<bool, int, RoleMain[]> iCallBack)
    {
        if (iErrorCode != 0)
        {
            RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)iErrorCode);
            iCallBack(false, 0, null);
            return;
        }

        RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(iCostList));
        iCallBack(true, iToken, ToTeam(iOpponentTeam));
    }

    /// <summary>
    /// Sends the result of the fight started by the latest challenge.
    /// </summary>
    public void RequestChallengeScore(bool iIsWin, Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new PvPChallengeScorePacket { fightToken = m_fightToken, winLose = iIsWin ? 1 : 0 }, (RootPacket iRootPacket) =>
        {
            PvPChallengeScoreRes _res = iRootPacket.PvPChallengeScoreRes;
            if (_res.errorCode != 0)
            {
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
            }

            iCallBack();
        });
    }

    /// <summary>
    /// The score a won fight gives, from the arena settings.
    /// </summary>
    public long GetScore_Win()
    {
        return Singleton<SettingsModule>.Ins.GetSettingsData<PVPSetData>()[0].victoryScore;
    }

    /// <summary>
    /// The score a lost fight takes, from the arena settings.
    /// </summary>
    public long GetScore_Lose()
    {
        return Singleton<SettingsModule>.Ins.GetSettingsData<PVPSetData>()[0].failScore;
    }

    public void Request_BattleReport(Action<List<BattleReport>> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new PvPBattleReportPacket(), (RootPacket iRootPacket) =>
        {
            List<BattleReport> _reports = new List<BattleReport>();
            foreach (PvPReportClass _report in iRootPacket.PvPBattleReportRes.reportList)
            {
                _reports.Add(new BattleReport
                {
                    IsWin = _report.isWin,
                    Name = _report.iconClass.accNickName,
                    FightingPower = _report.fightingPower,
                    Time = Singleton<TimeModule>.Ins.GetTimeString_General(_report.time),
                    PlayerIcon = _report.iconClass
                });
            }

            iCallBack(_reports);
        });
    }

    /// <summary>
    /// A new arena rank or defence report. The broadcast carries nothing this module keeps: the
    /// caller raises the red dot, and the homepage reply brings the new rank on the next visit.
    /// </summary>
    public void OnReceiveBroadcast()
    {
    }

    public static RoleMain[] ToTeam(List<RoleClass> iRoles)
    {
        RoleMain[] _team = new RoleMain[iRoles.Count];
        for (int i = 0; i < iRoles.Count; i++)
        {
            _team[i] = RPSUtility.Convert.ToLvConstruct(iRoles[i]);
        }

        return _team;
    }

    static int GetOtherSettingValue(eOtherSettings iOtherSetting)
    {
        return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, (int)iOtherSetting).value;
    }
}
