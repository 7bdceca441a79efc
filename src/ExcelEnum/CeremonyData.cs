/*
 * Eleven ceremony members valued 0 to 10; the five quest group members take 2 to 6.
 */
namespace ExcelEnum
{
    public enum CeremonyData
    {
        ceremonyID,
        ceremonyTitle,
        questGroupID1,
        questGroupID2,
        questGroupID3,
        questGroupID4,
        questGroupID5,
        rewardItem,
        perPhasePercent,
        perPhaseIncrease,
        ceremonyBanner,
    }
}
