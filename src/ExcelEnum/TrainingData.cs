/*
 * Eight members numbered 0 to 7, with ratio at 6 and maxToll at 7.
 */
namespace ExcelEnum {

	public enum TrainingData {
		trainingID,
		trainingName,
		coolDown,
		trainingExpMultiple,
		useItemID,
		itemAmount,
		ratio,
		maxToll,
	}

}
