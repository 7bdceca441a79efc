/*
 * Seven members numbered 0 to 6, with coinBuyAmount closing the list at 6.
 */
namespace ExcelEnum {

	public enum PlayerLevelData {
		playerLV,
		playerEXPSum,
		maxEnergy,
		energyFeedback,
		roleLVMax,
		allowSystem1,
		coinBuyAmount,
	}

}
