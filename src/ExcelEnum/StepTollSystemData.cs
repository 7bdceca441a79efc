/*
 * Same layout as StoreRefreshData, except that purchaseTimes takes position 1.
 */
namespace ExcelEnum {

	public enum StepTollSystemData {
		storeID,
		purchaseTimes,
		itemID,
		itemCost,
	}

}
