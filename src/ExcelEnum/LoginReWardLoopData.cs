/*
 * dayID is 0, reward 1 and amount 2, assigned by position.
 */
namespace ExcelEnum {

	public enum LoginReWardLoopData {
		dayID,
		reward,
		amount,
	}

}
