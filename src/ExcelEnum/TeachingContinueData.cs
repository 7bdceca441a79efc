/*
 * Here range is 4 and touchSmallTalkStr 5, swapped against TeachingData.
 */
namespace ExcelEnum {

	public enum TeachingContinueData {
		teachingAction_ID,
		teachingTriggerCheck_ID,
		takeName,
		talkStr,
		range,
		touchSmallTalkStr,
		enableInputID,
	}

}
