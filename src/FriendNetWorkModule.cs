/*
 * Sends friend-list, add-friend and delete-friend packets through NetWorkModule and shows the
 * loading view from send until reply. The list request hands the server's list to the callback
 * without checking any error code. Add and delete pass a nonzero errorCode to the shared handler
 * and skip the callback, so their callers only hear of success.
 */
using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;

/// <summary>
/// Friend requests: the friend list, adding a player by ID and removing a friend. A reply with an
/// error code goes to the shared error handler and does not call back.
/// </summary>
public class FriendNetWorkModule : DataModuleBase
{
    /// <summary>
    /// The module holds no state, so there is nothing to react to here.
    /// </summary>
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    public void RequestFriendList(Action<List<FriendClass>> iCallBack)
    {
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(new FriendListPacket(), (RootPacket iRootPacket) =>
        {
            // Loading is turned off before the callback runs, so it is off whatever the caller
            // does next.
            Singleton<LoadingViewModule>.Ins.Loading(false);
            iCallBack(iRootPacket.FriendListRes.friendList);
        });
    }

    public void RequestMakeFriend(int iPlayerID, Action iCallBack)
    {
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(new MakeFriendPacket { playerID = iPlayerID }, (RootPacket iRootPacket) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            // Zero means success; any other value is cast to eErrorCodeType for the shared
            // handler.
            if (iRootPacket.MakeFriendRes.errorCode != 0)
            {
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)iRootPacket.MakeFriendRes.errorCode);
                return;
            }

            iCallBack();
        });
    }

    public void RequestDeleteFriend(int iPlayerID, Action iCallBack)
    {
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(new DeleteFriendPacket { playerID = iPlayerID }, (RootPacket iRootPacket) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            if (iRootPacket.DeleteFriendRes.errorCode != 0)
            {
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)iRootPacket.DeleteFriendRes.errorCode);
                return;
            }

            iCallBack();
        });
    }
}
