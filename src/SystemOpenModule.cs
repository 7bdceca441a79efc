using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 系統開放模塊：系統(eSystemIDData)的設定在 SystemIDData 表。
/// 系統開放的條件：玩家等級達到 systemUnlockPlayerLv，或伺服器通知開放(SystemOpenBC → AddOpenSystem)。
/// systemUnlockPlayerLv 為負數的系統由伺服器直接關閉。
/// </summary>
public class SystemOpenModule : DataModuleBase
{
	/// <summary>
	/// System IDs the server has reported open, plus those open by level when InitOpenSysList ran.
	/// </summary>
	List<int> m_OpenSystemIDList = new List<int>();

	/// <summary>
	/// 取得系統的設定資料(沒有時為 null)
	/// </summary>
	public SystemIDData GetSystemIDData(eSystemIDData iSystemID)
	{
		List<SystemIDData> _list = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<SystemIDData>>(ExcelEnum.SystemIDData.systemID, (int)iSystemID, false);
		return (_list != null && _list.Count > 0) ? _list[0] : null;
	}

	/// <summary>
	/// 系統名稱(多語系)
	/// </summary>
	public string GetSystemIDName(eSystemIDData iSystemID)
	{
		SystemIDData _data = GetSystemIDData(iSystemID);
		return _data != null ? _data.systemName : string.Empty;
	}

	/// <summary>
	/// 系統是否開放；未開放且 iIsShowHint 為 true 時，提示開放所需的玩家等級。
	/// </summary>
	public bool IsSystemOpen(eSystemIDData iSystemID, bool iIsShowHint = false)
	{
		bool _isLockByServer;
		SystemIDData _data = GetSystemIDData(iSystemID);
		if (IsDirectLockByServer(iSystemID, out _isLockByServer))
		{
			return false;
		}

		if (m_OpenSystemIDList.Contains((int)iSystemID) || Singleton<PlayerModule>.Ins.lv >= _data.systemUnlockPlayerLv)
		{
			return true;
		}

		if (iIsShowHint)
		{
			Singleton<HintViewModule>.Ins.ShowText(_data.systemName + " " + string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.lv_text), _data.systemUnlockPlayerLv));
		}
		return false;
	}

	/// <summary>
	/// 伺服器是否直接關閉此系統(沒有設定資料，或 systemUnlockPlayerLv 為負數)；
	/// oIsOpenByLevel 為玩家等級是否已達開放等級。
	/// </summary>
	public bool IsDirectLockByServer(eSystemIDData iSystemID, out bool oIsOpenByLevel)
	{
		SystemIDData _data = GetSystemIDData(iSystemID);
		if (_data == null || _data.systemUnlockPlayerLv < 0)
		{
			oIsOpenByLevel = false;
			return true;
		}

		oIsOpenByLevel = Singleton<PlayerModule>.Ins.lv >= _data.systemUnlockPlayerLv;
		return false;
	}

	/// <summary>
	/// 進入首頁時：依目前的玩家等級記錄已開放的系統，完成後呼叫 iCompleteCallBack
	/// </summary>
	public void InitOpenSysList(Action iCompleteCallBack)
	{
		m_OpenSystemIDList.Clear();
		int _playerLv = Singleton<PlayerModule>.Ins.lv;
		foreach (SystemIDData _data in Singleton<SettingsModule>.Ins.GetSettingsData<SystemIDData>())
		{
			if (_data.systemUnlockPlayerLv >= 0 && _playerLv >= _data.systemUnlockPlayerLv)
			{
				m_OpenSystemIDList.Add(_data.systemID);
			}
		}

		if (iCompleteCallBack != null)
		{
			iCompleteCallBack();
		}
	}

	/// <summary>
	/// 伺服器通知新開放的系統
	/// </summary>
	public void AddOpenSystem(List<int> iSystemIDList)
	{
		foreach (int _systemID in iSystemIDList)
		{
			if (m_OpenSystemIDList.Contains(_systemID) == false)
			{
				m_OpenSystemIDList.Add(_systemID);
			}
		}
	}
}
