/*
 * Five members, where startRanking at 2 and endRanking at 3 are adjacent values.
 */
namespace ExcelEnum {

	public enum PVPRewardData {
		pvpRewardID,
		pvpRewardType,
		startRanking,
		endRanking,
		attachReward,
	}

}
