/*
 * Holds the world boss state from the server: boss group and index, challenge count, top score,
 * extra-buy item, activity, rank bonuses and friend list. Settings rows are looked up on demand
 * from m_bossGroupID and m_bossIndex, so the queries return null until a sync succeeds. The packet
 * methods update nowTimes and TopScore from their replies. Buff requests from friends queue up and
 * are shown one dialog at a time, each answer moving on to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// 世界王(國戰服魔王討伐)：保存伺服器給的魔王狀態、挑戰次數、世界王隊伍與好友支援，並送出世界王相關封包。
/// </summary>
public class WorldBossModule : DataModuleBase
{
    #region internal Class
    /// <summary>
    /// 魔王討伐的加強活動：符合性別、屬性與指定角色的隊員會加上菁英強化
    /// </summary>
    public class WorldBoss_WorldBossActivityMember
    {
        public EnemyTypeData EnemyType { get; private set; }
        public int SexType { get; private set; }
        public int AttributeType { get; private set; }
        /// <summary>-1 代表所有角色</summary>
        public List<int> RoleInfo_Restrain { get; private set; }

        public WorldBoss_WorldBossActivityMember(EnemyTypeData iEnemyType, int iSexType, int iAttributeType, List<int> iRoleInfo_Restrain)
        {
            EnemyType = iEnemyType;
            SexType = iSexType;
            AttributeType = iAttributeType;
            // Copies the list, so the activity does not change if the server's list is changed
            // later.
            RoleInfo_Restrain = new List<int>(iRoleInfo_Restrain);
        }
    }
    #endregion

    #region 狀態
    /// <summary>
    /// -1 until SetWorldBossInfo succeeds, so WorldBossGroupData and the lookups built on it return
    /// null before the first sync.
    /// </summary>
    private int m_bossGroupID = -1;
    /// <summary>
    /// Position of the current boss in the group's bossID array, not a boss ID.
    /// </summary>
    private int m_bossIndex;
    /// <summary>
    /// Role serial ID to rankID, rebuilt from the parallel lists on each successful sync.
    /// </summary>
    private Dictionary<int, int> m_actorRankID = new Dictionary<int, int>();
    private List<int> m_myTeam = new List<int>();
    /// <summary>
    /// Buff requests in arrival order. ShowBuffBroadcastView takes them from the front.
    /// </summary>
    private List<WorldBossBuffBroadcast> m_buffBroadcasts = new List<WorldBossBuffBroadcast>();

    /// <summary>工具或伺服器指定的魔王技能，依魔王在群組中的位置</summary>
    private Dictionary<int, SkillData> m_globalFightSkill = new Dictionary<int, SkillData>();
    private Dictionary<int, SkillVFXData> m_globalFightSkillVfx = new Dictionary<int, SkillVFXData>();

    public bool IsOpenGlobalFight { get; private set; }
    /// <summary>
    /// Overwritten by the info sync, a successful challenge start, a successful extra buy and the
    /// coliseum count reply.
    /// </summary>
    public int nowTimes { get; private set; }
    public int TopScore { get; private set; }
    public Item ExtraBuyNeedItem { get; private set; }
    public WorldBoss_WorldBossActivityMember WB_Activity { get; private set; }
    public List<WorldBossInvitedClass> FriendList { get; private set; }
    /// <summary>這次挑戰帶去支援的好友，沒有為 -1</summary>
    public int SupportFriendID { get; set; }
    #endregion

    public WorldBossModule()
    {
        FriendList = new List<WorldBossInvitedClass>();
        SupportFriendID = -1;
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    #region 查詢
    /// <summary>
    /// Read from settings on every access, not cached.
    /// </summary>
    public int maxTimes
    {
        get
        {
            return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(
                ExcelEnum.OtherSettingsData.otherSettingsID, (int)eOtherSettings.WorldBossMaxFightNum).value;
        }
    }

    public WorldBossGroupData WorldBossGroupData
    {
        get
        {
            if (m_bossGroupID < 0)
            {
                return null;
            }
            return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<WorldBossGroupData>(ExcelEnum.WorldBossGroupData.bossGroupID, m_bossGroupID);
        }
    }

    /// <summary>群組中目前要挑戰的魔王</summary>
    public WorldBossData WorldBossData
    {
        get
        {
            WorldBossGroupData _group = WorldBossGroupData;
            // A missing group, a missing bossID array or an index out of range gives null instead
            // of throwing.
            if (_group == null || _group.bossID == null || m_bossIndex < 0 || m_bossIndex >= _group.bossID.Length)
            {
                return null;
            }
            return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<WorldBossData>(ExcelEnum.WorldBossData.bossID, _group.bossID[m_bossIndex]);
        }
    }

    /// <summary>魔王戰技能：工具指定的優先，否則為目前魔王的 Buff 技能</summary>
    public SkillData GlobalFight_Skill
    {
        get
        {
            // A tool-set skill wins over the boss data, but only for the index it was set under.
            // An entry set for index 1 has no effect while m_bossIndex is 0.
            if (m_globalFightSkill.ContainsKey(m_bossIndex))
            {
                return m_globalFightSkill[m_bossIndex];
            }
            WorldBossData _boss = WorldBossData;
            return (_boss != null && _boss.bossBuff != null) ? _boss.bossBuff.buff : null;
        }
    }

    public SkillVFXData GlobalFight_SkillVfx
    {
        get
        {
            if (m_globalFightSkillVfx.ContainsKey(m_bossIndex))
            {
                return m_globalFightSkillVfx[m_bossIndex];
            }
            WorldBossData _boss = WorldBossData;
            return (_boss != null && _boss.bossBuff != null) ? _boss.bossBuff.buffVfx : null;
        }
    }

    public void SetSkillForoTool(int iBossIndex, SkillData iSkill)
    {
        // Replaces any earlier entry for that index. Nothing in this class removes entries.
        m_globalFightSkill[iBossIndex] = iSkill;
    }

    public void SetSkillVfxForoTool(int iBossIndex, SkillVFXData iSkillVfx)
    {
        m_globalFightSkillVfx[iBossIndex] = iSkillVfx;
    }

    /// <summary>在社群排行榜範圍內的角色才有戰報加成，其他回傳 null</summary>
    public WorldBossRankData GetActorRankData(int iRoleSerialID)
    {
        int _rankID;
        // Roles not in the rank map from the last sync get null.
        if (!m_actorRankID.TryGetValue(iRoleSerialID, out _rankID))
        {
            return null;
        }
        // Scans every WorldBossRankData row. A rankID with no row also gives null.
        return Singleton<SettingsModule>.Ins.GetSettingsData<WorldBossRankData>().Find(x => x.rankID == _rankID);
    }
    #endregion

    #region 世界王隊伍
    public List<int> MyTeam
    {
        // Returns the stored list itself, so changes made through AddMyTeam and RemoveMyTeam show
        // up for anyone holding it.
        get { return m_myTeam; }
    }

    /// <summary>加入世界王隊伍，已在隊伍中或隊伍已滿時不加入</summary>
    public bool AddMyTeam(int iRoleSerialID)
    {
        // The duplicate check comes before the size check. With a team size of 3 and three
        // members, any new ID returns false.
        if (m_myTeam.Contains(iRoleSerialID))
        {
            return false;
        }
        int _teamNum = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(
            ExcelEnum.OtherSettingsData.otherSettingsID, (int)eOtherSettings.WorldBossTeamNum).value;
        if (m_myTeam.Count >= _teamNum)
        {
            return false;
        }
        m_myTeam.Add(iRoleSerialID);
        return true;
    }

    public void RemoveMyTeam(int iRoleSerialID)
    {
        // Removing an ID that is not in the team leaves it unchanged.
        m_myTeam.Remove(iRoleSerialID);
    }
    #endregion

    #region 封包
    /// <summary>
    /// 要求世界王狀態，回傳 false 代表活動未開啟或資料錯誤
    /// </summary>
    public void SyncWorldBossInfo(Action<bool> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new GetWorldBossInfoPacket(), (RootPacket iRes) =>
        {
            bool _result = SetWorldBossInfo(iRes.GetWorldBossInfoRes);
            // A null callback is allowed; the state is still stored.
            if (iCallBack != null)
            {
                iCallBack(_result);
            }
        });
    }

    private bool SetWorldBossInfo(GetWorldBossInfoRes iRes)
    {
        // On error the flag is false. Otherwise it follows isOpen, yet the method returns true
        // whenever errorCode is 0, so callers must read IsOpenGlobalFight to know if the event is
        // open.
        IsOpenGlobalFight = iRes.errorCode == 0 && iRes.isOpen;
        // After an error, all other state keeps its values from the last successful sync.
        if (iRes.errorCode != 0)
        {
            return false;
        }

        m_bossGroupID = iRes.bossGroupID;
        m_bossIndex = iRes.bossIndex;
        nowTimes = iRes.nowTimes;
        TopScore = iRes.topScore;
        // An extraItemID of 0 or less means no item can be used to buy an extra challenge.
        ExtraBuyNeedItem = iRes.extraItemID > 0 ? new Item(iRes.extraItemID, iRes.extraItemAmount) : null;

        EnemyTypeData _enemyType = iRes.enemyTypeID > 0
            ? Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<EnemyTypeData>(ExcelEnum.EnemyTypeData.enemyTypeID, iRes.enemyTypeID)
            : null;
        // The activity exists only when enemyTypeID is positive and its settings row is found.
        WB_Activity = _enemyType == null ? null : new WorldBoss_WorldBossActivityMember(_enemyType, iRes.sexType, iRes.attributeType, iRes.restrainRoleID);

        m_actorRankID.Clear();
        // Pairs the two lists by position and stops at the shorter one. Three sids and two rankIDs
        // give two entries. A repeated sid keeps its later rankID.
        for (int i = 0; i < iRes.rankRoleSid.Count && i < iRes.rankID.Count; i++)
        {
            m_actorRankID[iRes.rankRoleSid[i]] = iRes.rankID[i];
        }

        FriendList = new List<WorldBossInvitedClass>(iRes.friendList);
        // 支援的好友不在名單中時取消支援
        if (!FriendList.Any(x => x.playerID == SupportFriendID))
        {
            SupportFriendID = -1;
        }
        return true;
    }

    /// <summary>
    /// 開始挑戰，成功時扣除一次次數並回傳戰鬥 token
    /// </summary>
    public void SyncStartChallenge(Action<bool, int> iCallBack)
    {
        WorldBossChallengePacket _packet = new WorldBossChallengePacket();
        // Sends the current team and SupportFriendID, which is -1 when no friend is chosen.
        _packet.roleSid.AddRange(m_myTeam);
        _packet.friendID = SupportFriendID;
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRes) =>
        {
            WorldBossChallengeRes _res = iRes.WorldBossChallengeRes;
            bool _isSuccess = _res.errorCode == 0;
            if (_isSuccess)
            {
                // nowTimes changes only on success, but the token is passed to the callback either
                // way.
                nowTimes = _res.nowTimes;
            }
            if (iCallBack != null)
            {
                iCallBack(_isSuccess, _res.token);
            }
        });
    }

    public void SyncChallegneResult(int iToken, int iScore, Action<ChallegneResultRes> iCallBack)
    {
        ChallegneResultPacket _packet = new ChallegneResultPacket();
        _packet.token = iToken;
        _packet.score = iScore;
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRes) =>
        {
            ChallegneResultRes _res = iRes.ChallegneResultRes;
            // TopScore is raised only when the server accepts the result and the score beats it.
            // The callback gets the reply even on an error code.
            if (_res.errorCode == 0 && iScore > TopScore)
            {
                TopScore = iScore;
            }
            if (iCallBack != null)
            {
                iCallBack(_res);
            }
        });
    }

    /// <summary>用額外道具買一次挑戰次數，成功才執行 iCallBack</summary>
    public void SyncBuyExtraCountPacket(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new BuyWorldBossCountPacket(), (RootPacket iRes) =>
        {
            BuyWorldBossCountRes _res = iRes.BuyWorldBossCountRes;
            // Loading is released before the error check, so both outcomes close it.
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
            if (_res.errorCode != 0)
            {
                // Any error code shows the same "not enough" message with the extra item's name,
                // or an empty name when no item is set.
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(string.Empty,
                    string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_something_not_enought), ExtraBuyNeedItem == null ? string.Empty : ExtraBuyNeedItem.Name), null);
                return;
            }

            nowTimes = _res.nowTimes;
            // Each cost entry is applied to the data modules one at a time.
            foreach (GetObjClass _cost in _res.costList)
            {
                RPSUtility.Logic.SetToDataModule_ReturnDiff(_cost);
            }
            if (iCallBack != null)
            {
                iCallBack();
            }
        });
    }

    /// <summary>競技場各模式今日剩餘次數，以及逸魔的開放日期</summary>
    public void SyncColiseumCountPacket(Action<ColiseumCountRes> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new ColiseumCountPacket(), (RootPacket iRes) =>
        {
            // Overwrites nowTimes with the world boss count from the coliseum reply, with no error
            // check.
            nowTimes = iRes.ColiseumCountRes.wb_Count;
            if (iCallBack != null)
            {
                iCallBack(iRes.ColiseumCountRes);
            }
        });
    }
    #endregion

    #region 好友 Buff 申請
    /// <summary>好友在世界王戰鬥中向我申請 Buff，先存起來，離開戰鬥後再逐一顯示</summary>
    public void AddWorldBossBuffBroadcast(WorldBossBuffBroadcast iBroadcast)
    {
        // Appended, so requests are shown in the order they arrive.
        m_buffBroadcasts.Add(iBroadcast);
    }

    /// <summary>
    /// 顯示最早的一筆 Buff 申請；確認後送出該群組的好友 Buff，之後接著顯示下一筆
    /// </summary>
    public void ShowBuffBroadcastView()
    {
        if (m_buffBroadcasts.Count == 0)
        {
            return;
        }

        WorldBossBuffBroadcast _broadcast = m_buffBroadcasts[0];
        // The request is taken off the queue before its dialog opens, so each follow-up call moves
        // on to the next one.
        m_buffBroadcasts.RemoveAt(0);

        List<WorldBossFriendBuffData> _buffs = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<WorldBossFriendBuffData>>(
            ExcelEnum.WorldBossFriendBuffData.friendBuffID, _broadcast.buffGroup);
        // A buff group with no rows is skipped by going straight on to the next request.
        if (_buffs == null || _buffs.Count == 0)
        {
            ShowBuffBroadcastView();
            return;
        }

        // Cancel moves to the next request at once. OK moves on only after the server replies to
        // the buff packet.
        Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog(
            Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.WorldBoss.WB_Title),
            _broadcast.battlePlayerName,
            () =>
            {
                SendWorldBossBuffPacket _packet = new SendWorldBossBuffPacket();
                _packet.battlePlayerID = _broadcast.battlePlayerID;
                _packet.token = _broadcast.token;
                // Only the first buff row of the group is sent.
                _packet.buffID = _buffs[0].buff.skillID;
                Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRes) =>
                {
                    // The costs in the reply are applied before the next request is shown.
                    foreach (GetObjClass _cost in iRes.SendWorldBossBuffRes.costList)
                    {
                        RPSUtility.Logic.SetToDataModule_ReturnDiff(_cost);
                    }
                    ShowBuffBroadcastView();
                });
            },
            ShowBuffBroadcastView);
    }
    #endregion
}
