/*
 * Seven members valued 0 to 6; the five dismantle members take 2 to 6.
 */
namespace ExcelEnum
{
    public enum EquipBreakDownData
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
