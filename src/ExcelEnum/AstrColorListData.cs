/*
 * Four members valued 0 to 3; reordering them changes every later value.
 */
namespace ExcelEnum
{
    public enum AstrColorListData
    {
        colorGroup,
        astrolabeLV,
        slotSeriesNumber,
        colorOfSlot,
    }
}
