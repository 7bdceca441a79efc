/*
 * Five alliance box members, implicitly valued 0 to 4 in declaration order.
 */
namespace ExcelEnum
{
    public enum AllianceBoxData
    {
        boxDataID,
        hvLv,
        boxID,
        sendRewardID,
        sendRewardAmount,
    }
}
