/*
 * Eight members numbered 0 to 7, and default(ItemData) is itemID, value 0.
 */
namespace ExcelEnum {

	public enum ItemData {
		itemID,
		name,
		itemDescription,
		useType,
		quality,
		iconAssetID,
		uiAssetID,
		soldPrice,
	}

}
