/*
 * Twenty-seven members numbered 0 to 26 by position.
 */
namespace ExcelEnum {

	public enum RoleDestinyData {
		roleDestinyID,
		name,
		destinyType,
		roleID1,
		roleID2,
		roleID3,
		roleID4,
		roleID5,
		equipID1,
		equipID2,
		equipID3,
		equipID4,
		equipID5,
		/// <summary>
		/// The property triples start here at 13, so propertyType2 is 16 and propertyType3 is 19.
		/// </summary>
		propertyType1,
		propertyPercentValue1,
		propertyValue1,
		propertyType2,
		propertyPercentValue2,
		propertyValue2,
		propertyType3,
		propertyPercentValue3,
		propertyValue3,
		skillPart,
		skillID,
		skillDesc,
		costumesCPBonusPercent,
		costumesCPBonus,
	}

}
