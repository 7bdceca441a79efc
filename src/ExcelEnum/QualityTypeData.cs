/*
 * qualityTypeID is 0, qualityName 1 and qualityFrameAssetID 2, numbered implicitly.
 */
namespace ExcelEnum {

	public enum QualityTypeData {
		qualityTypeID,
		qualityName,
		qualityFrameAssetID,
	}

}
