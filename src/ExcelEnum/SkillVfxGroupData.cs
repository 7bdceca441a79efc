/*
 * Ten members numbered 0 to 9, and phase2_Vfx is 7 while SkillGroupData's phase2 is 9.
 */
namespace ExcelEnum {

	public enum SkillVfxGroupData {
		vfxGroupID,
		normalAtk_Vfx,
		critAtk_Vfx,
		active_Vfx,
		loop_Vfx,
		passive1_Vfx,
		passive2_Vfx,
		phase2_Vfx,
		awakening_Vfx,
		awakeningSub_Vfx,
	}

}
