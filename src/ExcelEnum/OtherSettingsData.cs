/*
 * Four members numbered 0 to 3, with str at 2 and str_jp at 3.
 */
namespace ExcelEnum {

	public enum OtherSettingsData {
		otherSettingsID,
		value,
		str,
		str_jp,
	}

}
