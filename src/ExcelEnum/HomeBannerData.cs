/*
 * Eight members from 0, where bannerStartDate is 6 and bannerEndDate 7.
 */
namespace ExcelEnum {

	public enum HomeBannerData {
		id,
		homebannerID,
		bannertype,
		value,
		stringValue,
		bannerOrder,
		bannerStartDate,
		bannerEndDate,
	}

}
