/*
 * Fifteen mission members valued 0 to 14, matching ActiveMissionData's names and order except that
 * there is no timeGroup member.
 */
namespace ExcelEnum
{
    public enum DailyMissionData
    {
        dmID,
        misTitle,
        misDescription,
        misSubSorting,
        nextMisSub,
        icon,
        actionID,
        actionTarget,
        count,
        addPoint,
        reward,
        rewardTipItem,
        itemAmount,
        missionVIPRequie,
        activeMissionType,
    }
}
