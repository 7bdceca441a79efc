/*
 * banWordsID is 0 and banWords 1, by declaration order.
 */
namespace ExcelEnum {

	public enum SysBanWordData {
		banWordsID,
		banWords,
	}

}
