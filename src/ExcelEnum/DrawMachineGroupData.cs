/*
 * Eleven group members valued 0 to 10; the schedule start and end dates take 6 and 7.
 */
namespace ExcelEnum
{
    public enum DrawMachineGroupData
    {
        drawMachineGroupID,
        groupIcon,
        activityName,
        activityTip,
        groupPriority,
        groupBackground,
        activityScheduleStartDate,
        activityScheduleEndDate,
        stringValue,
        reset,
        needItemID,
    }
}
