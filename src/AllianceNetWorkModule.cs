/*
 * Keeps the client's alliance state and sends the alliance packets. Each Request_ method sends one
 * packet through NetWorkModule. Its reply callback copies the reply into the caller's request
 * object or into the module's own domain, member list and dot set, then runs the callback. The
 * domain exists only after a domain-info reply and is dropped on leaving or being kicked out, so
 * most replies update it only while it is set. Creating, quick joining, the other-systems query
 * and the domain reply pass through OnJoin, which pushes the alliance id and name into
 * AllianceModule. Item costs and gains from replies go through
 * RPSUtility.Logic.SetToDataModule_ReturnDiff before the callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.teldatia.game.protobuf;

/// <summary>
/// Alliance (guild) requests and the alliance data the views read: the alliance list and search,
/// applying, creating, quick joining and leaving, the domain (my alliance, board, badge, counts),
/// the lobby's members, recruiting, donating, bonus boxes, the mine pit, the rank boards and the
/// alliance broadcasts. A request object (the *Req classes) carries its reply's data and the
/// caller's ResponseAction, which runs after a successful reply. A reply with an error code goes to
/// the shared error handler and does not run ResponseAction.
/// </summary>
public class AllianceNetWorkModule : DataModuleBase
{
    #region Data

    /// <summary>
    /// An alliance as the list, the search and the domain show it.
    /// </summary>
    public class Alliance
    {
        /// <summary>
        /// Server id of the alliance; Request_Operate sends it as allianceSid, and OnJoin stores
        /// the domain's copy in AllianceModule.
        /// </summary>
        public int SID;
        public string Name;
        public string LeaderName;
        public int Lv;
        public int Members;
        public int MaxMembers;
        public string RecruitMessage;
        public int RecruitLv;
        public int RecruitCondition;
        public BadgeInfo Badge;
        bool m_isApplied;

        public static Alliance ToCreate(AllianceClass iAllianceClz)
        {
            // Copies the reply entry field by field; the badge is resolved from badgeID through
            // AllianceModule.SearchBadgeInfoBy rather than kept as an id.
            return new Alliance
            {
                SID = iAllianceClz.sid,
                Name = iAllianceClz.name,
                LeaderName = iAllianceClz.leaderName,
                Lv = iAllianceClz.lv,
                Members = iAllianceClz.members,
                MaxMembers = iAllianceClz.maxMembers,
                RecruitMessage = iAllianceClz.recruitMessage,
                RecruitLv = iAllianceClz.recruitLv,
                RecruitCondition = iAllianceClz.recruitCondition,
                Badge = Singleton<AllianceModule>.Ins.SearchBadgeInfoBy(iAllianceClz.badgeID),
                m_isApplied = iAllianceClz.isApplied,
            };
        }

        /// <summary>
        /// "members/max", for example "12/20".
        /// </summary>
        public string Counter_DivideMemberWithMax
        {
            get { return Members + "/" + MaxMembers; }
        }

        public bool IsFull()
        {
            // Uses >= so a count above the limit also reads as full; for example 20 of 20 is full,
            // and IsCanApply then returns false.
            return Members >= MaxMembers;
        }

        public bool IsHasBeenApply()
        {
            return m_isApplied;
        }

        /// <summary>
        /// Not applied yet, not full, recruiting and my level reaches its limit.
        /// </summary>
        public bool IsCanApply()
        {
            // All four checks must pass. For example, an alliance with RecruitLv 30 refuses a
            // level 29 player even when it has room, and a condition equal to BanRecruit refuses
            // everyone.
            return !m_isApplied && !IsFull() && RecruitCondition != (int)RecruitReq.eType.BanRecruit && Singleton<PlayerModule>.Ins.lv >= RecruitLv;
        }

        public void SetApplied(bool iIsApplied)
        {
            m_isApplied = iIsApplied;
        }
    }

    /// <summary>
    /// A member of my alliance.
    /// </summary>
    public class Member
    {
        public int PlayerID;
        public string Player_Name;
        public int Vocation;
        public string VocationName;
        public int DonateValue;
        public int Rank;
        public IconClass IconClz;

        /// <summary>
        /// The display name comes from the icon data's accNickName, not from a separate name field
        /// of the reply.
        /// </summary>
        public static Member ToCreate(AllianceMemberClass iMemberClz)
        {
            return new Member
            {
                PlayerID = iMemberClz.playerID,
                Player_Name = iMemberClz.iconClass.accNickName,
                Vocation = iMemberClz.vocation,
                VocationName = iMemberClz.vocationName,
                DonateValue = iMemberClz.donateValue,
                Rank = iMemberClz.rank,
                IconClz = iMemberClz.iconClass,
            };
        }

        /// <summary>
        /// My own entry of the member list; before the list is fetched, my name and icon only.
        /// </summary>
        public static Member ToMyData()
        {
            PlayerModule _player = Singleton<PlayerModule>.Ins;
            // Looks me up by player id in the module's member list, which the lobby reply fills
            // and leaving clears, so the result depends on whether Request_LobbyData has run.
            Member _me = Singleton<AllianceNetWorkModule>.Ins.m_lzt_Member.Find(iMember => iMember.PlayerID == _player.playerID);
            if (_me != null)
            {
                return _me;
            }

            // Fallback entry: vocation NullDataOnSetting marks me as not in the list, and the name
            // is empty when the player has no icon data.
            return new Member { PlayerID = _player.playerID, Player_Name = _player.iconClass != null ? _player.iconClass.accNickName : string.Empty, VocationName = string.Empty, IconClz = _player.iconClass, Vocation = RPS_Const.NullDataOnSetting };
        }

        public string ToVocation()
        {
            return VocationName;
        }
    }

    /// <summary>
    /// An alliance on the rank board.
    /// </summary>
    public class RankBoard
    {
        public string Name;
        public int Exp;
        public int Lv;
        public int Members;
        public int MaxMembers;
        public int Rank;
        public BadgeInfo Badge;

        public static RankBoard ToCreate(AllianceRankClass iRankClz)
        {
            return new RankBoard
            {
                Name = iRankClz.name,
                Exp = iRankClz.exp,
                Lv = iRankClz.lv,
                Members = iRankClz.members,
                MaxMembers = iRankClz.maxMembers,
                Rank = iRankClz.rank,
                Badge = Singleton<AllianceModule>.Ins.SearchBadgeInfoBy(iRankClz.badgeID),
            };
        }
    }

    /// <summary>
    /// The pit state of my alliance: how many mining attempts remain and which pit numbers are
    /// being mined.
    /// </summary>
    public class MinePit
    {
        public int RemainCount;
        List<int> m_lzt_MiningNumber = new List<int>();

        public void SetState(int iRemainCount, List<int> iMiningNumbers)
        {
            RemainCount = iRemainCount;
            // Copies the numbers into a new list so later changes to the reply's list do not alter
            // the stored state.
            m_lzt_MiningNumber = new List<int>(iMiningNumbers);
        }

        public bool IsMining(int iPitNumber)
        {
            // True when the number is among the mined pits of the last stored state; before any
            // state is stored the list is empty, and every pit reads as not mined.
            return m_lzt_MiningNumber.Contains(iPitNumber);
        }
    }

    /// <summary>
    /// One box from the box list reply; Request_OpenBonusBox sets IsOpened to true locally once the
    /// server accepts the open.
    /// </summary>
    public class BonusBox
    {
        public int BoxSid;
        public int BoxDataID;
        public string SenderName;
        public bool IsOpened;
    }

    /// <summary>
    /// My alliance's domain.
    /// </summary>
    public class Domain
    {
        public Alliance MyAlliance;
        public int AllianceLV;
        public int MyAllianceExp;
        public int MyAllianceRank;
        public BadgeInfo Badge;
        public string ContentTxt_Board;
        public int RemainCount_Donate;
        public int RemainCount_SendBox;
        public RecruitReq RecruitReq;
        /// <summary>
        /// Created with the domain, so MinePit is not null while a domain exists; SetMinePit writes
        /// into this instance.
        /// </summary>
        public MinePit MinePit = new MinePit();
        public bool IsCanEditBoard;

        public bool IsCanEditorBoard()
        {
            return IsCanEditBoard;
        }
    }

    /// <summary>
    /// The alliance dots shown in the domain: new lobby news, donations left, unopened boxes and
    /// mining left.
    /// </summary>
    public class RedDotParse
    {
        /// <summary>
        /// Lobby and Box are raised by broadcasts or merged in from views; Donate and Pit are
        /// recomputed from the domain by OnUpdateRedDotValue.
        /// </summary>
        public enum eType
        {
            Lobby,
            Donate,
            Box,
            Pit,
        }

        /// <summary>
        /// A set, so raising a dot twice keeps one entry, and closing a dot that is not set does
        /// nothing.
        /// </summary>
        HashSet<eType> m_set_RedDot = new HashSet<eType>();

        public RedDotParse Clone()
        {
            // Gives a view its own set, so the view can close dots without changing the module
            // until it hands the set back through OnAddRedDot.
            RedDotParse _clone = new RedDotParse();
            _clone.m_set_RedDot = new HashSet<eType>(m_set_RedDot);
            return _clone;
        }

        public void AddRedDot(eType ieType)
        {
            m_set_RedDot.Add(ieType);
        }

        public void CloseRedDot(eType ieType)
        {
            m_set_RedDot.Remove(ieType);
        }

        public bool IsRedDot(eType ieType)
        {
            return m_set_RedDot.Contains(ieType);
        }

        public bool IsExistRedDot()
        {
            return m_set_RedDot.Count > 0;
        }

        public void AddFrom(RedDotParse iRedDot)
        {
            // A union only adds: a dot closed in the other parse stays set here.
            m_set_RedDot.UnionWith(iRedDot.m_set_RedDot);
        }

        /// <summary>
        /// Sets the Donate and Pit dots from the domain's remaining counts.
        /// </summary>
        public void OnUpdateRedDotValue()
        {
            // Reads the module singleton's domain, not a field of this parse, so every clone
            // computes the same values; with no domain, the Donate and Pit dots keep their
            // previous state.
            Domain _domain = Singleton<AllianceNetWorkModule>.Ins.m_domain;
            if (_domain == null)
            {
                return;
            }

            // For example, 2 donations left turn the Donate dot on, and 0 left turn it off; the
            // Pit dot follows the mine pit's remaining count the same way.
            SetRedDot(eType.Donate, _domain.RemainCount_Donate > 0);
            SetRedDot(eType.Pit, _domain.MinePit.RemainCount > 0);
        }

        void SetRedDot(eType ieType, bool iIsOn)
        {
            if (iIsOn)
            {
                AddRedDot(ieType);
            }
            else
            {
                CloseRedDot(ieType);
            }
        }
    }

    #endregion

    #region Requests

    /// <summary>
    /// The recommended list (ToCommend) or a search by name (ToSearch); the list can be filtered to
    /// alliances that are not full.
    /// </summary>
    public class CheckListReq
    {
        public Action ResponseAction;
        public string Keyword;
        bool m_isNoneFullMemberFilter;
        /// <summary>
        /// Null until the reply arrives; SetLzt_Alliance stores the full, unfiltered list.
        /// </summary>
        List<Alliance> m_lzt_Alliance;

        public static CheckListReq ToCommend(bool iIsNoneFullMember)
        {
            // The recommended list sends an empty keyword; the not-full filter is not sent and
            // applies only when the list is read.
            return new CheckListReq { Keyword = string.Empty, m_isNoneFullMemberFilter = iIsNoneFullMember };
        }

        public static CheckListReq ToSearch(string iKeyword, bool iIsNoneFullMember)
        {
            return new CheckListReq { Keyword = iKeyword, m_isNoneFullMemberFilter = iIsNoneFullMember };
        }

        public bool IsNoneFullMemberFilter()
        {
            return m_isNoneFullMemberFilter;
        }

        /// <summary>
        /// Null before the reply. With iIsNoneFullMember only alliances that are not full.
        /// </summary>
        public List<Alliance> GetLzt_Alliance(bool iIsNoneFullMember)
        {
            // Reading also stores the filter choice, so IsNoneFullMemberFilter reports the filter
            // last used to read.
            m_isNoneFullMemberFilter = iIsNoneFullMember;
            if (m_lzt_Alliance == null)
            {
                return null;
            }

            // FindAll returns a new list of alliances that are not full; the unfiltered branch
            // returns the stored list itself, so changes to it alter the request's data.
            return iIsNoneFullMember ? m_lzt_Alliance.FindAll(iAlliance => !iAlliance.IsFull()) : m_lzt_Alliance;
        }

        public void SetLzt_Alliance(List<Alliance> iAlliances)
        {
            m_lzt_Alliance = iAlliances;
        }
    }

    /// <summary>
    /// Applying to an alliance or cancelling the application.
    /// </summary>
    public class OperateReq
    {
        public Action ResponseAction;
        /// <summary>
        /// The same Alliance object the list shows; a successful reply changes its applied flag, so
        /// the list entry updates without a refetch.
        /// </summary>
        public Alliance Alliance;
        public bool IsApply;

        public static OperateReq ToApply(Alliance iAlliance)
        {
            return new OperateReq { Alliance = iAlliance, IsApply = true };
        }

        public static OperateReq ToCancel(Alliance iAlliance)
        {
            return new OperateReq { Alliance = iAlliance, IsApply = false };
        }
    }

    public class RecruitReq
    {
        /// <summary>
        /// The values are cast to int and sent as recruitCondition, and they are compared with
        /// Alliance.RecruitCondition, so AutoExamine is 0, Examine 1 and BanRecruit 2, and
        /// reordering them changes what is sent.
        /// </summary>
        public enum eType
        {
            AutoExamine,
            Examine,
            BanRecruit,
        }

        public Action ResponseAction;
        public eType euType;
        public int LimitLv;

        public RecruitReq(eType ieType, int iLimitLv)
        {
            euType = ieType;
            LimitLv = iLimitLv;
        }
    }

    public class DonateReq
    {
        public Action ResponseAction;
        /// <summary>
        /// Runs with the reply's error code in place of the shared error handler; when it is null,
        /// an error reply ends with no callback at all.
        /// </summary>
        public Action<int> ErrorResAction;
        public int DonateID;

        public DonateReq(int iDonateID)
        {
            DonateID = iDonateID;
        }
    }

    /// <summary>
    /// A new badge (ToBadgeReq) or a new announcement board text (ToBoardReq).
    /// </summary>
    public class EditReq
    {
        public Action ResponseAction;
        public BadgeInfo Badge;
        public string BoardContent;

        /// <summary>
        /// Leaves BoardContent null, which makes IsEditAnnounceBoard false and sends the badge's
        /// SettingID as badgeID.
        /// </summary>
        public static EditReq ToBadgeReq(BadgeInfo iBadge)
        {
            return new EditReq { Badge = iBadge };
        }

        public static EditReq ToBoardReq(string iContent)
        {
            return new EditReq { BoardContent = iContent };
        }

        public bool IsEditAnnounceBoard()
        {
            // Only null decides: an empty board text still counts as a board edit and is sent with
            // badgeID 0.
            return BoardContent != null;
        }
    }

    public class MiningPitReq
    {
        public Action ResponseAction;
        public int PitNumber;

        public static MiningPitReq ToMining(int iPitNumber)
        {
            return new MiningPitReq { PitNumber = iPitNumber };
        }
    }

    public class BonusBoxReq
    {
        public Action ResponseAction;
        /// <summary>
        /// Reused across requests; each reply clears it before adding the new boxes.
        /// </summary>
        public List<BonusBox> Lzt_RewardBox = new List<BonusBox>();
    }

    /// <summary>
    /// The alliance rank board (eRank.Alliance) or my alliance's contribution board
    /// (eRank.Member); each list is kept once fetched.
    /// </summary>
    public class RankBoardReq
    {
        /// <summary>
        /// Sent as rankType by casting, so Member is 0 and Alliance is 1.
        /// </summary>
        public enum eRank
        {
            Member,
            Alliance,
        }

        public Action ResponseAction;
        /// <summary>
        /// Defaults to the alliance board. The lists are kept per state, so switching with SetState
        /// shows a list fetched earlier without a new request.
        /// </summary>
        eRank m_eRank = eRank.Alliance;
        List<Member> m_lzt_Member;
        List<RankBoard> m_lzt_RankBoard;
        RankBoard m_myAlliance;

        public static RankBoardReq ToDefault()
        {
            return new RankBoardReq();
        }

        public void SetState(eRank ieRank)
        {
            m_eRank = ieRank;
        }

        public eRank State
        {
            get { return m_eRank; }
        }

        public bool IsMemberLztReq()
        {
            return m_eRank == eRank.Member;
        }

        /// <summary>
        /// The list of the current state, null before it is fetched.
        /// </summary>
        public IList GetLzt_AllianceOrMember()
        {
            // Returned as a non-generic IList so one view can bind either list; callers cast
            // entries to Member or RankBoard according to State.
            return IsMemberLztReq() ? (IList)m_lzt_Member : m_lzt_RankBoard;
        }

        public RankBoard GetMyAlliance()
        {
            return m_myAlliance;
        }

        public void SetLzt_Member(List<Member> iMembers)
        {
            m_lzt_Member = iMembers;
        }

        public void SetLzt_RankBoard(List<RankBoard> iRankBoards, RankBoard iMyAlliance)
        {
            m_lzt_RankBoard = iRankBoards;
            m_myAlliance = iMyAlliance;
        }

        public void ToClear()
        {
            // Drops both lists, my alliance entry and the callback, so the next read returns null
            // until the list is fetched again.
            m_lzt_Member = null;
            m_lzt_RankBoard = null;
            m_myAlliance = null;
            ResponseAction = null;
        }
    }

    #endregion

    /// <summary>
    /// Null until the first domain reply and again after leaving or being kicked out; replies that
    /// update the domain skip it while it is null.
    /// </summary>
    Domain m_domain;
    /// <summary>
    /// A lobby reply replaces this list with a new one, and leaving clears it in place. A caller
    /// holding the old reference sees it emptied on exit but not refreshed by a later lobby reply.
    /// </summary>
    List<Member> m_lzt_Member = new List<Member>();
    /// <summary>
    /// The module's own dots; views get clones through GetRedDotParse and merge them back through
    /// OnAddRedDot.
    /// </summary>
    RedDotParse m_redDot = new RedDotParse();

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    #region Join

    public void Request_CheckList(CheckListReq iReq)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new AllianceListPacket { keyword = iReq.Keyword }, (RootPacket iRootPacket) =>
        {
            // Converts every entry of the reply's list and stores it unfiltered on the request
            // before the callback; filtering happens when the view reads the list.
            iReq.SetLzt_Alliance(iRootPacket.AllianceListRes.allianceList.ConvertAll(Alliance.ToCreate));
            Respond(iReq.ResponseAction);
        });
    }

    public void Request_Operate(OperateReq iReq)
    {
        // actionType 0 applies and 1 cancels, chosen from IsApply.
        AllianceApplyPacket _packet = new AllianceApplyPacket { allianceSid = iReq.Alliance.SID, actionType = iReq.IsApply ? 0 : 1 };
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRootPacket) =>
        {
            if (IsError(iRootPacket.AllianceApplyRes.errorCode))
            {
                return;
            }

            // Changes the flag only after a reply without error, so a failed apply leaves the
            // entry able to apply.
            iReq.Alliance.SetApplied(iReq.IsApply);
            Respond(iReq.ResponseAction);
        });
    }

    /// <summary>
    /// iCallBack is told whether the server put me in an alliance.
    /// </summary>
    public void Request_QuicklyApply(Action<bool> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new AllianceQuickJoinPacket(), (RootPacket iRootPacket) =>
        {
            AllianceQuickJoinRes _res = iRootPacket.AllianceQuickJoinRes;
            // Handles the error itself instead of through IsError, so the loading-view call in
            // IsError is skipped. The callback runs on both outcomes and gets true only for code
            // 0.
            if (_res.errorCode == 0)
            {
                OnJoin(_res.allianceSid, _res.allianceName);
            }
            else
            {
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
            }

            iCallBack(_res.errorCode == 0);
        });
    }

    public void Request_CreateAlliance(string iName, BadgeInfo iBadge, Action<bool> iCallBack)
    {
        // iBadge must not be null, because its SettingID is read while the packet is built.
        AllianceCreatePacket _packet = new AllianceCreatePacket { name = iName, badgeID = iBadge.SettingID };
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRootPacket) =>
        {
            AllianceCreateRes _res = iRootPacket.AllianceCreateRes;
            if (_res.errorCode == 0)
            {
                // Applies the creation cost to the data modules first, then records the join under
                // the requested name; no name is read from the reply.
                RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(_res.costList));
                OnJoin(_res.allianceSid, iName);
                // Set after OnJoin, so AllianceModule holds the new badge by the time iCallBack
                // runs.
                Singleton<AllianceModule>.Ins.Badge = iBadge;
            }
            else
            {
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
            }

            iCallBack(_res.errorCode == 0);
        });
    }

    public void Request_ExitAlliance(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new AllianceExitPacket(), (RootPacket iRootPacket) =>
        {
            if (IsError(iRootPacket.AllianceExitRes.errorCode))
            {
                return;
            }

            // Runs only after a successful exit: it drops the domain, empties the member list in
            // place and starts a fresh dot set, so no dot from the old alliance survives.
            m_domain = null;
            m_lzt_Member.Clear();
            m_redDot = new RedDotParse();
            iCallBack();
        });
    }

    void OnJoin(int iAllianceSid, string iAllianceName)
    {
        // The id and name are stored before ToJoinAlliance runs, so that call already sees the new
        // alliance.
        Singleton<AllianceModule>.Ins.AllianceSID = iAllianceSid;
        Singleton<AllianceModule>.Ins.AllianceName = iAllianceName;
        Singleton<AllianceModule>.Ins.ToJoinAlliance();
    }

    /// <summary>
    /// My alliance's name and badge for the other systems (the account view).
    /// </summary>
    public void RequestAllianceDataToOtherSysPacket(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new AllianceDataToOtherSysPacket(), (RootPacket iRootPacket) =>
        {
            AllianceDataToOtherSysRes _res = iRootPacket.AllianceDataToOtherSysRes;
            if (_res.errorCode == 0 && _res.sid > 0)
            {
                OnJoin(_res.sid, _res.name);
                Singleton<AllianceModule>.Ins.Badge = Singleton<AllianceModule>.Ins.SearchBadgeInfoBy(_res.icon);
            }
            else
            {
                Singleton<AllianceModule>.Ins.ToExitAlliance();
            }

            iCallBack();
        });
    }

    #endregion

    #region Domain

    public void Request_DomainInfo(bool iIsEnterFromHomepage, Action<Domain> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new AllianceDomainPacket { isEnterFromHomepage = iIsEnterFromHomepage }, (RootPacket iRootPacket) =>
        {
            AllianceDomainRes _res = iRootPacket.AllianceDomainRes;
            // AllianceLV and the badge come from myAlliance. RecruitReq is rebuilt from the
            // recruit fields, so the recruit settings start from the server's values.
            Domain _domain = new Domain
            {
                MyAlliance = Alliance.ToCreate(_res.myAlliance),
                AllianceLV = _res.myAlliance.lv,
                MyAllianceExp = _res.exp,
                MyAllianceRank = _res.rank,
                Badge = Singleton<AllianceModule>.Ins.SearchBadgeInfoBy(_res.myAlliance.badgeID),
                ContentTxt_Board = _res.boardContent,
                RemainCount_Donate = _res.remainDonateCount,
                RemainCount_SendBox = _res.remainSendBoxCount,
                RecruitReq = new RecruitReq((RecruitReq.eType)_res.myAlliance.recruitCondition, _res.myAlliance.recruitLv),
                IsCanEditBoard = _res.isCanEditBoard,
            };
            // The pit state is copied into the new domain's MinePit before the new domain replaces
            // the old one.
            _domain.MinePit.SetState(_res.remainMiningCount, _res.miningPitList);
            m_domain = _domain;

            OnJoin(_domain.MyAlliance.SID, _domain.MyAlliance.Name);
            Singleton<AllianceModule>.Ins.Badge = _domain.Badge;
            // Must follow the assignment to m_domain above. OnUpdateRedDotValue reads the module's
            // domain, so calling it earlier would compute the Donate and Pit dots from the old
            // domain, or skip them when none existed.
            m_redDot.OnUpdateRedDotValue();
            iCallBack(_domain);
        });
    }

    /// <summary>
    /// Refreshes my alliance and its member list into the domain.
    /// </summary>
    public void Request_LobbyData(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new AllianceLobbyPacket(), (RootPacket iRootPacket) =>
        {
            AllianceLobbyRes _res = iRootPacket.AllianceLobbyRes;
            // The member list is replaced even when there is no domain, so GetLzt_Member and
            // ToMyData work before the domain is fetched.
            m_lzt_Member = _res.memberList.ConvertAll(Member.ToCreate);
            if (m_domain != null)
            {
                // A new Alliance object replaces the old one, so a view holding the previous
                // MyAlliance keeps the old values.
                m_domain.MyAlliance = Alliance.ToCreate(_res.myAlliance);
                m_domain.AllianceLV = _res.myAlliance.lv;
            }

            iCallBack();
        });
    }

    public List<Member> GetLzt_Member()
    {
        return m_lzt_Member;
    }

    /// <summary>
    /// My vocation in the member list; RPS_Const.NullDataOnSetting when I am not in it.
    /// </summary>
    public int GetMyCurrentVocation()
    {
        // Goes through ToMyData, so it reads the lobby member list; until Request_LobbyData has
        // filled it, the result is the fallback vocation.
        return Member.ToMyData().Vocation;
    }

    public void Request_RecruitSetting(RecruitReq iReq)
    {
        AllianceRecruitPacket _packet = new AllianceRecruitPacket { recruitCondition = (int)iReq.euType, recruitLv = iReq.LimitLv };
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRootPacket) =>
        {
            if (IsError(iRootPacket.AllianceRecruitRes.errorCode))
            {
                return;
            }

            if (m_domain != null)
            {
                // Stores the request object itself as the domain's RecruitReq and mirrors its type
                // and level into MyAlliance, so IsCanApply on my own alliance follows the new
                // settings.
                m_domain.RecruitReq = iReq;
                m_domain.MyAlliance.RecruitCondition = (int)iReq.euType;
                m_domain.MyAlliance.RecruitLv = iReq.LimitLv;
            }

            Respond(iReq.ResponseAction);
        });
    }

    public void Request_EditInfo(EditReq iReq)
    {
        // A board edit sends badgeID 0, and a badge edit sends boardContent null; each EditReq
        // factory sets only one of the two.
        AllianceEditPacket _packet = new AllianceEditPacket { badgeID = iReq.Badge != null ? iReq.Badge.SettingID : 0, boardContent = iReq.BoardContent };
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRootPacket) =>
        {
            if (IsError(iRootPacket.AllianceEditRes.errorCode))
            {
                return;
            }

            if (m_domain != null)
            {
                // IsEditAnnounceBoard picks the field to update. A badge edit also pushes the
                // badge to MyAlliance and AllianceModule, while a board edit leaves the badge as
                // it was.
                if (iReq.IsEditAnnounceBoard())
                {
                    m_domain.ContentTxt_Board = iReq.BoardContent;
                }
                else
                {
                    m_domain.Badge = iReq.Badge;
                    m_domain.MyAlliance.Badge = iReq.Badge;
                    Singleton<AllianceModule>.Ins.Badge = iReq.Badge;
                }
            }

            Respond(iReq.ResponseAction);
        });
    }

    /// <summary>
    /// An error code runs ErrorResAction with it instead of the shared error handler.
    /// </summary>
    public void Request_Donate(DonateReq iReq)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new AllianceDonatePacket { donateID = iReq.DonateID }, (RootPacket iRootPacket) =>
        {
            AllianceDonateRes _res = iRootPacket.AllianceDonateRes;
            // Any nonzero code returns before costs or gains are applied; IsError is not used, so
            // neither the loading-view call nor the shared error handler runs.
            if (_res.errorCode != 0)
            {
                if (iReq.ErrorResAction != null)
                {
                    iReq.ErrorResAction(_res.errorCode);
                }

                return;
            }

            // The cost is applied before the gain; only the gain's difference is kept and shown in
            // the congratulation frame.
            RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(_res.costList));
            GetObjClass _gain = RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(_res.getList));
            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(_gain, false);
            if (m_domain != null)
            {
                m_domain.RemainCount_Donate = _res.remainDonateCount;
                m_domain.MyAllianceExp = _res.exp;
                // The level is derived from the new exp through AllianceModule rather than read
                // from the reply.
                m_domain.AllianceLV = Singleton<AllianceModule>.Ins.GetAllianceLvBy(_res.exp);
            }

            Respond(iReq.ResponseAction);
        });
    }

    #endregion

    #region Bonus box

    public void Request_CheckList_BonusBox(BonusBoxReq iReq)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new AllianceBoxListPacket(), (RootPacket iRootPacket) =>
        {
            // Clearing first lets the same BonusBoxReq be sent again without duplicating boxes.
            iReq.Lzt_RewardBox.Clear();
            foreach (AllianceBoxClass _box in iRootPacket.AllianceBoxListRes.boxList)
            {
                iReq.Lzt_RewardBox.Add(new BonusBox { BoxSid = _box.boxSid, BoxDataID = _box.boxDataID, SenderName = _box.senderName, IsOpened = _box.isOpened });
            }

            Respond(iReq.ResponseAction);
        });
    }

    /// <summary>
    /// iCallBack gets what the box gave (already in the data modules).
    /// </summary>
    public void Request_OpenBonusBox(BonusBox iBox, Action<List<GetObjClass>> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new AllianceBoxOpenPacket { boxSid = iBox.BoxSid }, (RootPacket iRootPacket) =>
        {
            AllianceBoxOpenRes _res = iRootPacket.AllianceBoxOpenRes;
            if (IsError(_res.errorCode))
            {
                return;
            }

            // Marks the caller's box opened only on success, so the list view can update that
            // entry in place.
            iBox.IsOpened = true;
            GetObjClass _gain = RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(_res.getList));
            // The gains are merged into one GetObjClass and handed over as a one-element list.
            iCallBack(new List<GetObjClass> { _gain });
        });
    }

    public void Request_SendBonusBox(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new AllianceBoxSendPacket(), (RootPacket iRootPacket) =>
        {
            AllianceBoxSendRes _res = iRootPacket.AllianceBoxSendRes;
            if (IsError(_res.errorCode))
            {
                return;
            }

            // Only the cost of sending is applied to the data modules before the callback.
            RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(_res.costList));
            iCallBack();
        });
    }

    #endregion

    #region Mine pit

    public void Request_EnterMinePit(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new AlliancePitPacket(), (RootPacket iRootPacket) =>
        {
            // The pit reply is stored only into an existing domain; without one, the callback
            // still runs and nothing is kept.
            SetMinePit(iRootPacket.AlliancePitRes.remainMiningCount, iRootPacket.AlliancePitRes.miningPitList);
            iCallBack();
        });
    }

    public void Request_OperatePit(MiningPitReq iReq)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new AllianceMiningPacket { pitNumber = iReq.PitNumber }, (RootPacket iRootPacket) =>
        {
            AllianceMiningRes _res = iRootPacket.AllianceMiningRes;
            if (IsError(_res.errorCode))
            {
                return;
            }

            // Mining gains go to the data modules before the pit state is refreshed from the same
            // reply.
            RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(_res.getList));
            SetMinePit(_res.remainMiningCount, _res.miningPitList);
            Respond(iReq.ResponseAction);
        });
    }

    /// <summary>
    /// Invites the members to mine; the pit state comes back.
    /// </summary>
    public void Request_PitInvition(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new AlliancePitInvitePacket(), (RootPacket iRootPacket) =>
        {
            AlliancePitInviteRes _res = iRootPacket.AlliancePitInviteRes;
            if (IsError(_res.errorCode))
            {
                return;
            }

            SetMinePit(_res.remainMiningCount, _res.miningPitList);
            iCallBack();
        });
    }

    void SetMinePit(int iRemainCount, List<int> iMiningNumbers)
    {
        // Without a domain the state is dropped, since MinePit lives inside the domain.
        if (m_domain != null)
        {
            m_domain.MinePit.SetState(iRemainCount, iMiningNumbers);
        }
    }

    #endregion

    #region Rank

    public void Request_RankBoard(RankBoardReq iReq)
    {
        // The board type is taken from State when the packet is sent.
        Singleton<NetWorkModule>.Ins.SendPacket(new AllianceRankPacket { rankType = (int)iReq.State }, (RootPacket iRootPacket) =>
        {
            AllianceRankRes _res = iRootPacket.AllianceRankRes;
            // The reply is routed by the request's state when the reply arrives, so State must not
            // change while the request is outstanding, or the list lands in the other slot.
            if (iReq.IsMemberLztReq())
            {
                iReq.SetLzt_Member(_res.memberList.ConvertAll(Member.ToCreate));
            }
            else
            {
                // My alliance's entry is optional; a reply without it stores null for
                // GetMyAlliance.
                iReq.SetLzt_RankBoard(_res.rankList.ConvertAll(RankBoard.ToCreate), _res.myAlliance != null ? RankBoard.ToCreate(_res.myAlliance) : null);
            }

            Respond(iReq.ResponseAction);
        });
    }

    #endregion

    #region Red dot and broadcast

    /// <summary>
    /// A copy of the module's dots for a view.
    /// </summary>
    public RedDotParse GetRedDotParse()
    {
        // Recomputes the Donate and Pit dots from the current domain before copying, so the copy
        // reflects the latest counts.
        m_redDot.OnUpdateRedDotValue();
        return m_redDot.Clone();
    }

    /// <summary>
    /// Keeps a view's dots in the module beyond the view.
    /// </summary>
    public void OnAddRedDot(RedDotParse iRedDot)
    {
        m_redDot.AddFrom(iRedDot);
    }

    /// <summary>
    /// The broadcast type is an AllianceModule.eState: joining or being kicked out changes the
    /// alliance state; a mine invitation or a new box raises its dot.
    /// </summary>
    public AllianceModule.eState OnReceiveAllianceBC(int iType)
    {
        // Values other than the four handled states fall through the switch and are returned
        // unchanged.
        AllianceModule.eState _eState = (AllianceModule.eState)iType;
        switch (_eState)
        {
            case AllianceModule.eState.Join:
                Singleton<AllianceModule>.Ins.ToJoinAlliance();
                break;
            case AllianceModule.eState.BeKickOut:
                Singleton<AllianceModule>.Ins.ToExitAlliance();
                // Resets the same local state as a successful Request_ExitAlliance, and also tells
                // AllianceModule to leave.
                m_domain = null;
                m_lzt_Member.Clear();
                m_redDot = new RedDotParse();
                break;
            case AllianceModule.eState.InviteMine:
                // A mine invitation raises the Lobby dot, not the Pit dot; the Pit dot follows
                // only the remaining mining count.
                m_redDot.AddRedDot(RedDotParse.eType.Lobby);
                break;
            case AllianceModule.eState.HaveBox:
                m_redDot.AddRedDot(RedDotParse.eType.Box);
                break;
        }

        return _eState;
    }

    #endregion

    static void Respond(Action iResponseAction)
    {
        // Every request factory leaves ResponseAction null unless the caller sets it, so the null
        // check lets callers skip the callback.
        if (iResponseAction != null)
        {
            iResponseAction();
        }
    }

    static bool IsError(int iErrorCode)
    {
        // Code 0 is success. Any other code calls LoadingViewModule.Loading(false, false) and then
        // the shared error handler, and the caller returns without running its callback.
        if (iErrorCode == 0)
        {
            return false;
        }

        Singleton<LoadingViewModule>.Ins.Loading(false, false);
        RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)iErrorCode);
        return true;
    }
}
