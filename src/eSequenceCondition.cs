/*
 * Sort conditions; None is -1, LV to Star take 0 to 3, and MAX is 4.
 */
using UnityEngine;

public enum eSequenceCondition
{
	None  = -1,
	LV = 0,
	FightingPower ,
	Quality ,
	Star ,

	MAX
}
