/*
 * Team editing contexts with explicit values 0 to 10; Max is 11, their count, and None is -1.
 */
using UnityEngine;

public enum eEditTeamType
{
	None = -1,
	WorldBoss = 0,
	PVP = 1,
	PVP_DEF = 2,
	PVE = 3,
	ROLE = 4,
	Experiment = 5,
	Daily = 6,
	Activity = 7,
	WuDouPVP = 8,
	WuDouPVP_DEF = 9,
	Yimo = 10,
	Max = 11,
}
