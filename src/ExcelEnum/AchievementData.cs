/*
 * Seven achievement members valued 0 to 6; reordering them shifts every later value.
 */
namespace ExcelEnum
{
    public enum AchievementData
    {
        subID,
        groupID,
        depiction,
        actionID,
        count,
        rewardItemID,
        rewardItemCount,
    }
}
