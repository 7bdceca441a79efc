/*
 * Six members numbered 0 to 5, with abilityID1 at 4 and variable1 at 5.
 */
namespace ExcelEnum {

	public enum MedalData {
		medalID,
		name,
		requireAchievement,
		iconName,
		abilityID1,
		variable1,
	}

}
