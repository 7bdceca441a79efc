/*
 * Four chat members, implicitly valued 0 to 3 in declaration order.
 */
namespace ExcelEnum
{
    public enum CoBattleChatData
    {
        chatGroup,
        chatIconID,
        chatDesc,
        chatIcon,
    }
}
