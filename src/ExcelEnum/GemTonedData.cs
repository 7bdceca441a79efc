/*
 * Three members: majorGemstoneId 0, sacrificeGemstoneId 1, tonedGemstone 2.
 */
namespace ExcelEnum
{
    public enum GemTonedData
    {
        majorGemstoneId,
        sacrificeGemstoneId,
        tonedGemstone,
    }
}
