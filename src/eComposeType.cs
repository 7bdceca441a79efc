/*
 * Five compose categories numbered 0 through 4, with General first and Rare last.
 */
using UnityEngine;

public enum eComposeType
{
	General = 0,
	RoleTransfer,
	Imporve,
	Equip,
	Rare
}
