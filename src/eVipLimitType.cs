/// <summary>
/// None is -1, PvP 0, and MAX 8 counts the seven to WuDou.
/// </summary>
public enum eVipLimitType
{
	None = -1,
	PvP,
	Store,
	Energy,
	Money,
	Stage,
	Training,
	Skill,
	WuDou,
	MAX
}
