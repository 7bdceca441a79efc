/*
 * Five members valued 0 to 4; dates and times are separate members.
 */
namespace ExcelEnum
{
    public enum ActivityMissionTimeData
    {
        timeGroupID,
        startDate,
        endDate,
        startTime,
        endTime,
    }
}
