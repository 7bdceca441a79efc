/*
 * ID is 0, then itemN is 2N minus 1 and countN is 2N, so item3 is 5 and count3 is 6.
 */
namespace ExcelEnum {

	public enum RoleQualityMaterialData {
		ID,
		item1,
		count1,
		item2,
		count2,
		item3,
		count3,
	}

}
