/*
 * Fourteen members numbered 0 to 13, with extraADTaping last at 13.
 */
namespace ExcelEnum {

	public enum SubscribeData {
		subscribeID,
		subscribeLV,
		subscribeTitle,
		depiction,
		pic,
		depositBonus,
		dailyReward,
		nextSubscribeRight,
		extraEnergyLimit,
		summonCostDown,
		enhanceCostDown,
		costumeAmplification,
		trainingBonusEXP,
		extraADTaping,
	}

}
