/*
 * Two members: ceremonyPageID is 0 and pageName is 1, by position.
 */
namespace ExcelEnum
{
    public enum CeremonyPageData
    {
        ceremonyPageID,
        pageName,
    }
}
