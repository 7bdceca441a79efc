/*
 * Three members: encourageID 0, encourageGroup 1, encourageWord 2, by position.
 */
namespace ExcelEnum
{
    public enum BattleEncourangeData
    {
        encourageID,
        encourageGroup,
        encourageWord,
    }
}
