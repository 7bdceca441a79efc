using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.teldatia.game.protobuf;

/// <summary>
/// 玩家(冒險團)的資料: the values LoginModule and the account packets hand over, and the
/// currencies, which are items kept by ItemModule (coins, diamond, energy, skill point, exp).
/// The level comes from the exp item and PlayerLevelData, the VIP level from the VIP exp item and
/// VipData.
/// </summary>
public class PlayerModule : DataModuleBase
{
    public static PlayerModule Ins { get { return Singleton<PlayerModule>.Ins; } }

    private List<int> m_lzt_NewPlayerActivityHomePageBtnCloseID = new List<int>();
    private List<int> m_lzt_AchievementRecord = new List<int>();

    void Start()
    {
        if (InitComplete_OutCallBack != null)
        {
            InitComplete_OutCallBack();
        }
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    #region 伺服器給的玩家資料
    public int playerID;
    public string Name;
    public string invitationCode;
    /// <summary>代表角色的 serial ID</summary>
    public int iconID;
    public IconClass iconClass;
    public int RankExp;
    public DateTime lastLoginTime;
    public int loginDays;
    public bool isNamed;
    /// <summary>0 代表今天已經登入過</summary>
    public int isServerTodayFristLogin;
    public int MedalID;
    /// <summary>目前商店 / 活動顯示的活動幣</summary>
    public int activityCoinItemID;
    #endregion

    #region 貨幣 (道具)
    private ItemModule ItemModule { get { return Singleton<ItemModule>.Ins; } }

    public Item coins { get { return ItemModule.GetItem(RPS_Const.COINS_ID); } }
    public Item diamond { get { return ItemModule.GetItem(RPS_Const.DIAMOND_ID); } }
    public Item energy { get { return ItemModule.GetItem(RPS_Const.ENERGY_ID); } }
    public Item skillPoint { get { return ItemModule.GetItem(RPS_Const.SKILLPOINT_ID); } }
    public Item exp { get { return ItemModule.GetItem(RPS_Const.PLAYER_EXP_ID); } }
    public Item vipExp { get { return ItemModule.GetItem(RPS_Const.PLAYER_HV_EXP_ID); } }

    public bool IsCoinNotEnoughToPay(int iCost)
    {
        return coins.amount < iCost;
    }

    public bool IsDiamondNotEnoughToPay(int iCost)
    {
        return diamond.amount < iCost;
    }

    /// <summary>技能升級用掉一點技能點 (本地預先扣除，伺服器之後會同步)</summary>
    public void OnUsedSP()
    {
        skillPoint.AddAmount(0, -1);
    }

    public void OnCostCoin(int iCostCoin)
    {
        coins.AddAmount(0, -iCostCoin);
    }
    #endregion

    #region 等級
    /// <summary>
    /// playerEXPSum of a level row is the total exp at which that level ends, so the level is one
    /// above the highest row whose total is reached, capped at the last row.
    /// </summary>
    public int lv
    {
        get
        {
            List<PlayerLevelData> _levels = Singleton<SettingsModule>.Ins.GetSettingsData<PlayerLevelData>();
            int _exp = exp.amount;
            int _lv = 1;
            foreach (PlayerLevelData _row in _levels)
            {
                if (_row.playerEXPSum <= _exp && _row.playerLV + 1 > _lv)
                {
                    _lv = _row.playerLV + 1;
                }
            }
            int _maxLv = _levels.Count > 0 ? _levels.Max(iRow => iRow.playerLV) : 1;
            return Mathf.Min(_lv, _maxLv);
        }
    }

    /// <summary>目前等級升到下一級所需的經驗 (本級總量減上一級總量)</summary>
    public int expRequire
    {
        get
        {
            int _lv = lv;
            PlayerLevelData _now = GetLevelSetting(_lv);
            if (_now == null) { return 0; }
            PlayerLevelData _last = GetLevelSetting(_lv - 1);
            return _now.playerEXPSum - (_last != null ? _last.playerEXPSum : 0);
        }
    }

    private PlayerLevelData GetLevelSetting(int iLv)
    {
        return Singleton<SettingsModule>.Ins.GetSettingsData<PlayerLevelData>().Find(iRow => iRow.playerLV == iLv);
    }

    /// <summary>
    /// VipData's vipExp of a level is the total VIP exp that leaves that level, so the VIP level is
    /// the first row whose total is not reached yet (or the last row).
    /// </summary>
    public int vip
    {
        get
        {
            int _exp = vipExp.amount;
            List<VipData> _vips = Singleton<SettingsModule>.Ins.GetSettingsData<VipData>().OrderBy(iRow => iRow.vipLV).ToList();
            foreach (VipData _row in _vips)
            {
                if (_exp < _row.vipExp)
                {
                    return _row.vipLV;
                }
            }
            return _vips.Count > 0 ? _vips[_vips.Count - 1].vipLV : 0;
        }
    }
    #endregion

    #region 體力 / 技能點回復
    /// <summary>體力自動回復的上限 (目前等級的 maxEnergy)</summary>
    public int AutoRecoverEnergyLimit
    {
        get
        {
            PlayerLevelData _now = GetLevelSetting(lv);
            return _now != null ? _now.maxEnergy : 0;
        }
    }

    public int GetDiff_EnergyLimitAndCurrent()
    {
        return AutoRecoverEnergyLimit - energy.amount;
    }

    public bool IsRecoverSkillPoint()
    {
        return skillPoint.amount < RPS_Const.MAX_SKILLPOINT;
    }

    /// <summary>技能點未滿時開始自動恢復 (登入時、技能點用掉後)</summary>
    public void TriggerSkillRecover_IfNotFull()
    {
        if (IsRecoverSkillPoint())
        {
            Singleton<AutoRecoverModule>.Ins.TriggerSkillRecover();
        }
    }

    /// <summary>登入後排定體力與技能點回滿的推播 (推播關閉時只清除已排定的)</summary>
    public void InitialNotification()
    {
        TeldatiaLocalNotification.CancelAllLocalNotifications();
        if (GetDiff_EnergyLimitAndCurrent() > 0)
        {
            PushNotification(energy.Name, AutoRecoverModule.eType.Energy);
        }
        OnSettingSkillPointNotification();
    }

    /// <summary>技能點變動後，重新排定技能點回滿的推播</summary>
    public void OnSettingSkillPointNotification()
    {
        if (IsRecoverSkillPoint())
        {
            PushNotification(skillPoint.Name, AutoRecoverModule.eType.SkillPoint);
        }
    }

    /// <summary>在回滿的時間推播 (推播關閉時不排定)</summary>
    private void PushNotification(string iMsg, AutoRecoverModule.eType ieRecoverType)
    {
        if (!Singleton<NotificationModule>.Ins.Notifcation_State)
        {
            return;
        }
        DateTime _recoverAllTime = Singleton<AutoRecoverModule>.Ins.GetTime_RecoverAllBy(ieRecoverType);
        TeldatiaLocalNotification.AlarmInfo _alarmInfo = new TeldatiaLocalNotification.AlarmInfo();
        // The recover times are server times; the alarm is set the same span from local now.
        _alarmInfo.alarmDate = DateTime.Now + (_recoverAllTime - Singleton<TimeModule>.Ins.ServerTime);
        _alarmInfo.alarmMsg = iMsg;
        _alarmInfo.firstLogin = false;
        TeldatiaLocalNotification.PushNotification(_alarmInfo, DateTime.Now);
    }
    #endregion

    #region 新手活動按鈕 / 成就
    public void SetNewPlayerActivityHomePageBtnCloseIdList(List<int> iCloseIDs)
    {
        m_lzt_NewPlayerActivityHomePageBtnCloseID = new List<int>(iCloseIDs);
    }

    public bool CheckNewPlayerActivityHomePageBtnCloseIDExist(int iCloseID)
    {
        return m_lzt_NewPlayerActivityHomePageBtnCloseID.Contains(iCloseID);
    }

    /// <summary>已達成的成就 (subID)</summary>
    public List<int> AchievementRecord { get { return m_lzt_AchievementRecord; } }

    /// <summary>已達成的成就 (subID)</summary>
    public void SetAchievementRecrod(List<int> iAchievementList)
    {
        m_lzt_AchievementRecord = new List<int>(iAchievementList);
    }

    public void ShowBroadcastAchievement(AchievementData iAchievement)
    {
        if (iAchievement == null) { return; }
        if (!m_lzt_AchievementRecord.Contains(iAchievement.subID))
        {
            m_lzt_AchievementRecord.Add(iAchievement.subID);
        }
        Singleton<HintViewModule>.Ins.ShowText(iAchievement.depiction);
    }

    public void ShowBroadcastLvUP(LvUpReturnEnergyBC iLvUp)
    {
        Singleton<HintViewModule>.Ins.ShowText(string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.lv_text), iLvUp.afterLevel));
    }
    #endregion
}
