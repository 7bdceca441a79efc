/*
 * Two members: allowSymbolID is 0 and allowSymbols is 1, by position.
 */
namespace ExcelEnum
{
    public enum ChatAllowMarkData
    {
        allowSymbolID,
        allowSymbols,
    }
}
