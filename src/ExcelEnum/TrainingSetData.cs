/*
 * trainingID is 0, unlockPlayerLv 1 and vipLv 2, numbered implicitly.
 */
namespace ExcelEnum {

	public enum TrainingSetData {
		trainingID,
		unlockPlayerLv,
		vipLv,
	}

}
