/*
 * Drives the training rooms over the network: opening the training screen, placing a role in a
 * room, and using stake items to upgrade, speed up or finish a room. Start caches the singletons
 * these methods use, so requests must come after it. Requests go through a private SendPacket that
 * opens a loading view if none is showing. Handlers check errorCode, update TrainingModule's
 * puppet objects and apply currencies through Logic. They then either close loading themselves or
 * pass OffLoading to the caller's success callback to close it later. The remaining VIP speed-up
 * count is cached from replies.
 */
using System;
using com.teldatia.game.protobuf;
using RPSUtility;
using UnityEngine;

public class TrainingNetWorkModule : DataModuleBase
{

    #region Setting
    /// <summary>
    /// 指派訓練人員
    /// </summary>
    private enum eRoleTrainingResErrorCode
    {
        /// <summary>
        /// 正常
        /// </summary>
        complete = 0,
        /// <summary>
        /// 等級超過上限
        /// </summary>
        lvTop = -1,
        /// <summary>
        /// 角色卡不存在
        /// </summary>
        notExist = -2,
		/// <summary>
		/// 幣別不足
		/// </summary>
		moneyNotEnough = -3,
        /// <summary>
        /// 冷卻中
        /// </summary>
        coolDown = -4,
        /// <summary>
        /// 訓練房不存在
        /// </summary>
        settingsError = -9
    }
	/// <summary>
	/// 使用補助性道具
	/// </summary>
	public enum eUseStake
    {
        /// <summary>
        /// 提高訓練獎勵
        /// </summary>
        StakeUpgrade = 1,
        /// <summary>
        /// 全面加速
        /// </summary>
        GainAcceleration = 2,
        /// <summary>
        /// 加訓練演出經驗(快速升級用)
        /// </summary>
        GainExp = 3
    }
    /// <summary>
    /// 使用訓練子彈
    /// </summary>
    private enum eUseStakeResErrorCode
    {
        /// <summary>
        /// 正常
        /// </summary>
        complete = 0,
		/// <summary>
		/// 幣別不足
		/// </summary>
		moneyNotEnough = -3,
        /// <summary>
        /// 冷卻中
        /// </summary>
        coolDown = -4,
        /// <summary>
        /// 不能升級
        /// </summary>
        canNotLvUp = -5,
        /// <summary>
        /// 非冷卻中
        /// </summary>
        noCoolDown = -6,
        /// <summary>
        /// 未知的行為
        /// </summary>
        unknowAction = -7,
        /// <summary>
        /// 訓練房不存在
        /// </summary>
        dataError = -8,
        /// <summary>
        /// 加速訓練次數不足 
        /// </summary>
        noAccelerateCount = -10
    }
    #endregion
	/// <summary>
	/// These are set in Start and are null before it, so a request made earlier cannot reach the
	/// network or training modules.
	/// </summary>
	private NetWorkModule m_netWorkModule;
	private RoleMainModule m_roleMainModule;
	private TimeModule m_timeModule;
	private TrainingModule m_trainingModule;
	/// <summary>
	/// Set from speedUpCount in the open-training reply and in a successful speed-up reply. Nothing
	/// else here changes it.
	/// </summary>
	private int m_remainCount_accelerateTraining_forVIP;
	#region MonoBehaviour

	private void Start()
	    {
			m_netWorkModule = Singleton<NetWorkModule>.Ins;
			m_roleMainModule = Singleton<RoleMainModule>.Ins;
			m_timeModule = Singleton<TimeModule>.Ins;
			m_trainingModule = Singleton<TrainingModule>.Ins;
	    }

		#endregion
		#region Protected&&Private Method

		/// <summary>
		/// 使用NetWorkModule.SendPacket 的通用型方法，開局預設會開啟Loadding
		/// </summary>
		private void SendPacket<T>(T iPacket, Action<RootPacket> iResponseAction)
		{
			// Checking isLoading first means a loading view that is already showing is not opened
			// again.
			if (!Singleton<LoadingViewModule>.Ins.isLoading)
	        {
				OnLoading();
	        }
			m_netWorkModule.SendPacket(iPacket, iResponseAction, false);
		}
		/// <summary>
		/// 是否能打開VIP加速視窗
		/// </summary>
		public bool IsCanAccelerateTraining()
		{
			// Zero or any negative count both mean the window cannot open.
			return m_remainCount_accelerateTraining_forVIP > 0;
		}
		/// <summary>
		/// 取得訓練加速剩餘回數。
		/// </summary>
		public int GetRemainCount_AccelerateTraining()
		{
			return m_remainCount_accelerateTraining_forVIP;
		}
		/// <summary>
		/// 網路請求，開啟冒險訓練任務
		/// </summary>
		public void RequestOpenTrainingPacket(Action<TrainingModule.TrainingPuppet[]> iCallBack)
		{
			SendPacket(new OpenTrainingPacket(), (RootPacket iResPacket) => {

				// The speed-up count, stake data and room and role queues are all refreshed before
				// iCallBack receives the puppet array.
				m_remainCount_accelerateTraining_forVIP = iResPacket.OpenTrainingRes.speedUpCount;
				m_trainingModule.Add_StakeDataFromServer(iResPacket.OpenTrainingRes.stakeData);
				m_trainingModule.SetQueue_SealTrainingRoom();
				m_trainingModule.SetNoneTrainingRole();
				iCallBack(m_trainingModule.LztToAry_TrainingPuppet());
			});

		}
		/// <summary>
		/// 將角色移入冒險訓練室
		/// </summary>
		public void RequestRoleTrainingPacket(int iRoleSID, int iTrainingType, int iTrainingRoomID,Action<Action> iSuccessAction)
		{
			SendPacket(new RoleTrainingPacket()
			{
				roleSID = iRoleSID,
				trainingType = iTrainingType,
				trainingSetDataID = iTrainingRoomID
			}, (RootPacket iResPacket) =>
			{
				// On success the caller receives OffLoading and closes the loading view when its
				// own follow-up is done. On any failure the view is closed here.
				if (IsSetRoleTrainingResSuccess(iResPacket.RoleTrainingRes, iRoleSID, iTrainingType, iTrainingRoomID))
				{
					iSuccessAction(OffLoading);
				}
				else
				{
					OffLoading();
				}
			});
		}
		/// <summary>
		/// 處理網路請求回來的結果
		/// </summary>
		private bool IsSetRoleTrainingResSuccess(RoleTrainingRes iResPacket,int iRoleSID, int iTrainingType, int iTrainingRoomID){
			int iErrorCode = iResPacket.errorCode;
			// Only the complete case returns true. Every error case, and any code not in the enum,
			// falls through to the final return false.
			switch ((eRoleTrainingResErrorCode)iErrorCode)
			{
				case eRoleTrainingResErrorCode.complete: //正常（進入訓練）
				// Every cost object is applied one by one before the room puppet is changed.
				foreach (GetObjClass currentobj in iResPacket.costList)
				{
					Logic.SetToDataModule_ReturnDiff(currentobj);
				}
				//目前被要求的訓練房
				TrainingModule.TrainingPuppet currentPuppet = GetTargetTraingPuppet(iTrainingRoomID);

				//1.耦合角色Obj
				currentPuppet.RegisterRole = m_roleMainModule.GetRoleBySerialID(iRoleSID);

				// NextTime is the current server time plus the chosen setting's training duration.
				// For example, a 30-minute setting started at server time T ends at T plus 30
				// minutes.
				TrainingData targetSetting = m_trainingModule.GetTrainingSetting(iTrainingType);
				//2.耦合時間
				currentPuppet.NextTime = m_timeModule.ServerTime + m_trainingModule.GetTimeSpan_TrainingTime(targetSetting);

				//3.耦合訓練方式Data
				currentPuppet.TrainingType = m_trainingModule.GetTrainingSetting(iTrainingType);

				//4.滿足回序列化條件
				m_trainingModule.RemoveRole_FormNoneTraingLzt(currentPuppet.RegisterRole);
				//5.冒險訓練室紅點
				m_trainingModule.AddRedDotTime(currentPuppet);
				m_trainingModule.ReduceRedDotCount_OnStartTraining();
				return true;
				case eRoleTrainingResErrorCode.lvTop: //等級超過上限
					ShowSystemDialogView(eGameText.DialogSentence.message_role_lv_limit);
				break;
				case eRoleTrainingResErrorCode.notExist: //角色卡不存在
					ShowSystemDialogView(eGameText.DialogSentence.message_no_this_gift);
				break;
				case eRoleTrainingResErrorCode.moneyNotEnough:
				// This shortage always opens the Coin purchase window.
				Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
				break;
				case eRoleTrainingResErrorCode.coolDown: //冷卻中
					ShowSystemDialogView(eGameText.DialogSentence.message_train_room_cooling_countdwon);
				break;
				case eRoleTrainingResErrorCode.settingsError:
					ShowSystemDialogView(eGameText.DialogSentence.message_data_error);
				break;
			}
			return false;
		}
		/// <summary>
		/// 情求使用補按相關的子彈類道具
		/// </summary>
		public void RequestUseStakePacket(eUseStake iUseStakeType, int iTrainingRoomID,Action<int, Action> iSuccessCallBack)
		{
			SendPacket(new UseStakePacket()
			{
				actionType = (int)iUseStakeType,
				trainingSetDataID = iTrainingRoomID
			}, (RootPacket iResPacket) =>
			{
				// iCostDiamond stays 0 unless a successful upgrade or speed-up changes it.
				int iCostDiamond;
				SetUseStakeRes(iResPacket,iTrainingRoomID,out iCostDiamond);
				// errorCode is read again from the reply. A failure closes loading here, and a
				// success hands the diamonds spent and OffLoading to the caller.
				if (iResPacket.UseStakeRes.errorCode != 0)
				{
					OffLoading();
				}
				else
				{
					iSuccessCallBack(iCostDiamond, OffLoading);
				}
					
			});
		}
		/// <summary>
		/// 處理使用子彈後回來的結果
		/// </summary>
		private void SetUseStakeRes(RootPacket iRootPacket, int iTrainingRoomID, out int iOut_CostDiamond)
		{
			iOut_CostDiamond = 0;
			// The action type is read from the UseStakePacket inside the reply, not from the
			// method's arguments. Value 1 matches eUseStake.StakeUpgrade and 3 matches GainExp.
			int iOriginalRequestActionType = iRootPacket.UseStakePacket.actionType;
			UseStakeRes useStakeRes = iRootPacket.UseStakeRes;
			int iErrorCode = useStakeRes.errorCode;

			switch ((eUseStakeResErrorCode)iErrorCode)
			{
				case eUseStakeResErrorCode.complete: //正常（進入訓練）
				if (iOriginalRequestActionType != 3){
					// The diamond amount is read before costList is applied so the spend can be
					// measured.
					int iDiamondAmount = Singleton<PlayerModule>.Ins.diamond.amount;
					Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(useStakeRes.costList));
					// The cost is the drop in diamonds across the update. For example, 500 before
					// and 450 after gives 50, and a cost paid in another currency gives 0.
					iOut_CostDiamond = iDiamondAmount - Singleton<PlayerModule>.Ins.diamond.amount;
					if (iOriginalRequestActionType == 1) //升級
					{
						TrainingModule.TrainingPuppet currentPuppet = GetTargetTraingPuppet(iTrainingRoomID);
						currentPuppet.PuppetLv += 1;
					}
					else//全加速
					{
						// Any successful action type other than 1 and 3 lands here and refreshes
						// the VIP speed-up count from the reply.
						m_remainCount_accelerateTraining_forVIP = useStakeRes.speedUpCount;
						TrainingModule.TrainingPuppet currentPuppet = GetTargetTraingPuppet(iTrainingRoomID);
						// Tick 0 is the earliest DateTime, so the room's end time is already past
						// compared with any server time.
						currentPuppet.NextTime = new System.DateTime(0L);
						m_trainingModule.OnAccelerateRoom(iTrainingRoomID);
					}
				}else{//加經驗
					// This branch applies addList instead of costList, so iOut_CostDiamond stays
					// 0.
					Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(iRootPacket.UseStakeRes.addList));

					TrainingModule.TrainingPuppet currentPuppet = GetTargetTraingPuppet(iTrainingRoomID);

					// The role is handed to the finished list before the puppet's reference is
					// cleared. The room's time and training type are then reset to the empty
					// setting.
					m_trainingModule.RegisterTrainingOverRole(currentPuppet.RegisterRole);
					currentPuppet.RegisterRole = null;
					currentPuppet.NextTime = new System.DateTime(0L);
					currentPuppet.TrainingType = m_trainingModule.GetTrainingSetting(RPS_Const.NullDataOnSetting);
				}
				break;
				case eUseStakeResErrorCode.moneyNotEnough:
				// Stake items report a shortage by opening the Diamond purchase window.
				Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Diamond);
				break;
				case eUseStakeResErrorCode.coolDown: //冷卻中
					ShowSystemDialogView(eGameText.DialogSentence.message_train_room_cooling_countdwon);
				break;
				case eUseStakeResErrorCode.canNotLvUp: //不能升級
					ShowSystemDialogView(eGameText.DialogSentence.message_train_room_cant_upgrade);
				break;
				case eUseStakeResErrorCode.noCoolDown:
					ShowSystemDialogView(eGameText.DialogSentence.message_train_room_not_cooling);
				break;
				// An unknown action, a missing room and no speed-up count left all show the same
				// data-error dialog.
				case eUseStakeResErrorCode.unknowAction:
					ShowSystemDialogView(eGameText.DialogSentence.message_data_error);					
				break;
				case eUseStakeResErrorCode.dataError:
					ShowSystemDialogView(eGameText.DialogSentence.message_data_error);
				break;
				case eUseStakeResErrorCode.noAccelerateCount:
					ShowSystemDialogView(eGameText.DialogSentence.message_data_error);					
				break;
			}
		}
		/// <summary>
		/// 指定取得的訓練房
		/// </summary>
		private TrainingModule.TrainingPuppet GetTargetTraingPuppet (int iTrainingRoomID)
		{
			return m_trainingModule.FindTargetTrainingPuppet (iTrainingRoomID);
		}
		/// <summary>
		/// 取得"系統"標題
		/// </summary>
		private string GetSystemTitle ()
		{
			return GetDialogTxt(eGameText.DialogSentence.title_system);
		}
		/// <summary>
		/// 取得Dialog文字。
		/// </summary>
		private string GetDialogTxt (eGameText.DialogSentence iDialog)
		{
			return Singleton<SettingsModule>.Ins.GetGameText(iDialog);
		}
		/// <summary>
		/// 取得一般金字內容(對應SettingsModule中的enumUIPhrase枚舉)
		/// </summary>
		private string GetGameTxt(System.Object ienumUIPhrase)
		{
			return Singleton<SettingsModule>.Ins.GetGameText(ienumUIPhrase);
		}
		/// <summary>
		/// 展示SystemDialog
		/// </summary>
		private void ShowSystemDialogView (eGameText.DialogSentence iDialog_Content)
	    {
			// Passing null as the OK action means the dialog only closes.
			Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
				GetSystemTitle(),
				GetDialogTxt(iDialog_Content), null);
	    }
		/// <summary>
		/// 展示自定義的SystemDialog
		/// </summary>
	    private void ShowSystemDialogView (System.Object iDialog_Content)
	    {
			// This overload handles phrase enums other than DialogSentence and passes the object
			// to GetGameText unchanged. A DialogSentence argument picks the typed overload above,
			// because it is the closer match.
			Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
				GetSystemTitle(),
				GetGameTxt(iDialog_Content), null);
	    }
	    private void OnLoading()
	    {
			Singleton<LoadingViewModule>.Ins.Loading(true, false);
	    }
	    private void OffLoading()
	    {
			Singleton<LoadingViewModule>.Ins.Loading(false, false);
	    }
		#endregion
		#region Abstract Method - DataModuleBase

		public override void OnDataModuleMessage(params object[] iObjects)
	    {
	        throw new NotImplementedException();
	    }

	    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
	    {
	        throw new NotImplementedException();
	    }

		#endregion
}
