/*
 * Nine members valued 0 to 8: an ID, then four property type and base pairs at 1 to 8.
 */
namespace ExcelEnum
{
    public enum CostumesPropertyData
    {
        propertyID,
        property1Type,
        property1Base,
        property2Type,
        property2Base,
        property3Type,
        property3Base,
        property4Type,
        property4Base,
    }
}
