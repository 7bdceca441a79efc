/*
 * Ten members numbered 0 to 9, where repeatable, continuePoint and reward are 7 to 9.
 */
namespace ExcelEnum {

	public enum TeachingData {
		teachingAction_ID,
		teachingTriggerCheck_ID,
		takeName,
		talkStr,
		touchSmallTalkStr,
		range,
		enableInputID,
		repeatable,
		continuePoint,
		reward,
	}

}
