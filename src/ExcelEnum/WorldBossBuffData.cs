/*
 * bossBuffID is 0, buff 1 and buffVfx 2, by position.
 */
namespace ExcelEnum {

	public enum WorldBossBuffData {
		bossBuffID,
		buff,
		buffVfx,
	}

}
