using System.Collections.Generic;

/// <summary>
/// 一個裝備型宿命的狀態: whether it is active, which owned equipment belongs to it, and whether its
/// master role wears (or could wear) one of them.
/// </summary>
public class FateEquipState
{
	private RoleDestiny m_destiny;

	public FateEquipState(RoleDestiny iDestiny)
	{
		m_destiny = iDestiny;
	}

	/// <summary>宿命已經生效</summary>
	public bool IsFateActively()
	{
		return m_destiny.IsActive();
	}

	/// <summary>背包內屬於此宿命的裝備 (任一宿命裝備同群)</summary>
	public bool IsOwnedFateEquip(out List<Equip> oLzt_OwnedEquip)
	{
		oLzt_OwnedEquip = Singleton<EquipModule>.Ins.GetAllEquip().FindAll(iEquip => m_destiny.DestinySetting.IsOneOfFateEqGroup(iEquip.EquipDataSetting));
		return oLzt_OwnedEquip.Count > 0;
	}

	/// <summary>背包內與指定宿命裝備同群的裝備</summary>
	public bool IsOwnedFateEquip(Equip iFateEquip, out List<Equip> oLzt_OwnedEquip)
	{
		oLzt_OwnedEquip = Singleton<EquipModule>.Ins.GetEquips_SameGroup(iFateEquip.EquipDataSetting);
		return oLzt_OwnedEquip.Count > 0;
	}

	/// <summary>
	/// 宿命的主角是否穿著其中一件; oIsCanEquip tells whether the master role can wear one of them.
	/// </summary>
	public bool IsEquippedbyMasterRole(List<Equip> iLzt_FateEquip, out bool oIsCanEquip)
	{
		RoleMain _master = m_destiny.GetRole_Master();
		oIsCanEquip = false;
		bool _isEquipped = false;
		foreach (Equip _equip in iLzt_FateEquip)
		{
			if (_equip.IsEquipped && _equip.roleSid == _master.serialID)
			{
				_isEquipped = true;
			}
			if (_master.IsCanWear(_equip))
			{
				oIsCanEquip = true;
			}
		}
		return _isEquipped;
	}
}
