/*
 * Five members numbered 0 to 4, with scenesName1 and scenesName2 at 1 and 2.
 */
namespace ExcelEnum {

	public enum PVPScenesData {
		scenesID,
		scenesName1,
		scenesName2,
		mapAssetID,
		camera,
	}

}
