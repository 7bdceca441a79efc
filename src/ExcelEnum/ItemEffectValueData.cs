/*
 * Three members, itemID 0, value 1 and toItemID 2.
 */
namespace ExcelEnum {

	public enum ItemEffectValueData {
		itemID,
		value,
		toItemID,
	}

}
