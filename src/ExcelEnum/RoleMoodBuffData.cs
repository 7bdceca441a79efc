/*
 * Seven members, where the two propertyTypeId and percent pairs sit at 2 and 3 and at 4 and 5.
 */
namespace ExcelEnum {

	public enum RoleMoodBuffData {
		moodBuffID,
		name,
		propertyTypeId,
		propertyBuffPercent,
		propertyTypeId2,
		propertyBuffPercent2,
		buffIcon,
	}

}
