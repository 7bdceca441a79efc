/*
 * Ten quest members valued 0 to 9; reordering them shifts every later value.
 */
namespace ExcelEnum
{
    public enum CeremonyQuestData
    {
        ceremonyQuestID,
        questGroupID,
        ceremonyPage,
        questOrder,
        questText,
        actionID,
        actionTarget,
        count,
        rewardPack,
        swichToSystem,
    }
}
