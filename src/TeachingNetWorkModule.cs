/*
 * Sends the tutorial packets: fetching the tutorial record, claiming a tutorial step's rewards,
 * and reporting a trigger tutorial as completed or skipped. Each method sends through the
 * NetWorkModule singleton and handles the reply in a delegate. Every reply switches on errorCode
 * against a two-value enum in which 0 means success and -1 means failure.
 */
using System;
using com.teldatia.game.protobuf;
using RPSUtility;

public class TeachingNetWorkModule : DataModuleBase {
	/// <summary>
	/// complete is implicitly 0. Any code other than 0 or -1 matches no case in the switches below.
	/// </summary>
	private enum eErrorCode
	{
		complete,
		fail = -1
	}

    public override void OnDataModuleMessage(params object[] iObjects)
    {
        throw new NotImplementedException();
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// 請求教學紀錄封包
    /// </summary>
    /// <param name="iCompleteCallBack">但存好教學資料後要做的</param>
    public void RequestTeachingRecordPacket(Action iCompleteCallBack)
    {
		Singleton<NetWorkModule>.Ins.SendPacket(new TeachingRecordPacket(), delegate (RootPacket iResPackt)
		{
			// The whole reply packet goes to TeachingModule, and the optional callback runs only
			// after it has been stored.
			Singleton<TeachingModule>.Ins.SetServerTeachingRecord(iResPackt);
			if (iCompleteCallBack != null)
			{
				iCompleteCallBack();
			}
		}, false);
    }

    /// <summary>
    /// 發送教學對白新手教程的得獎封包
    /// </summary>
    public void SendTeachingPreGetObjPacket(int iTeachingCheckID, int iTeachingActionID,
           Action iCompleteCallBack)
    {
        TeachingPreGetObjPacket iPacket = new TeachingPreGetObjPacket();
        iPacket.teachingActionID     = iTeachingActionID;
        iPacket.teachingCheckID      = iTeachingCheckID;

		Singleton<NetWorkModule>.Ins.SendPacket(iPacket, delegate (RootPacket iResPackt)
		{
			int errorCode = iResPackt.TeachingPreGetObjPacketRes.errorCode;
			switch ((eErrorCode)errorCode)
			{
			case eErrorCode.complete:
				// Granted items are applied before the action ID is recorded, so a step is marked
				// done only after its rewards are in.
				Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(iResPackt.TeachingPreGetObjPacketRes.getItemList));
				Singleton<TeachingModule>.Ins.SetActionIDRecord(iTeachingActionID);
				break;
			case eErrorCode.fail:
				UnityEngine.Debug.Log((eErrorCode)errorCode);
				break;
			}
			// The callback runs whatever the error code was, so callers cannot tell success from
			// failure through it.
			if (iCompleteCallBack != null)
			{
				iCompleteCallBack();
			}
		}, false);
    }



    /// <summary>
    /// 觸發型教學並送到封包
    /// </summary>
	public void SendTeachingTriggerIDCompletePacket (int finishTriggerTeachingCheckID)
	{
		TriggerTeachingCheckIDCompletePacket iTriggerTeachingCheckIDCompletePacket = new TriggerTeachingCheckIDCompletePacket();
		iTriggerTeachingCheckIDCompletePacket.finishTriggerTeachingCheckID = finishTriggerTeachingCheckID;

		// The overlay is turned on before sending and turned off as the reply's first step, so it
		// covers exactly one round trip.
		Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
		Singleton<NetWorkModule>.Ins.SendPacket (iTriggerTeachingCheckIDCompletePacket, delegate (RootPacket iResPackt) {
			Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
			int iErrorCode = iResPackt.TriggerTeachingCheckIDCompleteRes.errorCode;

			switch ((eErrorCode)iErrorCode) {
			case eErrorCode.complete:
				UnityEngine.Debug.Log(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_teaching_complete));

				break;
			case eErrorCode.fail:
				UnityEngine.Debug.LogError("教學無法完成：" + finishTriggerTeachingCheckID);
				break;
			}
		},false);
    }



	//跳過觸發型教學
	public void SendTriggerTeachingCheckIDSkipPacket (int iFinishTriggerTeachingCheckID, Action callback)
	{
		TriggerTeachingCheckIDSkipPacket iTriggerTeachingCheckIDSkipPacket = new TriggerTeachingCheckIDSkipPacket();
		iTriggerTeachingCheckIDSkipPacket.finishTriggerTeachingCheckID = iFinishTriggerTeachingCheckID;

		Singleton<NetWorkModule>.Ins.SendPacket (iTriggerTeachingCheckIDSkipPacket, delegate (RootPacket iResPackt) {
			int iErrorCode = iResPackt.TriggerTeachingCheckIDSkipRes.errorCode;
			switch ((eErrorCode)iErrorCode) {
			case eErrorCode.complete:
				// callback runs only on success and is not null-checked. On failure only a log
				// line is written.
				callback();
				UnityEngine.Debug.Log(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_teaching_skip));
				break;
			case eErrorCode.fail:
				UnityEngine.Debug.Log((eErrorCode)iErrorCode);
				break;
			}
		}, false);
	}
}
