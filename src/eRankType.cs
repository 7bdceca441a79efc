using UnityEngine;

/// <summary>
/// Values 6 and 7 are implicit after Alliance = 5.
/// </summary>
public enum eRankType
{
	/// <summary>
	/// 隊伍戰力
	/// </summary>
	TeamPower = 0,
	/// <summary>
	/// 玩家等級
	/// </summary>
	PlayerLv = 1,
	/// <summary>
	/// 擁有戰姬
	/// </summary>
	OwnedRole = 2,
	/// <summary>
	/// 爭霸賽稱號
	/// </summary>
	PvP = 3,
	/// <summary>
	/// 世界王最高積分
	/// </summary>
	WorldBattle_Best = 4,
	/// <summary>
	/// 公會
	/// </summary>
	Alliance = 5,
	/// <summary>
	/// 世界王攻略者積分
	/// </summary>
	WorldBattle_Attack,
	/// <summary>
	/// 世界王守備側積分
	/// </summary>
	WorldBattle_Defense,
}
