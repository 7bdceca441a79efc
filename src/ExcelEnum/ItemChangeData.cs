/*
 * fromItemID through maxAmount map to 0 through 3 by position.
 */
namespace ExcelEnum {

	public enum ItemChangeData {
		fromItemID,
		chgToObjID,
		minAmount,
		maxAmount,
	}

}
