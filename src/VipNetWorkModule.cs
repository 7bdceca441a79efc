using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;

/// <summary>
/// VIP requests: today's buy counts (coin, energy, skill points), buying each of them and buying a
/// VIP level's gift. The counts go to VipModule.BuyPointGoldDataList; costs and gains (new totals)
/// go to the data modules. A reply with an error code goes to the shared error handler and does not
/// call back.
/// </summary>
public class VipNetWorkModule : DataModuleBase
{
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    public void RequestVIPDetailPacket(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new VIPDetailPacket(), (RootPacket iRootPacket) =>
        {
            VIPDetailRes _res = iRootPacket.VIPDetailRes;
            SetBuyCount(_res.buyEnergyCount, _res.pointGoldCount, _res.buySkillCount);
            iCallBack();
        });
    }

    public void RequestPointGoldPacket(int iBuyTimes, Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new PointGoldPacket { buyTimes = iBuyTimes }, (RootPacket iRootPacket) =>
        {
            PointGoldRes _res = iRootPacket.PointGoldRes;
            OnBuyRes(_res.errorCode, _res.buyEnergyCount, _res.pointGoldCount, _res.buySkillCount, _res.costList, _res.getList, iCallBack);
        });
    }

    public void RequestBuyEnergyPacket(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new BuyEnergyPacket(), (RootPacket iRootPacket) =>
        {
            BuyEnergyRes _res = iRootPacket.BuyEnergyRes;
            OnBuyRes(_res.errorCode, _res.buyEnergyCount, _res.pointGoldCount, _res.buySkillCount, _res.costList, _res.getList, iCallBack);
        });
    }

    public void RequestBuySkillPacket(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new BuySkillPacket(), (RootPacket iRootPacket) =>
        {
            BuySkillRes _res = iRootPacket.BuySkillRes;
            OnBuyRes(_res.errorCode, _res.buyEnergyCount, _res.pointGoldCount, _res.buySkillCount, _res.costList, _res.getList, iCallBack);
        });
    }

    public void RequestBuyVipGiftPacket(int iVipLV, Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new BuyVipGiftPacket { vipLV = iVipLV }, (RootPacket iRootPacket) =>
        {
            BuyVipGiftRes _res = iRootPacket.BuyVipGiftRes;
            if (IsError(_res.errorCode, () => Singleton<LoadingViewModule>.Ins.Loading(false)))
            {
                return;
            }

            GetObjClass _gain = ApplyCostAndGain(_res.costList, _res.getList);
            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(_gain, false);
            iCallBack();
        });
    }

    /// <summary>
    /// A coin, energy or skill point purchase: the new counts, the cost and the gain.
    /// </summary>
    void OnBuyRes(int iErrorCode, int iBuyEnergyCount, int iPointGoldCount, int iBuySkillCount, List<GetObjClass> iCostList, List<GetObjClass> iGetList, Action iCallBack)
    {
        if (IsError(iErrorCode, Singleton<LoadingViewModule>.Ins.LoadingCount_Sub))
        {
            return;
        }

        SetBuyCount(iBuyEnergyCount, iPointGoldCount, iBuySkillCount);
        ApplyCostAndGain(iCostList, iGetList);
        iCallBack();
    }

    /// <summary>
    /// The counts bought today, kept as the single entry of VipModule.BuyPointGoldDataList.
    /// </summary>
    void SetBuyCount(int iBuyEnergyCount, int iPointGoldCount, int iBuySkillCount)
    {
        VipModule.Ins.BuyPointGoldDataList.Clear();
        VipModule.Ins.BuyPointGoldDataList.Add(new BuyPointGoldData(iBuyEnergyCount, iPointGoldCount, iBuySkillCount));
    }

    /// <summary>
    /// On an error code the caller's loading is released (its callback will not run) and the
    /// shared error handler shows the error.
    /// </summary>
    bool IsError(int iErrorCode, Action iReleaseLoading)
    {
        if (iErrorCode == 0)
        {
            return false;
        }

        iReleaseLoading();
        RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)iErrorCode);
        return true;
    }

    GetObjClass ApplyCostAndGain(List<GetObjClass> iCostList, List<GetObjClass> iGetList)
    {
        RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(iCostList));
        return RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(iGetList));
    }
}
