/*
 * Two members: battleSettingsID is 0 and value is 1, by position.
 */
namespace ExcelEnum
{
    public enum BattleSettingsData
    {
        battleSettingsID,
        value,
    }
}
