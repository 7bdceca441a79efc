/*
 * Four members numbered 0 to 3, and checkTeachingID is 3.
 */
namespace ExcelEnum {

	public enum TeachingPreBattleData {
		teachPreBattle_ID,
		needTrigger_ID,
		needRunSection,
		checkTeachingID,
	}

}
