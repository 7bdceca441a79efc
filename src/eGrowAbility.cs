using UnityEngine;

/// <summary>
///玩家能力成長類型
/// </summary>
public enum eGrowAbility
{
	/// <summary>
	/// Growth types index from 0 in listed order.
	/// </summary>
	baseDmg = 0,		//◎baseDmg
	HP ,				//◎生命上限
	physicalAtk,        //◎物理攻擊
	magicAtkGrow,       //◎魔法攻擊
	physicalDefGrow,	//◎物理防禦
	magicDefGrow,       //◎魔法防禦
	StarPromoteBuff		//星級加 成屬性
}
