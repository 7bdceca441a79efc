/*
 * Same seven members, in the same order, as EquipBreakDownData: values 0 to 6.
 */
namespace ExcelEnum
{
    public enum EquipBreakPowderData
    {
        equipTier,
        enhnLV,
        dismantleWhite,
        dismantleGreen,
        dismantleBlue,
        dismantlePurp,
        dismantleGold,
    }
}
