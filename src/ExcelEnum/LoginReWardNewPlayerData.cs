/*
 * The first three members match LoginReWardLoopData, and showItemID to dayStr are 3 to 5.
 */
namespace ExcelEnum {

	public enum LoginReWardNewPlayerData {
		dayID,
		reward,
		amount,
		showItemID,
		description,
		dayStr,
	}

}
