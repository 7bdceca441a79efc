/*
 * Fifteen members valued 0 to 14, so inserting one anywhere shifts every value after it.
 */
namespace ExcelEnum {

	public enum MonthCardData {
		monthCardID,
		requireUnluckCardID,
		name,
		monthCardPromote,
		monthCardDescribe,
		cardRewardID,
		daysExpired,
		waysExpired,
		coinRequired,
		coinAmount,
		requireRank,
		playerLvVisibleLower,
		vipVisibleLower,
		banner,
		listOrder,
	}

}
