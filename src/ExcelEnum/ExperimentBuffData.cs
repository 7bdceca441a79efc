/*
 * Five buff members, implicitly valued 0 to 4 in declaration order.
 */
namespace ExcelEnum
{
    public enum ExperimentBuffData
    {
        experimentBuffID,
        buff,
        buffVfx,
        sceneAnimaState,
        buffGroup,
    }
}
