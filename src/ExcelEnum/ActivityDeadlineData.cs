/*
 * Six deadline members, 0 to 5, with dates and times kept as separate members.
 */
namespace ExcelEnum
{
    public enum ActivityDeadlineData
    {
        groupID,
        eventDeadlineID,
        startDate,
        endDate,
        startTime,
        endTime,
    }
}
