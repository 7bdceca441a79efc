/*
 * Two members: friendDataID is 0 and value is 1, by position.
 */
namespace ExcelEnum
{
    public enum FriendData
    {
        friendDataID,
        value,
    }
}
