/*
 * Nine members numbered 0 to 8, and reward holds the last value, 8.
 */
namespace ExcelEnum {

	public enum MainMissionData {
		mainMisID,
		misTitle,
		misDescription,
		mainMisSorting,
		nextMainMis,
		actionID,
		actionTarget,
		count,
		reward,
	}

}
