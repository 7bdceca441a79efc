namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for StoryUI; a key is "eGameText.UIPhrase.StoryUI.member" lowercased.
	/// </summary>
	public enum StoryUI
	{
		skip,
		wait_time_to_skip,
	}
}
