/*
 * Six unlock members valued 0 to 5, with two item and count pairs.
 */
namespace ExcelEnum
{
    public enum AstrUnlockData
    {
        astrUnlockId,
        unlockItem1,
        requireCount1,
        unlockItem2,
        requireCount2,
        goldCost,
    }
}
