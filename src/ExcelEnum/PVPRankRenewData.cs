/*
 * Three members, pvpRankRenewID 0, beforeScore 1 and afterScore 2.
 */
namespace ExcelEnum {

	public enum PVPRankRenewData {
		pvpRankRenewID,
		beforeScore,
		afterScore,
	}

}
