/*
 * Nine members valued 0 to 8; the five power coefficient members take 4 to 8.
 */
namespace ExcelEnum
{
    public enum ExperimentLineupData
    {
        experimentLineupID,
        enemyLineupID,
        lineupType,
        lineupGroup,
        enemy1PowerCoef,
        enemy2PowerCoef,
        enemy3PowerCoef,
        enemy4PowerCoef,
        enemy5PowerCoef,
    }
}
