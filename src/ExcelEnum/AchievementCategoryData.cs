/*
 * Two members: categoryID is 0 and categoryName is 1, by position.
 */
namespace ExcelEnum
{
    public enum AchievementCategoryData
    {
        categoryID,
        categoryName,
    }
}
