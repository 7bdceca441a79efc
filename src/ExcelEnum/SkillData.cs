/*
 * Twenty-three members numbered 0 to 22 in declaration order.
 */
namespace ExcelEnum {

	public enum SkillData {
		skillID,
		skillName,
		desc,
		descDetail,
		targetDetail,
		remind,
		cooldown,
		mainCost,
		subCost,
		startType,
		singingTime,
		keepCount,
		keepTime,
		targetTeam,
		mainTarget,
		mainCount,
		subTarget,
		subCount,
		/// <summary>
		/// skillEffects is 18, skillIcon 19 and bonusCPPercent 20.
		/// </summary>
		skillEffects,
		skillIcon,
		bonusCPPercent,
		effectProperty,
		skillSpecialSetting,
	}

}
