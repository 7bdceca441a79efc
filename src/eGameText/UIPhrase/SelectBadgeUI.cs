namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for SelectBadgeUI; a key is "eGameText.UIPhrase.SelectBadgeUI.member" lowercased.
	/// </summary>
	public enum SelectBadgeUI
	{
		choice_behalf_role,
	}
}
