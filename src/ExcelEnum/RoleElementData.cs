/*
 * Sixteen members numbered 0 to 15, where the six Atk_per members are 4 to 9 and the six Def_per
 * members 10 to 15.
 */
namespace ExcelEnum {

	public enum RoleElementData {
		elementID,
		elementType,
		elementName,
		elementAssetId,
		windAtk_per,
		earthAtk_per,
		waterAtk_per,
		fireAtk_per,
		lightAtk_per,
		darkAtk_per,
		windDef_per,
		earthDef_per,
		waterDef_per,
		fireDef_per,
		lightDef_per,
		darkDef_per,
	}

}
