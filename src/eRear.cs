/*
 * Rarity grades: Default is 0, then N at 1 up to LR at 6.
 */
using UnityEngine;

public enum eRear
{
	Default = 0,
	N,
	R,
	SR,
	SSR,
	UR,
	LR,
}
