namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for PvPUI; a key is "eGameText.UIPhrase.PvPUI.member" lowercased.
	/// </summary>
	public enum PvPUI
	{
		daily_challenge,
		rule_introduction,
		team_fight_power,
	}
}
