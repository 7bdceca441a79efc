/*
 * Two members: dmActRewardID is 0 and reward is 1, by position.
 */
namespace ExcelEnum
{
    public enum DailyMissionActRewardData
    {
        dmActRewardID,
        reward,
    }
}
