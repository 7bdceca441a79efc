namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for AllianceUI; a key is "eGameText.UIPhrase.AllianceUI.member" lowercased.
	/// </summary>
	public enum AllianceUI
	{
		aggregate_contribution,
		alliance,
		auto_apply_alliance,
		auto_examine,
		ban_examine,
		catalog_sum_exp,
		condition,
		contribution,
		create_alliance,
		examine,
		exp,
		format_recruit,
		format_scope,
		modify_board,
		page_contribution,
		page_rank,
		recruit_limit_lv,
		recruit_setting,
		send,
		sth_level,
		text_max_count,
		title_announce_board,
		title_battle,
		title_box,
		title_donate,
		title_lobby,
		title_mine_pit,
		title_rank,
		title_store,
		vocation,
	}
}
