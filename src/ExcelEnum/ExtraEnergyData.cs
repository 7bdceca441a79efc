/*
 * Seven members valued 0 to 6; reordering them shifts every later value.
 */
namespace ExcelEnum
{
    public enum ExtraEnergyData
    {
        menuID,
        number,
        assetID,
        selfReward,
        friendReward,
        useItemID,
        itemAmount,
    }
}
