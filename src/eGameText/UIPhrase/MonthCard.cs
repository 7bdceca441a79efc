namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for MonthCard; a key is "eGameText.UIPhrase.MonthCard.member" lowercased.
	/// </summary>
	public enum MonthCard
	{
		level,
		time,
	}
}
