/*
 * Names three members, valued 0 to 2 by their declaration order.
 */
namespace ExcelEnum
{
    public enum AITextData
    {
        textNum,
        text,
        speaker,
    }
}
