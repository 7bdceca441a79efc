/*
 * Eight members numbered 0 to 7, with actionID at 3, actionTarget at 4 and count at 5.
 */
namespace ExcelEnum {

	public enum PVPAchieveData {
		pvpAchieveID,
		questOrder,
		questText,
		actionID,
		actionTarget,
		count,
		rewardPack,
		achieve,
	}

}
