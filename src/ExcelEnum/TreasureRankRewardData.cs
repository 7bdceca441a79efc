/*
 * Five members numbered 0 to 4, with group at 3 and rewardItem at 4.
 */
namespace ExcelEnum {

	public enum TreasureRankRewardData {
		rewardID,
		startRanking,
		endRanking,
		group,
		rewardItem,
	}

}
