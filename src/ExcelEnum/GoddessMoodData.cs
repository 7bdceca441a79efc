/*
 * Values 0 to 3 follow declaration order, so baseValue equals 2.
 */
namespace ExcelEnum {

	public enum GoddessMoodData {
		moodID,
		buffPercent,
		baseValue,
		barValue,
	}

}
