/*
 * Fourteen members valued 0 to 13; the unlock members for levels 2 to 5 take 5 to 8, the level 1
 * to 5 property IDs take 9 to 13.
 */
namespace ExcelEnum
{
    public enum AstrolabeData
    {
        astrolabeID,
        name,
        layout,
        colorSetOfAstrolabe,
        description,
        unlockToLV2,
        unlockToLV3,
        unlockToLV4,
        unlockToLV5,
        astrPropertyIDLV1,
        astrPropertyIDLV2,
        astrPropertyIDLV3,
        astrPropertyIDLV4,
        astrPropertyIDLV5,
    }
}
