/*
 * Seven alliance level members, valued 0 to 6 in declaration order.
 */
namespace ExcelEnum
{
    public enum AllianceLevelData
    {
        allianceLV,
        allianceEXP,
        maxPeople,
        allowSystem1,
        allowSystem2,
        boxSendLimit,
        pitLimit,
    }
}
