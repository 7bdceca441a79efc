/*
 * Ten members numbered 0 to 9, and banner is the final value, 9.
 */
namespace ExcelEnum {

	public enum SystemIDData {
		systemID,
		systemName,
		uiName,
		openSystemLimit,
		systemUnlockPlayerLv,
		systemIcon,
		launchBarNumber,
		barSectionNumber,
		sequenceNumber,
		banner,
	}

}
