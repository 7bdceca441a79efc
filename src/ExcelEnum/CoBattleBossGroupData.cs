/*
 * Five boss group members, implicitly valued 0 to 4 in declaration order.
 */
namespace ExcelEnum
{
    public enum CoBattleBossGroupData
    {
        bossGroupID,
        bossID,
        probability,
        startDate,
        endDate,
    }
}
