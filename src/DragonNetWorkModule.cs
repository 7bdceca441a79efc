using System;
using com.teldatia.game.protobuf;

/// <summary>
/// Dragon treasure requests: the whole server's contribution with its ranking exchange list, and
/// the normal exchange list (the home asks with type 1, the dragon coin broadcast with 0; either
/// reply is the list the dragon view shows). The lists, the contribution and the normal list's
/// next refresh time go to DragonModule. Also exchanging an entry.
/// </summary>
public class DragonNetWorkModule : DataModuleBase
{
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    public void RequestWholeServerCPList(Action iCallBack)
    {
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(new TreasureWholeServerCPPacket(), (RootPacket iRootPacket) =>
        {
            TreasureWholeServerCPRes _res = iRootPacket.TreasureWholeServerCPRes;
            Singleton<DragonModule>.Ins.WholeServerCP = _res.wholeServerCP;
            Singleton<DragonModule>.Ins.SetExchangeItemList(eDragonExchangeType.allServerContribution, _res.exchangeList);
            iCallBack();
        });
    }

    /// <summary>
    /// Exchanges one entry of the normal list; the cost and the item (new totals) go to the data
    /// modules. A reply with an error code goes to the shared error handler and does not call back.
    /// </summary>
    public void RequestExchangeItem(int iExchangeID, Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new TreasureExchangePacket { exchangeID = iExchangeID }, (RootPacket iRootPacket) =>
        {
            TreasureExchangeRes _res = iRootPacket.TreasureExchangeRes;
            if (_res.errorCode != 0)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
                return;
            }

            RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(_res.costList));
            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(RPSUtility.Convert.GetObjClassMany_to_One(_res.getList), true);
            iCallBack();
        });
    }

    public void RequestGetExchangeList(int iType, Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new TreasureExchangeListPacket { type = iType }, (RootPacket iRootPacket) =>
        {
            TreasureExchangeListRes _res = iRootPacket.TreasureExchangeListRes;
            Singleton<DragonModule>.Ins.SetExchangeItemList(eDragonExchangeType.normal, _res.exchangeList);
            Singleton<DragonModule>.Ins.SetRefreshTime(Utility.ServerLongToDateTime(_res.nextRefrshTime));
            iCallBack();
        });
    }
}
