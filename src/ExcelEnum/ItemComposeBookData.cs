/*
 * Material ID and amount pairs sit at 1 and 2 and at 3 and 4, and outputTargetItem is 5.
 */
namespace ExcelEnum {

	public enum ItemComposeBookData {
		itemID,
		materialID1,
		materialAmount1,
		materialID2,
		materialAmount2,
		outputTargetItem,
	}

}
