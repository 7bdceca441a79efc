namespace SkillEnum
{
	/// <summary>
	/// 技能開始判定 (SkillData.startType)
	/// </summary>
	public enum eStartType
	{
		Normal = 0,			// 立即施放
		Singing = 1,		// 詠唱
		CounterAttack = 2,	// 反擊
		Thorns = 3,			// 反彈
		FlashStart = 4,		// 瞬發
	}
}
