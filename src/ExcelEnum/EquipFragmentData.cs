/*
 * Three members: itemID 0, materialAmount 1, outputTargetEquip 2.
 */
namespace ExcelEnum
{
    public enum EquipFragmentData
    {
        itemID,
        materialAmount,
        outputTargetEquip,
    }
}
