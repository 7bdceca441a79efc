/*
 * tipGroup is 0 and tip 1, by position.
 */
namespace ExcelEnum {

	public enum TipTextData {
		tipGroup,
		tip,
	}

}
