/*
 * key is 0 and text is 1, so default(NickNameData) yields key.
 */
namespace ExcelEnum {

	public enum NickNameData {
		key,
		text,
	}

}
