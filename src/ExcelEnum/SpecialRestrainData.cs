/*
 * Five members numbered 0 to 4, and roleInfoIDs is the last, 4.
 */
namespace ExcelEnum {

	public enum SpecialRestrainData {
		restrainID,
		people,
		sex,
		attributeType,
		roleInfoIDs,
	}

}
