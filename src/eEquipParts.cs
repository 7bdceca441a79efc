/*
 * Equipment slots from Zero at 0 to Gauntlet at 6, so Max is 7; None is -1.
 */
using UnityEngine;

public enum eEquipParts
{
	None = -1,	//全部
	Zero,
	Head,
	Body,
	Legging,
	Necklace,
	Weapon,
	Gauntlet,
	
	Max
}
