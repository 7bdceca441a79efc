/*
 * Thirteen members numbered 0 to 12, with url closing the list at 12.
 */
namespace ExcelEnum {

	public enum StageAreaData {
		areaID,
		regionID,
		areaName,
		mapAssetID,
		unlockLV,
		starCount1,
		rewardData1,
		starCount2,
		rewardData2,
		starCount3,
		rewardData3,
		areaDescribe,
		url,
	}

}
