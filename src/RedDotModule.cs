/*
 * Keeps three in-memory lists of system red dots plus a list of New states indexed by the
 * SystemIDData table order. Local add and set calls go through GetOrAddRedDot, so they reuse an
 * existing entry instead of adding a second one. GetHomePageRedDotPacket replaces the whole home
 * list with the server's list. SetSystemBtnNewState saves the full state array to PlayerPrefs on
 * every change, and SetHomePageRedDot only forwards a message to an open Home_UIView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.teldatia.game.protobuf;

/// <summary>
/// 紅點模塊：
/// 1. 首頁系統按鈕的紅點(homePageRedDotList)與刷新提示(homePageShowRefreshTipList)、競技場頁面的紅點(coliseumPageRedDotList)，
///    由廣播、各模塊與進入首頁時的 GetHomePageRedDotPacket 加入或移除，由 Home_UIView / Coliseum_UIView 顯示。
/// 2. 系統按鈕的「New」狀態(GetSystemBtnNewStateList)：依 SystemIDData 表的順序存 eHaveState，
///    Yes 表示顯示 New，HaveOpen 表示玩家已點開過；改變時存入 PlayerPrefs(isSystemBtnNewStates)。
/// </summary>
public class RedDotModule : DataModuleBase
{
	/// <summary>
	/// PlayerPrefs key under which SetSystemBtnNewState saves the whole state array.
	/// </summary>
	public const string const_SystemBtnNewStatesKey = "isSystemBtnNewStates";

	List<RedDotHomePageClass> m_homePageRedDotList = new List<RedDotHomePageClass>();
	List<RedDotHomePageClass> m_coliseumPageRedDotList = new List<RedDotHomePageClass>();
	List<eSystemIDData> m_homePageShowRefreshTipList = new List<eSystemIDData>();
	/// <summary>
	/// Indexed by table position, not by system ID. It stays empty unless filled through the list
	/// GetSystemBtnNewStateList returns; indexes beyond its length read as false and are ignored on
	/// write.
	/// </summary>
	List<int> m_systemBtnNewStateList = new List<int>();

	public List<RedDotHomePageClass> homePageRedDotList { get { return m_homePageRedDotList; } }
	public List<RedDotHomePageClass> coliseumPageRedDotList { get { return m_coliseumPageRedDotList; } }
	public List<eSystemIDData> homePageShowRefreshTipList { get { return m_homePageShowRefreshTipList; } }

	#region 首頁紅點
	/// <summary>
	/// 加入首頁系統紅點；已有時更新 triggerTimes / expireTimes
	/// </summary>
	public void AddHomePageRedDot(eSystemIDData iSystemID, long iTriggerTimes = 0, long iExpireTimes = 0)
	{
		// Both times are overwritten on an existing entry, so calling with the defaults resets
		// them to 0.
		AddRedDot(m_homePageRedDotList, iSystemID, iTriggerTimes, iExpireTimes);
	}

	public void RemoveHomePageRedDot(eSystemIDData iSystemID)
	{
		// RemoveAll also clears duplicate entries, such as any that come in the server's list.
		m_homePageRedDotList.RemoveAll(iData => iData.systemId == (int)iSystemID);
	}

	public bool IsNeedRedDot_HomePage(eSystemIDData iSystemID)
	{
		return m_homePageRedDotList.Exists(iData => iData.systemId == (int)iSystemID);
	}

	public void AddHomePageShowRefreshTip(eSystemIDData iSystemID)
	{
		if (m_homePageShowRefreshTipList.Contains(iSystemID) == false)
		{
			m_homePageShowRefreshTipList.Add(iSystemID);
		}
	}

	public void RemoveHomePageShowRefreshTip(eSystemIDData iSystemID)
	{
		m_homePageShowRefreshTipList.Remove(iSystemID);
	}

	/// <summary>
	/// 記錄系統紅點的觸發狀態(triggerTimes)，沒有紅點時加入
	/// </summary>
	public void SetRedDotDateToTrigger(eSystemIDData iSystemID, eHaveState iState)
	{
		// The enum value is stored in triggerTimes as a long; it is a state, not a time.
		GetOrAddRedDot(m_homePageRedDotList, iSystemID).triggerTimes = (long)iState;
	}

	/// <summary>
	/// 記錄系統紅點的到期狀態(expireTimes)，沒有紅點時加入
	/// </summary>
	public void SetRedDotDateToExpire(eSystemIDData iSystemID, eHaveState iState)
	{
		GetOrAddRedDot(m_homePageRedDotList, iSystemID).expireTimes = (long)iState;
	}

	/// <summary>
	/// 通知首頁重新顯示紅點(下一幀)
	/// </summary>
	public void SetHomePageRedDot()
	{
		// When Home_UIView is not on the UI stack, this does nothing.
		if (Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Home_UIView)))
		{
			Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Home_UIView>(Home_UIView.eHomeUIMessage.SetRedDot);
		}
	}

	/// <summary>
	/// 進入首頁時向伺服器取得首頁紅點，取代目前的首頁紅點(加上角色圖鑑依目前星數與戰力算出的紅點)後呼叫 iCompleteCallBack
	/// </summary>
	public void GetHomePageRedDotPacket(Action iCompleteCallBack)
	{
		Singleton<NetWorkModule>.Ins.SendPacket(new GetHomePageRedDotPacket(), (RootPacket iRootPacket) =>
		{
			// The server list is copied into a new list, which drops dots added locally before the
			// reply; the role-library dot is then added back from current data.
			m_homePageRedDotList = new List<RedDotHomePageClass>(iRootPacket.GetHomePageRedDotRes.redDotList);
			if (Singleton<RoleLibraryNetWorkModule>.Ins.IsRedDot())
			{
				AddHomePageRedDot(eSystemIDData.RoleLibrary);
			}

			// The callback runs only when a reply arrives, and null is allowed.
			if (iCompleteCallBack != null)
			{
				iCompleteCallBack();
			}
		});
	}
	#endregion

	#region 競技場紅點
	public void AddColiseumPageRedDot(eSystemIDData iSystemID, long iTriggerTimes = 0, long iExpireTimes = 0)
	{
		AddRedDot(m_coliseumPageRedDotList, iSystemID, iTriggerTimes, iExpireTimes);
	}

	public void RemoveColiseumPageRedDot(eSystemIDData iSystemID)
	{
		m_coliseumPageRedDotList.RemoveAll(iData => iData.systemId == (int)iSystemID);
	}

	/// <summary>
	/// 系統是否有待顯示的紅點(競技場或首頁)
	/// </summary>
	public bool GetIsNeedRedDot(eSystemIDData iSystemID)
	{
		// The coliseum list is checked first; a match on either page is enough.
		return m_coliseumPageRedDotList.Exists(iData => iData.systemId == (int)iSystemID) || IsNeedRedDot_HomePage(iSystemID);
	}
	#endregion

	#region 系統按鈕 New
	/// <summary>
	/// 依 SystemIDData 表順序的按鈕 New 狀態(eHaveState 的數值)，由 HomeModule 初始化
	/// </summary>
	public List<int> GetSystemBtnNewStateList()
	{
		return m_systemBtnNewStateList;
	}

	/// <summary>
	/// 系統按鈕是否顯示 New(狀態為 Yes)
	/// </summary>
	public bool GetSystemBtnNewState(eSystemIDData iSystemID)
	{
		int _index = GetSystemIndex(iSystemID);
		// For example, with table systems [5, 9, 12] and Yes at index 1, system 9 gives true;
		// system 7 is not in the table, so its index is -1 and the result is false.
		return _index >= 0 && _index < m_systemBtnNewStateList.Count && m_systemBtnNewStateList[_index] == (int)eHaveState.Yes;
	}

	public void SetSystemBtnNewState(eSystemIDData iSystemID, eHaveState iState)
	{
		int _index = GetSystemIndex(iSystemID);
		if (_index < 0 || _index >= m_systemBtnNewStateList.Count)
		{
			return;
		}

		m_systemBtnNewStateList[_index] = (int)iState;
		// The whole array is saved on every change, not just the changed entry.
		Singleton<PlayerPrefsModule>.Ins.SetIntArray(const_SystemBtnNewStatesKey, m_systemBtnNewStateList.ToArray());
	}

	int GetSystemIndex(eSystemIDData iSystemID)
	{
		// This is the index of the first table row with a matching systemID, or -1 when there is
		// none.
		return Singleton<SettingsModule>.Ins.GetSettingsData<SystemIDData>().FindIndex(iData => iData.systemID == (int)iSystemID);
	}
	#endregion

	static void AddRedDot(List<RedDotHomePageClass> iList, eSystemIDData iSystemID, long iTriggerTimes, long iExpireTimes)
	{
		RedDotHomePageClass _data = GetOrAddRedDot(iList, iSystemID);
		_data.triggerTimes = iTriggerTimes;
		_data.expireTimes = iExpireTimes;
	}

	static RedDotHomePageClass GetOrAddRedDot(List<RedDotHomePageClass> iList, eSystemIDData iSystemID)
	{
		// Find returns the first match, so when duplicates exist only that one is updated.
		RedDotHomePageClass _data = iList.Find(iItem => iItem.systemId == (int)iSystemID);
		if (_data == null)
		{
			_data = new RedDotHomePageClass() { systemId = (int)iSystemID };
			iList.Add(_data);
		}
		return _data;
	}
}
