/*
 * Seven experiment members, implicitly valued 0 to 6 in declaration order.
 */
namespace ExcelEnum
{
    public enum ExperimentData
    {
        experimentID,
        quantity,
        fallBackQuantity,
        sectionGroup,
        startTime,
        endTime,
        url,
    }
}
