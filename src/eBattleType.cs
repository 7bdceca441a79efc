using UnityEngine;

//戰鬥類型 (存檔)
public enum eBattleType{
	/// <summary>
	/// Marked as saved, so these values are stored; reordering would misread saved battles.
	/// </summary>
	None = -1,
	PVE = 0,
	PVP,
	Global_Attack,
	Global_Defense,
	Experiment,
	CoBattle,
	WuDouPVP,
	RealPVP,
	YiMoBattle,
	/// <summary>
	/// Trial stages: their enemies wait in place for the team.
	/// </summary>
	TrialMain
}
