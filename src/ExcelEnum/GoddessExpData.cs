/*
 * Two members, LV at 0 and expSum at 1, numbered implicitly.
 */
namespace ExcelEnum {

	public enum GoddessExpData {
		LV,
		expSum,
	}

}
