/*
 * Two members: banWordsID is 0 and banWords is 1, by position.
 */
namespace ExcelEnum
{
    public enum ChatBanWordData
    {
        banWordsID,
        banWords,
    }
}
