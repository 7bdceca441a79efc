/*
 * Here phase2 is 6 and awakeningSkill is 7, unlike their values in SkillGroupData.
 */
namespace ExcelEnum {

	public enum SkillOpenStateData {
		skillOpenID,
		normalAtk,
		activeSkill,
		loopSkill,
		passive1Skill,
		passive2Skill,
		phase2,
		awakeningSkill,
	}

}
