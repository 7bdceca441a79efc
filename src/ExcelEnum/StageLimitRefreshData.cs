/*
 * limitRefreshID is 0, so each refreshCostTimesN has value N.
 */
namespace ExcelEnum {

	public enum StageLimitRefreshData {
		limitRefreshID,
		refreshCostTimes1,
		refreshCostTimes2,
		refreshCostTimes3,
		refreshCostTimes4,
		refreshCostTimes5,
	}

}
