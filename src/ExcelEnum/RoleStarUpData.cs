/*
 * starLV and roleQualification are 0 and 1 and moneyCost is 4, the same as in RoleShredCostData.
 */
namespace ExcelEnum {

	public enum RoleStarUpData {
		starLV,
		roleQualification,
		costItemID,
		costItemAmount,
		moneyCost,
	}

}
