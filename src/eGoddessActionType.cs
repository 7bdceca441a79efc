/*
 * Goddess actions: summon is 0 and change is 1.
 */
using UnityEngine;

public enum eGoddessActionType
{
	summon = 0,
	change
}
