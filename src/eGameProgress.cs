/*
 * Game progress stages from None at 0 through RealPVP at 10, numbered in declared order.
 */
using UnityEngine;

/// <summary>
/// 很大的進度
/// </summary>
public enum eGameProgress
{
	None =0,
	loginPage,
	HomeUI,
	Story_beforeBattle,
	Story_afterBattle,
	PvP_battle,
	PvE_battle,
	Experiment_BFbattle,
	Experiment_AFbattle,
	WuDouPVP,
	RealPVP
}
