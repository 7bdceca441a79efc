using UnityEngine;

//戰鬥類型 (存檔)
public enum eBattleType{
	/// <summary>
	/// Marked as saved, so these values are stored; reordering would misread saved battles.
	/// </summary>
	PVE = 0,
	PVP,
	Global_Attack,
	Global_Defense,
	Experiment,
	CoBattle,
	WuDouPVP,
	RealPVP,
	YiMoBattle
}
