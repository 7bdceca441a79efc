/*
 * Thirteen members valued 0 to 12; the five coin cost members take 3 to 7, the five material cost
 * members 8 to 12.
 */
namespace ExcelEnum
{
    public enum EquipEnhanceData
    {
        equipTier,
        enhnLV,
        playerLvRequire,
        enhnCostCoinWhite,
        enhnCostCoinGreen,
        enhnCostCoinBlue,
        enhnCostCoinPurp,
        enhnCostCoinGold,
        enhnCostWhite,
        enhnCostGreen,
        enhnCostBlue,
        enhnCostPurp,
        enhnCostGold,
    }
}
