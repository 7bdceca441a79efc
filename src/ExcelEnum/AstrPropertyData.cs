/*
 * Sixteen members valued 0 to 15: an ID, then six property type and value pairs at 1 to 12, then
 * skill and trigger members at 13 to 15.
 */
namespace ExcelEnum
{
    public enum AstrPropertyData
    {
        astrPropertyID,
        propertyType1,
        propertyValue1,
        propertyType2,
        propertyValue2,
        propertyType3,
        propertyValue3,
        propertyType4,
        propertyValue4,
        propertyType5,
        propertyValue5,
        propertyType6,
        propertyValue6,
        skillID,
        triggerCode,
        triggerProbability,
    }
}
