/*
 * Sixteen members valued 0 to 15; the first five, equipTier to attributeType, match
 * EquipBreakOreData's first five in name and order.
 */
namespace ExcelEnum
{
    public enum EquipStarUpData
    {
        equipTier,
        equipQuality,
        starNow,
        armorPart,
        attributeType,
        starUpMoneyCost,
        starUpPhysicalCost,
        starUpMagicalCost,
        starUpCommonCost,
        starUpRareCost,
        starUpUltraCost,
        materialItemID1,
        materialItemAmount1,
        materialItemID2,
        materialItemAmount2,
        maxUPAmount,
    }
}
