/*
 * pvpSetID is 0, victoryScore 1 and failScore 2, by declaration position.
 */
namespace ExcelEnum {

	public enum PVPSetData {
		pvpSetID,
		victoryScore,
		failScore,
	}

}
