/// <summary>
/// Facebook 可邀請好友清單(me/invitable_friends)的回應
/// </summary>
public class OtherFriendList
{
    public class OtherFriend
    {
        public string id;
    }

    /// <summary>
    /// Starts as an empty array rather than null.
    /// </summary>
    public OtherFriend[] data = new OtherFriend[0];
}
