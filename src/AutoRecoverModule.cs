/*
 * Regenerates energy and skill points on the client by polling in Update. Energy is driven by
 * NextEnergyRecoverTime, a server-long timestamp that is 0 when no recovery is pending. Each time
 * it passes, one energy is added through ItemModule and the timestamp moves on by
 * m_EnergyRecoverGap until energy reaches AutoRecoverEnergyLimit. Skill points recover only after
 * TriggerSkillRecover: one point per ten-minute boundary while IsRecoverSkillPoint holds. The
 * GetTime_ methods project from the next scheduled time when each resource will be full.
 */
using UnityEngine;
using System;
using com.teldatia.game.protobuf;

/// <summary>
/// 自動恢復體力及技能點
/// </summary>
public class AutoRecoverModule : DataModuleBase
{
    public enum eType {
        SkillPoint,
        Energy
    }

    public TimeSpan EnergyRecoverCountDown
    {
        get
        {
            // 0 means nothing is pending; a time already passed gives a negative span.
            if (NextEnergyRecoverTime == 0)
            {
                return TimeSpan.Zero;
            }
            return Utility.ServerLongToDateTime(NextEnergyRecoverTime) - TimeModule.ServerTime;

        }
    }

    #region Spirit
    const int m_const_AutoAddSkillPointInterval = 10;

	/// <summary>
	/// Set when the module is constructed, so the settings singleton must be usable by then. The
	/// configured value times 1000 is added directly to server-long timestamps.
	/// </summary>
	private long m_EnergyRecoverGap = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 21).value * 1000;
    private DateTime m_nextTime_RecoverSkillPoint;
    private bool m_isTriggerSkillRecover;
    public long NextEnergyRecoverTime;

    public AutoRecoverModule()
    {

    }

	public override void OnDataModuleMessage(params object[] iObjects)
	{
	}

	public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
	{
	}

    void Awake()
    {
    }
    private TimeModule TimeModule
    {
        get
        {
            return Singleton<TimeModule>.Ins;
        }
    }

    public TimeSpan SkillCountDownTime()
    {
        return m_nextTime_RecoverSkillPoint - TimeModule.ServerTime;

    }
    private DateTime GetTime_RecoverAllSkillPoint()
    {
        Item _sp = Singleton<ItemModule>.Ins.GetItem(RPS_Const.SKILLPOINT_ID);
		// Example: with two points missing, count is 1, so the result is one 10-minute interval
		// after the next scheduled recovery.
		int count = RPS_Const.MAX_SKILLPOINT - _sp.amount - 1;//減去的解釋：1次是發送recover本來發下來的時間，第幾次是補差，剩1就代表是下一次回值是滿的，故設定為下一次的時間
        return m_nextTime_RecoverSkillPoint.AddMinutes(count * m_const_AutoAddSkillPointInterval);
    }
    private DateTime GetTime_RecoverAllEnergy()
    {
        // Example: three below the limit gives 2, the next recovery plus two gaps. At the limit it
        // gives -1, and the current server time is returned.
        int count = Singleton<PlayerModule>.Ins.GetDiff_EnergyLimitAndCurrent() -1 ;
        if (count>-1)
            return Utility.ServerLongToDateTime(NextEnergyRecoverTime + count * m_EnergyRecoverGap);
        return TimeModule.ServerTime;
    }
    public bool IsExistEnergyRecoverTime() {
        return EnergyRecoverCountDown.Ticks>0;
    }
    public DateTime GetTime_RecoverAllBy(eType ieType)
    {
        if (ieType == eType.SkillPoint)
        {
            return GetTime_RecoverAllSkillPoint();
        }
        else if (ieType == eType.Energy)
        {
            return GetTime_RecoverAllEnergy();
        }
        // Any other type returns DateTime's default value.
        return default(DateTime);
    }
    public void TriggerRecover()
    {
        // Schedules the next energy one gap after the current server time.
        NextEnergyRecoverTime = Utility.DateTimeToServerLong(TimeModule.ServerTime) + m_EnergyRecoverGap;
    }

    public void TriggerSkillRecover()
    {
        m_isTriggerSkillRecover = true;

        DateTime _now = TimeModule.ServerTime;
        // Rounds up to the next 10-minute boundary. At 14:37, 37/10 is 3 and plus 1 gives 4, so
        // 14:40; at 14:50 it gives 6, so 14:00 plus 60 minutes is 15:00.
        int _min = _now.Minute / m_const_AutoAddSkillPointInterval + 1; //+1用意是下一個恢復時間
        m_nextTime_RecoverSkillPoint = _now.Date.AddHours(_now.Hour).AddMinutes(_min * m_const_AutoAddSkillPointInterval);
    }

    public void SetLastServerEnergyRecoverTime()//當從Server得到login palyer資料時
    {
        Debug.Log("Server傳下來的最後(最近一次)恢復時間：" + Utility.ServerLongToDateTime(TimeModule.LastEnergyRecoverTime));
        NextEnergyRecoverTime = TimeModule.LastEnergyRecoverTime;
        // The server's time is the last recovery, so one gap is added to get the next.
        AddNextEnergyRecoverTime();
    }

    private void AddNextEnergyRecoverTime()
    {
        NextEnergyRecoverTime += m_EnergyRecoverGap;
    }
    void Update()
    {
        // 技能恢復logic
        OnAutoRecoverSkillPoint();

        // 體力恢復
        if (NextEnergyRecoverTime == 0)
        {
            return;
        }

        // 當現在體力超過自動恢復值
        if (Singleton<PlayerModule>.Ins.energy.amount >= Singleton<PlayerModule>.Ins.AutoRecoverEnergyLimit)
        {
            // Clearing the timestamp stops the countdown until TriggerRecover or
            // SetLastServerEnergyRecoverTime sets it again.
            NextEnergyRecoverTime = 0;
            return;
        }

        // 當時間時，自動給予小豆丁，並增加下一次的時間
        if (TimeModule.ServerTime > Utility.ServerLongToDateTime(NextEnergyRecoverTime))
        {
            Item _energy = Singleton<ItemModule>.Ins.GetItem(RPS_Const.ENERGY_ID);
            // At most one energy is added per frame; after a long pause, the timestamp catches up
            // by one gap per frame.
            Singleton<ItemModule>.Ins.SetItemAmmount(new ItemClass() { itemID = _energy.itemID, itemSid = _energy.serialID, itemAmount = _energy.amount + 1 });

            if (Singleton<PlayerModule>.Ins.energy.amount >= Singleton<PlayerModule>.Ins.AutoRecoverEnergyLimit)
            {
                NextEnergyRecoverTime = 0;
            }
            else
            {
                AddNextEnergyRecoverTime();
            }
        }
    }

    void OnAutoRecoverSkillPoint()
    {
        if (m_isTriggerSkillRecover)
        {
            if (TimeModule.ServerTime.CompareTo(m_nextTime_RecoverSkillPoint) >= 0)
            {
                Singleton<PlayerModule>.Ins.skillPoint.AddAmount(0,1);

                if (Singleton<PlayerModule>.Ins.IsRecoverSkillPoint())
                {
                    // Advancing from the previous boundary, not from now, keeps the 10-minute
                    // grid, and missed intervals are then paid one per frame.
                    m_nextTime_RecoverSkillPoint = m_nextTime_RecoverSkillPoint.AddMinutes(m_const_AutoAddSkillPointInterval);
                }
                else
                {
                    m_isTriggerSkillRecover = false;
                }
            }
        }
    }
    void test()
    {
        Debug.Log("下一次)恢復時間："+Utility.ServerLongToDateTime(NextEnergyRecoverTime) + ",現在server時間：" + TimeModule.ServerTime);
    }
    private bool m_isResetRecoverTime = true;
    #endregion
}
