using System.Collections.Generic;

/// <summary>
/// 裝備列表的篩選: one part (eEquipParts.Max for every part) and the picked quality colours
/// (null for every colour).
/// </summary>
public class EquipFilter
{
	public eEquipParts eEquipPart = eEquipParts.Max;
	public HashSet<eQualityTypeData> Hash_PickQuality = null;

	public bool IsPass(Equip iEquip)
	{
		if (eEquipPart != eEquipParts.Max && iEquip.eEquipPart != eEquipPart)
		{
			return false;
		}
		return Hash_PickQuality == null || Hash_PickQuality.Contains(RPSUtility.Convert.GeteQualityDataBy(iEquip.eQuality));
	}
}
