/*
 * The same two members and values as GoddessExpData, LV 0 and expSum 1.
 */
namespace ExcelEnum {

	public enum RoleExpData {
		LV,
		expSum,
	}

}
