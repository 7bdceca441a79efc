/*
 * Seventeen members numbered 0 to 16, and the buy-times members from staminaBuyTimes to
 * wuDouBuyTimes are 13 to 16.
 */
namespace ExcelEnum {

	public enum VipData {
		vipLV,
		vipName,
		depiction,
		vipGiftReward,
		price,
		sellPrice,
		vipExp,
		pvpChallengeTimes,
		storeRefreshLimit,
		trainingSpeedUpTimes,
		limitsItemResetTimes,
		speicialStageExtraTimes,
		speicialStageExtraDrops,
		staminaBuyTimes,
		coinBuyTimes,
		skillPointBuyTimes,
		wuDouBuyTimes,
	}

}
