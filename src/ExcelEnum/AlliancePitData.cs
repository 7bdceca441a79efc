/*
 * Three pit members, valued 0 to 2 by their declaration order.
 */
namespace ExcelEnum
{
    public enum AlliancePitData
    {
        pitDataID,
        number,
        pitRewardID,
    }
}
