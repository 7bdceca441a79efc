/*
 * Sixteen mission members numbered 0 to 15; inserting one renumbers all after it.
 */
namespace ExcelEnum
{
    public enum ActiveMissionData
    {
        dmID,
        /// <summary>
        /// timeGroup, value 1, has no twin in DailyMissionData, so each later member here is one
        /// higher.
        /// </summary>
        timeGroup,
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
