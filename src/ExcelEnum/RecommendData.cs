/*
 * Eleven members numbered 0 to 10, where recommendGift_1 and recommendGift_2 are 6 and 7.
 */
namespace ExcelEnum {

	public enum RecommendData {
		recommendID,
		enumName,
		condition,
		priority,
		isCheckAgain,
		againTime,
		recommendGift_1,
		recommendGift_2,
		choiceOne,
		countdownTime,
		introduce,
	}

}
