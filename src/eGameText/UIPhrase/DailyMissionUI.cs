/*
 * Daily mission constants, zero-based; TIP_NO_REMINE_TIME, the last, is 8.
 */
namespace eGameText.UIPhrase
{
	public enum DailyMissionUI
	{
		NOT_COMPLETE,
		NOT_EXIST,
		TIP_RESET,
		ACTIVITY_COUNT_DOWN,
		ACTIVITY,
		FORMAT_COUNT_DOWN_DAY,
		FORMAT_COUNT_DOWN_HOUR,
		FORMAT_COUNT_DOWN_MINUTE,
		TIP_NO_REMINE_TIME
	}
}
