namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for Mail; a key is "eGameText.UIPhrase.Mail.member" lowercased.
	/// </summary>
	public enum Mail
	{
		all_receive,
		is_read,
		not_read,
		receive,
	}
}
