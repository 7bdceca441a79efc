/*
 * Holds the trial progress reported by the server and sends the packets that read and change it.
 * The version and section-list replies fill this week's section lineups and buffs. The info reply
 * sets the current section, the remaining count, the carried-over HP of both teams and any
 * auto-clear rewards. The fight packet sends the stored current section, so an info reply must
 * have set it first, and a successful result reply then moves the state forward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// 研究所(試煉)：保存本週各關卡的陣容與 Buff、目前進行到的關卡、雙方隊伍延續的血量與能量，並送出研究所相關封包。
/// 敵方血量以站位 1 ~ 5 為 key，我方以角色 serialID 為 key，沒有資料代表滿血。
/// </summary>
public class ExperimentModule : DataModuleBase
{
    #region 狀態
    private bool m_isSystemOpen;
    /// <summary>
    /// The value starts at -1 and is only replaced by an info or win reply. The fight packet sends
    /// whatever is stored here.
    /// </summary>
    private int m_nowSectionID = -1;
    private int m_resetCount;
    /// <summary>
    /// This map is keyed by section ID and filled by the section-list reply. GetNowBuffData looks
    /// up the current section here.
    /// </summary>
    private Dictionary<int, ExperimentAllSectionData> m_allSectionData = new Dictionary<int, ExperimentAllSectionData>();
    private List<ExperimentAllSectionData> m_weekEnemyData = new List<ExperimentAllSectionData>();
    /// <summary>
    /// Both teams start empty, and every HP lookup reads an empty team as full HP.
    /// </summary>
    private ExperimentTeamData m_myTeamHpRate = new ExperimentTeamData();
    private ExperimentTeamData m_enemyTeamHpRate = new ExperimentTeamData();

    /// <summary>1 代表有尚未顯示的自動通關獎勵</summary>
    public int ExperimentAutoReward { get; set; }
    public List<GetObjClass> AllAutoReward { get; private set; }
    /// <summary>從戰鬥回來時是否直接回到研究所主畫面</summary>
    public bool GoBackMainUI { get; set; }
    #endregion

    public ExperimentModule()
    {
        AllAutoReward = new List<GetObjClass>();
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    #region 查詢
    public bool GetNoewSystemIsOpen()
    {
        return m_isSystemOpen;
    }

    /// <summary>今日剩餘的挑戰(重置)次數</summary>
    public int GetAllReset()
    {
        return m_resetCount;
    }

    public int GetNowExperimentSection()
    {
        return m_nowSectionID;
    }

    public ExperimentSectionData GetExperimentSectionData(int iSectionID)
    {
        return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ExperimentSectionData>(ExcelEnum.ExperimentSectionData.experimentSectionID, iSectionID);
    }

    public ExperimentLineupData GetExperimentLineupData(int iLineupID)
    {
        return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ExperimentLineupData>(ExcelEnum.ExperimentLineupData.experimentLineupID, iLineupID);
    }

    /// <summary>本週該關卡的陣容與 Buff，沒有資料時回傳 null</summary>
    public ExperimentAllSectionData GetOneExperimentAllSectionData(int iSectionID)
    {
        ExperimentAllSectionData _data;
        m_allSectionData.TryGetValue(iSectionID, out _data);
        return _data;
    }

    public List<ExperimentAllSectionData> GetAllWeekEnemyData()
    {
        return m_weekEnemyData;
    }

    private ExperimentBuffData GetNowBuffData()
    {
        ExperimentAllSectionData _section = GetOneExperimentAllSectionData(m_nowSectionID);
        // Until the section-list reply has stored the current section, there is no buff and the
        // callers get null.
        if (_section == null)
        {
            return null;
        }
        return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ExperimentBuffData>(ExcelEnum.ExperimentBuffData.experimentBuffID, _section.ExPerimentBuffID);
    }

    /// <summary>目前關卡怪物的 Buff 技能</summary>
    public SkillData GetNowMonsterSkillData()
    {
        ExperimentBuffData _buff = GetNowBuffData();
        return _buff == null ? null : _buff.buff;
    }

    public SkillVFXData GetNowMonsterSkillVFXData()
    {
        ExperimentBuffData _buff = GetNowBuffData();
        return _buff == null ? null : _buff.buffVfx;
    }

    public ExperimentTeamData GetMyTeamHpRate()
    {
        return m_myTeamHpRate;
    }

    public ExperimentTeamData GetEnemyTeamHpRate()
    {
        return m_enemyTeamHpRate;
    }

    public void SetEnemyTeamHpRate(ExperimentTeamData iTeamData)
    {
        m_enemyTeamHpRate = iTeamData;
    }

    /// <summary>站位 iPos(1 ~ 5) 的敵人剩餘血量比例，沒有資料為滿血</summary>
    public float GetOneEnemyTeamHpRate(int iPos)
    {
        float _rate;
        // Positions without an entry count as full HP, so an empty team reads 1 at every position.
        if (m_enemyTeamHpRate.TeamBloodList.TryGetValue(iPos, out _rate))
        {
            return _rate;
        }
        return 1f;
    }

    /// <summary>我方角色剩餘血量比例，沒有資料為滿血</summary>
    public float GetOneMyTeamHpRate(int iRoleSerialID)
    {
        float _rate;
        if (m_myTeamHpRate.TeamBloodList.TryGetValue(iRoleSerialID, out _rate))
        {
            return _rate;
        }
        return 1f;
    }
    #endregion

    #region 封包
    /// <summary>
    /// 研究所版本：iCallBack(系統是否開啟, 是否為數值化新版)，新版時同時帶回本週題目
    /// </summary>
    public void SendExperimentVersionPacket(Action<bool, bool> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new ExperimentVersionPacket(), (RootPacket iRes) =>
        {
            ExperimentVersionRes _res = iRes.ExperimentVersionRes;
            m_isSystemOpen = _res.systemStatic;
            // The week list is replaced wholesale, and the open flag is set before the callback
            // runs.
            m_weekEnemyData = ToAllSectionData(_res.weekSectionList);
            if (iCallBack != null)
            {
                iCallBack(_res.systemStatic, _res.version);
            }
        });
    }

    /// <summary>本週各關卡的陣容與 Buff</summary>
    public void SendExperimentSectionListPacket(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new ExperimentSectionListPacket(), (RootPacket iRes) =>
        {
            // The map is cleared before refilling so sections the server dropped do not linger. A
            // repeated section ID keeps its last entry.
            m_allSectionData.Clear();
            foreach (ExperimentAllSectionData _data in ToAllSectionData(iRes.ExperimentSectionListRes.sectionList))
            {
                m_allSectionData[_data.ExPerimentSectionID] = _data;
            }
            if (iCallBack != null)
            {
                iCallBack();
            }
        });
    }

    /// <summary>目前進度：所在關卡、剩餘次數、雙方延續的血量與自動通關獎勵</summary>
    public void SendExperimentInfoPacket(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new ExperimentInfoPacket(), (RootPacket iRes) =>
        {
            ExperimentInfoRes _res = iRes.ExperimentInfoRes;
            // The open flag follows the error code. On an error, only the flag turns false, and
            // the previous section, count, HP and rewards are kept.
            m_isSystemOpen = _res.errorCode == 0;
            if (m_isSystemOpen)
            {
                m_nowSectionID = _res.nowSectionID;
                m_resetCount = _res.resetCount;
                m_myTeamHpRate = ToTeamData(_res.myTeamHp);
                m_enemyTeamHpRate = ToTeamData(_res.enemyTeamHp);
                AllAutoReward = new List<GetObjClass>(_res.autoRewardList);
                // The flag becomes 1 when the reply lists any reward and 0 otherwise.
                ExperimentAutoReward = AllAutoReward.Count > 0 ? 1 : 0;
            }
            if (iCallBack != null)
            {
                iCallBack();
            }
        });
    }

    /// <summary>開始挑戰目前關卡，成功時回傳戰鬥 token</summary>
    public void SendExperimentFightPacket(List<int> iTeamSIDs, Action<bool, int> iCallBack)
    {
        ExperimentFightPacket _packet = new ExperimentFightPacket();
        // The section comes from the last info or result reply, not from the caller.
        _packet.sectionID = m_nowSectionID;
        _packet.roleSid.AddRange(iTeamSIDs);
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRes) =>
        {
            ExperimentFightRes _res = iRes.ExperimentFightRes;
            if (iCallBack != null)
            {
                // Success means errorCode 0, and the token is passed on either way.
                iCallBack(_res.errorCode == 0, _res.token);
            }
        });
    }

    /// <summary>
    /// 戰鬥結算。勝利時進到下一關，敵方血量重新開始；兩種結果都保存我方剩下的血量與能量。
    /// iCallBack(是否成功, 獎勵)
    /// </summary>
    public void SendExperimentFightingResultPacket(int iToken, int iWin, ExperimentTeamData iEnemyTeam, ExperimentTeamData iMyTeam, Action<bool, List<GetObjClass>> iCallBack)
    {
        ExperimentFightingResultPacket _packet = new ExperimentFightingResultPacket();
        _packet.token = iToken;
        _packet.win = iWin;
        _packet.enemyTeamHp = ToHpClass(iEnemyTeam);
        _packet.myTeamHp = ToHpClass(iMyTeam);
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRes) =>
        {
            ExperimentFightingResultRes _res = iRes.ExperimentFightingResultRes;
            bool _isSuccess = _res.errorCode == 0;
            // Only a confirmed result updates local state. Our HP is always stored. A win also
            // empties the enemy HP, which reads as full, and takes the next section from the
            // server. A loss leaves the local enemy HP as it was.
            if (_isSuccess)
            {
                m_myTeamHpRate = iMyTeam;
                if (iWin == 1)
                {
                    m_enemyTeamHpRate = new ExperimentTeamData();
                    m_nowSectionID = _res.nextSectionID;
                }
            }
            if (iCallBack != null)
            {
                iCallBack(_isSuccess, _res.rewardList);
            }
        });
    }
    #endregion

    #region 轉換
    private List<ExperimentAllSectionData> ToAllSectionData(List<ExperimentSectionClass> iSections)
    {
        return iSections.Select(x => new ExperimentAllSectionData(x.sectionID, x.lineupID, x.buffID)).ToList();
    }

    /// <summary>血量以萬分比傳送</summary>
    private ExperimentTeamData ToTeamData(ExperimentTeamHpClass iHpClass)
    {
        Dictionary<int, float> _blood = new Dictionary<int, float>();
        if (iHpClass == null)
        {
            return new ExperimentTeamData(_blood);
        }
        // key and hpRate are read as parallel lists. Pairing stops at the shorter one, and a
        // repeated key keeps its last value. An hpRate of 2500 becomes 0.25.
        for (int i = 0; i < iHpClass.key.Count && i < iHpClass.hpRate.Count; i++)
        {
            _blood[iHpClass.key[i]] = iHpClass.hpRate[i] / 10000f;
        }
        return new ExperimentTeamData(_blood, iHpClass.energy);
    }

    private ExperimentTeamHpClass ToHpClass(ExperimentTeamData iTeamData)
    {
        ExperimentTeamHpClass _hpClass = new ExperimentTeamHpClass();
        _hpClass.energy = iTeamData.TeamEnergy;
        foreach (KeyValuePair<int, float> _blood in iTeamData.TeamBloodList)
        {
            _hpClass.key.Add(_blood.Key);
            // The rate is rounded back to ten-thousandths, so 0.3333 becomes 3333.
            _hpClass.hpRate.Add(Mathf.RoundToInt(_blood.Value * 10000f));
        }
        return _hpClass;
    }
    #endregion
}
