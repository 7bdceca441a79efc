using UnityEngine;

//戰鬥陣營類型
public enum eBattleTeam{
	/// <summary>
	/// MAX counts the teams before it, so new teams must go above MAX.
	/// </summary>
	T_Player = 0, // 玩家
	T_Enemy, // 敵人
	T_Both, // 共同
	T_NPC,
	T_HidenNpc,
	MAX,
}
