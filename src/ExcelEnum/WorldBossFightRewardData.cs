/*
 * otherRewardID is 0, itemID 1 and modelId 2, in declaration order.
 */
namespace ExcelEnum {

	public enum WorldBossFightRewardData {
		otherRewardID,
		itemID,
		modelId,
	}

}
