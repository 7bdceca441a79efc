/*
 * Seventeen costume members, implicitly valued 0 to 16 in declaration order.
 */
namespace ExcelEnum
{
    public enum CostumesData
    {
        costumesID,
        name,
        belongRoleInfo,
        qualityStar,
        iconID,
        assetID,
        battleAssetID,
        unlockPrice,
        /// <summary>
        /// The digit in unlockCredit0 and unlockPrice0 is part of the name; their values are 8 and
        /// 9.
        /// </summary>
        unlockCredit0,
        unlockPrice0,
        unlockCredit1,
        unlockPrice1,
        productSalesType,
        unlockConditon,
        propertyID,
        costumesCPBonusPercent,
        costumesCPBonus,
    }
}
