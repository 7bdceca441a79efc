/*
 * Twenty-one lineup members valued 0 to 20; six lineup-wide members come before the per-enemy
 * slots.
 */
namespace ExcelEnum
{
    public enum EnemyLineupData
    {
        enemyLineupID,
        elementType,
        jobType,
        otherType,
        mainEnemy,
        bossOrNot,
        /// <summary>
        /// Each of five slots takes three members, so slot n's ID is 3n + 3, e.g. enemyID_2 is 9
        /// and enemyID_5 is 18.
        /// </summary>
        enemyID_1,
        enemyQuality_1,
        enemyType_1,
        enemyID_2,
        enemyQuality_2,
        enemyType_2,
        enemyID_3,
        enemyQuality_3,
        enemyType_3,
        enemyID_4,
        enemyQuality_4,
        enemyType_4,
        enemyID_5,
        enemyQuality_5,
        enemyType_5,
    }
}
