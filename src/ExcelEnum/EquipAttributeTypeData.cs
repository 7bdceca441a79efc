/*
 * Ten members valued 0 to 9: an ID, a name, then four salvage item and gain rate pairs at 2 to 9.
 */
namespace ExcelEnum
{
    public enum EquipAttributeTypeData
    {
        equipAttributeTypeID,
        equipAttributeTypeName,
        salvageGainItem,
        itemGainRate,
        salvageGainItem2,
        itemGainRate2,
        salvageGainItem3,
        itemGainRate3,
        salvageGainItem4,
        itemGainRate4,
    }
}
