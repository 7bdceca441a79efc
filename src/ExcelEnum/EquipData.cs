/*
 * Thirty-four equipment members, implicitly valued 0 to 33 in declaration order; inserting one
 * renumbers every later member.
 */
namespace ExcelEnum
{
    public enum EquipData
    {
        equipID,
        equipGroup,
        name,
        descriptionText,
        armorPart,
        partCPPercent,
        equipTier,
        quality,
        attributeType,
        equipElement,
        nextRankID,
        iconAssetID,
        unloadPriceMoney,
        unloadPriceECoin,
        /// <summary>
        /// Five property, base and strengthen triples run from 14 to 28; property n sits at 3n +
        /// 11, e.g. property3 at 20.
        /// </summary>
        property1,
        baseValue1,
        strenValue1,
        property2,
        baseValue2,
        strenValue2,
        property3,
        baseValue3,
        strenValue3,
        property4,
        baseValue4,
        strenValue4,
        property5,
        baseValue5,
        strenValue5,
        bonusCPPercent,
        equipSkill,
        equipExtraLineup,
        equipExtraSkill,
        equipExtraText,
    }
}
