namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for Team; a key is "eGameText.UIPhrase.Team.member" lowercased.
	/// </summary>
	public enum Team
	{
		TeamFull,
		allPower,
		info_attack_front,
		info_attack_range,
		info_attack_select,
		info_defense,
		info_element,
		info_help,
		info_type,
		not_team_number,
		role_not_contain,
		team_countError,
		team_not_null,
		tip_normalTip,
		tip_worldBossTip,
	}
}
