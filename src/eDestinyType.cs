/*
 * Two destiny kinds: Role is 0 and Equip is 1.
 */
using UnityEngine;

public enum eDestinyType
{
	Role = 0,
	Equip
}
