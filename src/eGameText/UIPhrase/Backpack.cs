namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for Backpack; a key is "eGameText.UIPhrase.Backpack.member" lowercased.
	/// </summary>
	public enum Backpack
	{
		not_select,
		select_one,
		select_open_reward,
	}
}
