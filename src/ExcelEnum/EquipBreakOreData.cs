/*
 * Nine members valued 0 to 8; the two material item and amount pairs take 5 to 8.
 */
namespace ExcelEnum
{
    public enum EquipBreakOreData
    {
        equipTier,
        equipQuality,
        starNow,
        armorPart,
        attributeType,
        materialItemID1,
        materialItemAmount1,
        materialItemID2,
        materialItemAmount2,
    }
}
