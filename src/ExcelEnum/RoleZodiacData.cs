/*
 * roleZodiacID is 0 and zodiacName 1, so the default value is roleZodiacID.
 */
namespace ExcelEnum {

	public enum RoleZodiacData {
		roleZodiacID,
		zodiacName,
	}

}
