namespace SkillEnum
{
	/// <summary>
	/// 技能選擇目標的方式
	/// </summary>
	public enum eTargetType
	{
		Requester = 0,		// 施放者自己
		Current,			// 目前的目標
		Nearest,			// 最近
		Farthest,			// 最遠
		Random,				// 隨機
		All,				// 全體
		Hp_Lowest,			// 血量最低
		Hp_Highest,			// 血量最高
		HightAtk,			// 攻擊最高
		HighDef,			// 防禦最高
		TankFirst,			// 坦克優先
		SupFirst,			// 輔助優先
		RangeFirst,			// 遠程優先
		FrontRangeFirst,	// 前排遠程優先
		MaleFirst,			// 男性優先
		FemaleFirst,		// 女性優先
		TargetFirst,		// 指定目標優先
		Spelling,			// 詠唱中
		Stone,				// 石化
		Froze,				// 冰凍
		Shock,				// 暈眩
		Burn,				// 燃燒
		Blooding,			// 流血
	}
}
