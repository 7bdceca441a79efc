/// <summary>
/// 烤肉邀請名單中的一位好友：在捲動列表中的位置、頭像物件名稱與是否被勾選邀請
/// </summary>
public class EatFriendData
{
    public int playerID;
    public int iScrollIdx;
    public string iIconObjName;
    public bool iSelectState;

    /// <summary>
    /// Stores the four values as given, with no checks. iScrollIdx is expected to be the friend's
    /// row in the scrolling list.
    /// </summary>
    public EatFriendData(int iPlayerID, int iScrollIndex, string iIconObjectName, bool iSelect)
    {
        playerID = iPlayerID;
        iScrollIdx = iScrollIndex;
        iIconObjName = iIconObjectName;
        iSelectState = iSelect;
    }
}
