/*
 * Four members numbered 0 to 3, and storyUnlockRequire is 3.
 */
namespace ExcelEnum {

	public enum RoleStoryData {
		roleStoryId,
		storyParagraph,
		roleStoryText,
		storyUnlockRequire,
	}

}
