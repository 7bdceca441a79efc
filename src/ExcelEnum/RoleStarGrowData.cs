/*
 * ID is 0, so each starGrowN member's value equals N.
 */
namespace ExcelEnum {

	public enum RoleStarGrowData {
		ID,
		starGrow1,
		starGrow2,
		starGrow3,
		starGrow4,
		starGrow5,
		starGrow6,
	}

}
