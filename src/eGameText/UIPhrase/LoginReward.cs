namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for LoginReward; a key is "eGameText.UIPhrase.LoginReward.member" lowercased.
	/// </summary>
	public enum LoginReward
	{
		stage_close,
	}
}
