/*
 * Two members: allianceLogDataID is 0 and logString is 1, by position.
 */
namespace ExcelEnum
{
    public enum AllianceLogData
    {
        allianceLogDataID,
        logString,
    }
}
