/*
 * Five members numbered 0 to 4, with chance at 3 and condition at 4.
 */
namespace ExcelEnum {

	public enum TipLoadingPictureData {
		prefabPicName,
		tip,
		type,
		chance,
		condition,
	}

}
