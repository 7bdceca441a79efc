/*
 * Two members: enemyLineupTypeID is 0 and enemyLineupTypeName is 1.
 */
namespace ExcelEnum
{
    public enum EnemyLineupTypeData
    {
        enemyLineupTypeID,
        enemyLineupTypeName,
    }
}
