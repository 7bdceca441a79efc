namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for AccountUI; a key is "eGameText.UIPhrase.AccountUI.member" lowercased.
	/// </summary>
	public enum AccountUI
	{
		bc,
		bind,
		bind_first,
		change_player_name,
		copy,
		exchangeCode,
		game_music,
		game_protocal,
		game_sound,
		game_version,
		high,
		invite_code,
		join_line_at,
		join_right_now,
		language,
		low,
		middle,
		no_alliance,
		now_login,
		off,
		on,
		player_info,
		quality,
		re_login,
		replay,
		rule_teaching,
		services,
		set_teamleader,
		show_my_social_Icon,
		show_social_Icon,
		subscriptionInfo,
		system_settings,
		tip_day,
		tip_exchangeCode,
		tip_keyin,
	}
}
