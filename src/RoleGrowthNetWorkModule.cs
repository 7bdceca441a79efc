using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;

/// <summary>
/// Role and equipment growth requests: skills, experience books, stars, summoning by shards,
/// quality transfer, the team in use, and wearing, improving, promoting, inheriting and breaking
/// down equipment. Every reply brings the changed roles, equipment and items as new totals in its
/// cost and get lists, which go to the data modules before the caller's callback runs. A reply
/// with an error code goes to the shared error handler and does not call back.
/// </summary>
public class RoleGrowthNetWorkModule : DataModuleBase
{
    public static RoleGrowthNetWorkModule Ins { get { return Singleton<RoleGrowthNetWorkModule>.Ins; } }

    /// <summary>
    /// A skill upgrade of one role: which skill and by how many levels. ResponseAction runs after
    /// a successful reply; any reply clears it.
    /// </summary>
    public class SkillUpgradeReq
    {
        public Action ResponseAction;

        RoleMain m_role;
        SkillEnum.eSkillType m_eSkillType;
        int m_improveLv = 1;

        public static SkillUpgradeReq ToCreate(RoleMain iRole)
        {
            return new SkillUpgradeReq { m_role = iRole };
        }

        public void SetType(SkillEnum.eSkillType ieSkillType)
        {
            m_eSkillType = ieSkillType;
        }

        public void SetImproveLv(int iImproveLv)
        {
            m_improveLv = iImproveLv;
        }

        public RoleMain Role { get { return m_role; } }
        public SkillEnum.eSkillType SkillType { get { return m_eSkillType; } }
        public int ImproveLv { get { return m_improveLv; } }
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    #region Role

    public void UpgradeSkill(SkillUpgradeReq iReq)
    {
        UpgradeSkillPacket _packet = new UpgradeSkillPacket { roleSid = iReq.Role.serialID, skillType = (int)iReq.SkillType, improveLv = iReq.ImproveLv };
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRootPacket) =>
        {
            UpgradeSkillRes _res = iRootPacket.UpgradeSkillRes;
            Action _responseAction = iReq.ResponseAction;
            iReq.ResponseAction = null;
            if (IsError(_res.errorCode))
            {
                return;
            }

            GetObjClass _items = new GetObjClass();
            _items.itemList.AddRange(_res.itemClass);
            RPSUtility.Logic.SetToDataModule_ReturnDiff(_items);
            Singleton<PlayerModule>.Ins.TriggerSkillRecover_IfNotFull();
            for (int i = 0; i < iReq.ImproveLv; i++)
            {
                iReq.Role.Skill_ImproveLv(iReq.SkillType);
            }

            if (_responseAction != null)
            {
                _responseAction();
            }
        });
    }

    public void RequestUseExpBook(RoleMain iRole, Item iBook, int iAmount, Action iCallBack)
    {
        Send(new UpRoleExpPacket { roleSid = iRole.serialID, itemID = iBook.itemID, amount = iAmount }, iRootPacket => iRootPacket.UpRoleExpRes.errorCode,
            iRootPacket => Apply(iRootPacket.UpRoleExpRes.costList, iRootPacket.UpRoleExpRes.getList), iCallBack);
    }

    public void RequestPromoteRoleStar(int iRoleSerialID, Action iCallBack)
    {
        Send(new OverfulfilRolePacket { actionType = 0, roleSid = iRoleSerialID }, iRootPacket => iRootPacket.OverfulfilRoleRes.errorCode,
            iRootPacket => Apply(iRootPacket.OverfulfilRoleRes.costList, iRootPacket.OverfulfilRoleRes.getList), iCallBack);
    }

    public void RequestSummonRoleByShred(int iRoleMainID, Action iCallBack)
    {
        Send(new SummonRoleByShredPacket { roleID = iRoleMainID }, iRootPacket => iRootPacket.SummonRoleByShredRes.errorCode,
            iRootPacket => Apply(iRootPacket.SummonRoleByShredRes.costList, iRootPacket.SummonRoleByShredRes.getList), iCallBack);
    }

    /// <summary>
    /// The transferred role comes back as roleClass; the role keeps its serial ID and takes the
    /// new main ID.
    /// </summary>
    public void RequestRoleOnTransfer(RoleMain iRole, Action iCallBack)
    {
        Send(new TransferRolePacket { roleSid = iRole.serialID }, iRootPacket => iRootPacket.TransferRoleRes.errorCode, iRootPacket =>
        {
            TransferRoleRes _res = iRootPacket.TransferRoleRes;
            RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(_res.costList));
            if (_res.roleClass != null)
            {
                Singleton<RoleMainModule>.Ins.TargetRoleOnTransfer(iRole, _res.roleClass);
            }
        }, iCallBack);
    }

    /// <summary>
    /// iCallBack is given the reply's error code, 0 on success.
    /// </summary>
    public void SetUseTeamID(int iTeamID, Action<int> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new SetUseTeamIDPacket { teamID = iTeamID }, (RootPacket iRootPacket) =>
        {
            iCallBack(iRootPacket.SetUseTeamIDRes.errorCode);
        });
    }

    #endregion

    #region Equip

    public void RequestWearEquip(Equip iEquip, RoleMain iRole, Action iCallBack)
    {
        WearEquipPacket _packet = new WearEquipPacket { roleSid = iRole.serialID };
        _packet.equipSid.Add(iEquip.numberSerialID);
        SendWear(_packet, iCallBack);
    }

    public void RequestWearBestEquip(List<Equip> iEquips, RoleMain iRole, Action iCallBack)
    {
        WearEquipPacket _packet = new WearEquipPacket { roleSid = iRole.serialID };
        _packet.equipSid.AddRange(iEquips.ConvertAll(iEquip => iEquip.numberSerialID));
        SendWear(_packet, iCallBack);
    }

    public void RequestUnloadOneEquip(Equip iEquip, RoleMain iRole, Action iCallBack)
    {
        UnloadEquipPacket _packet = new UnloadEquipPacket { roleSid = iRole.serialID };
        _packet.equipSid.Add(iEquip.numberSerialID);
        SendUnload(_packet, iCallBack);
    }

    public void RequestUnloadRoleEquips(RoleMain iRole, Action iCallBack)
    {
        SendUnload(new UnloadEquipPacket { roleSid = iRole.serialID }, iCallBack);
    }

    /// <summary>
    /// Role serial ID 0 asks for every role's equipment.
    /// </summary>
    public void RequestUnloadAllRoleEquips(Action iCallBack)
    {
        SendUnload(new UnloadEquipPacket { roleSid = 0 }, iCallBack);
    }

    /// <summary>
    /// iCallBack is told whether the improved piece became a role's best piece to wear.
    /// </summary>
    public void RequestEquipImprove(Equip iEquip, int iImproveLv, Action<bool> iCallBack)
    {
        Send(new EquipImprovePacket { equipSid = iEquip.numberSerialID, improveLv = iImproveLv }, iRootPacket => iRootPacket.EquipImproveRes.errorCode,
            iRootPacket => Apply(iRootPacket.EquipImproveRes.costList, iRootPacket.EquipImproveRes.getList), () => iCallBack(IsBecomeBestEquip(iEquip)));
    }

    public void RequestEquipPromote(Equip iEquip, List<Equip> iConsumeEquips, Action<bool> iCallBack)
    {
        EquipPromotePacket _packet = new EquipPromotePacket { equipSid = iEquip.numberSerialID };
        _packet.consumeEquipSid.AddRange(iConsumeEquips.ConvertAll(iConsume => iConsume.numberSerialID));
        Send(_packet, iRootPacket => iRootPacket.EquipPromoteRes.errorCode,
            iRootPacket => Apply(iRootPacket.EquipPromoteRes.costList, iRootPacket.EquipPromoteRes.getList), () => iCallBack(IsBecomeBestEquip(iEquip)));
    }

    /// <summary>
    /// The broken down pieces are removed from the bag; their return items are shown.
    /// </summary>
    public void RequestEquipsBreakdown(List<Equip> iEquips, Action iCallBack)
    {
        EquipBreakdownPacket _packet = new EquipBreakdownPacket();
        _packet.equipSid.AddRange(iEquips.ConvertAll(iEquip => iEquip.numberSerialID));
        Send(_packet, iRootPacket => iRootPacket.EquipBreakdownRes.errorCode, iRootPacket =>
        {
            foreach (Equip _equip in iEquips)
            {
                Singleton<EquipModule>.Ins.RemoveEquip(_equip);
            }

            GetObjClass _gain = Apply(iRootPacket.EquipBreakdownRes.costList, iRootPacket.EquipBreakdownRes.getList);
            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(_gain, false);
        }, iCallBack);
    }

    /// <summary>
    /// The role's worn piece passes its growth to iNewEquip.
    /// </summary>
    public void RequestInheritEquip(RoleMain iRole, Equip iWearEquip, Equip iNewEquip, Action iCallBack)
    {
        InheritEquipPacket _packet = new InheritEquipPacket { roleSid = iRole.serialID, wearEquipSid = iWearEquip.numberSerialID, newEquipSid = iNewEquip.numberSerialID };
        Send(_packet, iRootPacket => iRootPacket.InheritEquipRes.errorCode,
            iRootPacket => Apply(iRootPacket.InheritEquipRes.costList, iRootPacket.InheritEquipRes.getList), iCallBack);
    }

    void SendWear(WearEquipPacket iPacket, Action iCallBack)
    {
        Send(iPacket, iRootPacket => iRootPacket.WearEquipRes.errorCode,
            iRootPacket => Apply(iRootPacket.WearEquipRes.costList, iRootPacket.WearEquipRes.getList), iCallBack);
    }

    void SendUnload(UnloadEquipPacket iPacket, Action iCallBack)
    {
        Send(iPacket, iRootPacket => iRootPacket.UnloadEquipRes.errorCode,
            iRootPacket => Apply(iRootPacket.UnloadEquipRes.costList, iRootPacket.UnloadEquipRes.getList), iCallBack);
    }

    /// <summary>
    /// True when iEquip is now some role's best piece that the role does not wear.
    /// </summary>
    static bool IsBecomeBestEquip(Equip iEquip)
    {
        bool _isBest = false;
        foreach (RoleMain _role in Singleton<RoleMainModule>.Ins.GetAllRole())
        {
            Singleton<EquipModule>.Ins.OnUpdateRoleBestEquip(_role);
            if (Singleton<EquipModule>.Ins.GetCanWearBestEquipFor(_role).Contains(iEquip))
            {
                _isBest = true;
            }
        }

        return _isBest;
    }

    #endregion

    void Send(object iPacket, Func<RootPacket, int> iErrorCode, Action<RootPacket> iApply, Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(iPacket, (RootPacket iRootPacket) =>
        {
            if (IsError(iErrorCode(iRootPacket)))
            {
                return;
            }

            iApply(iRootPacket);
            iCallBack();
        });
    }

    static GetObjClass Apply(List<GetObjClass> iCostList, List<GetObjClass> iGetList)
    {
        RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(iCostList));
        return RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(iGetList));
    }

    static bool IsError(int iErrorCode)
    {
        if (iErrorCode == 0)
        {
            return false;
        }

        Singleton<LoadingViewModule>.Ins.Loading(false);
        RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)iErrorCode);
        return true;
    }
}
