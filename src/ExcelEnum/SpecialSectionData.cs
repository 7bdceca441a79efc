/*
 * Thirty-nine members numbered 0 to 38, and LVRequire at 5 puts mapBonus through limitItemMax one
 * higher than in StageSectionData.
 */
namespace ExcelEnum {

	public enum SpecialSectionData {
		sectionID,
		sectionName,
		areaID,
		next,
		unlockSectionID,
		LVRequire,
		mapBonus,
		sectionBubbleTip,
		sectionIcon,
		mapAssetID,
		beforeMovieID,
		beforeMovieEasterEggID,
		beforeMovieEasterEgg2ID,
		afterMovieID,
		afterMovieEasterEggID,
		afterMovieEasterEgg2ID,
		useMapPath,
		enemyGroup1,
		enemyGroup2,
		enemyGroup3,
		energyItemRequir,
		energyCost,
		rewardID,
		chgToObjID,
		limitItemMax,
		/// <summary>
		/// sweepRequireItem is 25 and sweepRequireItemAmount 26, the reverse of their values in
		/// StageSectionData.
		/// </summary>
		sweepRequireItem,
		sweepRequireItemAmount,
		sweepRewardID,
		bonusGroupExp,
		bonusExp,
		starCondition1,
		starCondition2,
		starCondition3,
		camera,
		bgm,
		sectionPassTip,
		sectionPassRoleRCMD,
		bossDefHp,
		partNum,
	}

}
