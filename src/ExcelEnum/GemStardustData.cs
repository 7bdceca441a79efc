/*
 * Six stardust members, implicitly valued 0 to 5 in declaration order.
 */
namespace ExcelEnum
{
    public enum GemStardustData
    {
        stardustID,
        name,
        icon,
        stardustLV,
        sellingPrice,
        star,
    }
}
