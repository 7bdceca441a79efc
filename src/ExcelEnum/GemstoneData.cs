/*
 * Twenty-four gemstone members, implicitly valued 0 to 23 in declaration order; inserting one
 * renumbers every later member.
 */
namespace ExcelEnum
{
    public enum GemstoneData
    {
        stoneID,
        name,
        colorData,
        icon,
        group,
        sellingPrice,
        star,
        promoteStardustRequireLV,
        promoteStarTarget,
        promoteStarCost,
        nextLvExp,
        expOfProvide,
        costPerFeedGem,
        /// <summary>
        /// The main property lists its per-level value before its base value, at 14 and 15;
        /// properties 2 and 3 list base before per-level.
        /// </summary>
        mainProperty,
        mainExtraValuePerLv,
        mainPropertyBaseValue,
        property2,
        propertyBaseValue2,
        extraValue2PerLv,
        property3,
        propertyBaseValue3,
        extraValue3PerLv,
        unloadPriceCoin,
        unloadPriceDiamd,
    }
}
