namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for Ranking; a key is "eGameText.UIPhrase.Ranking.member" lowercased.
	/// </summary>
	public enum Ranking
	{
		alliance_icon_title,
		alliance_members_title,
		alliance_name_title,
		battle_force,
		main_role,
		player_icon,
		player_name,
		ranking,
	}
}
