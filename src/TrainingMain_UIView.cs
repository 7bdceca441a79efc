/*
 * Drives the training screen: a scrolling list of training rooms, a render-texture camera that
 * shows the selected room's puppet and role in 3D, and buttons to pick a role, choose a training
 * type, upgrade the puppet, speed up training or collect it. Start creates the camera
 * asynchronously and then asks the server for the rooms. InitialFromServer wraps each room in a
 * sorted TrainingRoom list, and InstantiateTrainingRoom clones one TrainingRoom_SubUI cell per
 * entry and selects the first. m_lastRoom_BeSelected is the shared current room that most handlers
 * and getters read, so it must be set before they run. m_load_counter counts pending icon and
 * model loads, and LateUpdate ticks the countdowns of running rooms and turns rooms whose time has
 * run out into finished ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UISpace;
using UnityEngine;
using UnityEngine.UI;

public class TrainingMain_UIView : MainUIBase
{
    /// <summary>
    /// Indices into m_ary_rootGameObjs. The order must match the name list passed to GetGOs in
    /// Awake, which is why Click_GainExp resolves to "Btn_Confirm", Group_PuppetNameAndLv to "Name"
    /// and Window_ReviewTrainingResult to "Train_Window".
    /// </summary>
    private enum eLayout
    {
        Text_Plz_Select,
        Sub_Text,
        mask,
        List,
        Click_Add,
        Click_WoodUpdate,
        Click_CantUpdate,
        Group_Project,
        Click_Shortcut,
        Click_GainExp,
        Click_changeman,
        Train_JumpFrame,
        Group_PuppetNameAndLv,
        Txt_PuppetNameAndLv,
        Txt_PuppetGainExp_PerMinute,
        Click_OneKeyReceive,
        Window_ReviewTrainingResult,
    }

    /// <summary>
    /// Per-room model. It wraps one puppet record and its settings row, and it also holds a role
    /// picked locally but not yet sent to training (the standby role). The screen sorts these
    /// objects through CompareTo and binds each one to the cell that displays it.
    /// </summary>
    private class TrainingRoom : IComparable<TrainingRoom>
    {
        private TimeModule m_timeModule;

        private TrainingModule m_trainingModule;

        private TrainingSetData m_trainingSetData;

        private TrainingModule.TrainingPuppet m_trainingPuppet;

        private RoleMain m_standbyTrainingRole;

        public TrainingRoom()
        {
            m_trainingModule = Singleton<TrainingModule>.Ins;
            m_timeModule = Singleton<TimeModule>.Ins;
        }

        /// <summary>
        /// Sort order: rooms with a registered role come first, earliest NextTime first. Unsealed
        /// rooms come next, higher PuppetLv first. All other rooms follow, and ties fall back to
        /// ascending trainingID. Example: A training until 10:05, B training until 10:02, C
        /// unsealed Lv3, D unsealed Lv5 and E sealed sort to B, A, D, C, E.
        /// </summary>
        int IComparable<TrainingRoom>.CompareTo(TrainingRoom other)
        {
            if (IsRoleTraining())
            {
                if (other.IsRoleTraining())
                {
                    return m_trainingPuppet.NextTime.Ticks.CompareTo(other.m_trainingPuppet.NextTime.Ticks);
                }
                return -1;
            }
            if (other.IsRoleTraining())
            {
                return 1;
            }
            if (IsUnsealRoom())
            {
                if (other.IsUnsealRoom())
                {
                    // Negated below so that the higher level sorts first. Equal levels skip this
                    // return and reach the trainingID comparison at the end.
                    int lvComparison = PuppetLv.CompareTo(other.PuppetLv);
                    if (lvComparison != 0)
                    {
                        return -1 * lvComparison;
                    }
                }
                else
                {
                    return -1;
                }
            }
            else if (other.IsUnsealRoom())
            {
                return 1;
            }
            return m_trainingSetData.trainingID.CompareTo(other.m_trainingSetData.trainingID);
        }

        /// <summary>
        /// Must be called before any other member, because the settings row and every puppet getter
        /// read the stored puppet. Unsealed rooms look up their row by RoomID. Other rooms take the
        /// row returned by GetQueue_SealTrainingRoom, which is called once per SetPuppet call.
        /// </summary>
        public void SetPuppet(TrainingModule.TrainingPuppet iTrainingPuppet)
        {
            m_trainingPuppet = iTrainingPuppet;
            if (IsUnsealRoom())
            {
                m_trainingSetData = m_trainingModule.GetTrainingSetData(iTrainingPuppet.RoomID);
            }
            else
            {
                m_trainingSetData = m_trainingModule.GetQueue_SealTrainingRoom();
            }
        }

        public bool IsUnsealRoom()
        {
            return m_trainingPuppet.IsUnsealRoom();
        }

        public bool IsRoleTraining()
        {
            return m_trainingPuppet.RegisterRole != null;
        }

        /// <summary>
        /// Becomes false once TimeCountdownOverSetting has reset NextTime to default (zero ticks).
        /// LateUpdate relies on this to stop ticking a room whose end it has already handled.
        /// </summary>
        public bool IsExistTrainingTime()
        {
            return m_trainingPuppet.NextTime.Ticks > 0;
        }

        /// <summary>
        /// Remaining time is NextTime minus server time. NextTime 12:30:00 with server time
        /// 12:28:30 gives 1m30s, so this is true. A reset NextTime gives a negative span, so it is
        /// false.
        /// </summary>
        public bool IsTraining()
        {
            return GetTimeSpan_RemainTime().Ticks > 0;
        }

        /// <summary>
        /// A role is still registered but its time has run out. This is the state in which a cell
        /// shows the finished look and experience can be collected.
        /// </summary>
        public bool IsTrainOver()
        {
            return IsRoleTraining() && !IsTraining();
        }

        public RoleMain TrainingRole
        {
            get { return m_trainingPuppet.RegisterRole; }
        }

        public RoleMain TrainRole_Standy
        {
            get { return m_standbyTrainingRole; }
        }

        public TimeSpan GetTimeSpan_RemainTime()
        {
            return m_trainingPuppet.NextTime - m_timeModule.ServerTime;
        }

        /// <summary>
        /// Marks the countdown as handled by zeroing NextTime. The role stays registered, so from
        /// now on IsTrainOver is true and IsExistTrainingTime is false.
        /// </summary>
        public void TimeCountdownOverSetting()
        {
            m_trainingPuppet.NextTime = default(DateTime);
        }

        public int PuppetLv
        {
            get { return m_trainingPuppet.PuppetLv; }
        }

        /// <summary>
        /// The name, the 3D model id, the upgrade cost and the experience per minute are all looked
        /// up from the base setting row on each access, so they follow the current PuppetLv.
        /// </summary>
        public string PuppetName
        {
            get { return m_trainingModule.GetTrainingBaseSetting(PuppetLv).trainingName; }
        }

        public int UnsealVIP
        {
            get { return m_trainingSetData.vipLv; }
        }

        public int UnsealPlayerLv
        {
            get { return m_trainingSetData.unlockPlayerLv; }
        }

        /// <summary>
        /// Reads RegisterRole directly, so it is only meaningful while IsRoleTraining is true.
        /// OnClick_TrainingRoom reaches it only inside that branch.
        /// </summary>
        public string TrainingRole3DModelID
        {
            get { return m_trainingPuppet.RegisterRole.RoleModelID; }
        }

        public string Puppet3DModelID
        {
            get { return m_trainingModule.GetTrainingBaseSetting(PuppetLv).woodenDummy; }
        }

        public int UpgradePuppetLvCost
        {
            get { return m_trainingModule.GetTrainingBaseSetting(PuppetLv).amount; }
        }

        public int RoomID
        {
            get { return m_trainingPuppet.RoomID; }
        }

        public TrainingData GetTrainingTypeSetting()
        {
            return m_trainingPuppet.TrainingType;
        }

        /// <summary>
        /// The standby role exists only here until training starts. OnStartTraining and
        /// ReverRoomInfoToUnsealState on the cell both clear it through CancelStandyTraining.
        /// </summary>
        public void SetRoleStandbyTraining(RoleMain iStandbyTrainingRole)
        {
            m_standbyTrainingRole = iStandbyTrainingRole;
        }

        public void CancelStandyTraining()
        {
            m_standbyTrainingRole = null;
        }

        public int GetPuppetGainExp_perMinute()
        {
            return m_trainingModule.GetTrainingBaseSetting(PuppetLv).trainingExp;
        }
    }

    /// <summary>
    /// Confirmation window that previews a role before and after a training type: level, power,
    /// four ability values, the experience gained and the coin cost. Confirm checks the player's
    /// coins and then hands the chosen TrainingTypeBtn to the callback registered through
    /// SetOnClickConfirmTraining.
    /// </summary>
    private class TrainingGainExpReview : SubUIBase
    {
        /// <summary>
        /// Positional indices into m_layout_MainGOs. The order must match the 24 names in Awake, so
        /// Group_Blood maps to Club_Ability_01, Group_Defence_Phy to _02, Group_PhyOrMag to _03 and
        /// Group_Defence_Mag to _04.
        /// </summary>
        private enum eMain
        {
            Root_RoleIcon,
            Click_Confirm,
            Click_Cancel,
            Click_Background,
            UI_Arrow_LvUp,
            UI_Arrow_PowerUp,
            UI_Img_Bar,
            Group_Blood,
            Group_Defence_Phy,
            Group_PhyOrMag,
            Group_Defence_Mag,
            Txt_Name,
            Txt_PriorLv,
            Txt_PriorPower,
            Txt_LaterLv,
            Txt_LaterPower,
            Txt_Level,
            Txt_Power,
            Txt_GainExp,
            Txt_GainExpValue,
            Txt_Confirm,
            Txt_CostValue,
            Txt_Cancel,
            Txt_Window_Tilte
        }

        private GameObject[] m_layout_MainGOs;

        /// <summary>
        /// The button that opened the window. Confirm reads its cost and passes it on to the
        /// callback.
        /// </summary>
        private TrainingTypeBtn m_trainingTypeBtn;

        private Action<TrainingTypeBtn> m_OnClickConfirmEvent;

        private GameObject Layout(eMain ieMain)
        {
            return m_layout_MainGOs[(int)ieMain];
        }

        private GameObject ChlildGO(eMain ieMain, string iName_ChildGO)
        {
            return GetGO(Layout(ieMain).transform, iName_ChildGO);
        }

        private void Awake()
        {
            m_layout_MainGOs = GetGOs("RoleIcon_root", "Btn_Confirm_Train", "Btn_Cancel", "black", "Img_arraw_level", "Img_arraw_ability", "Img_Bar_Bg", "Club_Ability_01", "Club_Ability_02", "Club_Ability_03", "Club_Ability_04", "Text_name", "Text_origin_level", "Text_origin_ability", "Text_evolution_level", "Text_evolution_ability", "Text_title_level", "Text_title_ability", "Text_Title_Exp", "Text_Exp", "Text_Confirm", "Text_CostValue", "Text_Cancel", "Txt_Window_Tilte");
            // Clicks on the background and on Cancel only hide the window. Confirm goes through
            // the coin check first.
            Layout(eMain.Root_RoleIcon).AddComponent<CacheRoleIcon_SubUI>();
            Layout(eMain.Click_Background).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Cancel;
            Layout(eMain.Click_Cancel).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Cancel;
            Layout(eMain.Click_Confirm).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_ConfirmTraining;
        }

        private void Start()
        {
            ExtendFunction.SetText(Layout(eMain.Txt_Level), eGameText.UIPhrase.Global.colon, GetGameText(eGameText.UIPhrase.SpecialWord.level));
            ExtendFunction.SetText(Layout(eMain.Txt_Power), eGameText.UIPhrase.Global.colon, GetGameText(eGameText.UIPhrase.CharacterGrowth.sort_type_fighting));
            ExtendFunction.SetText(Layout(eMain.Txt_GainExp), eGameText.UIPhrase.TrainingUI.traning_get);
            ExtendFunction.SetText(Layout(eMain.Txt_Confirm), eGameText.UIPhrase.Global.Confirm_text);
            ExtendFunction.SetText(Layout(eMain.Txt_Cancel), eGameText.UIPhrase.Global.Cancel_text);
        }

        private void OnClick_Cancel()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// When coins are short, the buy-currency window opens, this window stays open and nothing
        /// is sent. Otherwise the window is hidden first, and then the callback
        /// (OnClick_RequestTraining on this screen) sends the training request.
        /// </summary>
        private void OnClick_ConfirmTraining()
        {
            int iCost = m_trainingTypeBtn.GetCost_GeneralTraining();
            if (Singleton<PlayerModule>.Ins.IsCoinNotEnoughToPay(iCost))
            {
                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
                return;
            }
            OnClick_Cancel();
            if (m_OnClickConfirmEvent != null)
            {
                m_OnClickConfirmEvent(m_trainingTypeBtn);
            }
        }

        /// <summary>
        /// The prior value is always shown. The later value and its arrow are shown only when the
        /// later value is strictly greater: prior 120 with later 135 shows the arrow and 135, while
        /// a later value of 120 or 110 hides both.
        /// </summary>
        private void SetAbilityValue(eMain ieMain, PropertyType iProperty_Prior, PropertyType iProperty_Later)
        {
            ExtendFunction.SetText(ChlildGO(ieMain, "Text_title"), iProperty_Prior.Name);
            ExtendFunction.SetText(ChlildGO(ieMain, "Text_origin_number"), iProperty_Prior.Value.ToString());
            int laterValue = iProperty_Later.Value;
            int priorValue = iProperty_Prior.Value;
            bool isIncreased = (laterValue.CompareTo(priorValue) > 0);
            ChlildGO(ieMain, "Img_arraw").SetActive(isIncreased);
            ChlildGO(ieMain, "Text_evolution_number").SetActive(isIncreased);
            if (isIncreased)
            {
                ExtendFunction.SetText(ChlildGO(ieMain, "Text_evolution_number"), iProperty_Later.Value.ToString());
            }
        }

        /// <summary>
        /// Expects GetRoleValueList to return at least four entries for both roles. Entries 0 to 3
        /// are paired by position with Group_Blood, Group_PhyOrMag, Group_Defence_Phy and
        /// Group_Defence_Mag.
        /// </summary>
        private void SetRoleValue_PriorCompareLater(RoleMain iRoleMain_Prior, RoleMain iRoleMain_Later)
        {
            ExtendFunction.SetText(Layout(eMain.Txt_PriorLv), eGameText.UIPhrase.Global.lv_text, iRoleMain_Prior.Level);
            ExtendFunction.SetText(Layout(eMain.Txt_PriorPower), iRoleMain_Prior.RolePower.ToString());
            ExtendFunction.SetText(Layout(eMain.Txt_LaterLv), eGameText.UIPhrase.Global.lv_text, iRoleMain_Later.Level);
            ExtendFunction.SetText(Layout(eMain.Txt_LaterPower), iRoleMain_Later.RolePower.ToString());
            List<PropertyType> priorValues = iRoleMain_Prior.GetRoleValueList();
            List<PropertyType> laterValues = iRoleMain_Later.GetRoleValueList();
            SetAbilityValue(eMain.Group_Blood, priorValues[0], laterValues[0]);
            SetAbilityValue(eMain.Group_PhyOrMag, priorValues[1], laterValues[1]);
            SetAbilityValue(eMain.Group_Defence_Phy, priorValues[2], laterValues[2]);
            SetAbilityValue(eMain.Group_Defence_Mag, priorValues[3], laterValues[3]);
        }

        /// <summary>
        /// The experience bar shows the later role's fraction and fill, while the icon shows the
        /// prior role. The cost text is copied from the training button's own label, so
        /// RefreshTrainingCoin must have run on that button beforehand; OpenTrainingTypeLayout does
        /// this.
        /// </summary>
        public void ReviewTrainingResult(RoleMain iRole_PriorTraining, RoleMain iRole_LaterTraining, int iGainExp, TrainingTypeBtn iTrainingTypeBtn)
        {
            m_trainingTypeBtn = iTrainingTypeBtn;
            SetRoleValue_PriorCompareLater(iRole_PriorTraining, iRole_LaterTraining);
            ExtendFunction.SetText(Layout(eMain.Txt_Name), iRole_LaterTraining.Name);
            ExtendFunction.SetText(Layout(eMain.Txt_GainExpValue), iGainExp.ToString());
            ExtendFunction.SetText(Layout(eMain.Txt_CostValue), iTrainingTypeBtn.GetStr_TrainCost());
            ExtendFunction.SetText(Layout(eMain.Txt_Window_Tilte), iTrainingTypeBtn.Name);
            RoleExp roleExpWhitPercentage = iRole_LaterTraining.RoleExpWhitPercentage;
            ExtendFunction.SetText(ChlildGO(eMain.UI_Img_Bar, "Text"), GetGameText(eGameText.UIPhrase.TrainingUI.format_fraction, roleExpWhitPercentage.ExpDividend, roleExpWhitPercentage.ExpDivisor));
            SetImageFillment(ChlildGO(eMain.UI_Img_Bar, "Img_Bar").GetComponent<Image>(), roleExpWhitPercentage.ExpPercentage);
            Layout(eMain.Root_RoleIcon).GetComponent<CacheRoleIcon_SubUI>().SetRole(iRole_PriorTraining, delegate(RoleMainIcon iRoleIcon)
            {
                iRoleIcon.SetIconType_Role(false);
            });
        }

        public void SetOnClickConfirmTraining(Action<TrainingTypeBtn> iOnClickConfirmEvent)
        {
            m_OnClickConfirmEvent = iOnClickConfirmEvent;
        }
    }

    /// <summary>
    /// One list cell showing a TrainingRoom in one of these states: locked, empty (add a role),
    /// standby, training with a countdown, or finished. The 3D model holders and click callbacks
    /// are static. Every cell therefore shares one puppet slot, one role slot and the handlers that
    /// the screen registers once in its camera callback, before any cell is cloned.
    /// </summary>
    private class TrainingRoom_SubUI : SubUIBase
    {
        private enum eMain
        {
            Bg,
            Select,
            Icon_root,
            Text_Finished,
            Club_Character,
            Club_WoodMan,
            Club_Lock,
            UI_AddRole,
            UI_LockImg,
            UI_RetDot
        }

        private GameObject[] m_ary_rootGameObjs;

        private RoleMainIcon m_roleIcon;

        private TrainingRoom m_trainingRoom;

        /// <summary>
        /// Shared by all cells. The getters below overwrite AssetID and return this same object, so
        /// whichever cell asks last decides which asset gets loaded.
        /// </summary>
        private static Loading3DModel m_stc_puppet;

        private static Loading3DModel m_stc_Role;

        /// <summary>
        /// Called whenever a cell's role icon finishes building. The screen sets it to
        /// OnTrainingRoomIconChangeOver, which consumes one count of m_load_counter.
        /// </summary>
        private static Action m_stc_ExecuteIconCreateOverAction;

        private static Action<TrainingRoom_SubUI> m_stc_RoomClickEvent;

        private static Action<TrainingRoom_SubUI> m_stc_RoomIconClickEvent;

        private RoleMain Role_StandbyTrain
        {
            get { return m_trainingRoom.TrainRole_Standy; }
        }

        private GameObject Layout(eMain ieLayout)
        {
            return m_ary_rootGameObjs[(int)ieLayout];
        }

        private GameObject ChildGO(eMain ieLayout, string iChildName)
        {
            return GetGO(Layout(ieLayout).transform, iChildName);
        }

        private GameObject RoleInfoGO(string iUIName)
        {
            return GetGO(Layout(eMain.Club_Character).transform, iUIName);
        }

        private GameObject WoodGO(string iUIName)
        {
            return GetGO(Layout(eMain.Club_WoodMan).transform, iUIName);
        }

        private void Awake()
        {
            // The names follow the order of eMain, and "RedDot" fills the UI_RetDot slot. The lock
            // and add-role markers start hidden, and a click on the background goes to the shared
            // room-click handler.
            m_ary_rootGameObjs = GetGOs("bg", "Select", "icon_root", "Text_Finished", "Club_Character", "Club_WoodMan", "Club_Lock", "IconAdd", "LockImg", "RedDot");
            OffLock();
            OffUIState_AddRole();
            Layout(eMain.Bg).AddComponent<BtnClickEvent>().OnBtnClickCall = delegate
            {
                m_stc_RoomClickEvent(this);
            };
        }

        private void Start()
        {
            // Fixed labels only; the labels that change with the room are written by
            // OnInitialSetting and UpdateInfo_Puppet.
            ExtendFunction.SetText(Layout(eMain.Text_Finished), eGameText.DialogSentence.train_message_03);
            ExtendFunction.SetText(RoleInfoGO("Text_TimeTitle"), eGameText.UIPhrase.TrainingUI.remain_coundown_time);
            ExtendFunction.SetText(RoleInfoGO("Text_Inactive"), eGameText.UIPhrase.TrainingUI.not_start_training);
            ExtendFunction.SetText(WoodGO("Text_TimeTitle"), eGameText.UIPhrase.TrainingUI.plz_choice_role);
        }

        /// <summary>
        /// Every branch below ends in exactly one CreateRoleIcon call that reports to
        /// m_stc_ExecuteIconCreateOverAction. This balances the single IncreaseCounter the screen
        /// makes for each cell before calling OnActive. Locked rooms show their unseal condition.
        /// Unsealed rooms refresh the puppet labels and then show the training role (running or
        /// finished), the standby role, or the empty add-role state.
        /// </summary>
        private void OnInitialSetting()
        {
            OffRedDot();
            NoneSelectState();
            if (m_trainingRoom.IsUnsealRoom())
            {
                UpdateInfo_Puppet();
                if (m_trainingRoom.IsRoleTraining())
                {
                    OnSettingRoleInfo(m_trainingRoom.TrainingRole, m_stc_ExecuteIconCreateOverAction);
                    if (IsTraining())
                    {
                        OnTrainingState();
                    }
                    else
                    {
                        OnTrainingOverState();
                    }
                }
                else if (IsExistRole_StandbyTraining())
                {
                    UpdateInfo_RoleStandby(m_stc_ExecuteIconCreateOverAction);
                }
                else
                {
                    ReverRoomInfoToUnsealState();
                }
                return;
            }
            OnLockState();
            ExtendFunction.SetText(ChildGO(eMain.Club_Lock, "Text_TimeTitle"), GetTxt_UnsealCondition());
            ExtendFunction.SetText(ChildGO(eMain.Club_Lock, "Text_Name"), eGameText.UIPhrase.TrainingUI.locked);
        }

        private void NoneSelectState()
        {
            Layout(eMain.Select).SetActive(false);
        }

        private void SelectState()
        {
            Layout(eMain.Select).SetActive(true);
        }

        private void OpenIcon()
        {
            Layout(eMain.Icon_root).SetActive(true);
        }

        private void OnRedDot()
        {
            Layout(eMain.UI_RetDot).SetActive(true);
        }

        private void OffRedDot()
        {
            Layout(eMain.UI_RetDot).SetActive(false);
        }

        private void OnLock()
        {
            Layout(eMain.UI_LockImg).SetActive(true);
        }

        private void OffLock()
        {
            Layout(eMain.UI_LockImg).SetActive(false);
        }

        private void OnUIState_AddRole()
        {
            Layout(eMain.UI_AddRole).SetActive(true);
        }

        private void OffUIState_AddRole()
        {
            Layout(eMain.UI_AddRole).SetActive(false);
        }

        /// <summary>
        /// Each state method switches the Lock, Character and WoodMan clubs so that only the one
        /// for its state stays visible, and most of them also set Text_Finished.
        /// </summary>
        private void OnLockState()
        {
            OnLock();
            OffUIState_AddRole();
            Layout(eMain.Club_Lock).SetActive(true);
            Layout(eMain.Club_Character).SetActive(false);
            Layout(eMain.Club_WoodMan).SetActive(false);
            Layout(eMain.Text_Finished).SetActive(false);
            OnSettingLockState();
        }

        private void OnUnsealState()
        {
            OffLock();
            OnUIState_AddRole();
            Layout(eMain.Club_WoodMan).SetActive(true);
            Layout(eMain.Club_Lock).SetActive(false);
            Layout(eMain.Club_Character).SetActive(false);
            Layout(eMain.Text_Finished).SetActive(false);
            OnSettingNullRole();
        }

        /// <summary>
        /// The role icon stays visible so that the finished room can still be clicked.
        /// </summary>
        private void OnTrainingOverState()
        {
            Layout(eMain.Text_Finished).SetActive(true);
            Layout(eMain.Club_Character).SetActive(false);
            Layout(eMain.Club_WoodMan).SetActive(false);
            Layout(eMain.Club_Lock).SetActive(false);
            OpenIcon();
        }

        /// <summary>
        /// Leaves Text_Finished untouched; the standby and training states set it themselves.
        /// </summary>
        private void OnExistRoleState()
        {
            Layout(eMain.Club_Character).SetActive(true);
            Layout(eMain.Club_WoodMan).SetActive(false);
            Layout(eMain.Club_Lock).SetActive(false);
            OpenIcon();
        }

        /// <summary>
        /// The role is shown with the "not started" label in place of the countdown title and time.
        /// </summary>
        private void OnStandbyTraingState()
        {
            OnExistRoleState();
            Layout(eMain.Text_Finished).SetActive(false);
            RoleInfoGO("Text_TimeTitle").SetActive(false);
            RoleInfoGO("Text_Time").SetActive(false);
            RoleInfoGO("Text_Inactive").SetActive(true);
        }

        private void OnTrainingState()
        {
            OnExistRoleState();
            Layout(eMain.Text_Finished).SetActive(false);
            RoleInfoGO("Text_TimeTitle").SetActive(true);
            RoleInfoGO("Text_Time").SetActive(true);
            RoleInfoGO("Text_Inactive").SetActive(false);
            OffRedDot();
        }

        private void OnSettingRoleInfo(RoleMain iTargetRole, Action iCloseLoadingAction)
        {
            CreateRoleIcon(iTargetRole, iCloseLoadingAction);
            ExtendFunction.SetText(RoleInfoGO("Text_Name"), iTargetRole.Name_byQuality);
            ExtendFunction.SetText(RoleInfoGO("Text_Lv"), eGameText.UIPhrase.Global.lv_text, iTargetRole.Level);
            OffUIState_AddRole();
        }

        private void OnSettingNullRole()
        {
            RoleMain iTargetRole = null;
            CreateRoleIcon(iTargetRole, m_stc_ExecuteIconCreateOverAction);
            OnUIState_AddRole();
        }

        private void OnSettingLockState()
        {
            RoleMain iTargetRole = null;
            CreateRoleIcon(iTargetRole, m_stc_ExecuteIconCreateOverAction);
        }

        /// <summary>
        /// Reuses the cached icon when one exists. Otherwise it fetches one from GlobalIconModule,
        /// parents it under Icon_root and wires its click to the shared icon handler. In both paths
        /// iCreateCallback runs once the icon is ready. A reused icon switches to the role style
        /// only for a non-null role, whereas a newly fetched icon always does.
        /// </summary>
        private void CreateRoleIcon(RoleMain iTargetRole, Action iCreateCallback)
        {
            if ((bool)m_roleIcon)
            {
                m_roleIcon.InitRoleMainIcon(iTargetRole, delegate(RoleMain iRole, RoleMainIcon iRoleIcon)
                {
                    if (iTargetRole != null)
                    {
                        iRoleIcon.SetIconType_Role();
                    }
                    iCreateCallback();
                }, false);
                return;
            }
            Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(iTargetRole, delegate(RoleMain iRole, RoleMainIcon iRoleIcon)
            {
                m_roleIcon = iRoleIcon;
                Utility.AddChild(iRoleIcon.gameObject, Layout(eMain.Icon_root), true);
                iRoleIcon.SetIconType_Role();
                iRoleIcon.gameObject.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = delegate
                {
                    m_stc_RoomIconClickEvent(this);
                };
                iCreateCallback();
            });
        }

        public void SetTrainingRoomData(TrainingRoom iTrainingRoom)
        {
            m_trainingRoom = iTrainingRoom;
        }

        /// <summary>
        /// Reactivates a hidden cell and rebuilds its whole display from the bound TrainingRoom.
        /// The caller is expected to have made one IncreaseCounter for the icon callback this
        /// triggers.
        /// </summary>
        public void OnActive()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            OnInitialSetting();
        }

        public void OnNoneSelectedState()
        {
            NoneSelectState();
        }

        public void OnSelectState()
        {
            SelectState();
        }

        public void OnTrainingOver()
        {
            OnTrainingOverState();
        }

        /// <summary>
        /// Switches the cell to the countdown display and clears the standby role, which the
        /// successful training request has just sent.
        /// </summary>
        public void OnStartTraining()
        {
            OnTrainingState();
            m_trainingRoom.CancelStandyTraining();
        }

        public void SetRoleStandbyTraining(RoleMain iStandbyTrainingRole)
        {
            m_trainingRoom.SetRoleStandbyTraining(iStandbyTrainingRole);
        }

        /// <summary>
        /// Used both to show an empty room and to evict a role that the player picked for another
        /// room. In both cases it also turns on the red dot.
        /// </summary>
        public void ReverRoomInfoToUnsealState()
        {
            m_trainingRoom.CancelStandyTraining();
            OnUnsealState();
            OnRedDot();
        }

        public void UpdateInfo_RoleStandby(Action iChangeOverAction)
        {
            OnStandbyTraingState();
            OnSettingRoleInfo(Role_StandbyTrain, iChangeOverAction);
        }

        public void UpdateInfo_Puppet()
        {
            ExtendFunction.SetText(WoodGO("Text_Lv"), eGameText.UIPhrase.Global.lv_text, PuppetLv);
            ExtendFunction.SetText(WoodGO("Text_Name"), m_trainingRoom.PuppetName);
            ExtendFunction.SetText(WoodGO("Text_TimeTitle"), eGameText.DialogSentence.train_message_01);
            ExtendFunction.SetText(WoodGO("Text_GainExpPerMinute"), GainExp_PerMinute_UI);
        }

        /// <summary>
        /// Compares only against the standby role, by reference. A role that is already training in
        /// this room does not match.
        /// </summary>
        public bool IsThisRoomExistThisRole(RoleMain iTargetRole)
        {
            return iTargetRole == Role_StandbyTrain;
        }

        public int GetRoleLv_StandbyTraining()
        {
            return Role_StandbyTrain.Level;
        }

        public bool IsExistRole_StandbyTraining()
        {
            return Role_StandbyTrain != null;
        }

        public string GetModelID_StandByTraingRole()
        {
            return Role_StandbyTrain.RoleModelID;
        }

        public bool IsTargetRoom(TrainingRoom iRoomData)
        {
            return m_trainingRoom == iRoomData;
        }

        public bool IsUnsealRoom()
        {
            return m_trainingRoom.IsUnsealRoom();
        }

        public bool IsRoleTraining()
        {
            return m_trainingRoom.IsRoleTraining();
        }

        public bool IsTraining()
        {
            return m_trainingRoom.IsTraining();
        }

        public bool IsTrainOver()
        {
            return m_trainingRoom.IsTrainOver();
        }

        public int PuppetLv
        {
            get { return m_trainingRoom.PuppetLv; }
        }

        public string TrainingRole3DModelID
        {
            get { return m_trainingRoom.TrainingRole3DModelID; }
        }

        public string Puppet3DModelID
        {
            get { return m_trainingRoom.Puppet3DModelID; }
        }

        /// <summary>
        /// The level text for PuppetLv and the puppet name are combined through the two-argument
        /// money_format phrase into the single label shown above the 3D puppet.
        /// </summary>
        public string PuppetNameWithLv
        {
            get { return GetGameText(eGameText.UIPhrase.Global.money_format, GetGameText(eGameText.UIPhrase.Global.lv_text, PuppetLv.ToString()), m_trainingRoom.PuppetName); }
        }

        private string GainExp_PerMinute_UI
        {
            get { return GetGameText(eGameText.UIPhrase.TrainingUI.format_gain_exp_UI, m_trainingRoom.GetPuppetGainExp_perMinute()); }
        }

        public string GainExp_PerMinute_3D
        {
            get { return GetGameText(eGameText.UIPhrase.TrainingUI.format_gain_exp_3D, m_trainingRoom.GetPuppetGainExp_perMinute()); }
        }

        public int StandbyTrainingRoleSID
        {
            get { return Role_StandbyTrain.serialID; }
        }

        /// <summary>
        /// Returns PresumeRoleByExp of the standby role for the given experience. The review window
        /// and the overflow check use it, and both need a standby role to be present.
        /// </summary>
        public RoleMain GetPresumeRole_TrainingOver(int iGainExp)
        {
            return Role_StandbyTrain.PresumeRoleByExp(iGainExp);
        }

        public int RoomID
        {
            get { return m_trainingRoom.RoomID; }
        }

        public int Cost_UpgradePuppetLv
        {
            get { return m_trainingRoom.UpgradePuppetLvCost; }
        }

        /// <summary>
        /// The screen caches this Text per cell in m_ary_AccelerateTxt, and LateUpdate writes the
        /// countdown into it.
        /// </summary>
        public Text GetTxt_TimeCountdown()
        {
            return RoleInfoGO("Text_Time").GetComponent<Text>();
        }

        public RoleMain GetRole_Training()
        {
            return m_trainingRoom.TrainingRole;
        }

        public RoleMain GetRole_Standby()
        {
            return Role_StandbyTrain;
        }

        public TrainingData GetTrainingTypeSetting()
        {
            return m_trainingRoom.GetTrainingTypeSetting();
        }

        public TimeSpan GetTimeSpan_RemainTime()
        {
            return m_trainingRoom.GetTimeSpan_RemainTime();
        }

        /// <summary>
        /// Builds "player level" plus the level text for unlockPlayerLv, then appends the unlock
        /// phrase. When vipLv is above 0 and VIP is enabled in the project settings, the level part
        /// and the VIP part are first merged through form_unlock_Lv_Hv. For example, unlockPlayerLv
        /// 20 with vipLv 0 gives only the level part plus the unlock phrase.
        /// </summary>
        public string GetTxt_UnsealCondition()
        {
            string text = GetGameText(eGameText.UIPhrase.TrainingUI.player_Lv) + string.Format(GetGameText(eGameText.UIPhrase.Global.lv_text), m_trainingRoom.UnsealPlayerLv);
            string gameText = GetGameText(eGameText.UIPhrase.TrainingUI.unlock);
            if (m_trainingRoom.UnsealVIP > 0 && RPS_ProjectSettings.Get_VipState)
            {
                string arg = string.Format(GetGameText(eGameText.UIPhrase.Global.vip_text), m_trainingRoom.UnsealVIP);
                return string.Format(GetGameText(eGameText.UIPhrase.TrainingUI.form_unlock_Lv_Hv), text, arg) + gameText;
            }
            return text + gameText;
        }

        /// <summary>
        /// Points the shared puppet holder at this room's puppet asset. The returned object is the
        /// same one that every cell returns.
        /// </summary>
        public Loading3DModel GetPuppetModelData()
        {
            m_stc_puppet.AssetID = Puppet3DModelID;
            return m_stc_puppet;
        }

        /// <summary>
        /// This getter and GetTrainingRoleModelData both use the shared role holder, so loading one
        /// role replaces the other in the 3D view.
        /// </summary>
        public Loading3DModel GetStandyByToTrainRoleModelData()
        {
            m_stc_Role.AssetID = GetModelID_StandByTraingRole();
            return m_stc_Role;
        }

        public Loading3DModel GetTrainingRoleModelData()
        {
            m_stc_Role.AssetID = TrainingRole3DModelID;
            return m_stc_Role;
        }

        /// <summary>
        /// Must run before any cell asks for model data. The screen calls it in the camera
        /// callback, before the server request that leads to cells being created.
        /// </summary>
        public static void SetLoadingModuleData(Loading3DModel iPuppet, Loading3DModel iRole)
        {
            m_stc_puppet = iPuppet;
            m_stc_Role = iRole;
        }

        public static void SetRoomRoleMainChangeOverEvent(Action iIconCreateOverAction)
        {
            m_stc_ExecuteIconCreateOverAction = iIconCreateOverAction;
        }

        public static void RegisterRoomClickEvent(Action<TrainingRoom_SubUI> iRoomClickEvent)
        {
            m_stc_RoomClickEvent = iRoomClickEvent;
        }

        public static void RegisterRoomIconClickEvent(Action<TrainingRoom_SubUI> iRoomClickEvent)
        {
            m_stc_RoomIconClickEvent = iRoomClickEvent;
        }
    }

    /// <summary>
    /// One training-type button (elementary, junior or senior) bound to a TrainingData row. Clicks
    /// go to the callback registered by the screen, and the number label shows either the coin cost
    /// or the "free" phrase.
    /// </summary>
    private class TrainingTypeBtn : SubUIBase
    {
        private enum eMain
        {
            Text,
            Text_Time,
            Text_Number
        }

        private GameObject[] m_ary_rootGameObjs;

        private TrainingData m_trainingData;

        private TrainingModule m_trainingModule = Singleton<TrainingModule>.Ins;

        private Action<TrainingTypeBtn> m_clickAction;

        public string Name
        {
            get { return GetTrainingData().trainingName; }
        }

        private GameObject Layout(eMain ieLayout)
        {
            return m_ary_rootGameObjs[(int)ieLayout];
        }

        /// <summary>
        /// Awake runs when the component becomes active. The click handler and the input id are
        /// wired first. The name and hour labels are written only if SetTrainingType has already
        /// been called; otherwise an error is logged and those labels are left as they are.
        /// </summary>
        private void Awake()
        {
            m_ary_rootGameObjs = GetGOs(transform, "Text", "Text_Time", "Text_Number");
            BtnClickEvent component = gameObject.AddComponent<BtnClickEvent>();
            component.OnBtnClickCall = delegate
            {
                m_clickAction(this);
            };
            if (name == "Btn_elementary")
            {
                component.InputID = "15_12";
            }
            if (m_trainingData == null)
            {
                Debug.LogError("Plz use SetTrainingType(...) method before Awake");
                return;
            }
            ExtendFunction.SetText(Layout(eMain.Text), m_trainingData.trainingName);
            // The hour count comes from TrainingModule.GetTraingHourBy for this row and is
            // followed by the localized hour word.
            ExtendFunction.SetText(Layout(eMain.Text_Time), m_trainingModule.GetTraingHourBy(m_trainingData) + GetGameText(eGameText.UIPhrase.TrainingUI.hour));
        }

        public void SetTrainingType(TrainingData iTrainingData)
        {
            m_trainingData = iTrainingData;
        }

        public void RegisterClickEvent(Action<TrainingTypeBtn> iClickAction)
        {
            m_clickAction = iClickAction;
        }

        /// <summary>
        /// An itemAmount of 0 or less shows the "free" phrase, and 500 shows "500". The review
        /// window later reads this same text back through GetStr_TrainCost.
        /// </summary>
        public void RefreshTrainingCoin()
        {
            string iStrVal = (GetCost_GeneralTraining() > 0) ? GetCost_GeneralTraining().ToString() : GetGameText(eGameText.UIPhrase.Global.free);
            ExtendFunction.SetText(Layout(eMain.Text_Number), iStrVal);
        }

        public int GetCost_GeneralTraining()
        {
            return m_trainingData.itemAmount;
        }

        public int GetTrainingID()
        {
            return GetTrainingData().trainingID;
        }

        public string GetStr_TrainCost()
        {
            return Layout(eMain.Text_Number).GetComponent<Text>().text;
        }

        public TrainingData GetTrainingData()
        {
            return m_trainingData;
        }
    }

    /// <summary>
    /// Holder for one 3D slot under the render-texture camera: the parent root, the asset to load
    /// and the instance currently placed there. Create3DModelInstantiate reads the asset id and the
    /// current instance and stores the new instance back into the holder.
    /// </summary>
    private class Loading3DModel
    {
        private GameObject m_root;

        private GameObject m_instantiateObj;

        public string AssetID { get; set; }

        public Loading3DModel(GameObject iRoot)
        {
            m_root = iRoot;
        }

        public void SetInstantiateObj(GameObject iInstantiateObj)
        {
            m_instantiateObj = iInstantiateObj;
        }

        public GameObject GetInstantiateObj()
        {
            return m_instantiateObj;
        }

        public GameObject GetRootObj()
        {
            return m_root;
        }
    }

    /// <summary>
    /// Before and after snapshot of one role for the one-key collect flow. Role_Later is filled
    /// only when that room's request returns.
    /// </summary>
    private class CacheTrainOverRole
    {
        public RoleMain Role_Prior;

        public RoleMain Role_Later;
    }

    private GameObject[] m_ary_rootGameObjs;

    private TrainingNetWorkModule m_trainingNetModule;

    private TrainingModule m_trainingModule;

    private LoadingViewModule m_loadingModule;

    private List<TrainingRoom> m_lzt_trainingRoom;

    private TrainingGainExpReview m_window_TrainingReview;

    private Loading3DModel m_3DModel_Puppet;

    private Loading3DModel m_3DModel_Role;

    private GameObject m_RTCameraRootObj;

    private Global_MainUI_SelectRole m_global_SelectRole;

    private Global_TextDialog_UIView m_dialogUIView;

    /// <summary>
    /// Finished rooms waiting for the one-key collect. CheckQueue_TrainOverRoom drains it one
    /// request at a time. The queue is created on first use and kept afterwards.
    /// </summary>
    private Queue<TrainingRoom_SubUI> m_que_TrainingOverRoom;

    /// <summary>
    /// Written only by IsRoomChangedSetting. ResetTrainingRoomData clears it so that the first cell
    /// counts as a new selection.
    /// </summary>
    private TrainingRoom_SubUI m_lastRoom_BeSelected;

    private AnimatorController m_puppetAnimator;

    private AnimatorController m_roleAnimator;

    /// <summary>
    /// Pending asynchronous loads, both room icons and 3D models. The loading overlay closes when
    /// this count drops back to zero.
    /// </summary>
    private int m_load_counter;

    private GameObject m_partical_HurtEffect;

    private List<RoleMain> m_lzt_Role_UnTraining;

    /// <summary>
    /// Turned on when a room starts training or is found counting at startup. LateUpdate turns it
    /// off once no room is running.
    /// </summary>
    private bool m_IsStart_Countdown;

    private int m_amount_UnsealRoom;

    /// <summary>
    /// The countdown Text of each cell, in the same index order as m_lzt_trainingRoom.
    /// </summary>
    private Text[] m_ary_AccelerateTxt;

    /// <summary>
    /// The last rounded-up remaining minutes seen by LateUpdate. It serves both to detect a change
    /// and as the multiplier for the acceleration cost.
    /// </summary>
    private int m_ceil_totalMinutes;

    /// <summary>
    /// The last computed acceleration cost, reused when an open acceleration dialog is refreshed.
    /// </summary>
    private int m_accelerationCost;

    public override void OnCreateUISend(params object[] iObject)
    {
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    /// <summary>
    /// Reapplies the global settings in their OnUpdate state. OnCloseSetting applies the OnDestroy
    /// state when this view closes.
    /// </summary>
    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, eSettingState.OnUpdate);
    }

    /// <summary>
    /// Resets the global settings, then dismisses the view before destroying it.
    /// OnDirectlyCloseThisUI skips the dismiss step and destroys the view at once.
    /// </summary>
    public override void OnEscKeyCalled()
    {
        OnCloseSetting();
        OnUIDismiss(delegate
        {
            DesrtoyUIView_MySelf();
        });
    }

    public override void OnDirectlyCloseThisUI()
    {
        OnCloseSetting();
        UnityEngine.Object.Destroy(gameObject);
    }

    private void OnCloseSetting()
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, eSettingState.OnDestroy);
    }

    private GameObject Layout(eLayout ieLayout)
    {
        return m_ary_rootGameObjs[(int)ieLayout];
    }

    /// <summary>
    /// Wires the components that must exist before Start. The room template gets TrainingRoom_SubUI
    /// so that every clone carries it, the upgrade frame and the review window get their handlers,
    /// and each button gets its click handler and input id.
    /// </summary>
    private void Awake()
    {
        m_ary_rootGameObjs = GetGOs("Text_Plz_Select", "Sub_Text", "mask", "List", "Btn_Add", "Btn_WoodUpdate", "Btn_CantUpdate", "Club_Project", "Btn_Shortcut", "Btn_Confirm", "Btn_changeman", "Train_JumpFrame", "Name", "Name_Text", "Txt_GainExpPerMinute_3D", "Btn_Receive", "Train_Window");
        m_trainingNetModule = Singleton<TrainingNetWorkModule>.Ins;
        m_trainingModule = Singleton<TrainingModule>.Ins;
        m_loadingModule = Singleton<LoadingViewModule>.Ins;
        m_lzt_trainingRoom = new List<TrainingRoom>();
        // Clones made in InstantiateTrainingRoom copy this component, so it is added to the
        // template before any clone is made.
        Layout(eLayout.List).AddComponent<TrainingRoom_SubUI>();
        Layout(eLayout.Train_JumpFrame).AddComponent<Activity_SubUI_UpgradePuppet>().RegisterUpgradeClickEvent(OnRequestServerToUpgradePuppet);
        m_window_TrainingReview = Layout(eLayout.Window_ReviewTrainingResult).AddComponent<TrainingGainExpReview>();
        m_window_TrainingReview.SetOnClickConfirmTraining(OnClick_RequestTraining);
        ReturnBtnScript returnBtnScript = CreateReturnButton_AndAutoAddParent().AddComponent<ReturnBtnScript>();
        returnBtnScript.SetReturnBtnTitleName(Singleton<SystemOpenModule>.Ins.GetSystemIDName(eSystemIDData.Traning));
        returnBtnScript.AddReturnBtnCloseEvent(OnClick_Close, "15_17");
        CreateHomeButton_AndAutoAddParent().GetComponent<BtnClickEvent>().InputID = "15_18";
        SetClickComponent(eLayout.Click_Add, OnClick_SelectedTrainingRole, "15_07");
        SetClickComponent(eLayout.Click_GainExp, OnClick_GainExp, "15_14");
        SetClickComponent(eLayout.Click_Shortcut, OnClick_AccelerationTraining, "15_13");
        SetClickComponent(eLayout.Click_changeman, OnClick_SelectRoleAgain);
        SetClickComponent(eLayout.Click_WoodUpdate, OnClick_UpgradePuppet);
        SetClickComponent(eLayout.Click_CantUpdate, OnClick_CantUpgradePuppet);
        SetClickComponent(eLayout.Click_OneKeyReceive, OnClick_OneKeyGainExp);
    }

    /// <summary>
    /// The camera root is created by UIPrefabCreatorModule and is only referenced from this view,
    /// so it is destroyed explicitly together with the view.
    /// </summary>
    private void OnDestroy()
    {
        UnityEngine.Object.Destroy(m_RTCameraRootObj);
    }

    private void OffTraningCamera()
    {
        m_RTCameraRootObj.SetActive(false);
    }

    private bool IsCameraActivity()
    {
        return m_RTCameraRootObj.activeInHierarchy;
    }

    /// <summary>
    /// Shows the 3D view and the puppet label above it. The role animation starts only when the
    /// selected room has a registered role, because PlayRoleAnimator does nothing while the camera
    /// is hidden. Requires m_lastRoom_BeSelected to be set.
    /// </summary>
    public void OpenTrainingCamera()
    {
        m_RTCameraRootObj.SetActive(true);
        Layout(eLayout.Group_PuppetNameAndLv).SetActive(true);
        if (m_lastRoom_BeSelected.IsRoleTraining())
        {
            PlayRoleAnimator();
        }
    }

    /// <summary>
    /// Fills the fixed labels, binds the three training buttons and then creates the render-texture
    /// camera. Everything else waits for the camera callback: the 3D slots, the target followed by
    /// the label, the static cell hooks and finally the server request through
    /// OnRTCameraPrepareOver.
    /// </summary>
    private void Start()
    {
        ExtendFunction.SetText(GetGO(Layout(eLayout.Click_WoodUpdate).transform, "Text"), eGameText.UIPhrase.TrainingUI.puppe_up);
        ExtendFunction.SetText(GetGO(Layout(eLayout.Click_GainExp).transform, "Text"), eGameText.UIPhrase.SpecialWord.train_exp);
        ExtendFunction.SetText(GetGO(Layout(eLayout.Click_OneKeyReceive).transform, "Text"), eGameText.UIPhrase.TrainingUI.one_key_gain_exp);
        Transform transform = Layout(eLayout.Click_Shortcut).transform;
        // The shortcut label reads "unlock" or "lock" depending on whether VIP acceleration
        // exists.
        ExtendFunction.SetText(GetGO(transform, "Text_CantAccelerate"), m_trainingModule.IsExistVipTrainingAccelerate() ? eGameText.UIPhrase.TrainingUI.unlock : eGameText.UIPhrase.TrainingUI.lock_1);
        ExtendFunction.SetText(GetGO(transform, "Text_Immediately"), eGameText.UIPhrase.TrainingUI.complete_immediately);
        ExtendFunction.SetText(Layout(eLayout.Text_Plz_Select), eGameText.DialogSentence.train_message_02);
        ExtendFunction.SetText(Layout(eLayout.Sub_Text), eGameText.UIPhrase.SpecialWord.train_list);
        OnSettingTrainginTypeBtn("Btn_elementary", m_trainingModule.GetTraining_Elementary());
        OnSettingTrainginTypeBtn("Btn_junior", m_trainingModule.GetTraining_Junior());
        OnSettingTrainginTypeBtn("Btn_senior", m_trainingModule.GetTraining_Senior());
        OpenLoading();
        Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera("RTCamera_Train", delegate(GameObject iRTCameraGObj)
        {
            // Skips the whole setup when this view was destroyed before the camera arrived.
            if ((bool)this)
            {
                m_RTCameraRootObj = iRTCameraGObj;
                Transform cameraRoot = m_RTCameraRootObj.transform;
                m_3DModel_Puppet = new Loading3DModel(GetGO(cameraRoot, "WoodMan_root"));
                m_3DModel_Role = new Loading3DModel(GetGO(cameraRoot, "Character_root"));
                UIFollowTarget followTarget = Layout(eLayout.Group_PuppetNameAndLv).AddComponent<UIFollowTarget>();
                followTarget.uiCamera = Singleton<CameraModule>.Ins.Camera2D;
                followTarget.gameCamera = GetGO(cameraRoot, "3DCamera").GetComponent<Camera>();
                followTarget.target = GetGO(cameraRoot, "UI_Root").transform;
                // These static hooks must be in place before InitialFromServer clones any cell,
                // and the server request is sent only after them.
                TrainingRoom_SubUI.SetLoadingModuleData(m_3DModel_Puppet, m_3DModel_Role);
                TrainingRoom_SubUI.SetRoomRoleMainChangeOverEvent(OnTrainingRoomIconChangeOver);
                TrainingRoom_SubUI.RegisterRoomClickEvent(OnClick_TrainingRoom);
                TrainingRoom_SubUI.RegisterRoomIconClickEvent(OnClick_TrainingRoomIcon);
                // The camera starts hidden, and OpenTrainingCamera shows it.
                OffTraningCamera();
                OnRTCameraPrepareOver();
            }
        });
    }

    /// <summary>
    /// Reuses an existing BtnClickEvent and writes InputID only when it differs from the current
    /// value.
    /// </summary>
    private BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId)
    {
        BtnClickEvent btnClickEvent = iClickGo.GetorAddComponent<BtnClickEvent>();
        if (btnClickEvent.InputID != iInputId)
        {
            btnClickEvent.InputID = iInputId;
        }
        return btnClickEvent;
    }

    /// <summary>
    /// Buttons that are not given an input id get "-1".
    /// </summary>
    private void SetClickComponent(eLayout ieLayout, Action iClickAction, string iInputId = "-1")
    {
        GetClickBtn_AndSetInputId(Layout(ieLayout), iInputId).OnBtnClickCall = iClickAction;
    }

    private void OnSettingTrainginTypeBtn(string iBtnUIName, TrainingData iTrainingData)
    {
        TrainingTypeBtn trainingTypeBtn = GetGO(Layout(eLayout.Group_Project).transform, iBtnUIName).AddComponent<TrainingTypeBtn>();
        trainingTypeBtn.SetTrainingType(iTrainingData);
        trainingTypeBtn.RegisterClickEvent(OnClick_TrainingType);
    }

    /// <summary>
    /// Checks the player's diamonds against the upgrade amount of the current level before sending.
    /// On success the loading closes and a level-up frame is shown. When that frame is dismissed,
    /// the puppet model, the cell labels and the upgrade buttons are rebuilt for the new level, and
    /// the upgrade frame is closed.
    /// </summary>
    private void OnRequestServerToUpgradePuppet()
    {
        if (IsEnoughDiamon_UpgradePuppet())
        {
            m_trainingNetModule.RequestUseStakePacket(TrainingNetWorkModule.eUseStake.StakeUpgrade, GetNowRoom_RoomID(), delegate(int iCostDiamond, Action iCloseLoadingAction)
            {
                iCloseLoadingAction();
                Singleton<GlobalUIModule>.Ins.Congradulate_123PuppetLevelUp_Frame(GetNowRoom_PuppetLv(), delegate
                {
                    OnCreatePuppet3DModel_forTrainingRoom();
                    UpdateRoom_PuppetInfo();
                    TranslateUpgradePuppetBtnState();
                    Layout(eLayout.Train_JumpFrame).GetComponent<Activity_SubUI_UpgradePuppet>().OnCloseSubUI();
                });
            });
        }
        else
        {
            HintViewMessge(eGameText.UIPhrase.HintTip.tip_diamond_failure);
        }
    }

    private void OnClick_TrainingType(TrainingTypeBtn iClickTrainingBtn)
    {
        PlaySE("01_ClickInto");
        CheckTrainingCostCoin(iClickTrainingBtn);
    }

    /// <summary>
    /// Computes the experience this training type would give in the selected room, predicts the
    /// standby role after training and opens the review window with both roles. Coins are checked
    /// only when Confirm is pressed in that window.
    /// </summary>
    private void CheckTrainingCostCoin(TrainingTypeBtn iTrainingBtn)
    {
        int iGainExp = GetExp_PuppetProvideTraining(iTrainingBtn.GetTrainingData());
        RoleMain presumeRole_TrainingOver = m_lastRoom_BeSelected.GetPresumeRole_TrainingOver(iGainExp);
        Layout(eLayout.Window_ReviewTrainingResult).SetActive(true);
        m_window_TrainingReview.ReviewTrainingResult(GetRole_StandbyTraining(), presumeRole_TrainingOver, iGainExp, iTrainingBtn);
    }

    /// <summary>
    /// Sends the standby role's serial id, the training id and the room id. On success the
    /// countdown is switched on, the role animation is rebuilt and the cell switches to its
    /// training state, which clears its standby role. The acceleration button is then shown and the
    /// type list hidden, and only after that does the loading close.
    /// </summary>
    private void OnClick_RequestTraining(TrainingTypeBtn iTrainingBtn)
    {
        m_trainingNetModule.RequestRoleTrainingPacket(GetNowRoom_StandbyRoleSID(), iTrainingBtn.GetTrainingID(), GetNowRoom_RoomID(), delegate(Action iCloseLoadingAction)
        {
            OnSettingCountdownSwtich(true);
            CreateAndPlayRoleAnimator();
            OpenRoom_TrainingState();
            OpenBtn_GainAcceleration();
            CloseTrainingTypeLayout();
            iCloseLoadingAction();
        });
    }

    private void OnClick_Close()
    {
        PlaySE("02_ClickBack");
        OnEscKeyCalled();
    }

    private void OnClick_SelectedTrainingRole()
    {
        PlaySE("01_ClickInto");
        OpenSelectedTrainingUI(m_lzt_Role_UnTraining);
    }

    /// <summary>
    /// Opens the role picker on the UI stack. An empty list only shows a hint. Otherwise, picking a
    /// role first evicts it from any other room where it waits, then makes it this room's standby
    /// role, and finally runs iCloseUIViewEvent.
    /// </summary>
    private void OpenSelectedTrainingUI(List<RoleMain> iLzt_ShowTrainingRole, TrainingRoom_SubUI iTrainingRoom, Action iCloseUIViewEvent)
    {
        OpenLoading();
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_SelectRole>("Global_MainUI_SelectBadge", delegate(Global_MainUI_SelectRole iMainUI)
        {
            m_global_SelectRole = iMainUI;
            if (iLzt_ShowTrainingRole.Count == 0)
            {
                HintViewMessge(eGameText.UIPhrase.TrainingUI.tip_no_role_can_training);
            }
            else
            {
                m_global_SelectRole.OnSettingSelectRole(iLzt_ShowTrainingRole, delegate(RoleMain iBeSelectedRole)
                {
                    CheckThisRoleNotStandbyTrainingAtOtherRoom(iBeSelectedRole, iTrainingRoom);
                    iTrainingRoom.SetRoleStandbyTraining(iBeSelectedRole);
                    iCloseUIViewEvent();
                });
            }
            CloseLoading();
        }, this);
    }

    /// <summary>
    /// Targets the selected room; the close event loads the picked role's model and then closes the
    /// picker.
    /// </summary>
    private void OpenSelectedTrainingUI(List<RoleMain> iLzt_ShowTrainingRole)
    {
        OpenSelectedTrainingUI(iLzt_ShowTrainingRole, m_lastRoom_BeSelected, OnCloseEvent_NowRoomSelectedRoleUIView);
    }

    /// <summary>
    /// Loads the standby role's model into the shared role slot. Once it has loaded, the cell shows
    /// the role, the training types replace the select and upgrade buttons, and the picker closes.
    /// The close-loading action is handed to the cell so that the overlay closes only after the
    /// icon is rebuilt.
    /// </summary>
    private void OnCloseEvent_NowRoomSelectedRoleUIView()
    {
        Create3DModelInstantiate(m_lastRoom_BeSelected.GetStandyByToTrainRoleModelData(), delegate(Action iCloseLoadingAction)
        {
            m_lastRoom_BeSelected.UpdateInfo_RoleStandby(iCloseLoadingAction);
            OpenTrainingTypeLayout();
            CloseBtn_SelectRole_UpgradePuppet();
            m_global_SelectRole.OnEscKeyCalled();
        });
    }

    /// <summary>
    /// If the picked role already waits in a different room, that room is reset to empty.
    /// IncreaseCounter comes first because the reset rebuilds that room's icon, and the icon
    /// callback consumes one count.
    /// </summary>
    private void CheckThisRoleNotStandbyTrainingAtOtherRoom(RoleMain iRole_BeSelected, TrainingRoom_SubUI iNowCheckRoom)
    {
        TrainingRoom_SubUI iOut_OriginalTrainingRoom;
        if (IsRoleStandbyAtOtherTrainingRoom(iRole_BeSelected, out iOut_OriginalTrainingRoom) && iOut_OriginalTrainingRoom != iNowCheckRoom)
        {
            IncreaseCounter();
            iOut_OriginalTrainingRoom.ReverRoomInfoToUnsealState();
        }
    }

    /// <summary>
    /// Scans every cell, the current one included. If the role waits in several rooms, the last one
    /// in list order is returned. When nothing matches it returns false and the out value is null.
    /// </summary>
    private bool IsRoleStandbyAtOtherTrainingRoom(RoleMain iRole_BeSelected, out TrainingRoom_SubUI iOut_OriginalTrainingRoom)
    {
        TrainingRoom_SubUI _originalTrainingRoom = null;
        bool _isRoleStandbyAtOtherTrainingRoom = false;
        LoopTrainingRoom(delegate(TrainingRoom_SubUI iTrainingRoom_SubUI)
        {
            if (iTrainingRoom_SubUI.IsUnsealRoom() && iTrainingRoom_SubUI.IsThisRoomExistThisRole(iRole_BeSelected))
            {
                _isRoleStandbyAtOtherTrainingRoom = true;
                _originalTrainingRoom = iTrainingRoom_SubUI;
            }
        });
        iOut_OriginalTrainingRoom = _originalTrainingRoom;
        return _isRoleStandbyAtOtherTrainingRoom;
    }

    /// <summary>
    /// Offers the cached untrained roles except the one already waiting in this room.
    /// </summary>
    private void OnClick_SelectRoleAgain()
    {
        PlaySE("03_SwitchPage");
        List<RoleMain> iLzt_ShowTrainingRole = (from iRole in m_lzt_Role_UnTraining
                                                where !m_lastRoom_BeSelected.IsThisRoomExistThisRole(iRole)
                                                select iRole).ToList();
        OpenSelectedTrainingUI(iLzt_ShowTrainingRole);
    }

    private void OnClick_UpgradePuppet()
    {
        PlaySE("04_ClickToUse1");
        Activity_SubUI_UpgradePuppet component = Layout(eLayout.Train_JumpFrame).GetComponent<Activity_SubUI_UpgradePuppet>();
        component.CheckUpgradePuppetInfo(GetNowRoom_PuppetLv());
    }

    /// <summary>
    /// Tells the player which player level the next puppet level requires, taken from
    /// nextunlockPlayerLV of the current row.
    /// </summary>
    private void OnClick_CantUpgradePuppet()
    {
        PlaySE("02_ClickBack");
        string text = GetGameText(eGameText.UIPhrase.TrainingUI.tip_puppet_request_player_Lv) + GetGameText(eGameText.UIPhrase.Global.lv_text, GetPuppetSetting_NowLv().nextunlockPlayerLV);
        HintViewMessge(text);
    }

    /// <summary>
    /// Three checks come in order: VIP acceleration must exist, acceleration uses must remain, and
    /// then a diamond dialog shows the current cost. Confirming sends GainAcceleration. On success,
    /// a message with the diamonds spent appears, and closing it rebuilds the room list.
    /// </summary>
    private void OnClick_AccelerationTraining()
    {
        PlaySE("01_ClickInto");
        if (m_trainingModule.IsExistVipTrainingAccelerate())
        {
            if (m_trainingNetModule.IsCanAccelerateTraining())
            {
                string _title = GetGameText(eGameText.DialogSentence.title_acceleration);
                Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_MessageWithDiamond_TextDialog(_title, GetAccelerationDialogTxt(), GetCost_AccelerationCostDiamond(), delegate
                {
                    m_trainingNetModule.RequestUseStakePacket(TrainingNetWorkModule.eUseStake.GainAcceleration, GetNowRoom_RoomID(), delegate(int iCostDiamond, Action iCloseLoadingAction)
                    {
                        iCloseLoadingAction();
                        string iMessage = GetGameText(eGameText.DialogSentence.message_training_done, iCostDiamond);
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(_title, iMessage, OnSettingUI_GainExp);
                    });
                }, null, delegate(Global_TextDialog_UIView iUIView)
                {
                    // The dialog is kept so that LateUpdate can refresh its text and cost every
                    // frame, or close it when the countdown ends.
                    m_dialogUIView = iUIView;
                });
            }
            else
            {
                HintViewMessge(eGameText.UIPhrase.TrainingUI.tip_accelerate_times);
            }
        }
        else
        {
            HintViewMessge(GetGameText(eGameText.DialogSentence.message_training_vip_warning));
        }
    }

    /// <summary>
    /// The role is cloned before the request so that the result frame can compare it with
    /// TrainingOverRole, which is read after the server reply. Closing the frame rebuilds the room
    /// list.
    /// </summary>
    private void OnClick_GainExp()
    {
        PlaySE("01_ClickInto");
        RoleMain _role_BeforeGainExp = GetNowRoom_TrainingRole().Clone();
        m_trainingNetModule.RequestUseStakePacket(TrainingNetWorkModule.eUseStake.GainExp, GetNowRoom_RoomID(), delegate(int iCostDiamond, Action iCloseLoadingAction)
        {
            iCloseLoadingAction();
            Singleton<GlobalUIModule>.Ins.Congradulate_TrainingOver_GetExp_Frame(m_trainingModule.TrainingOverRole, _role_BeforeGainExp, OnSettingUI_GainExp);
        });
    }

    /// <summary>
    /// Queues every finished room and then collects them with one request at a time. When all are
    /// done, the loading closes and one result frame is shown per room in queue order, after which
    /// the list is rebuilt. With no finished room the chain completes at once and only the rebuild
    /// runs.
    /// </summary>
    private void OnClick_OneKeyGainExp()
    {
        PlaySE("01_ClickInto");
        OpenLoading();
        if (m_que_TrainingOverRoom == null)
        {
            m_que_TrainingOverRoom = new Queue<TrainingRoom_SubUI>();
        }
        LoopTrainingRoom(delegate(TrainingRoom_SubUI iTrainingRoom)
        {
            if (iTrainingRoom.IsTrainOver())
            {
                m_que_TrainingOverRoom.Enqueue(iTrainingRoom);
            }
        });
        Queue<CacheTrainOverRole> _que_CacheTrainOverRole = new Queue<CacheTrainOverRole>();
        CheckQueue_TrainOverRoom(_que_CacheTrainOverRole, delegate
        {
            CloseLoading();
            ShowTrainOverGlobalUI(_que_CacheTrainOverRole);
        });
    }

    /// <summary>
    /// Recursive step. It takes one room, and that request's success callback calls this method
    /// again, so requests never overlap and TrainingOverRole is read before the next request goes
    /// out. Each snapshot is enqueued immediately and its Role_Later is filled in later. Once the
    /// queue is empty, the pack-over action runs.
    /// </summary>
    private void CheckQueue_TrainOverRoom(Queue<CacheTrainOverRole> iQue_TrainOverRole, Action iPackOverAction)
    {
        if (m_que_TrainingOverRoom.Count > 0)
        {
            iQue_TrainOverRole.Enqueue(OnRequestGainExp(delegate
            {
                CheckQueue_TrainOverRoom(iQue_TrainOverRole, iPackOverAction);
            }));
        }
        else if (iPackOverAction != null)
        {
            iPackOverAction();
        }
    }

    /// <summary>
    /// Dequeues one room, clones its training role as the before state, and fills in the after
    /// state from TrainingOverRole when the reply arrives.
    /// </summary>
    private CacheTrainOverRole OnRequestGainExp(Action iSuccessAction)
    {
        TrainingRoom_SubUI trainingRoom_SubUI = m_que_TrainingOverRoom.Dequeue();
        CacheTrainOverRole _cacheRole = new CacheTrainOverRole();
        _cacheRole.Role_Prior = trainingRoom_SubUI.GetRole_Training().Clone();
        m_trainingNetModule.RequestUseStakePacket(TrainingNetWorkModule.eUseStake.GainExp, trainingRoom_SubUI.RoomID, delegate
        {
            _cacheRole.Role_Later = m_trainingModule.TrainingOverRole;
            iSuccessAction();
        });
        return _cacheRole;
    }

    /// <summary>
    /// Shows one frame per snapshot, and closing each frame shows the next one. After the last
    /// frame the room list is rebuilt.
    /// </summary>
    private void ShowTrainOverGlobalUI(Queue<CacheTrainOverRole> iQue_CacheTrainOverRole)
    {
        if (iQue_CacheTrainOverRole.Count > 0)
        {
            CacheTrainOverRole _cacheRole = iQue_CacheTrainOverRole.Dequeue();
            Singleton<GlobalUIModule>.Ins.Congradulate_TrainingOver_GetExp_Frame(_cacheRole.Role_Later, _cacheRole.Role_Prior, delegate
            {
                ShowTrainOverGlobalUI(iQue_CacheTrainOverRole);
            });
        }
        else
        {
            OnSettingUI_GainExp();
        }
    }

    /// <summary>
    /// This only ever switches the shortcut to its closed look; nothing here switches it back to
    /// open.
    /// </summary>
    private void UpdateState_AccelerateBtn()
    {
        if (!m_trainingNetModule.IsCanAccelerateTraining())
        {
            GetGO(Layout(eLayout.Click_Shortcut).transform, "Open").SetActive(false);
            GetGO(Layout(eLayout.Click_Shortcut).transform, "Close").SetActive(true);
        }
    }

    /// <summary>
    /// After a collect or an acceleration the room states have changed, so the list is sorted again
    /// and every cell is rebound and reselected.
    /// </summary>
    private void OnSettingUI_GainExp()
    {
        UpdateState_AccelerateBtn();
        m_lzt_trainingRoom.Sort();
        ResetTrainingRoomData();
    }

    /// <summary>
    /// The existing cells are reused: the n-th child of the scroll content receives the n-th room
    /// after sorting. Clearing the selection first makes the first cell count as a new selection,
    /// so its models and buttons are reloaded.
    /// </summary>
    private void ResetTrainingRoomData()
    {
        OpenLoading();
        m_lastRoom_BeSelected = null;
        byte _idx = 0;
        LoopTrainingRoom(delegate(TrainingRoom_SubUI iTrainingRoom_SubUI)
        {
            // One count per cell, for the icon callback that its OnActive triggers.
            IncreaseCounter();
            iTrainingRoom_SubUI.SetTrainingRoomData(m_lzt_trainingRoom[_idx]);
            iTrainingRoom_SubUI.OnActive();
            m_ary_AccelerateTxt[_idx] = iTrainingRoom_SubUI.GetTxt_TimeCountdown();
            if (_idx == 0)
            {
                OnClick_TrainingRoom(iTrainingRoom_SubUI);
            }
            _idx++;
        });
    }

    /// <summary>
    /// Visits the scroll content's children in sibling order and passes each child's
    /// TrainingRoom_SubUI to the action.
    /// </summary>
    private void LoopTrainingRoom(Action<TrainingRoom_SubUI> iExecuteAction)
    {
        Transform transform = Layout(eLayout.mask).GetComponent<ScrollRect>().content;
        foreach (Transform item in transform)
        {
            iExecuteAction(item.GetComponent<TrainingRoom_SubUI>());
        }
    }

    /// <summary>
    /// Icon callback shared by all cells. Each call consumes one count, and the call that brings
    /// the counter to zero closes the overlay.
    /// </summary>
    private void OnTrainingRoomIconChangeOver()
    {
        if (IsCounterMinusToZero())
        {
            CloseLoading();
        }
    }

    /// <summary>
    /// A click on a cell's icon shows the unseal condition for a sealed room and simply selects a
    /// room that has a registered role. Otherwise the role picker opens for that room. If the
    /// clicked room is not the selected one, its cell is refreshed and then selected, which loads
    /// its models; if it is the selected one, the normal reload path runs.
    /// </summary>
    private void OnClick_TrainingRoomIcon(TrainingRoom_SubUI iRoom_BeSelected)
    {
        if (iRoom_BeSelected.IsUnsealRoom())
        {
            if (!iRoom_BeSelected.IsRoleTraining())
            {
                List<RoleMain> iLzt_ShowTrainingRole = (from iRole in m_lzt_Role_UnTraining
                                                        where !iRoom_BeSelected.IsThisRoomExistThisRole(iRole)
                                                        select iRole).ToList();
                OpenSelectedTrainingUI(iLzt_ShowTrainingRole, iRoom_BeSelected, delegate
                {
                    OpenLoading();
                    if (iRoom_BeSelected != m_lastRoom_BeSelected)
                    {
                        iRoom_BeSelected.UpdateInfo_RoleStandby(delegate
                        {
                            OnClick_TrainingRoom(iRoom_BeSelected);
                        });
                        m_global_SelectRole.OnEscKeyCalled();
                    }
                    else
                    {
                        OnCloseEvent_NowRoomSelectedRoleUIView();
                    }
                });
            }
            else
            {
                OnClick_TrainingRoom(iRoom_BeSelected);
            }
        }
        else
        {
            HintViewMessge(iRoom_BeSelected.GetTxt_UnsealCondition());
        }
    }

    /// <summary>
    /// Does nothing unless IsRoomChangedSetting reports a new unsealed selection. In that case the
    /// puppet model is rebuilt and the panel follows the room state. A training room gets the role
    /// model, the animator and the acceleration or collect buttons. A standby room gets the role
    /// model and the training types. An empty room gets the select and upgrade buttons, and its
    /// animators and role model are removed.
    /// </summary>
    private void OnClick_TrainingRoom(TrainingRoom_SubUI iRoom_BeSelected)
    {
        PlaySE("03_SwitchPage");
        if (IsRoomChangedSetting(iRoom_BeSelected))
        {
            OnCreatePuppet3DModel_forTrainingRoom();
            if (iRoom_BeSelected.IsRoleTraining())
            {
                Create3DModelInstantiate(iRoom_BeSelected.GetTrainingRoleModelData(), delegate(Action iCloseAction)
                {
                    CreateAndPlayRoleAnimator();
                    iCloseAction();
                });
                CloseBtn_SelectRole_UpgradePuppet();
                CloseTrainingTypeLayout();
                // A room still counting down gets the acceleration button, and a room whose time
                // has run out gets the collect buttons.
                if (iRoom_BeSelected.IsTraining())
                {
                    OpenBtn_GainAcceleration();
                }
                else
                {
                    OpenBtn_GainExp();
                }
            }
            else if (iRoom_BeSelected.IsExistRole_StandbyTraining())
            {
                Create3DModelInstantiate(iRoom_BeSelected.GetStandyByToTrainRoleModelData());
                CloseBtn_SelectRole_UpgradePuppet();
                CloseBtn_GainExp_General_Acceleration();
                OpenTrainingTypeLayout();
            }
            else
            {
                OpenBtn_SelectRole_UpgradePuppet();
                CloseBtn_GainExp_General_Acceleration();
                CloseTrainingTypeLayout();
                ClearAnimatorControl();
                DestroyRoleModelAtRTCamera();
            }
        }
    }

    /// <summary>
    /// Highlights the room first and decides afterwards. A sealed room removes its highlight, shows
    /// its unseal condition and keeps the previous selection. Reselecting the current room returns
    /// false so that nothing reloads. A new room removes the old highlight and becomes the
    /// selection.
    /// </summary>
    private bool IsRoomChangedSetting(TrainingRoom_SubUI iRoom_BeSelected)
    {
        iRoom_BeSelected.OnSelectState();
        if (!iRoom_BeSelected.IsUnsealRoom())
        {
            iRoom_BeSelected.OnNoneSelectedState();
            HintViewMessge(iRoom_BeSelected.GetTxt_UnsealCondition());
            return false;
        }
        if (m_lastRoom_BeSelected != null)
        {
            if (iRoom_BeSelected != m_lastRoom_BeSelected)
            {
                m_lastRoom_BeSelected.OnNoneSelectedState();
            }
            else
            {
                return false;
            }
        }
        m_lastRoom_BeSelected = iRoom_BeSelected;
        return true;
    }

    /// <summary>
    /// Removes the first child of Character_root, if any, so that no earlier role stays visible
    /// when an empty room is selected.
    /// </summary>
    private void DestroyRoleModelAtRTCamera()
    {
        if (GetGO(m_RTCameraRootObj.transform, "Character_root").transform.childCount > 0)
        {
            UnityEngine.Object.Destroy(GetGO(m_RTCameraRootObj.transform, "Character_root").transform.GetChild(0).gameObject);
        }
    }

    private AnimatorController CreateController(GameObject iModel, string[] iAryAnimations)
    {
        return new AnimatorController(iModel.GetComponent<Animator>(), iAryAnimations);
    }

    /// <summary>
    /// Index 1, "Hurt_Normal", is the animation the role animator's timing callback plays on the
    /// puppet.
    /// </summary>
    private void CreatePuppetAnimator()
    {
        string[] iAryAnimations = new string[2] { "Standby_1", "Hurt_Normal" };
        m_puppetAnimator = CreateController(GetNowRoom_PuppetModelData().GetInstantiateObj(), iAryAnimations);
    }

    /// <summary>
    /// The role's animation list is 0 StandbyFight, 1 the role's training attack and 2
    /// StandbyNormal. The old over-handlers are cleared first so that a previous controller no
    /// longer drives the loop. While the room is training, the role alternates 0, 1, 0, 1, and each
    /// attack's timing callback shows the hurt effect and plays the puppet's hurt animation. Once
    /// the room stops training, the end of state 0 cross-fades to 2.
    /// </summary>
    private void CreateAndPlayRoleAnimator()
    {
        ClearRoleDoOverAction();
        m_roleAnimator = CreateController(m_3DModel_Role.GetInstantiateObj(), new string[3] { "StandbyFight", GetName_TrainingAttack(), "StandbyNormal" });
        m_roleAnimator.SetTiming_DoTargetAction(0.4f, delegate(string iState, int iIdx)
        {
            // Ignored when the view is destroyed or inactive, and acts only for the attack state.
            if ((bool)this && base.gameObject.activeInHierarchy && iIdx == 1)
            {
                if ((bool)m_partical_HurtEffect)
                {
                    m_partical_HurtEffect.SetActive(true);
                }
                m_puppetAnimator.PlayListOf(1);
            }
        });
        m_roleAnimator.DoOverAction += delegate(string iStateName, byte iIdx)
        {
            if ((bool)this && base.gameObject.activeInHierarchy)
            {
                // The end of the attack hides the effect and returns to state 0. The end of any
                // other state attacks again only while the selected room is still training.
                if (iIdx == 1)
                {
                    m_partical_HurtEffect.SetActive(false);
                    m_roleAnimator.PlayListOf(0);
                }
                else if (IsNowRoomTraining())
                {
                    m_roleAnimator.PlayListOf(1);
                }
                else
                {
                    m_roleAnimator.PlayCrossFade(2);
                }
            }
        };
        PlayRoleAnimator();
    }

    /// <summary>
    /// Requires the camera to be visible. It starts at state 0 while the selected room is still
    /// counting down and at state 2 once the room has finished.
    /// </summary>
    private void PlayRoleAnimator()
    {
        if (IsCameraActivity())
        {
            int iListOfIdx = m_lastRoom_BeSelected.IsTraining() ? 0 : 2;
            m_roleAnimator.PlayListOf(iListOfIdx);
        }
    }

    private void ClearRoleDoOverAction()
    {
        if (m_roleAnimator != null)
        {
            m_roleAnimator.ClearOverAction();
        }
    }

    private void IncreaseCounter()
    {
        m_load_counter++;
    }

    private int DecreaseCounter()
    {
        return --m_load_counter;
    }

    /// <summary>
    /// Decrements as a side effect, so it should be called exactly once per finished load.
    /// </summary>
    private bool IsCounterMinusToZero()
    {
        return DecreaseCounter() == 0;
    }

    /// <summary>
    /// Does not decrement. It is used after Create3DModelInstantiate has already decremented, and
    /// closes the overlay only when nothing else is pending.
    /// </summary>
    private void CloseLoadModuleLoading()
    {
        if (m_load_counter == 0)
        {
            CloseLoading();
        }
    }

    /// <summary>
    /// Counts the load and asks UIPrefabCreatorModule for the asset, passing the holder's current
    /// instance and root. When the asset arrives, it stores the new instance and decrements the
    /// counter. With a callback, that callback receives CloseLoadModuleLoading to call when its own
    /// follow-up work ends; without one, the overlay closes now if nothing is pending. Example: at
    /// count 2 (one icon and this model), the model arrives and the count goes to 1 without
    /// closing; the icon then arrives, the count reaches 0 and the overlay closes.
    /// </summary>
    private void Create3DModelInstantiate(Loading3DModel iLoadingData, Action<Action> iCreateOverCallBack = null)
    {
        OpenLoading();
        IncreaseCounter();
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(iLoadingData.AssetID, delegate(GameObject i3DModelObj)
        {
            iLoadingData.SetInstantiateObj(i3DModelObj);
            DecreaseCounter();
            if (iCreateOverCallBack != null)
            {
                iCreateOverCallBack(CloseLoadModuleLoading);
            }
            else
            {
                CloseLoadModuleLoading();
            }
        }, iLoadingData.GetInstantiateObj(), iLoadingData.GetRootObj(), false, false);
    }

    /// <summary>
    /// Once the puppet has loaded, its animator is built and the hurt particle is loaded and
    /// parented, hidden, under the puppet's Target_Root. The loading close waits for that particle.
    /// The label above the puppet is updated right after the particle load is requested, from the
    /// selected room.
    /// </summary>
    private void OnCreatePuppet3DModel_forTrainingRoom()
    {
        Loading3DModel _puppet = GetNowRoom_PuppetModelData();
        Create3DModelInstantiate(_puppet, delegate(Action iCloseAction)
        {
            CreatePuppetAnimator();
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab("Debuff_Hurt", delegate(GameObject iParticaleGobj)
            {
                m_partical_HurtEffect = iParticaleGobj;
                iParticaleGobj.SetActive(false);
                Utility.AddChild_OnlyMe(iParticaleGobj, GetGO(_puppet.GetInstantiateObj().transform, "Target_Root"));
                iCloseAction();
            }, false);
            OnUpdatePuppetNameAndLvAtHead();
        });
    }

    /// <summary>
    /// Needs m_lastRoom_BeSelected to be set, since both texts come from the selected cell.
    /// </summary>
    private void OnUpdatePuppetNameAndLvAtHead()
    {
        ExtendFunction.SetText(Layout(eLayout.Txt_PuppetNameAndLv), m_lastRoom_BeSelected.PuppetNameWithLv);
        ExtendFunction.SetText(Layout(eLayout.Txt_PuppetGainExp_PerMinute), m_lastRoom_BeSelected.GainExp_PerMinute_3D);
    }

    private void OnRTCameraPrepareOver()
    {
        m_trainingNetModule.RequestOpenTrainingPacket(InitialFromServer);
    }

    /// <summary>
    /// Builds one TrainingRoom for each room counted by GetAmount_TrainingRoom. The first Length
    /// rooms come from the server array and the rest get TrainingPuppet.None. The countdown
    /// switches on if any server room is still counting. After sorting, the list order decides
    /// which cell shows which room.
    /// </summary>
    private void InitialFromServer(TrainingModule.TrainingPuppet[] iAryTrainingPuppet)
    {
        int amount_TotalRoom = m_trainingModule.GetAmount_TrainingRoom();
        m_amount_UnsealRoom = iAryTrainingPuppet.Length;
        m_lzt_Role_UnTraining = m_trainingModule.GetNoneTrainingRole();
        for (byte b = 0; b < amount_TotalRoom; b++)
        {
            TrainingRoom trainingRoom = new TrainingRoom();
            if (b < m_amount_UnsealRoom)
            {
                trainingRoom.SetPuppet(iAryTrainingPuppet[b]);
                if (trainingRoom.IsTraining())
                {
                    OnSettingCountdownSwtich(true);
                }
            }
            else
            {
                trainingRoom.SetPuppet(TrainingModule.TrainingPuppet.None);
            }
            m_lzt_trainingRoom.Add(trainingRoom);
        }
        m_lzt_trainingRoom.Sort();
        UpdateState_AccelerateBtn();
        InstantiateTrainingRoom(amount_TotalRoom);
        UIInitEnd();
    }

    /// <summary>
    /// Clones the List template once per room under the scroll content and binds each clone to the
    /// sorted room at the same index, counting one pending icon per cell. Selecting the first cell
    /// also starts the puppet model load.
    /// </summary>
    private void InstantiateTrainingRoom(int iAmount_TotalRoom)
    {
        m_ary_AccelerateTxt = new Text[iAmount_TotalRoom];
        GameObject scrollContent = Layout(eLayout.mask).GetComponent<ScrollRect>().content.gameObject;
        for (byte b = 0; b < iAmount_TotalRoom; b++)
        {
            IncreaseCounter();
            GameObject roomCell = UnityEngine.Object.Instantiate(Layout(eLayout.List));
            Utility.AddChild(roomCell, scrollContent, false);
            TrainingRoom_SubUI trainingRoom_SubUI = roomCell.GetComponent<TrainingRoom_SubUI>();
            trainingRoom_SubUI.SetTrainingRoomData(m_lzt_trainingRoom[b]);
            trainingRoom_SubUI.OnActive();
            if (b == 0)
            {
                OnClick_TrainingRoom(trainingRoom_SubUI);
            }
            m_ary_AccelerateTxt[b] = trainingRoom_SubUI.GetTxt_TimeCountdown();
        }
    }

    /// <summary>
    /// Runs only while the countdown switch is on. For each counting room, a positive remainder
    /// updates the cell's countdown and, when the rounded-up minutes change for the selected room,
    /// also the shortcut cost. A non-positive remainder finishes the room. An open acceleration
    /// dialog is refreshed or closed in the same way. The switch stays on as long as any room was
    /// running this frame.
    /// </summary>
    private void LateUpdate()
    {
        if (m_IsStart_Countdown)
        {
            bool iIsStartCountDown = false;
            // Rooms with a registered role sort to the front, so scanning the first
            // m_amount_UnsealRoom entries reaches every counting room, provided that only the
            // rooms sent by the server carry a role.
            for (byte b = 0; b < m_amount_UnsealRoom; b++)
            {
                TrainingRoom trainingRoom = m_lzt_trainingRoom[b];
                bool isRunning = trainingRoom.IsRoleTraining() && trainingRoom.IsExistTrainingTime();
                if (isRunning)
                {
                    TimeSpan timeSpan_RemainTime = trainingRoom.GetTimeSpan_RemainTime();
                    if (timeSpan_RemainTime.Ticks > 0)
                    {
                        m_ary_AccelerateTxt[b].text = GetCountDownText(timeSpan_RemainTime);
                        // IsUpdateCeilTotalMinutes is evaluated first and updates the shared
                        // minute value for every running room, selected or not. The cost label is
                        // refreshed only when that value changed and the room is the selected one.
                        if (IsUpdateCeilTotalMinutes(timeSpan_RemainTime) && IsUpdateUIBy(trainingRoom))
                        {
                            UpdateAccelerationCostDiamond();
                        }
                    }
                    else
                    {
                        // Zeroes NextTime, so from the next frame this room is no longer counted
                        // as running.
                        OnTrainingCountDownEventOver(trainingRoom);
                    }
                    if ((bool)m_dialogUIView)
                    {
                        if (timeSpan_RemainTime.Ticks > 0)
                        {
                            m_dialogUIView.ResetContentDiamond(GetAccelerationDialogTxt(), m_accelerationCost);
                        }
                        else
                        {
                            m_dialogUIView.OnDirectlyCloseThisUI();
                        }
                    }
                }
                // A room that finished this frame still counts here, so the switch turns off one
                // frame later at the earliest.
                iIsStartCountDown |= isRunning;
            }
            OnSettingCountdownSwtich(iIsStartCountDown);
        }
    }

    private void OnSettingCountdownSwtich(bool iIsStartCountDown)
    {
        m_IsStart_Countdown = iIsStartCountDown;
    }

    /// <summary>
    /// Combines the countdown of the selected room with the remaining acceleration uses and the VIP
    /// limit for training. LateUpdate rebuilds it every frame while the dialog is open.
    /// </summary>
    private string GetAccelerationDialogTxt()
    {
        return GetGameText(eGameText.DialogSentence.message_countdown_time) + GetCountDownText(m_lastRoom_BeSelected.GetTimeSpan_RemainTime()) + GetGameText(eGameText.UIPhrase.TrainingUI.remain_accelerate_times, m_trainingNetModule.GetRemainCount_AccelerateTraining(), Singleton<VipModule>.Ins.GetVipLimitData(eVipLimitType.Training));
    }

    /// <summary>
    /// Uses the Hours, Minutes and Seconds components of the span. Hours runs from 0 to 23, so
    /// whole days are not shown. For example, 1:05:09 left gives 1, 5 and 9.
    /// </summary>
    private string GetCountDownText(TimeSpan iRemainTime)
    {
        return GetGameText(eGameText.UIPhrase.Global.formt_countdown_time, iRemainTime.Hours, iRemainTime.Minutes, iRemainTime.Seconds);
    }

    /// <summary>
    /// The main buttons switch to collect only when the finished room is the selected one. The
    /// matching cell is found by its bound TrainingRoom and put into the finished look.
    /// </summary>
    private void OnTrainingCountDownEventOver(TrainingRoom iTrainingOverRoom)
    {
        iTrainingOverRoom.TimeCountdownOverSetting();
        if (IsUpdateUIBy(iTrainingOverRoom))
        {
            OpenBtn_GainExp();
        }
        LoopTrainingRoom(delegate(TrainingRoom_SubUI iTrainingRoom_SubUI)
        {
            if (iTrainingRoom_SubUI.IsTargetRoom(iTrainingOverRoom))
            {
                iTrainingRoom_SubUI.OnTrainingOver();
            }
        });
    }

    /// <summary>
    /// The cost is shown only while acceleration uses remain. Otherwise the label keeps its
    /// previous value.
    /// </summary>
    private void UpdateAccelerationCostDiamond()
    {
        if (m_trainingNetModule.IsCanAccelerateTraining())
        {
            ExtendFunction.SetText(GetGO(Layout(eLayout.Click_Shortcut).transform, "Text_Number"), GetCost_AccelerationCostDiamond().ToString());
        }
    }

    private void UpdateRoom_PuppetInfo()
    {
        m_lastRoom_BeSelected.UpdateInfo_Puppet();
    }

    public int GetNowRoom_RoleLv()
    {
        return m_lastRoom_BeSelected.GetRoleLv_StandbyTraining();
    }

    private int GetNowRoom_StandbyRoleSID()
    {
        return m_lastRoom_BeSelected.StandbyTrainingRoleSID;
    }

    /// <summary>
    /// Predicts the standby role after the given type. The out value holds the overflow when the
    /// experience would be full and is 0 otherwise.
    /// </summary>
    private bool IsStandbyTrainingRoleExpOverflow(TrainingData iSelectTrainingType, out int iOut_OverflowExp)
    {
        iOut_OverflowExp = 0;
        RoleMain presumeRole_TrainingOver = m_lastRoom_BeSelected.GetPresumeRole_TrainingOver(GetExp_PuppetProvideTraining(iSelectTrainingType));
        bool isExpFull = presumeRole_TrainingOver.IsExpFull();
        if (isExpFull)
        {
            iOut_OverflowExp = presumeRole_TrainingOver.OverflowExp;
        }
        return isExpFull;
    }

    private int GetNowRoom_RoomID()
    {
        return m_lastRoom_BeSelected.RoomID;
    }

    private Loading3DModel GetNowRoom_PuppetModelData()
    {
        return m_lastRoom_BeSelected.GetPuppetModelData();
    }

    private TrainingData GetNowRoom_TrainingData()
    {
        return m_lastRoom_BeSelected.GetTrainingTypeSetting();
    }

    private int GetNowRoom_PuppetLv()
    {
        return m_lastRoom_BeSelected.PuppetLv;
    }

    private RoleMain GetNowRoom_TrainingRole()
    {
        return m_lastRoom_BeSelected.GetRole_Training();
    }

    private RoleMain GetRole_StandbyTraining()
    {
        return m_lastRoom_BeSelected.GetRole_Standby();
    }

    private int GetNowRoom_UpgradePuppetCost()
    {
        return m_lastRoom_BeSelected.Cost_UpgradePuppetLv;
    }

    private string GetName_TrainingAttack()
    {
        return GetNowRoom_TrainingRole().InfoSetting.trainingAction;
    }

    private void OpenRoom_TrainingState()
    {
        m_lastRoom_BeSelected.OnStartTraining();
    }

    /// <summary>
    /// Collect and one-key collect replace the shortcut. OpenBtn_GainAcceleration does the reverse
    /// and refreshes the cost first.
    /// </summary>
    private void OpenBtn_GainExp()
    {
        Layout(eLayout.Click_OneKeyReceive).SetActive(true);
        Layout(eLayout.Click_GainExp).SetActive(true);
        Layout(eLayout.Click_Shortcut).SetActive(false);
    }

    private void OpenBtn_GainAcceleration()
    {
        UpdateAccelerationCostDiamond();
        Layout(eLayout.Click_OneKeyReceive).SetActive(false);
        Layout(eLayout.Click_GainExp).SetActive(false);
        Layout(eLayout.Click_Shortcut).SetActive(true);
    }

    private void CloseBtn_GainExp_General_Acceleration()
    {
        Layout(eLayout.Click_OneKeyReceive).SetActive(false);
        Layout(eLayout.Click_GainExp).SetActive(false);
        Layout(eLayout.Click_Shortcut).SetActive(false);
    }

    private void OpenBtn_ChangeSelectRole()
    {
        Layout(eLayout.Click_changeman).SetActive(true);
    }

    private void CloseBtn_ChangeSelectRole()
    {
        Layout(eLayout.Click_changeman).SetActive(false);
    }

    private void OpenBtn_SelectRole_UpgradePuppet()
    {
        Layout(eLayout.Click_Add).SetActive(true);
        TranslateUpgradePuppetBtnState();
    }

    /// <summary>
    /// Three outcomes. If the puppet can be upgraded and the player level is high enough, the
    /// active button is shown with its cost. If it can be upgraded but the level is too low, the
    /// blocked button is shown, and clicking it explains the required level. If it cannot be
    /// upgraded, both buttons are hidden.
    /// </summary>
    private void TranslateUpgradePuppetBtnState()
    {
        if (IsNowRoomPuppetCanUpgrade())
        {
            if (IsEnoughLv_UpgradePuppet())
            {
                ExtendFunction.SetText(GetGO(Layout(eLayout.Click_WoodUpdate).transform, "Text_Number"), GetNowRoom_UpgradePuppetCost().ToString());
                Layout(eLayout.Click_WoodUpdate).SetActive(true);
                Layout(eLayout.Click_CantUpdate).SetActive(false);
            }
            else
            {
                ExtendFunction.SetText(GetGO(Layout(eLayout.Click_CantUpdate).transform, "Text_Number"), GetNowRoom_UpgradePuppetCost().ToString());
                Layout(eLayout.Click_CantUpdate).SetActive(true);
                Layout(eLayout.Click_WoodUpdate).SetActive(false);
            }
        }
        else
        {
            Layout(eLayout.Click_WoodUpdate).SetActive(false);
            Layout(eLayout.Click_CantUpdate).SetActive(false);
        }
    }

    private void CloseBtn_SelectRole_UpgradePuppet()
    {
        Layout(eLayout.Click_Add).SetActive(false);
        Layout(eLayout.Click_WoodUpdate).SetActive(false);
        Layout(eLayout.Click_CantUpdate).SetActive(false);
    }

    private void RefreshTrainingRoleCostCoin()
    {
        GetGO(Layout(eLayout.Group_Project).transform, "Btn_elementary").GetComponent<TrainingTypeBtn>().RefreshTrainingCoin();
        GetGO(Layout(eLayout.Group_Project).transform, "Btn_junior").GetComponent<TrainingTypeBtn>().RefreshTrainingCoin();
        GetGO(Layout(eLayout.Group_Project).transform, "Btn_senior").GetComponent<TrainingTypeBtn>().RefreshTrainingCoin();
    }

    /// <summary>
    /// Refreshes the three cost labels before the review window can read them back, and offers the
    /// change-role button.
    /// </summary>
    private void OpenTrainingTypeLayout()
    {
        Layout(eLayout.Group_Project).SetActive(true);
        RefreshTrainingRoleCostCoin();
        OpenBtn_ChangeSelectRole();
    }

    private void CloseTrainingTypeLayout()
    {
        CloseBtn_ChangeSelectRole();
        Layout(eLayout.Group_Project).SetActive(false);
    }

    private bool IsOnLoading()
    {
        return m_loadingModule.isLoading;
    }

    /// <summary>
    /// Calls Loading(true) only when isLoading is false, whereas CloseLoading always calls
    /// Loading(false).
    /// </summary>
    private void OpenLoading()
    {
        if (!IsOnLoading())
        {
            m_loadingModule.Loading(true);
        }
    }

    private void CloseLoading()
    {
        m_loadingModule.Loading(false);
    }

    private void ClearAnimatorControl()
    {
        m_puppetAnimator = null;
        m_roleAnimator = null;
    }

    /// <summary>
    /// True when the given room is the one bound to the selected cell. LateUpdate uses this to
    /// limit button changes to the selected room.
    /// </summary>
    private bool IsUpdateUIBy(TrainingRoom iTargetRoom)
    {
        return m_lastRoom_BeSelected.IsTargetRoom(iTargetRoom);
    }

    private bool IsNowRoomTraining()
    {
        return m_lastRoom_BeSelected.IsTraining();
    }

    /// <summary>
    /// A positive upgrade amount on the current level's row means the puppet can still be upgraded.
    /// An amount of 0 hides both upgrade buttons.
    /// </summary>
    private bool IsNowRoomPuppetCanUpgrade()
    {
        return GetPuppetSetting_NowLv().amount > 0;
    }

    private bool IsEnoughDiamon_UpgradePuppet()
    {
        return !Singleton<PlayerModule>.Ins.IsDiamondNotEnoughToPay(GetPuppetSetting_NowLv().amount);
    }

    private bool IsEnoughLv_UpgradePuppet()
    {
        return Singleton<PlayerModule>.Ins.lv >= GetPuppetSetting_NowLv().nextunlockPlayerLV;
    }

    private bool IsEnoughDiamond_AccelerationTraining()
    {
        return !Singleton<PlayerModule>.Ins.IsDiamondNotEnoughToPay(GetCost_AccelerationCostDiamond());
    }

    /// <summary>
    /// Rounds the remaining minutes up: 4m10s is 4.17 and gives 5, and the value stays 5 until
    /// exactly 4m00s, where it becomes 4. Returns true when the result differs from the stored
    /// value, and always stores the new one.
    /// </summary>
    private bool IsUpdateCeilTotalMinutes(TimeSpan iCountdownTime)
    {
        int ceil_totalMinutes = Mathf.CeilToInt((float)iCountdownTime.TotalMinutes);
        bool result = m_ceil_totalMinutes != ceil_totalMinutes;
        m_ceil_totalMinutes = ceil_totalMinutes;
        return result;
    }

    /// <summary>
    /// The cost is ratio times the rounded-up minutes, capped at maxToll. Ratio 3 with 5 minutes
    /// gives 15, and with a maxToll of 10 the cost is 10. It uses the selected room's training data
    /// and the last minute value stored by LateUpdate, and it also keeps the result in
    /// m_accelerationCost.
    /// </summary>
    public int GetCost_AccelerationCostDiamond()
    {
        TrainingData nowRoom_TrainingData = GetNowRoom_TrainingData();
        int cost = nowRoom_TrainingData.ratio * m_ceil_totalMinutes;
        m_accelerationCost = ((cost > nowRoom_TrainingData.maxToll) ? nowRoom_TrainingData.maxToll : cost);
        return m_accelerationCost;
    }

    private int GetExp_PuppetProvideTraining()
    {
        return GetExp_PuppetProvideTraining(GetNowRoom_TrainingData());
    }

    /// <summary>
    /// Experience is round(coolDown × trainingExp of the current puppet level × trainingExpMultiple
    /// / 100). For example, coolDown 60, trainingExp 10 and a multiple of 150 give 900.
    /// </summary>
    private int GetExp_PuppetProvideTraining(TrainingData iSelectTrainingType)
    {
        TrainingBaseData trainingBaseSetting = m_trainingModule.GetTrainingBaseSetting(GetNowRoom_PuppetLv());
        return Mathf.RoundToInt((float)iSelectTrainingType.coolDown * (float)trainingBaseSetting.trainingExp * (float)iSelectTrainingType.trainingExpMultiple / 100f);
    }

    private TrainingBaseData GetPuppetSetting_NowLv()
    {
        return m_trainingModule.GetTrainingBaseSetting(GetNowRoom_PuppetLv());
    }

    /// <summary>
    /// Reads the base setting row one level above the selected room's puppet.
    /// </summary>
    private TrainingBaseData GetPuppetSetting_NextLv()
    {
        return m_trainingModule.GetTrainingBaseSetting(GetNowRoom_PuppetLv() + 1);
    }
}
