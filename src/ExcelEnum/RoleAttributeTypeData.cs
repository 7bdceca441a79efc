/*
 * Four members numbered 0 to 3, with equipAttributeAllow1 and equipAttributeAllow2 at 2 and 3.
 */
namespace ExcelEnum {

	public enum RoleAttributeTypeData {
		roleAttributeTypeID,
		roleAttributeTypeName,
		equipAttributeAllow1,
		equipAttributeAllow2,
	}

}
