using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;

/// <summary>
/// Wu Dou (ranked duel) requests: the homepage (my rank, last week's legends, the top players and
/// today's counts), the players to challenge, a challenge and its result, the defence reports and a
/// report's detail. The ranks and lists are kept here for the Wu Dou views; costs and rewards go to
/// the data modules.
/// </summary>
public class WuDouPvPNetWorkModule : DataModuleBase
{
    public class ChallengePlayer
    {
        public int PlayerID;
        public bool IsNPC;
        public string Name;
        public int Rank;
        public int FightingPower;
    }

    public class LastWeekRank
    {
        public string Name;
        public string Server;
        public int Rank;
        public int FightingPower;
        public RoleMain[] Team;
    }

    public class BattleReport
    {
        public enum eDetailType
        {
            BaseInfo,
            BattleNumerical
        }

        public int ReportID;
        public bool IsWin;
        public string Name;
        public int FightingPower;
        /// <summary>
        /// When the fight was, as text.
        /// </summary>
        public string Time;
        public IconClass PlayerIcon;
        public int Rank_Previously;
        public int Rank_New;

        /// <summary>
        /// Which detail Request_ReportDetail fetches; the detail arrives in OpponentTeam and
        /// Lzt_Numerical.
        /// </summary>
        public eDetailType DetailType;
        public RoleMain[] OpponentTeam;
        public List<int> Lzt_Numerical = new List<int>();

        public void SetBaseInfoType()
        {
            DetailType = eDetailType.BaseInfo;
        }

        public void SetBattleNumerical()
        {
            DetailType = eDetailType.BattleNumerical;
        }
    }

    List<ChallengePlayer> m_lzt_ChallengePlayer = new List<ChallengePlayer>();
    List<ChallengePlayer> m_lzt_TopPlayer = new List<ChallengePlayer>();
    List<LastWeekRank> m_lzt_LastWeekRank = new List<LastWeekRank>();

    int m_remainChallengeCount;
    int m_haveBoughtChallengeCount;
    int m_buyChallengeCost;

    int m_fightToken;
    bool m_isChallengeNPC;
    int m_rankBeforeFight;
    int m_rankAtLastList;

    public int MyCurrentRank { get; private set; }

    /// <summary>
    /// My rank when the challenge list was last opened.
    /// </summary>
    public int MyLastEnterRank { get; private set; }

    /// <summary>
    /// The reward of the latest fight against an NPC.
    /// </summary>
    public GetObjClass Lzt_NPCReward { get; private set; }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    public void Request_WuDouHomepage(Action iCallBack)
    {
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<NetWorkModule>.Ins.SendPacket(new WuDouHomepagePacket(), (RootPacket iRootPacket) =>
        {
            WuDouHomepageRes _res = iRootPacket.WuDouHomepageRes;
            Singleton<LoadingViewModule>.Ins.Loading(false, false);

            MyCurrentRank = _res.myRank;
            m_remainChallengeCount = _res.remainCount;
            m_haveBoughtChallengeCount = _res.buyCount;
            m_buyChallengeCost = _res.buyCost;

            m_lzt_TopPlayer = ToChallengePlayers(_res.topPlayerList);
            m_lzt_LastWeekRank.Clear();
            foreach (WuDouPlayerClass _player in _res.lastWeekRankList)
            {
                m_lzt_LastWeekRank.Add(new LastWeekRank
                {
                    Name = _player.iconClass.accNickName,
                    Server = _player.serverName,
                    Rank = _player.rank,
                    FightingPower = _player.fightingPower,
                    Team = PvPNetWorkModule.ToTeam(_player.team)
                });
            }

            iCallBack();
        });
    }

    public void Request_WuDouPlayerList(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new WuDouPlayerListPacket(), (RootPacket iRootPacket) =>
        {
            WuDouPlayerListRes _res = iRootPacket.WuDouPlayerListRes;
            // Against the rank the list showed last time, not the homepage's or a fight's: a drop
            // while away is shown on the next visit.
            MyLastEnterRank = m_rankAtLastList;
            MyCurrentRank = m_rankAtLastList = _res.myRank;
            m_lzt_ChallengePlayer = ToChallengePlayers(_res.challengeList);
            iCallBack();
        });
    }

    public List<ChallengePlayer> GetLzt_ChallengePlayer()
    {
        return m_lzt_ChallengePlayer;
    }

    public List<ChallengePlayer> GetLzt_TopPlayer()
    {
        return m_lzt_TopPlayer;
    }

    public List<LastWeekRank> GetLzt_LastWeekRank()
    {
        return m_lzt_LastWeekRank;
    }

    public int GetCount_HaveBoughtChallenge()
    {
        return m_haveBoughtChallengeCount;
    }

    /// <summary>
    /// True when my rank number grew (others beat me) since the challenge list was last opened.
    /// </summary>
    public bool IsRankDown()
    {
        return MyLastEnterRank > 0 && MyCurrentRank > MyLastEnterRank;
    }

    /// <summary>
    /// With no challenge left a fight costs the price the homepage reported, given in oCost.
    /// </summary>
    public bool IsNeedBuyCountToStartFight(out int oCost)
    {
        oCost = m_buyChallengeCost;
        return m_remainChallengeCount <= 0;
    }

    public void Request_Challenge(ChallengePlayer iPlayer, Action<bool, int, RoleMain[]> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new WuDouChallengePacket { targetPlayerID = iPlayer.PlayerID, targetRank = iPlayer.Rank }, (RootPacket iRootPacket) =>
        {
            WuDouChallengeRes _res = iRootPacket.WuDouChallengeRes;
            if (_res.errorCode == 0)
            {
                m_remainChallengeCount = _res.remainCount;
                m_fightToken = _res.token;
                m_isChallengeNPC = iPlayer.IsNPC;
            }
            PvPNetWorkModule.OnChallengeRes(_res.errorCode, _res.costList, _res.token, _res.opponentTeam, iCallBack);
        });
    }

    /// <summary>
    /// Sends the result of the fight started by the latest challenge; iCallBack is told whether
    /// the server answered with an error.
    /// </summary>
    public void Send_WuDouResult(bool iIsWin, Action<bool> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new WuDouResultPacket { fightToken = m_fightToken, winLose = iIsWin ? 1 : 0 }, (RootPacket iRootPacket) =>
        {
            WuDouResultRes _res = iRootPacket.WuDouResultRes;
            bool _isError = _res.errorCode != 0;
            if (_isError)
            {
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
            }
            else
            {
                m_rankBeforeFight = MyCurrentRank;
                MyCurrentRank = _res.myRank;
                Lzt_NPCReward = RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(_res.rewardList));
            }

            iCallBack(_isError);
        });
    }

    public bool IsChallengeNPC()
    {
        return m_isChallengeNPC;
    }

    /// <summary>
    /// How many places the latest fight moved me up (negative when down).
    /// </summary>
    public long GetRankDiff()
    {
        return m_rankBeforeFight - MyCurrentRank;
    }

    public void Request_BattleReport(Action<List<BattleReport>> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new WuDouBattleReportPacket(), (RootPacket iRootPacket) =>
        {
            List<BattleReport> _reports = new List<BattleReport>();
            foreach (WuDouReportClass _report in iRootPacket.WuDouBattleReportRes.reportList)
            {
                _reports.Add(new BattleReport
                {
                    ReportID = _report.reportID,
                    IsWin = _report.isWin,
                    Name = _report.iconClass.accNickName,
                    FightingPower = _report.fightingPower,
                    Time = Singleton<TimeModule>.Ins.GetTimeString_General(_report.time),
                    PlayerIcon = _report.iconClass,
                    Rank_Previously = _report.rankPreviously,
                    Rank_New = _report.rankNew
                });
            }

            iCallBack(_reports);
        });
    }

    /// <summary>
    /// Fetches the detail the report's DetailType names into the report.
    /// </summary>
    public void Request_ReportDetail(BattleReport iReport)
    {
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<NetWorkModule>.Ins.SendPacket(new WuDouReportDetailPacket { reportID = iReport.ReportID, detailType = (int)iReport.DetailType }, (RootPacket iRootPacket) =>
        {
            WuDouReportDetailRes _res = iRootPacket.WuDouReportDetailRes;
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
            iReport.OpponentTeam = PvPNetWorkModule.ToTeam(_res.opponentTeam);
            iReport.Lzt_Numerical = _res.numericalList;
        });
    }

    /// <summary>
    /// Tells the server the defence team's new fighting power.
    /// </summary>
    public void OnUpdateTeamPower()
    {
        WuDouTeamPowerPacket _packet = new WuDouTeamPowerPacket { fightingPower = Singleton<TeamModule>.Ins.GetFightPowerBy(TeamType.WuDouPVP) };
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRootPacket) => { });
    }

    /// <summary>
    /// My Wu Dou rank changed on the server. The broadcast carries nothing this module keeps: the
    /// caller raises the red dot, and the next player list brings the new rank.
    /// </summary>
    public void OnReceiveBroadcast()
    {
    }

    static List<ChallengePlayer> ToChallengePlayers(List<WuDouPlayerClass> iPlayers)
    {
        List<ChallengePlayer> _players = new List<ChallengePlayer>();
        foreach (WuDouPlayerClass _player in iPlayers)
        {
            _players.Add(new ChallengePlayer
            {
                PlayerID = _player.playerID,
                IsNPC = _player.isNPC,
                Name = _player.iconClass.accNickName,
                Rank = _player.rank,
                FightingPower = _player.fightingPower
            });
        }

        return _players;
    }
}
