namespace SkillEnum
{
	/// <summary>
	/// 飛行物的目標判定
	/// </summary>
	public enum eDecideTarget
	{
		flying = 0,		// 飛到目標才判定
		through = 1,	// 穿透, 經過的目標都判定
	}
}
