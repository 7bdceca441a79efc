/*
 * Five members numbered 0 to 4, with moneyCost ending the list at 4.
 */
namespace ExcelEnum {

	public enum RoleShredCostData {
		starLV,
		roleQualification,
		shredCost,
		shredReturn,
		moneyCost,
	}

}
