/*
 * Target gem filters: StuffGem_Promote is 0 and StuffGem_Toned is 1.
 */
using UnityEngine;

public enum eFilterTargetGem
{
	StuffGem_Promote = 0,
	StuffGem_Toned
}
