/*
 * Seventeen members numbered 0 to 16, and the boss1_ members run from 7 to 12.
 */
namespace ExcelEnum {

	public enum WorldBossData {
		bossID,
		bossType,
		description,
		bossDesc1,
		bossDesc2,
		timeLimit,
		baseScore,
		boss1_LimitLv,
		boss1_LvDesc,
		boss1_Info,
		boss1_StarRank,
		boss1_Lv,
		boss1_EnemyType,
		bossBuff,
		battleStage,
		battleRoomInCamera,
		bgm,
	}

}
