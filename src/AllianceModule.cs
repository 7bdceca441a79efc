/*
 * Holds the player's alliance membership flag and locally saved vocation, and answers alliance
 * questions from static setting tables read through SettingsModule. A nested AllianceState keeps
 * the join flag in a dictionary. It also compares the vocation reported by AllianceNetWorkModule
 * with the one saved through PlayerPrefsModule. Start must create it before any membership or
 * vocation call. Badge lists and the default badge are built lazily and cached, while level,
 * experience, donation, box and mining lookups query the tables on each call, with level lookups
 * clamped to the level table's last row.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

public class AllianceModule : DataModuleBase
{
	#region internal Class
	public enum eState
	{
		Join,
		BeKickOut,
		InviteMine,
		HaveBox,
	}

	/// <summary>
	/// Keeps per-state flags keyed by the enum's int value. Join, InviteMine and HaveBox start
	/// false, while BeKickOut has no entry until SetAllianceState stores one, so reading it earlier
	/// throws KeyNotFoundException.
	/// </summary>
	private class AllianceState
	{
		private Dictionary<int, bool> m_dic_AllianceState;
		public AllianceState()
		{
			m_dic_AllianceState = new Dictionary<int, bool>();
			foreach (eState i_InitialValue in Enum.GetValues(typeof(eState)))
			{
				if (i_InitialValue != eState.BeKickOut) // 因為 被踢 是 event 觸發，上線時不用給予預設值
				{
					m_dic_AllianceState.Add((int)i_InitialValue, false);
				}
			}
		}

		// mutator method

		public void SetAllianceState(eState ieState, bool iState)
		{
			// The dictionary indexer adds the key when it is absent, which is how BeKickOut first
			// gets an entry.
			m_dic_AllianceState[(int)ieState] = iState;
		}

		public void OnRecordMyVocation()
		{
			SetToLocalRecord(GetMyVocation_Current());
		}

		// accessor method

		public bool GetAllianceState(eState ieState)
		{
			return m_dic_AllianceState[(int)ieState];
		}
		
		public bool IsMyselfVocationChange()
		{
			// Reports a change whenever the saved value differs from the current one, including
			// when nothing has been saved and the read falls back to NullDataOnSetting.
			return ! GetMyVocation_Current().Equals(GetMyVocation_Record());
		}

		public bool IsRecordVocationEmpty()
		{
			return GetMyVocation_Record().Equals(RPS_Const.NullDataOnSetting);
		}

		// inside method

		private int GetMyVocation_Current()
		{ // 優化用(需求)
			return Singleton<AllianceNetWorkModule>.Ins.GetMyCurrentVocation();
		}

		private const string MYVOCATION = "MYVOCATION";
		private void SetToLocalRecord(int iValue)
		{
			Singleton<PlayerPrefsModule>.Ins.SetInt(MYVOCATION, iValue);
		}
		private int GetMyVocation_Record()
		{
			// NullDataOnSetting is returned when the key was never written or was reset, which
			// IsRecordVocationEmpty treats as empty.
			return Singleton<PlayerPrefsModule>.Ins.GetInt(MYVOCATION, RPS_Const.NullDataOnSetting);
		}

		public void OnSetVocationToEmpty()
		{
			SetToLocalRecord(RPS_Const.NullDataOnSetting);
		}
	}
	#endregion

	public override void OnDataModuleMessage ( params object[] iObjects )
	{
	}

	public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
	{
	}

	// record whether player in alliance

	private void Start()
	{
		// Every membership and vocation method below dereferences this object, so none of them may
		// run before Start.
		m_allianceState = new AllianceState();
	}

	private AllianceState m_allianceState;
	public void SetAllianceState(int iValue_State)
	{
		// Only 1 means joined; any other value, 0 or negative included, takes the exit path.
		if (iValue_State == 1)
		{
			ToJoinAlliance();
		}
		else
		{
			ToExitAlliance();
		}   
	}

	public void ToJoinAlliance()
	{
		m_allianceState.SetAllianceState(eState.Join, true);
	}

	public void ToExitAlliance()
	{
		m_allianceState.SetAllianceState(eState.Join, false);
		// Leaving also resets the saved vocation to the empty marker, so IsVocationEmpty turns
		// true until OnRecordMyVocation runs again.
		m_allianceState.OnSetVocationToEmpty();
	}

	public void OnRecordMyVocation()
	{
		m_allianceState.OnRecordMyVocation();
	}
	#region accessor method

	public bool IsJoinAlliance
	{
		get { return m_allianceState.GetAllianceState(eState.Join); }
	}

	public bool IsVocationChange()
	{
		return m_allianceState.IsMyselfVocationChange();
	}

	public bool IsVocationEmpty()
	{
		return m_allianceState.IsRecordVocationEmpty();
	}
	#endregion

	// record information of self serve data

	#region property
	private int m_allianceSID = -1;
	public int AllianceSID
	{
		get
		{
			return m_allianceSID;
		}
		set
		{
			m_allianceSID = value;
		}
	}

	private string m_allianceName = string.Empty;
	public string AllianceName
	{
		get
		{
			return m_allianceName;
		}
		set
		{
			m_allianceName = value;
		}
	}
	#endregion

	#region records data & method response to various need
	#region advance setting table of badge

	private AlliancebadgeData[] m_ary_badgeResource;
	private AlliancebadgeData[] BadgeResource
	{
		get
		{
			// Built once and cached: rows whose iconID equals the text form of NullDataOnSetting
			// are dropped, and later changes to the table are not picked up.
			if (m_ary_badgeResource == null)
			{
				m_ary_badgeResource = Singleton<SettingsModule>
					.Ins.GetSettingsData<AlliancebadgeData>().Where((iData) =>
					{
						return ! iData.iconID.Equals(RPS_Const.NullDataOnSetting.ToString());
					} ).ToArray();
			}
			return m_ary_badgeResource;
		}
	}

	private BadgeInfo CreateBadgeInfo(AlliancebadgeData iBadgeData)
	{
		return new BadgeInfo
		{
			SettingID = iBadgeData.alliancebadgDataID,
			Resource = iBadgeData.iconID,
		};
	}

	public List<BadgeInfo> GetBadge_CreateAlliance()
	{
		// The same list instance is returned on every call, so changes a caller makes to it
		// persist for later callers.
		if (m_lzt_badgeInfo == null)
		{
			m_lzt_badgeInfo = new List<BadgeInfo>(
				BadgeResource.Select((iData) => { return CreateBadgeInfo(iData); } )
			);
		}
		return m_lzt_badgeInfo;
	}
	private List<BadgeInfo> m_lzt_badgeInfo;

	// badge info
	private BadgeInfo m_badge;
	public BadgeInfo Badge;
	private BadgeInfo m_defaultBadgeInfo;
	public BadgeInfo DefaultBadgeInfo()
	{
		if (m_defaultBadgeInfo == null)
		{
			// The first row with value 1 becomes the default; First throws
			// InvalidOperationException if no such row exists.
			m_defaultBadgeInfo = BadgeResource.Where((iData) => { return iData.value == 1; } )
				.Select((iData) => { return CreateBadgeInfo(iData); } ).First();
		}

		return m_defaultBadgeInfo;
	}

	public BadgeInfo SearchBadgeInfoBy(string iAllianceDataID)
	{
		// SID can be null before join
		if (! string.IsNullOrEmpty(iAllianceDataID))
		{
			// int.Parse is not guarded here, so non-numeric text throws FormatException instead of
			// falling back to the default.
			return SearchBadgeInfoBy(int.Parse(iAllianceDataID));
		}

		return DefaultBadgeInfo();
	}

	public BadgeInfo SearchBadgeInfoBy(int iBadgeID)
	{
		BadgeInfo vi_badgeInfo = DefaultBadgeInfo();
		// IDs of zero or below skip the lookup and keep the default; any exception from the lookup
		// or from building the info is caught and also leaves the default in place.
		if (iBadgeID > 0)
		{
			try
			{
				AlliancebadgeData i_badgeData = Singleton<SettingsModule>.Ins.
					GetSettingsObj_ByPrimaryKey<AlliancebadgeData>
					(ExcelEnum.AlliancebadgeData.alliancebadgDataID, iBadgeID);
				vi_badgeInfo = CreateBadgeInfo(i_badgeData);
			}
			catch
			{
				Debug.LogError("找不到對應的公會徽章SettingID " + iBadgeID + "，將使用預設公會徽章");
			}
		}

		return vi_badgeInfo;
	}
	#endregion

	#region advance setting table of alliance
	private int SearchAllianceDataBy(int iAllianceDataId)
	{
		// Returns the value column of the AllianceData row with the given ID; each fixed ID passed
		// below selects one such row.
		return SearchAllianceDataBy(ExcelEnum.AllianceData.allianceDataID, iAllianceDataId).value;
	}

	private AllianceData SearchAllianceDataBy(ExcelEnum.AllianceData ieAllianceData, int iFieldValue)
	{
		return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<AllianceData>(ieAllianceData, iFieldValue);
	}
	#endregion

	#region advance setting table of alliance lv
	public AllianceLevelData SearchLevelDataByLv(int iAllianceLV)
	{
		int iValue_MaxLevel = LastAllianceLv;
		
		// Only the upper bound is clamped: with a last level of 10, an input of 12 looks up level
		// 10, while 0 or negative inputs pass through unchanged.
		int i_AllianceLv = iAllianceLV > iValue_MaxLevel ? iValue_MaxLevel : iAllianceLV;

		return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<AllianceLevelData>(ExcelEnum.AllianceLevelData.allianceLV, i_AllianceLv);
	}

	private List<AllianceLevelData> ToLzt_AllianceLvSetting()
	{
		return Singleton<SettingsModule>.Ins.GetSettingsData<AllianceLevelData>();
	}
	#endregion

	#region alliance log
	public string GetLogContentBy(int iAllianceLogID)
	{
		return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<AllianceLogData>(
			ExcelEnum.AllianceLogData.allianceLogDataID, iAllianceLogID).logString;
	}
	#endregion
	#endregion

	#region method that encapsulation
	private int LastAllianceLv
	{
		get 
		{ 
			List<AllianceLevelData> i_lztAllianceLvSetting = ToLzt_AllianceLvSetting();
			// Reads the table on every access and takes the last row's level as the maximum, so
			// that row must hold the highest level; an empty table throws
			// ArgumentOutOfRangeException.
			return i_lztAllianceLvSetting[i_lztAllianceLvSetting.Count - 1].allianceLV;
		}
	}

	public int GetLimitLv_ToJoinAlliance()
	{
		return Singleton<SystemOpenModule>.Ins.GetSystemIDData(eSystemIDData.Alliance).systemUnlockPlayerLv;
	}

	public int RequestPlayerLv_ToCreateAlliance()
	{ // 創建公會所需角等
		return SearchAllianceDataBy(691000002);
	}

	public Item GetCost_CreateAlliance()
	{
		// The item ID and amount come from the same two rows that IsNotEnoughItemToCreateAlliance
		// checks against.
		return new Item(SearchAllianceDataBy(691000003), SearchAllianceDataBy(691000004));
	}

	public bool IsNotEnoughItemToCreateAlliance()
	{
		Item i_needItem = Singleton<ItemModule>.Ins.GetItem(SearchAllianceDataBy(691000003));
		return i_needItem.amount < SearchAllianceDataBy(691000004);
	}

	public int Amount_ToDonate()
	{
		return SearchAllianceDataBy(691000005);
	}

	public int MaxLength_BoardText()
	{
		return SearchAllianceDataBy(691000008);
	}

	public int MaxLength_CreateAllianceName()
	{
		return SearchAllianceDataBy(691000009); ;
	}

	public int GetCount_AllianceMembersBy(int iAllianceLv)
	{
		return SearchLevelDataByLv(iAllianceLv).maxPeople;
	}

	public int GetExpBy(int iAllianceLv)
	{
		// Level 0 returns 0 without a lookup and serves as the base below level 1.
		if (iAllianceLv == 0) { return 0; }

		return SearchLevelDataByLv(iAllianceLv).allianceEXP;
	}

	public int GetExp_ToNextLv(int iAllianceLv)
	{
		// The exp column is a cumulative threshold: with level 2 at 300 and level 3 at 700, level
		// 3 needs 700 - 300 = 400. Level 1 needs its whole threshold, and the last level returns
		// int.MaxValue so it is never reached.
		if (iAllianceLv == 1) { return GetExpBy(1); }
		else if (iAllianceLv == LastAllianceLv) { return int.MaxValue; }

		return GetExpBy(iAllianceLv) - GetExpBy(iAllianceLv - 1);
	}

	public int GetAllianceLvBy(int iAllianceExp)
	{
		List<AllianceLevelData> i_lztAllianceLvSetting = ToLzt_AllianceLvSetting();
		int i_defaultValue = RPS_Const.NullDataOnSetting;
		int iValue_exceedIndex = i_lztAllianceLvSetting.Count;
		// Rows are scanned in list order, and the result is the level below the first threshold
		// the exp has not reached. With level 1 at 100 and level 2 at 300, an exp of 150 stops at
		// level 2 and yields 1, and an exp below 100 yields 0. Rows whose exp is NullDataOnSetting
		// are skipped, and exp past every row yields the last row's level.
		for (int i_IndexNow = 0;
			i_IndexNow < i_lztAllianceLvSetting.Count; ++i_IndexNow)
		{
			// 當下 Lv
			int i_expNow = i_lztAllianceLvSetting[i_IndexNow].allianceEXP;
			if (i_expNow != i_defaultValue 
				&& iAllianceExp < i_expNow)
			{
				return i_lztAllianceLvSetting[i_IndexNow].allianceLV - 1;
			}
		}

		return i_lztAllianceLvSetting[iValue_exceedIndex - 1].allianceLV;
	}
	#endregion

	#region alliance setting table of donate
	public List<AllianceDonateData> GetDonateSettings()
	{
		return Singleton<SettingsModule>.Ins.GetSettingsData<AllianceDonateData>();
	}
	
	public AllianceDonateData GetAllianceDonateDataBy(int iDonateId)
	{
		return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<AllianceDonateData>
			(ExcelEnum.AllianceDonateData.donateID, iDonateId);
	}
	#endregion

	#region alliance setting table of bonus box
	private AllianceBoxData GetBoxData()
	{
		List<AllianceBoxData> i_lzt_BoxData = Singleton<SettingsModule>.
			Ins.GetSettingsData<AllianceBoxData>();

		// 先排序
		i_lzt_BoxData.Sort((iBox1, iBox2) =>
			{
				return iBox1.hvLv.CompareTo(iBox2.hvLv);
			});

		// 預設第一項
		AllianceBoxData vi_resultBoxData = i_lzt_BoxData[0];
		foreach (AllianceBoxData i_box in i_lzt_BoxData)
		{
			if (i_box.hvLv <= Singleton<PlayerModule>.Ins.vip)
			{
				// 若等於，以新值替代舊值
				vi_resultBoxData = i_box;
			}
			else
			{ // 超過指定 hvLv，則跳出
				break;
			}
		}

		return vi_resultBoxData;
	}

	public bool IsCanSendBoxBonus()
	{
		// GetBoxData falls back to the lowest row even when the player's vip is below it, so this
		// second comparison is what reports false in that case.
		return GetSetting_CanSendBox().hvLv <= Singleton<PlayerModule>.Ins.vip;
	}

	public AllianceBoxData GetSetting_CanSendBox()
	{
		// 最終結果 AllianceBoxData
		return GetBoxData();
	}

	public Item GetItem_BoxBy(int iAllianceBoxID)
	{
		AllianceBoxData i_boxSetting = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<AllianceBoxData>
			(ExcelEnum.AllianceBoxData.boxDataID, iAllianceBoxID);
		// The box reward is always a single unit of the row's boxID item.
		return new Item(i_boxSetting.boxID.itemID, 1);
	}

	public int GetCount_SendBoxBonus(int iAllianceLv)
	{
		return SearchLevelDataByLv(iAllianceLv).boxSendLimit;
	}
	#endregion

	#region alliance setting table of pit mining
	public int GetCount_PitMining(int iAllianceLv) 
	{
		return SearchLevelDataByLv(iAllianceLv).pitLimit;
	}
	#endregion
}
