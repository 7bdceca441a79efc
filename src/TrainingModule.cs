/*
 * Mirrors the server's training rooms as TrainingPuppet entries and keeps the list of roles not in
 * training. Add_StakeDataFromServer rebuilds the rooms, counts the idle ones and queues a
 * countdown for each occupied room. Update pops a due countdown and lights the home-page training
 * red dot. ReduceRedDotCount_OnStartTraining clears that dot once no room is idle and no training
 * is over. Room, dummy-level and training-type details are looked up in the TrainingSetData,
 * TrainingBaseData and TrainingData settings tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;

/// <summary>
/// 冒險訓練: the training rooms the server reports (one TrainingPuppet each: its dummy level, the
/// role training in it and when the training ends), the roles not training, the training settings
/// and the home-page red dot for idle rooms and finished trainings.
/// </summary>
public class TrainingModule : DataModuleBase
{
    /// <summary>一間訓練室 (木樁)</summary>
    public class TrainingPuppet
    {
        /// <summary>還沒開放的訓練室</summary>
        public static readonly TrainingPuppet None = new TrainingPuppet() { RoomID = -1 };

        /// <summary>
        /// Open rooms have a positive ID. TrainingPuppet.None uses -1, which IsUnsealRoom treats as
        /// sealed.
        /// </summary>
        public int RoomID;
        public int PuppetLv;
        /// <summary>正在訓練的角色，沒有時為 null</summary>
        public RoleMain RegisterRole;
        /// <summary>訓練結束的時間，Ticks 為 0 表示沒有在倒數</summary>
        public DateTime NextTime;
        /// <summary>
        /// This is null when the server sends no training type.
        /// </summary>
        public TrainingData TrainingType;

        public bool IsUnsealRoom()
        {
            return RoomID > 0;
        }
    }

    private class Training_CountdownRedDot : CountdownRedDot
    {
        public Training_CountdownRedDot(DateTime iOverTime) : base(iOverTime) { }
        /// <summary>
        /// This exposes the base class end time so the list can be sorted and matched by it.
        /// </summary>
        public DateTime OverTime { get { return m_overTime; } }
    }

    private List<TrainingPuppet> m_lzt_TrainingPuppet = new List<TrainingPuppet>();
    private List<RoleMain> m_lzt_NoneTrainingRole = new List<RoleMain>();
    /// <summary>
    /// This holds the result of the latest SetQueue_SealTrainingRoom call, not a live value.
    /// </summary>
    private TrainingSetData m_queue_SealTrainingRoom;
    /// <summary>
    /// The list is kept sorted by end time, with the earliest first.
    /// </summary>
    private List<Training_CountdownRedDot> m_sortLzt_RedDotTime = new List<Training_CountdownRedDot>();
    /// <summary>沒有角色在訓練的訓練室數量</summary>
    private int m_redDotCount_IdleRoom;

    /// <summary>最近一次訓練結束(領取經驗)的角色</summary>
    public RoleMain TrainingOverRole { get; private set; }

    private SettingsModule Settings { get { return Singleton<SettingsModule>.Ins; } }

    /// <summary>
    /// The init callback is invoked as soon as the component starts, without waiting for server
    /// data.
    /// </summary>
    void Start()
    {
        if (InitComplete_OutCallBack != null)
        {
            InitComplete_OutCallBack();
        }
    }

    void Update()
    {
        // The list is sorted by end time, so only the head can be due.
        if (m_sortLzt_RedDotTime.Count > 0 && m_sortLzt_RedDotTime[0].IsExistTime() && m_sortLzt_RedDotTime[0].IsTimeLessThanServerTime())
        {
            // Only one due entry is removed per frame, so endings that fall in the same frame
            // light the dot over the following frames.
            m_sortLzt_RedDotTime.RemoveAt(0);
            Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.Traning);
        }
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        m_lzt_TrainingPuppet.Clear();
        m_lzt_NoneTrainingRole.Clear();
        m_sortLzt_RedDotTime.Clear();
    }

    #region 伺服器資料
    /// <summary>伺服器的訓練室資料 (登入與開啟訓練時)</summary>
    public void Add_StakeDataFromServer(List<StakeClass> iStakeData)
    {
        // Rooms, countdowns and the idle count are rebuilt from scratch on every server update.
        m_lzt_TrainingPuppet.Clear();
        m_sortLzt_RedDotTime.Clear();
        m_redDotCount_IdleRoom = 0;
        // The rooms are sorted by stakeID, so the list and LztToAry_TrainingPuppet follow room
        // order.
        foreach (StakeClass _stake in iStakeData.OrderBy(iStake => iStake.stakeID))
        {
            TrainingPuppet _puppet = new TrainingPuppet()
            {
                RoomID = _stake.stakeID,
                PuppetLv = _stake.stakeLV,
                RegisterRole = _stake.roleSid > 0 ? Singleton<RoleMainModule>.Ins.GetRoleBySerialID(_stake.roleSid) : null,
                NextTime = _stake.nextTime > 0 ? Utility.ServerLongToDateTime(_stake.nextTime) : default(DateTime),
                TrainingType = _stake.trainingType > 0 ? GetTrainingSetting(_stake.trainingType) : null,
            };
            m_lzt_TrainingPuppet.Add(_puppet);
            // A room with no role counts as idle. An occupied room gets a countdown, unless its
            // nextTime is 0.
            if (_puppet.RegisterRole == null)
            {
                m_redDotCount_IdleRoom++;
            }
            else
            {
                AddRedDotTime(_puppet);
            }
        }
    }

    public TrainingPuppet[] LztToAry_TrainingPuppet()
    {
        return m_lzt_TrainingPuppet.ToArray();
    }

    public TrainingPuppet FindTargetTrainingPuppet(int iTrainingRoomID)
    {
        // This returns null when no room has that ID.
        return m_lzt_TrainingPuppet.Find(iPuppet => iPuppet.RoomID == iTrainingRoomID);
    }

    /// <summary>全部加速: the room's training is over now</summary>
    public void OnAccelerateRoom(int iTrainingRoomID)
    {
        TrainingPuppet _puppet = FindTargetTrainingPuppet(iTrainingRoomID);
        // Countdowns are matched by end time, so any entry with the same time as the room is
        // dropped. If the room is not found, nothing is removed, but the dot still lights.
        m_sortLzt_RedDotTime.RemoveAll(iRedDot => _puppet != null && iRedDot.OverTime == _puppet.NextTime);
        Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.Traning);
    }

    /// <summary>角色領取訓練經驗後，回到沒有訓練的角色中</summary>
    public void RegisterTrainingOverRole(RoleMain iRole)
    {
        TrainingOverRole = iRole;
        if (iRole != null && !m_lzt_NoneTrainingRole.Contains(iRole))
        {
            // The role is added only once, but the idle-room count below grows on every call,
            // including when iRole is null.
            m_lzt_NoneTrainingRole.Add(iRole);
        }
        m_redDotCount_IdleRoom++;
    }
    #endregion

    #region 訓練室
    /// <summary>設定中的訓練室數量</summary>
    public int GetAmount_TrainingRoom()
    {
        return Settings.GetSettingsData<TrainingSetData>().Count;
    }

    public TrainingSetData GetTrainingSetData(int iTrainingRoomID)
    {
        return Settings.GetSettingsData<TrainingSetData>().Find(iSet => iSet.trainingID == iTrainingRoomID);
    }

    /// <summary>下一間要開放的訓練室 (還沒開放的房間中 ID 最小的)</summary>
    public void SetQueue_SealTrainingRoom()
    {
        // The query picks the smallest configured ID that has no room from the server yet. For
        // example, settings 1, 2 and 3 with rooms 1 and 2 give 3. It gives null when every room is
        // open.
        m_queue_SealTrainingRoom = Settings.GetSettingsData<TrainingSetData>()
            .Where(iSet => FindTargetTrainingPuppet(iSet.trainingID) == null)
            .OrderBy(iSet => iSet.trainingID).FirstOrDefault();
    }

    public TrainingSetData GetQueue_SealTrainingRoom()
    {
        return m_queue_SealTrainingRoom;
    }

    public TrainingBaseData GetTrainingBaseSetting(int iPuppetLv)
    {
        return Settings.GetSettingsData<TrainingBaseData>().Find(iBase => iBase.trainingLV == iPuppetLv);
    }

    /// <summary>VIP 等級有全部加速的次數</summary>
    public bool IsExistVipTrainingAccelerate()
    {
        return Singleton<VipModule>.Ins.GetVipLimitData(eVipLimitType.Training) > 0;
    }
    #endregion

    #region 訓練的角色
    /// <summary>擁有的角色中，沒有在訓練的角色</summary>
    public void SetNoneTrainingRole()
    {
        // A set of the roles now training, so the filter below is a fast lookup.
        HashSet<RoleMain> _training = new HashSet<RoleMain>(m_lzt_TrainingPuppet.Where(iPuppet => iPuppet.RegisterRole != null).Select(iPuppet => iPuppet.RegisterRole));
        // A new list replaces the old one, so a list obtained earlier from GetNoneTrainingRole no
        // longer changes.
        m_lzt_NoneTrainingRole = Singleton<RoleMainModule>.Ins.GetAllRole().Where(iRole => !_training.Contains(iRole)).ToList();
    }

    public List<RoleMain> GetNoneTrainingRole()
    {
        return m_lzt_NoneTrainingRole;
    }

    public void RemoveRole_FormNoneTraingLzt(RoleMain iRole)
    {
        m_lzt_NoneTrainingRole.Remove(iRole);
    }
    #endregion

    #region 訓練方式
    public TrainingData GetTrainingSetting(int iTrainingType)
    {
        return Settings.GetSettingsData<TrainingData>().Find(iData => iData.trainingID == iTrainingType);
    }

    private TrainingData GetTrainingByOrder(int iIndex)
    {
        // The table is sorted by trainingID on each call, so the index is a rank and not an ID.
        // For example, IDs 10, 20 and 30 give 20 for index 1. An index past the end gives null.
        List<TrainingData> _datas = Settings.GetSettingsData<TrainingData>().OrderBy(iData => iData.trainingID).ToList();
        return iIndex < _datas.Count ? _datas[iIndex] : null;
    }

    public TrainingData GetTraining_Elementary() { return GetTrainingByOrder(0); }
    public TrainingData GetTraining_Junior() { return GetTrainingByOrder(1); }
    public TrainingData GetTraining_Senior() { return GetTrainingByOrder(2); }

    /// <summary>訓練時間 (coolDown 為分鐘)</summary>
    public TimeSpan GetTimeSpan_TrainingTime(TrainingData iTrainingData)
    {
        return TimeSpan.FromMinutes(iTrainingData.coolDown);
    }

    public int GetTraingHourBy(TrainingData iTrainingData)
    {
        // Whole hours, rounded down. For example, coolDown 90 gives 1.5 hours, which becomes 1.
        return (int)GetTimeSpan_TrainingTime(iTrainingData).TotalHours;
    }
    #endregion

    #region 紅點
    /// <summary>訓練結束的時間到了顯示紅點</summary>
    public void AddRedDotTime(TrainingPuppet iPuppet)
    {
        // A Ticks value of 0 means there is no countdown, so no red-dot timer is added.
        if (iPuppet.NextTime.Ticks <= 0) { return; }
        m_sortLzt_RedDotTime.Add(new Training_CountdownRedDot(iPuppet.NextTime));
        // Sorting after each add keeps the earliest end time at the head, which is the only entry
        // Update checks.
        m_sortLzt_RedDotTime.Sort((iA, iB) => iA.OverTime.CompareTo(iB.OverTime));
    }

    /// <summary>一間空的訓練室開始訓練；沒有空房間也沒有結束的訓練時，紅點關閉</summary>
    public void ReduceRedDotCount_OnStartTraining()
    {
        // The count never goes below zero.
        if (m_redDotCount_IdleRoom > 0) { m_redDotCount_IdleRoom--; }
        // A training counts as over when its room has a role and its end time has passed the
        // server time.
        bool _isAnyOver = m_lzt_TrainingPuppet.Any(iPuppet => iPuppet.RegisterRole != null && iPuppet.NextTime.Ticks > 0 && iPuppet.NextTime < Singleton<TimeModule>.Ins.ServerTime);
        if (m_redDotCount_IdleRoom == 0 && !_isAnyOver)
        {
            Singleton<RedDotModule>.Ins.RemoveHomePageRedDot(eSystemIDData.Traning);
        }
    }
    #endregion
}
