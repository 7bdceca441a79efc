/// <summary>
/// How a number that pops up over an actor is shown: hit, critical, blocked, combo, heal or miss.
/// </summary>
public enum BattleNumberType
{
	Normal,
	Critical,
	Block,
	Critical_Block,
	Combo,
	Combo_Critical,
	Combo_Block,
	Combo_Critical_Block,
	SkillNormal,
	SkillCritical,
	Heal,
	Miss,
}
