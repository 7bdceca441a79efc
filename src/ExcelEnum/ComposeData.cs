/*
 * Fourteen members valued 0 to 13; each of three inputs takes a material, equip and amount member
 * at 2 to 10, then the three output members follow.
 */
namespace ExcelEnum
{
    public enum ComposeData
    {
        composeID,
        type,
        materialID1,
        equipID1,
        materialAmount1,
        materialID2,
        equipID2,
        materialAmount2,
        materialID3,
        equipID3,
        materialAmount3,
        outputTargetItem,
        outputTargetEquip,
        outputTargetAmount,
    }
}
