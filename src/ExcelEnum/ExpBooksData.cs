/*
 * Four members: itemID 0 through jobMatchEffectPercent 3, by position.
 */
namespace ExcelEnum
{
    public enum ExpBooksData
    {
        itemID,
        bookJobType,
        baseValue,
        jobMatchEffectPercent,
    }
}
