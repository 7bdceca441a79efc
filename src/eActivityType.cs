/// <summary>
/// 活動類型: the activity ID of SystemActivitiesClass and the group ID of ActivityDeadlineData.
/// </summary>
public enum eActivityType
{
	None = 0,
	Eat,					// 吃烤肉
	Training,				// 修練
	EveryDayDeposit,		// 每日儲值
	EveryDayConsume,		// 每日消費
	AccumulateDeposit,		// 累積儲值
	AccumulateConsume,		// 累積消費
	DragonTreasure = 7,		// 龍王寶藏 (Home_UIView and BroadcastResNetWorkModule ask for activity 7)
	Deposit,				// 儲值
	MonthCard,				// 月卡
	GiftPackage,			// 禮包
	NewIAP,					// 首儲
	GrownUp,				// 成長基金
	Carnival,				// 嘉年華
	NewCarnival,			// 新手嘉年華
	DailyStage,				// 每日關卡
}
