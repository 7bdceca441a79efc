/// <summary>
/// 回魔的時機
/// </summary>
public enum eAddMpType
{
	SuccessfulAtk = 0,		// 攻擊命中
	BuckleBlood,			// 受傷扣血
	Killed,					// 擊殺
	CancleSpellByMyself,	// 自己取消詠唱
}
