/*
 * Three members numbered 0 to 2, and valueType is 2.
 */
namespace ExcelEnum {

	public enum PropertyTypeData {
		propertyTypeId,
		name,
		valueType,
	}

}
