using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using com.teldatia.game.protobuf;

public class RoleLibraryNetWorkModule : DataModuleBase
{
    private RoleMainModule m_roleModule;
    private LibraryType m_recordTpye_Star;
    private LibraryType m_recordTpye_Power;
    private GetObjClass m_getObj;

    public RoleLibraryNetWorkModule() {
    }

    public override void OnDataModuleMessage(params object[] iObjects) {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack) {
    }

    #region SendPackage
    //根入一些基礎的RootPacket類型屬性
    private void SendPacket<T>(T iPacket, Action<RootPacket> iCallBackResponse, bool iIsUseVirtualPacket = false) {
        Singleton<NetWorkModule>.Ins.SendPacket(iPacket, iResRootPacket => iCallBackResponse.Invoke(iResRootPacket), iIsUseVirtualPacket);
    }
    #endregion

    /// <summary>
    /// 獎勵領取錯誤類型
    /// </summary>
    private enum eResErrCode
    {
        //無錯誤
        None = -1,
        //領取成功
        Success = 0,
        //無此獎勵模板
        Error_Data=1,
        //獎勵已被領取
        HaveBeen_Received=2,
        //資質不夠
        Error_Qualification =3,
    }

    void Start()
    {
        m_roleModule = Singleton<RoleMainModule>.Ins;
        //讀取表格
        m_recordTpye_Star = CreateLibraryType(1);
        m_recordTpye_Power = CreateLibraryType(2);
    }

    private RoleLibraryRewardData GetRewardSetting(int iLibraryRewardID) {
        return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleLibraryRewardData>(ExcelEnum.RoleLibraryRewardData.libraryID, iLibraryRewardID);
    }
    private LibraryType CreateLibraryType(int iLibrarySettingType) {
        return new LibraryType() {
            Lzt_Record = ToLibraryRecord(Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<RoleLibraryRewardData>>(ExcelEnum.RoleLibraryRewardData.libraryType, iLibrarySettingType, true)),
        };
    }
    private List<LibraryRecord> ToLibraryRecord(List<RoleLibraryRewardData> iLzt_LibraryRewardData) {
        List<LibraryRecord> m_lzt_Rreult = new List<LibraryRecord>(iLzt_LibraryRewardData.Count);
        foreach (RoleLibraryRewardData _rewardData in iLzt_LibraryRewardData) {
            if(_rewardData.libraryreward != null) {
                m_lzt_Rreult.Add(new LibraryRecord(_rewardData));
            }
        }
        return m_lzt_Rreult;
    }

    /// <summary>
    /// 登入初始化
    /// </summary>
    /// <param name="iLzt_AccumulateRewardId"></param>
    public void SetLoginInitial(List<int> iLzt_AccumulateRewardId) {
        foreach (int _rewardID in iLzt_AccumulateRewardId) {
            GetRewardSetting(_rewardID).SetReceived();
        }
        SortRecord_SetNextTrarget(m_recordTpye_Star);
        SortRecord_SetNextTrarget(m_recordTpye_Power);
    }

    /// <summary>
    /// 排序結果設定該項目的下個領取目標值
    /// </summary>
    /// <param name="iLibraryType"></param>
    public void SortRecord_SetNextTrarget(LibraryType iLibraryType) {
        iLibraryType.Lzt_Record.Sort();
        iLibraryType.SetTargetValue(GetNextRequestValue(iLibraryType.Lzt_Record));
    }

    /// <summary>
    /// 取得下個可領取的目標值
    /// </summary>
    /// <param name="iLzt_Record"></param>
    /// <returns></returns>
    private int GetNextRequestValue(List<LibraryRecord> iLzt_Record) {
        LibraryRecord _targetRecord = iLzt_Record.Find(iRecord=> {
            return !iRecord.IsReceived();
        });

        if (_targetRecord != null ) {
            return _targetRecord.GetTargetValue();
        }
        return int.MaxValue;
    }

    #region Provide Event
    public bool IsRedDot() {
        int _star = 0;
        int _power = 0;
        List<RoleMain> _roleMains = m_roleModule.GetAllRole();
        foreach(RoleMain _role in  _roleMains) {
            _star += _role.StarLv;
            _power += _role.RolePower;
        }
        m_recordTpye_Star.SetCurrentValue(_star);
        m_recordTpye_Power.SetCurrentValue(_power);

        return m_recordTpye_Star.IsRedDot() || m_recordTpye_Power.IsRedDot();
    }

    /// <summary>
    /// 請求獎勵接收
    /// </summary>
    /// <param name="iRecord">請求的項</param>
    /// <param name="iSuccessEvent"></param>
    public void Request_AccumulateReward(LibraryRecord iRecord, Action<GetObjClass> iSuccessEvent) {
        RoleLibraryRewardData _setting = iRecord.ToSetting();
        SendPacket(new GetRoleLibRewardPacket() { reward_id = _setting.libraryID }, (iRootPacket)=> {
            GetRoleLibRewardRes _res = iRootPacket.GetRoleLibRewardRes;
            if (_res.errorCode == (int)eResErrCode.Success) {
                _setting.SetReceived();
                iSuccessEvent(RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(_res.getList)));
            } else {
                //刷新數值
                m_recordTpye_Star.SetCurrentValue(_res.total_star);
                m_recordTpye_Power.SetCurrentValue( _res.total_fighting );
#if UNITY_EDITOR
                switch (_res.errorCode) {
                    case -(int)eResErrCode.Error_Data: Debug.LogError("表格檔案讀取錯誤，查看 Excel 是否存在該獎勵設定"); break;
                    case -(int)eResErrCode.HaveBeen_Received: Debug.LogError("該獎勵已被領取過，不能重複領取。"); break;
                    case -(int)eResErrCode.Error_Qualification: Debug.LogError("還差一點點，不能在前往下一階段了"); break;
                }
#endif
                //回調函示回傳空值，使操作者還原（不勾選領取新獎勵）
                iSuccessEvent += (_gObj) => {};
                iSuccessEvent(null);
            }
        }, false);
    }

    /// <summary>
    /// 請求可領取之累積獎勵
    /// </summary>
    /// <param name="iLibraryType"></param>
    /// <param name="iSuccessEvent"></param>
    public void Request_OneKeyToRecevieReward(LibraryType iLibraryType, Action iSuccessEvent) {
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Queue<LibraryRecord> _que_RequestRecord = new Queue<LibraryRecord>(5);

        foreach (LibraryRecord _record in iLibraryType.Lzt_Record) {
            if (_record.IsCanRequest(iLibraryType.CurrentValue)) {
                _que_RequestRecord.Enqueue(_record);
            }
        }
        m_getObj = new GetObjClass();   //單次請求獲得道具會被放入新物件中
        CheckIsRequestRecord(_que_RequestRecord, () => {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(m_getObj, false);
            SortRecord_SetNextTrarget(iLibraryType);
            iSuccessEvent();
        });
    }

    /// <summary>
    /// 檢查是否要進行請求
    /// </summary>
    /// <param name="iQue_RequestRecord"></param>
    /// <param name="iRequestOverAndSuccessEvent"></param>
    private void CheckIsRequestRecord(Queue<LibraryRecord> iQue_RequestRecord, Action iRequestOverAndSuccessEvent) {
        if (iQue_RequestRecord.Count > 0) {
            Request_AccumulateReward(iQue_RequestRecord.Dequeue(), iGetObj=> {
                if(iGetObj != null) {
                    RPSUtility.Convert.GetObjClass_Merge(m_getObj, iGetObj);
                    CheckIsRequestRecord(iQue_RequestRecord, iRequestOverAndSuccessEvent);
                } else {
                    iQue_RequestRecord.Clear();
                    CheckIsRequestRecord(iQue_RequestRecord, iRequestOverAndSuccessEvent);
                }
            });
        } else if(iRequestOverAndSuccessEvent != null){
            iRequestOverAndSuccessEvent.Invoke();
        }
    }
    #endregion

    /// <summary>
    /// 轉換成一顆星的封包物件
    /// </summary>
    /// <returns></returns>
    public LibraryType ToRecrodType_Star() {
        return m_recordTpye_Star;
    }

    /// <summary>
    /// 轉換成戰鬥力的封包物件
    /// </summary>
    /// <returns></returns>
    public LibraryType ToRecrodType_Power() {
        return m_recordTpye_Power; 
    }
}
/// <summary>
/// 角色圖鑑累積獎勵類別
/// </summary>
public class LibraryType {
    private const string KEY_CURRENT = "CurrentValue";
    private const string KEY_TARGET = "TargetValue";
    private SimpleEncryption<string, int> m_simpleEncrytion_forImprotantData;

    private int m_currentValue;
    private int m_nextTargetValue;
    public List<LibraryRecord> Lzt_Record;

    public LibraryType() {
        m_simpleEncrytion_forImprotantData = new SimpleEncryption<string, int>();
    }

    /// <summary>
    /// 檢查此類型是否能夠領取獎勵
    /// </summary>
    /// <returns></returns>
    public bool IsRedDot() {
        return CurrentValue >= NextTargetValue;
    }

    public void SetCurrentValue(int iValue) {
        EncryptValue(KEY_CURRENT, iValue);
    }
    public void SetTargetValue(int iValue) {
        EncryptValue(KEY_TARGET, iValue);
    }

    public int CurrentValue => m_simpleEncrytion_forImprotantData[KEY_CURRENT];
    public int NextTargetValue => m_simpleEncrytion_forImprotantData[KEY_TARGET];

    private void EncryptValue(string iKEY, int iValue) {
        m_simpleEncrytion_forImprotantData.Add(iKEY, iValue);
    }

    private int DecryptValue(string iKEY) {
        return m_simpleEncrytion_forImprotantData[iKEY];
    }
}

public class LibraryRecord : System.IComparable<LibraryRecord> {
    private RoleLibraryRewardData m_rewardData;
    private List<PreviewModule.PreviewBase> m_lzt_previewBas;

    public LibraryRecord(RoleLibraryRewardData iRewardData) {
        m_rewardData = iRewardData;
        m_lzt_previewBas = Singleton<PreviewModule>.Ins.GetLzt_PreviewBaseBy(m_rewardData.libraryreward);
    }

    /// <summary>
    /// 依照領取順序進行排序
    /// </summary>
    /// <param name="iOtherRecord"></param>
    /// <returns></returns>
    public int CompareTo(LibraryRecord iOtherRecord) {
        if(IsReceived() && !iOtherRecord.IsReceived()) {
            return 1;
        }
        if (!IsReceived() && iOtherRecord.IsReceived()) {
            return -1;
        }
        return m_rewardData.libraryID.CompareTo(iOtherRecord.m_rewardData.libraryID);
    }

    /// <summary>
    /// 獎勵名稱
    /// </summary>
    public string Name => string.Format(m_rewardData.libraryText, GetTargetValue());

    /// <summary>
    /// 取得該項目得結數值標準
    /// </summary>
    /// <returns></returns>
    public int GetTargetValue() {
        return m_rewardData.count;
    }

    /// <summary>
    /// 是否可供請求領取了
    /// </summary>
    /// <param name="iCurrentValue"></param>
    /// <returns></returns>
    public bool IsCanRequest(int iCurrentValue) {
        return !IsReceived() && iCurrentValue >= GetTargetValue();
    }

    /// <summary>
    /// 是否已領取
    /// </summary>
    public bool IsReceived() {
        return m_rewardData.IsReceived();
    }

    public RoleLibraryRewardData ToSetting() {
        return m_rewardData;
    }

    public PreviewModule.PreviewBase ToPreviewReward() {
        if (m_lzt_previewBas.Count > 0) {
            return m_lzt_previewBas[0];
        }
        return null;
    }

    public int GetRewardAmount() {
        if(ToPreviewReward() is PreviewModule.PreviewItem) {
            return (ToPreviewReward() as PreviewModule.PreviewItem).ToReward().amount;
        }
        return 0;
    }
}
