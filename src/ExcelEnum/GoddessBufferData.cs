/*
 * Four members take values 0 through 3 in declaration order.
 */
namespace ExcelEnum {

	public enum GoddessBufferData {
		buffID,
		properityID,
		baseValue,
		growthValue,
	}

}
