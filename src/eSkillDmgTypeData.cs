using UnityEngine;

// 傷害類型
public enum eSkillDmgTypeData
{
	/// <summary>
	/// NotDmg is -1; the damage types are 0 to 2.
	/// </summary>
	TrueDmg = 0,		//真實傷害（無防禦減傷）
	PhyDmg = 1,			//物理攻擊
	MagicDmg = 2,		//魔法攻擊
	NotDmg = -1,
}
