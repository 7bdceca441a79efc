/// <summary>
/// 逸魔每日擊殺寶箱
/// </summary>
public class YimoChestMember
{
    /// <summary>數值與伺服器寶箱狀態相同</summary>
    public enum eStatus
    {
        /// <summary>尚未達成擊殺數</summary>
        None = 0,
        /// <summary>可領取未開啟</summary>
        CanGetNotOpen = 1,
        /// <summary>已領取</summary>
        Get = 2,
    }

    public YimoDailyRewardData Reward { get; private set; }
    /// <summary>
    /// Unlike Reward, Status has a public setter, so code holding this chest can change its state
    /// in place without building a new one.
    /// </summary>
    public eStatus Status { get; set; }

    public YimoChestMember(YimoDailyRewardData iReward, eStatus iStatus)
    {
        Reward = iReward;
        Status = iStatus;
    }
}
