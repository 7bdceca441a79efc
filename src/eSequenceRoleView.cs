using UnityEngine;

public enum eSequenceRoleView
{
	/// <summary>
	/// Which role view the sort applies to.
	/// </summary>
	CharacterGrowth = 0,//培養 => 角色培養
	Costum //* => 角色造型, 戰姬排序(暫時用) 2014.04.07
}
