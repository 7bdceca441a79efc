/*
 * Thirty-seven members numbered 0 to 36, and from sweepRewardID at 27 onward the values match
 * SpecialSectionData's.
 */
namespace ExcelEnum {

	public enum StageSectionData {
		sectionID,
		sectionName,
		areaID,
		next,
		unlockSectionID,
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
		suggestCP,
		energyCost,
		rewardID,
		chgToObjID,
		limitItemMax,
		/// <summary>
		/// limitRefresh holds 24, a value SpecialSectionData gives to limitItemMax.
		/// </summary>
		limitRefresh,
		sweepRequireItemAmount,
		sweepRequireItem,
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
	}

}
