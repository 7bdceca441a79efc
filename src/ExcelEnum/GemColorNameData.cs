/*
 * Five gem color members, implicitly valued 0 to 4 in declaration order.
 */
namespace ExcelEnum
{
    public enum GemColorNameData
    {
        gemColorID,
        colorName,
        gemIcon,
        slotIcon,
        tonedCost,
    }
}
