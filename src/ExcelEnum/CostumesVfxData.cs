/*
 * Four members: costumesVfxID 0 through p2skillVfxGroup 3, by position.
 */
namespace ExcelEnum
{
    public enum CostumesVfxData
    {
        costumesVfxID,
        modelID,
        skillVfxGroup,
        p2skillVfxGroup,
    }
}
