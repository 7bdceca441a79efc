using System;
using com.teldatia.game.protobuf;

/// <summary>
/// Costume requests: the player's costumes and the costumes on show in the costume shop, both
/// handed to CostumeModule.
/// </summary>
public class CostumeNetworkModule : DataModuleBase
{
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    public void GetAllCostume(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new GetAllCostumePacket(), (RootPacket iRootPacket) =>
        {
            Singleton<CostumeModule>.Ins.SetCostumesState(iRootPacket.GetAllCostumeRes.costumeList);
            iCallBack();
        });
    }

    public void GetCostumeShow(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new GetCostumeShowPacket(), (RootPacket iRootPacket) =>
        {
            Singleton<CostumeModule>.Ins.SetCostumeShowList(iRootPacket.GetCostumeShowRes.costumeShowList);
            iCallBack();
        });
    }
}
