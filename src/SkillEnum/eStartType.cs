namespace SkillEnum
{
	/// <summary>
	/// 技能開始判定 (SkillData.startType): 0 is the instant cast that the battle gives its close-up
	/// (Actor.UseSkill reads startType 0 so); SettingsModule allows 0 to 4.
	/// </summary>
	public enum eStartType
	{
		FlashStart = 0,		// 瞬發(立即施放)
		Singing = 1,		// 詠唱
		CounterAttack = 2,	// 反擊
		Thorns = 3,			// 反彈
	}
}
