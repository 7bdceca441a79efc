/*
 * Sixteen section members valued 0 to 15; reordering any of them shifts the values of all later
 * members.
 */
namespace ExcelEnum
{
    public enum ExperimentSectionData
    {
        experimentSectionID,
        sectionName,
        sectionGroup,
        next,
        mapAssetID,
        beforeMovieID,
        afterMovieID,
        lineupGroup,
        buffGroup,
        enemyLV,
        enemyStar,
        enemyQuality,
        rewardID,
        chgToObjID,
        camera,
        bgm,
    }
}
