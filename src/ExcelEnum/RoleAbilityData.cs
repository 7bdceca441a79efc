/*
 * After ID at 0, each stat alternates with its Grow member, so baseDmg is 1, baseDmgGrow 2 and HP
 * 3.
 */
namespace ExcelEnum {

	public enum RoleAbilityData {
		ID,
		baseDmg,
		baseDmgGrow,
		HP,
		HPGrow,
		physicalAtk,
		physicalAtkGrow,
		magicAtk,
		magicAtkGrow,
		physicalDef,
		physicalDefGrow,
		magicDef,
		magicDefGrow,
	}

}
