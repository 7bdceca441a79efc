/*
 * Eight members numbered 0 to 7, with returnItemAmount last at 7.
 */
namespace ExcelEnum {

	public enum RoleQualificationData {
		roleQualificationID,
		qualificationPrint,
		roleStatePowerRate,
		expDemandRate,
		skillCoinDemandRate,
		ui_AssetId,
		returnItemID,
		returnItemAmount,
	}

}
