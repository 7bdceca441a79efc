/*
 * Eleven members numbered 0 to 10, with bannerSwitch closing the list at 10.
 */
namespace ExcelEnum {

	public enum InGameBannerData {
		id,
		bannerAssetID,
		detailBtnShow,
		detailBtnName,
		detailBtnUrl,
		goToBtnShow,
		goToBtnName,
		goToType,
		goToInfoID,
		order,
		bannerSwitch,
	}

}
