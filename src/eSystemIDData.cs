/// <summary>
/// System IDs numbered 1 to 53 consecutively from RoleMain; zero, the default, matches no member,
/// and inserting one renumbers all later IDs.
/// </summary>
public enum eSystemIDData
{
	RoleMain = 1,
	Backpack,
	DailyMission,
	Achievement,
	DrawCard,
	Costumes,
	Store,
	Alliance,
	Coliseum,
	Stage,
	Goddess,
	MysteryShop,
	IAPStore,
	Vip,
	Activity,
	Ranking,
	Mail,
	Friend,
	SocialShare,
	Chatroom,
	WorldBoss,
	PVP,
	Battle,
	BattleResult,
	Home,
	Team,
	Windows,
	Newbie7DaysLogin,
	NewbieCeremony,
	Ceremony,
	Experiment,
	FifteenDaysLogin,
	Traning,
	ExtraEnergy,
	Treasure,
	SpecialDaily,
	Adventure,
	Deposit,
	MonthCard,
	GiftPackage,
	NewIAP,
	ActivitySection,
	WorldBoss_Chest,
	/// <summary>
	/// Counting on from RoleMain = 1, CoBattle is 44 and Rule, the last member, is 53.
	/// </summary>
	CoBattle,
	IAPGiftPackage,
	RoleLibrary,
	BaHaWeb,
	WuDouPVP,
	GrowthUpCeremony,
	GoddessWishPool,
	YimoBattle,
	Compose,
	Rule
}
