using System;
using com.teldatia.game.protobuf;

/// <summary>
/// Ceremony missions: the newbie ceremony (type 0) and the daily ceremony (type 1), as the ceremony
/// broadcast numbers them, and their quests' rewards. The latest mission reply is kept for the
/// ceremony view.
/// </summary>
public class CeremonyNetWorkModule : DataModuleBase
{
    /// <summary>
    /// The ceremony, its deadline and its quests from the latest request.
    /// </summary>
    public CeremonyQuestRes CeremonyQuestRes { get; private set; }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    public void RequestNewbieCeremonyMission(Action iCallBack)
    {
        RequestCeremonyMission(0, iCallBack);
    }

    public void RequestAllCeremonyMission(Action iCallBack)
    {
        RequestCeremonyMission(1, iCallBack);
    }

    /// <summary>
    /// Takes a completed quest's reward; the reward (new totals) goes to the data modules and is
    /// shown. A reply with an error code goes to the shared error handler and does not call back.
    /// </summary>
    public void RequestCeremonyReward(int iQuestID, Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new CQRewardPacket { questID = iQuestID }, (RootPacket iRootPacket) =>
        {
            CQRewardRes _res = iRootPacket.CQRewardRes;
            if (_res.errorCode != 0)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
                return;
            }

            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(RPSUtility.Convert.GetObjClassMany_to_One(_res.rewardList), true);
            iCallBack();
        });
    }

    void RequestCeremonyMission(int iType, Action iCallBack)
    {
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(new CeremonyQuestPacket { type = iType }, (RootPacket iRootPacket) =>
        {
            CeremonyQuestRes = iRootPacket.CeremonyQuestRes;
            iCallBack();
        });
    }
}
