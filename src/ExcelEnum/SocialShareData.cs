/*
 * Nine members numbered 0 to 8, with quests last at 8.
 */
namespace ExcelEnum {

	public enum SocialShareData {
		socialID,
		socialPlatform,
		assetID,
		msg,
		link,
		picture,
		name,
		description,
		quests,
	}

}
