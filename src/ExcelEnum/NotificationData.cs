/*
 * Nine members run from groupID at 0 through repeat at 8, in declaration order.
 */
namespace ExcelEnum {

	public enum NotificationData {
		groupID,
		id,
		title,
		message,
		systemId,
		type,
		value,
		time,
		repeat,
	}

}
