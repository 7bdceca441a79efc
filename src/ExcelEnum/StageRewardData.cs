/*
 * rewardID is 0, chgToObjID 1 and maxAmount 2, numbered by position.
 */
namespace ExcelEnum {

	public enum StageRewardData {
		rewardID,
		chgToObjID,
		maxAmount,
	}

}
