/*
 * Thirty members numbered 0 to 29 by position.
 */
namespace ExcelEnum {

	public enum SpecialAreaData {
		areaID,
		areaType,
		regionID,
		restrainID,
		activityScheduleType,
		activityScheduleStartHour,
		activityScheduleEndHour,
		activityScheduleStartDate,
		activityScheduleEndDate,
		weekDay,
		activityScheduleStartMonth,
		activityScheduleEndMonth,
		areaName,
		mapAssetID,
		rewardObj,
		arealimit,
		resetPrice,
		wipeoutAble,
		areaDescribe,
		clubBannerID,
		switchBanner,
		/// <summary>
		/// The star and reward pairs run from starCount1 at 21 to rewardData3 at 26, unlike 5 to 10
		/// in StageAreaData.
		/// </summary>
		starCount1,
		rewardData1,
		starCount2,
		rewardData2,
		starCount3,
		rewardData3,
		energyItemRequire,
		priority,
		url,
	}

}
