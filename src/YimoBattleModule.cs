/*
 * Keeps the Yimo battle state the server reports: the remaining and bought counts, the boss and
 * its parts, the daily chests, the activity and the rank list. It also sends the Yimo packets that
 * read or change this state. Send_GetYimoState fills most fields through SetYimoState, which reads
 * the boss and its daily rewards from the settings, while the rank, activity, chest, buy and
 * battle packets each update their own part when the answer arrives. A battle runs as
 * Send_StartYimoBattle for the part chosen by SetNowPartData, followed by Send_YimoBattleResult,
 * which sets isNeedUpdateStatePacket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// 逸魔戰場：保存伺服器送來的活動、魔王部位、次數、寶箱與排行資料，並負責送出逸魔相關封包。
/// </summary>
public class YimoBattleModule : DataModuleBase
{
    /// <summary>
    /// These int values are what Send_GetYimoRankListPacket writes into the packet's rankDate.
    /// </summary>
    public enum eRankDate
    {
        ThisWeek = 0,
        LastWeek = 1,
    }

    #region 狀態
    /// <summary>活動開放時間(伺服器時間 long)，由競技場次數封包帶入</summary>
    public long YimoStartDayTime { get; set; }
    public long YimoEndDayTime { get; set; }

    /// <summary>回到逸魔主畫面時是否需要重新要求狀態</summary>
    public bool isNeedUpdateStatePacket { get; set; }

    public int RemainCount { get; private set; }
    public int BuyCount { get; private set; }
    public int BossNowLv { get; private set; }
    public int NowRank { get; private set; }
    public int NowScore { get; private set; }

    public YimoBossMember NowBossData { get; private set; }
    public YimoBossPartMember NowBossPartData { get; private set; }
    public List<YimoChestMember> ChestData { get; private set; }
    public YimoActivityMember YimoActivity { get; private set; }

    public List<YimoRankInfoMember> YimoRankDatas { get; private set; }
    public YimoRankInfoMember MyRankData { get; private set; }
    public long RankEndDate { get; private set; }
    #endregion

    public YimoBattleModule()
    {
        ChestData = new List<YimoChestMember>();
        YimoRankDatas = new List<YimoRankInfoMember>();
        YimoActivity = new YimoActivityMember();
        // NowRank stays -1 until the first state answer sets it.
        NowRank = -1;
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    #region 開放時間
    public bool IsOpenTime()
    {
        DateTime _now = Singleton<TimeModule>.Ins.ServerTime;
        // Start is inclusive and end is exclusive, as in YimoActivityMember.IsOpen.
        return _now >= Utility.ServerLongToDateTime(YimoStartDayTime) && _now < Utility.ServerLongToDateTime(YimoEndDayTime);
    }

    /// <summary>
    /// 開放中為距離結束的時間，未開放時為距離開始的時間；活動已結束則為空字串
    /// </summary>
    public string GetNowCountDownTime()
    {
        DateTime _now = Singleton<TimeModule>.Ins.ServerTime;
        // Before the start, the span runs to the start time, and while open it runs to the end
        // time. After the end, IsOpenTime is false and the span to the start is negative, so the
        // empty string is returned.
        TimeSpan _span = IsOpenTime()
            ? Utility.ServerLongToDateTime(YimoEndDayTime) - _now
            : Utility.ServerLongToDateTime(YimoStartDayTime) - _now;

        if (_span.Ticks <= 0)
        {
            return string.Empty;
        }
        // Hours come from TotalHours, so spans over a day don't wrap: 1 day 2 h 3 min 4 s shows as
        // 26:03:04.
        return string.Format("{0:00}:{1:00}:{2:00}", Math.Floor(_span.TotalHours), _span.Minutes, _span.Seconds);
    }

    /// <summary>時:分</summary>
    public string GetCountDownString_Format2(TimeSpan iSpan)
    {
        // Uses the same hours rule without seconds, so 26 h 3 min shows as 26:03.
        return string.Format("{0:00}:{1:00}", Math.Floor(iSpan.TotalHours), iSpan.Minutes);
    }
    #endregion

    #region 設定資料
    /// <summary>
    /// 加購一次挑戰次數所需的道具：依逸魔的階梯收費表，第 BuyCount + 1 次的價格
    /// </summary>
    public Item ExtraCountItem
    {
        get
        {
            // The store ID for Yimo's step prices is the value of one OtherSettingsData row.
            int _storeID = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(
                ExcelEnum.OtherSettingsData.otherSettingsID, (int)eOtherSettings.YimoStepPurchaseID).value;
            List<StepTollSystemData> _steps = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<StepTollSystemData>>(
                ExcelEnum.StepTollSystemData.storeID, _storeID);
            // 超過表格的購買次數時沿用最後一階的價格
            StepTollSystemData _step = _steps.FirstOrDefault(x => x.purchaseTimes == BuyCount + 1);
            // With BuyCount 2, the row for purchase 3 is used. If the table stops at purchase 5,
            // BuyCount 7 takes the last row in list order.
            if (_step == null)
            {
                _step = _steps.LastOrDefault();
            }
            return new Item(_step.itemID.itemID, _step.itemCost);
        }
    }

    public List<YimoNpcData> DisplayNpcData
    {
        get { return Singleton<SettingsModule>.Ins.GetSettingsData<YimoNpcData>(); }
    }

    public List<YimoRankRewardData> YimoRankRewardDatas
    {
        get { return Singleton<SettingsModule>.Ins.GetSettingsData<YimoRankRewardData>(); }
    }

    public YimoRankInfoMember GetRankInfoByNum(int iNum)
    {
        // Out-of-range indexes return null instead of throwing.
        if (iNum < 0 || iNum >= YimoRankDatas.Count)
        {
            return null;
        }
        return YimoRankDatas[iNum];
    }

    public void SetNowPartData(int iPartID)
    {
        // Looks the part up inside the current NowBossData; with no boss or no matching partID,
        // the selection becomes null.
        NowBossPartData = NowBossData == null ? null : NowBossData.Parts.Find(x => x.PartData.partID == iPartID);
    }

    /// <summary>
    /// 還剩下血量的部位 ID，用於戰鬥時決定哪些部位已被打壞
    /// </summary>
    public List<int> GetLeastPartIDs()
    {
        List<int> _ids = new List<int>();
        if (NowBossData != null)
        {
            foreach (YimoBossPartMember _part in NowBossData.Parts)
            {
                // Parts whose IsBroken is true are left out.
                if (!_part.IsBroken)
                {
                    _ids.Add(_part.PartData.partID);
                }
            }
        }
        return _ids;
    }

    /// <summary>
    /// 依剩餘部位切換魔王模型：剩下的部位顯示原模型，已打壞的部位顯示破損模型
    /// </summary>
    public void SetYimoGoBrokenPart(GameObject iBossGo, List<int> iLeastPart)
    {
        if (iBossGo == null || NowBossData == null)
        {
            return;
        }

        foreach (YimoBossPartMember _part in NowBossData.Parts)
        {
            // A null list counts every part as broken; otherwise a part is broken when its ID is
            // missing from the list.
            bool _isBroken = iLeastPart == null || !iLeastPart.Contains(_part.PartData.partID);
            // Both the normal and the broken model names are set on each pass, so for every child
            // found, one of the two is shown and the other hidden.
            SetChildActive(iBossGo.transform, _part.PartData.partModelName, !_isBroken);
            SetChildActive(iBossGo.transform, _part.PartData.breakPartModelName, _isBroken);
        }
    }

    private void SetChildActive(Transform iRoot, string[] iNames, bool iActive)
    {
        // Parts without model names are skipped.
        if (iNames == null)
        {
            return;
        }
        foreach (string _name in iNames)
        {
            // Each name is searched through the whole hierarchy below iRoot, iRoot included; names
            // that aren't found are ignored.
            Transform _child = FindChild(iRoot, _name);
            if (_child != null)
            {
                _child.gameObject.SetActive(iActive);
            }
        }
    }

    private Transform FindChild(Transform iRoot, string iName)
    {
        // Depth-first: the root is checked before its children, and the first match in child order
        // wins.
        if (iRoot.name == iName)
        {
            return iRoot;
        }
        for (int i = 0; i < iRoot.childCount; i++)
        {
            Transform _result = FindChild(iRoot.GetChild(i), iName);
            if (_result != null)
            {
                return _result;
            }
        }
        return null;
    }
    #endregion

    #region 封包
    /// <summary>
    /// 要求目前的逸魔狀態，回傳 false 代表不在活動日期內或資料錯誤
    /// </summary>
    public void Send_GetYimoState(Action<bool> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new GetYimoStatePacket(), (RootPacket iRes) =>
        {
            // The callback gets SetYimoState's result, and the state fields only change when that
            // result is true.
            bool _result = SetYimoState(iRes.GetYimoStateRes);
            if (iCallBack != null)
            {
                iCallBack(_result);
            }
        });
    }

    private bool SetYimoState(GetYimoStateRes iRes)
    {
        // An error answer leaves every field as it was.
        if (iRes == null || iRes.errorCode != 0)
        {
            return false;
        }

        // The boss must exist in the YimoBossData settings; otherwise the answer is rejected
        // before any field is written.
        YimoBossData _bossData = Singleton<SettingsModule>.Ins.GetSettingsData<YimoBossData>().Find(x => x.bossID == iRes.bossID);
        if (_bossData == null)
        {
            Debug.LogError("找不到逸魔魔王資料 bossID : " + iRes.bossID);
            return false;
        }

        RemainCount = iRes.remainCount;
        BuyCount = iRes.buyCount;
        BossNowLv = iRes.bossLv;
        NowRank = iRes.nowRank;
        NowScore = iRes.nowScore;

        // NowBossData is replaced on every state answer, which is why the selected part is looked
        // up again below.
        NowBossData = new YimoBossMember(_bossData, iRes.partID, iRes.partHpRate);
        // 目前選擇的部位沿用舊的選擇，資料更新後重新指向新的部位物件
        if (NowBossPartData != null)
        {
            // Looked up by partID in the new boss; if that part is no longer there, the selection
            // becomes null.
            SetNowPartData(NowBossPartData.PartData.partID);
        }

        ChestData = new List<YimoChestMember>();
        // Only daily rewards whose group matches the boss's group are taken; with no group on the
        // boss, the list is empty.
        List<YimoDailyRewardData> _rewards = Singleton<SettingsModule>.Ins.GetSettingsData<YimoDailyRewardData>()
            .FindAll(x => _bossData.dailyRewardGroup != null && x.dailyRewardGroup == _bossData.dailyRewardGroup.dailyRewardGroup);
        for (int i = 0; i < _rewards.Count; i++)
        {
            // Chest states pair with rewards by position, and rewards past the end of chestState
            // get the None status. For example, three rewards and two states give the third chest
            // None.
            int _state = i < iRes.chestState.Count ? iRes.chestState[i] : (int)YimoChestMember.eStatus.None;
            ChestData.Add(new YimoChestMember(_rewards[i], (YimoChestMember.eStatus)_state));
        }

        // Cleared because the state is now current; Send_YimoBattleResult sets it back to true.
        isNeedUpdateStatePacket = false;
        return true;
    }

    public void Send_GetYimoRankListPacket(eRankDate iRankDate, Action iCallBack)
    {
        GetYimoRankListPacket _packet = new GetYimoRankListPacket();
        _packet.rankDate = (int)iRankDate;
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRes) =>
        {
            SetYimoRankList(iRes.GetYimoRankListRes);
            if (iCallBack != null)
            {
                iCallBack();
            }
        });
    }

    private void SetYimoRankList(GetYimoRankListRes iRes)
    {
        YimoRankDatas = new List<YimoRankInfoMember>();
        foreach (YimoRankClass _rank in iRes.rankList)
        {
            YimoRankDatas.Add(new YimoRankInfoMember(_rank));
        }
        // 依名次排列，名次相同時保留伺服器給的順序
        YimoRankDatas = YimoRankDatas.OrderBy(x => x.Ranking).ToList();
        // A null myRank clears MyRankData.
        MyRankData = iRes.myRank == null ? null : new YimoRankInfoMember(iRes.myRank);
        RankEndDate = iRes.endDate;
    }

    public void Send_GetYimoActivityPacket(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new GetYimoActivityPacket(), (RootPacket iRes) =>
        {
            // The activity is replaced as a whole by the answer.
            YimoActivity = new YimoActivityMember(iRes.GetYimoActivityRes);
            if (iCallBack != null)
            {
                iCallBack();
            }
        });
    }

    /// <summary>離開逸魔系統，只送不收</summary>
    public void Send_LeaveSystemPacket()
    {
        // A null callback, so no answer is handled.
        Singleton<NetWorkModule>.Ins.SendPacket(new LeaveYimoSystemPacket(), null);
    }

    /// <summary>
    /// 開啟第 iNum 個擊殺寶箱，成功時寶箱狀態改為已領取(獎勵由恭喜獲得視窗放進背包)
    /// </summary>
    public void Send_OpenYimoRewardPacket(int iNum, Action<OpenYimoRewardRes> iCallBack)
    {
        OpenYimoRewardPacket _packet = new OpenYimoRewardPacket();
        _packet.index = iNum;
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRes) =>
        {
            OpenYimoRewardRes _res = iRes.OpenYimoRewardRes;
            if (_res.errorCode == (int)eErrorCode.YIMO_MASTER_SUCCESS)
            {
                // The index is checked against ChestData before the chest is marked; other error
                // codes leave the chests unchanged.
                if (iNum >= 0 && iNum < ChestData.Count)
                {
                    ChestData[iNum].Status = YimoChestMember.eStatus.Get;
                }
            }
            if (iCallBack != null)
            {
                iCallBack(_res);
            }
        });
    }

    public void Send_BuyYimoCount(Action<bool> iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new BuyYimoCountPacket(), (RootPacket iRes) =>
        {
            BuyYimoCountRes _res = iRes.BuyYimoCountRes;
            // On failure, the counts and items stay unchanged and the callback gets false.
            bool _isSuccess = _res.errorCode == 0;
            if (_isSuccess)
            {
                RemainCount = _res.remainCount;
                BuyCount = _res.buyCount;
                foreach (GetObjClass _cost in _res.costList)
                {
                    // Each cost entry is applied to the data modules; the returned difference
                    // isn't used here.
                    RPSUtility.Logic.SetToDataModule_ReturnDiff(_cost);
                }
            }
            if (iCallBack != null)
            {
                iCallBack(_isSuccess);
            }
        });
    }

    /// <summary>
    /// 開始挑戰目前選擇的部位，成功時扣除一次次數並回傳戰鬥 token
    /// </summary>
    public void Send_StartYimoBattle(Action<bool, int> iCallBack)
    {
        StartYimoBattlePacket _packet = new StartYimoBattlePacket();
        // NowBossPartData must already be set through SetNowPartData, because the packet carries
        // its partID.
        _packet.partID = NowBossPartData.PartData.partID;
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRes) =>
        {
            StartYimoBattleRes _res = iRes.StartYimoBattleRes;
            bool _isSuccess = _res.errorCode == 0;
            if (_isSuccess)
            {
                // Only RemainCount changes here; the token is handed to the callback rather than
                // stored, so the caller passes it back into Send_YimoBattleResult.
                RemainCount = _res.remainCount;
            }
            if (iCallBack != null)
            {
                iCallBack(_isSuccess, _res.token);
            }
        });
    }

    /// <summary>
    /// 戰鬥結算，iPercent 為本場打掉的部位血量(萬分比)，回傳後需重新要求狀態
    /// </summary>
    public void Send_YimoBattleResult(int iToken, int iPercent, int iScore, Action<YimoBattleResultRes> iCallBack)
    {
        YimoBattleResultPacket _packet = new YimoBattleResultPacket();
        _packet.token = iToken;
        _packet.percent = iPercent;
        _packet.score = iScore;
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRes) =>
        {
            // Set whatever the error code, so the state is marked as needing a fresh request.
            isNeedUpdateStatePacket = true;
            if (iCallBack != null)
            {
                iCallBack(iRes.YimoBattleResultRes);
            }
        });
    }
    #endregion
}
