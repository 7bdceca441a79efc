/*
 * Six group members, numbered 0 to 5 from their declaration order.
 */
namespace ExcelEnum
{
    public enum AchievementGroupData
    {
        groupID,
        name,
        depiction,
        medalID,
        undoneHide,
        categoryID,
    }
}
