/*
 * Comparer for sorting friend records in descending order, first by last login time and then by
 * player level.
 */
using System.Collections.Generic;
using com.teldatia.game.protobuf;

/// <summary>
/// 好友列表排序：最近上線的在前，上線時間相同時等級高的在前
/// </summary>
public class SortFriend : IComparer<FriendClass>
{
    public int Compare(FriendClass iFriendA, FriendClass iFriendB)
    {
        // B is compared to A, not A to B, so later login times come first; a zero result falls
        // through to the level.
        int _result = iFriendB.last_login_time.CompareTo(iFriendA.last_login_time);
        if (_result != 0)
        {
            return _result;
        }
        // Equal login time and level return 0, and an unstable sort may then put those friends in
        // any order.
        return iFriendB.player_lv.CompareTo(iFriendA.player_lv);
    }
}
