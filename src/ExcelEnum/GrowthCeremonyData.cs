/*
 * Five members numbered 0 to 4, and growthreward is value 4.
 */
namespace ExcelEnum {

	public enum GrowthCeremonyData {
		growthID,
		count,
		titleText,
		growthText,
		growthreward,
	}

}
