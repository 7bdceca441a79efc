/*
 * Ten members numbered 0 to 9, where awakeningSkill is 6 and phase2 is 9.
 */
namespace ExcelEnum {

	public enum SkillGroupData {
		skillGroupID,
		normalAtk,
		critAtk,
		activeSkill,
		loopSkill,
		passive1Skill,
		passive2Skill,
		awakeningSkill,
		awakeningSubSkill,
		phase2,
	}

}
