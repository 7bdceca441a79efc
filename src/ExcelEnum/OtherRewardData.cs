/*
 * chgToObjID, minAmount and maxAmount hold 1 to 3, the same as in ItemChangeData.
 */
namespace ExcelEnum {

	public enum OtherRewardData {
		otherRewardID,
		chgToObjID,
		minAmount,
		maxAmount,
	}

}
