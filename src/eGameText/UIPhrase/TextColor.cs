namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for TextColor; a key is "eGameText.UIPhrase.TextColor.member" lowercased.
	/// </summary>
	public enum TextColor
	{
		Active,
		Awake,
		Light,
		Loop,
		NormalArea,
		Passive,
		PurpleDark,
		Red,
		TipBlue,
		TipPurple,
		TipWhite,
		TipeGreen,
		White,
		Wind,
		Yellow,
		YellowOrange,
	}
}
