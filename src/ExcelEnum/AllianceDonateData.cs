/*
 * Ten donation members valued 0 to 9, ending with two feedback item and amount pairs at 6 to 9.
 */
namespace ExcelEnum
{
    public enum AllianceDonateData
    {
        donateID,
        name,
        icon,
        costItemID,
        costAmount,
        creditAmount,
        feebackItemID1,
        feebackItemAmount1,
        feebackItemID2,
        feebackItemAmount2,
    }
}
