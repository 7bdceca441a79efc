using System;
using com.teldatia.game.protobuf;

/// <summary>
/// Month card requests: the card list, buying a card and taking a card's reward. The list goes to
/// MonthCardModule; the coin paid and the rewards (new totals) go to the data modules. A reply with an error
/// code goes to the shared error handler and does not call back.
/// </summary>
public class MonthCardNetWorkModule : DataModuleBase
{
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    /// <summary>
    /// Refills MonthCardModule's list from the server. iIsSpecialHome marks the home page's call;
    /// the request is the same.
    /// </summary>
    public void RequestGetMonthInfoListPacket(Action iCallBack, bool iIsSpecialHome)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new GetMonthInfoListPacket(), (RootPacket iRootPacket) =>
        {
            MonthCardModule _monthCardModule = Singleton<MonthCardModule>.Ins;
            _monthCardModule.RestMonthInfoClassList();
            _monthCardModule.SetMonthInfo(iRootPacket.GetMonthInfoListRes.monthInfoList);
            Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.MonthCard, _monthCardModule.IsCanReceiveStauts());
            iCallBack();
        });
    }

    public void RequestGetMonthInfoBuy(MonthCardData iMonthCardData, Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new GetMonthInfoBuyPacket { monthInfoID = iMonthCardData.monthCardID }, (RootPacket iRootPacket) =>
        {
            GetMonthInfoBuyRes _res = iRootPacket.GetMonthInfoBuyRes;
            if (_res.errorCode != 0)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
                return;
            }

            RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(_res.costList));
            if (Singleton<MonthCardModule>.Ins.GetMonthInfoClassList().Exists(x => x.monthInfoID == iMonthCardData.monthCardID))
            {
                Singleton<MonthCardModule>.Ins.SetIsActivity(iMonthCardData.monthCardID);
            }
            iCallBack();
        });
    }

    public void RequestGetMonthInfoReceive(int iMonthInfoID, Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new GetMonthInfoReceivePacket { monthInfoID = iMonthInfoID }, (RootPacket iRootPacket) =>
        {
            GetMonthInfoReceiveRes _res = iRootPacket.GetMonthInfoReceiveRes;
            if (_res.errorCode != 0)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
                return;
            }

            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(RPSUtility.Convert.GetObjClassMany_to_One(_res.getList), true);
            iCallBack();
        });
    }
}
