namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for WuDouPvPUI; a key is "eGameText.UIPhrase.WuDouPvPUI.member" lowercased.
	/// </summary>
	public enum WuDouPvPUI
	{
		close_system,
		compose_team,
		defence_fight_power,
		rank,
		rank_downstair,
		server,
		tip_beta,
		tip_click_to_continue,
		tip_go_to_check_report,
		tip_no_wu_dou_data,
	}
}
