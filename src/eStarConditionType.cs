/// <summary>
/// Star condition kinds: implicit values 0 to 14, then combo counts from 20 and hero star counts
/// from 30, leaving 15 to 19 unnamed.
/// </summary>
public enum eStarConditionType
{
	PlayerSurvive,
	PlayerDeadCount,
	BattleTimeLessThen,
	TeamNeedJob,
	TeamNeedAtk,
	TeamNeedEle,
	TeamNeedAmount,
	TeamNotNeedJob,
	TeamNotNeedAtk,
	TeamNotNeedEle,
	NeedBreakTimes,
	NeedComboTimes,
	FinalSkillEle,
	CounterCount,
	DestinyEquip,
	/// <summary>
	/// The seven combo members run 20 to 26, None first and Dark last.
	/// </summary>
	Combo_None_Count = 20,
	Combo_Fire_Count,
	Combo_Earth_Count,
	Combo_Wind_Count,
	Combo_Water_Count,
	Combo_Light_Count,
	Combo_Dark_Count,
	/// <summary>
	/// HeroStarN_Count equals 29 + N, e.g. HeroStar4_Count is 33.
	/// </summary>
	HeroStar1_Count = 30,
	HeroStar2_Count,
	HeroStar3_Count,
	HeroStar4_Count,
	HeroStar5_Count,
	HeroStar6_Count,
	HeroStar7_Count,
	HeroStar8_Count,
	HeroStar9_Count,
	HeroStar10_Count
}
