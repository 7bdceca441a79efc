namespace SkillEnum
{
	/// <summary>
	/// 技能類型. The values 0 to 8 are the skill slots of a role (RoleMainData.skillData,
	/// SkillOpenStateData.skillOpenState, SkillUpgradeCostData.skillUpgradeCost) and index the
	/// actor's skill array.
	/// </summary>
	public enum eSkillType
	{
		none = -1,
		normalAtk = 0,		// 普攻
		CriticalAtk = 1,	// 暴擊普攻
		active = 2,			// 主動技能
		loop = 3,			// 固有技能
		passive1 = 4,		// 被動技能1
		passive2 = 5,		// 被動技能2
		step2 = 6,			// 第2戰鬥型態
		awake = 7,			// 覺醒技能
		awakeSub = 8,		// 覺醒副技能
		STEP1 = 9,			// 檢查用: 第1戰鬥型態
		cast_it_anyway = 10,	// 不論狀態強制施放
	}
}
