/*
 * Ten members valued 0 to 9; the five per-enemy power coefficients take 5 to 9.
 */
namespace ExcelEnum
{
    public enum EnemyGroupData
    {
        groupID,
        lineupID,
        enemyLV,
        enemyStar,
        enemyQuality,
        enemy1PowerCoef,
        enemy2PowerCoef,
        enemy3PowerCoef,
        enemy4PowerCoef,
        enemy5PowerCoef,
    }
}
