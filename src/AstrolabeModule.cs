/*
 * Stores the gem plates received from the server in two forms: one list sorted for binary search,
 * and the same plates grouped by role serial ID. Login data is appended to both collections, while
 * an open-plate reply replaces them. Property queries for a role go through a one-entry cache that
 * holds the plate that role has equipped. Gem and upgrade events find the target plate in the
 * sorted list with BinarySearch.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class AstrolabeModule : DataModuleBase 
{
	#region record use in map (integration)

	private Dictionary<int, List<Astrolabe>> m_dic_AstrolabeOfAllRole
		= new Dictionary<int, List<Astrolabe>>();

	private List<Astrolabe> m_totalAstrolabe
		= new List<Astrolabe>();

	public override void OnDataModuleMessage(params object[] iObjects)
	{
	}

	public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
	{
	}
	#endregion

	#region method response to Gameservice and initial Astrolabe data in this module

	public void Add_AstrolabeBy(com.teldatia.game.protobuf.LoginRes iLoginRes)
	{
		Add_AstrolabeBy(iLoginRes.gemPlateList);
	}

	private void Add_AstrolabeBy(List<com.teldatia.game.protobuf.GemPlateClass> iLzt_TotalAstrolabe)
	{
		foreach (com.teldatia.game.protobuf.GemPlateClass i_EntryHorse 
			in iLzt_TotalAstrolabe)
		{
			// Relies on a conversion from the server class to Astrolabe.
			Astrolabe i_Astrolabe = i_EntryHorse;
			m_totalAstrolabe.Add(i_Astrolabe);

			List<Astrolabe> temp;
			// Plates are grouped under their RoleSerailID, and a role's list is created the first
			// time that role appears.
			if (m_dic_AstrolabeOfAllRole.TryGetValue
				(i_Astrolabe.RoleSerailID, out temp))
			{
				temp.Add(i_Astrolabe);
			}
			else
			{
				temp = new List<Astrolabe>();
				temp.Add(i_Astrolabe);
				m_dic_AstrolabeOfAllRole.Add(i_Astrolabe.RoleSerailID, temp);
			}
		}

		// Sorting after every batch keeps the list valid for the BinarySearch calls in the event
		// handlers.
		m_totalAstrolabe.Sort();
	}
	
	public void Rest_AstrolableBy(
		com.teldatia.game.protobuf.OpenGemPlateRes iOpenGemPlateRes)
	{
		// The per-role map, the sorted list and the cached role's plate are all rebuilt from the
		// reply.
		m_dic_AstrolabeOfAllRole = new Dictionary<int, List<Astrolabe>>();
		m_totalAstrolabe = new List<Astrolabe>();
		m_cache_TargetRole = null;
		Add_AstrolabeBy(iOpenGemPlateRes.gemPlateList);
	}
	#endregion

	// method response to external need
	#region property for external invoke

	private RoleMain m_cache_TargetRole = null;
	private Astrolabe m_cache_TargetAstrolabe = Astrolabe.Null;

	private void SetCache(RoleMain iTargetRole)
	{
		if(iTargetRole != null)
		{ // set cache if only needed

			// The cache is keyed only by the role reference; Rest_AstrolableBy clears it when the
			// plates are replaced, and gem or level changes are made on the cached plate itself.
			if (m_cache_TargetRole != iTargetRole)
			{
				m_cache_TargetRole = iTargetRole;
				m_cache_TargetAstrolabe = FindEquipAstrolabe_By(iTargetRole);
			}
		}
		else
		{
			// With a null role the cache is left as it was, so the property getters return the
			// previously cached plate's values.
			UnityEngine.Debug.LogError("iTargetRole is null~");
		}
		
	}

	private Astrolabe FindEquipAstrolabe_By(RoleMain iTargetRole)
	{
		// Astrolabe.Null is returned when the role has no mount setting, has no plates, or does
		// not have exactly one equipped plate; two equipped plates count the same as none.
		if (iTargetRole.InfoSetting.astrMount != null)
		{
			List<Astrolabe> iLzt_AstrableOfSpecifyRole;
			if (m_dic_AstrolabeOfAllRole.TryGetValue
				(iTargetRole.serialID, out iLzt_AstrableOfSpecifyRole))
			{
				Astrolabe[] array = iLzt_AstrableOfSpecifyRole.Where
					((iAstrable) =>
					{
						return iAstrable.IsEquip;
					}).ToArray();
				if (array.Length == 1)
				{
					return array[0];
				}
			}
		}

		return Astrolabe.Null;
	}

	public PropertyTypeWithValue[] GetAstrPropertyBy(RoleMain iTargetRole)
	{
		SetCache(iTargetRole);
		return m_cache_TargetAstrolabe.Properties_AstrLaunching;
	}

	public PropertyTypeWithValue[] GetGemPropertyBy(RoleMain iTargetRole)
	{
		SetCache(iTargetRole);
		return m_cache_TargetAstrolabe.Properties_EquipGem;
	}
	#endregion

	#region external invoke

	public void OnEquipGemEvent (Astrolabe iTargetAstrolabe, int iEquipPosition, Gemstone iEquipGem)
	{
		// BinarySearch uses Astrolabe's own ordering; if the plate is not found, the index is
		// negative and the indexer throws ArgumentOutOfRangeException.
		int i_targetIndexInAstrable = m_totalAstrolabe.BinarySearch(iTargetAstrolabe);
		m_totalAstrolabe[i_targetIndexInAstrable].OnEquipGemEvent(iEquipPosition, iEquipGem);
	}

	public void OnUnloadGemEvent(Astrolabe iTargetAstrolabe, int iUnloadPosition)
	{
		// Unloading is done by equipping Gemstone.Empty at that position.
		OnEquipGemEvent(iTargetAstrolabe, iUnloadPosition, Gemstone.Empty);
	}

	public void OnAstrolabeUpgrage(Astrolabe iTargetAstrolabe)
	{
		int i_targetIndex = m_totalAstrolabe.BinarySearch(iTargetAstrolabe);
		m_totalAstrolabe[i_targetIndex].OnAstrolabeUpgrage();
	}

	public Astrolabe GetEquipAstrolabeBy(RoleMain iRoleMain)
	{
		// Bypasses the cache and searches the per-role map on every call.
		return FindEquipAstrolabe_By(iRoleMain);
	}
	#endregion
}
