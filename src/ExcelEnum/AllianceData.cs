/*
 * Two members: allianceDataID is 0 and value is 1, by position.
 */
namespace ExcelEnum
{
    public enum AllianceData
    {
        allianceDataID,
        value,
    }
}
