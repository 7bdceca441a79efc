/*
 * Manages the draw machines: it loads the open machines from the server, sends draw requests,
 * handles their result codes, and keeps a list of free-draw countdowns that drives the home page
 * red dot. RequestDrawMachineData creates both lists, and most other methods use them without a
 * null check, so it must complete first. RequestDrawReward stores the current expense.
 * GetDrawMachine, SetAndTranslateDataFromServer and the IsCurrentHeroDraw methods read it, and
 * GetDrawMachine can rewrite its machine ID. Update checks the earliest countdown on each call and
 * removes it once it is due, which shows the red dot again.
 */
using RPSUtility;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using com.teldatia.game.protobuf;

//機台系統
public class DrawCardModule : DataModuleBase
{
    /// <summary>
    /// A countdown to one machine's next free draw, tagged with that machine's ID. It compares on
    /// the inherited m_overTime, so List.Sort orders the countdowns from earliest to latest.
    /// </summary>
    private class Draw_CountdownRedDot : CountdownRedDot, IComparable<Draw_CountdownRedDot>
    {
        private int m_machineID = 0;
        public Draw_CountdownRedDot(DrawMachine iDrawMachine) : base(iDrawMachine.GetNextFreeDrawTime())
        {
            m_machineID = iDrawMachine.MachineID;
        }

        int IComparable<Draw_CountdownRedDot>.CompareTo(Draw_CountdownRedDot other)
        {
            return m_overTime.CompareTo(other.m_overTime);
        }
        public int MachineID { get { return m_machineID; } }
        /// <summary>
        /// Reads the machine's next free draw time again and applies it to this entry in place.
        /// </summary>
        public void OnSetNextFreeDrawTime(DrawMachine iDrawMachine)
        {
            OnSetOverTime(iDrawMachine.GetNextFreeDrawTime());
        }
    }
    public enum eDrawCardSwitch
    {
        Null = -1,
        AllClose =0,
        OpenPlanA = 1,
        OpenPlanB = 2,
        AllOpen = 3,
        Max = 4,
    }
    /// <summary>
    /// The expense from the last RequestDrawReward call. The draw response callback attaches its
    /// UnknowBox here, and GetDrawMachine may replace its DrawMachineId with that of another
    /// machine in the same group.
    /// </summary>
    DrawExpense m_currentDrawExpense = null;
    /// <summary>
    /// Kept sorted by due time, so index 0 is always the next countdown to come due.
    /// </summary>
    List<Draw_CountdownRedDot> m_sortLzt_RedDotTime = null;
    /// <summary>
    /// Holds only machines that were within their activity time when loaded. During teaching, hero
    /// draw machines come first.
    /// </summary>
    List<DrawMachine> m_lzt_DrawMachine = null;

    public override void OnDataModuleMessage(params object[] iObjects)
    { }
    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    { }
    void Closeloading()
    {
        Singleton<LoadingViewModule>.Ins.Loading(false);
    }
    void Start()
    {}

    bool IsExistCountdownTime()
    {
        // Only the first entry is checked, so at most one countdown is removed per call, and the
        // list must stay sorted for this to find the earliest one.
        return (m_sortLzt_RedDotTime !=null&&m_sortLzt_RedDotTime.Count>0 ) ? (m_sortLzt_RedDotTime[0].IsExistTime() && m_sortLzt_RedDotTime[0].IsTimeLessThanServerTime()):false;
    }
    void RemoveTime_CountdownRedDot()
    {
        // An expired countdown means a free draw is now available, so the red dot is shown after
        // the entry is removed.
        m_sortLzt_RedDotTime.RemoveAt(0);
        HomePageDrawIcon_ShowRedDot();
    }
    void Update()
    {
        if (IsExistCountdownTime())
        {
            RemoveTime_CountdownRedDot();
        }
    }

    void HomePageDrawIcon_ShowRedDot()
    {
        Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.DrawCard);
    }
    void HomePageDrawIcon_CloseRedDot()
    {
        Singleton<RedDotModule>.Ins.RemoveHomePageRedDot(eSystemIDData.DrawCard);
    }

    string GetGameText(object ieGameEnum)
    {
        return Singleton<SettingsModule>.Ins.GetGameText(ieGameEnum);
    }
    string GetGameText(eGameText.DialogSentence ieDialogSentence)
    {
        return Singleton<SettingsModule>.Ins.GetGameText(ieDialogSentence);
    }
    /// <summary>
    /// Request the reward from draw methods
    /// </summary>
    /// <param name="iDrawExpense"> request information</param>
    /// <param name="iSuccessResAction"> return success and give ObjClass </param>
    /// <param name="iErrorResAction"> return error </param>
    public void RequestDrawReward(DrawExpense iDrawExpense ,Action<GetObjClass> iSuccessResAction, Action iErrorResAction)
    {
        // This is stored before sending because the response callback writes the drawn rewards
        // into m_currentDrawExpense.
        m_currentDrawExpense = iDrawExpense;
        SyncDrawPacket(iDrawExpense.DrawMachineId, m_currentDrawExpense.eDrawType, iSuccessResAction, iErrorResAction);
    }

    /// <summary>
    /// sent packet 
    /// </summary>
    /// <param name="iMachineID"> the draw machine ID </param>
    /// <param name="iType"> the draw type </param>
    public void SyncDrawPacket(int iMachineID,eDrawPlane iType, Action<GetObjClass> iSuccessResAction, Action iErrorResAction)
    {
        // actionType carries the integer value of the eDrawPlane draw type.
        DrawNewPacket _packet = new DrawNewPacket()
        {
            drawMachineID = iMachineID,
            actionType = (int)iType,
        };
        // Whatever the result code, Closeloading runs after the switch.
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (iRootPacket) =>
        {
            DrawNewRes _res = iRootPacket.DrawNewRes;
            switch (_res.errorCode)
            {
                case -3:// 抽卡类型错误
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(GetGameText(eGameText.UIPhrase.DrawCardUI.actiontype_wrong_title),
                                                                              GetGameText(eGameText.UIPhrase.DrawCardUI.actiontype_wrong_content),
                                                                              iErrorResAction);
                    break;

                case -2:  //没有剩余的本次抽取次数
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(GetGameText(eGameText.UIPhrase.DrawCardUI.drawtype_wrong_title),
                                                                              GetGameText(eGameText.UIPhrase.DrawCardUI.drawtype_wrong_content),
                                                                              iErrorResAction);
                    break;

                // Chooses the single-draw or multi-draw cost item to name in the dialog. If the
                // machine or that item is null, no dialog is shown and iErrorResAction is not
                // invoked.
                case -1: //消耗道具不足
                    DrawMachine _nowUseDrawMachine = GetDrawMachine(iMachineID);
                    if (_nowUseDrawMachine != null)
                    {
                        if (iType == eDrawPlane.SingleDraw)
                        {
                            if (_nowUseDrawMachine.GetCostItem_OnceDraw() != null)
                            {
                            string _str = string.Format(GetGameText(eGameText.DialogSentence.message_something_not_enought),
                                _nowUseDrawMachine.GetCostItem_OnceDraw().name);
                                // The same formatted sentence is passed as both the title and the
                                // content.
                                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(_str,_str,iErrorResAction);
                            }
                        }
                        else
                        {
                            if (_nowUseDrawMachine.GetCostItem_N_Draw() != null)
                            {
                                string _str = string.Format(GetGameText(eGameText.DialogSentence.message_something_not_enought),
                                    _nowUseDrawMachine.GetCostItem_N_Draw().name);
                                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(_str, _str, iErrorResAction);
                            }
                        }
                    }
                    break;

                // Codes 0 and 1 are both treated as success. Every machine refreshes its roll
                // items before the reward is built.
                case 0://正確
                case 1://新英雄舊英雄合併至一程式碼內
                    //當點準確抽卡後 要直接刷新最新的 卡池資料
                    foreach (DrawMachine _machine in m_lzt_DrawMachine)
                    {
                       _machine.OnUpdateDrawRollItem();
                    }

                    // The reward is built from the server's gained and spent lists.
                    GetObjClass _reward = RPSUtility.Logic.AddGetObjBeforeCostObj(_res.getList, _res.costList);
                    DrawMachine _nowUseDrawMachine2 = GetDrawMachine(iMachineID);
                    BonusSetting _teachingBonusSetting = new BonusSetting();
                    // The bonus item depends on the draw type, for example single draw versus
                    // multi draw on the same machine.
                    _teachingBonusSetting.ItemSetting = _nowUseDrawMachine2.GetBonusItem(iType);
                    // repeatRoleID is passed on with the reward so the box can tell which roles
                    // were already owned.
                    m_currentDrawExpense.UnknowBox = new UnknowBoxGetNewRole(_reward, _res.repeatRoleID, _teachingBonusSetting);
                    Singleton<RecommendModule>.Ins.OnUseDrawMachine(iType, _nowUseDrawMachine2, m_currentDrawExpense.UnknowBox.ToNewRoleLzt());
                    // set data
                    SetAndTranslateDataFromServer(_res.drawMachineDataClass);
                    iSuccessResAction(_reward);
                    break;

                default:
                    // Any other code goes to the shared error handler; iErrorResAction is not
                    // called on this path.
                    RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
                    break;
            }
            Closeloading();
        }
        ,false
        );
    }

    public List<DrawMachine> DrawMachineLzt
    {
        get { return m_lzt_DrawMachine; }
    }
    public void RequestDrawMachineData(Action<List<DrawMachine>> iOverAction)
    {
        // Both lists are replaced before the request is sent, so earlier machines and countdowns
        // are dropped even before the response arrives.
        m_sortLzt_RedDotTime = new List<Draw_CountdownRedDot>();
        m_lzt_DrawMachine = new List<DrawMachine>();
        GetDrawMachineDataNewPacket _packet = new GetDrawMachineDataNewPacket();
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (iRootRes) =>
        {
            GetDrawMachineDataNewRes _getDrawMachineDataRes = iRootRes.GetDrawMachineDataNewRes;
            bool _isHaveFreeDraw = false;
            // 將機台時間與倒數時間傳出
            foreach (DrawMachine _machine in _getDrawMachineDataRes.drawMachineDataClass)
            {
                // Machines outside their activity time are skipped, so they get neither an entry
                // nor a countdown.
                if (_machine.IsOnActivityTime())
                {
                    _machine.SetIsOpen(true);
                    _machine.SetIsChange(false);
                    // Insert(0) puts a hero machine in front. With two hero machines A then B
                    // during teaching, the order becomes B, A, followed by the others.
                    if (_machine.IsHeroDraw() && Singleton<TeachingModule>.Ins.GetTeachingStatus())
                    {
                        m_lzt_DrawMachine.Insert(0, _machine);
                    }
                    else
                    {
                        m_lzt_DrawMachine.Add(_machine);
                    }

                    // 尚未免費時間
                    if (!_isHaveFreeDraw)
                        _isHaveFreeDraw = _machine.IsCanFreeOrUseRollDraw();
                    // A countdown is needed only while free draws remain and the cooldown has not
                    // yet expired.
                    if (_machine.IsRemainFreeDrawCount() && !_machine.IsOverFreeDrawCDTime())
                    {
                        m_sortLzt_RedDotTime.Add(new Draw_CountdownRedDot(_machine));
                    }
                }
            }
            // The red dot is shown here when some machine can already draw for free. Pending
            // countdowns show it again later, when Update removes each due countdown.
            if (m_sortLzt_RedDotTime.Count > 0)
            {
                // Sorting here makes index 0 the earliest countdown before Update reads it.
                m_sortLzt_RedDotTime.Sort();
            }
            if (_isHaveFreeDraw)
            {
                HomePageDrawIcon_ShowRedDot();
            }
            iOverAction(m_lzt_DrawMachine);
            
        },false);
    }

   

    /// <summary>
    /// A negative ID stands for the current expense's machine. Matching entries are first set
    /// closed, and then the first match is returned. Otherwise the search looks for an exact ID. If
    /// nothing matches, the settings row for that ID gives a group, and the first loaded machine in
    /// that group is reset with the row's data, marked changed, and becomes the current expense's
    /// machine. The method returns null when no machine is found.
    /// </summary>
    public DrawMachine GetDrawMachine(int iMachineId)
    {
        DrawMachine _outMachine = null;
        if (iMachineId < 0)
        {
            for (int _i =0; _i< m_lzt_DrawMachine.Count;_i++)
            {
                if (m_lzt_DrawMachine[_i] !=null && m_lzt_DrawMachine[_i].MachineID == m_currentDrawExpense.DrawMachineId)
                {
                    m_lzt_DrawMachine[_i].SetIsOpen(false);
                }
            }
            _outMachine = m_lzt_DrawMachine.Find((iMachine) =>
            {
                return iMachine.IsSameMachineID(m_currentDrawExpense.DrawMachineId);
            });
            return _outMachine;
        }
        
        _outMachine = m_lzt_DrawMachine.Find((iMachine) =>
        {
            return iMachine.IsSameMachineID(iMachineId);
        });
        if (_outMachine == null)// 同組的 要切換機台
        {
            // The settings row is looked up by drawMachineID to find which group the requested
            // machine belongs to.
            DrawMachineData _giveAbleData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<DrawMachineData>(ExcelEnum.DrawMachineData.drawMachineID, iMachineId);
            if (_giveAbleData != null && _giveAbleData.drawMachineGroupID != null)
            {
                for (int _i = 0; _i < m_lzt_DrawMachine.Count; _i++)
                {
                    if (m_lzt_DrawMachine[_i] !=null && m_lzt_DrawMachine[_i].IsSameGroup(_giveAbleData.drawMachineGroupID.drawMachineGroupID))
                    {
                        // The loaded machine takes on the requested machine's data, so it now
                        // reports the new MachineID.
                        m_lzt_DrawMachine[_i].ResetMachineData(_giveAbleData);
                        m_lzt_DrawMachine[_i].SetIsChange(true);
                        // Later lookups with the current expense's ID now match this machine
                        // directly.
                        m_currentDrawExpense.DrawMachineId = m_lzt_DrawMachine[_i].MachineID;
                        _outMachine = m_lzt_DrawMachine[_i];
                        break;
                    }
                }
            }
            else
            {
                // Logged when the settings row is missing or has no group. The method then returns
                // null.
                Debug.LogError("該機台 並未出現在表單上 請檢察 : " + iMachineId);
            }
        }
        else
        {
            return _outMachine;
        }
        return _outMachine;
    }

    /// <summary>
    /// iNum is a position in m_lzt_DrawMachine, whose order puts hero machines first during
    /// teaching. An index past the end returns null.
    /// </summary>
    public DrawMachine GetDrawMachineByNum(int iNum)
    {
        if (m_lzt_DrawMachine == null)
            return null;
        if (iNum >= m_lzt_DrawMachine.Count)
            return null;
        return m_lzt_DrawMachine[iNum];
    }
    /// <summary>
    /// Returns the first loaded machine in the group. If none matches, it logs an error and returns
    /// null.
    /// </summary>
    public DrawMachine GetDrawMachineByGroup(int iGroupID)
    {
        if (m_lzt_DrawMachine == null)
            return null;
        for (int _i =0; _i< m_lzt_DrawMachine.Count; _i++)
        {
            if (m_lzt_DrawMachine[_i] !=null && m_lzt_DrawMachine[_i].IsSameGroup(iGroupID))
            {
                return m_lzt_DrawMachine[_i];
            }
        }
        Debug.LogError("找不到該群組的ID 請檢察 : " + iGroupID);
        return null;
    }
    /// <summary>
    /// The machine is resolved through GetDrawMachine, which may switch to another member of the
    /// same group, before the server data is applied.
    /// </summary>
    public DrawMachine SetAndTranslateDataFromServer(DrawMachineNewDataClass iDrawMachineDataClass)
    {
        DrawMachine _nowUseDrawMachine = GetDrawMachine(iDrawMachineDataClass.drawMachineID);
        _nowUseDrawMachine.SetDataFromServer(iDrawMachineDataClass);
        // 解析 要放入倒數時間中
        if (_nowUseDrawMachine.IsRemainFreeDrawCount() && !_nowUseDrawMachine.IsOverFreeDrawCDTime())
        {
            Draw_CountdownRedDot _find = m_sortLzt_RedDotTime.Find((iDrawRetDot) =>
            {
                return iDrawRetDot.MachineID.Equals(_nowUseDrawMachine.MachineID);
            });
            if (_find != null)
            {
                // An existing entry is updated in place; the list is sorted again only when a new
                // entry is added.
                _find.OnSetNextFreeDrawTime(_nowUseDrawMachine);
            }
            else
            {
                m_sortLzt_RedDotTime.Add(new Draw_CountdownRedDot(_nowUseDrawMachine));
                m_sortLzt_RedDotTime.Sort();
            }
        }
        return _nowUseDrawMachine;
    }
    // 當機台更動時 或 過時間時 判斷是否要開啟紅點
    public void OnUpdateDrawRetDot()
    {
        if (IsRedDot())
        {
            HomePageDrawIcon_ShowRedDot();
        }
        else
        {
            HomePageDrawIcon_CloseRedDot();
        }
    }
    /// <summary>
    /// Refreshes roll items one machine at a time and stops at the first machine that can draw.
    /// Machines after that one are not refreshed on this call.
    /// </summary>
    private bool IsRedDot()
    {
        foreach (DrawMachine _machine in m_lzt_DrawMachine)
        {
            _machine.OnUpdateDrawRollItem();
            if (_machine.IsCanFreeOrUseRollDraw())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 回傳物品存在機台的名稱們
    /// </summary>
    /// <param name="iId">物品ID</param>
    /// <returns></returns>
    public List<string> GetDrawMachineName_ByRewardId(int iId)
    {
        List<string> _lztRet = new List<string>();
        // 透過ObjectID 找到存在的 DrawID 們
        List<DrawSingleData> _lztDrawSingle = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<DrawSingleData>>(ExcelEnum.DrawSingleData.objectID, iId);
        if (_lztDrawSingle != null)
        {
            List<int> _lztDrawID = new List<int>(_lztDrawSingle.Select(new Func<DrawSingleData, int>((DrawSingleData iDrawSetting) => { return iDrawSetting.drawID; })));
            
            // 將有該DrawID的 DrawMachine找出來
            // 比較 DrawMachine.lzt_drawID 是否有相同的
            foreach (DrawMachine _machine in m_lzt_DrawMachine)
            {
                foreach (int _drawID in _lztDrawID)
                    if (_machine.IsContainRewardPool(_drawID))
                    {
                        _lztRet.Add(_machine.GetStr_MachineName());
                        break;
                    }
            }
        }
        return _lztRet;
    }
    /// <summary>
    /// 當前使用編號1 的方法 是否為英雄機台 
    /// </summary>
    /// <returns></returns>
    public bool IsCurrentHeroDrawByPlaneA(out DrawMachine iOut_DrawMachine)
    {
        if (m_currentDrawExpense != null)
        {
            iOut_DrawMachine = GetDrawMachine(m_currentDrawExpense.DrawMachineId);
            return m_currentDrawExpense.eDrawType == eDrawPlane.SingleDraw;
        }
        iOut_DrawMachine = null;
        return false;
    }

    /// <summary>
    /// 當前使用最新最後編號 的方法 是否為英雄機台 
    /// </summary>
    /// <returns></returns>
    public bool IsCurrentHeroDraw(out DrawMachine iOut_DrawMachine, out eDrawPlane iType)
    {
        iType = eDrawPlane.SingleDraw;
        if (m_currentDrawExpense != null)
        {
            iOut_DrawMachine = GetDrawMachine(m_currentDrawExpense.DrawMachineId);
            iType = m_currentDrawExpense.eDrawType;
            return true;
        }
        iOut_DrawMachine = null;
        return false;
    }
}
