/*
 * Six members numbered 0 to 5, with trainingName last at 5.
 */
namespace ExcelEnum {

	public enum TrainingBaseData {
		trainingLV,
		trainingExp,
		amount,
		nextunlockPlayerLV,
		woodenDummy,
		trainingName,
	}

}
