/*
 * Ten members, where jobFeatureProperty1 to jobFeatureProperty5 take values 4 to 8.
 */
namespace ExcelEnum {

	public enum JobData {
		jobID,
		enumNum,
		jobName,
		jobicon,
		jobFeatureProperty1,
		jobFeatureProperty2,
		jobFeatureProperty3,
		jobFeatureProperty4,
		jobFeatureProperty5,
		jobFeatureColor,
	}

}
