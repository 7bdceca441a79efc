namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for VipHonor; a key is "eGameText.UIPhrase.VipHonor.member" lowercased.
	/// </summary>
	public enum VipHonor
	{
		highest,
		honorvip,
		levelup,
		press,
		vipName,
	}
}
