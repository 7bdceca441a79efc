/*
 * Sixty members numbered 0 to 59 in declaration order, so an inserted member moves every later
 * value.
 */
namespace ExcelEnum {

	public enum RoleInfoData {
		roleID,
		name,
		story,
		jobType,
		starPlusGroup,
		race,
		sex,
		attributeType,
		roleAttributeType,
		qualityState,
		roleTip,
		bodySize,
		roleShred,
		initialStar,
		initialRoleMainID,
		battlePosition,
		atkRange,
		moveSpeed,
		atkSpeed,
		/// <summary>
		/// The _per members run from hit_per at 19 to ccTimeRes_per at 32.
		/// </summary>
		hit_per,
		ddg_per,
		crit_per,
		critDmg_per,
		blk_per,
		blkRdc_per,
		hpRcv_per,
		mpRcv_per,
		healAmp_per,
		manaAmp_per,
		ccRes_per,
		atkHaste_per,
		cdHaste_per,
		ccTimeRes_per,
		skillOpenID,
		skillGroup,
		skillVfxGroup,
		phase2Trigger,
		p2TriggerCount,
		p2skillGroup,
		p2skillVfxGroup,
		roleZodiacID,
		astrMount,
		/// <summary>
		/// roleDestinyID1 to roleDestinyID6 take the values 42 to 47.
		/// </summary>
		roleDestinyID1,
		roleDestinyID2,
		roleDestinyID3,
		roleDestinyID4,
		roleDestinyID5,
		roleDestinyID6,
		trainingAction,
		roleSort,
		dir,
		/// <summary>
		/// The icon quality and icon asset members pair up from 51 to 56.
		/// </summary>
		icon1_begineUsedQuality,
		icon1_AssetId,
		icon2_begineUsedQuality,
		icon2_AssetId,
		icon3_begineUsedQuality,
		icon3_AssetId,
		cvState,
		cg_assetId,
		cgRoot_AssetId,
	}

}
