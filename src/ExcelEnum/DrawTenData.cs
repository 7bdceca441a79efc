/*
 * Four members: sortID 0, objectPersent 1, objectID 2, amount 3.
 */
namespace ExcelEnum
{
    public enum DrawTenData
    {
        sortID,
        objectPersent,
        objectID,
        amount,
    }
}
