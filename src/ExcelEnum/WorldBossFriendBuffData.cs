/*
 * Six members numbered 0 to 5, with buff at 3 and buffVfx at 4.
 */
namespace ExcelEnum {

	public enum WorldBossFriendBuffData {
		friendBuffID,
		buff_Currency,
		buff_CurAmount,
		buff,
		buffVfx,
		buffRank,
	}

}
