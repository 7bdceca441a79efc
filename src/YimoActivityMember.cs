/*
 * Holds one Yimo activity as the server sent it: its start and end time, banner string, enemy
 * type, sex, attribute and the role IDs it covers. From server time it answers whether the
 * activity is open and how long it has left.
 */
using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;

/// <summary>
/// 逸魔加強活動：活動期間符合性別、屬性與指定角色的隊員會加上菁英強化
/// </summary>
public class YimoActivityMember
{
    public long StartDate { get; private set; }
    public long EndDate { get; private set; }
    public string BannerStr { get; private set; }
    public int EnemyTypeID { get; private set; }
    public int Sex { get; private set; }
    public int AttributeType { get; private set; }
    /// <summary>-1 代表所有角色</summary>
    public List<int> RestrainRoleIDs { get; private set; }

    public YimoActivityMember()
    {
        BannerStr = string.Empty;
        RestrainRoleIDs = new List<int>();
    }

    public YimoActivityMember(GetYimoActivityRes iRes)
    {
        StartDate = iRes.startDate;
        EndDate = iRes.endDate;
        BannerStr = iRes.bannerUrl;
        EnemyTypeID = iRes.enemyTypeID;
        Sex = iRes.sex;
        AttributeType = iRes.attributeType;
        // Copies the role IDs into a new list, so later changes to the response's list don't reach
        // this object.
        RestrainRoleIDs = new List<int>(iRes.restrainRoleID);
    }

    public bool IsOpen
    {
        get
        {
            DateTime _now = Singleton<TimeModule>.Ins.ServerTime;
            // Start is inclusive and end is exclusive, so at exactly EndDate the activity counts
            // as closed.
            return _now >= Utility.ServerLongToDateTime(StartDate) && _now < Utility.ServerLongToDateTime(EndDate);
        }
    }

    /// <summary>距離活動結束的時間，已結束為 0</summary>
    public TimeSpan GetCountDownTime()
    {
        TimeSpan _span = Utility.ServerLongToDateTime(EndDate) - Singleton<TimeModule>.Ins.ServerTime;
        return _span.Ticks > 0 ? _span : TimeSpan.Zero;
    }
}
