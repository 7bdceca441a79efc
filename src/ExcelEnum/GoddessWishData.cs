/*
 * Eight members numbered 0 to 7, with goddessTxt last at 7.
 */
namespace ExcelEnum {

	public enum GoddessWishData {
		goddessID,
		type,
		startDate,
		endDate,
		goddessStoreID,
		goddessRewardID,
		goddessRewardGroup,
		goddessTxt,
	}

}
