/*
 * Twelve members numbered 0 to 11, where vfxTarget1 to vfxTarget3 are 5 to 7.
 */
namespace ExcelEnum {

	public enum SkillVFXData {
		vfxID,
		decideTarget,
		vfxSpell,
		vfxBeforeSkill,
		vfxMyself,
		vfxTarget1,
		vfxTarget2,
		vfxTarget3,
		vfxFlying,
		vfxFlyingSpeed,
		vfxHitEffect,
		vfxSkillHurt,
	}

}
