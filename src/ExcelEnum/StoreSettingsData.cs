/*
 * Twelve members numbered 0 to 11, with time at 10 and coinsRequireVisible at 11.
 */
namespace ExcelEnum {

	public enum StoreSettingsData {
		storeID,
		enumNum,
		storePageOrder,
		storePageName,
		storeOpenState,
		systemNPCDialogId,
		dailySpeicialOfferTimes,
		speicialOfferRequire,
		dailySpeicialOfferBase,
		dailySpeicialOfferIncrease,
		time,
		coinsRequireVisible,
	}

}
