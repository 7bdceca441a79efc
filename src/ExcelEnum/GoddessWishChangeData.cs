/*
 * changeID is 0, minAmount 1 and maxAmount 2, with no explicit values assigned.
 */
namespace ExcelEnum {

	public enum GoddessWishChangeData {
		changeID,
		minAmount,
		maxAmount,
	}

}
