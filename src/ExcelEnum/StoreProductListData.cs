/*
 * The single member listOrder has value 0, which is also the enum's default.
 */
namespace ExcelEnum {

	public enum StoreProductListData {
		listOrder,
	}

}
