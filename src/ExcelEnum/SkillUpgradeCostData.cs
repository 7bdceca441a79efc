/*
 * skillNowLv is 0, then the five cost members take 1 to 5.
 */
namespace ExcelEnum {

	public enum SkillUpgradeCostData {
		skillNowLv,
		activeSkillCost,
		loopSkillCost,
		passive1SkillCost,
		passive2SkillCost,
		awakeningSkillCost,
	}

}
