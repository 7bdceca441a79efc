namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for Yimo; a key is "eGameText.UIPhrase.Yimo.member" lowercased.
	/// </summary>
	public enum Yimo
	{
		activity_now,
		attack_count,
		battle_count,
		battle_start,
		buy_count,
		buy_count_title,
		count_point,
		end_count_down,
		kill_all_server_today,
		kill_can_reward,
		my_rank,
		not_open_time,
		open_count_down,
		player_icon,
		player_name,
		power,
		rank,
		reward_pass_by_mail_every_week,
		week_rank_reward,
		yimo_rank,
		yimo_store,
	}
}
