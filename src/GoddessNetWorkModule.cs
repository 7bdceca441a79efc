/*
 * Sends goddess requests to the server and applies the replies to GoddessModule. Each request
 * shows the loading view, sends a packet, and in the reply handler switches on the error code.
 * Only the success codes change goddess state or apply cost records, and only they invoke the
 * caller's callback. Failure codes are logged, except that a mood request with code -1 opens the
 * Diamond purchase window instead. All handlers except the one in GetGoddessExp switch the loading
 * view off after the switch, whatever the code.
 */
using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using UnityEngine;


public class GoddessNetWorkModule : DataModuleBase
{
    #region [Public][Override]
    public GoddessNetWorkModule() { }
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    #endregion

    public void GoddessSummon(eGoddessActionType iAType, Goddess igoddess, Action iCallBack)
    {
        SummonGoddessPacket iPacket = new SummonGoddessPacket();
        // Summon identifies the goddess by its config goddessID, while change sends its serial ID,
        // which the goddess only receives after a successful summon.
        if (iAType == eGoddessActionType.summon)
        {
            iPacket.actionType = (int)eGoddessActionType.summon;
            iPacket.goddessSid = igoddess.goddessID;
        }
        else
        {
            iPacket.actionType = (int)eGoddessActionType.change;
            iPacket.goddessSid = igoddess.goddessSerialID;
        }

        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(
            iPacket, Res =>
            {
                switch (Res.SummonGoddessRes.errorCode)
                {
                    // Negative codes only log; the callback is not run and no local state changes.
                    case -5:
                        Debug.LogError("ErrorCode:-5, 此女神已被召喚");
                        break;
                    case -4:
                        Debug.LogError("ErrorCode:-4, action type 不是0或1");
                        break;
                    case -3:
                        Debug.LogError("ErrorCode:-3, 此女神尚未被召喚");
                        break;
                    case -2:
                        Debug.LogError("ErrorCode:-2, 還未完成所有召喚條件");
                        break;
                    case -1:
                        Debug.LogError("ErrorCode:-1, 欲切換/召喚的女神不存在");
                        break;
                    case 0:
                        // A summoned goddess takes the serial ID the server assigned and becomes
                        // unlocked, but not in use.
                        igoddess.goddessSerialID = Res.SummonGoddessRes.goddessSid;
                        igoddess.goddessState = eGoddessState.unlock;
                        iCallBack();
                        break;
                    case 1:
                        // The previous in-use goddess is set back to unlock before the new one is
                        // marked, so GetGoddessInUse finds the new one.
                        Singleton<GoddessModule>.Ins.GetGoddessInUse().goddessState = eGoddessState.unlock;
                        igoddess.goddessState = eGoddessState.useing;
                        iCallBack();
                        break;
                }
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
        );
    }

    public void UpGoddessExp(eGoddessExpType iGEAType, Action<List<int>> iCallBack)
    {
        UpGoddessExpPacket _packet = new UpGoddessExpPacket();
        _packet.actionType = (int)iGEAType;

        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(
            _packet, Res =>
            {
                switch (Res.UpGoddessExpRes.errorCode)
                {
                    case -4:
                        Debug.LogError("行動代碼誤傳，action type 不是 0 或 1");
                        break;
                    case -2:
                        Debug.LogError("女神等級已達上限，無法再提升經驗");
                        break;
                    case -1:
                        Debug.LogError("晶石不足");
                        break;
                    case 0:
                    case 1:
                        // Stores the server's exp total, so level and progress are derived again
                        // from it. The callback receives the process list before the cost records
                        // are applied to the other data modules.
                        Singleton<GoddessModule>.Ins.GoddessExpSum = Res.UpGoddessExpRes.goddessExp;
                        iCallBack(Res.UpGoddessExpRes.process);
                        if (Res.UpGoddessExpRes.costList.Count > 0)
                        {
                            foreach (GetObjClass mStrengthResReturnDiff in Res.UpGoddessExpRes.costList)
                            {
                                RPSUtility.Logic.SetToDataModule_ReturnDiff(mStrengthResReturnDiff);
                            }
                        }
                        break;
                }
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
        );
    }

    public void UpGoddesMood(Action iCallBack)
    {
        UpGoddessMoodPacket _packet = new UpGoddessMoodPacket();

        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(
            _packet, Res =>
            {
                switch (Res.UpGoddessMoodRes.errorCode)
                {
                    case -2:
                        Debug.LogError(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_goddess_mood_max));
                        break;
					case -1:
                        // Opens the Diamond purchase window instead of logging an error.
                        Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Diamond);
                        break;
                    case 0:
                        // Passes the server's buff count, which SetGoddessMood validates against
                        // the mood table before it changes the mood.
                        Singleton<GoddessModule>.Ins.SetGoddessMood(Res.UpGoddessMoodRes.moodBuffCount);
                        if (Res.UpGoddessMoodRes.costList.Count > 0)
                        {
                            foreach (GetObjClass Cost in Res.UpGoddessMoodRes.costList)
                            {
                                RPSUtility.Logic.SetToDataModule_ReturnDiff(Cost);
                            }
                        }
                        iCallBack();
                        break;
                }
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
        );
    }

    public void GetGoddessExp(Action _afterGetPacket)
    {
        GetGoddessExpPacket _packet = new GetGoddessExpPacket();

        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(
            _packet, Res =>
            {
                // Replaces exp and mood count from the reply before running the caller's action.
                Singleton<GoddessModule>.Ins.ReSetGoddess(Res.GetGoddessExpRes.goddessLV, Res.GetGoddessExpRes.goddessExp, Res.GetGoddessExpRes.moodBuffCount);
                _afterGetPacket();
            }
        );
    }
}
