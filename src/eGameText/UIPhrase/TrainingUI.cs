namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for TrainingUI; a key is "eGameText.UIPhrase.TrainingUI.member" lowercased.
	/// </summary>
	public enum TrainingUI
	{
		complete_immediately,
		form_countdown_time,
		form_per_minute,
		form_unlock_Lv_Hv,
		format_fraction,
		format_gain_exp_3D,
		format_gain_exp_UI,
		hour,
		lock_1,
		locked,
		not_start_training,
		one_key_gain_exp,
		player_Lv,
		plz_choice_role,
		puppe_up,
		remain_accelerate_times,
		remain_coundown_time,
		tip_accelerate_times,
		tip_no_role_can_training,
		tip_puppet_request_player_Lv,
		traning_get,
		unlock,
	}
}
