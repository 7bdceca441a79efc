/*
 * Fourteen members numbered 0 to 13, with skillHitAssort last at 13.
 */
namespace ExcelEnum {

	public enum SkillEffectTypeData {
		effectTypeID,
		effect,
		effectEnum,
		content,
		showWord,
		effectVfx,
		effectEndVfx,
		vfxAnchor,
		vfxDelTime,
		actionBreak,
		skillGroup,
		skillStackType,
		buffIcon,
		skillHitAssort,
	}

}
