/*
 * Tracks the daily and accumulated deposit and consume activities. For each type it stores one
 * record (current amount and received mission IDs) and that type's mission list sorted by goal.
 * RequestDepositGetReceiveStatePacket must succeed for a type before GetDepositDataByType returns
 * anything for it, so until then CheckDepositCanReceiveByType reports false. Claiming a reward
 * adds the mission ID to the stored record, so the can-receive check changes without another
 * fetch. The shared request methods write into whatever list and dictionary the caller passes, and
 * the module passes its own two fields. A game restart empties both fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;

/// <summary>
/// 儲值/消費活動(每日、累積)：向Server取得各類型目前的金額、已領取的目標與目標列表，並領取目標獎勵。
/// 新玩家儲值(NewIAPModule)也透過這裡收送封包。
/// </summary>
public class DepositModule : DataModuleBase
{
    /// <summary>
    /// Holds at most one record per deposit type, because RequestDepositMission removes the old
    /// record before adding the new one.
    /// </summary>
    private List<NewIAPDepositData> m_depositDataList = new List<NewIAPDepositData>();
    /// <summary>
    /// Each list is sorted by ascending goalValue when it is stored.
    /// </summary>
    private Dictionary<eDepositType, List<DepositMissionClass>> m_dic_DepositMission = new Dictionary<eDepositType, List<DepositMissionClass>>();

    /// <summary>
    /// 每日、累積儲值/消費的資料(每個類型一筆)
    /// </summary>
    public List<NewIAPDepositData> DepositDataList
    {
        get { return m_depositDataList; }
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        // Emptying both containers means every type has to be fetched again after the restart.
        SetDepositDataListClear();
    }

    /// <summary>
    /// 清除資料，下次開啟時重新向Server取得
    /// </summary>
    public void SetDepositDataListClear()
    {
        m_depositDataList.Clear();
        m_dic_DepositMission.Clear();
    }

    public NewIAPDepositData GetDepositDataByType(eDepositType iDepositType)
    {
        // Returns null for a type that has not been fetched yet, or whose data was cleared.
        return m_depositDataList.FirstOrDefault(_iData => _iData.depositType == iDepositType);
    }

    public List<DepositMissionClass> GetDepositSettingsData(eDepositType iDepositType)
    {
        List<DepositMissionClass> _missions;
        // For an unfetched type this returns a new empty list that is not stored, so adding to it
        // changes nothing in the module.
        return m_dic_DepositMission.TryGetValue(iDepositType, out _missions) ? _missions : new List<DepositMissionClass>();
    }

    public void RequestDepositGetReceiveStatePacket(eDepositType iDepositType, Action iSuccessCallBack, Action iFailCallBack)
    {
        RequestDepositMission(iDepositType, m_depositDataList, m_dic_DepositMission, iSuccessCallBack, iFailCallBack);
    }

    public void RequestDepositReceiveGiftPacket(eDepositType iDepositType, int iDcID, Action iSuccessCallBack, Action iFailCallBack)
    {
        RequestReceiveDepositReward(iDepositType, iDcID, m_depositDataList, iSuccessCallBack, iFailCallBack);
    }

    public bool CheckDepositCanReceiveByType(eDepositType iDepositType)
    {
        // Returns false for an unfetched type, because IsCanReceive gets null data.
        return IsCanReceive(GetDepositDataByType(iDepositType), GetDepositSettingsData(iDepositType));
    }

    #region 共用：封包與規則

    /// <summary>
    /// 取得一個類型的金額、已領取的目標與目標列表(依目標金額排序)，存入 iDataList 與 iDic_Mission
    /// </summary>
    public void RequestDepositMission(eDepositType iDepositType, List<NewIAPDepositData> iDataList, Dictionary<eDepositType, List<DepositMissionClass>> iDic_Mission, Action iSuccessCallBack, Action iFailCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new GetDepositMissionPacket() { depositType = (int)iDepositType }, (RootPacket iRootPacket) =>
        {
            GetDepositMissionRes _res = iRootPacket.GetDepositMissionRes;
            // On a null reply or a non-zero error code, only the fail callback runs and both
            // containers stay as they were.
            if (_res == null || _res.errorCode != 0)
            {
                iFailCallBack();
                return;
            }

            // Removing the old record before adding the new one keeps a single record per type.
            iDataList.RemoveAll(_iData => _iData.depositType == iDepositType);
            // The received IDs are copied into a new list, so the IDs that
            // RequestReceiveDepositReward adds later go into this list and not into the reply.
            iDataList.Add(new NewIAPDepositData(iDepositType, _res.nowAmount, new List<int>(_res.receivedID), GetDepositName(iDepositType)));
            // For example, goals 300, 100, 500 are stored as 100, 300, 500.
            iDic_Mission[iDepositType] = _res.missionList.OrderBy(_iMission => _iMission.goalValue).ToList();
            iSuccessCallBack();
        });
    }

    /// <summary>
    /// 領取目標獎勵：成功時把目標記為已領取(iDataList 中該類型的資料)並顯示獲得的物品
    /// </summary>
    public void RequestReceiveDepositReward(eDepositType iDepositType, int iDcID, List<NewIAPDepositData> iDataList, Action iSuccessCallBack, Action iFailCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new ReceiveDepositRewardPacket() { depositType = (int)iDepositType, dc_id = iDcID }, (RootPacket iRootPacket) =>
        {
            ReceiveDepositRewardRes _res = iRootPacket.ReceiveDepositRewardRes;
            if (_res == null || _res.errorCode != 0)
            {
                iFailCallBack();
                return;
            }

            // If the type has never been fetched, no record is marked, but the reward frame is
            // still shown. The Contains check stops an ID from being added twice.
            NewIAPDepositData _data = iDataList.FirstOrDefault(_iData => _iData.depositType == iDepositType);
            if (_data != null && !_data.dcID.Contains(iDcID))
            {
                _data.dcID.Add(iDcID);
            }

            // iSuccessCallBack is handed to the reward frame instead of being called here.
            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(_res.getList, true, iSuccessCallBack);
        });
    }

    public string GetDepositName(eDepositType iDepositType)
    {
        // The NewIAP accumulate types use the same texts as the normal accumulate types. Any other
        // type gets an empty name.
        switch (iDepositType)
        {
            case eDepositType.EveryDayDeposit:
                return Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Deposit.EveryDayDeposit_Reward);
            case eDepositType.EveryDayConsume:
                return Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Deposit.EveryDayConsume_Reward);
            case eDepositType.AccumulateDeposit:
            case eDepositType.NewIAPAccumulateDeposit:
                return Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Deposit.AccumulateDeposit_Reward);
            case eDepositType.AccumulateConsume:
            case eDepositType.NewIAPAccumulateConsume:
                return Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Deposit.AccumulateConsume_Reward);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// 目標是否已領取
    /// </summary>
    public bool IsReceived(NewIAPDepositData iData, int iDcID)
    {
        // A null record counts as not received.
        return iData != null && iData.dcID.Contains(iDcID);
    }

    /// <summary>
    /// 是否有已達成但還沒領取的目標
    /// </summary>
    public bool IsCanReceive(NewIAPDepositData iData, List<DepositMissionClass> iMissions)
    {
        if (iData == null)
        {
            return false;
        }
        // For example, with nowAmount 300 and goals 100 (received), 300 (not received) and 500,
        // the 300 goal makes this true. The 500 goal has not been reached.
        return iMissions.Any(_iMission => _iMission.goalValue <= iData.nowAmount && !IsReceived(iData, _iMission.dc_id));
    }

    /// <summary>
    /// 目標的獎勵(OtherRewardData)
    /// </summary>
    public List<OtherRewardData> GetRewardIconData(DepositMissionClass iMission)
    {
        List<OtherRewardData> _rewards = Singleton<SettingsModule>.Ins.GetSettingsData<OtherRewardData>();
        // Each reward ID expands to every OtherRewardData row with that ID, in rewardID order. An
        // ID with no matching row adds nothing.
        return iMission.rewardID
            .SelectMany(_iID => _rewards.FindAll(_iReward => _iReward.otherRewardID == _iID))
            .ToList();
    }

    #endregion
}
