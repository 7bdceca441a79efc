/*
 * storeID is 0, refreshTimes 1, itemID 2 and itemCost 3.
 */
namespace ExcelEnum {

	public enum StoreRefreshData {
		storeID,
		refreshTimes,
		itemID,
		itemCost,
	}

}
