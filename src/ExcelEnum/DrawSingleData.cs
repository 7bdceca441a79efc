/*
 * Seven single draw members, implicitly valued 0 to 6 in declaration order.
 */
namespace ExcelEnum
{
    public enum DrawSingleData
    {
        drawID,
        groupID,
        groupPersent,
        objectPersent,
        objectID,
        amount,
        rewardMark,
    }
}
